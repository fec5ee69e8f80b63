using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;

namespace Engine.GameEngine
{
    /// <summary>
    /// Pans with the pointer delta, zooms with the wheel, and rotates with the wheel while the
    /// right button is held, each step about the mouse position.
    /// </summary>
    public class Camera
    {
        Vector2 translation;
        Screen screen;
        Vector2 oldPosition;
        bool scale;
        bool rotate;
        
        float prevWheelValue;
        float currWheelValue;
        private float angle;
        private float oldAngle;
        private const float ANGLE_FACTOR = 0.1f;
        private const float MAX_SCALE = 10.0f;
        /// <summary>
        /// The zoom so far is kept between these; each step multiplies it by 0.96 or 1.04, so with
        /// a zero minimum only the maximum is ever reached.
        /// </summary>
        private const float MIN_SCALE = 0.0f;
        private const float SCALE_FACTOR = 0.04f;
        MouseState mouseState;

        public Matrix Transformation
        {
            get;
            set;
        }
        Vector2 old = Vector2.Zero;

        public Camera(Screen screen, bool scale, bool rotate)
        {
            this.translation = Vector2.Zero;
            this.Transformation = Matrix.Identity;
            this.screen = screen;
            this.scale = scale;
            this.rotate = rotate;
        }

        public void Update(InputControl control)
        {
            mouseState = Mouse.GetState();
            prevWheelValue = currWheelValue;
            currWheelValue = mouseState.ScrollWheelValue;
            // Translation accumulates every frame; moves made while rotating or zooming are passed
            // over, so the next pan step does not apply them at once.
            translation += control.Delta;
            if (mouseState.RightButton == ButtonState.Pressed)
            {
                if (rotate)
                {
                    // Each wheel event turns by a fixed 0.1 rad whatever the scroll amount.
                    if (currWheelValue > prevWheelValue) 
                    {
                        angle+=ANGLE_FACTOR;
                    }

                    if (currWheelValue < prevWheelValue)
                    {
                        angle-=ANGLE_FACTOR;
                    }

                    float delta = angle - oldAngle;
                    oldAngle = angle;
                    // Translate to the mouse, rotate, then translate back, so the view turns about
                    // the pointer rather than the origin.
                    this.Transformation *= Matrix.CreateTranslation(-mouseState.X, -mouseState.Y, 0);
                    this.Transformation *= Matrix.CreateRotationZ(delta);
                    this.Transformation *= Matrix.CreateTranslation(mouseState.X, mouseState.Y, 0);
                }
            }
            else if(this.currWheelValue!=this.prevWheelValue)
            {
                if (this.scale)
                {
                    this.Transformation *= Scale();
                }
            }
            else
            {
                // Applies only the change since the last frame, scaled by the screen scale matrix.
                Vector2 temp = Vector2.Transform(this.translation - this.old, Screen.ScaleMatrix);
                
                this.Transformation *= Matrix.CreateTranslation(temp.X, temp.Y, 0);
                
                
            }
            this.old = this.translation;
        }

        private Matrix Scale()
        {
            // This matrix is applied on top of the existing transform, so zoom compounds: two
            // steps in give 1.04 squared, about 1.082. The zoom so far is the length of the
            // transform's first row, which rotation leaves unchanged; the clamp applies to it.
            Matrix step = Matrix.Identity;
            float scale = 1.0f;
            float zoom = new Vector2(this.Transformation.M11, this.Transformation.M12).Length();
            if (this.prevWheelValue < this.currWheelValue)
            {
                scale = MathHelper.Clamp(zoom * (scale + SCALE_FACTOR), MIN_SCALE, MAX_SCALE) / zoom;
                ScaleAboutMouse(scale, ref step);                  
            }
            else if (this.prevWheelValue > this.currWheelValue)
            {
                scale = MathHelper.Clamp(zoom * (scale - SCALE_FACTOR), MIN_SCALE, MAX_SCALE) / zoom;
                ScaleAboutMouse(scale, ref step);  
            }
            return step;
        }

        private void ScaleAboutMouse(float scale, ref Matrix output)
        {
            output = output * Matrix.CreateTranslation(-mouseState.X, -mouseState.Y, 0);
            output = output * Matrix.CreateScale(scale, scale, 1);
            output = output * Matrix.CreateTranslation(mouseState.X, mouseState.Y, 0);
        }
    }
}
