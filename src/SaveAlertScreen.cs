#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace Shadow_Thief
{
    /// <summary>
    /// A popup message box screen, used to display "are you sure?"
    /// confirmation messages.
    /// </summary>
    public class SaveAlertScreen : GameScreen
    {
        #region Fields

        string message;

        protected InputAction menuSelect;
        protected InputAction menuCancel;

        Texture2D aBtn;
        Texture2D bBtn;

        Texture2D popupIMG;
        #endregion

        #region Initialization


        /// <summary>
        /// Constructor automatically includes the standard "A=ok, B=cancel"
        /// usage text prompt.
        /// </summary>
        public SaveAlertScreen(string message): this(message, true)
        { 
        }

        /// <summary>
        /// Constructor lets the caller specify whether to include the standard
        /// "A=ok, B=cancel" usage text prompt.
        /// </summary>
        public SaveAlertScreen(string message, bool includeUsageText)
        {
            // The usage text is appended after the caller's message on new lines.
            if (includeUsageText)
            {
                this.message = message + "\nA button, Space, Enter = ok" +
                                       "\nB button, Esc = cancel";
            }
            else
            {
                this.message = message;
            }

            // As a popup, screens beneath keep drawing and are dimmed in Draw.
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);

            // The true argument makes these fire on a fresh press only, so a held
            // button does not repeat.
            menuSelect = new InputAction(
                new Buttons[] { Buttons.A, Buttons.Start },
                new Keys[] { Keys.Space, Keys.Enter },
                true);

            menuCancel = new InputAction(
                new Buttons[] { Buttons.B, Buttons.Back },
                new Keys[] { Keys.Escape, Keys.Back },
                true);
        }

        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        /// <summary>
        /// Textures are loaded only on a fresh activation. A preserved instance keeps the ones it
        /// already has.
        /// </summary>
        public override void Activate(bool instancePreserved)
        {
            if (!instancePreserved)
            {
                ContentManager content = ScreenManager.Game.Content;

                popupIMG = content.Load<Texture2D>("Tutorials02");

                aBtn = content.Load<Texture2D>("Menus/xboxControllerButtonA");
                bBtn = content.Load<Texture2D>("Menus/xboxControllerButtonB");
            }
        }


        #endregion

        #region Handle Input

        public override void HandleInput(GameTime gameTime, InputHelper input)
        {
            PlayerIndex playerIndex;
            // Accepting opens the sign-in guide for one pane before closing. Declining records
            // that saves are refused.
            if (menuSelect.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                    Guide.ShowSignIn(1, false);
                    ExitScreen();
            }
            else if (menuCancel.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                GameOptions.SavesAllowedByPlayer = false;
                ExitScreen();
            }
        }


        #endregion

        #region Draw


        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToColor(GameOptions.backgroundColor, TransitionAlpha);

            // Center the message text in the popup.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 messageSize = font.MeasureString(message);

            // The popup image is centred on GameOptions screen size, not on the viewport measured
            // above.
            Rectangle overlay = new Rectangle(
                (int)((GameOptions.ScreenWidth * 0.5f) - (popupIMG.Width * 0.5f)),
                (int)((GameOptions.ScreenHeight * 0.5f) - (popupIMG.Height * 0.5f)),
                popupIMG.Width,
                popupIMG.Height);

            // Text is centred horizontally and placed a third of the way down the popup.
            Vector2 textPosition = new Vector2(overlay.X + ((overlay.Width * 0.5f) - (messageSize.X * 0.5f)), overlay.Y + (overlay.Height * 0.33f));

            // Buttons are drawn at half their texture size, at 20% and 80% across and 66% down.
            Rectangle yesButton = new Rectangle((int)(overlay.X + (overlay.Width * 0.2f)), (int)(overlay.Y + (overlay.Height * 0.66f)), (int)(aBtn.Width * 0.5f), (int)(aBtn.Height * 0.5f));
            Rectangle noButton = new Rectangle((int)(overlay.X + (overlay.Width * 0.8f) - (bBtn.Width * 0.5f)), (int)(overlay.Y + (overlay.Height * 0.66f)), (int)(bBtn.Width * 0.5f), (int)(bBtn.Height * 0.5f));

            // The text and labels use black, while the images use white tinting. Both fade with
            // TransitionAlpha.
            Color textColor = (Color.Black) * TransitionAlpha;
            Color imageColor = (Color.White) * TransitionAlpha;

            spriteBatch.Begin();
            // Draw the background rectangle.
            spriteBatch.Draw(popupIMG, overlay, imageColor);

            // Draw A Button to press for Yes
            spriteBatch.Draw(aBtn, yesButton, null, imageColor);
            // Draw B Button to press for No
            spriteBatch.Draw(bBtn, noButton, null, imageColor);

            // Draw the message box text.
            spriteBatch.DrawString(font, message, textPosition, textColor);

            //offsetX is the width of button 

            spriteBatch.DrawString(font, "Yes", new Vector2(yesButton.X + (yesButton.Width * 1.5f), yesButton.Y), textColor);
            //position = buttonXPos - width of button
            spriteBatch.DrawString(font, "No", new Vector2(noButton.X - (yesButton.Width), noButton.Y), textColor);

            spriteBatch.End();
        }


        #endregion
    }
}
