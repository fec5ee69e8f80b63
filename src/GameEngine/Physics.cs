/*
 * Integrates motion with explicit Euler steps; the force arguments act as velocities, and
 * ApplyGravity treats gravity itself as a velocity.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.GameEngine
{
    class Physics
    {
        Vector2 gravity;

        public Physics(Vector2 inGravity)
        {
            gravity = inGravity;
        }

        public void ApplyForceWithGravity(ref Vector2 position, ref Vector2 force, float deltaTime)
        { 
            // Velocity updates before position. For example, gravity (0,10), zero force and a time
            // step of 0.1 give force (0,1) and a move of 0.1.
            force = force + gravity * deltaTime;
            position = position + force * deltaTime;
        }

        public void ApplyGravity(ref Vector2 position, float deltaTime)
        {
            position = position + gravity * deltaTime;
        }

        public static void ApplyForce(ref Vector2 position, Vector2 force, float deltaTime)
        {
            position = position + force * deltaTime;
        }
    }
}
