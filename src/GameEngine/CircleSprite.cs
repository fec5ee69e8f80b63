/*
 * A sprite treated as a circle for hit tests. Its centre is the middle of the current source frame
 * carried through the sprite's transformation matrix, and its radius is half the frame width times
 * Scale. The intersection checks compare centre distance with summed radii, while Contains maps a
 * point back into frame space instead.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Engine.GameEngine.Sprites;

namespace Engine.GameEngine
{
    class CircleSprite : Sprite
    {
        public override Vector2 Centre
        {
            get
            {
                Vector2 centre = Vector2.Transform(new Vector2(this.SpriteTextureManager.sourceRectangle.Width / 2f, this.SpriteTextureManager.sourceRectangle.Height / 2f), TransformationMatrix);
                return centre;
            }
        }
        public override float Radius
        {
            get
            {
                // Uses the frame width only, so a non-square frame is treated as a circle as wide
                // as the frame.
                return SpriteTextureManager.sourceRectangle.Width / 2f * Scale;
            }
        }
        public bool CirclesIntersect(CircleSprite sprite)
        {
            // Strict comparison: radii 10 and 15 at distance exactly 25 count as not touching.
            if (Vector2.Distance(Centre, sprite.Centre) < Radius + sprite.Radius)
                return true;

            return false;
        }

        public bool CirclesIntersect(RectangleSprite sprite)
        {
            if (Vector2.Distance(Centre, sprite.Centre) < Radius + sprite.Radius)
                return true;

            return false;
        }

        public bool IntersectRectangle(RectangleSprite sprite)
        {
            return sprite.BoundingBoxIntersectCircle(this);
        }

        public bool Contains(Vector2 point,float activeRadiusRatio)
        {
            // The inverse transform takes the point into untransformed frame space, so the radius
            // here is not multiplied by Scale; a ratio of 0.5 accepts points within the inner half
            // of that radius.
            Vector2 circlePoint = Vector2.Transform(point, Matrix.Invert(this.TransformationMatrix));
            Vector2 centre = new Vector2(this.SpriteTextureManager.sourceRectangle.Width / 2f, this.SpriteTextureManager.sourceRectangle.Height / 2f);

            if(Vector2.Distance(circlePoint, centre) < SpriteTextureManager.sourceRectangle.Width / 2f * activeRadiusRatio)
                return true;

            return false;
        }

        public CircleSprite(Texture2D texture, Screen screen, int numberOfFrames, int numberOfRows)
            : base(texture, screen, numberOfFrames, numberOfRows)
        {
            this.Texture = texture;
            this.GameScreen = screen;
            this.SpriteTextureManager = new TextureManager(texture, numberOfFrames, numberOfRows);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }

        public override void Update(GameTime gameTime, InputControl inputControl)
        {
            base.Update(gameTime, inputControl);
        }
    }
}
