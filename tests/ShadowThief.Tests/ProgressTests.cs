/*
 * Walks a player through the game's screens with the harness, pressing keys and running frames
 * until a named screen is on top. Along the way it checks the stats kept by
 * GameOptions.StatsTracker under the name One. Complete records a level as finished straight
 * through the scoring service, so tests can open later levels without playing earlier ones. The
 * trial test puts the buy-game flags back in a finally block so that a failure there does not leak
 * into other tests.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Shadow_Thief;
using Shadow_Thief.Scoring;
using Xunit;

namespace ShadowThief.Tests
{
    /// <summary>
    /// The player's way through the game: the title, finishing a level, pausing, leaving a level,
    /// a new game over old progress and the end of the trial.
    /// </summary>
    public class ProgressTests
    {
        // A spawn over a ground strip whose top is at Y 10, and the level's end 4 units to the right.
        const string Level = "<LevelDataPlus><gameObjects>" +
            "<GameObjectStruct><gameObjectType>PlayerSpawn</gameObjectType><position><X>0</X><Y>8</Y></position></GameObjectStruct>" +
            "<GameObjectStruct><gameObjectType>Ground</gameObjectType><multiPoint>true</multiPoint><points>" +
            "<Vector2><X>-20</X><Y>15.12</Y></Vector2><Vector2><X>20</X><Y>15.12</Y></Vector2></points></GameObjectStruct>" +
            "<GameObjectStruct><gameObjectType>EndPoint</gameObjectType><position><X>4</X><Y>8</Y></position></GameObjectStruct>" +
            "</gameObjects></LevelDataPlus>";

        /// <summary>
        /// Records the level as done, as ThiefGameScreen does at its end point.
        /// </summary>
        internal static void Complete(GameHarness game, PuzzleLevel level)
        {
            ScoringService stats = GameOptions.StatsTracker;
            GameOptions.Theme.CurrentTheme = level;
            stats.StartTimer("One", level);
            // One frame runs between the timer's start and stop so that some game time passes for
            // the level.
            game.Run(1);
            stats.StopTimer("One", level);
            // The harness itself is the sender, and the level's enum value travels as the event's
            // int argument.
            stats.ScoringEvent(game, new ScoreTrackingEventArgs(ScoringEventType.PuzzleSolved, PlayerIndex.One, "One", (int)level));
        }

        /// <summary>
        /// Runs right into the end point and waits for the stats.
        /// </summary>
        static void RunToTheEnd(GameHarness game)
        {
            game.Hold(Keys.Right);
            // Holding Right carries the player from X 0 to the end point at X 4. The keys are
            // released only once the stats screen is on top.
            Assert.True(game.RunUntil(() => game.Top == "StatScreen"));
            game.Hold();
        }

        [Fact]
        public void TitleWaitsForStartToChooseThePad()
        {
            using (GameHarness game = new GameHarness())
            {
                // Up to 600 frames are allowed for the title to come up and become active before
                // any key is tried.
                Assert.True(game.RunUntil(() => game.Top == "TitleScreen" && game.TopScreen.IsActive, 600));
                // B has no player chosen to go on with.
                game.Press(Keys.Escape);
                // Thirty frames give any screen change time to happen, so the title still being on
                // top shows that Escape did nothing.
                game.Run(30);
                Assert.Equal("TitleScreen", game.Top);
            }
        }

        [Fact]
        public void FinishingALevelShowsItsStatsAndOpensTheNextOnTheMap()
        {
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                game.PlayLevel(Level, PuzzleLevel.Farm);
                RunToTheEnd(game);
                Assert.True(GameOptions.StatsTracker.GetTimePlayed(null, "One") > 0);

                game.Press(Keys.Space);
                Assert.Equal("MapScreen", game.Top);
                // Leaving the stats for the map must also take the finished level's screen off the
                // stack, not just cover it.
                Assert.DoesNotContain(game.ScreenManager.GetScreens(), s => s is ThiefGameScreen);

                // Up moves to the Village, now open, and A plays it.
                game.Press(Keys.Up);
                game.Press(Keys.Space);
                Assert.True(game.RunUntil(() => game.Top == "ThiefGameScreen"));
                Assert.Equal(PuzzleLevel.Village, GameOptions.Theme.CurrentTheme);
            }
        }

        [Fact]
        public void PauseStopsTheLevelUntilBack()
        {
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                game.PlayLevel(Level, PuzzleLevel.Farm);
                game.Press(Keys.Enter);
                Assert.Equal("PauseScreen", game.Top);

                Player player = GameOptions.Environment.Player;
                Vector2 position = player.Position;
                game.Hold(Keys.Right);
                game.Run(10);
                // Ten frames of Right while paused must leave the position exactly equal, so the
                // level runs neither input nor physics under the pause screen.
                Assert.Equal(position, player.Position);

                // Back on the pause screen resumes; it does not leave the level.
                game.Press(Keys.Back);
                Assert.True(game.RunUntil(() => game.Top == "ThiefGameScreen" && game.TopScreen.IsActive));
                game.Run(10);
                // Ten more frames confirm that Back only resumed the level and did not go on to
                // leave it.
                Assert.Equal("ThiefGameScreen", game.Top);
            }
        }

        [Fact]
        public void BackLeavesTheLevelForTheMapAndCountsThePlayTime()
        {
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                // Saves are switched on before the level starts, ahead of the Back press that is
                // expected to record One's progress.
                GameOptions.SavesAllowedByPlayer = true;
                game.PlayLevel(Level, PuzzleLevel.Farm);
                game.Run(10);
                Assert.True(GameOptions.StatsTracker.IsNewPlayer("One"));

                game.Press(Keys.Back);
                Assert.Equal("MapScreen", game.Top);
                // The map is on top at once, but the level screen leaves the stack only after
                // further frames.
                Assert.True(game.RunUntil(() => !game.ScreenManager.GetScreens().Any(s => s is ThiefGameScreen)));
                Assert.False(GameOptions.StatsTracker.IsNewPlayer("One"));
            }
        }

        [Fact]
        public void NewGameOverProgressAsksAndThenStartsOver()
        {
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                Complete(game, PuzzleLevel.Farm);
                // Purchase Game, then Continue, now open, then New Game.
                game.Press(Keys.Down);
                game.Press(Keys.Down);
                game.Press(Keys.Enter);
                Assert.Equal("NewGameAlert", game.Top);
                // Backing out of the alert keeps progress, so the completed count stays at the 1
                // reached by Complete.
                game.Press(Keys.Escape);
                Assert.True(game.RunUntil(() => game.Top == "MainEntryScreen"));
                Assert.Equal(1, GameOptions.StatsTracker.GetLevelCompleted(null, "One"));

                game.Press(Keys.Enter);
                game.Press(Keys.Space);
                Assert.True(game.RunUntil(() => game.Top == "StoryScreen"));
                Assert.True(GameOptions.StatsTracker.IsNewPlayer("One"));
                game.Press(Keys.Space);
                Assert.Equal("MapScreen", game.Top);
            }
        }

        [Fact]
        public void FinishingTheTrialOffersThePurchaseAndPlayAgainStartsOver()
        {
            using (GameHarness game = new GameHarness())
            {
                try
                {
                    game.ToMainMenu();
                    Complete(game, PuzzleLevel.Farm);
                    game.PlayLevel(Level, PuzzleLevel.Village);
                    RunToTheEnd(game);
                    game.Press(Keys.Space);
                    Assert.True(game.RunUntil(() => game.Top == "BuyGameScreen", 10));

                    // Play Again, the first entry.
                    game.Press(Keys.Space);
                    // Play Again wipes progress at once, down to -1, the same value a fresh record
                    // gives in SaveTests.
                    Assert.Equal(-1, GameOptions.StatsTracker.GetLevelCompleted(null, "One"));
                    Assert.True(game.RunUntil(() => game.Top == "MapScreen"));
                }
                finally
                {
                    // Both static flags are reset here even when an assertion above fails.
                    GameOptions.ShowBuyGame = false;
                    GameOptions.RaiseAlertForGameFinished = false;
                }
            }
        }
    }
}
