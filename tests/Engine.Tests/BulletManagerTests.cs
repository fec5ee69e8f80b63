/*
 * Checks BulletManager's swept hit test. A shot moving far enough to jump past a target in one
 * step must still kill it and return the shooter as killer. It runs in the Game collection, so the
 * shared fixture has already loaded the textures and screen it uses.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Engine.Game;
using Engine.GameEngine;
using Xunit;

namespace Engine.Tests
{
    [Collection("Game")]
    public class BulletManagerTests
    {
        public BulletManagerTests(GameFixture fixture)
        {
        }

        [Fact]
        public void ABulletThatStepsOverACharacterInOneFrameStillHitsIt()
        {
            // CLASSIC makes any two different characters enemies. In COOP these two plain
            // Characters would be on the same side, and no hit would happen.
            GameClass.Mode = GameClass.GameplayMode.CLASSIC;
            BulletManager bullets = new BulletManager(new ParticleSystem());
            Character shooter = new Character(1, "WhiteSquare", GameClass.gameScreen, 1, 1);
            Character target = new Character(2, "WhiteSquare", GameClass.gameScreen, 1, 1);
            shooter.Position = new Vector2(0, 100);
            target.Position = new Vector2(300, 100);
            bullets.AddBullet(new Bullet(GameClass.Textures["coin"], GameClass.gameScreen, shooter, new Vector2(6000, 0)));

            // One tenth of a second moves the shot 600 px, from before the target to past it.
            GameTime step = new GameTime(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(0.1));
            // The shot starts at the shooter's centre, so the shooter's own box is in the sweep.
            // Enemies rules the shooter out.
            Character killer = bullets.Update(step, null, new List<Character> { shooter, target });

            Assert.Same(shooter, killer);
            Assert.False(target.IsAlive);
            Assert.True(shooter.IsAlive);
        }
    }
}
