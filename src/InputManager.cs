using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Physics.Test
{
    /// <summary>
    /// Polls keyboard, mouse and four gamepads once per frame and exposes static queries over the
    /// latest and previous snapshots. All state is static, so every instance shares it and the
    /// queries are only meaningful after Initialize and at least one Update have run.
    /// </summary>
    public class InputManager : GameComponent
    {
        #region Fields

        /// <summary>
        /// Snapshot read in the most recent Update; its pressed keys become the previous-frame list
        /// at the start of the next Update.
        /// </summary>
        static KeyboardState CurrentKeyState;
        /// <summary>
        /// Keys held in the previous frame, used by WasKeyDown for press-once checks. Cleared and
        /// refilled each Update, never appended across frames.
        /// </summary>
        static List<Keys> KeysPressedLastFrame = new List<Keys>();

        /// <summary>
        /// Both mouse snapshots start equal in Initialize, so relative movement and press-once
        /// checks read zero or false until the first Update.
        /// </summary>
        static MouseState CurrentMouseState, LastMouseState;

        /// <summary>
        /// One slot per PlayerIndex, indexed by its integer value 0 to 3; any other index throws
        /// IndexOutOfRangeException.
        /// </summary>
        static GamePadState[] CurrentGamePadState = new GamePadState[4];
        /// <summary>
        /// Rotated from CurrentGamePadState before each new poll, so it always lags exactly one
        /// Update behind.
        /// </summary>
        static GamePadState[] LastGamePadState = new GamePadState[4];

        #endregion

        #region Init

        /// <summary>
        /// Left empty; the constructor calls it but no state is set up here.
        /// </summary>
        private void InitializeComponent()
        {
        }

        public InputManager(Game game)
            : base(game)
        {
            // Call our special helper method which all good Components like to use
            InitializeComponent();
        }

        /// <summary>
        /// Seeds every snapshot so queries made before the first Update read real device state
        /// instead of default structs.
        /// </summary>
        public override void Initialize()
        {
            // Only the current keyboard state is seeded; the previous-frame key list stays empty
            // until the first Update.
            CurrentKeyState = Keyboard.GetState();

            // Keep track of which Window our mouse stuff is relative to.
            // This will break if your windows change.
            Mouse.WindowHandle = Game.Window.Handle;
            // Last and current are made equal so the first relative mouse values are zero rather
            // than a jump from the origin.
            CurrentMouseState = LastMouseState = Mouse.GetState();

            // Get the state of the controllers for the first time
            LastGamePadState[0] = CurrentGamePadState[0] = GamePad.GetState(PlayerIndex.One);
            // Last equals current here as well, so ControllerConnectedThisFrame reports false for
            // pads already plugged in at startup.
            LastGamePadState[1] = CurrentGamePadState[1] = GamePad.GetState(PlayerIndex.Two);
            LastGamePadState[2] = CurrentGamePadState[2] = GamePad.GetState(PlayerIndex.Three);
            LastGamePadState[3] = CurrentGamePadState[3] = GamePad.GetState(PlayerIndex.Four);
        }

        #endregion

        #region Updating

        /// <summary>
        /// Order matters: each "last" value must be copied from the old current state before the
        /// new poll overwrites it, otherwise every press-once query would compare a frame with
        /// itself.
        /// </summary>
        public override void Update(GameTime gametime)
        {
            // Capture the keys of the snapshot about to be replaced. Reading Keyboard.GetState
            // first would lose the previous frame.
            KeysPressedLastFrame.Clear();
            foreach (Keys k in CurrentKeyState.GetPressedKeys()) KeysPressedLastFrame.Add(k);
            // Get the new keyboard input state
            CurrentKeyState = Keyboard.GetState();

            // Get the new mouse input state
            LastMouseState = CurrentMouseState;
            CurrentMouseState = Mouse.GetState();


            // Get the new controller input states
            LastGamePadState[0] = CurrentGamePadState[0];
            LastGamePadState[1] = CurrentGamePadState[1];
            LastGamePadState[2] = CurrentGamePadState[2];
            LastGamePadState[3] = CurrentGamePadState[3];

            CurrentGamePadState[0] = GamePad.GetState(PlayerIndex.One);
            CurrentGamePadState[1] = GamePad.GetState(PlayerIndex.Two);
            CurrentGamePadState[2] = GamePad.GetState(PlayerIndex.Three);
            CurrentGamePadState[3] = GamePad.GetState(PlayerIndex.Four);
        }
        #endregion

        #region Check Input

        #region Keyboard Input

        /// <summary>
        /// Check to see if a key is pressed, allows for returning if a key is being held down
        /// </summary>
        /// <param name="CheckKey">The key to check for.</param>
        /// <param name="Repeat">True to allow a held key to return true multiple times.</param>
        /// <returns></returns>
        public static bool IsKeyDown(Keys CheckKey, bool Repeat)
        {
            // With Repeat false a held key returns true only on the first frame it is down. For
            // example, down in frames 5 to 8 gives true in frame 5 and false in 6 to 8.
            bool p = CurrentKeyState.IsKeyDown(CheckKey);
            if (p && !Repeat)
                return !WasKeyDown(CheckKey);

            // Either the key is up, or Repeat is true so a held key keeps reporting true.
            return p;
        }
        /// <summary>
        /// Check to see if a key is pressed, allows for returning if a key is being held down
        /// </summary>
        /// <param name="CheckKey">The key to check for.</param>
        /// <returns></returns>
        public static bool IsKeyDown(Keys CheckKey)
        {
            // The default repeats, so a held key returns true every frame.
            return IsKeyDown(CheckKey, true);
        }

        /// <summary>
        /// Returns true if a key was down last frame.
        /// </summary>
        /// <param name="CheckKey"></param>
        /// <returns></returns>
        public static bool WasKeyDown(Keys CheckKey)
        {
            // Linear scan; the list holds only the keys held last frame, so it stays short.
            foreach (Keys k in KeysPressedLastFrame)
            {
                if (CheckKey == k)
                    return true;
            }
            return false;
        }
        #endregion

        #region Mouse Input

        #region Button input
        /// <summary>
        /// Check to see if the mouse left button is down
        /// </summary>
        /// <param name="Repeat">Determines if it can return true multiple frames</param>
        /// <returns></returns>
        public static bool MouseLeftBtnDown(bool Repeat)
        {
            // Mouse buttons use the same press-once rule as keys, comparing against LastMouseState
            // rather than a key list.
            bool p = CurrentMouseState.LeftButton == ButtonState.Pressed;
            if (p && !Repeat)
                return !WasMouseLeftBtnDown();

            return p;
        }
        /// <summary>
        /// Check to see if the mouse left button is down
        /// </summary>
        /// <returns></returns>
        public static bool MouseLeftBtnDown()
        {
            return MouseLeftBtnDown(true);
        }

        /// <summary>
        /// Returns true if the mouse left button was down last frame.
        /// </summary>
        /// <returns></returns>
        public static bool WasMouseLeftBtnDown()
        {
            // Before the first Update this mirrors the current state, so a button held at startup
            // never reports a fresh press.
            return LastMouseState.LeftButton == ButtonState.Pressed;
        }

        /// <summary>
        /// Check to see if the mouse right button is down
        /// </summary>
        /// <param name="Repeat">Determines if it can return true multiple frames</param>
        /// <returns></returns>
        public static bool MouseRightBtnDown(bool Repeat)
        {
            bool p = CurrentMouseState.RightButton == ButtonState.Pressed;
            if (p && !Repeat)
                return !WasMouseRightBtnDown();

            return p;
        }
        /// <summary>
        /// Check to see if the mouse right button is down
        /// </summary>
        /// <returns></returns>
        public static bool MouseRightBtnDown()
        {
            return MouseRightBtnDown(true);
        }

        /// <summary>
        /// Returns true if the mouse right button was down last frame.
        /// </summary>
        /// <returns></returns>
        public static bool WasMouseRightBtnDown()
        {
            return LastMouseState.RightButton == ButtonState.Pressed;
        }

        /// <summary>
        /// Check to see if the mouse middle button is down
        /// </summary>
        /// <param name="Repeat">Determines if it can return true multiple frames</param>
        /// <returns></returns>
        public static bool MouseMiddleBtnDown(bool Repeat)
        {
            bool p = CurrentMouseState.MiddleButton == ButtonState.Pressed;
            if (p && !Repeat)
                return !WasMouseMiddleBtnDown();

            return p;
        }
        /// <summary>
        /// Check to see if the mouse middle button is down
        /// </summary>
        /// <returns></returns>
        public static bool MouseMiddleBtnDown()
        {
            return MouseMiddleBtnDown(true);
        }

        /// <summary>
        /// Returns true if the mouse middle button was down last frame
        /// </summary>
        /// <returns></returns>
        public static bool WasMouseMiddleBtnDown()
        {
            return LastMouseState.MiddleButton == ButtonState.Pressed;
        }

        /// <summary>
        /// Check to see if the mouse XButton1 button is down
        /// </summary>
        /// <param name="Repeat">Determines if it can return true multiple frames</param>
        /// <returns></returns>
        public static bool MouseXButton1BtnDown(bool Repeat)
        {
            // XButton1 and XButton2 have no no-argument overload, so callers must always pick the
            // repeat mode.
            bool p = CurrentMouseState.XButton1 == ButtonState.Pressed;
            if (p && !Repeat)
                return !WasMouseXButton1BtnDown();

            return p;
        }

        /// <summary>
        /// Returns true if the mouse XButton1 was down last frame
        /// </summary>
        /// <returns></returns>
        public static bool WasMouseXButton1BtnDown()
        {
            return LastMouseState.XButton1 == ButtonState.Pressed;
        }

        /// <summary>
        /// Check to see if the mouse XButton2 button is down
        /// </summary>
        /// <param name="Repeat">Determines if it can return true multiple frames</param>
        /// <returns></returns>
        public static bool MouseXButton2BtnDown(bool Repeat)
        {
            bool p = CurrentMouseState.XButton2 == ButtonState.Pressed;
            if (p && !Repeat)
                return !WasMouseXButton2BtnDown();

            return p;
        }

        /// <summary>
        /// Returns true if the mouse XButton2 was down last frame
        /// </summary>
        /// <returns></returns>
        public static bool WasMouseXButton2BtnDown()
        {
            return LastMouseState.XButton2 == ButtonState.Pressed;
        }        
        #endregion

        #region Mouse Position
        /// <summary>
        /// Retuns the current mouse position.
        /// </summary>
        /// <returns></returns>
        public static Vector2 MousePosition()
        {
            Vector2 p;
            p.X = CurrentMouseState.X;
            p.Y = CurrentMouseState.Y;
            return p;
        }

        /// <summary>
        /// Returns the mouse movment.
        /// </summary>
        /// <returns></returns>
        public static Vector2 MouseRelativePosition()
        {
            Vector2 p;
            // Movement since the previous Update in window pixels. For example, X at 300 last
            // frame and 312 now gives +12.
            p.X = CurrentMouseState.X - LastMouseState.X;
            p.Y = CurrentMouseState.Y - LastMouseState.Y;
            return p;
        }

        /// <summary>
        /// Returns the current X mouse position.
        /// </summary>
        /// <returns></returns>
        public static int MouseXPosition()
        {
            return CurrentMouseState.X;
        }

        /// <summary>
        /// Returns the current Y mouse position.
        /// </summary>
        /// <returns></returns>
        public static int MouseYPosition()
        {
            return CurrentMouseState.Y;
        }

        /// <summary>
        /// Returns the mouse scroll wheel value.
        /// </summary>
        /// <returns></returns>
        public static int MouseScrollPosition()
        {
            return CurrentMouseState.ScrollWheelValue;
        }

        /// <summary>
        /// Returns how far the mouse moved in the X direction since last frame.
        /// </summary>
        /// <returns></returns>
        public static int MouseRelativeXPosition()
        {
            return CurrentMouseState.X - LastMouseState.X;
        }

        /// <summary>
        /// Returns how far the mouse moved in the Y direction since last frame.
        /// </summary>
        /// <returns></returns>
        public static int MouseRelativeYPosition()
        {
            return CurrentMouseState.Y - LastMouseState.Y;
        }

        /// <summary>
        /// Returns how far the scroll wheel moved since last frame.
        /// </summary>
        /// <returns></returns>
        public static int MouseRelativeScrollPosition()
        {
            // Accumulated wheel difference between two Updates; the sign gives the scroll
            // direction and its size depends on the driver's step per notch.
            return CurrentMouseState.ScrollWheelValue - LastMouseState.ScrollWheelValue;
        }

        /// <summary>
        /// Returns the X position of the mouse last frame
        /// </summary>
        /// <returns></returns>
        public static int MouseLastXPosition()
        {
            return LastMouseState.X;
        }

        /// <summary>
        /// Returns the Y position of the mouse last frame
        /// </summary>
        /// <returns></returns>
        public static int MouseLastYPosition()
        {
            return LastMouseState.Y;
        }

        /// <summary>
        /// Returns the scoll wheel value of the mouse last frame
        /// </summary>
        /// <returns></returns>
        public static int MouseLastScrollPosition()
        {
            return LastMouseState.ScrollWheelValue;
        }
        #endregion

        #endregion

        #region Controller Input

        #region Connected

        /// <summary>
        /// Determains if a controller is connected or not.
        /// </summary>
        /// <param name="CurIndex"></param>
        /// <returns></returns>
        public static bool ControllerConnected(PlayerIndex CurIndex)
        {
            // A disconnected pad still has a snapshot, so the button and axis queries return
            // unpressed or neutral values rather than failing.
            return CurrentGamePadState[(int)CurIndex].IsConnected;
        }

        /// <summary>
        /// Determains if a controller became connected this frame.
        /// </summary>
        /// <param name="CurIndex"></param>
        /// <returns></returns>
        public static bool ControllerConnectedThisFrame(PlayerIndex CurIndex)
        {
            // True only on the single Update where the pad went from disconnected to connected.
            return CurrentGamePadState[(int)CurIndex].IsConnected && !LastGamePadState[(int)CurIndex].IsConnected;
        }

        #endregion

        #region Buttons

        #region A

        /// <summary>
        /// Check to see if the controller A button is down
        /// </summary>
        /// <remarks>
        /// The A button is the bottom button of the major buttons.
        /// </remarks>
        /// <param name="Repeat">Determines if it can return true multiple frames</param>
        /// <returns></returns>
        public static bool ControllerABtnDown(PlayerIndex CurIndex, bool Repeat)
        {
            // Same press-once pattern as the keyboard, using that player's previous pad snapshot.
            bool p = CurrentGamePadState[(int)CurIndex].Buttons.A == ButtonState.Pressed;
            if (p && !Repeat)
                return !WasControllerABtnDown(CurIndex);

            return p;
        }
        /// <summary>
        /// Check to see if the controller A button is down
        /// </summary>
        /// <remarks>
        /// The A button is the bottom button of the major buttons.
        /// </remarks>
        /// <returns></returns>
        public static bool ControllerABtnDown(PlayerIndex CurIndex)
        {
            return ControllerABtnDown(CurIndex, true);
        }

        /// <summary>
        /// Returns true if the controller A button was down last frame
        /// </summary>
        /// <returns></returns>
        public static bool WasControllerABtnDown(PlayerIndex CurIndex)
        {
            return LastGamePadState[(int)CurIndex].Buttons.A == ButtonState.Pressed;
        }

        #endregion

        #region B


        /// <summary>
        /// Check to see if the controller B button is down
        /// </summary>
        /// <remarks>
        /// The B button is the right button of the major buttons.
        /// </remarks>
        /// <param name="Repeat">Determines if it can return true multiple frames</param>
        /// <returns></returns>
        public static bool ControllerBBtnDown(PlayerIndex CurIndex, bool Repeat)
        {
            bool p = CurrentGamePadState[(int)CurIndex].Buttons.B == ButtonState.Pressed;
            if (p && !Repeat)
                return !WasControllerBBtnDown(CurIndex);

            return p;
        }
        /// <summary>
        /// Check to see if the controller B button is down
        /// </summary>
        /// <remarks>
        /// The B button is the right button of the major buttons.
        /// </remarks>
        /// <returns></returns>
        public static bool ControllerBBtnDown(PlayerIndex CurIndex)
        {
            return ControllerBBtnDown(CurIndex, true);
        }

        /// <summary>
        /// Returns true if the controller B button was down last frame
        /// </summary>
        /// <returns></returns>
        public static bool WasControllerBBtnDown(PlayerIndex CurIndex)
        {
            return LastGamePadState[(int)CurIndex].Buttons.B == ButtonState.Pressed;
        }

        #endregion

        #region X


        /// <summary>
        /// Check to see if the controller X button is down
        /// </summary>
        /// <remarks>
        /// The X button is the left button of the major buttons.
        /// </remarks>
        /// <param name="Repeat">Determines if it can return true multiple frames</param>
        /// <returns></returns>
        public static bool ControllerXBtnDown(PlayerIndex CurIndex, bool Repeat)
        {
            bool p = CurrentGamePadState[(int)CurIndex].Buttons.X == ButtonState.Pressed;
            if (p && !Repeat)
                return !WasControllerXBtnDown(CurIndex);

            return p;
        }
        /// <summary>
        /// Check to see if the controller X button is down
        /// </summary>
        /// <remarks>
        /// The X button is the left button of the major buttons.
        /// </remarks>
        /// <returns></returns>
        public static bool ControllerXBtnDown(PlayerIndex CurIndex)
        {
            return ControllerXBtnDown(CurIndex, true);
        }

        /// <summary>
        /// Returns true if the controller X button was down last frame
        /// </summary>
        /// <returns></returns>
        public static bool WasControllerXBtnDown(PlayerIndex CurIndex)
        {
            return LastGamePadState[(int)CurIndex].Buttons.X == ButtonState.Pressed;
        }

        #endregion

        #region Y

        /// <summary>
        /// Check to see if the controller Y button is down
        /// </summary>
        /// <remarks>
        /// The Y button is the top button of the major buttons.
        /// </remarks>
        /// <param name="Repeat">Determines if it can return true multiple frames</param>
        /// <returns></returns>
        public static bool ControllerYBtnDown(PlayerIndex CurIndex, bool Repeat)
        {
            bool p = CurrentGamePadState[(int)CurIndex].Buttons.Y == ButtonState.Pressed;
            if (p && !Repeat)
                return !WasControllerYBtnDown(CurIndex);

            return p;
        }
        /// <summary>
        /// Check to see if the controller Y button is down
        /// </summary>
        /// <remarks>
        /// The Y button is the top button of the major buttons.
        /// </remarks>
        /// <returns></returns>
        public static bool ControllerYBtnDown(PlayerIndex CurIndex)
        {
            return ControllerYBtnDown(CurIndex, true);
        }

        /// <summary>
        /// Returns true if the controller Y button was down last frame
        /// </summary>
        /// <returns></returns>
        public static bool WasControllerYBtnDown(PlayerIndex CurIndex)
        {
            return LastGamePadState[(int)CurIndex].Buttons.Y == ButtonState.Pressed;
        }

        #endregion

        #region Back


        /// <summary>
        /// Check to see if the controller Back button is down
        /// </summary>
        /// <remarks>
        /// The Back button is a button that is on the side of the controller.
        /// </remarks>
        /// <param name="Repeat">Determines if it can return true multiple frames</param>
        /// <returns></returns>
        public static bool ControllerBackBtnDown(PlayerIndex CurIndex, bool Repeat)
        {
            bool p = CurrentGamePadState[(int)CurIndex].Buttons.Back == ButtonState.Pressed;
            if (p && !Repeat)
                return !WasControllerBackBtnDown(CurIndex);

            return p;
        }
        /// <summary>
        /// Check to see if the controller Back button is down
        /// </summary>
        /// <remarks>
        /// The Back button is a button that is on the side of the controller.
        /// </remarks>
        /// <returns></returns>
        public static bool ControllerBackBtnDown(PlayerIndex CurIndex)
        {
            return ControllerBackBtnDown(CurIndex, true);
        }

        /// <summary>
        /// Returns true if the controller back button was down last frame
        /// </summary>
        /// <returns></returns>
        public static bool WasControllerBackBtnDown(PlayerIndex CurIndex)
        {
            return LastGamePadState[(int)CurIndex].Buttons.Back == ButtonState.Pressed;
        }

        #endregion
        
        #region Start


        /// <summary>
        /// Check to see if the controller Start button is down
        /// </summary>
        /// <remarks>
        /// The Start button is a raised button in the middle of the controller
        /// </remarks>
        /// <param name="Repeat">Determines if it can return true multiple frames</param>
        /// <returns></returns>
        public static bool ControllerStartBtnDown(PlayerIndex CurIndex, bool Repeat)
        {
            bool p = CurrentGamePadState[(int)CurIndex].Buttons.Start == ButtonState.Pressed;
            if (p && !Repeat)
                return !WasControllerStartBtnDown(CurIndex);

            return p;
        }
        /// <summary>
        /// Check to see if the controller Start button is down
        /// </summary>
        /// <remarks>
        /// The Start button is a raised button in the middle of the controller
        /// </remarks>
        /// <returns></returns>
        public static bool ControllerStartBtnDown(PlayerIndex CurIndex)
        {
            return ControllerStartBtnDown(CurIndex, true);
        }

        /// <summary>
        /// Returns true if the controller Start button was down last frame
        /// </summary>
        /// <returns></returns>
        public static bool WasControllerStartBtnDown(PlayerIndex CurIndex)
        {
            return LastGamePadState[(int)CurIndex].Buttons.Start == ButtonState.Pressed;
        }

        #endregion


        #region Left Shoulder

        /// <summary>
        /// Check to see if the controller Left Shoulder button is down
        /// </summary>
        /// <remarks>
        /// The Left Shoulder button is the left shoulder button on the top of the controller
        /// </remarks>
        /// <param name="Repeat">Determines if it can return true multiple frames</param>
        /// <returns></returns>
        public static bool ControllerLeftShoulderBtnDown(PlayerIndex CurIndex, bool Repeat)
        {
            bool p = CurrentGamePadState[(int)CurIndex].Buttons.LeftShoulder == ButtonState.Pressed;
            if (p && !Repeat)
                return !WasControllerLeftShoulderBtnDown(CurIndex);

            return p;
        }
        /// <summary>
        /// Check to see if the controller Left Shoulder button is down
        /// </summary>
        /// <remarks>
        /// The Left Shoulder button is the left shoulder button on the top of the controller
        /// </remarks>
        /// <returns></returns>
        public static bool ControllerLeftShoulderBtnDown(PlayerIndex CurIndex)
        {
            return ControllerLeftShoulderBtnDown(CurIndex, true);
        }

        /// <summary>
        /// Returns true if the controller Left Shoulder button was down last frame
        /// </summary>
        /// <returns></returns>
        public static bool WasControllerLeftShoulderBtnDown(PlayerIndex CurIndex)
        {
            return LastGamePadState[(int)CurIndex].Buttons.LeftShoulder == ButtonState.Pressed;
        }

        #endregion

        #region Right Shoulder

        /// <summary>
        /// Check to see if the controller Right Shoulder button is down
        /// </summary>
        /// <remarks>
        /// The Right Shoulder button is the Right shoulder button on the top of the controller
        /// </remarks>
        /// <param name="Repeat">Determines if it can return true multiple frames</param>
        /// <returns></returns>
        public static bool ControllerRightShoulderBtnDown(PlayerIndex CurIndex, bool Repeat)
        {
            bool p = CurrentGamePadState[(int)CurIndex].Buttons.RightShoulder == ButtonState.Pressed;
            if (p && !Repeat)
                return !WasControllerRightShoulderBtnDown(CurIndex);

            return p;
        }
        /// <summary>
        /// Check to see if the controller Right Shoulder button is down
        /// </summary>
        /// <remarks>
        /// The Right Shoulder button is the Right shoulder button on the top of the controller
        /// </remarks>
        /// <returns></returns>
        public static bool ControllerRightShoulderBtnDown(PlayerIndex CurIndex)
        {
            return ControllerRightShoulderBtnDown(CurIndex, true);
        }

        /// <summary>
        /// Returns true if the controller Right Shoulder button was down last frame
        /// </summary>
        /// <returns></returns>
        public static bool WasControllerRightShoulderBtnDown(PlayerIndex CurIndex)
        {
            return LastGamePadState[(int)CurIndex].Buttons.RightShoulder == ButtonState.Pressed;
        }

        #endregion


        #region Left Stick

        /// <summary>
        /// Check to see if the controller Left Stick button is down
        /// </summary>
        /// <remarks>
        /// The Left Stick button is the left stick button under the controller
        /// </remarks>
        /// <param name="Repeat">Determines if it can return true multiple frames</param>
        /// <returns></returns>
        public static bool ControllerLeftStickBtnDown(PlayerIndex CurIndex, bool Repeat)
        {
            bool p = CurrentGamePadState[(int)CurIndex].Buttons.LeftStick == ButtonState.Pressed;
            if (p && !Repeat)
                return !WasControllerLeftStickBtnDown(CurIndex);

            return p;
        }
        
        /// <summary>
        /// Check to see if the controller Left Stick button is down
        /// </summary>
        /// <remarks>
        /// The Left Stick button is the left stick button under the controller
        /// </remarks>
        /// <returns></returns>
        public static bool ControllerLeftStickBtnDown(PlayerIndex CurIndex)
        {
            return ControllerLeftStickBtnDown(CurIndex, true);
        }

        /// <summary>
        /// Returns true if the controller Left Stick button was down last frame
        /// </summary>
        /// <returns></returns>
        public static bool WasControllerLeftStickBtnDown(PlayerIndex CurIndex)
        {
            return LastGamePadState[(int)CurIndex].Buttons.LeftStick == ButtonState.Pressed;
        }
        #endregion

        #region Right Stick

        /// <summary>
        /// Check to see if the controller Right Stick button is down
        /// </summary>
        /// <remarks>
        /// The Right Stick button is the Right stick button under the controller
        /// </remarks>
        /// <param name="Repeat">Determines if it can return true multiple frames</param>
        /// <returns></returns>
        public static bool ControllerRightStickBtnDown(PlayerIndex CurIndex, bool Repeat)
        {
            bool p = CurrentGamePadState[(int)CurIndex].Buttons.RightStick == ButtonState.Pressed;
            if (p && !Repeat)
                return !WasControllerRightStickBtnDown(CurIndex);

            return p;
        }
        
        /// <summary>
        /// Check to see if the controller Right Stick button is down
        /// </summary>
        /// <remarks>
        /// The Right Stick button is the Right stick button under the controller
        /// </remarks>
        /// <returns></returns>
        public static bool ControllerRightStickBtnDown(PlayerIndex CurIndex)
        {
            return ControllerRightStickBtnDown(CurIndex, true);
        }

        /// <summary>
        /// Returns true if the controller Right Stick button was down last frame
        /// </summary>
        /// <returns></returns>
        public static bool WasControllerRightStickBtnDown(PlayerIndex CurIndex)
        {
            return LastGamePadState[(int)CurIndex].Buttons.RightStick == ButtonState.Pressed;
        }
        #endregion

        #region Directional Buttons

        #region D Left

        /// <summary>
        /// Check to see if the controller Left directional button is down
        /// </summary>
        /// <param name="Repeat">Determines if it can return true multiple frames</param>
        /// <returns></returns>
        public static bool ControllerLeftBtnDown(PlayerIndex CurIndex, bool Repeat)
        {
            // D-pad directions are read from DPad rather than Buttons but follow the same
            // press-once rule.
            bool p = CurrentGamePadState[(int)CurIndex].DPad.Left == ButtonState.Pressed;
            if (p && !Repeat)
                return !WasControllerLeftBtnDown(CurIndex);

            return p;
        }
        /// <summary>
        /// Check to see if the controller Left directional button is down
        /// </summary>
        /// <returns></returns>
        public static bool ControllerLeftBtnDown(PlayerIndex CurIndex)
        {
            return ControllerLeftBtnDown(CurIndex, true);
        }

        /// <summary>
        /// Returns true if the controller Left directional button was down last frame
        /// </summary>
        /// <returns></returns>
        public static bool WasControllerLeftBtnDown(PlayerIndex CurIndex)
        {
            return LastGamePadState[(int)CurIndex].DPad.Left == ButtonState.Pressed;
        }

        #endregion

        #region D Right


        /// <summary>
        /// Check to see if the controller Right directional button is down
        /// </summary>
        /// <param name="Repeat">Determines if it can return true multiple frames</param>
        /// <returns></returns>
        public static bool ControllerRightBtnDown(PlayerIndex CurIndex, bool Repeat)
        {
            bool p = CurrentGamePadState[(int)CurIndex].DPad.Right == ButtonState.Pressed;
            if (p && !Repeat)
                return !WasControllerRightBtnDown(CurIndex);

            return p;
        }
        /// <summary>
        /// Check to see if the controller Right directional button is down
        /// </summary>
        /// <returns></returns>
        public static bool ControllerRightBtnDown(PlayerIndex CurIndex)
        {
            return ControllerRightBtnDown(CurIndex, true);
        }

        /// <summary>
        /// Returns true if the controller Right directional button was down last frame
        /// </summary>
        /// <returns></returns>
        public static bool WasControllerRightBtnDown(PlayerIndex CurIndex)
        {
            return LastGamePadState[(int)CurIndex].DPad.Right == ButtonState.Pressed;
        }

        #endregion

        #region D Up


        /// <summary>
        /// Check to see if the controller Up directional button is down
        /// </summary>
        /// <param name="Repeat">Determines if it can return true multiple frames</param>
        /// <returns></returns>
        public static bool ControllerUpBtnDown(PlayerIndex CurIndex, bool Repeat)
        {
            bool p = CurrentGamePadState[(int)CurIndex].DPad.Up == ButtonState.Pressed;
            if (p && !Repeat)
                return !WasControllerUpBtnDown(CurIndex);

            return p;
        }
        /// <summary>
        /// Check to see if the controller Up directional button is down
        /// </summary>
        /// <returns></returns>
        public static bool ControllerUpBtnDown(PlayerIndex CurIndex)
        {
            return ControllerUpBtnDown(CurIndex, true);
        }

        /// <summary>
        /// Returns true if the controller Up directional button was down last frame
        /// </summary>
        /// <returns></returns>
        public static bool WasControllerUpBtnDown(PlayerIndex CurIndex)
        {
            return LastGamePadState[(int)CurIndex].DPad.Up == ButtonState.Pressed;
        }

        #endregion

        #region D Down


        /// <summary>
        /// Check to see if the controller Down directional button is down
        /// </summary>
        /// <param name="Repeat">Determines if it can return true multiple frames</param>
        /// <returns></returns>
        public static bool ControllerDownBtnDown(PlayerIndex CurIndex, bool Repeat)
        {
            bool p = CurrentGamePadState[(int)CurIndex].DPad.Down == ButtonState.Pressed;
            if (p && !Repeat)
                return !WasControllerDownBtnDown(CurIndex);

            return p;
        }
        /// <summary>
        /// Check to see if the controller Down directional button is down
        /// </summary>
        /// <returns></returns>
        public static bool ControllerDownBtnDown(PlayerIndex CurIndex)
        {
            return ControllerDownBtnDown(CurIndex, true);
        }

        /// <summary>
        /// Returns true if the controller Down directional button was down last frame
        /// </summary>
        /// <returns></returns>
        public static bool WasControllerDownBtnDown(PlayerIndex CurIndex)
        {
            return LastGamePadState[(int)CurIndex].DPad.Down == ButtonState.Pressed;
        }
        #endregion

        #endregion

        #endregion

        #region Axis

        #region Thumb sticks



        /// <summary>
        /// Gets the left thumb stick vector.
        /// </summary>
        /// <returns></returns>
        public static Vector2 ControllerLeftStick(PlayerIndex CurIndex)
        {
            return CurrentGamePadState[(int)CurIndex].ThumbSticks.Left;
        }

        /// <summary>
        /// Gets the right thumb stick vector.
        /// </summary>
        /// <returns></returns>
        public static Vector2 ControllerRightStick(PlayerIndex CurIndex)
        {
            return CurrentGamePadState[(int)CurIndex].ThumbSticks.Right;
        }

        /// <summary>
        /// Gets the relative left thumb stick vector.
        /// </summary>
        /// <returns></returns>
        public static Vector2 ControllerLeftStickRelative(PlayerIndex CurIndex)
        {
            // Per-frame change of the stick. For example, X going from 0.2 to 0.5 gives 0.3, and a
            // stick held still gives zero.
            return CurrentGamePadState[(int)CurIndex].ThumbSticks.Left - LastGamePadState[(int)CurIndex].ThumbSticks.Left;
        }

        /// <summary>
        /// Gets the relative right thumb stick vector.
        /// </summary>
        /// <returns></returns>
        public static Vector2 ControllerRightStickRelative(PlayerIndex CurIndex)
        {
            return CurrentGamePadState[(int)CurIndex].ThumbSticks.Right - LastGamePadState[(int)CurIndex].ThumbSticks.Right;
        }
        #endregion

        #region Triggers


        /// <summary>
        /// Returns the left trigger value.
        /// </summary>
        /// <returns></returns>
        public static float ControllerLeftTrigger(PlayerIndex CurIndex)
        {
            return CurrentGamePadState[(int)CurIndex].Triggers.Left;
        }

        /// <summary>
        /// Returns the right trigger value.
        /// </summary>
        /// <returns></returns>
        public static float ControllerRightTrigger(PlayerIndex CurIndex)
        {
            return CurrentGamePadState[(int)CurIndex].Triggers.Right;
        }

        /// <summary>
        /// Returns the relative left trigger value.
        /// </summary>
        /// <returns></returns>
        public static float ControllerLeftTriggerRelative(PlayerIndex CurIndex)
        {
            // Per-frame change of the trigger value; positive while pressing further, negative
            // while releasing.
            return CurrentGamePadState[(int)CurIndex].Triggers.Left - LastGamePadState[(int)CurIndex].Triggers.Left;
        }

        /// <summary>
        /// Returns the relative right trigger value.
        /// </summary>
        /// <returns></returns>
        public static float ControllerRightTriggerRelative(PlayerIndex CurIndex)
        {
            return CurrentGamePadState[(int)CurIndex].Triggers.Right - LastGamePadState[(int)CurIndex].Triggers.Right;
        }
        #endregion

        #endregion

        #region Vibration


        /// <summary>
        /// Sets the vibration speed.
        /// </summary>
        /// <param name="LeftMotor">Left shoulder vibration speed.</param>
        /// <param name="RightMotor">Right shoulder vibration speed.</param>
        public static void ControllerSetVibration(PlayerIndex CurIndex, float LeftMotor, float RightMotor)
        {
            // Goes straight to the device instead of the snapshots, so it takes effect immediately
            // rather than at the next Update.
            GamePad.SetVibration(CurIndex, LeftMotor, RightMotor);
        }
        #endregion

        #endregion

        #endregion
    }
}
