/*
 * Instructions screen shown before a classic game. Draw puts down the background and a Next
 * button, then five lines of control text at fixed fractions of the screen size. Next starts a new
 * game, Start returns to the main menu and B goes back to the mode menu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Engine.GameEngine.Base_Classes;

namespace Engine.GameEngine.Game_Screens
{
    class Instructions : BaseScreenWithBackground
    {
        public Instructions(Texture2D background)
            : base(background)
        {
            controls.Add(new Button("pressedButton", "idleButton",
                   new Vector2(Screen.Width * 0.83f, Screen.Height * 0.9f), "Next",
                    GameClass.SpriteFonts["mainFont"], 0));
            ((Button)controls[0]).Clicked += new Button.ClickHandler(next_Pressed);
        }

        void next_Pressed(object sender, EventArgs e)
        {
            GameClass.State = GameState.Game;
            GameClass.NewGame();
        }

        public override void Update(InputControl inputControl)
        {
            if (inputControl.IfButtonClicked(PlayerIndex.One, Buttons.Start))
            {
                GameClass.State = GameState.MainMenu;
            }

            if (inputControl.IfButtonClicked(PlayerIndex.One, Buttons.B))
            {
                GameClass.State = GameState.GameModes;
            }
            // With only one button, the tag is forced to 0 every frame, after the Start and B
            // checks and before the button update, so the D-pad cannot move the selection off
            // Next.
            inputControl.currentButtonTag = 0;
            base.Update(inputControl);

        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            // Positions are fractions of Screen.ScreenSize, multiplied per component; e.g. (0.155,
            // 0.6) on a 1280x720 screen is about (198, 432).
            GameString.DrawOriginInCentre(spriteBatch, "mainFont", "Move using", Screen.ScreenSize * new Vector2(0.155f, 0.6f),
                    GameClass.GlobalTextColorGenerator.CurrentColor,
                    0, 1);
            GameString.DrawOriginInCentre(spriteBatch, "mainFont", "left stick", Screen.ScreenSize * new Vector2(0.155f, .65f),
                    GameClass.GlobalTextColorGenerator.CurrentColor,
                    0, 1);
            GameString.DrawOriginInCentre(spriteBatch, "mainFont", "Shoot using", Screen.ScreenSize * new Vector2(0.85f, 0.45f),
                    GameClass.GlobalTextColorGenerator.CurrentColor,
                    0, 1);
            GameString.DrawOriginInCentre(spriteBatch, "mainFont", "Buttons", Screen.ScreenSize * new Vector2(0.85f, 0.5f),
                    GameClass.GlobalTextColorGenerator.CurrentColor,
                    0, 1);
            GameString.DrawOriginInCentre(spriteBatch, "mainFont", "1, 2, 3, 4", Screen.ScreenSize * new Vector2(0.85f, 0.55f),
                    GameClass.GlobalTextColorGenerator.CurrentColor,
                    0, 1);
        }
    }
}
