/*
 * Checks the screen stack the game builds, driven through GameHarness key presses and frame runs.
 * It covers the logos giving way to the title, and main menu entries opening Credits, Story,
 * Options and the exit box. It also covers the disabled Continue entry being skipped and the alert
 * screens the ScreenManager pushes when GameOptions flags are raised. Each test reads the top
 * screen by type name through game.Top, so the presses depend on the main menu's entry order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Shadow_Thief;
using Xunit;

namespace ShadowThief.Tests
{
    /// <summary>
    /// The screen stack as the game builds it: logos, title, main menu and the screens it opens.
    /// </summary>
    public class ScreenTests
    {
        [Fact]
        public void LogosGiveWayToTheTitleScreen()
        {
            using (GameHarness game = new GameHarness())
            {
                // Start skips the first logo; the other two go after 5 s each.
                game.Press(Keys.Enter);
                // After the skip the stack holds four screens: the two remaining logos, the title
                // and the main menu.
                Assert.Equal(4, game.ScreenManager.GetScreens().Length);
                // The higher limit lets RunUntil wait out both 5 s logos.
                Assert.True(game.RunUntil(() => game.Top == "TitleScreen", 400));
                // The logos are gone; the main menu waits beneath the title.
                Assert.Equal(2, game.ScreenManager.GetScreens().Length);
            }
        }

        [Fact]
        public void MainMenuSelectionOpensItsScreen()
        {
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                // Up from the first entry wraps to Exit Game, then Credits.
                game.Press(Keys.Up);
                game.Press(Keys.Up);
                // Enter opens the highlighted entry.
                game.Press(Keys.Enter);
                Assert.Equal("CreditsScreen", game.Top);

                // Escape closes Credits and returns straight to the main menu.
                game.Press(Keys.Escape);
                Assert.Equal("MainEntryScreen", game.Top);
            }
        }

        [Fact]
        public void DisabledEntryIsSkipped()
        {
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                // A new player's Continue is disabled: Down goes from Purchase Game to New Game.
                game.Press(Keys.Down);
                // New Game opens the story screen first.
                game.Press(Keys.Enter);
                Assert.Equal("StoryScreen", game.Top);
            }
        }

        [Fact]
        public void ExitGameAsksAndThenEndsTheGame()
        {
            using (GameHarness game = new GameHarness())
            {
                bool exited = false;
                // The Exiting handler records whether the game was asked to end.
                game.Game.Exiting += (sender, e) => exited = true;
                game.ToMainMenu();
                // One Up from the first entry wraps to Exit Game, which shows a MessageBoxScreen
                // to confirm before anything ends.
                game.Press(Keys.Up);
                game.Press(Keys.Enter);
                Assert.Equal("MessageBoxScreen", game.Top);

                // Escape declines. RunUntil waits over frames for the box to leave the stack, and
                // the game must not have exited.
                game.Press(Keys.Escape);
                Assert.True(game.RunUntil(() => game.Top == "MainEntryScreen"));
                Assert.False(exited);

                // Enter reopens the box and Space accepts it, which ends the game.
                game.Press(Keys.Enter);
                game.Press(Keys.Space);
                Assert.True(exited);
            }
        }

        [Fact]
        public void OptionsTurnTheMusicOffAndOn()
        {
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                // Two Downs from the first entry reach Options. The title music is already playing
                // when it opens.
                game.Press(Keys.Down);
                game.Press(Keys.Down);
                game.Press(Keys.Enter);
                Assert.Equal("OptionsScreen", game.Top);
                Assert.Equal("TitleScreen", ScreenManager.BackgroundMusic.Name);
                Assert.True(ScreenManager.BackgroundMusic.IsPlaying);

                // Enter on the first Options entry flips GameOptions.PlayMusic, and the background
                // music stops or restarts with it.
                game.Press(Keys.Enter);
                Assert.False(GameOptions.PlayMusic);
                Assert.False(ScreenManager.BackgroundMusic.IsPlaying);

                game.Press(Keys.Enter);
                Assert.True(GameOptions.PlayMusic);
                Assert.True(ScreenManager.BackgroundMusic.IsPlaying);
            }
        }

        [Fact]
        public void ManagerOpensTheAlertsGameOptionsRaises()
        {
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                // MapScreen raises it when the trial's levels are done.
                GameOptions.ShowBuyGame = true;
                game.Run(2);
                Assert.Equal("BuyGameScreen", game.Top);
                game.Press(Keys.Escape);
                Assert.False(GameOptions.ShowBuyGame);
                Assert.True(game.RunUntil(() => game.Top == "MainEntryScreen"));

                // Sign-outs count only outside the trial.
                Guide.SimulateTrialMode = false;
                try
                {
                    // Signing player one in and then out makes the manager push
                    // SignedOutAlertScreen. Closing it clears
                    // GameOptions.RaiseAlertForPlayerSignOut.
                    Guide.ShowSignIn(1, false);
                    SignedInGamer.SignOut(PlayerIndex.One);
                    game.Run(2);
                    Assert.Equal("SignedOutAlertScreen", game.Top);
                    game.Press(Keys.Escape);
                    Assert.False(GameOptions.RaiseAlertForPlayerSignOut);
                    Assert.True(game.RunUntil(() => game.Top == "MainEntryScreen"));
                }
                finally
                {
                    // Restores trial mode for the tests that follow.
                    Guide.SimulateTrialMode = true;
                }
            }
        }
    }
}
