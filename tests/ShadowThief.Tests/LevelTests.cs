/*
 * Each test plays a small level written as XML through GameHarness, holding keys as pad input and
 * running frames until a condition holds or a frame budget runs out. It then checks positions,
 * movement states, private fields and GameOptions.StatsTracker counts. Level puts the player's
 * spawn in front of the given objects. Single and the lookups read GameOptions.Environment when
 * called, so after a death rebuilds the level they must run again to reach the new objects. Field
 * reads private state by reflection, so renaming those fields breaks these tests at run time, not
 * at compile time.
 */
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Shadow_Thief;
using Shadow_Thief.LevelComponents;
using Shadow_Thief.Scoring;
using Xunit;
using static ShadowThief.Tests.LevelXml;
using Environment = Shadow_Thief.Environment;

namespace ShadowThief.Tests
{
    /// <summary>
    /// Play inside a level, with the pad stand-in: dying and coming back at the last
    /// checkpoint, collecting, guards, crates and tutorial signs. Ground tops are at Y 10.
    /// </summary>
    public class LevelTests
    {
        /// <summary>
        /// Objects follow the spawn in the order given. Every test's player therefore starts at X
        /// 0, which the distances and X bounds asserted below are measured from.
        /// </summary>
        static string Level(params string[] objects)
        {
            // The player starts standing: a fall, like running, would catch a guard's eye.
            return "<LevelDataPlus><gameObjects>" + At("PlayerSpawn", 0, 8.47f) + string.Concat(objects) + "</gameObjects></LevelDataPlus>";
        }

        /// <summary>
        /// Wide enough to hold the spawn and every object the tests place on it, up to the sign at
        /// X 30.
        /// </summary>
        static readonly string Ground = Strip("Ground", -20, 60, 15.12f);

        static T Field<T>(object owner, string name)
        {
            // GetField gives null for a name that is missing or not an instance field, so a
            // renamed field shows up here as a NullReferenceException. A field of another type
            // fails the cast instead.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        static T Single<T>()
        {
            // Enumerable.Single throws when there is no match or more than one, so this also
            // asserts that exactly one such object is loaded.
            return GameOptions.Environment.GameObjects.OfType<T>().Single();
        }

        [Fact]
        public void DeathRebuildsTheLevelAsLoadedAndThePlayerStartsAgainAtTheLastCheckpoint()
        {
            // A spike pit left of the spawn, a checkpoint and a crate right of it, the end further on.
            string level = Level(Strip("Ground", -40, -10, 15.12f), Strip("Spikes", -10, -4, 16.62f), Strip("Ground", -4, 40, 15.12f),
                At("BasicAI", -30, 8.2f), At("Checkpoint", 4, 8), At("PuzzleObject", 7, 8.8f), At("EndPoint", 16, 8));
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                ThiefGameScreen screen = game.PlayLevel(level, PuzzleLevel.Farm);
                // Kept so that the wait below can see the environment being replaced, and so the
                // dying player is read from the level he died in.
                Environment first = GameOptions.Environment;
                GameObject guard = first.GameObjects.Single(o => o.Name == "guard");
                PuzzleObject crate = first.GameObjects.OfType<PuzzleObject>().Single();
                // Lets everything settle on the ground before any input.
                game.Run(30);

                // Past the checkpoint, shoving the crate on, then back into the pit.
                game.Hold(Keys.Right);
                // RunUntil returns false when the budget runs out. Moving the crate from 7 past 9
                // is what makes the check of its X at 7 after the rebuild prove the reset.
                Assert.True(game.RunUntil(() => crate.Position.X > 9, 100));
                game.Hold(Keys.Left);
                Assert.True(game.RunUntil(() => first.Player.MovementState == MovementStates.Death, 100));
                // No keys: everything is released, so no input carries over into the rebuilt
                // level.
                game.Hold();

                // After the death delay of 3 s.
                Assert.True(game.RunUntil(() => GameOptions.Environment != first, 150));
                // One frame so the rebuilt level's player is placed and tracked.
                game.Run(1);
                Player player = GameOptions.Environment.Player;
                // The checkpoint's X 4, not the spawn's 0, checked to one decimal place.
                Assert.Equal(4, player.Position.X, 1);
                Assert.Same(player, screen.camera.TrackingBody);
                Assert.Equal(7, Single<PuzzleObject>().Position.X, 1);
                GameObject newGuard = GameOptions.Environment.GameObjects.Single(o => o.Name == "guard");
                // A new object, not the first one moved back, found at his start of -30.
                Assert.NotSame(guard, newGuard);
                Assert.Equal(-30, newGuard.Position.X, 0);

                // The end point of the rebuilt level still ends it.
                game.Hold(Keys.Right);
                Assert.True(game.RunUntil(() => game.Top == "StatScreen", 100));
            }
        }

