using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System;

namespace Shadow_Thief
{
    class LogoScreen : MenuScreen
    {

        #region Fields

        //Image to display.
        Texture2D logo;

        ContentManager content;

        string picturePath;

        bool started;

        int rawKillTime;

        //Amount of time to hang around.
        int hangTime = 5;

        TimeSpan startTime;

        TimeSpan timeLeft;

        TimeSpan killTime;

        GameTime gameTime;

        double ratio;

        /// <summary>
        /// This is 0.01 s, so the fade is practically instant.
        /// </summary>
        double transTime = 10f * .001f;

        #endregion

        #region Initialization

        public LogoScreen(string picturePath)
            : base("Shadow Thief")
        {
            // TimeSpan takes whole seconds, so the product is truncated. For example, 5 * 0.5 =
            // 2.5 gives 2 s.
            rawKillTime = (int)(hangTime * ratio);
            killTime = new TimeSpan(0, 0, rawKillTime);
            TransitionOnTime = TimeSpan.FromSeconds(transTime);
            TransitionOffTime = TimeSpan.FromSeconds(transTime);

            // The screen exits on its own after hangTime seconds, counted from when its timer
            // starts.
            timeLeft = new TimeSpan(0, 0, hangTime);

            this.picturePath = picturePath;

            // Add a menu entry
            MenuEntry pushStartMenu = new MenuEntry("Push Start");

            // hook up menu event handlers
            pushStartMenu.Selected += PushStartSelected;
       

            // add entries to the menu
            MenuEntries.Add(pushStartMenu);


        }


        #endregion
        

        #region Handle Input
        public override void Activate(bool instancePreserved)
        {
            if (!instancePreserved)
            {
                if (content == null)
                {
                    // A separate content manager is created once and reused if the screen is
                    // activated again.
                    content = new ContentManager(ScreenManager.Game.Services, "Content");
                }

                logo = content.Load<Texture2D>(picturePath);
            }
        }

        /// <summary>
        /// Releases the logo this screen's own content manager loaded.
        /// </summary>
        public override void Unload()
        {
            content.Unload();
        }



        #endregion

        #region Update and Draw

        /// <summary>
        /// This is called when the logo screen is updated.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Always call the base Update so we can deal with 
            // the menu animations
            base.Update(gameTime, otherScreenHasFocus,
                                  coveredByOtherScreen);

            // The time is kept because PushStartSelected gets no GameTime of its own.
            this.gameTime = gameTime;

            // Set up the logo.
            if (!ScreenManager.ResetLogoTimer && !started)
            {
                ScreenManager.ResetLogoTimer = true;
                started = true;
                startTime = gameTime.TotalGameTime;
            }

            // Checking IsExiting makes the timeout call ExitScreen only once while the screen
            // transitions off.
            if (started && !IsExiting)
            {
                // If enough time has passed, kill the screen.
                if ((gameTime.TotalGameTime - startTime) >= timeLeft)
                {
                    // Let the next logo fall timer start if we are continuing on.
                    ScreenManager.ResetLogoTimer = false;
                    

                    // Now exit the screen.
                    ExitScreen();
                }
            }


        }

        /// <summary>
        /// Event handler for when the Push Start menu entry is selected.
        /// </summary>
        private void PushStartSelected(object sender, PlayerIndexEventArgs e)
        {
            // Push Start is ignored until killTime has passed since the timer started.
            if ((gameTime.TotalGameTime - startTime) >= killTime)
            {
                // Let the next logo fall timer start if we are continuing on.
                ScreenManager.ResetLogoTimer = false;

                // Now exit the screen.
                ExitScreen();
            }
        }

        /// <summary>
        /// Draw the logo.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {


            // Grab Screen Boundaries.
            SpriteBatch sb = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;


            Rectangle boundaries = new Rectangle(0, 0, viewport.Width, viewport.Height);


            // Draw Title
            sb.Begin();
            // The RGB channels are scaled with alpha left at 1, so the logo fades to and from
            // black rather than becoming transparent.
            sb.Draw(logo, boundaries,
                new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha));
            sb.End();

           
        }


        #endregion



    }
}
