/*
 * Base for drawable, animated sprites built on the transform from TransformableObject. A
 * TextureManager made in the constructor supplies the current source rectangle, which sizes Width,
 * Height, Centre and Radius and is used by every Draw call. Update advances the animation, stores
 * the frame's elapsed seconds and runs any fade. The UpdatePosition methods move the sprite by
 * that stored time, which is 0 before the first Update. BoundingBoxIntersectCircle tests a circle
 * against the sprite's rotated, scaled box.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Engine.GameEngine
{
    abstract class Sprite : TransformableObject
    {
        Color color = Color.White;
        /// <summary>
        /// Fade factor from 0 to 1, last set by a fade step; SpriteColor applies it to a newly set
        /// colour.
        /// </summary>
        float ratio = 1;
        Texture2D texture;
        Screen screen;
        TextureManager textureManager;
        /// <summary>
        /// Colour actually passed to Draw: color scaled by the fade ratio.
        /// </summary>
        Color drawingColor;

        Vector2 speed;
        float speedX, speedY;
        float elapsedTime;
        float fadeOutTime, fadeOutTimeMax;
        float fadeInTime, fadeInTimeMax;
        SpriteState state;

        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }
        public Screen GameScreen
        {
            set { screen = value; }
        }
        public TextureManager SpriteTextureManager
        {
            get { return textureManager; }
            set { textureManager = value; }
        }
        public Color SpriteColor
        {
            get { return color; }
            // Uses the last fade ratio, so a colour set during or after a fade keeps the current
            // brightness; e.g. a ratio of 0.5 halves every channel, alpha included.
            set { color = value; drawingColor = value * ratio; }
        }
        public Vector2 Speed
        {
            get { return speed; }
            set { speed = value; }
        }
        public float SpeedX
        {
            get { return speedX; }
            set { speedX = value; }
        }
        public float SpeedY
        {
            get { return speedY; }
            set { speedY = value; }
        }
        public int Width
        {
            // Size of one animation frame times Scale, truncated to int; e.g. a 64-pixel frame at
            // Scale 1.5 gives 96.
            get { return (int)(textureManager.sourceRectangle.Width * Scale); }
        }
        public int Height
        {
            get { return (int)(textureManager.sourceRectangle.Height * Scale); }
        }
        public virtual Vector2 Centre
        {
            get
            {
                // Maps the frame's centre in texture space through the full transform, so origin,
                // rotation, scale and position are all included.
                Vector2 centre = Vector2.Transform(new Vector2(textureManager.sourceRectangle.Width / 2f,
                textureManager.sourceRectangle.Height / 2f), TransformationMatrix);
                return centre;
            }
        }
        public virtual float Radius
        {
            get
            {
                // Half the frame's diagonal times Scale, the radius of a circle around the whole
                // frame; e.g. a 30x40 frame at Scale 2 gives 50.
                return ((float)System.Math.Sqrt((float)(textureManager.sourceRectangle.Width * textureManager.sourceRectangle.Width +
                textureManager.sourceRectangle.Height * textureManager.sourceRectangle.Height))) / 2 * Scale;
            }
        }

        public Sprite(Texture2D texture, Screen screen, int numberOfFrames, int numberOfRows)
        {
            this.texture = texture;
            this.screen = screen;
            this.SpriteTextureManager = new TextureManager(texture, numberOfFrames, numberOfRows);
            state = SpriteState.idle;
            drawingColor = color;
        }

        /// <summary>
        /// Starts a fade from full colour down to nothing over the given seconds, replacing any
        /// fade already running.
        /// </summary>
        public void FadeOut(float fadeOutTimeInSeconds)
        {
            state = SpriteState.fadingOut;
            fadeOutTime = fadeOutTimeInSeconds;
            fadeOutTimeMax = fadeOutTime;
        }

        public void FadeIn(float fadeInTimeInSeconds)
        {
            state = SpriteState.fadingIn;
            fadeInTime = fadeInTimeInSeconds;
            fadeInTimeMax = fadeInTime;
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, Position, textureManager.sourceRectangle, drawingColor, Rotation, Origin, Scale, SpriteEffects.None, 1);
        }
        public virtual void Draw(SpriteBatch spriteBatch, Vector2 scaleXY)
        {
            spriteBatch.Draw(texture, Position, textureManager.sourceRectangle, drawingColor, Rotation, Origin, scaleXY, SpriteEffects.None, 1);

        }

        public virtual void Update(GameTime gameTime, InputControl inputControl)
        {
            textureManager.Update(gameTime);

            elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            switch (state)
            {
                case SpriteState.idle:
                    break;
                case SpriteState.fadingOut:
                    fadeOutTime -= elapsedTime;
                    // Goes from 1 to 0 over the fade. In the last step fadeOutTime can go below 0,
                    // so the ratio is held at 0 there; a negative one would wrap in the byte cast.
                    ratio = MathHelper.Max(0, fadeOutTime / fadeOutTimeMax);
                    drawingColor.R = (byte)(color.R * ratio);
                    drawingColor.G = (byte)(color.G * ratio);
                    drawingColor.B = (byte)(color.B * ratio);
                    drawingColor.A = (byte)(color.A * ratio);

                    // The sprite keeps its last faded colour after going idle; the idle state does
                    // not restore it.
                    if (fadeOutTime <= 0)
                    {
                        state = SpriteState.idle;
                    }
                    break;
                case SpriteState.fadingIn:
                    fadeInTime -= elapsedTime;
                    // Goes from 0 to 1 over the fade, e.g. halfway through a 2 s fade gives 0.5. It
                    // is held at 1 where the last step passes zero, as the byte cast would wrap.
                    ratio = MathHelper.Min(1, 1 - fadeInTime / fadeInTimeMax);
                    drawingColor.R = (byte)(color.R * ratio);
                    drawingColor.G = (byte)(color.G * ratio);
                    drawingColor.B = (byte)(color.B * ratio);
                    drawingColor.A = (byte)(color.A * ratio);

                    if (fadeInTime <= 0)
                    {
                        state = SpriteState.idle;
                    }
                    break;
            }
        }

        public void UpdatePosition()
        {
            // Speed is in units per second; e.g. a Speed of (120, 0) over 1/60 s moves 2 units
            // right.
            Position += Speed * elapsedTime;
        }

        public void UpdatePositionX(float min, float max)
        {
            PositionX = MathHelper.Clamp(PositionX + speedX * elapsedTime, min, max);
        }

        public void UpdatePositionX()
        {
            PositionX += speedX * elapsedTime;
        }


        public void UpdatePositionY()
        {
            PositionY += speedY * elapsedTime;
        }
        public void UpdatePositionY(float min, float max)
        {
            PositionY = MathHelper.Clamp(PositionY + speedY * elapsedTime, min, max);
        }


        public bool BoundingBoxIntersectCircle(CircleSprite sprite)
        {
            // Brings the circle's centre into the sprite's untransformed frame space, where the
            // box runs simply from 0 to the frame width and height.
            Vector2 relativeCentre = Vector2.Transform(sprite.Centre, Matrix.Invert(this.TransformationMatrix));
            // Clamping gives the point of the box closest to the centre; inside the box that is
            // the centre itself, so the distance is 0.
            float x = MathHelper.Clamp(relativeCentre.X, 0, this.textureManager.sourceRectangle.Width);
            float y = MathHelper.Clamp(relativeCentre.Y, 0, this.textureManager.sourceRectangle.Height);
            // The radius is divided by this sprite's Scale because frame space is shrunk by it;
            // e.g. a radius of 20 at Scale 2 is compared against 10. Touching exactly at the
            // radius counts as no hit.
            if (Vector2.Distance(new Vector2(x, y), relativeCentre) < sprite.Radius / this.Scale)
            {
                return true;
            }
            return false;
        }
    }
}
