/*
 * Tracks gamepad state across frames so callers can tell a fresh press, a held button and a
 * release apart. Each Update shifts the current state into the last state and polls again, in two
 * ways: once for the single selected player index, which the stick, trigger and IsNewPress-style
 * members read, and once for all four pads into arrays, which IsNewButtonPress and IsButtonPressed
 * read. The velocities and press tests compare the two latest polls, so they are only meaningful
 * when Update runs once per frame. Stick Y values are negated so that pushing up gives a negative
 * Y.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Shadow_Thief
{
    public class InputHelper
    {
        /// <summary>
        /// Sizes the three arrays and bounds the polling loop; PlayerIndex values cast to int (0 to
        /// 3) index them directly.
        /// </summary>
        public const int MaxInputs = 4;
        //--Cached data Variables
        private GamePadState _lastGamepadState;   // the gamepad state in the previous frame
        private GamePadState _currentGamepadState; // the gamepad state in the current frame
        public readonly GamePadState[] CurrentGamePadStates;
        public readonly GamePadState[] LastGamePadStates;
        /// <summary>
        /// A slot turns true the first time its pad reports connected, and nothing in this class
        /// sets it back to false.
        /// </summary>
        public readonly bool[] GamePadWasConnected;

        private PlayerIndex _index;
        
        /// <summary>
        /// Stays false until the first Update, so setting Index before then only stores the value
        /// without polling.
        /// </summary>
        private bool refreshData;

        public InputHelper()
        {
            CurrentGamePadStates = new GamePadState[MaxInputs];
            LastGamePadStates = new GamePadState[MaxInputs];
            GamePadWasConnected = new bool[MaxInputs];
        }
        public void setIndex(PlayerIndex index)
        {
            _index = index;
        }
        
        //This should be called at the END of all the game logic in the Update Method
        public void Update()
        {
            if (!refreshData)
            {
                refreshData = true;
            }
            // The shift must come before the poll; a second Update in the same frame would copy
            // the just-read state into the last state, and new presses and velocities would then
            // read as none.
            _lastGamepadState = _currentGamepadState;
            _currentGamepadState = GamePad.GetState(_index);

            for (int i = (int)PlayerIndex.One; i < MaxInputs; i++)
            {
                LastGamePadStates[i] = CurrentGamePadStates[i];
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);


                //See if any controllers have been connected
                if (CurrentGamePadStates[i].IsConnected && GamePadWasConnected[i] == false)
                {
                    GamePadWasConnected[i] = true;
                }
            }

        }

        
        //-Gamepad Properties
        public GamePadState LastGamepadState
        {
            get { return _lastGamepadState; }
        }
        public GamePadState CurrentGamepadState
        {
            get { return _currentGamepadState; }
        }

        //-Player Index
        public PlayerIndex Index
        {
            get { return _index; }
            set
            {
                _index = value;
                // Polling here makes the old player's state the last state for the new index, so a
                // button already held on the new pad counts as a new press on the next check.
                if(refreshData)Update();
            }
        }

        //------------------------ INPUT PROPERTIES ------------------------
        //These use the player index assigned to them

        //-Gamepad Properties
        public Vector2 LeftStickPosition
        {
            get
            {
                // XNA reports stick up as positive Y; negating it gives screen-style Y, e.g. a
                // stick pushed fully up (0, 1) is returned as (0, -1).
                return new Vector2(_currentGamepadState.ThumbSticks.Left.X,
                    -_currentGamepadState.ThumbSticks.Left.Y);
            }
        }
        public Vector2 RightStickPosition
        {
            get
            {
                return new Vector2(
                    _currentGamepadState.ThumbSticks.Right.X,
                    -_currentGamepadState.ThumbSticks.Right.Y);
            }
        }

        public Vector2 LeftStickVelocity
        {
            get
            {
                // Change since the previous Update, e.g. Left.Y going from 0.2 to 0.5 gives 0.3,
                // returned as -0.3 after the same Y flip as the position.
                Vector2 stickVelocity = _currentGamepadState.ThumbSticks.Left -
                    _lastGamepadState.ThumbSticks.Left;

                return new Vector2(stickVelocity.X, -stickVelocity.Y);
            }
        }
        public Vector2 RightStickVelocity
        {
            get
            {
                Vector2 stickVelocity = _currentGamepadState.ThumbSticks.Right - 
                    _lastGamepadState.ThumbSticks.Right;

                return new Vector2(stickVelocity.X, -stickVelocity.Y);
            }
        }

        public float LeftTriggerPosition
        {
            get
            {
                return _currentGamepadState.Triggers.Left;
            }
        }
        public float RightTriggerPosition
        {
            get
            {
                return _currentGamepadState.Triggers.Right;
            }
        }
        public float LeftTriggerVelocity
        {
            get
            {
                // Ranges from -1 to 1; positive while the trigger is being squeezed further,
                // negative while it is let go.
                return _currentGamepadState.Triggers.Left - _lastGamepadState.Triggers.Left;
            }
        }
        public float RightTriggerVelocity
        {
            get
            {
                return _currentGamepadState.Triggers.Right - _lastGamepadState.Triggers.Right;
            }
        }
        
        public bool ExitRequested
        {
            get
            {
                // Uses the held test, so both buttons must be down in the last and the current
                // poll; the frame on which they first go down together does not count.
                return  IsCurPress(Buttons.Start) &&
                        IsCurPress(Buttons.Back);
            }
        }
       
        //Button stuff for gamepad
        public bool IsNewPress(Buttons button) 
        {
            // True only on the poll where the button goes from up to down.
            return (_lastGamepadState.IsButtonUp(button) &&
                _currentGamepadState.IsButtonDown(button));
        }
        public bool IsCurPress(Buttons button) 
        {
            // True while the button is down in both polls, so not on the first frame of a press.
            return (_lastGamepadState.IsButtonDown(button) &&
                _currentGamepadState.IsButtonDown(button));
        }
        public bool IsOldPress(Buttons button) 
        {
            // True only on the poll where the button is released.
            return (_lastGamepadState.IsButtonDown(button) &&
                _currentGamepadState.IsButtonUp(button));
        }
        public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // With no player given, players One to Four are tried in order and the first match
            // wins; if none match, playerIndex holds Four because the last call assigned it.
            if (controllingPlayer.HasValue)
            {
                // Read input from the specified player.
                playerIndex = controllingPlayer.Value;

                int i = (int)playerIndex;

                // Reads the per-player arrays filled by Update's loop, not the single-index
                // states.
                return (CurrentGamePadStates[i].IsButtonDown(button) && LastGamePadStates[i].IsButtonUp(button));
            }
            else
            {
                // Accept input from any player.
                return (IsNewButtonPress(button, PlayerIndex.One, out playerIndex) ||
                        IsNewButtonPress(button, PlayerIndex.Two, out playerIndex) ||
                        IsNewButtonPress(button, PlayerIndex.Three, out playerIndex) ||
                        IsNewButtonPress(button, PlayerIndex.Four, out playerIndex));
            }
        }

        public bool IsButtonPressed(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            if (controllingPlayer.HasValue)
            {
                // Read input from the specified player.
                playerIndex = controllingPlayer.Value;

                int i = (int)playerIndex;

                // Checks only the current poll, so it stays true on every frame the button is
                // held.
                return CurrentGamePadStates[i].IsButtonDown(button);
            }
            else
            {
                // Accept input from any player.
                return (IsButtonPressed(button, PlayerIndex.One, out playerIndex) ||
                        IsButtonPressed(button, PlayerIndex.Two, out playerIndex) ||
                        IsButtonPressed(button, PlayerIndex.Three, out playerIndex) ||
                        IsButtonPressed(button, PlayerIndex.Four, out playerIndex));
            }
        }
    }
}
