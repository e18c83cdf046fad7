/*
 * Confirmation popup for starting a new game. A, Start, Space or Enter wipes the signed-in
 * gamertag's stats, opens the story screen for GameOptions.PlayerController and closes the popup.
 * B, Back, Escape or Backspace only closes it. Draw centres the popup image on the configured
 * screen size and lays out the message, the A and B icons and Yes and No labels over it, all faded
 * by the transition alpha.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Shadow_Thief
{
    /// <summary>
    /// A popup message that can be cancelled with the B button
    /// </summary>
    public class NewGameAlert : GameScreen
    {
        private string message;

        InputAction menuSelect;
        InputAction menuCancel;

        Texture2D aBtn;
        Texture2D bBtn;
        Texture2D popupIMG;


        public NewGameAlert(string message) : this(message, true) { }

        public NewGameAlert(string message, bool includeUsageText)
        {
            if (includeUsageText)
            {
                // The one-argument constructor passes true, so callers get the key hints appended
                // below their message unless they opt out.
                this.message = message + "\n" +
                                   "A button, Space, Enter = ok\n" +
                                   "B button, Esc = cancel";
            }
            else
            {
                this.message = message;
            }

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);

            menuSelect = new InputAction(
                new Buttons[] { Buttons.A, Buttons.Start },
                new Keys[] { Keys.Space, Keys.Enter }, true);
            menuCancel = new InputAction(
                new Buttons[] { Buttons.B, Buttons.Back },
                new Keys[] { Keys.Escape, Keys.Back }, true);
        }
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        public override void Activate(bool instancePreserved)
        {
            // Textures load only on a fresh activation; a preserved instance keeps the ones it
            // already has.
            if (!instancePreserved)
            {
                ContentManager content = ScreenManager.Game.Content;
                popupIMG = content.Load<Texture2D>("Tutorials02");

                aBtn = content.Load<Texture2D>("Menus/xboxControllerButtonA");
                bBtn = content.Load<Texture2D>("Menus/xboxControllerButtonB");
            }
        }

        public override void HandleInput(GameTime gameTime, InputHelper input)
        {
            // Confirmation is tested first, so when a confirm and a cancel arrive in one update
            // only the confirm runs.
            PlayerIndex playerIndex;

            // Check for menu input - we accept the selection if either Return, Space, Enter
            // or the A button is pressed, and cancel if escape is pressed.
            if (menuSelect.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                // Without a gamertag there is no stats record to reset, so only the screen change
                // happens.
                if (GameOptions.Gamertag != null)
                {
                    GameOptions.StatsTracker.ResetPlayerData(GameOptions.Gamertag);
                }

                this.ScreenManager.AddScreen(new StoryScreen("Story Screen"), GameOptions.PlayerController);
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

            ScreenManager.FadeBackBufferToColor(GameOptions.backgroundColor, TransitionAlpha);            

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);

            // Centred on GameOptions.ScreenWidth and ScreenHeight: a 600-wide image on a 1280-wide
            // screen starts at x = 640 - 300 = 340.
            Rectangle background = new Rectangle((int)(GameOptions.ScreenWidth * 0.5f - popupIMG.Width * 0.5f),
                                                     (int)(GameOptions.ScreenHeight * 0.5f - popupIMG.Height * 0.5f),
                                                     popupIMG.Width,
                                                     popupIMG.Height);

            // The message is centred horizontally on the popup, and its top edge sits one third of
            // the way down.
            Vector2 textPosition = new Vector2(background.X + (background.Width * 0.5f - textSize.X * 0.5f),
                background.Y + (background.Height * 0.33f));

            // Both icons are drawn at half texture size with their tops at two thirds of the popup
            // height. A starts 20 percent across, and B at 80 percent minus half its full texture
            // width. With the popup at x 340 and 600 wide, A starts at 460 and a 64-wide B at 820
            // - 32 = 788.
            Rectangle aButton = new Rectangle((int)(background.X + background.Width * 0.2f),
                                              (int)(background.Y + background.Height * 0.66f),
                                              (int)(aBtn.Width * 0.5f), (int)(aBtn.Height * 0.5f));
            Rectangle bButton = new Rectangle((int)(background.X + background.Width * 0.8f - bBtn.Width * 0.5f),
                                              (int)(background.Y + background.Height * 0.66f),
                                              (int)(bBtn.Width * 0.5f), (int)(bBtn.Height * 0.5f));
            
                               

            // Multiplying by TransitionAlpha fades the text and the images together during the
            // 0.2-second transitions.
            Color textColor = Color.Black * TransitionAlpha;
            Color color = Color.White * TransitionAlpha;
           


            spriteBatch.Begin();
            spriteBatch.Draw(popupIMG, background, color);
            spriteBatch.Draw(aBtn, aButton, null, color);
            spriteBatch.Draw(bBtn, bButton, null, color);
            spriteBatch.DrawString(font, message, textPosition, textColor);
            // Yes begins one and a half drawn icon widths right of A's left edge; No begins one
            // drawn A-icon width left of B.
            spriteBatch.DrawString(font, "Yes", new Vector2(aButton.X + aButton.Width * 1.5f, aButton.Y), textColor);
            spriteBatch.DrawString(font, "No", new Vector2(bButton.X - aButton.Width, bButton.Y), textColor);
            
            spriteBatch.End();


        }
    }
}
