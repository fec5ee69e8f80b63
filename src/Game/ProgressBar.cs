/*
 * Draws a cooldown meter as two sprites: a container and a red bar inside it, with the bar scaled
 * horizontally by the progress value. The owner sets ProgressValue and InMove every frame, and
 * Draw picks the container colour from InMove.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Engine;
using Engine.GameEngine;
using Engine.GameEngine.Sprites;

namespace Engine.Game
{
    class ProgressBar
    {
        RectangleSprite container;
        RectangleSprite bar;
        float progressValue;
        bool inMove;
        public float ProgressValue
        {
            get
            {
                return progressValue;
            }
            set
            {
                // The value is clamped to 0 to 1 because Draw uses it directly as the bar's
                // horizontal scale.
                progressValue = MathHelper.Clamp(value, 0.0f, 1.0f);
            }
        }
        public bool InMove
        {
            set
            {
                inMove = value;
            }
        }
        public ProgressBar(Texture2D containerTexture, Texture2D barTexture, Vector2 position, float progressValue)
        {
            container = new RectangleSprite(containerTexture, GameClass.gameScreen, 1, 1);
            container.SpriteTextureManager.AddTexture(1, 1);
            container.Position = position;
            bar = new RectangleSprite(barTexture, GameClass.gameScreen, 1, 1);
            bar.SpriteTextureManager.AddTexture(1, 1);
            // The bar is inset from the container's corner by 1/27 of its width and 1/3 of its
            // height. For a 270 by 30 container that offset is (10, 10).
            bar.Position = position + new Vector2(container.Width / 27.0f, container.Height / 3f);
            bar.SpriteColor = Color.Red;
            this.progressValue = progressValue;
        }
        public void Update(GameTime gameTime, InputControl inputControl)
        {
            container.Update(gameTime, inputControl);
            bar.Update(gameTime, inputControl);
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            // The container is drawn gray while its player may move and white while frozen.
            if (inMove)
                container.SpriteColor = Color.Gray;
            else
                container.SpriteColor = Color.White;
            container.Draw(spriteBatch);
            // A scale of (progressValue, 1) draws the bar at half width and full height when the
            // value is 0.5.
            bar.Draw(spriteBatch, new Vector2(progressValue, 1));
        }
    }
}
