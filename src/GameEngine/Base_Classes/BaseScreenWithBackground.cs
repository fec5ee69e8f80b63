/*
 * Puts a background image behind a screen's controls. Draw first stretches the texture over the
 * whole Screen.ScreenSize rectangle, then the base class draws the controls; Update only forwards
 * to the base.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Engine.GameEngine.Base_Classes
{
    abstract class BaseScreenWithBackground : BaseScreen
    {
        Texture2D background;
        public BaseScreenWithBackground(Texture2D background)
        {
            this.background = background;
        }

        public override void Update(InputControl inputControl)
        {
            base.Update(inputControl);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(background,
                new Rectangle(0, 0, (int)
                    Screen.ScreenSize.X, (int)Screen.ScreenSize.Y),
                        Color.White);
            base.Draw(spriteBatch);
        }
    }
}
