/*
 * Applies the requested back-buffer size and fullscreen setting and picks the orientation from the
 * size. It then builds a static scale matrix from a fixed design resolution to that size: 800x480
 * for landscape, or 480x800 for portrait. InputControl inverts this matrix to turn window
 * coordinates back into design units. Since the matrix, the orientation and the defaults are
 * static, the most recently constructed Screen determines them for every caller.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
    public enum ScreenOrientation
    {
        Landscape,
        Portrait
    }
    public class Screen
    {
        //Default height and width
        static int defaultWidth = 800;
        static int defaultHeight = 480;

        //Present height and width
        int height;
        int width;

        //Scale matrix
        static Matrix scaleMatrix = Matrix.Identity;
        public static Matrix ScaleMatrix { get { return scaleMatrix; } }

        float aspectRatio;

        static ScreenOrientation orientation;
        public static ScreenOrientation Orientation { get { return orientation; } }

        /// <summary>
        /// ScreenSize, Width and Height give the design resolution, not the real size; ScreenVector
        /// gives the size that was requested.
        /// </summary>
        public static Vector2 ScreenSize { get { return new Vector2(defaultWidth, defaultHeight); } }

        public static float Width { get { return defaultWidth; } }
        public static float Height { get { return defaultHeight; } }

        public Screen(int width, int height, bool isFullScreen, GameClass game)
        {
            game.GetGraphicsDeviceManager.PreferredBackBufferHeight = height;
            game.GetGraphicsDeviceManager.PreferredBackBufferWidth = width;
            game.GetGraphicsDeviceManager.IsFullScreen = isFullScreen;

            game.GetGraphicsDeviceManager.ApplyChanges();

            // A square size counts as portrait.
            if (height < width)
            {
                game.GetGraphicsDeviceManager.SupportedOrientations = DisplayOrientation.LandscapeLeft;
                orientation = ScreenOrientation.Landscape;
            }
            else
            {
                game.GetGraphicsDeviceManager.SupportedOrientations = DisplayOrientation.Portrait;
                orientation = ScreenOrientation.Portrait;
            }

            // These are static and overwritten on every construction. Width, Height and ScreenSize
            // change for every caller once a portrait Screen is created.
            if (orientation == ScreenOrientation.Portrait)
            {
                defaultHeight = 800;
                defaultWidth = 480;
            }
            
            

            // This is read after ApplyChanges, from the device's viewport rather than from the
            // arguments.
            aspectRatio = game.GetGraphicsDeviceManager.GraphicsDevice.Viewport.AspectRatio;

            this.height = height;
            this.width = width;


            // The X and Y scales can differ. For example, 1280x768 landscape gives (1.6, 1.6),
            // while 720x1280 portrait gives (1.5, 1.6).
            scaleMatrix = Matrix.CreateScale(
                (float)width / defaultWidth,
                (float)height / defaultHeight,
                1f);
        }

        public float AspectRatio
        {
            get { return aspectRatio; }
        }

        public Vector2 ScreenVector
        {
            get { return new Vector2(width, height); }
        }
    }
}
