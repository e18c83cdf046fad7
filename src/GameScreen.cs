using System;
using Microsoft.Xna.Framework;

namespace Shadow_Thief
{
    /// <summary>
    /// One layer of the ScreenManager's stack: a menu, a popup or the game itself. It fades on
    /// when shown, fades off while a screen above covers it, and ExitScreen fades it off and then
    /// removes it.
    /// </summary>
    public abstract class GameScreen
    {
        bool otherScreenHasFocus;

        protected GameScreen()
        {
            // A new screen starts fully off and fades on.
            TransitionPosition = 1;
            ScreenState = ScreenState.TransitionOn;
        }

        /// <summary>
        /// A popup does not cover the screens beneath it, so they stay drawn.
        /// </summary>
        public bool IsPopup { get; protected set; }

        public TimeSpan TransitionOnTime { get; protected set; }

        public TimeSpan TransitionOffTime { get; protected set; }

        /// <summary>
        /// 0 when the screen is fully on, 1 when it is fully off.
        /// </summary>
        public float TransitionPosition { get; protected set; }

        public float TransitionAlpha
        {
            get { return 1f - TransitionPosition; }
        }

        public ScreenState ScreenState { get; protected set; }

        /// <summary>
        /// Set by ExitScreen; the screen is removed once it has faded off.
        /// </summary>
        public bool IsExiting { get; internal set; }

        /// <summary>
        /// True while the screen is shown and has the input.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return !otherScreenHasFocus &&
                    (ScreenState == ScreenState.TransitionOn || ScreenState == ScreenState.Active);
            }
        }

        /// <summary>
        /// The pad this screen reads, or null for any pad.
        /// </summary>
        public PlayerIndex? ControllingPlayer { get; internal set; }

        public ScreenManager ScreenManager { get; internal set; }

        /// <summary>
        /// XACT cue the manager plays while this is the top screen that names one.
        /// </summary>
        public string BackgroundMusicCue { get; protected set; }

        /// <summary>
        /// Loads the screen's content; called when the screen is added, or once the graphics
        /// device exists for screens added before it.
        /// </summary>
        public virtual void Activate(bool instancePreserved) { }

        public virtual void LoadContent() { }

        /// <summary>
        /// Called when the screen is removed.
        /// </summary>
        public virtual void Unload() { }

        /// <summary>
        /// Runs the transition: an exiting screen fades off and is removed, a covered one fades
        /// off to Hidden, and any other fades on to Active.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;

            if (IsExiting)
            {
                ScreenState = ScreenState.TransitionOff;
                if (!UpdateTransition(gameTime, TransitionOffTime, 1))
                {
                    ScreenManager.RemoveScreen(this);
                }
            }
            else if (coveredByOtherScreen)
            {
                ScreenState = UpdateTransition(gameTime, TransitionOffTime, 1)
                    ? ScreenState.TransitionOff : ScreenState.Hidden;
            }
            else
            {
                ScreenState = UpdateTransition(gameTime, TransitionOnTime, -1)
                    ? ScreenState.TransitionOn : ScreenState.Active;
            }
        }

        /// <summary>
        /// Moves TransitionPosition toward 0 (direction -1) or 1 (direction 1); returns false once
        /// it is there. A zero time makes the switch at once.
        /// </summary>
        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float delta = 1;
            if (time != TimeSpan.Zero)
            {
                delta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);
            }

            TransitionPosition = MathHelper.Clamp(TransitionPosition + delta * direction, 0, 1);

            return direction < 0 ? TransitionPosition > 0 : TransitionPosition < 1;
        }

        /// <summary>
        /// Called only for the top active screen.
        /// </summary>
        public virtual void HandleInput(GameTime gameTime, InputHelper input) { }

        public virtual void Draw(GameTime gameTime) { }

        /// <summary>
        /// Fades the screen off and removes it; with no off time it goes at once.
        /// </summary>
        public virtual void ExitScreen()
        {
            if (TransitionOffTime == TimeSpan.Zero)
            {
                ScreenManager.RemoveScreen(this);
            }
            else
            {
                IsExiting = true;
            }
        }
    }
}
