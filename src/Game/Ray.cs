/*
 * Turns a movement segment from start to end into two parallel edge segments, one on each side,
 * offset by halfBulletSize. The list holds start/end pairs: items 0 and 1 form one edge, and items
 * 2 and 3 form the other.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Engine.Game
{
    class Ray
    {
        Vector2 start, end;
        float halfBulletSize;
        public Ray(Vector2 s, Vector2 e, float halfBulletSize)
        {
            start = s;
            end = e;
            this.halfBulletSize = halfBulletSize;
        }
        public List<Vector2> Rays
        {
            get
            {
                Vector2 velocity=end-start;
                List<Vector2> rays=new List<Vector2>();
                // Zero vertical movement is treated as horizontal and offsets the edges in Y. Any
                // other movement, diagonal included, offsets in X. For example, start (0,10), end
                // (50,10) and a half size of 4 give edges at y 14 and y 6.
                if (velocity.Y == 0)
                {
                    rays.Add(new Vector2(start.X, start.Y+halfBulletSize));
                    rays.Add(new Vector2(end.X, end.Y+halfBulletSize));
                    rays.Add(new Vector2(start.X, start.Y-halfBulletSize));
                    rays.Add(new Vector2(end.X, end.Y-halfBulletSize));
                }
                else
                {
                    rays.Add(new Vector2(start.X+halfBulletSize, start.Y));
                    rays.Add(new Vector2(end.X + halfBulletSize, end.Y));
                    rays.Add(new Vector2(start.X-halfBulletSize, start.Y));
                    rays.Add(new Vector2(end.X - halfBulletSize, end.Y));
                }
                return rays;
            }
        }
    }
}
