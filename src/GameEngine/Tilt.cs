/*
 * Simulates an accelerometer with the mouse while a chosen key is held, A by default. Each Update
 * in which the key is down turns the mouse movement since the last such Update into a tilt vector
 * with Z fixed at -1, normalizes it, and raises ReadingChanged when the vector differs from the
 * previous one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System;
namespace Engine.GameEngine
{
    class TiltEventArgs : EventArgs
    {
        private float x, y, z;
        public float X
        {
            get { return x; }
        }
        public float Y
        {
            get { return y; }
        }
        public float Z
        {
            get { return z; }
        }

        public TiltEventArgs(float tiltX, float tiltY, float tiltZ)
        {
            // The axes are swapped: the Y reading is stored as X, and the X reading as Y. With
            // Tilt's mapping, X therefore carries the horizontal mouse movement and Y the
            // vertical.
            y = tiltX;
            x = tiltY;
            z = tiltZ;
        }

        public override string ToString()
        {
            return string.Format("X: {0} Y: {1} Z: {2}", x, y, z);
        }
    }

	class Tilt
	{

        public delegate void TiltEvent(object sender, TiltEventArgs e);
        public event TiltEvent ReadingChanged;
        
        Vector3 tiltReading,oldReading;
        MouseState oldMouseState;
        Keys activateAccelerometer;

        public Tilt()
        {
            tiltReading = Vector3.Zero;
            activateAccelerometer = Keys.A;
        }

        public Tilt(Keys key)
        {
            activateAccelerometer = key;
        }

        public void Update()
        {
            if (Keyboard.GetState().IsKeyDown(activateAccelerometer))
            {
                // oldMouseState is only refreshed while the key is held. The first reading after
                // pressing therefore includes any movement since the last held frame, or since a
                // zero state on the first use.
                MouseState newMouseState = Mouse.GetState();
                tiltReading.Z = -1;
                tiltReading.Y = newMouseState.X - oldMouseState.X;
                tiltReading.X = newMouseState.Y - oldMouseState.Y;
                oldMouseState = newMouseState;
                // Z = -1 keeps the length above zero, so Normalize always has a direction to
                // scale. With no mouse movement the result is (0, 0, -1).
                tiltReading.Normalize();

                if (tiltReading != oldReading)
                {
                    if(ReadingChanged != null)
                        ReadingChanged.Invoke(this, new TiltEventArgs(tiltReading.X, tiltReading.Y, tiltReading.Z));
                }

                oldReading = tiltReading;
            }
            
        }
	}
}
