using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Engine.GameEngine;

namespace Engine.Game
{
    /// <summary>
    /// Moves the shots and sweeps the stretch each one covered in a frame, so a fast shot still
    /// hits what it passed over. Every shot ends in a death ray from where it was fired.
    /// </summary>
    class BulletManager
    {
        /// <summary>
        /// How long a stealth player is seen after a shot, in seconds.
        /// </summary>
        public const float STEALTH_REVEAL_TIME = 1.5f;

        List<Bullet> bullets = new List<Bullet>();
        ParticleSystem particles;

        public BulletManager(ParticleSystem particles)
        {
            this.particles = particles;
        }

        public void AddBullet(Bullet bullet)
        {
            bullets.Add(bullet);
            GameClass.GameSoundEngine.PlaySoundEffect("DeathRay");
            if (GameClass.Mode == GameClass.GameplayMode.STEALTH)
                bullet.Owner.FadeOut(STEALTH_REVEAL_TIME);
        }

        /// <summary>
        /// Moves every shot; a character of the other side that a shot crosses is killed and the
        /// shot is gone, and so is a shot that leaves the screen.
        /// </summary>
        /// <returns>The owner of the last shot that killed this frame, or null.</returns>
        public Character Update(GameTime gameTime, InputControl inputControl, List<Character> characters)
        {
            Character killer = null;
            for (int i = bullets.Count - 1; i >= 0; i--)
            {
                Bullet bullet = bullets[i];
                Vector2 start = bullet.Position;
                bullet.Update(gameTime, inputControl);
                Vector2 end = bullet.Position;

                // The swept stretch is the box between Ray's two edges.
                List<Vector2> edges = new Ray(start, end, bullet.Radius).Rays;
                Vector2 min = Vector2.Min(Vector2.Min(edges[0], edges[1]), Vector2.Min(edges[2], edges[3]));
                Vector2 max = Vector2.Max(Vector2.Max(edges[0], edges[1]), Vector2.Max(edges[2], edges[3]));
                Rectangle swept = new Rectangle((int)min.X, (int)min.Y, (int)Math.Ceiling(max.X - min.X), (int)Math.Ceiling(max.Y - min.Y));

                Character hit = null;
                foreach (Character character in characters)
                {
                    if (character.IsAlive && Enemies(bullet.Owner, character) && swept.Intersects(character.Bounds))
                    {
                        hit = character;
                        break;
                    }
                }

                if (hit != null)
                {
                    hit.Killed();
                    killer = bullet.Owner;
                    end = hit.Centre;
                }
                else if (end.X >= 0 && end.X <= Screen.Width && end.Y >= 0 && end.Y <= Screen.Height)
                {
                    continue;
                }

                bullets.RemoveAt(i);
                particles.DeathRay(bullet.StartPosition, Vector2.Clamp(end, Vector2.Zero, Screen.ScreenSize), bullet.SpriteColor);
            }
            return killer;
        }

        /// <summary>
        /// In coop the players are one side against the computer; otherwise everyone is.
        /// </summary>
        static bool Enemies(Character shooter, Character target)
        {
            if (shooter == target)
                return false;
            if (GameClass.Mode == GameClass.GameplayMode.COOP)
                return (shooter is PlayerCharacter) != (target is PlayerCharacter);
            return true;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (Bullet bullet in bullets)
                bullet.Draw(spriteBatch);
        }
    }
}
