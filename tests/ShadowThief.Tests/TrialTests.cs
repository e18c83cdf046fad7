using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Shadow_Thief;
using Shadow_Thief.Scoring;
using Xunit;

namespace ShadowThief.Tests
{
    /// <summary>
    /// The trial: nothing here buys the game, so it stays on.
    /// </summary>
    public class TrialTests
    {
        [Fact]
        public void MapOffersThePurchaseInsteadOfALevelPastTheTrialEachTimeItIsFinished()
        {
            using (GameHarness game = new GameHarness())
            {
                try
                {
                    game.ToMainMenu();
                    // The trial's two levels done, as ThiefGameScreen records them.
                    ScoringService stats = GameOptions.StatsTracker;
                    void FinishTheTrial()
                    {
                        foreach (PuzzleLevel level in new PuzzleLevel[] { PuzzleLevel.Farm, PuzzleLevel.Village })
                        {
                            GameOptions.Theme.CurrentTheme = level;
                            stats.StartTimer("One", level);
                            game.Run(1);
                            stats.StopTimer("One", level);
                            stats.ScoringEvent(this, new ScoreTrackingEventArgs(ScoringEventType.PuzzleSolved, PlayerIndex.One, "One", (int)level));
                        }
                    }
                    FinishTheTrial();

                    // Continue: the map offers the purchase instead of a third level.
                    game.Press(Keys.Down);
                    game.Press(Keys.Enter);
                    Assert.True(game.RunUntil(() => game.Top == "BuyGameScreen", 10));

                    // Play Again, then the trial finished once more: the purchase is offered again.
                    game.Press(Keys.Space);
                    Assert.True(game.RunUntil(() => game.Top == "MapScreen"));
                    FinishTheTrial();
                    Assert.True(game.RunUntil(() => game.Top == "BuyGameScreen", 10));
                }
                finally
                {
                    GameOptions.ShowBuyGame = false;
                    GameOptions.RaiseAlertForGameFinished = false;
                }
            }
        }
    }
}
