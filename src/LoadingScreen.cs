using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Shadow_Thief
{
    class LoadingScreen : GameScreen
    {
        #region Fields
        bool loadingIsSlow;
        bool otherScreensAreGone;
        GameScreen[] screensToLoad;

        Texture2D loadingBackground;
        String message;
        #endregion

        #region Initialization

        /// <summary>
        /// Private so screens are only created through Load, which first tells the old screens to
        /// exit.
        /// </summary>
        private LoadingScreen(ScreenManager screenManager, bool loadingIsSlow,GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;
            this.message = "Loading...";

            // our transition effect
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            // The backdrop is loaded here through the ScreenManager that is passed in, because the
            // screen's own ScreenManager is not assigned until AddScreen.
            loadingBackground = screenManager.Content.Load<Texture2D>("loadingBackground");
        }

        /// <summary>
        /// Activates the loading screen.
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow,
                                PlayerIndex? controllingPlayer,
                                params GameScreen[] screensToLoad)
        {
            // Tell all the current screens to transition off.
            foreach (GameScreen screen in screenManager.GetScreens())
            {
                String screenName = screen.GetType().Name;
                // Throwaway instances are made only to get type names; comparing by name means any
                // class with the same name is also kept.
                String bgScreenName = new BackgroundScreen().GetType().Name;
                String mainEntryName = new MainEntryScreen().GetType().Name;

                // Keeps the background screen and main entry screen visible
                if (!screenName.Equals(bgScreenName))
                    if (!screenName.Equals(mainEntryName))
                        screen.ExitScreen();
            }

            // Create and activate the loading screen.
            LoadingScreen loadingScreen = new LoadingScreen(screenManager,
                                                            loadingIsSlow, screensToLoad);
            
            // Added after the exit calls, so the loading screen waits in Draw until the exiting
            // screens have transitioned away.
            screenManager.AddScreen(loadingScreen, controllingPlayer);
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the loading screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (otherScreensAreGone)
            {
                // The loading screen removes itself before adding the new screens, so it is never
                // on the stack alongside them.
                ScreenManager.RemoveScreen(this);

                foreach (GameScreen screen in screensToLoad)
                {
                    // Null entries in screensToLoad are skipped, so callers may pass null for an
                    // optional screen.
                    if (screen != null)
                    {
                        ScreenManager.AddScreen(screen, ControllingPlayer);
                    }
                }

                // Once the load has finished, we use ResetElapsedTime to tell the game's
                // timing mechanism that we have just finished a very long frame, and that
                // it should not try to catch up.
                ScreenManager.Game.ResetElapsedTime();
            }
        }

        /// <summary>
        /// Draws the loading screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // If we are the only active screen, that means all the previous screens
            // must have finished transitioning off. We check for this in the Draw
            // method, rather than in Update, because it isn't enough just for the
            // screens to be gone: in order for the transition to look good we must
            // have actually drawn a frame without them before we perform the load.
            if ((ScreenState == ScreenState.Active) && !ScreenManager.GetScreens().Any(screen => screen.IsExiting))
            {
                // The flag is only set here and never cleared; the load then happens on the next
                // Update after a frame has been drawn without the exiting screens.
                otherScreensAreGone = true;
            }

            // The gameplay screen takes a while to load, so we display a loading
            // message while that is going on, but the menus load very quickly, and
            // it would look silly if we flashed this up for just a fraction of a
            // second while returning from the game to the menus. This parameter
            // tells us how long the loading is going to take, so we know whether
            // to bother drawing the message.
            if (loadingIsSlow)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.Font;

                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
                Vector2 textSize = font.MeasureString(message);
                // Centring example: an 800x600 viewport with 120x30 text gives a position of (340,
                // 285).
                Vector2 textPosition = (viewportSize - textSize) / 2;

                // Multiplying by TransitionAlpha fades the text in over the half-second
                // TransitionOnTime.
                Color color = Color.Yellow * TransitionAlpha;

                spriteBatch.Begin();
                spriteBatch.Draw(loadingBackground, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.White);

                spriteBatch.DrawString(font, message, textPosition, color);
                
                spriteBatch.End();
            }
        }

        #endregion
    }
}
