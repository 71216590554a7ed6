// A stand-in for the XNA Framework: keyboard and mouse from the game window, and game pads,
// none of which is plugged in here. Each device also takes its state from a plain static call.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Windows key codes, as WinForms uses them too.
    /// </summary>
    public enum Keys
    {
        Left = 37,
        Up = 38,
        Right = 39,
        Down = 40
    }

    public enum ButtonState
    {
        Released,
        Pressed
    }

    public struct KeyboardState
    {
        private Keys[] keys;

        public KeyboardState(params Keys[] keys)
        {
            this.keys = keys;
        }

        public bool IsKeyDown(Keys key)
        {
            return Array.IndexOf(GetPressedKeys(), key) >= 0;
        }

        public Keys[] GetPressedKeys()
        {
            return keys ?? new Keys[0];
        }
    }

    public static class Keyboard
    {
        private static List<Keys> held = new List<Keys>();

        public static KeyboardState GetState()
        {
            // Holds only the keys the game window saw go down, or those given to SetState; XNA
            // reads the keyboard itself.
            return new KeyboardState(held.ToArray());
        }

        /// <summary>
        /// Holds the state's keys and no other.
        /// </summary>
        public static void SetState(KeyboardState state)
        {
            held = new List<Keys>(state.GetPressedKeys());
        }

        internal static void Hold(Keys key, bool down)
        {
            held.Remove(key);
            if (down)
                held.Add(key);
        }
    }

    public struct MouseState
    {
        private int x, y, scrollWheelValue;
        private ButtonState leftButton, middleButton, rightButton, xButton1, xButton2;

        public MouseState(int x, int y, int scrollWheel, ButtonState leftButton, ButtonState middleButton, ButtonState rightButton, ButtonState xButton1, ButtonState xButton2)
        {
            this.x = x;
            this.y = y;
            scrollWheelValue = scrollWheel;
            this.leftButton = leftButton;
            this.middleButton = middleButton;
            this.rightButton = rightButton;
            this.xButton1 = xButton1;
            this.xButton2 = xButton2;
        }

        public int X { get { return x; } }
        public int Y { get { return y; } }

        /// <summary>
        /// The wheel's running total since the game started.
        /// </summary>
        public int ScrollWheelValue { get { return scrollWheelValue; } }
        public ButtonState LeftButton { get { return leftButton; } }
        public ButtonState MiddleButton { get { return middleButton; } }
        public ButtonState RightButton { get { return rightButton; } }
        public ButtonState XButton1 { get { return xButton1; } }
        public ButtonState XButton2 { get { return xButton2; } }
    }

    public static class Mouse
    {
        private static MouseState state;

        /// <summary>
        /// Stored and never read here, since positions already come from the game form; XNA uses
        /// this window to make the position relative to it.
        /// </summary>
        public static IntPtr WindowHandle { get; set; }

        /// <summary>
        /// The pointer in the window's client area, its buttons and the wheel.
        /// </summary>
        public static MouseState GetState()
        {
            // Returns the last state stored by a form event or SetState, so it stays the same
            // between events; XNA reads the mouse at each call.
            return state;
        }

        public static void SetState(MouseState mouseState)
        {
            state = mouseState;
        }
    }

    [Flags]
    public enum Buttons
    {
        A = 1,
        B = 2,
        X = 4,
        Y = 8,
        Back = 16,
        Start = 32,
        LeftShoulder = 64,
        RightShoulder = 128,
        LeftStick = 256,
        RightStick = 512
    }

    public struct GamePadButtons
    {
        private Buttons buttons;

        public GamePadButtons(Buttons buttons)
        {
            this.buttons = buttons;
        }

        public ButtonState A { get { return State(Buttons.A); } }
        public ButtonState B { get { return State(Buttons.B); } }
        public ButtonState X { get { return State(Buttons.X); } }
        public ButtonState Y { get { return State(Buttons.Y); } }
        public ButtonState Back { get { return State(Buttons.Back); } }
        public ButtonState Start { get { return State(Buttons.Start); } }
        public ButtonState LeftShoulder { get { return State(Buttons.LeftShoulder); } }
        public ButtonState RightShoulder { get { return State(Buttons.RightShoulder); } }
        public ButtonState LeftStick { get { return State(Buttons.LeftStick); } }
        public ButtonState RightStick { get { return State(Buttons.RightStick); } }

        private ButtonState State(Buttons button)
        {
            return (buttons & button) != 0 ? ButtonState.Pressed : ButtonState.Released;
        }
    }

    public struct GamePadDPad
    {
        private ButtonState up, down, left, right;

        public GamePadDPad(ButtonState upValue, ButtonState downValue, ButtonState leftValue, ButtonState rightValue)
        {
            up = upValue;
            down = downValue;
            left = leftValue;
            right = rightValue;
        }

        public ButtonState Up { get { return up; } }
        public ButtonState Down { get { return down; } }
        public ButtonState Left { get { return left; } }
        public ButtonState Right { get { return right; } }
    }

    public struct GamePadThumbSticks
    {
        private Vector2 left, right;

        public GamePadThumbSticks(Vector2 leftThumbstick, Vector2 rightThumbstick)
        {
            left = leftThumbstick;
            right = rightThumbstick;
        }

        public Vector2 Left { get { return left; } }
        public Vector2 Right { get { return right; } }
    }

    public struct GamePadTriggers
    {
        private float left, right;

        public GamePadTriggers(float leftTrigger, float rightTrigger)
        {
            left = leftTrigger;
            right = rightTrigger;
        }

        public float Left { get { return left; } }
        public float Right { get { return right; } }
    }

    /// <summary>
    /// A pad's state; the default one is a pad that is not connected.
    /// </summary>
    public struct GamePadState
    {
        private bool isConnected;
        private GamePadThumbSticks thumbSticks;
        private GamePadTriggers triggers;
        private GamePadButtons buttons;
        private GamePadDPad dPad;

        /// <summary>
        /// A connected pad in that state.
        /// </summary>
        public GamePadState(GamePadThumbSticks thumbSticks, GamePadTriggers triggers, GamePadButtons buttons, GamePadDPad dPad)
        {
            isConnected = true;
            this.thumbSticks = thumbSticks;
            this.triggers = triggers;
            this.buttons = buttons;
            this.dPad = dPad;
        }

        public bool IsConnected { get { return isConnected; } }
        public GamePadThumbSticks ThumbSticks { get { return thumbSticks; } }
        public GamePadTriggers Triggers { get { return triggers; } }
        public GamePadButtons Buttons { get { return buttons; } }
        public GamePadDPad DPad { get { return dPad; } }
    }

    public static class GamePad
    {
        private static GamePadState[] states = new GamePadState[4];

        /// <summary>
        /// No pad is plugged in here: a player's pad is not connected unless SetState gave it a state.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return states[(int)playerIndex];
        }

        public static void SetState(PlayerIndex playerIndex, GamePadState state)
        {
            states[(int)playerIndex] = state;
        }

        /// <summary>
        /// No pad has motors here; true when the pad is connected.
        /// </summary>
        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            return states[(int)playerIndex].IsConnected;
        }
    }
}
