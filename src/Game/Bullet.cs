using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Engine.GameEngine;

namespace Engine.Game
{
    /// <summary>
    /// A round shot that starts at its owner's centre and moves by its speed each update.
    /// </summary>
    class Bullet : CircleSprite
    {
        Character owner;
        Vector2 startPosition;

        public Character Owner
        {
            get { return owner; }
        }

        public Vector2 StartPosition
        {
            get { return startPosition; }
        }

        public Bullet(Texture2D texture, Screen screen, Character owner, Vector2 speed)
            : base(texture, screen, 1, 1)
        {
            this.owner = owner;
            SpriteTextureManager.AddTexture(1, 1);
            // A centred origin makes Position the centre.
            Origin = new Vector2(SpriteTextureManager.sourceRectangle.Width / 2f, SpriteTextureManager.sourceRectangle.Height / 2f);
            Position = startPosition = owner.Centre;
            Speed = speed;
            SpriteColor = owner.SpriteColor;
        }

        public override void Update(GameTime gameTime, InputControl inputControl)
        {
            base.Update(gameTime, inputControl);
            UpdatePosition();
        }
    }
}
