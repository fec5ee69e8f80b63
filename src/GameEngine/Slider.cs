/*
 * A horizontal slider made of a paddle track and a knob, whose 0 to 1 value maps to the knob's
 * offset across the paddle width. Update takes focus from InputControl.currentButtonTag, steps the
 * value with the D-pad while focused, and drags it with the pointer. Both paths recompute the
 * value from the clamped knob position and raise OnValueChanged. Draw picks the plain or selected
 * knob texture from the state that Update set. The textures and origins must be stored before
 * Value is first set, because its setter reads them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;
namespace Engine.GameEngine
{
    /// <summary>
    /// Carries the slider's new 0 to 1 value to OnValueChanged handlers.
    /// </summary>
    class SliderValueChangedArgs : EventArgs
    {
        private float value;

        public float Value { get { return value; } }

        public SliderValueChangedArgs(float value)
        {
            this.value = value;
        }
    }

	class Slider:IUIDrawUpdate
	{

        Texture2D paddle, slider,sliderSelected;
        /// <summary>
        /// position is the paddle's center, because Draw uses paddleOrigin as the paddle origin.
        /// sliderPosition runs from position.X to position.X + paddle.Width, and paddleOrigin is
        /// subtracted when drawing so that range spans the paddle's left to right edge.
        /// </summary>
        Vector2 position,sliderPosition, origin,paddleOrigin;
        SliderStates state;
        Rectangle sliderRectangle;
        float value;
        /// <summary>
        /// Identifies this slider for InputControl.currentButtonTag. It stays 0 when the
        /// five-argument constructor is used.
        /// </summary>
        int tag;
        bool isDragged;
        

        public delegate void OnSliderValueChanged(object sender, SliderValueChangedArgs e);
        public event OnSliderValueChanged OnValueChanged;

        /// <summary>
        /// A 0 to 1 fraction of the paddle, as Update writes it and the event hands it on.
        /// </summary>
        public float Value
        {
            get
            {
                return this.value;
            }

            set
            {
                this.value = value;
                // 0.5 puts the knob at position.X + half the paddle width.
                sliderPosition = new Vector2(position.X + value * paddle.Width,position.Y+paddle.Height/2f);
                sliderRectangle = new Rectangle((int)(sliderPosition.X - origin.X-paddleOrigin.X), (int)(sliderPosition.Y - origin.Y-paddleOrigin.Y), slider.Width, slider.Height);
            }
        }

        public Slider(Texture2D paddle, Texture2D slider, Texture2D sliderSelected, Vector2 position, int value)
        {
            this.paddle = paddle;
            this.slider = slider;
            this.sliderSelected = sliderSelected;
            this.position = position;
            origin = new Vector2(slider.Width/2, slider.Height/2);
            paddleOrigin = new Vector2(paddle.Width / 2f, paddle.Height / 2f);
            // Set through the property last, after the textures and origins exist, so the knob
            // position and hit rectangle are built from them.
            this.Value = value;

        }

        public Slider(Texture2D paddle, Texture2D slider, Texture2D sliderSelected, Vector2 position, int value, int tag)
            : this(paddle, slider, sliderSelected, position, value)
        {
            this.tag = tag;
        }

        



        public void Update(InputControl control)
        {
            if (control.currentButtonTag == tag)
            {
                state = SliderStates.processed;

                var delta = 0f;

                // Each press moves the knob a tenth of the paddle width, which is 0.1 of the
                // value. If both directions are clicked in the same frame, right wins because it
                // is assigned second.
                if (control.IfButtonClicked(PlayerIndex.One, Microsoft.Xna.Framework.Input.Buttons.DPadLeft))
                {
                    delta = -paddle.Width / 10f;
                }
                if (control.IfButtonClicked(PlayerIndex.One, Microsoft.Xna.Framework.Input.Buttons.DPadRight))
                {
                    delta = paddle.Width / 10f;
                }

                if (delta != 0)
                {
                    GameClass.GameSoundEngine.PlaySoundEffect("MenuSel");
                    // The clamp keeps the knob on the paddle. With a width of 200 and a value of
                    // 0.95, the knob at position.X + 190 would step to 210 and is held at 200,
                    // which gives a value of 1.0.
                    sliderPosition.X = MathHelper.Clamp(sliderPosition.X + delta, position.X, position.X + paddle.Width);
                    // The hit rectangle moves with the knob so the next pointer press is tested at
                    // the new place.
                    sliderRectangle.X = (int)(sliderPosition.X - origin.X - paddleOrigin.X);

                    // The value is derived from the clamped pixel position, not by adding 0.1, so
                    // it stays between 0 and 1.
                    value = ((sliderPosition.X - position.X) / paddle.Width);

                    if (OnValueChanged != null)
                        OnValueChanged.Invoke(this, new SliderValueChangedArgs(value));
                }
                
            }
            else
            {
                state = SliderStates.idle;
            }

            // A press on the knob takes focus and starts a drag, so dragging keeps working after
            // the pointer leaves the rectangle.
            if (sliderRectangle.Contains((int)control.TransformedPosition.X, (int)control.TransformedPosition.Y) && control.State == State.pressed)
            {
                state = SliderStates.processed;
                // Taking the focus here lets the D-pad keep working on this slider after a touch
                // or click.
                control.currentButtonTag = tag;
                isDragged = true;
            }

            // Only a drag that began on the knob moves it, not one elsewhere while this slider
            // has the focus. Drag moves follow the pointer's horizontal delta only, and the event
            // fires even when the clamp left the value unchanged.
            if(isDragged && control.State == State.moved)
            {
                sliderPosition.X = MathHelper.Clamp(sliderPosition.X + control.Delta.X, position.X, position.X + paddle.Width);
                sliderRectangle.X = (int)(sliderPosition.X - origin.X - paddleOrigin.X);

                value = ((sliderPosition.X - position.X) / paddle.Width);

                GameClass.GameSoundEngine.PlaySoundEffect("MenuSel");

                if (OnValueChanged != null)
                    OnValueChanged.Invoke(this, new SliderValueChangedArgs(value));

            }

            // Release always returns to idle and ends the drag, including on a slider that had
            // gamepad focus.
            if(control.State == State.released )
            {
                state = SliderStates.idle;
                isDragged = false;
            }

        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The paddle is drawn the same way in both states; only the knob texture changes,
            // which shows focus.
            switch(state)
            {
                case SliderStates.idle:
                    spriteBatch.Draw(paddle,position,null,Color.White,0,paddleOrigin,1,SpriteEffects.None,1);
                    spriteBatch.Draw(slider, sliderPosition - paddleOrigin, null, Color.White, 0, origin, 1, SpriteEffects.None, 1);
                    break;
                case SliderStates.processed:
                    spriteBatch.Draw(paddle, position, null, Color.White, 0, paddleOrigin, 1 , SpriteEffects.None, 1);
                    spriteBatch.Draw(sliderSelected, sliderPosition - paddleOrigin, null, Color.White, 0, origin, 1, SpriteEffects.None, 1);
                    break;
            }
        }
	}
}
