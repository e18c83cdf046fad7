using System.Linq;
using Microsoft.Xna.Framework.Input;
using Shadow_Thief;
using Shadow_Thief.Enemies;
using Shadow_Thief.LevelComponents;
using Shadow_Thief.Scoring;
using Xunit;
using static ShadowThief.Tests.LevelXml;

namespace ShadowThief.Tests
{
    /// <summary>
    /// The objects of the Village, in small levels played as the map starts one: the shadow boar
    /// by its evil lantern, a rope over a gap, water with a crate by a dock. Ground strips
    /// from Y 15.12 have their top at Y 10, where a standing player's centre is at 8.47.
    /// </summary>
    public class ObjectTests
    {
        static Player Play(GameHarness game, params string[] objects)
        {
            game.ToMainMenu();
            game.PlayLevel("<LevelDataPlus><gameObjects>" + string.Concat(objects) + "</gameObjects></LevelDataPlus>", PuzzleLevel.Village);
            return GameOptions.Environment.Player;
        }

        [Fact]
        public void ShadowBoarHuntsOnlyAPlayerInShadowMode()
        {
            using (GameHarness game = new GameHarness())
            {
                Player player = Play(game, At("PlayerSpawn", 0, 7), Strip("Ground", -20, 40, 15.12f),
                    At("EvilLantern", 0, 7), At("ShadowBoar", 8, 7.4f));
                ShadowBoar boar = GameOptions.Environment.GameObjects.OfType<ShadowBoar>().Single();

                // In normal mode he runs through the boar and back to the lantern unharmed.
                game.Hold(Keys.Right);
                game.Run(25);
                Assert.InRange(player.Position.X, boar.Position.X - 4, boar.Position.X + 4);
                game.Hold(Keys.Left);
                game.Run(25);
                game.Hold();
                game.Run(5);
                Assert.Equal(MovementStates.Invisible, boar.MovementState);
                Assert.NotEqual(MovementStates.Death, player.MovementState);

                // In shadow mode by the lantern he is noticed, chased and killed.
                game.Press(Keys.X);
                Assert.True(player.ShadowMode);
                Assert.True(game.RunUntil(() => boar.MovementState == MovementStates.Alerted, 200));
                Assert.True(game.RunUntil(() => boar.MovementState == MovementStates.Chase, 40));
                Assert.True(game.RunUntil(() => player.MovementState == MovementStates.Death, 100));
            }
        }

        [Fact]
        public void LitRopeCarriesAShadowModePlayerOnItsShadowAndSnapsWhenTouched()
        {
            using (GameHarness game = new GameHarness())
            {
                // A gap from 0 to 3.4 with no floor, a rope 3.8 long across it and a lantern above.
                // A rope this short hangs nearly taut, so its links' shadows lie level with the ground.
                Player player = Play(game, At("PlayerSpawn", -2, 7), Strip("Ground", -20, 0, 15.12f), Strip("Ground", 3.4f, 30, 15.12f),
                    At("Light1", 1.7f, 6.5f), Strip("Rope", -0.2f, 3.6f, 8.8f));
                Rope rope = GameOptions.Environment.GameObjects.OfType<Rope>().Single();
                game.Run(20);

                // In shadow mode he passes through the rope and walks over the gap on its shadow.
                game.Press(Keys.X);
                game.Hold(Keys.Right);
                Assert.True(game.RunUntil(() => player.Position.X > 3, 30));
                Assert.True(player.ShadowMode);
                Assert.True(player.Position.Y < 9);
                Assert.True(game.RunUntil(() => player.Position.X > 9, 30));
                Assert.False(rope.IsBroken);
                Assert.False(player.ShadowMode);

                // Out of the light and in normal mode, running back into it snaps it and it falls.
                game.Hold(Keys.Left);
                Assert.True(game.RunUntil(() => rope.IsBroken, 30));
                game.Hold();
                game.Run(30);
                Assert.All(rope.bodyList, link => Assert.True(link.Position.Y > 15));
            }
        }

        [Fact]
        public void CrateFloatsInWaterWhileThePlayerSinksAndClimbsBackOntoTheDock()
        {
            using (GameHarness game = new GameHarness())
            {
                // A dock, then water 1.5 deep from X 0 to 11 (surface at Y 11, floor at 12.5) with a
                // crate over its far side.
                Player player = Play(game, At("PlayerSpawn", -3, 7), Strip("Dock", -20, 0, 15.12f),
                    Strip("Water", 0, 11, 16.12f), Strip("Ground", 0, 11, 17.62f), Strip("Ground", 11, 30, 15.12f),
                    At("PuzzleObject", 7, 6));
                PuzzleObject crate = GameOptions.Environment.GameObjects.OfType<PuzzleObject>().Single();
                game.Run(30);
                Assert.Equal(8.47f, player.Position.Y, 1);

                // He walks off the dock and sinks to the floor, 2.5 below where he stood, slower than
                // the 12 a fall of 2.5 gives; the crate, 2.4 tall, rides at the surface instead of
                // resting on the floor.
                game.Hold(Keys.Right);
                Assert.True(game.RunUntil(() => player.Position.Y > 9, 30));
                game.Hold();
                float fastest = 0;
                for (int i = 0; i < 30; i++)
                {
                    game.Run(1);
                    fastest = System.Math.Max(fastest, player.LinearVelocity.Y);
                }
                Assert.InRange(fastest, 5, 10);
                Assert.Equal(8.47f + 2.5f, player.Position.Y, 1);
                Assert.InRange(crate.Position.Y + 1.2f, 10.5f, 11.5f);

                // A jump gets him out onto the dock again.
                game.Hold(Keys.Left, Keys.Space);
                game.Run(10);
                game.Hold();
                game.Run(30);
                Assert.True(player.Position.X < 0);
                Assert.Equal(8.47f, player.Position.Y, 1);
            }
        }
    }
}
