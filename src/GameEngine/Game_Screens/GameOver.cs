/*
 * Game-over screen showing the result text and two buttons, Play Again and Main Menu. The
 * two-argument Update records the time of the first frame after a Reset and enables the buttons
 * once more than a second has passed. Until then, clicks and B do nothing. firstLoop and
 * buttonsActive are static and shared by every instance; without a call to the static Reset, a
 * later visit keeps the old start time and the already active buttons. Every way out sets effect 0
 * and re-arms the base selection reset.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Engine.GameEngine.Base_Classes;

namespace Engine.GameEngine.Game_Screens
{
    class GameOver : BaseScreenWithBackground
    {

        static bool firstLoop = true;
        static bool buttonsActive = false;
        Vector2 scorePosition;
        Texture2D background;
        Camera camera;
        double startTime;

        public GameOver(Texture2D background, Camera camera)
            : base(background)
        {
            controls.Add(new Button("pressedButton", "idleButton",
                   new Vector2(Screen.Width * 0.5f, Screen.Height * 0.4f), "Play Again",
                    GameClass.SpriteFonts["mainFont"], 0));

            controls.Add(new Button("pressedButton", "idleButton",
                   new Vector2(Screen.Width * 0.5f, Screen.Height * 0.6f), "Main Menu",
                    GameClass.SpriteFonts["mainFont"], 1));

            ((Button)controls[0]).Clicked += new Button.ClickHandler(PlayAgain_Pressed);

            ((Button)controls[1]).Clicked += new Button.ClickHandler(MainMenu_Pressed);

            scorePosition = new Vector2(Screen.Width * 0.5f, Screen.Height * 0.25f);

            this.background = background;
            this.camera = camera;
        }

        void MainMenu_Pressed(object sender, EventArgs e)
        {
            if (buttonsActive)
            {
                GameClass.SetEffect(0);
                // Makes this screen's next Update reset the selection tag to 0, so a later game
                // over starts on Play Again.
                ResetButtons = true;
                GameClass.State = GameState.MainMenu;
            }
        }

        void PlayAgain_Pressed(object sender, EventArgs e)
        {
            if (buttonsActive)
            {
                GameClass.SetEffect(0);
                GameClass.NewGame();
                ResetButtons = true;
                GameClass.State = GameState.Game;
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (GameClass.Mode == GameClass.GameplayMode.COOP)
            {
                // In coop a Winner of 0 means the players lost; any other value is shown as a team
                // win.
                if (MainGame.Winner == 0){
                    GameString.DrawOriginInCentre(spriteBatch, "mainFont", "Players Defeated!",
                    new Vector2(Screen.Width / 2, Screen.Height * 0.15f),
                    GameClass.GlobalTextColorGenerator.CurrentColor,
                    0, 1);
                }
                else
                {
                    GameString.DrawOriginInCentre(spriteBatch, "mainFont", "My Goodness; Teamwork! You Win!",
                    new Vector2(Screen.Width / 2, Screen.Height * 0.15f),
                    GameClass.GlobalTextColorGenerator.CurrentColor,
                    0, 1);
                }
            }
            else
            {
                // In the other modes Winner is shown as a player number. Duration() makes the
                // elapsed time non-negative before the "0." format rounds it to whole seconds;
                // e.g. 42.6 s shows as 43.
                GameString.DrawOriginInCentre(spriteBatch, "mainFont", String.Format("Player {0} wins !", MainGame.Winner),
                    new Vector2(Screen.Width / 2, Screen.Height * 0.15f),
                    GameClass.GlobalTextColorGenerator.CurrentColor,
                    0, 1);
                GameString.DrawOriginInCentre(spriteBatch, "mainFont", String.Format("Opponent survivied {0} seconds !", MainGame.GameElapsedTime.Duration().TotalSeconds.ToString("0.")), scorePosition,
                    GameClass.GlobalTextColorGenerator.CurrentColor,
                    0, 1);
            }
            base.Draw(spriteBatch);
        }

        public override void Update(InputControl inputControl)
        {
            if (inputControl.IfButtonClicked(PlayerIndex.One, Buttons.DPadDown))
            {
                inputControl.currentButtonTag += 1;
                GameClass.GameSoundEngine.PlaySoundEffect("MenuNav");
            }

            if (inputControl.IfButtonClicked(PlayerIndex.One, Buttons.DPadUp))
            {
                inputControl.currentButtonTag -= 1;
                GameClass.GameSoundEngine.PlaySoundEffect("MenuNav");
            }
            // Only two buttons exist, so the tag wraps directly between 0 and 1 rather than
            // through controls.Count.
            if (inputControl.currentButtonTag < 0)
            {
                inputControl.currentButtonTag = 1;
            }
            if (inputControl.currentButtonTag > 1)
            {
                inputControl.currentButtonTag = 0;
            }

            // B goes to the main menu like the Main Menu button, whichever button is selected.
            if (inputControl.IfButtonClicked(PlayerIndex.One, Buttons.B))
            {
                if (buttonsActive)
                {
                    GameClass.SetEffect(0);
                    GameClass.State = GameState.MainMenu;
                    ResetButtons = true;
                }
            }

            base.Update(inputControl);
        }

        public void Update(InputControl inputControl, GameTime gameTime)
        {
            if (firstLoop)
            {
                startTime = gameTime.TotalGameTime.TotalSeconds;
                firstLoop = false;
            }

            // Strictly more than one second after the first frame; e.g. a first frame at 10.0 s
            // enables the buttons on the first frame after 11.0 s.
            if (gameTime.TotalGameTime.TotalSeconds - startTime > 1)
            {
                buttonsActive = true;
            }

            this.Update(inputControl);

        }

        public static void Reset()
        {
            firstLoop = true;
            buttonsActive = false;

        }



    }
}
