/*
 * Scrolls a fixed list of credit lines up the screen and returns to the main menu when the list
 * has scrolled off, or when player one presses Start or B. The two-argument Update moves the text
 * on a timer and then calls the one-argument Update, which checks the buttons and updates the
 * controls. Draw lays the lines out from topPosition downward. Reset puts the text back at the
 * bottom edge and runs on each exit, so the next visit starts from the beginning.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Engine.GameEngine.Base_Classes;

namespace Engine.GameEngine.Game_Screens
{
    class CreditsScreen : BaseScreenWithBackground
    {
        /// <summary>
        /// Centre point of the first line; it is centred horizontally, and its Y falls by 2 on each
        /// scroll step.
        /// </summary>
        Vector2 topPosition;

        /// <summary>
        /// Game time, in seconds, of the last scroll step.
        /// </summary>
        double lastStep = 0;

        string[] creditsText =
        {
            "Stand Out",
            "",
            "Developed By:",
            "Jordan Fielding",
            "Morgan Ashby",
            "Casey Winterbourne",
            "",
            "Featuring:",
            "Multiple Render Targets",
            "Fullscreen Shaders",
            "Lamda Functions",
            "Exception Handling",
            "Ray Casting (kinda)",
            "SlimDX - DX C# wrapper,",
            "Nuclex - GamePad interface,",
            "$5 Gamepads from Ebay",
            "",
            "Soundtrack:",
            "Core - Dead Feelings",
            "",
            "Free Fonts:",
            "Pixel Sagas (NES)",
            "",
            "With Special Thanks To:",
            "public static",
        };

        

        public CreditsScreen(Texture2D background)
            : base(background)
        {
            Reset();
        }

        void next_Pressed(object sender, EventArgs e)
        {
            GameClass.State = GameState.Game;
        }

        public override void Update(InputControl inputControl)
        {
            if (inputControl.IfButtonClicked(PlayerIndex.One, Buttons.Start))
            {
                Reset();
                GameClass.State = GameState.MainMenu;
            }

            if (inputControl.IfButtonClicked(PlayerIndex.One, Buttons.B))
            {
                Reset();
                GameClass.State = GameState.MainMenu;
            }
            base.Update(inputControl);
        }


        public void Update(InputControl inputControl, GameTime gameTime)
        {
            // Steps at most about 30 times a second whatever the frame rate; at 60 fps roughly
            // every second frame passes the 0.033 s check.
            if (gameTime.TotalGameTime.TotalSeconds - lastStep > 0.033)
            {
                lastStep = gameTime.TotalGameTime.TotalSeconds;

                topPosition.Y -= 2;

                // Exits once the first line is higher above the top than the whole block is tall,
                // at 5% of screen height per line; e.g. 25 lines on a 720-pixel-high screen take
                // 36 pixels each, so the limit is Y below -900.
                if (topPosition.Y < -(Screen.ScreenSize.Y * 0.05 * creditsText.Length))
                {
                    Reset();
                    GameClass.State = GameState.MainMenu;
                }
            }

            this.Update(inputControl);

        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            Vector2 position = topPosition;
            for (int i = 0; i < creditsText.Length; i++)
            {
                GameString.DrawOriginInCentre(spriteBatch, "mainFont", creditsText[i], position,
                    GameClass.GlobalTextColorGenerator.CurrentColor, 0, 1);
                // Line spacing is 5% of screen height, the same step the end-of-scroll test in
                // Update uses.
                position.Y += Screen.ScreenSize.Y * 0.05f;
            }
        }

        public void Reset()
        {
            lastStep = 0;
            // The first line starts at the bottom edge, centred horizontally, so the text scrolls
            // in from below.
            topPosition = new Vector2(Screen.ScreenSize.X / 2, Screen.ScreenSize.Y);
        }
    }
}
