#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace Shadow_Thief
{
    /// <summary>
    /// A popup message box screen, used to display "are you sure?"
    /// confirmation messages.
    /// </summary>
    public class SignedOutAlertScreen : GameScreen
    {
        string message;

        InputAction menuSelect;

        InputAction menuCancel;

        // images
        Texture2D aBtn;
        Texture2D bBtn;
        Texture2D popupIMG;

        /// <summary>
        /// Constructor lets the caller specify whether to include the standard
        /// "A=ok, B=cancel" usage text prompt.
        /// </summary>
        public SignedOutAlertScreen(string message)
            : this(message, true)
        { }


        /// <summary>
        /// Constructor lets the called specify whether to include the standard
        /// "A=ok, B=cancel" usage text prompt.
        /// </summary>
        public SignedOutAlertScreen(string message, bool includeUsageText)
        {
            if (includeUsageText)
            {
                this.message = message + "\n" +
                    "A button, Space, Enter = ok\n" +
                    "B button, Esc = cancel";
            }
            else
            {
                this.message = message;
            }

            IsPopup = true;

            // The popup takes 0.2 s to fade in and 0.2 s to fade out.
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);


            menuSelect = new InputAction(
                new Buttons[] { Buttons.Start, Buttons.A },
                new Keys[] { Keys.Space, Keys.Enter },
                true);

            menuCancel = new InputAction(
                new Buttons[] { Buttons.Back, Buttons.B }, 
                new Keys[] { Keys.Escape, Keys.Back }, 
                true);
        }


        /// <summary>
        /// Gets the text to display in the message box.
        /// </summary>
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        /// <summary>
        /// Textures come from the game's shared content manager and load only on a fresh
        /// activation. A preserved instance keeps the ones it already has.
        /// </summary>
        public override void Activate(bool instancePreserved)
        {
            if(!instancePreserved)
            {
                ContentManager content = ScreenManager.Game.Content;
                popupIMG = content.Load<Texture2D>("Tutorials02");
                aBtn = content.Load<Texture2D>("Menus/xboxControllerButtonA");
                bBtn = content.Load<Texture2D>("Menus/xboxControllerButtonB");

            }
        }

        public override void HandleInput(GameTime gameTime, InputHelper input)
        {
            PlayerIndex playerIndex;

            // We pass in our ControllingPlayer, which may either be null (to
            // accept input from any player) or a specific index. If we pass a null
            // controlling player, the InputState helper returns to us which player
            // actually provided the input. We pass that through to our Accepted and
            // Cancelled events, so they can tell which player triggered them.
            if (menuSelect.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                // Opens the sign-in pane for one player, with local profiles allowed. The popup
                // stays open and closes once the controlling player shows as signed in.
                Guide.ShowSignIn(1, false);
            }
            else if (menuCancel.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                // Declining turns saving off and clears the flag that raises this alert, then
                // closes the popup.
                GameOptions.SavesAllowedByPlayer = false;
                GameOptions.RaiseAlertForPlayerSignOut = false;
                ExitScreen();
            }
        }

        protected void Update(GameTime gameTime)
        {
            if (Gamer.SignedInGamers[GameOptions.PlayerController] != null)
            { 
                ExitScreen();
            }
        }


        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Exit the screen if the player signed in while the warning popup
            // was displayed.
            if (Gamer.SignedInGamers[GameOptions.PlayerController] != null)
            { 
                ExitScreen();
            }

            // Center the message text in the viewport.
            SpriteBatch sb = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Fading the back buffer by TransitionAlpha dims whatever is drawn underneath in step
            // with this popup's own fade.
            ScreenManager.FadeBackBufferToColor(GameOptions.backgroundColor, TransitionAlpha);
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

            Vector2 textSize = font.MeasureString(message);
                       
            // The popup is centred on GameOptions.ScreenWidth and ScreenHeight, not on the
            // viewport. For example, a 1280x720 screen and a 600x400 image give a rectangle at
            // (340, 160).
            Rectangle popupRect = new Rectangle((int)((GameOptions.ScreenWidth * 0.5f) - (popupIMG.Width * 0.5f)),
                (int)((GameOptions.ScreenHeight * 0.5f) - (popupIMG.Height * 0.5f)), popupIMG.Width, popupIMG.Height);    
                
       
            // The text is centred horizontally and its top sits one third of the way down. With
            // the rectangle above, y = 160 + 400 * 0.33 = 292.
            Vector2 textPosition = new Vector2(popupRect.X + (popupRect.Width * 0.5f) - (textSize.X * 0.5f),
                popupRect.Y + (popupRect.Height) * 0.33f);

            // The A icon's left edge sits at 20% of the popup width and its top at 66% of the
            // height. It is drawn at half size, so with the rectangle above it lands at (460,
            // 424).
            Rectangle aRect = new Rectangle((int)(popupRect.X + (popupRect.Width * 0.2f)),
                (int)(popupRect.Y + ((popupRect.Height) * 0.66f)), (int)(aBtn.Width * 0.5f), (int)(aBtn.Height * 0.5f));

            // Half of bBtn.Width is the icon's drawn width here, so subtracting it puts the B
            // icon's right edge at 80%, mirroring the A icon.
            Rectangle bRect = new Rectangle((int)(popupRect.X + (popupRect.Width * 0.8f) - (bBtn.Width * 0.5f)),
                (int)(popupRect.Y + ((popupRect.Height) * 0.66f)), (int)(bBtn.Width * 0.5f), (int)(bBtn.Height * 0.5f));




            // Fade the popup alpha during transitions.
            Color textColor = (Color.Black * TransitionAlpha);

            // The textures get a white tint so they keep their own colours while fading; the text
            // stays black.
            Color imageColor = (Color.White * TransitionAlpha);

            sb.Begin();
            sb.Draw(popupIMG, popupRect, imageColor);
            sb.Draw(aBtn, aRect, imageColor);
            sb.Draw(bBtn, bRect, imageColor);
            sb.DrawString(font, message, textPosition, textColor);
            sb.DrawString(font, "Yes", new Vector2(aRect.X + (aRect.Width * 1.5f), aRect.Y), textColor);
            sb.DrawString(font, "No", new Vector2(bRect.X - aRect.Width, bRect.Y), textColor);
         

            sb.End();
        }
    }
}
