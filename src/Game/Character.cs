using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Engine.GameEngine;
using Engine.GameEngine.Sprites;

namespace Engine.Game
{
    /// <summary>
    /// A box on the play field. Players 1 and 2 move with their pad's left stick and D-pad; any
    /// other id moves by the speed its owner sets. Killed takes it out of play.
    /// </summary>
    class Character : RectangleSprite
    {
        /// <summary>
        /// Pixels per second at full stick or D-pad.
        /// </summary>
        const float MOVE_SPEED = 250f;

        protected int playerId;
        bool isAlive = true;
        ParticleSystem particles;

        public bool IsAlive
        {
            get { return isAlive; }
        }

        /// <summary>
        /// Where Killed bursts the character; set by the game that owns it.
        /// </summary>
        public ParticleSystem Particles
        {
            set { particles = value; }
        }

        /// <summary>
        /// The box it covers on screen; its origin stays at the top-left corner.
        /// </summary>
        public Rectangle Bounds
        {
            get { return new Rectangle((int)PositionX, (int)PositionY, Width, Height); }
        }

        public Character(int id, String texture, Screen scr, int frames, int rows)
            : base(GameClass.Textures[texture], scr, frames, rows)
        {
            playerId = id;
            SpriteTextureManager.AddTexture(1, 1);
        }

        public override void Update(GameTime gameTime, InputControl inputControl)
        {
            base.Update(gameTime, inputControl);
            if (!isAlive)
                return;

            if (playerId == 1 || playerId == 2)
            {
                GamePadState pad = playerId == 1 ? inputControl.PadOneState : inputControl.PadTwoState;
                // The stick's Y points up, the screen's down.
                Vector2 direction = pad.ThumbSticks.Left * new Vector2(1, -1);
                if (pad.DPad.Left == ButtonState.Pressed) direction.X -= 1;
                if (pad.DPad.Right == ButtonState.Pressed) direction.X += 1;
                if (pad.DPad.Up == ButtonState.Pressed) direction.Y -= 1;
                if (pad.DPad.Down == ButtonState.Pressed) direction.Y += 1;
                SpeedX = MathHelper.Clamp(direction.X, -1, 1) * MOVE_SPEED;
                SpeedY = MathHelper.Clamp(direction.Y, -1, 1) * MOVE_SPEED;
            }
            UpdatePositionX(0, Screen.Width - Width);
            UpdatePositionY(0, Screen.Height - Height);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (isAlive)
                base.Draw(spriteBatch);
        }

        /// <summary>
        /// Takes the character out of play, bursts it and plays "CharDeath".
        /// </summary>
        /// <returns>Whether a player died: false here, true in PlayerCharacter.</returns>
        public virtual bool Killed()
        {
            isAlive = false;
            if (particles != null)
                particles.CharDeath(Texture, Centre, SpriteColor, Rotation, new Point(4, 4));
            GameClass.GameSoundEngine.PlaySoundEffect("CharDeath");
            return false;
        }
    }
}
