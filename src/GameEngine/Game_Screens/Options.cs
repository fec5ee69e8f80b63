/*
 * An options screen with a sound slider, a background-shade slider, a Back button and a
 * dynamic-sound checkbox. Each control is wired to a handler that writes directly to game-wide
 * settings. The sliders get their starting values after their handlers are attached. Navigation
 * wraps currentButtonTag over controls.Count, and B or Back returns to the main menu. The static
 * started flag lets a volume change start the song once while music is on.
 */
using System;
using System.Linq;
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
    class Options:BaseScreenWithBackground
    {
        /// <summary>
        /// When this is false, the next volume change with music on plays the song and sets the
        /// flag back to true. This file only ever sets it to true.
        /// </summary>
        public static bool started = true;
        public Options(Texture2D background):base(background)
        {
            controls.Add(new Slider(GameClass.Textures["SliderPaddle"], GameClass.Textures["Slider"], GameClass.Textures["SliderSelected"],
                new Vector2(Screen.Width * 0.5f, Screen.Height * 0.3f),1,0));
            controls.Add(new Slider(GameClass.Textures["SliderPaddle"], GameClass.Textures["Slider"], GameClass.Textures["SliderSelected"],
                  new Vector2(Screen.Width * 0.5f, Screen.Height * 0.5f),0,1));
            controls.Add(new Button("pressedButton", "idleButton", new Vector2(Screen.Width / 2f, Screen.Height * 0.9f),
               "Back", GameClass.SpriteFonts["mainFont"], 3));

            ((Slider)controls[0]).OnValueChanged += new Slider.OnSliderValueChanged(soundVolume_OnValueChanged);
            ((Slider)controls[1]).OnValueChanged += new Slider.OnSliderValueChanged(backColor_OnValueChanged);
            // With music off the volume slider starts at 0 and otherwise at 1, whatever the
            // stored volume.
            if (GameClass.GameSoundEngine.IsMusicOn)
                ((Slider)controls[0]).Value = 1;
            else
                ((Slider)controls[0]).Value = 0;
            ((Slider)controls[1]).Value = GameClass.BackgroundColor.R / 255.0f;
            ((Button)controls[2]).Clicked += new Button.ClickHandler(back_Pressed);
            // The checkbox is added after the cast lines above and so becomes controls[3]. Its tag
            // 2 places it before Back (tag 3) in the selection order.
            controls.Add(new CheckBox("CheckBoxTicked", "CheckBoxUnticked", "CheckBoxSelected", new Vector2(Screen.Width * 0.3f, Screen.Height * 0.65f),
                   " Dynamic Sound", CheckBoxState.unticked, GameClass.SpriteFonts["mainFont"], 2));
            ((CheckBox)controls[3]).OnValueChanged +=new CheckBox.ValueChanged(CheckBox_OnValueChanged);

        }

        void CheckBox_OnValueChanged(object sender, ValueChangedArgs e)
        {
            // Ticked turns dynamic sound on and any other state turns it off.
            if(e.Value==CheckBoxState.ticked)
            {
                // Dynamic sound is turned on only by the ticked state.
                GameClass.dynamicSound = true;
            }
            else
            {
                GameClass.dynamicSound = false;
            }
        }

        void backColor_OnValueChanged(object sender, SliderValueChangedArgs e)
        {
            // Maps the slider to a grey between black and 80% white on 0 to 1 channels, so a value
            // of 0.5 gives 0.4 per channel. When the screen is built again it reads R/255 back, so
            // a value of 1 here comes back as 0.8.
            GameClass.BackgroundColor = new Color((e.Value*0.8f), (e.Value*0.8f),(e.Value*0.8f));
        }

        void back_Pressed(object sender, EventArgs e)
        {
            ResetButtons = true;
            GameClass.State = GameState.MainMenu;
            GameClass.GameSoundEngine.PlaySoundEffect("MenuSel");
        }

        void soundVolume_OnValueChanged(object sender, SliderValueChangedArgs e)
        {
            // One slider value sets the sound-effect volume, the song volume and
            // MainGame.maxSongVolume together.
            GameClass.GameSoundEngine.SoundVolume = e.Value;
            GameClass.GameSoundEngine.SongVolume = e.Value;
            MainGame.maxSongVolume = e.Value;
            // The song plays at most once for each time started is cleared.
            if (GameClass.GameSoundEngine.IsMusicOn && !started)
            {
                GameClass.GameSoundEngine.PlaySong("song");
                started = true;
            }

        }
        public override void Update(InputControl inputControl)
        {
            if (inputControl.IfButtonClicked(PlayerIndex.One, Buttons.B))
            {
                GameClass.GameSoundEngine.PlaySoundEffect("MenuNav");
                ResetButtons = true;
                GameClass.State = GameState.MainMenu;
            }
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
            // The selection wraps over controls.Count, which is 4 here, so both sliders, the
            // checkbox and Back can all be reached.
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
            // The labels use the shared colour generator's current colour, so they fade together
            // with other text that uses it.
            GameString.DrawOriginInCentre(spriteBatch, "mainFont", "Options",
                new Vector2(Screen.Width * 0.5f, Screen.Height * 0.15f),
                GameClass.GlobalTextColorGenerator.CurrentColor, 0f, 1);
            GameString.DrawOriginInCentre(spriteBatch, "mainFont", "Sound",
                new Vector2(Screen.Width * 0.2f, Screen.Height * 0.3f),
                GameClass.GlobalTextColorGenerator.CurrentColor, 0f, 1);
            GameString.DrawOriginInCentre(spriteBatch, "mainFont", "BackColor",
                new Vector2(Screen.Width * 0.15f, Screen.Height * 0.5f),
                GameClass.GlobalTextColorGenerator.CurrentColor, 0f, 1);
        }
    }
}
