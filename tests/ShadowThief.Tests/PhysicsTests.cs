using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Shadow_Thief;
using Shadow_Thief.LevelComponents;
using Shadow_Thief.LevelComponents.Triggers;
using Shadow_Thief.Scoring;
using Xunit;
using static ShadowThief.Tests.LevelXml;
using Environment = Shadow_Thief.Environment;

namespace ShadowThief.Tests
{
    /// <summary>
    /// Levels built from level XML by SaveAndLoad, with the player made and the world stepped as
    /// ThiefGameScreen does. Ground strips from Y 15.12 have their top at Y 10.
    /// </summary>
    public class PhysicsTests
    {
        static readonly string GroundStrip = Strip("Ground", -20, 40, 15.12f);

        /// <summary>
        /// Loads the level into a new current environment; every object also goes into the world's
        /// body list by hand, as ThiefGameScreen.LoadContent does.
        /// </summary>
        static Environment Load(params string[] objects)
        {
            FarseerPhysics.Settings.UseFPECollisionCategories = true;
            Environment environment = new Environment();
            GameOptions.Environment = environment;
            string xml = "<LevelDataPlus><gameObjects>" + string.Concat(objects) + "</gameObjects></LevelDataPlus>";
            SaveAndLoad.LoadLevel(new MemoryStream(Encoding.UTF8.GetBytes(xml)), environment);
            foreach (GameObject gameObject in environment.GameObjects)
            {
                environment.World.BodyList.Add(gameObject);
            }
            return environment;
        }

        static void Step(Environment environment, int frames, Action eachFrame = null)
        {
            for (int i = 0; i < frames; i++)
            {
                eachFrame?.Invoke();
                environment.World.Step(1 / 30f);
            }
        }

        /// <summary>
        /// The level with its content loaded in a running game, and a player as ThiefGameScreen
        /// makes one; Frames then runs the screen's update order.
        /// </summary>
        sealed class Played : IDisposable
        {
            public readonly GameHarness Game = new GameHarness();
            public readonly InputHelper Input = new InputHelper();
            public Environment Level;
            public Player Player;
            TimeSpan time;

            public Played(Vector2 spawn, params string[] objects)
            {
                // As after Start on the title screen.
                GameOptions.ActivePlayerChosen = true;
                GameOptions.Theme.CurrentTheme = PuzzleLevel.Farm;
                Level = Load(objects);
                Level.LoadContent(Game.Game.Content);
                Player = new Player(Level.World, spawn, Input);
                Player.LoadContent(Game.Game.Content, Level.World);
                Level.Player = Player;
            }

            public void Frames(int count, params Keys[] held)
            {
                Game.Hold(held);
                for (int i = 0; i < count; i++)
                {
                    GameTime gameTime = new GameTime(time += TimeSpan.FromSeconds(1 / 30.0), TimeSpan.FromSeconds(1 / 30.0));
                    Input.Update();
                    Level.Update(gameTime);
                    Level.World.Step(1 / 30f);
                    Player.Update(gameTime);
                }
            }

            public void Dispose()
            {
                GameOptions.ActivePlayerChosen = false;
                Game.Dispose();
            }
        }

        [Fact]
        public void GuardFromALevelLandsOnTheGroundAndStays()
        {
            Environment level = Load(GroundStrip, At("BasicAI", 4, 5));
            GameObject guard = level.GameObjects.Single(o => o.Name == "guard");

            // Listed twice (made, then added by hand) it still moves once a step: 10 steps of
            // gravity 30 fall 30 * 55 / 900.
            Step(level, 10);
            Assert.Equal(5 + 30 * 55 / 900f, guard.Position.Y, 1);
            Step(level, 50);
            // Half its 177 px height above the ground top.
            Assert.Equal(10 - 1.77f, guard.Position.Y, 1);
            float rest = guard.Position.Y;
            Step(level, 90);
            Assert.Equal(rest, guard.Position.Y, 2);
            Assert.Equal(0, guard.LinearVelocity.Y, 1);
        }

