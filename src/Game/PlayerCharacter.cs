/*
 * Controls a player character on top of Character. After each shot the shooter is frozen in place
 * for freezeTime seconds and can't fire again until maxCoolDownTime has passed, while a progress
 * bar shows the cooldown. Update uses total game time to decide whether to run base.Update
 * (movement) and whether to read the face buttons, and it hands new bullets to the BulletManager.
 * Static fields are shared by every player: globalLastShotTime keeps the screen effect on after
 * anyone's shot, maxCoolDownTime is set by whichever constructor ran last, and shotCooldownList
 * collects each player's bar for DrawProgressBar until ClearProgressBars empties it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input; //to use the controls
using Engine.GameEngine;
using Engine.GameEngine.Sprites;
using Engine;

namespace Engine.Game
{
    class PlayerCharacter:Character
    {
        /// <summary>
        /// Each shot sets one velocity component to plus or minus this value and leaves the other
        /// at zero.
        /// </summary>
        private const float BULLET_SPEED = 6000f;

        private Screen screen;
        /// <summary>
        /// Shared by all instances: the time of the latest shot by any player, which Update reads
        /// to decide when to clear the effect.
        /// </summary>
        static double globalLastShotTime = 0;
        double lastShot;
        double freezeTime = 0.4;
        /// <summary>
        /// Static, so the mode check in the most recently constructed player sets the cooldown for
        /// every player.
        /// </summary>
        static float maxCoolDownTime = 2;
        double timeSinceLastShot;
        BulletManager bulletManager;
        /// <summary>
        /// Each constructor appends one bar, and only ClearProgressBars removes them.
        /// </summary>
        public static List<ProgressBar> shotCooldownList = new List<ProgressBar>();

        ProgressBar shotCooldown;

        public PlayerCharacter(int id, String texture, Screen scr, BulletManager bm)
            : base(id, texture, scr, 1, 1)
        {
            // FUN mode uses a 0.2 s freeze and a 0.5 s cooldown. Other modes keep the 0.4 s freeze
            // and use a 1 s cooldown.
            if (GameClass.Mode == GameClass.GameplayMode.FUN)
            {
                freezeTime = 0.2f;
                maxCoolDownTime = 0.5f;
            }
            else
            {
                maxCoolDownTime = 1.0f;
            }
            screen = scr;
            lastShot = 0;
            bulletManager = bm;
            // Player 1's bar sits at 5% of the screen size on both axes. Any other id places its
            // bar at 75% across and 5% down.
            if (id == 1)
                shotCooldownList.Add(shotCooldown = new ProgressBar(
                    GameClass.Textures["CooldownBar"], GameClass.Textures["Progress"],
                    Screen.ScreenSize*0.05f, 0));
            else
                shotCooldownList.Add(shotCooldown = new ProgressBar(
                   GameClass.Textures["CooldownBar"], GameClass.Textures["Progress"],
                   Screen.ScreenSize * new Vector2(0.75f, 0.05f), 0));
        }

        /// <summary>
        /// Update the character
        /// </summary>
        /// <param name="gameTime">Time since last update in the standard GameTime format.</param>
        /// <param name="inputControl">Input manager.</param>
        public override void Update(GameTime gameTime,InputControl inputControl)
        {
            // The effect is cleared only once freezeTime has passed since the last shot by
            // anyone, so one player's shot keeps it on for both.
            if (gameTime.TotalGameTime.TotalSeconds - globalLastShotTime > freezeTime)
                GameClass.SetEffect(0);
            // lastShot starts at 0, so until the first shot this equals the total game time.
            timeSinceLastShot = gameTime.TotalGameTime.TotalSeconds - lastShot;
            bool inMove = false;
            // Movement is skipped for freezeTime after this player's own shot, freezing the
            // shooter in place.
            if (timeSinceLastShot > freezeTime)//only during free flight
            {
                inMove = true;
                base.Update(gameTime, inputControl);
            }
            shotCooldown.InMove = inMove;
            PlayerIndex playerIndex;

            // Any id other than 1 reads the second gamepad.
            if (playerId == 1)
                playerIndex = PlayerIndex.One;
            else
                playerIndex = PlayerIndex.Two;
            // Cooldown fill: with the 1 s cooldown, 0.25 s after a shot the bar shows 0.25. The
            // setter clamps anything past 1.
            shotCooldown.ProgressValue = (float)timeSinceLastShot / maxCoolDownTime;
            //Shooting mechanics
            if (timeSinceLastShot > maxCoolDownTime && GameClass.State != GameState.GameOver)
            {
                if(inputControl.IfButtonClicked(playerIndex,Buttons.X))
                {
                    // X fires with negative X velocity.
                    bulletManager.AddBullet(new Bullet(GameClass.Textures["coin"], screen, this, new Vector2(-BULLET_SPEED, 0)));
                    // One timestamp drives both this player's freeze and cooldown and the shared
                    // effect timer.
                    globalLastShotTime = lastShot = gameTime.TotalGameTime.TotalSeconds;
                    GameClass.SetEffect(1);
                }
                else if (inputControl.IfButtonClicked(playerIndex, Buttons.Y))
                {
                    // Y fires with negative Y velocity.
                    bulletManager.AddBullet(new Bullet(GameClass.Textures["coin"], screen, this, new Vector2(0, -BULLET_SPEED)));
                    globalLastShotTime = lastShot = gameTime.TotalGameTime.TotalSeconds;
                    GameClass.SetEffect(1);
                }
                else if (inputControl.IfButtonClicked(playerIndex, Buttons.B))
                {
                    // B fires with positive X velocity.
                    bulletManager.AddBullet(new Bullet(GameClass.Textures["coin"], screen, this, new Vector2(BULLET_SPEED, 0)));
                    globalLastShotTime = lastShot = gameTime.TotalGameTime.TotalSeconds;
                    GameClass.SetEffect(1);
                }
                else if (inputControl.IfButtonClicked(playerIndex, Buttons.A))
                {
                    // A fires with positive Y velocity.
                    bulletManager.AddBullet(new Bullet(GameClass.Textures["coin"], screen, this, new Vector2(0, BULLET_SPEED)));
                    globalLastShotTime = lastShot = gameTime.TotalGameTime.TotalSeconds;
                    GameClass.SetEffect(1);
                }
            }
           
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }

        public static void DrawProgressBar(SpriteBatch spriteBatch)
        {
            foreach (ProgressBar bar in shotCooldownList)
                bar.Draw(spriteBatch);
        }

        public static void ClearProgressBars()
        {
            shotCooldownList.Clear();
        }

        public override bool Killed()
        {
            // The base handling runs first, and this override then always returns true.
            base.Killed();
            return true;
        }
    }
}
