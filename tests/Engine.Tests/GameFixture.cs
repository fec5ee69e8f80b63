using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Engine.Tests
{
    /// <summary>
    /// The one GameClass of the test run (its textures are static, so it loads once), started
    /// as Game.Run starts it and then stepped a frame at a time at 60 frames a second.
    /// </summary>
    public class TestGame : GameClass
    {
        public static readonly TimeSpan Step = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
        TimeSpan total = TimeSpan.FromSeconds(10);

        /// <summary>
        /// MonoGame's SDL platform under the game: its run loop, focus and exit flag.
        /// </summary>
        public object PlatformObject
        {
            get { return typeof(Microsoft.Xna.Framework.Game).GetField("Platform", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this); }
        }

        public void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                total += Step;
                // The platform's event pump, as its run loop calls it before each tick.
                object platform = PlatformObject;
                platform.GetType().GetMethod("SdlRunLoop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(platform, null);
                GameTime gameTime = new GameTime(total, Step);
                Update(gameTime);
                Draw(gameTime);
            }
        }

        /// <summary>
        /// Holds the keys down for one frame, then lets them go for one.
        /// </summary>
        public void Press(params Keys[] keys)
        {
            Hold(keys);
            Frame();
            Hold();
            Frame();
        }

        public void Hold(params Keys[] keys)
        {
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { new List<Keys>(keys) });
        }

        /// <summary>
        /// Moves the X pointer and sets its left button, as a player's mouse does; SDL reads the
        /// pointer from the X server.
        /// </summary>
        public void Mouse(int x, int y, bool leftPressed)
        {
            string button = leftPressed ? "mousedown 1" : "mouseup 1";
            using (Process xdotool = Process.Start("xdotool", "mousemove " + x + " " + y + " " + button))
                xdotool.WaitForExit();
        }

        public Color PixelAt(int x, int y)
        {
            Color[] pixel = new Color[1];
            GraphicsDevice.GetBackBufferData(new Rectangle(x, y, 1, 1), pixel, 0, 1);
            return pixel[0];
        }

        public T Field<T>(string name)
        {
            return Field<T>(this, name);
        }

        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }
    }

    public sealed class GameFixture : IDisposable
    {
        public TestGame Game { get; private set; }

        /// <summary>
        /// The state after the first frame, before any test has run.
        /// </summary>
        public GameState StartState { get; private set; }

        public GameFixture()
        {
            Game = new TestGame();
            Game.RunOneFrame();
            StartState = GameClass.State;
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
