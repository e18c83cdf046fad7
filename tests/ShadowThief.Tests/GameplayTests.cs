/*
 * Plays small XML levels through the game harness, as the map would start them, by holding or
 * pressing keys and running frames. It then reads the player's position, the camera matrix and the
 * animation state to check how the game reacts. The animation state is private, so Animation
 * reaches it by reflection, and renaming either field it names breaks these tests. One test drives
 * a SpritesheetAnimator directly with hand-made GameTime values instead of frames.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Shadow_Thief;
using Shadow_Thief.Animation;
using Shadow_Thief.LevelComponents;
using Shadow_Thief.Scoring;
using Xunit;

namespace ShadowThief.Tests
{
    /// <summary>
    /// A level played as the map starts one: the camera, the player's animations, a pulley.
    /// </summary>
    public class GameplayTests
    {
        // A spawn over a long ground strip whose top is at Y 10, and a lantern by the spawn.
        const string Level = "<LevelDataPlus><gameObjects>" +
            "<GameObjectStruct><gameObjectType>PlayerSpawn</gameObjectType><position><X>0</X><Y>7</Y></position></GameObjectStruct>" +
            "<GameObjectStruct><gameObjectType>Light1</gameObjectType><position><X>-3</X><Y>8</Y></position></GameObjectStruct>" +
            "<GameObjectStruct><gameObjectType>Block1</gameObjectType><onPulley>0.01</onPulley><position><X>-10</X><Y>2</Y></position>" +
            "<points><Vector2><X>-10</X><Y>2</Y></Vector2><Vector2><X>-20</X><Y>2</Y></Vector2></points></GameObjectStruct>" +
            "<GameObjectStruct><gameObjectType>Ground</gameObjectType><multiPoint>true</multiPoint><points>" +
            "<Vector2><X>-40</X><Y>15.12</Y></Vector2><Vector2><X>80</X><Y>15.12</Y></Vector2></points></GameObjectStruct>" +
            "</gameObjects></LevelDataPlus>";

        static AnimationState Animation(Player player)
        {
            // The first lookup uses the field declared on GameObject, so it works for any subclass
            // the player is. The second lookup uses the animator's runtime type.
            object animator = typeof(GameObject).GetField("animator", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player);
            return (AnimationState)animator.GetType().GetField("CurState1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(animator);
        }

        [Fact]
        public void CameraKeepsThePlayerOnScreenAsHeRuns()
        {
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                ThiefGameScreen level = game.PlayLevel(Level, PuzzleLevel.Farm);
                Player player = GameOptions.Environment.Player;

                game.Hold(Keys.Right);
                for (int second = 0; second < 4; second++)
                {
                    game.Run(30);
                    // The check runs after every 30 frames, not only at the end, so the camera
                    // must keep the player in a 1280 by 720 view for the whole run.
                    Vector2 onScreen = Vector2.Transform(player.Position, level.camera.CameraMatrix);
                    Assert.InRange(onScreen.X, 0, 1280);
                    Assert.InRange(onScreen.Y, 0, 720);
                }
                // Past the first screen, 32 units wide at the level's zoom.
                Assert.True(player.Position.X > 32);
            }
        }

        [Fact]
        public void PlayersAnimationFollowsHisMovement()
        {
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                game.PlayLevel(Level, PuzzleLevel.Farm);
                Player player = GameOptions.Environment.Player;
                game.Run(30);
                Assert.Equal(AnimationState.StandingLeft, Animation(player));

                game.Hold(Keys.Left);
                game.Run(10);
                Assert.Equal(AnimationState.RunningLeft, Animation(player));

                game.Hold();
                game.Run(10);
                game.Hold(Keys.Space);
                game.Run(2);
                Assert.Equal(AnimationState.JumpingLeft, Animation(player));
                game.Hold();
                // RunUntil reports whether the fall began within 30 frames. The extra frame after
                // it gives the animator one update under the new movement state before the state
                // is read.
                Assert.True(game.RunUntil(() => player.MovementState == MovementStates.Falling, 30));
                game.Run(1);
                Assert.Equal(AnimationState.FallingLeft, Animation(player));

                // On the ground again, by the lantern.
                game.Run(30);
                game.Press(Keys.X);
                Assert.True(player.ShadowMode);
                Assert.Equal(AnimationState.ShadowRunningLeft, Animation(player));
            }
        }

        [Fact]
        public void QueuedAnimationFromStateZeroEndsEvenWhenASlowFrameStepsPastItsLastCell()
        {
            using (GameHarness game = new GameHarness())
            {
                SpritesheetAnimator animator = new SpritesheetAnimator(new Texture2D(game.Game.GraphicsDevice, 64, 64), 4, 4);
                animator.AddAnimation(1, -1, 0, 0, 4, 10);
                animator.AddAnimation(0, -1, 1, 0, 3, 10);
                animator.SetAnimation(1, -1);
                int finished = 0;
                animator.QueuedAnimationFinished += (state1, state2) => finished++;

                // Nothing was queued before, so state 0 is taken.
                Assert.True(animator.QueueAnimation(0, -1));
                // Three cells at 10 fps: cell 2, then 4, past the end.
                animator.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(250)));
                // The first update is 250 ms at 10 cells a second, 2.5 cells, which lands on cell
                // 2. Adding 200 ms gives 2 more cells, reaching 4, past the last of the three
                // cells instead of landing on it. The queued-finished event must still fire
                // exactly once.
                animator.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(200)));
                Assert.Equal(1, finished);
            }
        }

        [Fact]
        public void BlockOnAPulleyMovesAlongItsPath()
        {
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                game.PlayLevel(Level, PuzzleLevel.Farm);
                Block1 block = GameOptions.Environment.GameObjects.OfType<Block1>().Single();

                // Both extremes start at the block's first position and widen each frame, so after
                // the loop they hold the furthest points it reached either way.
                float left = block.Position.X, right = left;
                // One round trip takes 100 frames at 0.01 of the path a frame.
                for (int i = 0; i < 100; i++)
                {
                    game.Run(1);
                    left = System.Math.Min(left, block.Position.X);
                    right = System.Math.Max(right, block.Position.X);
                    // Y is compared to one decimal place on every frame, so the block must stay
                    // level at Y 2 along its horizontal path.
                    Assert.Equal(2, block.Position.Y, 1);
                }
                // The path runs between X -10 and -20. Half a unit either side allows for the
                // sampled frames not landing exactly on an end.
                Assert.InRange(left, -20.5f, -19.5f);
                Assert.InRange(right, -10.5f, -9.5f);
            }
        }

        [Fact]
        public void PlayerJumpsUpThroughAOneWayPlatformAndLandsOnIt()
        {
            // The platform's top is at Y 7.1, over the player's head as he stands on the ground.
            const string platform = "<LevelDataPlus><gameObjects>" +
                "<GameObjectStruct><gameObjectType>PlayerSpawn</gameObjectType><position><X>0</X><Y>8.4</Y></position></GameObjectStruct>" +
                "<GameObjectStruct><gameObjectType>Platform1</gameObjectType><multiPoint>true</multiPoint><points>" +
                "<Vector2><X>-3</X><Y>7.2</Y></Vector2><Vector2><X>3</X><Y>7.2</Y></Vector2></points></GameObjectStruct>" +
                "<GameObjectStruct><gameObjectType>Ground</gameObjectType><multiPoint>true</multiPoint><points>" +
                "<Vector2><X>-40</X><Y>15.12</Y></Vector2><Vector2><X>80</X><Y>15.12</Y></Vector2></points></GameObjectStruct>" +
                "</gameObjects></LevelDataPlus>";
            using (GameHarness game = new GameHarness())
            {
                game.ToMainMenu();
                game.PlayLevel(platform, PuzzleLevel.Farm);
                Player player = GameOptions.Environment.Player;
                game.Run(30);
                // On the ground whose top is at Y 10, the player's position sits 1.51 above it, at
                // 8.49. The platform check below uses the same offset.
                Assert.Equal(10 - 1.51f, player.Position.Y, 1);

                game.Press(Keys.Space);
                game.Run(40);
                // Ending at 7.1 - 1.51 = 5.59 shows that the jump passed up through the platform
                // and the player stood on its top, instead of being stopped under it.
                Assert.Equal(7.1f - 1.51f, player.Position.Y, 1);
            }
        }
    }
}
