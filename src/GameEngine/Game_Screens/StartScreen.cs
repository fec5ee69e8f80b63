/*
 * Title screen that draws a centred "Press Start" over its background and moves to the main menu
 * when player one's Start is down.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Engine.GameEngine.Base_Classes;

namespace Engine.GameEngine.Game_Screens
{
    class StartScreen : BaseScreenWithBackground
    {

        public StartScreen(Texture2D background)
            : base(background)
        {
           
        }

        public override void Update(InputControl inputControl)
        {
            // Reads the current pressed state from PadOneState rather than IfButtonClicked, so the
            // test holds on every frame Start is held. ResetButtons then makes this screen's next
            // Update set the tag to 0.
            if (inputControl.PadOneState.Buttons.Start == ButtonState.Pressed)
            {
                GameClass.State = GameState.MainMenu;
                ResetButtons = true;
                GameClass.GameSoundEngine.PlaySoundEffect("MenuSel");
            }
            base.Update(inputControl);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            GameString.DrawOriginInCentre(spriteBatch, "mainFont", "Press Start", Screen.ScreenSize * 0.5f,
                    GameClass.GlobalTextColorGenerator.CurrentColor,
                    0, 1);
            base.Draw(spriteBatch);
        }

    }
}
