using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.GameEngine
{
    class ParticleSystem
    {        
        /// <summary>
        /// We can't always allow the use of effects such as particle effects
        /// eg if there is to many.
        /// </summary>
        public static bool EffectsAllowed
        {
            get { return effectsAllowed; }
            set { effectsAllowed = value; }
        }

        static bool effectsAllowed = true;

        /// <summary>
        /// The list of particles.
        /// </summary>
        List<Particle> particles = new List<Particle>();

        public ParticleSystem()
        { }

        /// <summary>
        /// Creates a death ray effect.
        /// </summary>
        /// <param name="startPos">The start position of the effect.</param>
        /// <param name="targetPos">The target position of the effect.</param>
        public void DeathRay(Vector2 startPos, Vector2 targetPos, Color color)
        {
            float rotation = 0;
            // A ray that is nearly vertical (X gap under 30) is snapped to exactly vertical and
            // rotated by about pi/2. Otherwise it is snapped to horizontal.
            if (Math.Abs(startPos.X - targetPos.X) < 30)
            {
                rotation = 1.57f;
                targetPos.X = startPos.X;
            }
            else
                targetPos.Y = startPos.Y;

            // The midpoint is used because the particle is drawn around its centre origin.
            Vector2 midpoint = (startPos + targetPos) / 2;

            // The one-pixel-wide texture is stretched to the beam length. For example, a start at
            // 0 and a target at 200 gives an X scale of 200.
            Vector2 scale = new Vector2((startPos - targetPos).Length(), 1);

            if (effectsAllowed)
            {
                for (int i = 0; i < 1; i++)
                {
                    Particle particle = new Particle(GameClass.Textures["particle"], midpoint
                        , Vector2.Zero
                        , 0.5f, color, ParticleType.deathRay, scale, rotation);
                    // 500 is in milliseconds, which matches the particle's 0.5 s life span.
                    particle.FadeOut(500);

                    particles.Add(particle);
                }
            }
        }

        /// <summary>
        /// Creates a character death effect.
        /// </summary>
        /// <param name="texture">The character texture.</param>
        /// <param name="pos">The characters position.</param>
        /// <param name="color">The characters color.</param>
        /// <param name="angle">The characters rotation.</param>
        /// <param name="pieces">The number of splitings of the texture.(x pieces in width, y pieces in height etc) </param>
        public void CharDeath(Texture2D texture, Vector2 pos, Color color, float angle, Point pieces)
        {
            for (int x2 = 0; x2 < pieces.X; x2++)
            {
                for (int y2 = 0; y2 < pieces.Y; y2++)
                {
                    TextureManager textureManager = new TextureManager(texture, pieces.X, pieces.Y);
                    textureManager.AddTexture(x2 + 1, y2 + 1);

                    // The integer division gives the top-left corner of each cell. Shifting by
                    // half the texture lines the grid up with a centred sprite.
                    Vector2 pos2 = pos + new Vector2(texture.Width / pieces.X * x2, texture.Height / pieces.Y * y2);
                    pos2 -= new Vector2(texture.Width, texture.Height) * 0.5f;

                    Vector2 charPos = new Vector2(texture.Width / pieces.X * x2, texture.Height / pieces.Y * y2);
                    Vector2 center = new Vector2(texture.Width, texture.Height) * 0.5f;
                    // The cell's offset from the texture centre is used both as the draw origin
                    // and, multiplied by 5, as the outward velocity. Cells farther out fly faster,
                    // and the centre cell does not move.
                    Vector2 origin = charPos - center;

                    Vector2 speed = origin * 5;

                    Particle particle = new Particle(texture, textureManager, pos2
                        , speed, 1, color, ParticleType.charDeath, new Vector2(1), angle, origin);
                    particle.FadeOut(1000);

                    particles.Add(particle);
                }
            }

        }

        /// <summary>
        /// Updates the particles in the list.
        /// </summary>
        /// <param name="gameTime">The GameTime object.</param>
        public void Update(GameTime gameTime)
        {
            // The loop runs backwards so that removing an item does not skip the next one.
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                if (!particles[i].Update(gameTime))
                    particles.Remove(particles[i]);
            }
        }

        /// <summary>
        /// Fades out all the particles
        /// </summary>
        /// <param name="seconds"></param>
        public void FadeOut(float seconds)
        {
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                // Particle.FadeOut counts in milliseconds.
                particles[i].FadeOut(seconds * 1000);
            }
        }

        /// <summary>
        /// Draws the particles to the screen.
        /// </summary>
        /// <param name="spriteBatch">The SpriteBatch to draw to.</param>
        public void Draw(SpriteBatch spriteBatch)
        {
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                particles[i].Draw(spriteBatch);
            }
        }
    }
}