        [Fact]
        public void TouchedGemCountsForThePlayerAndStaysHiddenOnTheNextLoad()
        {
            string level = Level(Ground, At("Collectable", 3, 8.5f, "GemBlue"));
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                game.PlayLevel(level, PuzzleLevel.Farm);
                Assert.True(Single<Collectable>().CollectibleIsVisible);

                game.Hold(Keys.Right);
                // Past the gem at X 3, so the player has crossed it.
                Assert.True(game.RunUntil(() => GameOptions.Environment.Player.Position.X > 5, 60));
                Assert.False(Single<Collectable>().CollectibleIsVisible);
                // With false and a type it counts that kind of item; with true and null, as on the
                // next line, it counts all items.
                Assert.Equal(1, GameOptions.StatsTracker.GetNumOfItems(false, CollectableType.GemBlue, GameOptions.Gamertag));
                Assert.Equal(1, GameOptions.StatsTracker.GetNumOfItems(true, null, GameOptions.Gamertag));
                game.Hold();

                // Loading the same XML again gives a new Collectable, and Single reads it from the
                // new environment.
                game.PlayLevel(level, PuzzleLevel.Farm);
                Assert.False(Single<Collectable>().CollectibleIsVisible);
            }
        }

        [Fact]
        public void GuardIgnoresAPlayerWalkingUpBehindHimButChasesAndCatchesARunningOne()
        {
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                // He walks right, away from the player, up to 5 past his start.
                game.PlayLevel(Level(Ground, At("BasicAI", 4, 8.2f)), PuzzleLevel.Farm);
                GameObject guard = GameOptions.Environment.GameObjects.Single(o => o.Name == "guard");
                Player player = GameOptions.Environment.Player;

                // Shift with an arrow walks, within his range behind his back.
                game.Hold(Keys.LeftShift, Keys.Right);
                // 30 frames of walking bring the player toward his back while he walks away.
                game.Run(30);
                Assert.Equal(MovementStates.Walking, player.MovementState);
                // Still 2 to 9 behind him, inside the range he would see a runner at.
                Assert.InRange(guard.Position.X - player.Position.X, 2, 9);
                Assert.Equal(MovementStates.Patrol, guard.MovementState);

                game.Hold(Keys.Right);
                // A budget of only 3 frames: starting to run has to draw him almost at once.
                Assert.True(game.RunUntil(() => guard.MovementState == MovementStates.Chase, 3));
                Assert.Equal(MovementDirections.Left, guard.Direction);
                // The "!" plays as the chase starts.
                Assert.Equal((int)MovementStates.ChaseIntro, Field<int>(Field<object>(guard, "animator"), "CurState1"));
                Assert.True(game.RunUntil(() => player.MovementState == MovementStates.Death, 60));
            }
        }

        [Fact]
        public void GuardTurnedToASlowCrateBehindHimStillTurnsAtTheEndsOfHisPatrol()
        {
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                // He sets off right, out of the player's sight, with the crate touching his back.
                game.PlayLevel(Level(Ground, At("BasicAI", 20, 8.2f), At("PuzzleObject", 18.3f, 8.8f)), PuzzleLevel.Farm);
                GameObject guard = GameOptions.Environment.GameObjects.Single(o => o.Name == "guard");
                // Checked on every one of 300 frames, so a single frame beyond his patrol bounds
                // fails the test. Those bounds are his start of 20, plus or minus 7.
                for (int frame = 0; frame < 300; frame++)
                {
                    game.Run(1);
                    Assert.InRange(guard.Position.X, 13, 27);
                }
                Assert.Equal(MovementStates.Patrol, guard.MovementState);
            }
        }

        [Fact]
        public void BNextToAGuardStunsHimAndCountsTheStunButFarFromHimStunsNothing()
        {
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                // He walks right to 15, then back, and sees the player once he is within 9.
                game.PlayLevel(Level(Ground, At("BasicAI", 10, 8.2f)), PuzzleLevel.Farm);
                // Fetched as its own type, where the other tests match on the name "guard".
                Shadow_Thief.AI.BasicAI guard = Single<Shadow_Thief.AI.BasicAI>();
                Player player = GameOptions.Environment.Player;
                // Pressed with him 10 away: his state and the stun count below show the press did
                // nothing.
                game.Press(Keys.Escape);
                Assert.Equal(MovementStates.Patrol, guard.MovementState);
                Assert.Equal(0, GameOptions.StatsTracker.GetNumOfStuns(null, EnemyType.Guard, GameOptions.Gamertag));

                // At his 0.3 a frame, the press's frame brings him within reach, short of touching.
                Assert.True(game.RunUntil(() => guard.Position.X - player.Position.X < 1.75f, 240));
                Assert.Equal(MovementStates.Chase, guard.MovementState);
                game.Press(Keys.Escape);
                Assert.Equal(MovementStates.Stunned, guard.MovementState);
                Assert.Equal(1, GameOptions.StatsTracker.GetNumOfStuns(null, EnemyType.Guard, GameOptions.Gamertag));

                // For his 3 seconds he stays put, and the player runs through him unharmed.
                float stunnedAt = guard.Position.X;
                game.Hold(Keys.Right);
                Assert.True(game.RunUntil(() => player.Position.X > stunnedAt + 1, 60));
                // Exact float equality: while stunned his X must not change at all.
                Assert.Equal(stunnedAt, guard.Position.X);
                Assert.NotEqual(MovementStates.Death, player.MovementState);
            }
        }

        [Fact]
        public void GuardPassesThroughAPlayerInShadowModeWithoutSeeingHim()
        {
            // The spawn is lit; the guard patrols from 5 to -1 and back, across the player.
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                // The lantern at -3 lights the spawn, and he starts at 4, on the other side of the
                // player.
                game.PlayLevel(Level(Ground, At("Light1", -3, 8), At("BasicAI", 4, 8.2f)), PuzzleLevel.Farm);
                GameObject guard = GameOptions.Environment.GameObjects.Single(o => o.Name == "guard");
                Player player = GameOptions.Environment.Player;
                // Settles before the X press toggles shadow mode.
                game.Run(20);
                game.Press(Keys.X);
                Assert.True(player.ShadowMode);

                game.Run(1);
                // One frame is enough for him to switch to Invisible.
                Assert.Equal(MovementStates.Invisible, guard.MovementState);

                Assert.True(game.RunUntil(() =>
                {
                    // Asserting inside the predicate fails the test on any single frame of chase.
                    // The loop ends once he is more than 1 left of the player.
                    Assert.NotEqual(MovementStates.Chase, guard.MovementState);
                    return guard.Position.X < player.Position.X - 1;
                }, 300));
                Assert.NotEqual(MovementStates.Death, player.MovementState);
            }
        }

        [Fact]
        public void HoldingYPushesAndPullsACrateAndAFastCrateStunsAGuardAndLettingGoThrowsIt()
        {
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                // The crate sits between the player at 0 and the guard at 14.
                game.PlayLevel(Level(Ground, At("PuzzleObject", 3, 8.8f), At("BasicAI", 14, 8.2f)), PuzzleLevel.Farm);
                PuzzleObject crate = Single<PuzzleObject>();
                GameObject guard = GameOptions.Environment.GameObjects.Single(o => o.Name == "guard");
                Player player = GameOptions.Environment.Player;
                game.Run(30);

                game.Hold(Keys.Right, Keys.Y);
                Assert.True(game.RunUntil(() => player.MovementState == MovementStates.Pushing, 30));
                // The public field is set to the crate being pushed.
                Assert.Same(crate, player.objectBeingPushed);
                // The guard runs at the player and meets the crate.
                Assert.True(game.RunUntil(() => guard.MovementState == MovementStates.Stunned, 90));
                Assert.NotEqual(MovementStates.Death, player.MovementState);

                // The point the push reached, to measure the pull against.
                float pushedTo = crate.Position.X;
                game.Hold(Keys.Left, Keys.Y);
                Assert.True(game.RunUntil(() => player.MovementState == MovementStates.Pulling, 30));
                game.Run(10);
                // The pull moved it back more than 1 in 10 frames, and it stays ahead of the
                // player on his right.
                Assert.True(crate.Position.X < pushedTo - 1);
                Assert.True(crate.Position.X > player.Position.X);

                // Letting go of Y with the stick tilted up throws the crate up.
                game.Hold(Keys.Up);
                // Negative Y is upward here, since the ground top at Y 10 lies below the standing
                // player at 8.47.
                Assert.True(game.RunUntil(() => crate.LinearVelocity.Y < -5, 3));
                // Releasing clears the push reference, so the player no longer holds the crate.
                Assert.Null(player.objectBeingPushed);
            }
        }

        [Fact]
        public void TutorialSignShowsOnlyWhenThePlayerComesNear()
        {
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                game.PlayLevel(Level(Ground, At("TutorialText", 30, 5, "Tutorials03")), PuzzleLevel.Farm);
                // Signs are found in ForegroundImages, not among the game objects.
                TutorialText sign = GameOptions.Environment.ForegroundImages.OfType<TutorialText>().Single();
                game.Run(10);
                // Hidden after 10 frames, with the player still 30 from it at X 0.
                Assert.False(Field<bool>(sign, "visible"));

                game.Hold(Keys.Right);
                Assert.True(game.RunUntil(() => Field<bool>(sign, "visible"), 60));
                // 20 units from it, 1000 display units.
                Assert.InRange(GameOptions.Environment.Player.Position.X, 10, 13);
            }
        }
    }
}
