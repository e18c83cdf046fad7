using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Shadow_Thief
{
    /// <summary>
    /// The pause screen shows on top of the level (the screen below it), and pauses the gameplay. (Note that it is an actual popup)
    /// </summary>
    class PauseScreen : GameScreen
    {
        /// <summary>
        /// Text set by the constructor. With usage text it gains two extra lines naming the select
        /// and cancel keys.
        /// </summary>
        string message;


        private Texture2D controllerIMG;

        InputAction menuSelect;
        InputAction menuCancel;


 

        #region Initialization

        /// <summary>
        /// The constructor receives a message.
        /// </summary>
        /// <param name="message"></param>
        public PauseScreen(string message)
            : this(message, true)
        { }

        /// <summary>
        /// The constructor receives a message and a bool for the usage text.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="includeUsageText"></param>
        public PauseScreen(string message, bool includeUsageText)
        {
            // Usage text is appended after the caller's message, so the message always comes
            // first.
            if (includeUsageText)
            {
                this.message = message + "\nA button, Space, Enter = ok\n" +
                               "B button, Esc = cancel";
            }
            else
            {
                this.message = message;
            }

            // As a popup, the screen below keeps drawing, so the level stays visible behind the
            // fade.
            IsPopup = true;
            // Both transitions last 0.2 seconds. TransitionAlpha ramps over this window and drives
            // both the fade and the image tint in Draw.
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);


            // Select and cancel both close the screen. Each action accepts either the listed
            // gamepad buttons or the listed keys.
            menuSelect = new InputAction(new Buttons[] { Buttons.A, Buttons.Start },
                                            new Keys[] { Keys.Space, Keys.Enter }, true);
            menuCancel = new InputAction(new Buttons[] { Buttons.B, Buttons.Back },
                                            new Keys[] { Keys.Escape, Keys.Back }, true);
        }


        /// <summary>
        /// Empty constructor: an empty message with no usage text.
        /// </summary>
        public PauseScreen() 
            : this(string.Empty, false)
        { }

        /// <summary>
        /// Gets or sets the message for the pause screen.
        /// </summary>
        public string Message
        {
            get { return message; }
            set { message = value; }
        }
        #endregion

        #region Loading Textures
        /// <summary>
        /// Activates the pause screen and loads the texture as needed.
        /// </summary>
        /// <param name="instancePreserved"></param>
        public override void Activate(bool instancePreserved)
        {
            // Content loads only when the instance was not preserved. A preserved instance keeps
            // the texture from its earlier activation.
            if (!instancePreserved)
            {
                ContentManager content = ScreenManager.Game.Content;
                // The shared game ContentManager caches assets, so loading again returns the same
                // texture rather than a copy.
                controllerIMG = content.Load<Texture2D>("controller");
            }
            
        }
        #endregion

        #region Update and Draw

        /// <summary>
        /// This method is for all the input. In the case of this screen, that means the menu keys.
        /// 
        /// For simplicity, the screen exits when the menu is canceled.
        /// </summary>
        /// <param name="input"></param>
        public override void HandleInput(GameTime gameTime, InputHelper input)
        {
            PlayerIndex playerIndex;

            // Returning after select skips the cancel check, so ExitScreen runs at most once per
            // frame.
            if (menuSelect.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                ExitScreen();
                return;
            }

            if (menuCancel.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                ExitScreen();
            }

        }

        /// <summary>
        /// Draws the screen (fading as necessary), using the controller texture.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

             // Darkens the back buffer toward the background colour in step with the transition,
             // dimming the level beneath.
             ScreenManager.FadeBackBufferToColor(GameOptions.backgroundColor, TransitionAlpha);


            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            // Centres the text in the viewport. For example, text measuring 200x40 on a 1280x720
            // viewport sits at (540, 340).
            Vector2 textPosition = (viewportSize - textSize) / 2;

            // Pads the text by 32 horizontally and 16 vertically on each side. With the example
            // above this gives (508, 324, 264, 104).
            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - 32,
                                                          (int)textPosition.Y - 16,
                                                          (int)textSize.X + 64,
                                                          (int)textSize.Y + 32);


            // The image's top-left sits at 25% of screen width and 15% of height, at native size.
            // A 1280x720 screen puts it at (320, 108). Activate must have loaded the texture
            // first.
            Rectangle pauseRectangle = new Rectangle((int)(GameOptions.ScreenWidth*.25), (int)(GameOptions.ScreenHeight*.15), controllerIMG.Width, controllerIMG.Height);

            // Scaling white by TransitionAlpha fades the premultiplied image in and out with the
            // transition.
            Color color = Color.White * TransitionAlpha;

            // Draw background from the texture. 
            spriteBatch.Begin();

            spriteBatch.Draw(controllerIMG, pauseRectangle, color);

            spriteBatch.End();
        }
        #endregion
    }
}
