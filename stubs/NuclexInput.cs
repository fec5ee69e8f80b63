// Small working replacement for the Nuclex.Input library, which no registry serves.
// It has only the members InputControl calls, and hands on to MonoGame's GamePad.GetState
// for the pad at each index.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Nuclex.Input
{
    /// <summary>
    /// Player indices One to Four are the XInput pads; Five and up are the other pads.
    /// </summary>
    public enum ExtendedPlayerIndex
    {
        One,
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven,
        Eight,
    }

    /// <summary>
    /// One pad, read through the state it took on its InputManager's last Update.
    /// </summary>
    public class ExtendedGamePad
    {
        int index;
        GamePadState state;

        public ExtendedGamePad(int index)
        {
            this.index = index;
        }

        internal void Poll()
        {
            state = index < GamePad.MaximumGamePadCount ? GamePad.GetState(index) : new GamePadState();
        }

        public GamePadState GetState()
        {
            return state;
        }
    }

    /// <summary>
    /// Polls every pad once per Update, so all reads within a frame see the same state.
    /// </summary>
    public class InputManager
    {
        ExtendedGamePad[] gamePads = new ExtendedGamePad[8];

        public InputManager(GameServiceContainer services, IntPtr windowHandle)
        {
            for (int i = 0; i < gamePads.Length; i++)
            {
                gamePads[i] = new ExtendedGamePad(i);
            }
        }

        public void Update()
        {
            foreach (ExtendedGamePad gamePad in gamePads)
            {
                gamePad.Poll();
            }
        }

        public ExtendedGamePad GetGamePad(ExtendedPlayerIndex playerIndex)
        {
            return gamePads[(int)playerIndex];
        }
    }
}