        [Fact]
        public void GuardComingDownOnAOneWayPlatformStandsOnItAndOnSlopedGroundSlidesAlongIt()
        {
            // The platform's top is at Y 7.1; made after the guard, it answers for the contact.
            Environment level = Load(GroundStrip, At("BasicAI", 4, 3), Strip("Platform1", 0, 8, 7.2f));
            GameObject guard = level.GameObjects.Single(o => o.Name == "guard");
            Step(level, 60);
            Assert.Equal(7.1f - 1.77f, guard.Position.Y, 1);

            // Ground rising 10 over 40 to the right: a frictionless guard slides down it, standing on
            // its slope by his right foot, 0.56 right of his middle.
            level = Load("<GameObjectStruct><gameObjectType>Ground</gameObjectType><multiPoint>true</multiPoint><points>" +
                "<Vector2><X>-20</X><Y>20.12</Y></Vector2><Vector2><X>20</X><Y>10.12</Y></Vector2></points></GameObjectStruct>",
                At("BasicAI", 0, 5));
            guard = level.GameObjects.Single(o => o.Name == "guard");
            Step(level, 45);
            Assert.True(guard.Position.X < -1);
            float top = 15.12f - 5.12f / (float)Math.Cos(Math.Atan(0.25)) - 0.25f * (guard.Position.X + 0.5625f);
            Assert.InRange(guard.Position.Y, top - 1.77f - 0.1f, top - 1.77f + 0.1f);
        }

        [Fact]
        public void PlayerWalkingPastACheckpointAndTheEndPointSetsTheSpawnAndEndsTheLevelOnce()
        {
            Environment level = Load(GroundStrip, At("Checkpoint", 4, 8), At("EndPoint", 8, 8));
            Checkpoint checkpoint = level.GameObjects.OfType<Checkpoint>().First(c => !(c is EndPoint));
            int ends = 0;
            level.GameObjects.OfType<EndPoint>().Single().EndLevel += sender => ends++;
            Player player = new Player(level.World, new Vector2(0, 8), new InputHelper());
            level.Player = player;

            Step(level, 30);
            Step(level, 90, () => player.LinearVelocity = new Vector2(5, player.LinearVelocity.Y));

            Assert.True(player.Position.X > 12);
            Assert.Equal(checkpoint.Position, player.CurrentSpawnPoint);
            Assert.Equal(1, ends);
        }

        [Fact]
        public void PlayerFallingIntoAKillZoneDiesAndIsSentBackToTheCheckpoint()
        {
            using (Played game = new Played(new Vector2(0, 2), GroundStrip, At("KillZone", 0, 7)))
            {
                game.Frames(30);
                Assert.Equal(MovementStates.Death, game.Player.MovementState);
                Assert.False(game.Level.resetToCheckpoint);
                // After the death delay of 3 s.
                game.Frames(100);
                Assert.True(game.Level.resetToCheckpoint);
            }
        }

        [Fact]
        public void ShadowModePlayerFallsThroughABlockOntoItsShadow()
        {
            // Block 130 x 30 px at (4, 6), lit; the player lands on it from above.
            using (Played game = new Played(new Vector2(4.5f, 3), GroundStrip, At("Light1", 4, 6), At("Block1", 4, 6)))
            {
                Block1 block = game.Level.GameObjects.OfType<Block1>().Single();
                // Ambient light puts the block's shadow half a unit right and down.
                block.InAmbientLight = true;
                game.Frames(30);
                Assert.Equal(5.7f - 1.51f, game.Player.Position.Y, 1);

                game.Frames(1, Keys.X);
                game.Frames(30);
                Assert.True(game.Player.ShadowMode);
                Assert.Equal(6.2f - 1.51f, game.Player.Position.Y, 1);
            }
        }
    }
}
