/*
 * Drives whole rounds through the keyboard, as a player would, and checks the results by reading
 * game state, private fields and screen pixels. Start walks the game-mode menu and returns the
 * running MainGame. Each test then presses or holds keys and advances frames. All tests share one
 * game through the xUnit Game collection, so GameClass.State and other statics carry over between
 * tests, and tests that change static settings restore them in finally blocks.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Engine.Game;
using Engine.GameEngine;
using Engine.GameEngine.Game_Screens;
using Xunit;

namespace Engine.Tests
{
    [Collection("Game")]
    public class PlayTests
    {
        TestGame game;

        /// <summary>
        /// Releasing every key and running one frame keeps keys held by an earlier test from
        /// leaking into this one.
        /// </summary>
        public PlayTests(GameFixture fixture)
        {
            game = fixture.Game;
            game.Hold();
            game.Frame();
        }

        /// <summary>
        /// Picks a mode on the game-mode menu as a keyboard player does: S moves down, Space is A.
        /// </summary>
        MainGame Start(int modeButton)
        {
            // Setting the state directly skips the title screens, and the extra frame lets the
            // menu appear before any keys are sent; for example, Start(3) presses S three times to
            // reach the fourth button.
            GameClass.State = GameState.GameModes;
            game.Frame();
            for (int i = 0; i < modeButton; i++)
                game.Press(Keys.S);
            game.Press(Keys.Space);
            // Some modes show an instructions screen first, which needs a second Space before play
            // begins.
            if (GameClass.State == GameState.Instructions)
                game.Press(Keys.Space);
            Assert.Equal(GameState.Game, GameClass.State);
            return game.Field<MainGame>("game");
        }

        [Fact]
        public void ClassicShotAcrossTheFieldWinsTheRound()
        {
            Start(0);
            // The shot is fired after 30 frames, and the loop below gives it at most 10 more
            // frames to reach player 2 and end the round.
            game.Frame(30);
            // Player 1 shoots right: left Control with D is the B button.
            game.Press(Keys.LeftControl, Keys.D);
            for (int i = 0; i < 10 && GameClass.State == GameState.Game; i++)
                game.Frame();

            Assert.Equal(GameState.GameOver, GameClass.State);
            Assert.Equal(1, MainGame.Winner);
            // 31 frames before the shot and a few while it flew.
            TimeSpan elapsed = MainGame.GameElapsedTime;
            // The bounds, 0.55 s to about 0.667 s, count frames of 1/60 s each.
            Assert.InRange(elapsed.TotalSeconds, 33 / 60.0, 40 / 60.0);
            // Five more frames must change neither the winner nor the elapsed time, so both stay
            // fixed once the round is over.
            game.Frame(5);
            Assert.Equal(1, MainGame.Winner);
            Assert.Equal(elapsed, MainGame.GameElapsedTime);
        }

        [Fact]
        public void CoopIsWonByShootingTheOpponent()
        {
            // The opponent is read from MainGame's private field so its death can be checked
            // directly.
            MainGame mainGame = Start(3);
            Character opponent = TestGame.Field<Character>(mainGame, "opponent");
            game.Press(Keys.LeftControl, Keys.D);
            game.Frame(5);

            Assert.False(opponent.IsAlive);
            Assert.Equal(GameState.GameOver, GameClass.State);
            Assert.Equal(1, MainGame.Winner);
        }

        [Fact]
        public void CoopIsLostWhenTheOpponentCatchesBothPlayers()
        {
            MainGame mainGame = Start(3);
            // No key is pressed, so the opponent has up to 1200 frames to catch both players; the
            // loop stops early once the round ends, and a Winner of 0 marks the loss.
            for (int i = 0; i < 1200 && GameClass.State == GameState.Game; i++)
                game.Frame();

            Assert.False(TestGame.Field<PlayerCharacter>(mainGame, "playerOne").IsAlive);
            Assert.False(TestGame.Field<PlayerCharacter>(mainGame, "playerTwo").IsAlive);
            Assert.Equal(GameState.GameOver, GameClass.State);
            Assert.Equal(0, MainGame.Winner);
        }

        [Fact]
        public void StealthHidesAPlayerUntilItShoots()
        {
            MainGame mainGame = Start(2);
            PlayerCharacter playerOne = TestGame.Field<PlayerCharacter>(mainGame, "playerOne");
            Point centre = playerOne.Centre.ToPoint();
            game.Frame(10);
            // The pixel at player 1's centre matches the background after 10 frames, which shows
            // that the player is not drawn.
            Assert.Equal(GameClass.BackgroundColor, game.PixelAt(centre.X, centre.Y));

            // Left Control with W shoots up, away from player 2.
            game.Press(Keys.LeftControl, Keys.W);
            game.Frame(30);
            // The player shows 30 frames after the shot and is hidden again 120 frames later.
            Assert.NotEqual(GameClass.BackgroundColor, game.PixelAt(centre.X, centre.Y));
            game.Frame(120);
            Assert.Equal(GameClass.BackgroundColor, game.PixelAt(centre.X, centre.Y));
        }

        [Fact]
        public void StartDuringPlayPauses()
        {
            Start(1);
            game.Press(Keys.Enter);
            Assert.Equal(GameState.Pause, GameClass.State);
        }

        [Fact]
        public void DynamicSoundFollowsThePlayersUnderTheCap()
        {
            Start(1);
            // Both settings are static, so the finally block resets them even when an assertion
            // fails.
            GameClass.dynamicSound = true;
            MainGame.maxSongVolume = 0.5f;
            try
            {
                game.Frame();
                float apart = MediaPlayer.Volume;
                // Both players walk towards each other: D right for player 1, Left for player 2.
                game.Hold(Keys.D, Keys.Left);
                game.Frame(40);
                game.Hold();
                // The volume starts above zero and under the 0.5 cap, and walking closer must
                // raise it by at least 0.01 without passing the cap.
                Assert.InRange(apart, 0.01f, 0.5f);
                Assert.InRange(MediaPlayer.Volume, apart + 0.01f, 0.5f);
            }
            finally
            {
                GameClass.dynamicSound = false;
                MainGame.maxSongVolume = 1;
            }
        }
    }
}
