/*
 * Drives the menu screens of the one shared TestGame as a player would. Each test sets
 * GameClass.State through Show, presses keys, moves the real X pointer and steps frames, then
 * checks the resulting state or settings. The game and its static settings carry over between
 * tests, so every test sets up the state it needs. The options test restores what it changes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Engine.GameEngine;
using Engine.GameEngine.Game_Screens;
using Xunit;

namespace Engine.Tests
{
    /// <summary>
    /// The menu screens as a keyboard and mouse player drives them: for player one W and S are
    /// the D-pad's up and down, A and D its left and right, Space is A, Escape B, Enter Start.
    /// </summary>
    [Collection("Game")]
    public class MenuTests
    {
        TestGame game;
        /// <summary>
        /// The game's private InputControl, read by reflection. Tests write currentButtonTag
        /// directly to choose a menu button.
        /// </summary>
        InputControl input;

        /// <summary>
        /// Releases every key and parks the pointer at the corner with its button up, then runs
        /// three frames, so each test starts with nothing held.
        /// </summary>
        public MenuTests(GameFixture fixture)
        {
            game = fixture.Game;
            input = game.Field<InputControl>("inputControl");
            game.Hold();
            game.Mouse(0, 0, false);
            game.Frame(3);
        }

        /// <summary>
        /// The frame runs in the new state first. The selection is set afterwards, so the next
        /// frame sees the chosen button.
        /// </summary>
        void Show(GameState state, int selected = 0)
        {
            GameClass.State = state;
            game.Frame();
            input.currentButtonTag = selected;
        }

        /// <summary>
        /// A press at one point and a release at another, a frame for each step of InputControl's
        /// pressed, moved, released cycle.
        /// </summary>
        void Click(int x, int y, int releaseX, int releaseY)
        {
            // Press, move while held, release: in Click the button goes up where the drag ended,
            // not where it began.
            game.Mouse(x, y, true);
            game.Frame();
            game.Mouse(releaseX, releaseY, true);
            game.Frame();
            game.Mouse(releaseX, releaseY, false);
            game.Frame(2);
        }

        [Fact]
        public void StartGoesFromTheStartScreenToTheMainMenu()
        {
            // Enter is Start for player one.
            Show(GameState.StartScreen);
            game.Press(Keys.Enter);
            Assert.Equal(GameState.MainMenu, GameClass.State);
        }

        [Fact]
        public void MainMenuSelectionWrapsAndEachButtonLeadsOn()
        {
            Show(GameState.MainMenu);
            // W on the first of four buttons wraps to the last, tag 3. S then wraps back to 0, and
            // S again moves to 1.
            game.Press(Keys.W);
            Assert.Equal(3, input.currentButtonTag);
            game.Press(Keys.S);
            Assert.Equal(0, input.currentButtonTag);
            game.Press(Keys.S);
            Assert.Equal(1, input.currentButtonTag);

            GameState[] leadsTo = { GameState.GameModes, GameState.Options, GameState.Credits, GameState.Exit };
            for (int tag = 0; tag < leadsTo.Length; tag++)
            {
                Show(GameState.MainMenu, tag);
                // The state is checked before the release frame, so each button must act on the
                // frame Space goes down.
                game.Hold(Keys.Space);
                game.Frame();
                game.Hold();
                Assert.Equal(leadsTo[tag], GameClass.State);
                // The state is set back and one frame is run with nothing held, so the next button
                // starts from the main menu.
                GameClass.State = GameState.MainMenu;
                game.Frame();
            }

            // Forced true to show that going back to the start screen with Escape clears it.
            input.isStartPressed = true;
            game.Press(Keys.Escape);
            Assert.Equal(GameState.StartScreen, GameClass.State);
            Assert.False(input.isStartPressed);
        }

        [Fact]
        public void MainMenuButtonClicksOnlyWhenReleasedInside()
        {
            Show(GameState.MainMenu);
            // Options is centred at 400, 216 and 200 by 50 in size.
            Click(400, 216, 700, 216);
            Assert.Equal(GameState.MainMenu, GameClass.State);
            Click(400, 216, 420, 220);
            Assert.Equal(GameState.Options, GameClass.State);
        }

        [Fact]
        public void GameModesSetTheModeAndStartOrExplain()
        {
            GameClass.GameplayMode[] modes = { GameClass.GameplayMode.CLASSIC, GameClass.GameplayMode.FUN,
                GameClass.GameplayMode.STEALTH, GameClass.GameplayMode.COOP };
            for (int tag = 0; tag < modes.Length; tag++)
            {
                Show(GameState.GameModes, tag);
                game.Press(Keys.Space);
                Assert.Equal(modes[tag], GameClass.Mode);
                // Only CLASSIC goes through Instructions. The other modes start play at once.
                Assert.Equal(tag == 0 ? GameState.Instructions : GameState.Game, GameClass.State);
            }

            Show(GameState.GameModes);
            game.Press(Keys.Escape);
            Assert.Equal(GameState.MainMenu, GameClass.State);
        }

        [Fact]
        public void InstructionsStartTheGameOrGoBack()
        {
            Show(GameState.Instructions);
            game.Press(Keys.Enter);
            Assert.Equal(GameState.MainMenu, GameClass.State);

            Show(GameState.Instructions);
            game.Press(Keys.Escape);
            Assert.Equal(GameState.GameModes, GameClass.State);

            Show(GameState.Instructions);
            object before = game.Field<MainGame>("game");
            game.Press(Keys.Space);
            Assert.Equal(GameState.Game, GameClass.State);
            // Space starts a fresh round: the game's MainGame is a new instance.
            Assert.NotSame(before, game.Field<MainGame>("game"));
        }

        [Fact]
        public void OptionsSlidersAndCheckboxChangeTheSettings()
        {
            SoundEngine sound = GameClass.GameSoundEngine;
            try
            {
                Show(GameState.Options);
                // The first slider starts at 1. One step of A takes the sound volume, the song
                // volume and the song cap down to 0.9 together.
                game.Press(Keys.A);
                Assert.Equal(0.9f, sound.SoundVolume, 3);
                Assert.Equal(0.9f, sound.SongVolume, 3);
                Assert.Equal(0.9f, MainGame.maxSongVolume, 3);
                // A value read back and set again leaves the knob where it was.
                Slider volume = (Slider)TestGame.Field<List<IUIDrawUpdate>>(game.Field<Options>("options"), "controls")[0];
                volume.Value = volume.Value;
                game.Press(Keys.D);
                Assert.Equal(1f, sound.SoundVolume, 3);

                // A drag away from the knob leaves the focused slider alone.
                Click(700, 400, 400, 400);
                Assert.Equal(1f, sound.SongVolume, 3);

                // The volume knob is at 550, 144; dragging it past the left end turns music off.
                Click(550, 144, 100, 144);
                Assert.Equal(0f, sound.SongVolume);
                Assert.False(sound.IsMusicOn);

                // Tag 1 is a slider that changes the background colour. Tag 2 toggles dynamic
                // sound. Tag 3 returns to the main menu.
                input.currentButtonTag = 1;
                Color before = GameClass.BackgroundColor;
                game.Press(Keys.D);
                Assert.NotEqual(before, GameClass.BackgroundColor);

                input.currentButtonTag = 2;
                game.Press(Keys.Space);
                Assert.True(GameClass.dynamicSound);
                game.Press(Keys.Space);
                Assert.False(GameClass.dynamicSound);

                input.currentButtonTag = 3;
                game.Press(Keys.Space);
                Assert.Equal(GameState.MainMenu, GameClass.State);

                Show(GameState.Options);
                game.Press(Keys.Escape);
                Assert.Equal(GameState.MainMenu, GameClass.State);
            }
            finally
            {
                // Puts back the shared statics that this test changed, so later tests see full
                // volume and dynamic sound off.
                sound.SoundVolume = 1;
                sound.SongVolume = 1;
                MainGame.maxSongVolume = 1;
                GameClass.dynamicSound = false;
            }
        }

        [Fact]
        public void CreditsScrollBackToTheMainMenuOrLeaveAtOnce()
        {
            CreditsScreen credits = game.Field<CreditsScreen>("credits");
            Show(GameState.Credits);
            game.Frame(100);
            game.Press(Keys.Enter);
            Assert.Equal(GameState.MainMenu, GameClass.State);
            // Leaving the credits puts the scroll back at the bottom edge of the screen.
            Assert.Equal(Screen.Height, TestGame.Field<Vector2>(credits, "topPosition").Y);

            Show(GameState.Credits);
            game.Press(Keys.Escape);
            Assert.Equal(GameState.MainMenu, GameClass.State);

            Show(GameState.Credits);
            int frames = 0;
            // The 3000-frame cap turns a scroll that never ends into a failure rather than a hang.
            // Between 600 and 1200 frames is 10 to 20 seconds at 60 frames a second.
            while (GameClass.State == GameState.Credits && frames < 3000)
            {
                game.Frame();
                frames++;
            }
            Assert.Equal(GameState.MainMenu, GameClass.State);
            Assert.InRange(frames, 600, 1200);
        }

        [Fact]
        public void PauseComesWithLostFocusAndEachWayOutWorks()
        {
            GameClass.NewGame();
            Show(GameState.Game);
            object platform = game.PlatformObject;
            // IsActive is on the platform's base type. Setting it false and then true stands for
            // the window losing and regaining focus, and this should leave the game paused.
            PropertyInfo isActive = platform.GetType().BaseType
                .GetProperty("IsActive", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            isActive.SetValue(platform, false);
            isActive.SetValue(platform, true);
            Assert.Equal(GameState.Pause, GameClass.State);

            // With the first button selected, Space, Enter and Escape all resume play.
            foreach (Keys key in new[] { Keys.Space, Keys.Enter, Keys.Escape })
            {
                Show(GameState.Pause);
                game.Press(key);
                Assert.Equal(GameState.Game, GameClass.State);
            }

            Show(GameState.Pause, 1);
            game.Press(Keys.Space);
            Assert.Equal(GameState.MainMenu, GameClass.State);

            object before = game.Field<MainGame>("game");
            // The third pause button restarts the round with a new MainGame.
            Show(GameState.Pause, 2);
            game.Press(Keys.Space);
            Assert.Equal(GameState.Game, GameClass.State);
            Assert.NotSame(before, game.Field<MainGame>("game"));
        }

        [Fact]
        public void GameOverButtonsWaitASecondThenLeadOn()
        {
            GameClass.NewGame();
            Show(GameState.GameOver);
            // Inside the first second on GameOver, neither Space nor Escape leaves the screen.
            game.Press(Keys.Space);
            game.Press(Keys.Escape);
            Assert.Equal(GameState.GameOver, GameClass.State);

            // Sixty frames is one second. After it, the first button starts a new round and clears
            // the effect that was set to 1.
            game.Frame(60);
            GameClass.SetEffect(1);
            object before = game.Field<MainGame>("game");
            input.currentButtonTag = 0;
            game.Press(Keys.Space);
            Assert.Equal(GameState.Game, GameClass.State);
            Assert.Equal(0, GameClass.GetEffect());
            Assert.NotSame(before, game.Field<MainGame>("game"));

            Show(GameState.GameOver);
            // Sixty-five frames, a little over a second, so the buttons are live.
            game.Frame(65);
            input.currentButtonTag = 1;
            game.Press(Keys.Space);
            Assert.Equal(GameState.MainMenu, GameClass.State);

            GameClass.NewGame();
            Show(GameState.GameOver);
            game.Frame(65);
            game.Press(Keys.Escape);
            Assert.Equal(GameState.MainMenu, GameClass.State);
        }

        [Fact]
        public void ExitEndsTheGameLoop()
        {
            GameClass.State = GameState.Exit;
            object platform = game.PlatformObject;
            try
            {
                // Run returns once the loop has ended.
                game.Run();
            }
            finally
            {
                // Clears the platform's exit flag and resets the state, so the shared game can
                // keep stepping frames for the tests that follow.
                platform.GetType().GetField("_isExiting", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(platform, 0);
                GameClass.State = GameState.StartScreen;
            }
        }

        [Fact]
        public void HoldingAWhileTheMouseMovesTilts()
        {
            Show(GameState.StartScreen);
            Vector3 before = GameClass.AccelerometerData;
            game.Mouse(100, 300, false);
            game.Frame();
            // Moving the mouse with no key held leaves the tilt as it was.
            Assert.Equal(before, GameClass.AccelerometerData);

            // A is held for a frame before the pointer moves 300 px to the right, and the tilt is
            // read while it is still held.
            game.Hold(Keys.A);
            game.Frame();
            game.Mouse(400, 300, false);
            game.Frame();
            game.Hold();
            // A move to the right only: X and Y come back in place, after Tilt's reading swapped them.
            Assert.True(GameClass.AccelerometerData.X > 0);
            Assert.Equal(0f, GameClass.AccelerometerData.Y);
        }
    }
}
