/*
 * A menu button drawn centred on a position that can be activated in two ways. By gamepad, the
 * input's current tag must equal this button's tag and A must be clicked. By mouse or touch, a
 * press must start inside its rectangle and be released inside it. Update picks a pressed or idle
 * look each frame and keeps press progress in bufferState across frames. Draw renders the matching
 * texture with the text centred on the same point.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Engine.GameEngine
{
    class Button : IUIDrawUpdate
    {
        public delegate void ClickHandler(object sender, EventArgs e);
        
        public event ClickHandler Clicked;
       

        Texture2D pressed;
        Texture2D idle;
        Vector2 position;
        SpriteFont font;
        ButtonStates state;
        ButtonStates bufferState;
        Rectangle rectangle;
        Vector2 textPosition;
        Vector2 textOrigin;
        Vector2 origin;
        int tag;
        string text;

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
                // Keeps the text centred after a change; the font field must already be set, as
                // the constructor ensures.
                textOrigin = OriginInCentre(value, font);
            }
        }


        /// <summary>
        /// Sizes the button from the pressed texture's own width and height.
        /// </summary>
        public Button(string pressed, string idle, Vector2 position, string text, SpriteFont font)
            : this(pressed, idle, position, text, font, GameClass.Textures[pressed].Width, GameClass.Textures[pressed].Height)
        {
        }


        public Button(string pressed, string idle, Vector2 position, string text, SpriteFont font, int width, int height)
        {
            this.pressed = GameClass.Textures[pressed];
            this.idle = GameClass.Textures[idle];
            this.position = position;
            this.text = text;
            this.font = font;
            this.state = ButtonStates.idle;
            this.textOrigin = OriginInCentre(text, font);
            this.textPosition = position;
            // Integer halves, so the rectangle is centred on position: width 101 gives origin 50
            // and a left edge at position.X - 50.
            this.origin = new Vector2(width / 2, height / 2);
            this.rectangle = new Rectangle((int)(position.X - origin.X),
                (int)(position.Y - origin.Y), width, height);
        }

        /// <summary>
        /// Buttons built without a tag keep tag 0, so they react whenever the input's current tag
        /// is 0.
        /// </summary>
        public Button(string pressed, string idle, Vector2 position, string text, SpriteFont font, int tag)
            : this(pressed, idle, position, text, font)
        {
            this.tag = tag;
        }

        public Button(string pressed, string idle, Vector2 position, string text, SpriteFont font, int tag, int width, int height)
            : this(pressed, idle, position, text, font, width, height)
        {
            this.tag = tag;
        }

        public void Update(InputControl control)
        {
            // Gamepad path: being the tagged button only shows the pressed look; firing also needs
            // A. The mouse checks below still run and can overwrite state.
            if (control.currentButtonTag == tag)
            {
                state = ButtonStates.pressed;
                    
                if(control.IfButtonClicked(PlayerIndex.One, Buttons.A))
                {
                    GameClass.GameSoundEngine.PlaySoundEffect("MenuSel");
                    if (Clicked != null)
                    {
                        Clicked(this, EventArgs.Empty);
                    }
                }
            }
            else
            {
                state = ButtonStates.idle;
            }
            // Mouse path, in order: a press inside arms the click; a release outside disarms it; a
            // release inside while armed fires Clicked; holding while dragged out shows idle but
            // stays armed, so dragging back in shows pressed again.
            bool isInside = rectangle.Contains((int)control.TransformedPosition.X, (int)control.TransformedPosition.Y);
            if (isInside && control.State == State.pressed)
            {
                bufferState = ButtonStates.processed;
                state = ButtonStates.pressed;
                return;
            }
            if (control.State == State.released && !isInside)
            {
                bufferState = ButtonStates.idle;
                state = ButtonStates.idle;
                return;
            }
            // With no handler attached, the button only resets to idle and plays no sound.
            if (bufferState == ButtonStates.processed && control.State == State.released && isInside == true)
            {
                state = ButtonStates.idle;
                bufferState = ButtonStates.idle;
                if (Clicked != null)
                {
                    GameClass.GameSoundEngine.PlaySoundEffect("MenuSel");
                    Clicked(this, EventArgs.Empty);
                    return;
                }
            }
            if (bufferState == ButtonStates.processed && !isInside)
            {
                state = ButtonStates.idle;
                return;
            }
            if (bufferState == ButtonStates.processed && isInside == true)
            {
                state = ButtonStates.pressed;
            }
        }



        /// <summary>
        /// Only idle and pressed are ever assigned to state, so these cases cover every frame; the
        /// texture is stretched to the rectangle and both draws use layer depth 1.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            switch (state)
            {
                case ButtonStates.idle:
                    spriteBatch.Draw(idle, rectangle, null, Color.White, 0, Vector2.Zero, SpriteEffects.None, 1);
                    spriteBatch.DrawString(font, text, textPosition,
                        GameClass.GlobalTextColorGenerator.CurrentColor, 0, textOrigin, 1, SpriteEffects.None, 1);
                    break;
                case ButtonStates.pressed:
                    spriteBatch.Draw(pressed, rectangle, null, Color.White, 0, Vector2.Zero, SpriteEffects.None, 1);
                    spriteBatch.DrawString(font, text, textPosition,
                        GameClass.GlobalTextColorGenerator.CurrentColor, 0, textOrigin, 1, SpriteEffects.None, 1);
                    break;
            }
        }

        /// <summary>
        /// Half the measured size, so a string measuring 40 by 20 gets origin (20, 10) and is
        /// centred on its draw position.
        /// </summary>
        private Vector2 OriginInCentre(string text, SpriteFont font)
        {
            return new Vector2(font.MeasureString(text).X / 2, font.MeasureString(text).Y / 2);
        }
    }
}
