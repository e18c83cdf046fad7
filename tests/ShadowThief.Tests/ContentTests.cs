/*
 * Loads each of the four map levels from XML under the test output's Content/Levels folder and
 * checks where the spawn, ground and end point sit. A second test drives a harness to the main
 * menu and, for each theme in turn, loads the shader, the level's content and a player's content,
 * then plays the theme's music cue. LoadMapLevel and the theme loop write static GameOptions
 * state, and neither test sets it back.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Shadow_Thief;
using Shadow_Thief.LevelComponents;
using Shadow_Thief.LevelComponents.Triggers;
using Shadow_Thief.Scoring;
using Xunit;
using Environment = Shadow_Thief.Environment;

namespace ShadowThief.Tests
{
    /// <summary>
    /// The four levels the world map opens, read from Content/Levels by SaveAndLoad, and the
    /// content and music each needs in its theme.
    /// </summary>
    public class ContentTests
    {
        static Environment LoadMapLevel(string name)
        {
            Environment level = new Environment();
            // This is assigned before loading, so anything that looks up GameOptions.Environment
            // during LoadLevel finds this level rather than an earlier one.
            GameOptions.Environment = level;
            SaveAndLoad.LoadLevel(File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Content", "Levels", name + ".xml")), level);
            return level;
        }

        static bool Spans(GameObject ground, float x)
        {
            // Only path points 0 and 1 bound the strip, so it must list its left end first. For
            // example, points at X -40 and 80 span X 0, but the same points in reverse order span
            // nothing.
            return ground.getPathPoints()[0].X <= x && x <= ground.getPathPoints()[1].X;
        }

        [Theory]
        [InlineData("Farmlands")]
        [InlineData("Village")]
        [InlineData("City")]
        [InlineData("Mountains")]
        public void MapLevelHasASpawnOverGroundAndAnEndPointFurtherOn(string name)
        {
            Environment level = LoadMapLevel(name);
            GameObject spawn = level.GameObjects.Single(o => o.GetType().Name == "PlayerSpawn");
            EndPoint end = level.GameObjects.OfType<EndPoint>().Single();
            Ground[] ground = level.GameObjects.OfType<Ground>().ToArray();

            // Ground tops lie 5.12 above their points, below the spawn and the end point.
            Assert.Contains(ground, g => Spans(g, spawn.Position.X) && g.Position.Y - 5.12f > spawn.Position.Y);
            Assert.Contains(ground, g => Spans(g, end.Position.X) && g.Position.Y - 5.12f > end.Position.Y);
            Assert.True(end.Position.X > spawn.Position.X);
        }

        [Fact]
        public void MainMenuAndEachMapLevelLoadTheirContentAndPlayTheirMusic()
        {
            using (GameHarness game = new GameHarness())
            {
                // Start on the title claims the pad and names the player the items are kept for.
                game.ToMainMenu();
                Assert.Equal("TitleScreen", ScreenManager.BackgroundMusic.Name);
                Assert.True(ScreenManager.BackgroundMusic.IsPlaying);
                foreach (var (name, theme) in new[] { ("Farmlands", PuzzleLevel.Farm), ("Village", PuzzleLevel.Village),
                    ("City", PuzzleLevel.City), ("Mountains", PuzzleLevel.Mountains) })
                {
                    // As MapScreen and ThiefGameScreen.LoadContent do.
                    GameOptions.Theme.CurrentTheme = theme;
                    Environment level = LoadMapLevel(name);
                    game.Game.Content.Load<Effect>("OutlineShader");
                    level.LoadContent(game.Game.Content);
                    // A throwaway player at the origin is built only so its content loads into
                    // this level's world.
                    new Player(level.World, Vector2.Zero, new InputHelper()).LoadContent(game.Game.Content, level.World);

                    Cue music = GameOptions.Sounds.GetCue(GameOptions.Theme.MusicCue);
                    music.Play();
                    Assert.True(music.IsPlaying);
                    // The cue is stopped at once so that no music from this theme is still playing
                    // when the next theme's cue is checked.
                    music.Stop(AudioStopOptions.Immediate);
                }
            }
        }
    }
}
