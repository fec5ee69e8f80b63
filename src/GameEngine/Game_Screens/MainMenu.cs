/*
 * A main menu with four buttons (Start Game, Options, Credits and Exit), each switching
 * GameClass.State to another screen. The gamepad D-pad moves inputControl.currentButtonTag, which
 * wraps between 0 and 3 to match the button tags, and B returns to the start screen. Every
 * transition sets ResetButtons before changing the state, and the base screen then processes the
 * controls.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Engine.GameEngine.Base_Classes;
using Engine.GameEngine;

namespace Engine.GameEngine.Game_Screens
{
    class MainMenu:BaseScreenWithBackground
    {
        public MainMenu(Texture2D background):base(background)
        {
            // The last argument of each button is the tag that currentButtonTag selects. The
            // buttons step down the screen from 25% to 85% of its height.
            controls.Add(new Button("pressedButton", "idleButton", new Vector2(Screen.Width * 0.5f, Screen.Height * 0.25f),
                "Start Game", GameClass.SpriteFonts["mainFont"],0));
            controls.Add(new Button("pressedButton", "idleButton", new Vector2(Screen.Width * 0.5f, Screen.Height * 0.45f),
               "Options", GameClass.SpriteFonts["mainFont"], 1));
            controls.Add(new Button("pressedButton", "idleButton", new Vector2(Screen.Width * 0.5f, Screen.Height * 0.65f),
               "Credits", GameClass.SpriteFonts["mainFont"], 2));
            controls.Add(new Button("pressedButton", "idleButton", new Vector2(Screen.Width * 0.5f, Screen.Height * 0.85f),
                "Exit", GameClass.SpriteFonts["mainFont"], 3));

            ((Button)controls[0]).Clicked += new Button.ClickHandler(StartGame_Pressed);
            ((Button)controls[1]).Clicked += new Button.ClickHandler(Options_Pressed);
            ((Button)controls[2]).Clicked += new Button.ClickHandler(Credits_Pressed);
            ((Button)controls[3]).Clicked += new Button.ClickHandler(Exit_Pressed);
        }

        void Exit_Pressed(object sender, EventArgs e)
        {
            ResetButtons = true;
            GameClass.State = GameState.Exit;
        }

        void Options_Pressed(object sender, EventArgs e)
        {
            ResetButtons = true;
            GameClass.State = GameState.Options;
        }

        void Credits_Pressed(object sender, EventArgs e)
        {
            ResetButtons = true;
            GameClass.State = GameState.Credits;
        }

        void StartGame_Pressed(object sender, EventArgs e)
        {
            ResetButtons = true;
            // Start Game leads to the game-mode screen rather than straight into play.
            GameClass.State = GameState.GameModes;
        }


        public override void Update(InputControl inputControl)
        {
            // B returns to the start screen and clears isStartPressed on the shared input object.
            if (inputControl.IfButtonClicked(PlayerIndex.One, Buttons.B))
            {
                ResetButtons = true;
                GameClass.State = GameState.StartScreen;
                inputControl.isStartPressed = false;
            }
            if (inputControl.IfButtonClicked(PlayerIndex.One, Buttons.DPadDown))
            {
                inputControl.currentButtonTag+=1;
                GameClass.GameSoundEngine.PlaySoundEffect("MenuNav");
            }
            if (inputControl.IfButtonClicked(PlayerIndex.One, Buttons.DPadUp))
            {
                inputControl.currentButtonTag-=1;
                GameClass.GameSoundEngine.PlaySoundEffect("MenuNav");
            }
            // The selection wraps around: going up from the top button selects Exit (3), and going
            // down from Exit selects Start Game (0).
            if (inputControl.currentButtonTag < 0)
            {
                inputControl.currentButtonTag = 3;
            }
            if (inputControl.currentButtonTag > 3)
            {
                inputControl.currentButtonTag = 0;
            }

            // The base handling runs after the tag is wrapped, so it only sees values 0 to 3.
            base.Update(inputControl);
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
    }
}
