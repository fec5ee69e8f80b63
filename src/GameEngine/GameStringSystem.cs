/*
 * Holds active GameString objects, updating each one, removing those whose Update returns false,
 * and drawing the rest.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.GameEngine
{
    class GameStringSystem
    {
        List<GameString> gameStrings = new List<GameString>();

        public GameString this[int index]
        {
            get
            {
                // An empty list gives null; an out-of-range index on a non-empty list still
                // throws.
                if(gameStrings.Count > 0)
                    return gameStrings[index];
                else
                    return null;
            }
        }

        public void Update(GameTime gameTime)
        {
            // Walks backwards so a removal does not shift the entries still to be visited.
            for (int i = gameStrings.Count - 1; i >= 0; i--)
            {
                if (!gameStrings[i].Update(gameTime))
                {
                    gameStrings.Remove(gameStrings[i]);
                }
            }
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            for (int i = gameStrings.Count - 1; i >= 0; i--)
            {
                gameStrings[i].Draw(spriteBatch);
            }
        }
        public void AddString(GameString gameString)
        {
            gameStrings.Add(gameString);
        }
    }
}
