using Microsoft.Xna.Framework.Graphics;

namespace Engine.GameEngine.Sprites
{
    /// <summary>
    /// A sprite treated as a box: Sprite's frame-space box test, unlike CircleSprite's circle.
    /// </summary>
    class RectangleSprite : Sprite
    {
        public RectangleSprite(Texture2D texture, Screen screen, int numberOfFrames, int numberOfRows)
            : base(texture, screen, numberOfFrames, numberOfRows)
        {
        }
    }
}
