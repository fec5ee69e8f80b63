/*
 * A timed piece of text that fades in, holds, fades out and then reports itself finished. The
 * constructor records the creation time and which fades are enabled. Each Update measures elapsed
 * time on the UTC clock, moves through FadingIn, Idle, FadingOut and Disposable, and rewrites
 * drawingColor during fades; Draw renders with that colour. The static Draw helpers instead draw
 * any text once by a font key.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.GameEngine
{
    class GameString : TransformableObject
    {
        GameStringState state;
        SpriteFont spriteFont;
        string text;
        Color color;
        Color drawingColor;
        TimeSpan fadeInTime, fadeOutTime, idle;
        DateTime creationTime;
        TimeSpan lifeTime;
        bool fadeIn;
        bool fadeOut;

        public Vector2 StringSize
        {
            get
            {
                return spriteFont.MeasureString(text);
            }
        }

        public string Text{
            get{
                return text;
            }
            set{
                text = value;
            }
        }

        /// <summary>
        /// Times are in milliseconds. Origin is measured from the text given here; setting Text
        /// later leaves it unchanged.
        /// </summary>
        public GameString(Vector2 position, string text, Color color, int fadeInTime, int fadeOutTime, int idle, SpriteFont spriteFont, bool originInCentre)
        {
            this.Position = position;
            this.text = text;
            this.color = color;
            this.drawingColor = color;
            this.fadeInTime = new TimeSpan(0, 0, 0, 0, fadeInTime);
            this.fadeOutTime = new TimeSpan(0, 0, 0, 0, fadeOutTime);
            this.idle = new TimeSpan(0, 0, 0, 0, idle);
            this.spriteFont = spriteFont;

            if (originInCentre)
                this.Origin = spriteFont.MeasureString(text) / 2;

            // A fade is enabled when its time is above zero; a negative time for either one
            // matches none of these branches and leaves both flags false.
            if (fadeOutTime > 0 && fadeInTime > 0)
            {
                this.fadeOut = true;
                this.fadeIn = true;
            }

            if (fadeOutTime == 0 && fadeInTime == 0)
            {
                this.fadeIn = false;
                this.fadeOut = false;
            }

            if (fadeOutTime > 0 && fadeInTime == 0)
            {
                this.fadeOut = true;
                this.fadeIn = false;
            }

            if (fadeOutTime == 0 && fadeInTime > 0)
            {
                this.fadeOut = false;
                this.fadeIn = true;
            }

            this.creationTime = DateTime.UtcNow;
            if (fadeIn)
                state = GameStringState.FadingIn;
            else
                state = GameStringState.Idle;
        }

        public bool Update(GameTime gameTime)
        {
            // Each call advances at most one state, so after a long gap between calls every phase
            // is still passed through over several calls.
            lifeTime = DateTime.UtcNow.Subtract(creationTime);

            switch (state) { 
                case GameStringState.FadingIn:
                    if (lifeTime > fadeInTime)
                    {
                        drawingColor = this.color;
                        state = GameStringState.Idle;
                    }
                    else
                    {
                        // Colour channels and alpha scale together: with a 500 ms fade-in, 250 ms
                        // in gives ratio 0.5, so (200, 100, 0) is drawn as (100, 50, 0) at alpha
                        // 127.
                        float ratio = (float)(this.lifeTime.TotalMilliseconds / this.fadeInTime.TotalMilliseconds);
                        drawingColor = new Color((int)(color.R * ratio), (int)(color.G * ratio), (int)(color.B * ratio), (int)(255 * ratio));
                    }
                    break;
                case GameStringState.Idle:
                    // Without a fade-in, fadeInTime is zero, so the hold lasts just idle.
                    if (lifeTime > fadeInTime + idle)
                    {
                        if (fadeOut)
                            state = GameStringState.FadingOut;
                        else
                            state = GameStringState.Disposable;
                    }
                    break;
                case GameStringState.FadingOut:
                    if (lifeTime > fadeInTime + idle + fadeOutTime)
                    {
                        state = GameStringState.Disposable;
                    }
                    else
                    {
                        // Fraction of the fade-out still to go: fade-in 500, idle 1000, fade-out
                        // 500 and a lifetime of 1750 ms give 1 - 250/500 = 0.5.
                        float ratio = 1 - (float)(lifeTime.TotalMilliseconds - fadeInTime.TotalMilliseconds - idle.TotalMilliseconds) / (float)fadeOutTime.TotalMilliseconds ;
                        drawingColor = new Color((int)(color.R * ratio), (int)(color.G * ratio), (int)(color.B * ratio), (int)(255 * ratio));
                    }
                    break;
                case GameStringState.Disposable:
                    // Only this state returns false, telling the owner the string can be dropped;
                    // the call that enters it still returns true.
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Centres the text on position by using half its measured size as the origin.
        /// </summary>
        public static void DrawOriginInCentre(SpriteBatch spriteBatch, string spriteFont, string text, Vector2 position, Color color, float rotation, float scale)
        {
            spriteBatch.DrawString(GameClass.SpriteFonts[spriteFont], text, position, color, rotation, GameClass.SpriteFonts[spriteFont].MeasureString(text) / 2, scale, SpriteEffects.None, 1);
        }
        public static void Draw(SpriteBatch spriteBatch, string spriteFont, string text, Vector2 position, Color color, float rotation, float scale)
        {
            spriteBatch.DrawString(GameClass.SpriteFonts[spriteFont], text, position, color, rotation, Vector2.Zero, scale, SpriteEffects.None, 1);
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.DrawString(spriteFont, text, Position, drawingColor, Rotation, Origin, Scale, SpriteEffects.None, 1);
        }
    }
}
