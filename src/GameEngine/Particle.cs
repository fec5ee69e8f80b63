using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace Engine.GameEngine
{
    /// <summary>
    /// fadingIn is reached only through FadeIn; idle leaves drawingColor at the constructor colour.
    /// </summary>
    enum ParticleState
    {
        idle,
        fadingOut,
        fadingIn
    }

    /// <summary>
    /// This is the particle class. you create a new particle like this:
    /// Particle particle = new Particle(Texture2D, position, speed, maxLifeTimeInSeconds, color)
    /// a color such as Color.White will result in no color change.
    /// you then have to get the bool isAlive in a foreach loop to manage the particle. 
    /// The foreach loop is for example like this:
    /// foreach(Particle in particles)
    /// {isAlive == particle.Update(GameTime);}
    /// After the isAlive is at false you remove it by:
    /// if(!isAlive)
    /// {particles.Remove(particle);}
    /// 
    /// You have to call the Draw function separatley
    /// </summary>
    class Particle
    {
        /// <summary>
        /// THe texture of the particle. 
        /// </summary>
        Texture2D texture;

        /// <summary>
        /// position of the particle
        /// </summary>
        Vector2 position;

        /// <summary>
        /// The speed of the particle.
        /// </summary>
        Vector2 speed;

        /// <summary>
        /// The seconds before the particle is removed.
        /// </summary>
        float lifeSpanInSeconds;

        /// <summary>
        /// The rotation of the particle.
        /// </summary>
        float rotation;

        /// <summary>
        /// The rotation speed.
        /// </summary>
        float rotationSpeed;

        /// <summary>
        /// The origin for the particle.
        /// </summary>
        Vector2 origin;

        TextureManager textureManager;

        bool isAlive = true;
        float fadeOutTime;
        float fadeOutTimeMax;

        float fadeInTime;
        float fadeInTimeMax;

        ParticleState state;

        Color color;
        Color drawingColor;

        Vector2 scale;

        /// <summary>
        /// The constructor for the particle. 
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="position"></param>
        /// <param name="speed"></param>
        /// <param name="lifeSpanInSeconds"></param>
        /// <param name="color"></param>
        public Particle(Texture2D texture, Vector2 position, Vector2 speed,
            float lifeSpanInSeconds, Color color, ParticleType type, Vector2 scale, float angle)
        {
            this.texture = texture;
            this.position = position;
            this.speed = speed;
            this.lifeSpanInSeconds = lifeSpanInSeconds;
            this.state = ParticleState.idle;
            this.color = color;
            this.drawingColor = color;
            this.scale = scale;

            switch (type)
            {
                case ParticleType.deathRay:
                    rotationSpeed = 0;
                    rotation = angle;
                    textureManager = new TextureManager(texture, 1, 1);
                    textureManager.AddTexture(1, 1);
                    break;
                case ParticleType.charDeath:
                    textureManager = new TextureManager(texture, 1, 1);
                    textureManager.AddTexture(1, 1);
                    break;
            }

            // textureManager is set only for the deathRay and charDeath types. Any other
            // ParticleType leaves it null and throws here.
            origin = new Vector2(textureManager.sourceRectangle.Width / 2f, textureManager.sourceRectangle.Height / 2f);
        }

        /// <summary>
        /// The constructor for the particle. 
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="position"></param>
        /// <param name="speed"></param>
        /// <param name="lifeSpanInSeconds"></param>
        /// <param name="color"></param>
        public Particle(Texture2D texture, TextureManager textureManager, Vector2 position, Vector2 speed,
    float lifeSpanInSeconds, Color color, ParticleType type, Vector2 scale, float angle, Vector2 origin)
        {
            this.texture = texture;
            this.position = position;
            this.speed = speed;
            this.lifeSpanInSeconds = lifeSpanInSeconds;
            this.state = ParticleState.idle;
            this.color = color;
            this.drawingColor = color;
            this.scale = scale;
            this.textureManager = textureManager;
            rotation = angle;
            rotationSpeed = 0;
            this.origin = origin;
        }

        /// <summary>
        /// This is the update loop. 
        /// </summary>
        /// <param name="gameTime"></param>
        /// <returns>returns a bool that tells if it's alive or not.</returns>
        public bool Update(GameTime gameTime)
        {
            float deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            position += speed * deltaTime;
            rotation += rotationSpeed * deltaTime;

            lifeSpanInSeconds -= deltaTime;


            // The per-frame sprite update happens even though the particles made by ParticleSystem
            // use a single frame.
            textureManager.Update(gameTime);

            switch (state)
            {
                case ParticleState.fadingOut:
                    // Restarts the fade once it reaches zero, so a particle that outlives its fade
                    // pulses instead of staying dark.
                    if (fadeOutTime <= 0)
                    {
                        fadeOutTime = fadeOutTimeMax;
                    }

                    // The fade is counted in milliseconds while the life span is in seconds. That
                    // is why callers pass values like 500 to FadeOut.
                    fadeOutTime -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    // The ratio runs from 1 down to 0. All channels, including alpha, are scaled,
                    // which suits premultiplied-alpha blending. For example, at half time a colour
                    // of 200 becomes 100. It is held at 0 where the last step passes zero.
                    float blacken = MathHelper.Max(0, fadeOutTime / fadeOutTimeMax);
                    drawingColor.A = (byte)(color.A * blacken);
                    drawingColor.R = (byte)(color.R * blacken);
                    drawingColor.G = (byte)(color.G * blacken);
                    drawingColor.B = (byte)(color.B * blacken);
                    break;

                case ParticleState.fadingIn:
                    fadeInTime -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    // Held at 1 where the last step passes zero, so the byte casts cannot wrap;
                    // the fade then ends.
                    float fadeIn = MathHelper.Min(1, 1 - (fadeInTime / fadeInTimeMax));
                    drawingColor.A = (byte)(color.A * fadeIn);
                    drawingColor.R = (byte)(color.R * fadeIn);
                    drawingColor.G = (byte)(color.G * fadeIn);
                    drawingColor.B = (byte)(color.B * fadeIn);
                    if (fadeInTime <= 0)
                        state = ParticleState.idle;
                    break;
            }

            // Dead particles stay dead; Draw skips them and ParticleSystem.Update removes them.
            if (lifeSpanInSeconds <= 0)
                isAlive = false;

            return isAlive;
        }

        public void FadeOut(float milliseconds)
        {
            fadeOutTime = milliseconds;
            fadeOutTimeMax = milliseconds;
            this.state = ParticleState.fadingOut;
        }

        public void FadeIn(float milliseconds)
        {
            fadeInTime = milliseconds;
            fadeInTimeMax = milliseconds;
            this.state = ParticleState.fadingIn;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (isAlive == true)
                spriteBatch.Draw(texture, position, textureManager.sourceRectangle, drawingColor, rotation, origin, scale, SpriteEffects.None, 1);
        }
    }
}
