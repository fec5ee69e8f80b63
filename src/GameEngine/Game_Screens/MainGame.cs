/*
 * Runs one round of play. The constructor shares a single ParticleSystem between the BulletManager
 * and every character, and places player one on the left, player two on the right and, in coop, an
 * enlarged opponent in the middle. Each Update moves the characters, then sweeps the shots against
 * the new positions, then advances the particles. Only while the state is Game does it go on to
 * the round logic: the clock, the chase, dynamic volume, contact kills, the end-of-round checks
 * and the Start pause. Winner and elapsed time are static, so they outlive the instance until
 * ResetScore clears them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Engine.Game;

namespace Engine.GameEngine.Game_Screens
{
    /// <summary>
    /// One round of play: two players sharing one BulletManager, and in coop a computer-driven
    /// opponent. A round ends in GameOver; the score is kept in static fields for that screen.
    /// </summary>
    class MainGame
    {
        /// <summary>
        /// Speed of the coop opponent in pixels per second, below a player's.
        /// </summary>
        const float OPPONENT_SPEED = 120f;

        /// <summary>
        /// The song volume cap, set by the Options volume slider.
        /// </summary>
        public static float maxSongVolume = 1;

        static int winner;
        /// <summary>
        /// Grows only while the state is Game. The constructor does not touch it, so only
        /// ResetScore sets it back to zero.
        /// </summary>
        static TimeSpan gameElapsedTime;

        PlayerCharacter playerOne;
        PlayerCharacter playerTwo;
        /// <summary>
        /// Null outside coop. Update checks for null here to choose between coop and versus rules.
        /// </summary>
        Character opponent;
        /// <summary>
        /// The players come first and the opponent last. BulletManager takes the first enemy in
        /// this order whose box a shot's sweep meets.
        /// </summary>
        List<Character> characters = new List<Character>();
        BulletManager bulletManager;
        ParticleSystem particleSystem;

        /// <summary>
        /// The id of the winning player; in coop, 0 means the players lost.
        /// </summary>
        public static int Winner
        {
            get { return winner; }
        }

        public static TimeSpan GameElapsedTime
        {
            get { return gameElapsedTime; }
        }

        public MainGame(Screen screen)
        {
            particleSystem = new ParticleSystem();
            bulletManager = new BulletManager(particleSystem);

            playerOne = new PlayerCharacter(1, "WhiteSquare", screen, bulletManager);
            playerOne.SpriteColor = Color.OrangeRed;
            // Position is the top-left corner here, so subtracting the height centres the box
            // vertically. On an 800-wide screen player one's left edge sits at 80, and player
            // two's right edge at 720.
            playerOne.Position = new Vector2(Screen.Width * 0.1f, (Screen.Height - playerOne.Height) / 2);
            characters.Add(playerOne);

            playerTwo = new PlayerCharacter(2, "WhiteSquare", screen, bulletManager);
            playerTwo.SpriteColor = Color.DeepSkyBlue;
            playerTwo.Position = new Vector2(Screen.Width * 0.9f - playerTwo.Width, (Screen.Height - playerTwo.Height) / 2);
            characters.Add(playerTwo);

            if (GameClass.Mode == GameClass.GameplayMode.COOP)
            {
                opponent = new Character(0, "WhiteSquare", screen, 1, 1);
                opponent.SpriteColor = Color.LimeGreen;
                opponent.Scale = 2;
                // Half of the screen size minus the box size puts the box's centre at the screen's
                // centre.
                opponent.Position = (Screen.ScreenSize - new Vector2(opponent.Width, opponent.Height)) / 2;
                characters.Add(opponent);
            }

            foreach (Character character in characters)
            {
                // Killed bursts into this shared system, so the burst is drawn by this screen's
                // Draw.
                character.Particles = particleSystem;
                // In stealth the players are seen only after they shoot.
                if (GameClass.Mode == GameClass.GameplayMode.STEALTH && character is PlayerCharacter)
                    character.FadeOut(0.01f);
            }
        }

        /// <summary>
        /// The constructor leaves these alone, so a new MainGame keeps the previous score until
        /// this runs.
        /// </summary>
        public static void ResetScore()
        {
            winner = 0;
            gameElapsedTime = TimeSpan.Zero;
        }

        public void Update(GameTime gameTime, InputControl inputControl)
        {
            // Read once before anything updates, so the rest of the frame uses the state it
            // started with, even if EndRound changes it.
            bool playing = GameClass.State == GameState.Game;
            if (playing)
            {
                gameElapsedTime += gameTime.ElapsedGameTime;
                if (opponent != null && opponent.IsAlive)
                    ChaseNearestPlayer();
            }

            // These run whenever Update is called, so shots and bursts keep moving outside Game.
            // Characters move first so that the bullet sweep tests their new boxes.
            foreach (Character character in characters)
                character.Update(gameTime, inputControl);
            // The owner of the last shot that killed this frame, or null.
            Character killer = bulletManager.Update(gameTime, inputControl, characters);
            particleSystem.Update(gameTime);

            if (!playing)
                return;

            if (GameClass.dynamicSound)
            {
                // Louder as the players close in: full cap at no distance, silent a diagonal apart.
                float closeness = 1 - Vector2.Distance(playerOne.Centre, playerTwo.Centre) / Screen.ScreenSize.Length();
                MediaPlayer.Volume = MathHelper.Clamp(closeness, 0, 1) * maxSongVolume;
            }

            if (opponent != null)
            {
                // Touching the opponent kills a living player. This is tested after everyone has
                // moved.
                foreach (PlayerCharacter player in new[] { playerOne, playerTwo })
                    if (player.IsAlive && opponent.IsAlive && opponent.Bounds.Intersects(player.Bounds))
                        player.Killed();

                // The opponent's death outranks both players dying in the same frame. Unless
                // player two fired the killing shot, player one is credited, including when killer
                // is null.
                if (!opponent.IsAlive)
                    EndRound(killer == playerTwo ? 2 : 1);
                else if (!playerOne.IsAlive && !playerTwo.IsAlive)
                    EndRound(0);
            }
            else if (!playerTwo.IsAlive)
                EndRound(1);
            else if (!playerOne.IsAlive)
                EndRound(2);

            // Reads the state again so that a round ended above is not turned into a pause.
            if (GameClass.State == GameState.Game &&
                (inputControl.IfButtonClicked(PlayerIndex.One, Buttons.Start) ||
                 inputControl.IfButtonClicked(PlayerIndex.Two, Buttons.Start)))
            {
                GameClass.State = GameState.Pause;
            }
        }

        /// <summary>
        /// Points the opponent at the nearest living player.
        /// </summary>
        void ChaseNearestPlayer()
        {
            // The comparison is strict, so a tie keeps player one. With no living player the
            // opponent's speed is left as it was.
            PlayerCharacter target = null;
            foreach (PlayerCharacter player in new[] { playerOne, playerTwo })
                if (player.IsAlive && (target == null ||
                    Vector2.Distance(player.Centre, opponent.Centre) < Vector2.Distance(target.Centre, opponent.Centre)))
                    target = player;
            if (target == null)
                return;
            Vector2 direction = target.Centre - opponent.Centre;
            // A zero vector is not normalised, since dividing by its zero length would give NaN. A
            // target 300 right and 400 down gives (0.6, 0.8), so the speed is (72, 96).
            if (direction != Vector2.Zero)
                direction.Normalize();
            opponent.SpeedX = direction.X * OPPONENT_SPEED;
            opponent.SpeedY = direction.Y * OPPONENT_SPEED;
        }

        /// <summary>
        /// A winner of 0, the coop loss, ends the round without the Win sound.
        /// </summary>
        void EndRound(int winningPlayer)
        {
            winner = winningPlayer;
            if (winningPlayer != 0)
                GameClass.GameSoundEngine.PlaySoundEffect("Win");
            GameClass.State = GameState.GameOver;
        }

        /// <summary>
        /// Later draws land on top: the background stretched to the screen, then characters, shots,
        /// particles and the progress bar.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(GameClass.Textures["Background"],
                new Rectangle(0, 0, (int)Screen.ScreenSize.X, (int)Screen.ScreenSize.Y), Color.White);
            foreach (Character character in characters)
                character.Draw(spriteBatch);
            bulletManager.Draw(spriteBatch);
            particleSystem.Draw(spriteBatch);
            PlayerCharacter.DrawProgressBar(spriteBatch);
        }
    }
}
