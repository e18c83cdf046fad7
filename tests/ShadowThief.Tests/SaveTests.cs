/*
 * Points the storage device at a fresh temp folder through the XNA_STORAGE_FOLDER variable, signs
 * in player one outside trial mode and picks storage, so each test starts with an empty save area
 * and a gamertag. Dispose undoes each of these steps and deletes the folder, because GameOptions,
 * Guide and the variable are process-wide.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Shadow_Thief;
using Shadow_Thief.Scoring;
using Xunit;

namespace ShadowThief.Tests
{
    /// <summary>
    /// Progress kept between launches: a signed-in player of the full game, a storage device in a
    /// temp folder, and the scoring service saving and loading through SaveAndLoad.
    /// </summary>
    public class SaveTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly string tag;

        public SaveTests()
        {
            System.Environment.SetEnvironmentVariable("XNA_STORAGE_FOLDER", folder);
            Guide.SimulateTrialMode = false;
            Guide.ShowSignIn(1, false);
            GameOptions.PlayerController = PlayerIndex.One;
            // The selector is begun and ended at once with no callback, which returns the device
            // synchronously.
            GameOptions.Storage = StorageDevice.EndShowSelector(StorageDevice.BeginShowSelector(PlayerIndex.One, null, null));
            // The gamertag is read only after sign-in, and save files are named by it.
            tag = GameOptions.Gamertag;
        }

        public void Dispose()
        {
            GameOptions.Storage = null;
            GameOptions.ActivePlayerChosen = false;
            Guide.SimulateTrialMode = true;
            SignedInGamer.SignOut(PlayerIndex.One);
            System.Environment.SetEnvironmentVariable("XNA_STORAGE_FOLDER", null);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void CompletedLevelIsReadBackByANewScoringService()
        {
            GameTime time = new GameTime(TimeSpan.FromSeconds(100), TimeSpan.Zero);
            ScoringService scoring = new ScoringService(null);
            scoring.Update(time);
            Assert.True(scoring.IsNewPlayer(tag));

            // What ThiefGameScreen does from level start to its end point, in the current theme.
            PuzzleLevel level = GameOptions.Theme.CurrentTheme;
            scoring.StartTimer(tag, level);
            // This mutates the same GameTime object passed to Update, moving it from 100 to 142
            // seconds between the timer's start and stop, so 42 seconds are read back below.
            time.TotalGameTime = TimeSpan.FromSeconds(142);
            scoring.StopTimer(tag, level);
            scoring.ScoringEvent(this, new ScoreTrackingEventArgs(ScoringEventType.PuzzleSolved, PlayerIndex.One, tag, (int)level));
            Assert.True(scoring.SaveData());

            ScoringService next = new ScoringService(null);
            next.Update(new GameTime());
            Assert.False(next.IsNewPlayer(tag));
            // Completion is stored as one past the finished level's value.
            Assert.Equal((int)level + 1, next.GetLevelCompleted(null, tag));
            Assert.Equal(42, next.GetTimePlayed(level, tag), 3);
        }

        [Fact]
        public void UnreadableSaveGivesAFreshRecord()
        {
            string saves = Path.Combine(folder, "CoS Player Save Data");
            Directory.CreateDirectory(saves);
            // A save file cut off mid-element under the player's name must make loading fall back
            // to a new player with -1 levels completed.
            File.WriteAllText(Path.Combine(saves, tag + ".xml"), "<PlayerSaveData><Levels>");

            ScoringService scoring = new ScoringService(null);
            scoring.Update(new GameTime());
            Assert.True(scoring.IsNewPlayer(tag));
            Assert.Equal(-1, scoring.GetLevelCompleted(null, tag));
        }
    }
}
