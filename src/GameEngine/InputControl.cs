/*
 * Tracks the mouse's left button as a press, move and release cycle with a drag delta, and reads
 * two gamepads through Nuclex's InputManager. For pad indices from Five upward, it remaps the
 * buttons and merges in keyboard keys. Update must run once per frame before any queries. It first
 * copies the current pad states into the old ones and then reads fresh states, so IfButtonClicked
 * can find buttons that went down this frame by comparing the two. Keyboard chords go through a
 * latch array that Update clears when a key is released. The first Start press decides which pad
 * is player one.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Nuclex.Input;

namespace Engine.GameEngine
{
    public class InputControl
    {
        /// <summary>
        /// Tells if any of these controllers is unplugged
        /// </summary>
        public static bool IsControllerUnplugged
        {
            // The counter is static, so all instances share it. A failed read sets it to 10, and
            // each later Update lowers it by one first, so this stays true for nine successful
            // updates after the failing one.
            get { return controllerUnplugged > 0; }
        }

        static int controllerUnplugged = 0;

        /// <summary>
        /// current position 
        /// </summary>
        Vector2 position;

        /// <summary>
        /// The position of the mouse on the last update. 
        /// </summary>
        Vector2 oldPosition = Vector2.Zero;

        /// <summary>
        /// The state of the mouse. can be: pressed, moved, released or none.
        /// </summary>
        State state;

        /// <summary>
        /// The state of the drag functionality. can be: non-active or active.
        /// </summary>
        DragState dragState;

        /// <summary>
        /// The mouse position's difference since the last frame. 
        /// </summary>
        Vector2 delta;
        Vector2 deltaX;
        Vector2 deltaY;

        /// <summary>
        /// Easier way of access the mouse state. 
        /// </summary>
        public State State
        {
            get { return state; }
            private set { state = value; }
        }

        /// <summary>
        /// The mouse position's difference since the last frame. 
        /// </summary>
        public Vector2 Delta
        {
            // The window-pixel motion is mapped through the inverse of Screen's scale into design
            // units. For example, with a 1600-pixel-wide window the X scale is 2, so a 10-pixel
            // move gives 5.
            get { return Vector2.Transform(delta, Matrix.Invert(Screen.ScaleMatrix)); }
        }

        /// <summary>
        /// This is the same scaled delta with Y dropped; DeltaY below drops X instead.
        /// </summary>
        public Vector2 DeltaX
        {
            get { return new Vector2(Delta.X, 0); }
        }

        public Vector2 DeltaY
        {
            get { return new Vector2(0, Delta.Y); }
        }

        /// <summary>
        /// Used to see the transformed position of the mouse.
        /// </summary>
        public Vector2 TransformedPosition
        {
            // The setter stores the raw value, so it does not undo the scaling that the getter
            // applies.
            get { return Vector2.Transform(position, Matrix.Invert(Screen.ScaleMatrix)); }
            private set { position = value; }
        }

        /// <summary>
        /// Used to get the transformed position of a different matrix. 
        /// </summary>
        /// <param name="matrix">The matrix to compare the position with. </param>
        public Vector2 GetTransformedPosition(Matrix matrix)
        {
            // Same as TransformedPosition, but inverts the caller's matrix instead of the screen
            // scale.
            return Vector2.Transform(position, Matrix.Invert(matrix));
        }

        /// <summary>
        /// For easily accessing the mouse position.
        /// </summary>
        public Vector2 Position
        {
            // These are raw window pixels, and the value is Vector2.Zero whenever the state is
            // none.
            get { return position; }
        }

        public int currentButtonTag { get { return _currentButtonTag; } set { _currentButtonTag = value; } }

        public GamePadState PadOneState
        {
            get { return padOneState; }
        }

        public GamePadState PadTwoState
        {
            get { return padTwoState; }
        }

        public GamePadState OldPadOneState
        {
            get { return oldPadOneState; }
        }

        public GamePadState OldPadTwoState
        {
            get { return oldPadTwoState; }
        }

        public int PadOneIndex
        {
            // This reads the current index, so it reflects any swap made by CheckStartPressed.
            get { return (int)playerOneControllerIndex+1; }
        }

        public int PadTwoIndex
        {
            get { return (int)playerTwoControllerIndex+1; }
        }

        /// <summary>
        /// This drives Update's state machine, while state is the copy that callers see.
        /// </summary>
        State previousState = State.none;

        /// <summary>
        /// ControllerInterface passes indices below Five straight through and remaps anything from
        /// Five up.
        /// </summary>
        ExtendedPlayerIndex playerOneControllerIndex;
        ExtendedPlayerIndex playerTwoControllerIndex;

        GamePadState padOneState;
        GamePadState padTwoState;

        GamePadState oldPadOneState;
        GamePadState oldPadTwoState;

        /// <summary>
        /// Once this is true, Update stops calling CheckStartPressed, so the player order is fixed
        /// until something resets it.
        /// </summary>
        public bool isStartPressed = false;

        InputManager directInput;

        /// <summary>
        /// To see if a button was pressed this frame.
        /// </summary>
        public bool IfButtonClicked(PlayerIndex playerIndex, Buttons button)
        {
            // The method returns true only on the frame a button goes down. For pads it compares
            // with the previous Update's state. For Ctrl chords, the keysDown latch gives one true
            // per key press, so asking twice in the same frame gives true then false. Player one
            // uses LeftControl with S, D, A, W for A, B, X, Y, and player two uses RightControl
            // with the arrow keys.
            KeyboardState keyState = Keyboard.GetState();
            if (playerIndex == PlayerIndex.One)
            {
                if (keyState.IsKeyDown(Keys.LeftControl))
                {
                    // Latch slots 0 to 3 belong to player one and 4 to 7 to player two, in the
                    // order A, B, X, Y.
                    if (button == Buttons.A && keyState.IsKeyDown(Keys.S) && keysDown[0] == false)
                    {
                        keysDown[0] = true;
                        return true;
                    }
                    else if (button == Buttons.B && keyState.IsKeyDown(Keys.D) && keysDown[1] == false)
                    {
                        keysDown[1] = true;
                        return true;
                    }
                    else if (button == Buttons.X && keyState.IsKeyDown(Keys.A) && keysDown[2] == false)
                    {
                        keysDown[2] = true;
                        return true;
                    }
                    else if (button == Buttons.Y && keyState.IsKeyDown(Keys.W) && keysDown[3] == false)
                    {
                        keysDown[3] = true;
                        return true;
                    }
                }

                // This is reached when no chord fired, including when the chord key is still
                // latched, so a pad press can still report.
                if (PadOneState.IsButtonDown(button) && OldPadOneState.IsButtonUp(button))
                    return true;
            }
            else if (playerIndex == PlayerIndex.Two)
            {
                if (keyState.IsKeyDown(Keys.RightControl))
                {
                    if (button == Buttons.A && keyState.IsKeyDown(Keys.Down) && keysDown[4] == false)
                    {
                        keysDown[4] = true;
                        return true;
                    }
                    else if (button == Buttons.B && keyState.IsKeyDown(Keys.Right) && keysDown[5] == false)
                    {
                        keysDown[5] = true;
                        return true;
                    }
                    else if (button == Buttons.X && keyState.IsKeyDown(Keys.Left) && keysDown[6] == false)
                    {
                        keysDown[6] = true;
                        return true;
                    }
                    else if (button == Buttons.Y && keyState.IsKeyDown(Keys.Up) && keysDown[7] == false)
                    {
                        keysDown[7] = true;
                        return true;
                    }
                }

                if (PadTwoState.IsButtonDown(button) && OldPadTwoState.IsButtonUp(button))
                    return true;
            }

            // Any other player index always gets false.
            return false;
        }

        /// <summary>
        /// Each slot stays true from the first reported chord press until Update sees its key up.
        /// </summary>
        bool[] keysDown = new bool[8]; 

        private int _currentButtonTag;
        /// <summary>
        /// Constructor for the InputControl class.
        /// </summary>
        /// <param name="Services">The game's service container.</param>
        /// <param name="WindowHandle">The handle of the game window.</param>
        public InputControl(GameServiceContainer Services, IntPtr WindowHandle)
        {
            directInput = new InputManager(Services, WindowHandle);
            // If both pads are connected, they become One and Two. If only pad one is connected,
            // player two gets Five. Otherwise, including when only pad two is connected, both
            // players get Five and Six.
            if (GamePad.GetState(PlayerIndex.One).IsConnected && GamePad.GetState(PlayerIndex.Two).IsConnected)
            {
                playerOneControllerIndex = ExtendedPlayerIndex.One;
                playerTwoControllerIndex = ExtendedPlayerIndex.Two;
            }
            else if (GamePad.GetState(PlayerIndex.One).IsConnected)
            {
                playerOneControllerIndex = ExtendedPlayerIndex.One;
                playerTwoControllerIndex = ExtendedPlayerIndex.Five;
            }
            else
            {
                playerOneControllerIndex = ExtendedPlayerIndex.Five;
                playerTwoControllerIndex = ExtendedPlayerIndex.Six;
            }
        }

        /// <summary>
        /// The method enters drag mode on the pressed frame and records the start. On each later
        /// frame it sets delta to the move since the previous frame. For example, a press at
        /// (100,100) and then (110,100) gives (10,0). On release it returns early, so delta keeps
        /// the last frame's value for that frame and is only zeroed on the next Update.
        /// </summary>
        private void Drag()
        {
            if (dragState == DragState.nonActive && state == State.pressed)
            {
                dragState = DragState.drag;

                oldPosition = position;
            }
            else if (dragState == DragState.drag)
            {
                if (state == State.released)
                {
                    dragState = DragState.nonActive;
                    return;
                }
                else
                    delta = position - oldPosition;
            }
            else
            {
                // This is reached when no drag is active and the state is not pressed.
                delta = Vector2.Zero;
            }
            oldPosition = position;
        }

        /// <summary>
        /// The order matters here. CheckStartPressed still sees the states from the previous two
        /// reads. The mouse and drag come before the pad snapshot, the latches are cleared before
        /// the fresh reads, and the reads come last.
        /// </summary>
        public void Update()
        {
            if (!isStartPressed)
                CheckStartPressed();

            
            MouseState mouseState = Mouse.GetState();
            // Each frame advances one step: none, then pressed, then moved (one frame or more),
            // then released, then none. A click therefore takes at least four Updates, and
            // position is zero only in none.
            if (mouseState.LeftButton == ButtonState.Released && previousState == State.none)
            {
                state = State.none;
                position = Vector2.Zero;
            }
            else if (mouseState.LeftButton == ButtonState.Pressed && previousState == State.none)
            {
                position = new Vector2(mouseState.X, mouseState.Y);
                state = State.pressed;
                previousState = State.pressed;
            }
            else if (previousState == State.pressed)
            {
                position = new Vector2(mouseState.X, mouseState.Y);
                state = State.moved;
                previousState = State.moved;
            }
            else if (previousState == State.moved && mouseState.LeftButton == ButtonState.Released)
            {
                position = new Vector2(mouseState.X, mouseState.Y);
                state = State.released;
                previousState = State.released;
            }
            else if (previousState == State.moved)
            {
                state = State.moved;
                previousState = State.moved;
                position = new Vector2(mouseState.X, mouseState.Y);

            }
            else if (previousState == State.released)
            {
                previousState = State.none;
                state = State.none;
                position = Vector2.Zero;

            }

            Drag();

            // The copy is made before the new reads, so after Update the old fields hold last
            // frame's values.
            oldPadOneState = PadOneState;
            oldPadTwoState = PadTwoState;

            KeyboardState keyboardState = Keyboard.GetState();
            // Each latch clears when its own key is up, whether or not Ctrl is held.
            if (keyboardState.IsKeyUp(Keys.S))
            {
                keysDown[0] = false;
            }
            if (keyboardState.IsKeyUp(Keys.D))
            {
                keysDown[1] = false;
            }
            if (keyboardState.IsKeyUp(Keys.A))
            {
                keysDown[2] = false;
            }
            if (keyboardState.IsKeyUp(Keys.W))
            {
                keysDown[3] = false;
            }




            if (keyboardState.IsKeyUp(Keys.Down))
            {
                keysDown[4] = false;
            }
            if (keyboardState.IsKeyUp(Keys.Right))
            {
                keysDown[5] = false;
            }
            if (keyboardState.IsKeyUp(Keys.Left))
            {
                keysDown[6] = false;
            }
            if (keyboardState.IsKeyUp(Keys.Up))
            {
                keysDown[7] = false;
            }


            try
            {
                // If a read throws, any pad not yet updated keeps a state equal to its old copy,
                // so no new presses are reported for it that frame.
                if (controllerUnplugged > 0)
                    controllerUnplugged--;

                directInput.Update();
                padOneState = ControllerInterface(playerOneControllerIndex);
                padTwoState = ControllerInterface(playerTwoControllerIndex);
            }
            catch
            {
                controllerUnplugged = 10;
            }
        }

        /// <summary>
        /// Pads below Five are returned unchanged. For the others, ten pad buttons are mapped to
        /// different XNA buttons, and any other button is dropped. Keyboard keys are then added,
        /// and the sticks and triggers pass through.
        /// </summary>
        private GamePadState ControllerInterface(ExtendedPlayerIndex playerIndex)
        {
            if (playerIndex < ExtendedPlayerIndex.Five)
                return directInput.GetGamePad(playerIndex).GetState();

            KeyboardState keyboardState = Keyboard.GetState();
            GamePadState gamePadState = directInput.GetGamePad(playerIndex).GetState();

            // This starts with no flags set, and each pressed source ORs its mapped button in.
            Buttons buttons = 0;

            if (gamePadState.Buttons.Start == ButtonState.Pressed)
                buttons |= Buttons.RightShoulder;
            if (gamePadState.Buttons.Back == ButtonState.Pressed)
                buttons |= Buttons.LeftShoulder;

            if (gamePadState.Buttons.X == ButtonState.Pressed)
                buttons |= Buttons.A;
            if (gamePadState.Buttons.Y == ButtonState.Pressed)
                buttons |= Buttons.X;
            if (gamePadState.Buttons.A == ButtonState.Pressed)
                buttons |= Buttons.Y;
            if (gamePadState.Buttons.B == ButtonState.Pressed)
                buttons |= Buttons.B;

            if (gamePadState.Buttons.LeftStick == ButtonState.Pressed)
                buttons |= Buttons.Back;
            if (gamePadState.Buttons.LeftShoulder == ButtonState.Pressed)
                buttons |= Buttons.LeftStick;
            if (gamePadState.Buttons.RightStick == ButtonState.Pressed)
                buttons |= Buttons.Start;
            if (gamePadState.Buttons.RightShoulder == ButtonState.Pressed)
                buttons |= Buttons.RightStick;

            // These keys are not tied to a player, so when both players are on Five or above,
            // Space counts as A for both.
            if (keyboardState.IsKeyDown(Keys.Space))
                buttons |= Buttons.A;
            if (keyboardState.IsKeyDown(Keys.Escape))
                buttons |= Buttons.B;
            if (keyboardState.IsKeyDown(Keys.Enter))
                buttons |= Buttons.Start;

            // The D-pad comes from the keyboard when direction keys are held, and otherwise from
            // the pad.
            GamePadDPad dpadState = EmulateDpadFromKeyboard(gamePadState.DPad, playerIndex, keyboardState);

            GamePadState emulatedGamePadState = new GamePadState(gamePadState.ThumbSticks, gamePadState.Triggers,
                                                                 new GamePadButtons(buttons), dpadState);
            return emulatedGamePadState;
        }

        /// <summary>
        /// The keyboard replaces the pad's D-pad only while a direction key is down and that
        /// player's Ctrl is up. Ctrl held reserves those keys for IfButtonClicked chords. Player
        /// one uses WASD and player two the arrows, matched against the current indices so the keys
        /// follow a swap. Opposite directions can be pressed together.
        /// </summary>
        private GamePadDPad EmulateDpadFromKeyboard(GamePadDPad dpadState, ExtendedPlayerIndex playerIndex, KeyboardState keyState)
        {
            if (playerIndex == playerOneControllerIndex)
            {
                if (keyState.IsKeyUp(Keys.LeftControl))
                    if (keyState.IsKeyDown(Keys.A) || keyState.IsKeyDown(Keys.D) ||
                        keyState.IsKeyDown(Keys.S) || keyState.IsKeyDown(Keys.W))
                    {
                        GamePadDPad combinedState = new GamePadDPad(
                            (keyState.IsKeyDown(Keys.W) ? ButtonState.Pressed : ButtonState.Released),
                            (keyState.IsKeyDown(Keys.S) ? ButtonState.Pressed : ButtonState.Released),
                            (keyState.IsKeyDown(Keys.A) ? ButtonState.Pressed : ButtonState.Released),
                            (keyState.IsKeyDown(Keys.D) ? ButtonState.Pressed : ButtonState.Released)
                            );

                        return combinedState;
                    }
            }
            else if (playerIndex == playerTwoControllerIndex)
            {
                if (keyState.IsKeyUp(Keys.RightControl))
                    if (keyState.IsKeyDown(Keys.Down) || keyState.IsKeyDown(Keys.Up) ||
                        keyState.IsKeyDown(Keys.Left) || keyState.IsKeyDown(Keys.Right))
                    {
                        GamePadDPad combinedState = new GamePadDPad(
                            (keyState.IsKeyDown(Keys.Up) ? ButtonState.Pressed : ButtonState.Released),
                            (keyState.IsKeyDown(Keys.Down) ? ButtonState.Pressed : ButtonState.Released),
                            (keyState.IsKeyDown(Keys.Left) ? ButtonState.Pressed : ButtonState.Released),
                            (keyState.IsKeyDown(Keys.Right) ? ButtonState.Pressed : ButtonState.Released)
                            );

                        return combinedState;
                    }
            }


            // This is the pad's own D-pad, returned unchanged.
            return dpadState;
        }

        /// <summary>
        /// On the first Update both states are defaults with Start released, so nothing fires. Pad
        /// one is checked first, so if both pads press Start in the same frame, no swap happens.
        /// </summary>
        private void CheckStartPressed()
        {
            if (oldPadOneState.Buttons.Start != ButtonState.Pressed)
                if (PadOneState.Buttons.Start == ButtonState.Pressed)
                {
                    isStartPressed = true;
                    return;
                }

            if (oldPadTwoState.Buttons.Start != ButtonState.Pressed)
                if (PadTwoState.Buttons.Start == ButtonState.Pressed)
                {
                    // The swap makes the pad that pressed Start player one.
                    ExtendedPlayerIndex temp = playerOneControllerIndex;
                    playerOneControllerIndex = playerTwoControllerIndex;
                    playerTwoControllerIndex = temp;
                    isStartPressed = true;
                }
        }
    }

}
