using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Shadow_Thief;
using Xunit;

namespace ShadowThief.Tests
{
    /// <summary>
    /// Signing in at the title's prompt, and what the game does with the signed-in profile.
    /// </summary>
    public class SignInTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public SignInTests()
        {
            System.Environment.SetEnvironmentVariable("XNA_STORAGE_FOLDER", folder);
        }

        public void Dispose()
        {
            Guide.SimulateTrialMode = true;
            SignedInGamer.SignOut(PlayerIndex.One);
            GameOptions.Storage = null;
            System.Environment.SetEnvironmentVariable("XNA_STORAGE_FOLDER", null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Start past the logos and on the title, which asks for a profile; then A, yes.
        /// </summary>
        static void SignInAtThePrompt(GameHarness game)
        {
            for (int i = 0; i < 10 && game.Top != "SaveAlertScreen"; i++)
            {
                game.Press(Keys.Enter);
            }
            Assert.Equal("SaveAlertScreen", game.Top);
            game.Press(Keys.Space);
        }

        [Fact]
        public void SigningInAtThePromptGivesTheGameASignedInGamer()
        {
            using (GameHarness game = new GameHarness())
            {
                SignInAtThePrompt(game);
                Assert.NotNull(Gamer.SignedInGamers[GameOptions.PlayerController]);
                // A trial keeps its progress under the pad's name, not the profile's.
                Assert.Equal("One", GameOptions.Gamertag);
                Assert.Null(GameOptions.Storage);

                // Start on the title again now goes on to the main menu.
                game.Press(Keys.Enter);
                Assert.True(game.RunUntil(() => game.Top == "MainEntryScreen"));
            }
        }

        [Fact]
        public void FullGameKeepsTheSignedInProfilesProgressOnTheStorageDevice()
        {
            Guide.SimulateTrialMode = false;
            using (GameHarness game = new GameHarness())
            {
                SignInAtThePrompt(game);
                game.Run(2);
                Assert.NotNull(GameOptions.Storage);
                string tag = Gamer.SignedInGamers[PlayerIndex.One].Gamertag;
                Assert.Equal(tag, GameOptions.Gamertag);

                // Signed out, the game stops saving and asks; signing in again there resumes.
                SignedInGamer.SignOut(PlayerIndex.One);
                Assert.True(game.RunUntil(() => game.Top == "SignedOutAlertScreen", 10));
                Assert.Null(GameOptions.Storage);
                game.Press(Keys.Space);
                Assert.True(game.RunUntil(() => game.Top != "SignedOutAlertScreen", 10));
                Assert.True(GameOptions.SavesAllowedByPlayer);
                Assert.NotNull(GameOptions.Storage);

                // The game saves on exit.
                game.Game.Exit();
                game.Run(1);
                Assert.True(File.Exists(Path.Combine(folder, "CoS Player Save Data", tag + ".xml")));
            }
        }
    }
}
