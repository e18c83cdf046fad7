using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Shadow_Thief
{
    /// <summary>
    /// Popup prompt that offers a sign-in. Select opens the sign-in guide and cancel closes the
    /// prompt without signing in.
    /// </summary>
    class SignInScreen : GameScreen
    {
        #region Fields

        string message;
        Texture2D gradientTexture;

        InputAction menuSelect;
        InputAction menuCancel;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public SignInScreen(string message)
            : this(message, true)
        {
        }


        /// <summary>
        /// Constructor.
        /// </summary>
        public SignInScreen(string message, bool includeUsageText)
        {
            if (includeUsageText)
            {
                // The usage text goes after the caller's message on new lines, so the measured
                // text and the background box include it.
                this.message = message + "\nA button = Sign In\nB button = Continue without signing in (no saves)";
            }
            else
            {
                this.message = message;
            }

            // As a popup, the screens beneath stay drawn and Draw only darkens them.
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);

            menuSelect = new InputAction(
                new Buttons[] { Buttons.A, Buttons.Start },
                new Keys[] { Keys.Space, Keys.Enter },
                true);

            menuCancel = new InputAction(
                new Buttons[] { Buttons.B, Buttons.Back },
                new Keys[] { Keys.Escape, Keys.Back },
                true);
        }


        /// <summary>
        /// Default Constructure -- Simple.
        /// </summary>
        public SignInScreen()
        {
        }


        /// <summary>
        /// Message uses for prompting the user.
        /// </summary>
        public string Message
        {
            get { return message; }
            set { message = value; }
        }


        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public override void Activate(bool instancePreserved)
        {
            // The gradient comes from the game's shared ContentManager and is loaded only when the
            // instance was not preserved.
            if (!instancePreserved)
            {
                ContentManager content = ScreenManager.Game.Content;
                gradientTexture = content.Load<Texture2D>("gradient");
            }
        }

        #endregion

        #region Update and Draw

        public override void HandleInput(GameTime gameTime, InputHelper input)
        {
            // We pass in our ControllingPlayer, which may either be null (to
            // accept input from any player) or a specific index. If we pass a null
            // controlling player, the InputState helper returns to us which player
            // actually provided the input. We pass that through to our PlayerIndex
            // property, which may in turn be queried by derived classes.
            PlayerIndex playerIndex;
            if (menuSelect.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                // This opens the guide with one pane for local profiles, then closes this screen
                // at once without waiting for the guide's result.
                Guide.ShowSignIn(1, false);
                ExitScreen();
            }
            else if (menuCancel.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // The fade stops at two thirds of TransitionAlpha, so the screens beneath stay partly
            // visible.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            Vector2 textPosition = (viewportSize - textSize) / 2;

            // The box pads the text by 32 px on each side horizontally and 16 px vertically, so a
            // 200x40 text gives a 264x72 box.
            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - 32,
                                                          (int)textPosition.Y - 16,
                                                          (int)textSize.X + 64,
                                                          (int)textSize.Y + 32);

            Color color = Color.White * TransitionAlpha;

            spriteBatch.Begin();

            spriteBatch.Draw(gradientTexture, backgroundRectangle, color);

            spriteBatch.DrawString(font, message, textPosition, color);

            spriteBatch.End();
        }

        #endregion
    }
}
