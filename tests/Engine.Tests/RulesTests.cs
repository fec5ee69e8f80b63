/*
 * Exercises InputControl, TextureManager, sprites, particles and SoundEngine one call at a time
 * rather than through full rounds. Input tests hold keys or set the mouse, then call input.Update
 * or run a frame and read the pad state, clicks or mouse state that result. Animation and fade
 * tests build their own textures and step them with hand-made GameTime values of fixed length.
 * Each test ends by releasing keys or restoring volumes, because the game and its statics are
 * shared with the other tests in the Game collection.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Engine.GameEngine;
using Engine.GameEngine.Sprites;
using Xunit;

namespace Engine.Tests
{
    /// <summary>
    /// The rules the screens rest on: InputControl's keyboard and mouse handling, TextureManager's
    /// frames and SoundEngine's volumes and gates.
    /// </summary>
    [Collection("Game")]
    public class RulesTests
    {
        TestGame game;
        InputControl input;

        public RulesTests(GameFixture fixture)
        {
            game = fixture.Game;
            // This is the game's own InputControl, so frames run by the game update the same
            // object that the tests read.
            input = game.Field<InputControl>("inputControl");
            // Returning to the start screen, releasing all keys, putting the mouse up at (0, 0)
            // and running three frames gives each test an idle input state.
            GameClass.State = GameState.StartScreen;
            game.Hold();
            game.Mouse(0, 0, false);
            game.Frame(3);
        }

        [Fact]
        public void KeyboardFaceButtonsNeedControlAndFireOncePerPress()
        {
            game.Hold(Keys.S);
            input.Update();
            // S without Control moves the player and does not count as a face button.
            Assert.False(input.IfButtonClicked(PlayerIndex.One, Buttons.A));

            game.Hold(Keys.LeftControl, Keys.S);
            input.Update();
            Assert.True(input.IfButtonClicked(PlayerIndex.One, Buttons.A));
            // A click is reported once per press: a second query after the same update is false,
            // and so is the next update while the keys stay held.
            Assert.False(input.IfButtonClicked(PlayerIndex.One, Buttons.A));
            input.Update();
            Assert.False(input.IfButtonClicked(PlayerIndex.One, Buttons.A));

            game.Hold(Keys.LeftControl);
            input.Update();
            // Letting S go while Control stays down rearms the button, so pressing S again counts
            // as a new click.
            game.Hold(Keys.LeftControl, Keys.S);
            input.Update();
            Assert.True(input.IfButtonClicked(PlayerIndex.One, Buttons.A));

            game.Hold(Keys.RightControl, Keys.Left);
            input.Update();
            // Right Control with Left is player two's X and is not credited to player one.
            Assert.True(input.IfButtonClicked(PlayerIndex.Two, Buttons.X));
            Assert.False(input.IfButtonClicked(PlayerIndex.One, Buttons.X));
            // Releasing all keys and updating leaves no held state for the next test.
            game.Hold();
            input.Update();
        }

        [Fact]
        public void EachKeyboardPlayerHasItsOwnDpadUnlessControlIsHeld()
        {
            game.Hold(Keys.W, Keys.Right);
            input.Update();
            // W drives player one's up and Right drives player two's right, and neither key
            // reaches the other pad.
            Assert.Equal(ButtonState.Pressed, input.PadOneState.DPad.Up);
            Assert.Equal(ButtonState.Released, input.PadOneState.DPad.Right);
            Assert.Equal(ButtonState.Pressed, input.PadTwoState.DPad.Right);
            Assert.Equal(ButtonState.Released, input.PadTwoState.DPad.Up);

            game.Hold(Keys.LeftControl, Keys.W, Keys.RightControl, Keys.Right);
            input.Update();
            // With each player's Control held, the same keys no longer move the D-pad, matching
            // their use as face buttons above.
            Assert.Equal(ButtonState.Released, input.PadOneState.DPad.Up);
            Assert.Equal(ButtonState.Released, input.PadTwoState.DPad.Right);
            game.Hold();
            input.Update();
        }

        [Fact]
        public void MousePressMoveAndReleaseEachLastAFrameAndDragGivesTheDelta()
        {
            game.Mouse(100, 100, true);
            game.Frame();
            // Pressing at (100, 100) is reported as pressed for that frame.
            Assert.Equal(State.pressed, input.State);
            game.Mouse(150, 120, true);
            game.Frame();
            Assert.Equal(State.moved, input.State);
            // Moving to (150, 120) while held gives moved with Delta (150 - 100, 120 - 100) = (50,
            // 20); a frame with no motion keeps moved, but Delta drops to zero.
            Assert.Equal(new Vector2(50, 20), input.Delta);
            game.Frame();
            Assert.Equal(State.moved, input.State);
            Assert.Equal(Vector2.Zero, input.Delta);
            game.Mouse(150, 120, false);
            game.Frame();
            // Releasing reports released at the last position, and the frame after that reports
            // none.
            Assert.Equal(State.released, input.State);
            Assert.Equal(new Vector2(150, 120), input.Position);
            game.Frame();
            Assert.Equal(State.none, input.State);
        }

        [Fact]
        public void AnimationsStepThroughTheirFramesAndLoopOrStop()
        {
            Texture2D sheet = new Texture2D(game.GraphicsDevice, 40, 10);
            // A 40×10 sheet split into 4 columns and 1 row gives frames 10 pixels wide, so frame n
            // sits at X = 10·n.
            TextureManager manager = new TextureManager(sheet, 4, 1);
            manager.AddAnimation("loop", 1, 1, 4, true, new AnimationData(), true, 10);
            manager.AddAnimation("once", 1, 2, 4, false, new AnimationData(), true, 10);
            GameTime step = new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromSeconds(0.11));

            manager.Animation = "loop";
            // Each 0.11 s update moves the looping animation one step: X runs 0, 10, 20, 30 and
            // then wraps back to 0.
            foreach (int x in new[] { 0, 10, 20, 30, 0, 10 })
            {
                manager.Update(step);
                Assert.Equal(x, manager.sourceRectangle.X);
            }

            manager.Animation = "once";
            // The one-shot animation starts on the second frame at X 10 and stays on the last
            // frame once it reaches X 30.
            foreach (int x in new[] { 10, 20, 30, 30, 30 })
            {
                manager.Update(step);
                Assert.Equal(x, manager.sourceRectangle.X);
            }
        }

        [Fact]
        public void FadesEndAtFullOrNoColourAndAnUnplacedSpriteStillTransforms()
        {
            Texture2D square = new Texture2D(game.GraphicsDevice, 10, 10);
            // Steps of 0.3 s overshoot the end of a 1 s fade.
            GameTime step = new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromSeconds(0.3));
            RectangleSprite sprite = new RectangleSprite(square, GameClass.gameScreen, 1, 1);
            sprite.SpriteTextureManager.AddTexture(1, 1);
            sprite.Scale = 2;
            // Centre is computed from size and Scale even though no position was set: a 10-pixel
            // square at scale 2 gives (10, 10).
            Assert.Equal(new Vector2(10, 10), sprite.Centre);

            sprite.FadeIn(1);
            // Four steps of 0.3 s add up to 1.2 s, so the colour must stop at exactly White rather
            // than overshoot; the fade-out likewise stops at Transparent.
            for (int i = 0; i < 4; i++)
                sprite.Update(step, input);
            Assert.Equal(Color.White, TestGame.Field<Color>(sprite, "drawingColor"));
            sprite.FadeOut(1);
            for (int i = 0; i < 4; i++)
                sprite.Update(step, input);
            Assert.Equal(Color.Transparent, TestGame.Field<Color>(sprite, "drawingColor"));

            Particle particle = new Particle(square, Vector2.Zero, Vector2.Zero, 10, Color.White,
                ParticleType.deathRay, Vector2.One, 0);
            // The particle's fade is given 1000 where the sprite was given 1, yet the same four
            // 0.3 s steps must still end at full White.
            particle.FadeIn(1000);
            for (int i = 0; i < 4; i++)
                particle.Update(step);
            Assert.Equal(Color.White, TestGame.Field<Color>(particle, "drawingColor"));
        }

        [Fact]
        public void VolumesAreClampedAndZeroTurnsSoundOrMusicOff()
        {
            SoundEngine sound = new SoundEngine(true, true, game.Content);
            sound.AddSong("song");
            // The effect instance is fetched through the static GetSoundEffect, and the test
            // expects its state to show whether PlaySoundEffect started it.
            SoundEffectInstance menuSel = SoundEngine.GetSoundEffect("MenuSel");
            try
            {
                // Volumes outside 0 to 1 are clamped, so 2 becomes 1 and -1 becomes 0, and a
                // volume of 0 turns sound off.
                sound.SoundVolume = 2;
                Assert.Equal(1f, sound.SoundVolume);
                Assert.True(sound.IsSoundOn);
                sound.SoundVolume = -1;
                Assert.Equal(0f, sound.SoundVolume);
                Assert.False(sound.IsSoundOn);
                // Stopping the effect first means that Stopped after the call shows the effect was
                // not started at volume 0.
                menuSel.Stop();
                sound.PlaySoundEffect("MenuSel");
                Assert.Equal(SoundState.Stopped, menuSel.State);
                sound.SoundVolume = 0.5f;
                sound.PlaySoundEffect("MenuSel");
                Assert.Equal(SoundState.Playing, menuSel.State);

                // At zero volume the music reports Off and PlaySong leaves the player stopped; at
                // 0.5 the song plays.
                sound.SongVolume = 0;
                Assert.Equal("Off", sound.MusicState());
                MediaPlayer.Stop();
                sound.PlaySong("song");
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
                sound.SongVolume = 0.5f;
                sound.PlaySong("song");
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
            }
            finally
            {
                // The effect is stopped and the shared engine's volumes are set back to 1 so that
                // later tests start at full volume.
                menuSel.Stop();
                GameClass.GameSoundEngine.SoundVolume = 1;
                GameClass.GameSoundEngine.SongVolume = 1;
            }
        }
    }
}
