/*
 * A labelled toggle whose top-left corner sits at position and whose size comes from the ticked
 * texture. Update flips the ticked state through the gamepad, when the input's current tag matches
 * and A is clicked, or through a mouse press and release both inside the rectangle. Either way it
 * raises OnValueChanged with the new state. Draw paints the box, a highlight when tag-selected,
 * the tick overlay and the label.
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
    class CheckBox : IUIDrawUpdate
    {
        Texture2D ticked, unticked, selectedTexture;
        Vector2 position;
        SpriteFont font;
        CheckBoxState state, buffer;
        Rectangle rectangle;
        int tag;
        string text;
        /// <summary>
        /// True only while the input's current tag equals this box's tag; drawUnticked then uses
        /// the selected texture instead of the unticked one.
        /// </summary>
        bool selected;
        public delegate void ValueChanged(object sender, ValueChangedArgs e);
        public event ValueChanged OnValueChanged;

        public CheckBox(string ticked, string unticked, string selected, Vector2 position, string text, CheckBoxState state, SpriteFont font)
        {
            this.ticked = GameClass.Textures[ticked];
            this.unticked = GameClass.Textures[unticked];
            this.selectedTexture = GameClass.Textures[selected];
            this.position = position;
            this.text = text;
            this.font = font;
            this.state = state;
            this.rectangle = new Rectangle((int)position.X,(int)position.Y,
                this.ticked.Width, this.ticked.Height);
        }

        public CheckBox(string ticked, string unticked, string selected, Vector2 position, string text, CheckBoxState state, SpriteFont font, int tag)
            : this(ticked, unticked, selected, position, text, state, font)
        {
            this.tag = tag;
        }


        public void Update(InputControl control)
        {
            // Only the gamepad toggle plays the selection sound; the mouse toggle below is silent.
            if (control.currentButtonTag == tag)
            {
                selected = true;
                if (control.IfButtonClicked(PlayerIndex.One, Buttons.A))
                {
                    if (state == CheckBoxState.ticked)
                    {
                        state = CheckBoxState.unticked;
                    }
                    else
                    {
                        state = CheckBoxState.ticked;
                        
                    }
                    GameClass.GameSoundEngine.PlaySoundEffect("MenuSel");
                    if (OnValueChanged != null)
                    {
                        OnValueChanged(this,new ValueChangedArgs(state));
                    }
                }
            }
            else
            {
                selected = false;
            }
            // The buffer stays processed while the press is held even if the pointer leaves, so
            // dragging back in and releasing there still toggles.
            if (rectangle.Contains((int)control.TransformedPosition.X, (int)control.TransformedPosition.Y)&&control.State==State.pressed)
            {
                buffer = CheckBoxState.processed;
            }

            if (buffer == CheckBoxState.processed 
                && control.State == State.released 
                && rectangle.Contains((int)control.TransformedPosition.X, (int)control.TransformedPosition.Y))
            {
                // Any state other than ticked becomes ticked, so a box built in another state
                // ticks on its first toggle.
                if (state == CheckBoxState.ticked)
                {
                    state = CheckBoxState.unticked;
                }
                else
                {
                    state = CheckBoxState.ticked;
                    
                }
                if (OnValueChanged != null)
                {
                    OnValueChanged(this,new ValueChangedArgs(state));
                }
                // Cleared so that one press yields one toggle.
                buffer = CheckBoxState.none;
            }
            
            if(control.State==State.released&&!rectangle.Contains((int)control.TransformedPosition.X, (int)control.TransformedPosition.Y)){
                buffer=CheckBoxState.none;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // States other than ticked and unticked draw nothing, not even the label.
            switch (state)
            {
                case CheckBoxState.ticked:
                    drawUnticked(spriteBatch);
                    // The tick is drawn over the box background at the same top-left point.
                    spriteBatch.Draw(ticked,position,Color.White);
                    break;
                case CheckBoxState.unticked:
                    drawUnticked(spriteBatch);
                    break;
            }
        }

        private void drawUnticked(SpriteBatch spriteBatch)
        {
            if (selected)
            {
                spriteBatch.Draw(selectedTexture,position,Color.White);
            }
            else
                spriteBatch.Draw(unticked, position, Color.White);
            // The label starts right of the box and is vertically centred on it: a 32 pixel box
            // and a 20 pixel line give y = position.Y + 16 - 10.
            spriteBatch.DrawString(font, text,
                new Vector2(position.X + unticked.Width, position.Y + unticked.Height / 2f
                    - font.MeasureString(text).Y / 2),
                GameClass.GlobalTextColorGenerator.CurrentColor);
        }
    }
}
