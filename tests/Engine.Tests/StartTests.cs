/*
 * Checks the state the shared game fixture is in right after start-up: the loaded assets, the
 * starting screen and the display scaling.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Engine.GameEngine;
using Xunit;

namespace Engine.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        TestGame game;
        GameState startState;

        public StartTests(GameFixture fixture)
        {
            game = fixture.Game;
            // The fixture records the state at start-up, which is kept here because earlier tests
            // may since have changed GameClass.State.
            startState = fixture.StartState;
        }

        [Fact]
        public void StartScreenLoadsEveryAssetAndDraws()
        {
            Assert.Equal(23, GameClass.Textures.Count);
            Assert.NotNull(GameClass.SpriteFonts["mainFont"]);
            foreach (string sound in new[] { "menuClick2", "CharDeath", "DeathRay", "MenuNav", "MenuSel", "Win" })
                Assert.NotNull(SoundEngine.GetSoundEffect(sound));
            Assert.NotNull(game.Field<System.Collections.Generic.List<Effect>>("effects")[1]);

            Assert.Equal(GameState.StartScreen, startState);
            GameClass.State = GameState.StartScreen;
            // A frame on the start screen must draw without moving to another state.
            game.Frame();
            Assert.Equal(GameState.StartScreen, GameClass.State);
        }

        [Fact]
        public void LandscapeDisplayKeepsTheDesignSizeUnstretched()
        {
            Assert.Equal(800, Screen.Width);
            Assert.Equal(480, Screen.Height);
            // Equal X and Y scale factors in ScaleMatrix keep the 800×480 design from being
            // stretched.
            Assert.Equal(Screen.ScaleMatrix.M11, Screen.ScaleMatrix.M22);
        }
    }
}
