using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Engine.GameEngine
{
    /// <summary>
    /// Frame list and timing for one animation.
    /// </summary>
    public class AnimationData
    {
        private bool isLooping = true;
        private bool isAnimated = true;
        private float timeToUpdate = 0.05f;
        private List<Rectangle> rectangles;

        public List<Rectangle> Rectangles
        {
            get { return rectangles; }
            set { rectangles = value; }
        }

        public AnimationData()
        {
            Rectangles = new List<Rectangle>();
        }

        public bool IsLooping
        {
            get { return isLooping; }
            set { isLooping = value; }
        }

        private int frames;
        public int Frames
        {
            get { return frames; }
            set { frames = value; }
        }

        public bool IsAnimated
        {
            get { return isAnimated; }
            set { isAnimated = value; }
        }

        public float TimeToUpdate
        {
            get { return timeToUpdate; }
        }

        public int FramesPerSecond
        {
            // Write-only: stores the frame time, so 20 frames per second gives 0.05 s per frame; 0
            // would give an infinite frame time.
            set { timeToUpdate = 1f / value; }
        }
    }

    /// <summary>
    /// Splits a sprite sheet into equal cells and plays named animations from them.
    /// </summary>
    public class TextureManager
    {
        private Texture2D Texture;
        private int FrameIndex = 0;
        public Rectangle sourceRectangle;
        private int height;
        private int width;
        private string animation;
        private float timeElapsed;

        /// <summary>
        /// Update the Textures
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Set before the IsAnimated check so static textures still get their frame.
            sourceRectangle = Animations[animation].Rectangles[FrameIndex];

            if (!Animations[Animation].IsAnimated) return;


            timeElapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (timeElapsed > Animations[animation].TimeToUpdate)
            {
                // Subtracting keeps any leftover time so the frame rate does not drift.
                timeElapsed -= Animations[animation].TimeToUpdate;
                if (FrameIndex < Animations[Animation].Frames - 1)
                {
                    FrameIndex++;
                }
                else
                {
                    // A non-looping animation stays on its last frame.
                    if (Animations[Animation].IsLooping)
                    {
                        FrameIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// The name of the animation the TextureManager Current has
        /// </summary>
        public string Animation
        {
            get { return animation; }
            set
            {
                animation = value;
                // Changing animation always restarts at the first frame.
                FrameIndex = 0;
                sourceRectangle = Animations[animation].Rectangles[FrameIndex];
            }
        }

        /// <summary>
        /// A Dictionary containing all the animation the object has
        /// </summary>
        public Dictionary<string, AnimationData> Animations = new Dictionary<string, AnimationData>();

        /// <summary>
        /// Splits the texture into frames of the given number of columns and rows
        /// </summary>
        /// <param name="texture"></param>
        public TextureManager(Texture2D texture, int columns, int rows)
        {
            Texture = texture;

            // Integer division: the sheet should divide evenly by columns and rows, or the edge
            // pixels are dropped.
            width = Texture.Width / columns;
            height = Texture.Height / rows;
        }

        /// <summary>
        /// Adds an animation to the dictionary
        /// </summary>
        /// <param name="name">Name of the animation</param>
        /// <param name="row">The Row the animation is in</param>
        /// <param name="start">The X starting point</param>
        /// <param name="end">The X ending point</param>
        /// <param name="isLooping">Does the animation loop</param>
        /// <param name="animation">The animation data to fill</param>
        public void AddAnimation(string name, int row, int start, int end, bool isLooping, AnimationData animation,
                                 bool isAnimated)
        {
            AddAnimation(name, row, start, end, isLooping, animation, isAnimated, 1);
        }

        /// <summary>
        /// Adds an animation to the dictionary
        /// </summary>
        /// <param name="name">Name of the animation</param>
        /// <param name="row">The Row the animation is in</param>
        /// <param name="start">The X starting point</param>
        /// <param name="end">The X ending point</param>
        /// <param name="isLooping">Does the animation loop</param>
        /// <param name="animation">The animation data to fill</param>
        /// <param name="framesPerSecond">How fast does the animation cycle</param>
        public void AddAnimation(string name, int row, int start, int end, bool isLooping, AnimationData animation,
                                 bool isAnimated, int framesPerSecond)
        {
            // start and end are 1-based and inclusive: start 2, end 4 gives cells 1, 2 and 3
            // counted from 0.
            for (int i = start - 1; i < end; i++)
            {
                animation.Rectangles.Add(new Rectangle(i * width, (row - 1) * height, width, height));
            }

            animation.Frames = animation.Rectangles.Count;
            animation.IsLooping = isLooping;
            animation.IsAnimated = isAnimated;
            animation.FramesPerSecond = framesPerSecond;

            // Dictionary.Add throws if the name is already present, so each name can be added only
            // once per manager.
            Animations.Add(name, animation);
        }

        public void AddTexture(int row, int textureIndex)
        {
            // Single still frame stored under "_Texture"; calling this twice on one manager throws
            // for that reason.
            AddAnimation("_Texture", row, textureIndex, textureIndex, false, new AnimationData(), false);
            Animation = "_Texture";
        }
    }
}
