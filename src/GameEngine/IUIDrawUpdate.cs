/*
 * Contract for UI screens that are updated from shared input and drawn with a SpriteBatch.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Engine.GameEngine
{
    interface IUIDrawUpdate
    {
        
        void Update(InputControl inputControl);
        void Draw(SpriteBatch spriteBatch);
    }
}
