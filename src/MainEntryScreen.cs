/*
 * Builds the title menu and routes each entry to the screen it opens, adding a purchase entry only
 * while the game runs as a trial. Update re-reads the player's new-player status every frame,
 * disables Continue for new players and removes the purchase entry once trial mode ends. That same
 * status decides whether New Game asks for confirmation. Activate loads the menu art once, and
 * Draw adds two title images over the base menu.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Shadow_Thief;

namespace Shadow_Thief {
    class MainEntryScreen : MenuScreen {
        /// <summary>
        /// Refreshed in Update; it stays false until a gamertag is available, so until then New
        /// Game shows the confirmation alert.
        /// </summary>
        private bool isNewPlayer;
        private Texture2D bravirenTitle;
        private Texture2D gameTitle;
        private ContentManager content;
        private Texture2D background;
        /// <summary>
        /// Starts true so Update's trial check removes the purchase entry at most once, on the
        /// first frame it sees trial mode off.
        /// </summary>
        private bool WasTrialMode = true;
        private MenuEntry continueEntry;
        private MenuEntry buyGameEntry;

        public MainEntryScreen()
            : base("Curse of Shadows") {
            // Checked once at construction; the purchase entry is added here before the other
            // entries.
            if (Guide.IsTrialMode) {
                buyGameEntry = new MenuEntry("Purchase Game");
                buyGameEntry.Selected += BuyGameMenuEntrySelected;
                MenuEntries.Add(buyGameEntry);
            }
            continueEntry = new MenuEntry("Continue");
            var newGameEntry = new MenuEntry("New Game");
            var optionsEntry = new MenuEntry("Options");
            var creditsEntry = new MenuEntry("Credits");
            var exitEntry = new MenuEntry("Exit Game");
            continueEntry.Selected += ContinueEntrySelected;
            newGameEntry.Selected += NewGameEntrySelected;
            optionsEntry.Selected += OptionsEntrySelected;
            creditsEntry.Selected += CreditsEntrySelected;
            // Exit shares the cancel path, so choosing it opens the same confirmation box.
            exitEntry.Selected += OnCancel;
            MenuEntries.Add(continueEntry);
            MenuEntries.Add(newGameEntry);
            MenuEntries.Add(optionsEntry);
            MenuEntries.Add(creditsEntry);
            MenuEntries.Add(exitEntry);
            BackgroundMusicCue = "TitleScreen";
        }

        void ContinueEntrySelected(object sender, PlayerIndexEventArgs e) {
            ScreenManager.AddScreen(new MapScreen(), e.PlayerIndex);
        }

        void BuyGameMenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            ScreenManager.AddScreen(new BuyGameScreen(), e.PlayerIndex);
        }

        void DevMenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            ScreenManager.AddScreen(new DevMenu(), e.PlayerIndex);
        }

        void NewGameEntrySelected(object sender, PlayerIndexEventArgs e) {
            // Existing players get a warning that old save data will be lost before a new game
            // starts, while new players go straight to the story screen. The alert is raised for
            // GameOptions.PlayerController rather than the selecting player.
            if (!isNewPlayer) {
                ScreenManager.AddScreen(
                    new NewGameAlert("Do you want to start a new game? " +
                        "\nAll previous save data will be lost!", false), 
                        GameOptions.PlayerController);
            } else {
                ScreenManager.AddScreen(
                    new StoryScreen("Story Screen", false), e.PlayerIndex);
            }
        }

        void LoadGameEntrySelected(object sender, PlayerIndexEventArgs e) {
            ScreenManager.AddScreen(new LoadGameScreen(), e.PlayerIndex);
        }

        void OptionsEntrySelected(object sender, PlayerIndexEventArgs e) {
            ScreenManager.AddScreen(new OptionsScreen(), e.PlayerIndex);
        }

        void CreditsEntrySelected(object sender, PlayerIndexEventArgs e) {
            ScreenManager.AddScreen(new CreditsScreen(), e.PlayerIndex);
        }

        protected override void OnCancel(PlayerIndex playerIndex) {
            // Exiting goes through a confirmation box; only its Accepted event ends the game.
            var confirmExitMessageBox =
                new MessageBoxScreen("running away?");
            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
        }

        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e) {
            ScreenManager.Game.Exit();
        }

        public override void Activate(bool instancePreserved) {
            base.Activate(instancePreserved);

            if (!instancePreserved) {
                // Created once and reused on later activations, rooted at the Content folder.
                if (content == null) {
                    content = new ContentManager(ScreenManager.Game.Services, "Content");
                }

                foreach (MenuEntry menuEntry in MenuEntries) {
                    // Menu entries load from the screen manager's content, not from this screen's
                    // own manager.
                    menuEntry.LoadContent(ScreenManager.Content);
                }

                // PicturePath comes from the base menu screen.
                background = content.Load<Texture2D>(PicturePath);
                bravirenTitle = content.Load<Texture2D>("BravirenTitle");
                gameTitle = content.Load<Texture2D>("CurseofShadowsTitle");
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, 
            bool coveredByOtherScreen) {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // Without a gamertag, the previous isNewPlayer value is kept.
            if (GameOptions.Gamertag != null) {
                isNewPlayer = GameOptions.StatsTracker
                    .IsNewPlayer(GameOptions.Gamertag);
            }
            if (isNewPlayer) {
                continueEntry.IsDisabled = true;
            } else {
                continueEntry.IsDisabled = false;
            }
            // Trial status is polled each frame because it can change while the game is running.
            if (!Guide.IsTrialMode && WasTrialMode) {
                WasTrialMode = false;
                MenuEntries.Remove(buyGameEntry);
            }
        }

        public override void Draw(GameTime gameTime) {
            base.Draw(gameTime);
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();
            // Centred horizontally with its top at 5% of the screen height: on a 720-pixel-high
            // screen that is 36 pixels down.
            spriteBatch.Draw(gameTitle,
                new Vector2(GameOptions.ScreenWidth * 0.5f - gameTitle.Width * 0.5f,
                    GameOptions.ScreenHeight * 0.05f), Color.White);
            // Placed so 90% of its height shows above the bottom edge: on a 720-pixel screen a
            // 100-pixel image starts at 630, and its last 10 pixels fall off screen. Its centre
            // sits at 51% of the width, slightly right of centre.
            spriteBatch.Draw(bravirenTitle,
                new Vector2(GameOptions.ScreenWidth * 0.51f - bravirenTitle.Width * 0.5f,
                    GameOptions.ScreenHeight - bravirenTitle.Height * 0.9f), Color.White);
            spriteBatch.End();
        }
    }
}
