/*
 * Animates background rectangles that drift in position, scale and colour. RandomColorGenerator
 * fades linearly from one colour to the next and then picks a new target from a fixed palette.
 * RandomRectangle runs three timed interpolations in each update (scale, position and colour) and
 * starts a new random leg for each one when its own timer runs out. RandomRectangles creates the
 * requested number of rectangles and forwards Update and Draw to each one. All randomness comes
 * from GameClass.rnd.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Engine;
using Engine.GameEngine;
using Engine.GameEngine.Sprites;
using Engine.GameEngine.Base_Classes;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Game
{
     public class RandomColorGenerator
    {
        /// <summary>
        /// Every new target colour is drawn from this palette.
        /// </summary>
        private static Color[] GoodColors=new Color[] {Color.Red,Color.Green,Color.Cyan,
            Color.Snow, Color.Violet,Color.Yellow };


        private float currentColorTimer, maxTimer=1.0f;
        public Color CurrentColor
        {
            get
            {
                return currentColor;
            }
        }
        private Color currentColor=Color.Red;
        private Color startColor = Color.Red, nextColor = Color.Blue;
        /// <summary>
        /// The generator shows startColor at first and fades toward nextColor over the default 1 s.
        /// </summary>
        public RandomColorGenerator(Color startColor, Color nextColor)
        {
            this.startColor = startColor;
            this.nextColor = nextColor;
            currentColor = startColor;
            currentColorTimer = 0f;
        }

        public RandomColorGenerator(Color startColor, Color nextColor, float maxTime)
            : this(startColor,nextColor)
        {

            maxTimer= maxTime;
        }

        public Color Update(GameTime gameTime)
        {
            // The timer adds real elapsed seconds, so the fade speed doesn't depend on the frame
            // rate.
            currentColorTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Each fade takes maxTimer seconds, 1 unless the constructor gives another.
            if (currentColorTimer < maxTimer)
            {
                // Linear blend: halfway through a fade from red to blue gives the midpoint of the
                // two colours.
                Vector3 change = (nextColor.ToVector3() - startColor.ToVector3()) * (currentColorTimer / maxTimer);
                currentColor = new Color(startColor.ToVector3() + change);
            }
            else
            {
                // On timeout the colour isn't blended this frame and keeps its last value. The old
                // target becomes the new start, and any time past maxTimer is dropped when the
                // timer resets to 0.
                startColor = nextColor;
                nextColor = GetRandomColor(GameClass.rnd);
                currentColorTimer = 0f;
            }
            return CurrentColor;
        }


        public static Color GetRandomColor(Random rnd)
        {
            // The upper bound of Next is exclusive, so any of the six palette entries can be
            // returned.
            return GoodColors[rnd.Next(0, GoodColors.Length)];
        }
      
    }

    class RandomRectangle : RectangleSprite
    {
        RandomColorGenerator colorGenerator;
        Vector2 scaleXY;
        Vector2 startScale, nextScale;
        float currentScaleTimer, maxScaleTimer = 1.0f;
        float currentPosTimer,maxPosTimer=1.0f;
        Vector2 startPos, nextPos;
        public RandomRectangle(Vector2 pos, Vector2 scale)
            : base(GameClass.Textures["Rectangle"], GameClass.gameScreen, 1,1)
        {
            SpriteTextureManager.AddTexture(1, 1);
            // The origin is set to the texture centre, so positioning and scaling act around the
            // middle of the rectangle.
            Origin = new Vector2(SpriteTextureManager.sourceRectangle.Width / 2f, SpriteTextureManager.sourceRectangle.Height / 2f);
            Position = pos;
            // Both the sprite's ScaleXY and the private scaleXY get the start scale. Update
            // changes only scaleXY, which Draw passes to the base draw.
            ScaleXY = scale;
            scaleXY = scale;
            startScale = scaleXY;
            nextScale = RandomRectangles.RandomScale(GameClass.rnd);
            startPos = pos;
            nextPos = RandomRectangles.RandomPos(GameClass.rnd);
            currentPosTimer = 0;
            // Each move takes 20 to 40 seconds, the first one too.
            maxPosTimer = (float)GameClass.rnd.NextDouble() * 20 + 20;
            currentScaleTimer = 0;
            // Each scale change takes 1 to 5 seconds.
            maxScaleTimer = (float)GameClass.rnd.NextDouble()*4+1;
            // Colour fades take 1 to 3 seconds each, starting between two random palette colours
            // that can be the same.
            colorGenerator = new RandomColorGenerator(RandomColorGenerator.GetRandomColor(GameClass.rnd), RandomColorGenerator.GetRandomColor(GameClass.rnd),
                (float)GameClass.rnd.NextDouble()*2+1);
        }

        public override void Update(GameTime gameTime, InputControl inputControl)
        {
            currentScaleTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Example: going from scale (1, 1) to (2, 0.5) over 4 s, scaleXY is (1.25, 0.875) at 1
            // s.
            if (currentScaleTimer < maxScaleTimer)
            {
                Vector2 change = (nextScale - startScale);
                scaleXY = startScale + change * (currentScaleTimer / maxScaleTimer);
            }
            else
            {
                currentScaleTimer = 0;
                maxScaleTimer = (float)GameClass.rnd.NextDouble()*4+1;
                // The next leg starts from the last interpolated scale, so the size doesn't jump.
                startScale = scaleXY;
                nextScale = RandomRectangles.RandomScale(GameClass.rnd);
            }
            currentPosTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (currentPosTimer < maxPosTimer)
            {
                Vector2 change = (nextPos - startPos);
                // Position moves linearly from startPos to nextPos. On a 30 s leg, the rectangle
                // is midway at 15 s.
                Position = startPos + change * (currentPosTimer / maxPosTimer);
            }
            else
            {
                currentPosTimer = 0;
                maxPosTimer = (float)GameClass.rnd.NextDouble() * 20 + 20;
                // The next leg starts from where the rectangle actually is.
                startPos = Position;
                nextPos = RandomRectangles.RandomPos(GameClass.rnd);
            }
            colorGenerator.Update(gameTime);
            // The colour is copied onto the sprite before the base update runs.
            SpriteColor = colorGenerator.CurrentColor;
            base.Update(gameTime, inputControl);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch,scaleXY);
        }
    }
    class RandomRectangles
    {
        List<RandomRectangle> Rectangles;
        public RandomRectangles(int count)
        {
            Rectangles = new List<RandomRectangle>();
            // A count of zero or less leaves the collection empty.
            for (int i = 0; i < count; i++)
            {
                Vector2 pos = RandomPos(GameClass.rnd);
                Vector2 scale = RandomScale(GameClass.rnd);
                Rectangles.Add(new RandomRectangle(pos, scale));
            }

        }

        public void Update(GameTime gameTime, InputControl inputControl)
        {
            foreach (RandomRectangle rectangle in Rectangles)
            {
                rectangle.Update(gameTime, inputControl);
            }
        }
        
        public void Draw(SpriteBatch spriteBatch)
        {
            foreach(RandomRectangle rectangle in Rectangles)
            {
                rectangle.Draw(spriteBatch);
            }
        }

        public static Vector2 RandomScale(Random rnd)
        {
            // Each axis is independent, in the range 0.5 to 2.5.
            return new Vector2((float)(rnd.NextDouble()*2+0.5f), (float)(rnd.NextDouble()*2+0.5f));
        }

        public static Vector2 RandomPos(Random rnd)
        {
            // X falls in [0, 90% of width) and Y in [0, 80% of height), because the upper bound of
            // Next is exclusive.
            return new Vector2(rnd.Next(0, (int)(Screen.Width * 0.9f)), rnd.Next(0, (int)(Screen.Height * 0.8f)));
        }
    }
}
