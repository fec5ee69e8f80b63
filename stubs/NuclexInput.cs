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
    /// One pad, read through the state its InputManager took on its last Update.
    /// </summary>
    public class ExtendedGamePad
    {
        InputManager manager;
        int index;

        public ExtendedGamePad(InputManager manager, int index)
        {
            this.manager = manager;
            this.index = index;
        }

        public GamePadState GetState()
        {
            return manager.States[index];
        }
    }

    /// <summary>
    /// Polls every pad once per Update, so all reads within a frame see the same state.
    /// </summary>
    public class InputManager
    {
        GamePadState[] states = new GamePadState[8];
        ExtendedGamePad[] gamePads = new ExtendedGamePad[8];

        internal GamePadState[] States
        {
            get { return states; }
        }

        public InputManager(GameServiceContainer services, IntPtr windowHandle)
        {
            for (int i = 0; i < gamePads.Length; i++)
            {
                gamePads[i] = new ExtendedGamePad(this, i);
            }
        }

        public void Update()
        {
            for (int i = 0; i < states.Length; i++)
            {
                states[i] = i < GamePad.MaximumGamePadCount ? GamePad.GetState(i) : new GamePadState();
            }
        }

        public ExtendedGamePad GetGamePad(ExtendedPlayerIndex playerIndex)
        {
            return gamePads[(int)playerIndex];
        }
    }
}
