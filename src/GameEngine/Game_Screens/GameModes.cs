/*
 * Menu of four gameplay-mode buttons stacked down the centre of the screen. Update moves the
 * shared selection tag with the D-pad, wrapping at both ends, and B returns to the main menu; the
 * base Update then passes the input to each button. Each click handler sets GameClass.Mode and
 * changes state. Classic goes to the instructions screen first, while the other three start a new
 * game straight away.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Engine.GameEngine.Base_Classes;

namespace Engine.GameEngine.Game_Screens
{
    class GameModes : BaseScreenWithBackground
    {

        public GameModes(Texture2D background)
            : base(background)
        {
            // Buttons are added with tags 0 to 3, and their handlers are attached by list index,
            // so the tag, the list position and the handler must stay in step. They sit at 25%,
            // 45%, 65% and 85% of the screen height.
            controls.Add(new Button("pressedButton", "idleButton",
                   new Vector2((float)(Screen.Width * 0.5), (float)(Screen.Height * 0.25)), "Classic Mode",
                    GameClass.SpriteFonts["mainFont"], 0));
            ((Button)controls[0]).Clicked += new Button.ClickHandler(Classic_Clicked);

            controls.Add(new Button("pressedButton", "idleButton",
                   new Vector2((float)(Screen.Width * 0.5), (float)(Screen.Height * 0.45)), "Fun Mode",
                    GameClass.SpriteFonts["mainFont"], 1));
            ((Button)controls[1]).Clicked += new Button.ClickHandler(Fun_Clicked);

            controls.Add(new Button("pressedButton", "idleButton",
                   new Vector2((float)(Screen.Width * 0.5), (float)(Screen.Height * 0.65)), "Stealth Mode",
                    GameClass.SpriteFonts["mainFont"], 2));
            ((Button)controls[2]).Clicked += new Button.ClickHandler(Stealth_Clicked);

            controls.Add(new Button("pressedButton", "idleButton",
                   new Vector2((float)(Screen.Width * 0.5), (float)(Screen.Height * 0.85)), "Coop Mode",
                    GameClass.SpriteFonts["mainFont"], 3));
            ((Button)controls[3]).Clicked += new Button.ClickHandler(Coop_Clicked);
        }

        void Fun_Clicked(object sender, EventArgs e)
        {
            GameClass.Mode = GameClass.GameplayMode.FUN;
            GameClass.State = GameState.Game;
            GameClass.NewGame();
        }

        /// <summary>
        /// Classic does not call NewGame here; the Next button on the instructions screen does
        /// that.
        /// </summary>
        void Classic_Clicked(object sender, EventArgs e)
        {
            GameClass.Mode = GameClass.GameplayMode.CLASSIC;
            GameClass.State = GameState.Instructions;
        }

        void Stealth_Clicked(object sender, EventArgs e)
        {
            GameClass.Mode = GameClass.GameplayMode.STEALTH;
            GameClass.State = GameState.Game;
            GameClass.NewGame();
        }

        void Coop_Clicked(object sender, EventArgs e)
        {
            GameClass.Mode = GameClass.GameplayMode.COOP;
            GameClass.State = GameState.Game;
            GameClass.NewGame();
        }

        public override void Update(InputControl inputControl)
        {
            // Up lowers the tag because the buttons are ordered from top to bottom.
            if (inputControl.IfButtonClicked(PlayerIndex.One, Buttons.DPadUp))
            {
                inputControl.currentButtonTag -= 1;
                GameClass.GameSoundEngine.PlaySoundEffect("MenuNav");
            }

            if (inputControl.IfButtonClicked(PlayerIndex.One, Buttons.DPadDown))
            {
                inputControl.currentButtonTag += 1;
                GameClass.GameSoundEngine.PlaySoundEffect("MenuNav");
            }

            // B changes the state, but this frame's base.Update still runs.
            if (inputControl.IfButtonClicked(PlayerIndex.One, Buttons.B))
            {
                GameClass.State = GameState.MainMenu;
            }
            // Wrapping is checked after both D-pad moves and before base.Update, so the controls
            // never see a tag outside 0 to Count-1; e.g. pressing up on tag 0 gives -1, which
            // becomes 3.
            if (inputControl.currentButtonTag < 0)
            {
                inputControl.currentButtonTag = controls.Count - 1;
            }
            if (inputControl.currentButtonTag >= controls.Count)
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
