/*
 * Shows the title menu, with one Push Start entry, over a full-screen background and two title
 * images. Activate loads the three textures on each fresh instance. Update measures the prompt
 * text whenever the screen manager has a font, and Draw uses that measurement. Selecting the entry
 * records which pad pressed start, then either leaves the title or opens an alert asking the
 * player to sign in so saves can work.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Shadow_Thief
{
    class TitleScreen : MenuScreen
    {
        Texture2D background = null;
        ContentManager content;

        string picturePath;
        Texture2D bravirenTitle, gameTitle;
        SpriteFont font;
        string pressStart;
        Vector2 stringLength;

        public TitleScreen(string picturePath)
            : base("Shadow Thief")
        {
            MenuEntry pushStartEntry;

            pushStartEntry = new MenuEntry("Push Start");

            pushStartEntry.Selected += PushStartSelected;
            MenuEntries.Add(pushStartEntry);

            // This is set before any selection, so in PushStartSelected the outcome depends on
            // whether a profile is signed in.
            GameOptions.SavesAllowedByPlayer = true;

            this.picturePath = picturePath;
        }

        public override void Activate(bool instancePreserved)
        {
            if (!instancePreserved)
            {
                if (content == null)
                    content = new ContentManager(ScreenManager.Game.Services, "Content");

                background = content.Load<Texture2D>(picturePath);

                bravirenTitle = content.Load<Texture2D>("BravirenTitle");
                gameTitle = content.Load<Texture2D>("CurseofShadowsTitle");
            }
        }

        void PushStartSelected(object sender, PlayerIndexEventArgs e)
        {
            GameOptions.PlayerController = e.PlayerIndex;

            ScreenManager.InputHelper.setIndex(e.PlayerIndex);

            // SignedInGamers gives null for a pad with no signed-in profile, which leads to the
            // sign-in alert.
            SignedInGamer gamer = Gamer.SignedInGamers[GameOptions.PlayerController];

            GameOptions.StatsTracker.Initialize();

            if (!GameOptions.SavesAllowedByPlayer || gamer != null)
            {
                this.ExitScreen();
            }
            else
            {
                ScreenManager.AddScreen(new SaveAlertScreen("A signed in profile is required to save. \nDo you want to sign in?", false), GameOptions.PlayerController);
            }
        }

        /// <summary>
        /// B/Back does not leave the title: the game needs the pad chosen by Push Start.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Font can be null, so the prompt and its size are set only once the font exists; Draw
            // checks the same condition before using them.
            if (ScreenManager.Font != null)
            {
                font = ScreenManager.Font;
                pressStart = "Press Start";
                stringLength = font.MeasureString(pressStart);
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            // Batch is starting...
            SpriteBatch batch = ScreenManager.SpriteBatch;

            // Get the viewport size
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            batch.Begin();

            // The same value in every channel tints the background gray, so it darkens toward
            // black as the transition alpha falls.
            batch.Draw(background, fullscreen, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha));

            // The title is centered horizontally; for example, on a 1280-wide screen a 600-wide
            // title starts at 640 - 300 = 340, and its top is 5% down the screen.
            batch.Draw(gameTitle, new Vector2(GameOptions.ScreenWidth * (0.5f) - gameTitle.Width * (0.5f), GameOptions.ScreenHeight * (0.05f)), Color.White);

            // The image's top sits 0.9 of its height above the bottom, so one 100 high spans
            // ScreenHeight - 90 to ScreenHeight + 10; the 0.51 factor shifts it slightly right of
            // center.
            batch.Draw(bravirenTitle, new Vector2(GameOptions.ScreenWidth * (0.51f) - bravirenTitle.Width * (0.5f), GameOptions.ScreenHeight - bravirenTitle.Height * (0.9f)), Color.White);

            if (ScreenManager.Font != null)
            {
                batch.DrawString(font, pressStart,
                new Vector2(GameOptions.ScreenWidth * (0.5f) - stringLength.X * (0.5f), GameOptions.ScreenHeight * (0.3f)), Color.Yellow, 0, Vector2.Zero, 1.5f, SpriteEffects.None, 0.0f);
            }

            batch.End();
        }
    }
}
