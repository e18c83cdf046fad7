/*
 * Drives the game's scoring through GameHarness and ScoringService. It checks a played level's
 * score from deaths, collected items and elapsed time, the rating title for a score, and the best
 * time kept across repeated finishes. It also checks how far the map reaches once trial mode is
 * off. Collect feeds item events to the shared stats tracker in place of real pickups, and the
 * full-game test turns trial mode back on afterwards so later tests start in it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Shadow_Thief;
using Shadow_Thief.Scoring;
using Xunit;

namespace ShadowThief.Tests
{
    /// <summary>
    /// The rules a finished level is judged by: its score, the rating for it, the best time kept,
    /// and how far the map goes in the trial and in the full game.
    /// </summary>
    public class ScoringTests
    {
        /// <summary>
        /// Smallest level the tests load: a player spawn at (0, 8) above one flat ground segment
        /// from x = -20 to x = 20 at y = 15.12.
        /// </summary>
        const string Level = "<LevelDataPlus><gameObjects>" +
            "<GameObjectStruct><gameObjectType>PlayerSpawn</gameObjectType><position><X>0</X><Y>8</Y></position></GameObjectStruct>" +
            "<GameObjectStruct><gameObjectType>Ground</gameObjectType><multiPoint>true</multiPoint><points>" +
            "<Vector2><X>-20</X><Y>15.12</Y></Vector2><Vector2><X>20</X><Y>15.12</Y></Vector2></points></GameObjectStruct>" +
            "</gameObjects></LevelDataPlus>";

        /// <summary>
        /// Raises an ItemCollected event for player "One" on GameOptions.StatsTracker, passing the
        /// collectable type as its int value.
        /// </summary>
        static void Collect(CollectableType type)
        {
            GameOptions.StatsTracker.ScoringEvent(null, new ScoreTrackingEventArgs(ScoringEventType.ItemCollected, PlayerIndex.One, "One", (int)type));
        }

        [Fact]
        public void ScoreIsTwoHundredLessTenADeathPlusAHundredAnItemKindLessTheSeconds()
        {
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                game.PlayLevel(Level, PuzzleLevel.Farm);
                // One death costs 10 points.
                GameOptions.Environment.Player.Death();
                // Two blue gems and one gold lion statue are two distinct kinds, so items add 200,
                // not 300.
                Collect(CollectableType.GemBlue);
                Collect(CollectableType.GemBlue);
                Collect(CollectableType.LionStatueGold);
                // Runs 30 frames so time passes on the level timer before it is stopped.
                game.Run(30);
                GameOptions.StatsTracker.StopTimer("One", PuzzleLevel.Farm);

                double seconds = GameOptions.StatsTracker.GetTimePlayed(null, "One");
                Assert.True(seconds > 1);
                Assert.Equal(1, GameOptions.StatsTracker.GetNumOfDeaths(null, "One"));
                // Worked: 200 - 10 for the death + 200 for two item kinds - seconds, compared to
                // three decimal places; 2 seconds played would give 388.
                Assert.Equal(200 - 10 + 200 - seconds, GameOptions.StatsTracker.CalculateScore("One"), 3);
            }
        }

        [Fact]
        public void RatingTitleFollowsTheScoreBand()
        {
            ScoringService scoring = new ScoringService(null);
            // 100 and 99.5 sit on either side of the top band's edge, as 80 and 79.5 do for the
            // next band down.
            Assert.Equal("Master Thief!!!", scoring.GetRating(100));
            Assert.Equal("Respectable Thief!!", scoring.GetRating(99.5f));
            Assert.Equal("Accomplished Thief!", scoring.GetRating(80));
            Assert.Equal("Average Thief..", scoring.GetRating(79.5f));
            Assert.Equal("Less than average Thief...", scoring.GetRating(60));
            Assert.Equal("Klutzy Thief!!!", scoring.GetRating(-50));
        }

        [Fact]
        public void BestTimeIsReplacedOnlyByAFasterFinish()
        {
            GameTime time = new GameTime();
            ScoringService scoring = new ScoringService(null);
            // Update gets this GameTime once. The loop then moves its TotalGameTime around each
            // StartTimer/StopTimer pair, so the finishes last 50, 60 and 40 seconds (0 to 50, 50
            // to 110, 110 to 150).
            scoring.Update(time);
            scoring.LoadData("One");

            double start = 0;
            foreach (double seconds in new double[] { 50, 60, 40 })
            {
                time.TotalGameTime = TimeSpan.FromSeconds(start);
                scoring.StartTimer("One", PuzzleLevel.Village);
                start += seconds;
                time.TotalGameTime = TimeSpan.FromSeconds(start);
                scoring.StopTimer("One", PuzzleLevel.Village);
                // The kept time is the fastest so far: 50, still 50 after the slower 60, then 40.
                Assert.Equal(Math.Min(seconds, 50), scoring.GetTimePlayed(PuzzleLevel.Village, "One"), 3);
            }
        }

        [Fact]
        public void FullGamesMapGoesPastTheTrialsTwoLevels()
        {
            // Trial mode is off for this test only; finally turns it back on so the tests after it
            // start in trial mode again.
            Guide.SimulateTrialMode = false;
            try
            {
                using (GameHarness game = new GameHarness())
                {
                    game.ToMainMenu();
                    // Completing both of the trial's levels opens the way to the third.
                    ProgressTests.Complete(game, PuzzleLevel.Farm);
                    ProgressTests.Complete(game, PuzzleLevel.Village);

                    // New Game was chosen while Continue was off; up to Continue, now on, the first
                    // entry without the purchase. Then up to the third level.
                    game.Press(Keys.Up);
                    game.Press(Keys.Enter);
                    game.Press(Keys.Up);
                    game.Press(Keys.Up);
                    game.Press(Keys.Space);
                    // Space on the map starts the selected level, which must be City, the third.
                    Assert.True(game.RunUntil(() => game.Top == "ThiefGameScreen"));
                    Assert.Equal(PuzzleLevel.City, GameOptions.Theme.CurrentTheme);
                }
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }
    }
}
