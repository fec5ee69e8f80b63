/*
 * A pause menu with Resume, Main Menu and New Game buttons, each setting GameClass.State. Start on
 * either gamepad resumes the game, as does B on the first pad. The first pad's D-pad moves
 * currentButtonTag, wrapped to 0 through 2, before the base screen processes the controls.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Engine.GameEngine.Base_Classes;

namespace Engine.GameEngine.Game_Screens
{
   class PauseScreen:BaseScreenWithBackground
    {
         public PauseScreen(Texture2D background)
            : base(background)
        {
            controls.Add(new Button("pressedButton", "idleButton", new Vector2(Screen.Width / 2f, Screen.Height * 0.1f),
               "Resume", GameClass.SpriteFonts["mainFont"], 0));
            controls.Add(new Button("pressedButton", "idleButton", new Vector2(Screen.Width / 2f, Screen.Height * 0.3f),
               "Main Menu", GameClass.SpriteFonts["mainFont"], 1));
            controls.Add(new Button("pressedButton", "idleButton", new Vector2(Screen.Width / 2f, Screen.Height * 0.5f),
                "New Game", GameClass.SpriteFonts["mainFont"], 2));
            ((Button)controls[0]).Clicked += new Button.ClickHandler(resume_Pressed);
            ((Button)controls[1]).Clicked += new Button.ClickHandler(mainMenu_Pressed);
            ((Button)controls[2]).Clicked += new Button.ClickHandler(newGame_Pressed);
        }

        void newGame_Pressed(object sender, EventArgs e)
        {
            // The new game is set up before the state switches back to play.
            GameClass.NewGame();
            ResetButtons = true;
            GameClass.State = GameState.Game;
        }

        void mainMenu_Pressed(object sender, EventArgs e)
        {
            ResetButtons = true;
            GameClass.State = GameState.MainMenu;
        }

        void resume_Pressed(object sender, EventArgs e)
        {
            ResetButtons = true;
            GameClass.State = GameState.Game;
        }
        public override void Update(InputControl inputControl)
        {
            // Either player can unpause with Start, but only the first pad navigates the menu.
            if (inputControl.IfButtonClicked(PlayerIndex.One, Buttons.Start) ||
                inputControl.IfButtonClicked(PlayerIndex.Two, Buttons.Start))
            {
                ResetButtons = true;
                GameClass.State = GameState.Game;
                GameClass.GameSoundEngine.PlaySoundEffect("MenuSel");
            }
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
            if (inputControl.IfButtonClicked(PlayerIndex.One, Buttons.B))
            {
                // Unlike Start, B resumes without setting ResetButtons or playing a sound.
                GameClass.State = GameState.Game;
            }
            if (inputControl.currentButtonTag < 0)
            {
                // The selection wraps around: going up from Resume selects New Game (2), and going
                // down from New Game selects Resume (0).
                inputControl.currentButtonTag = 2;
            }
            if (inputControl.currentButtonTag > 2)
            {
                inputControl.currentButtonTag = 0;
            }
            base.Update(inputControl);

        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
    }
}
