/*
 * End-of-level results popup, plus the event-args type that menu entries use to report which
 * controller selected them. At construction the screen reads deaths, items, guard stuns and time
 * played from the stats tracker. Only when saves are allowed does it also read the best time for
 * the current theme, a score and its rating. Draw rebuilds the text every frame so the counts tick
 * up from zero. Confirming replaces both this screen and the finished level screen with the map
 * screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Shadow_Thief
{
    class StatScreen : GameScreen
    {
        private string message;
        private Texture2D gradientTexture;
        /// <summary>
        /// The level's game screen, kept so it can be removed together with this popup when the
        /// player continues.
        /// </summary>
        ThiefGameScreen thiefgamescreen;

        InputAction menuSelect;

        int Deaths;
        int Items;
        int Stuns;
        double Time;
        double BestTime;
        float summary;
        string Rating;
        /// <summary>
        /// Counter animation progress; Draw adds half the elapsed seconds, so it reaches 1 after
        /// two seconds of drawing.
        /// </summary>
        double Timer;
        /// <summary>
        /// All of the information of how player did
        /// </summary>
        public StatScreen(ThiefGameScreen thiefGameScreen)
        {
            string gamertag = GameOptions.Gamertag;

            thiefgamescreen = thiefGameScreen;

            Deaths = GameOptions.StatsTracker.GetNumOfDeaths(null, gamertag);
            Items = GameOptions.StatsTracker.GetNumOfItems(false, null, gamertag);
            Stuns = GameOptions.StatsTracker.GetNumOfStuns(null, Scoring.EnemyType.Guard, gamertag);
            Time = GameOptions.StatsTracker.GetTimePlayed(null, gamertag);

            // Without saves these fields keep their defaults, and Draw shows a sign-in hint in
            // their place.
            if (GameOptions.SavesAllowedByPlayer)
            {
                BestTime = GameOptions.StatsTracker.GetTimePlayed(GameOptions.Theme.CurrentTheme, gamertag);
                summary = GameOptions.StatsTracker.CalculateScore(gamertag);
                Rating = GameOptions.StatsTracker.GetRating(summary);
            }

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);

            menuSelect = new InputAction(
                new Buttons[] { Buttons.A, Buttons.Start },
                new Keys[] { Keys.Space, Keys.Enter }, true);          
        }
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        public override void Activate(bool instancePreserved)
        {
            if (!instancePreserved)
            {
                ContentManager content = ScreenManager.Game.Content;              
                gradientTexture = content.Load<Texture2D>("Menus/defaultMBackground");
            }
        }

        public override void HandleInput(GameTime gameTime, InputHelper input)
        {
            PlayerIndex playerIndex;
            if (menuSelect.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                // Confirming removes both the popup and the level screen, then opens the map for
                // GameOptions.PlayerController.
                ScreenManager.RemoveScreen(this);
                ScreenManager.RemoveScreen(thiefgamescreen);
                ScreenManager.AddScreen(new MapScreen(), GameOptions.PlayerController);
                this.ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            Timer += gameTime.ElapsedGameTime.TotalSeconds / 2;
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Rebuilt every frame, so a value set through Message is replaced at the next Draw.
            message = "END OF LEVEL!!!\n";
            // Each count shows value times Timer, capped at the value and truncated. With 6
            // deaths, after one second Timer is 0.5 and the line reads 3; from two seconds on it
            // reads 6.
            message += "Deaths:     " + (int)Math.Min(Deaths * Timer, Deaths) + "\n";
            message += "Items:      " + (int)Math.Min(Items * Timer, Items) + "\n";
            message += "Stuns:      " + (int)Math.Min(Stuns * Timer, Stuns) + "\n";
            message += "Time:       " + (int)Math.Min(Time * Timer, Time) + "\n";
            if (GameOptions.SavesAllowedByPlayer)
            {
                message += "BestTime:   " + (int)Math.Min(BestTime * Timer, BestTime) + "\n";
                // Taking the Min of summary with itself leaves it unchanged, so the score appears
                // at once as a whole number.
                message += "Rating:     " + (int)Math.Min(summary, summary) + "\n";
                message += "        " + Rating;
            }
            else
            {
                message += "Sign in to see your rating and save your best times";
            }

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            Vector2 textPosition = (viewportSize - textSize) / 2;

            // The background pads the centred text by 32 pixels left and right and by 16 above and
            // below.
            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - 32, (int)textPosition.Y - 16,
                 (int)textSize.X + 64, (int)textSize.Y + 32);

            Color color = Color.White * TransitionAlpha;

            spriteBatch.Begin();
            spriteBatch.Draw(gradientTexture, backgroundRectangle, color);
            spriteBatch.DrawString(font, message, textPosition, color);
            spriteBatch.End();
        }
    }
    /// <summary>
    /// Event data carrying the controller that triggered a menu entry; the index is fixed at
    /// construction.
    /// </summary>
    class PlayerIndexEventArgs : EventArgs
    {
        private PlayerIndex playerIndex;
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }
    }
}
