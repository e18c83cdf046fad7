using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Shadow_Thief;
using Shadow_Thief.Scoring;

namespace ShadowThief.Tests
{
    /// <summary>
    /// The real game, made as Program.Main makes it, run one frame at a time instead of by Run(),
    /// with the pad stand-in played by the test. Needs a display (xvfb-run) and
    /// ALSOFT_DRIVERS=null. Only one game may live at a time: dispose it.
    /// </summary>
    sealed class GameHarness : IDisposable
    {
        readonly KeyboardGamePad pad;
        static readonly FieldInfo accumulated = typeof(Game).GetField("_accumulatedElapsedTime", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly FieldInfo previousTicks = typeof(Game).GetField("_previousTicks", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly FieldInfo timer = typeof(Game).GetField("_gameTimer", BindingFlags.NonPublic | BindingFlags.Instance);

        public GameHarness()
        {
            Game = new ShadowThiefGame();
            // Attached before the first frame, which takes the new pad in.
            pad = new KeyboardGamePad(Game);
            ScreenManager = Game.Components.OfType<ScreenManager>().Single();
            Game.RunOneFrame();
        }

        public ShadowThiefGame Game { get; private set; }

        public ScreenManager ScreenManager { get; private set; }

        /// <summary>
        /// The top screen's class name (most screens are internal to the game).
        /// </summary>
        public string Top
        {
            get { return TopScreen.GetType().Name; }
        }

        public GameScreen TopScreen
        {
            get { return ScreenManager.GetScreens().Last(); }
        }

        /// <summary>
        /// Runs n frames of about 33 ms each.
        /// </summary>
        public void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// Exactly one update of 33 ms: MonoGame's clock is set one step ahead, so it neither waits
        /// for the step nor makes up the time a slow frame took with extra updates.
        /// </summary>
        void Frame()
        {
            accumulated.SetValue(Game, Game.TargetElapsedTime);
            previousTicks.SetValue(Game, ((Stopwatch)timer.GetValue(Game)).Elapsed.Ticks);
            Game.RunOneFrame();
        }

        /// <summary>
        /// Runs frames until the condition holds; false if it still does not after maxFrames.
        /// </summary>
        public bool RunUntil(Func<bool> condition, int maxFrames = 300)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
            {
                Frame();
            }
            return condition();
        }

        /// <summary>
        /// Holds the keys down on the pad stand-in (Enter=Start, Space=A, Escape=B, Backspace=Back,
        /// arrows=stick and D-pad, X, Y) for a few frames, then lets go for a few.
        /// </summary>
        public void Press(params Keys[] keys)
        {
            Hold(keys);
            Run(3);
            Hold();
            Run(3);
        }

        /// <summary>
        /// Sets the keys held down from now on; none lets go of all.
        /// </summary>
        public void Hold(params Keys[] keys)
        {
            pad.Mirror(new KeyboardState(keys));
        }

        /// <summary>
        /// Skips the logos and the title (declining the sign-in) to the main menu.
        /// </summary>
        public void ToMainMenu()
        {
            for (int i = 0; i < 600 && !(Top == "MainEntryScreen" && TopScreen.ScreenState == ScreenState.Active); i++)
            {
                // A screen that is fading off has no input: wait for the one beneath.
                if (Top != "MainEntryScreen" && TopScreen.IsActive)
                {
                    Press(Top == "SaveAlertScreen" ? Keys.Escape : Keys.Enter);
                }
                else
                {
                    Run(1);
                }
            }
        }

        /// <summary>
        /// From the main menu, loads the level XML as the map does (theme, SaveAndLoad, LoadingScreen,
        /// ThiefGameScreen) and runs until the level is on.
        /// </summary>
        public ThiefGameScreen PlayLevel(string levelXml, PuzzleLevel theme)
        {
            GameOptions.PlayerController = PlayerIndex.One;
            GameOptions.Theme.CurrentTheme = theme;
            Shadow_Thief.Environment level = new Shadow_Thief.Environment();
            SaveAndLoad.LoadLevel(new MemoryStream(Encoding.UTF8.GetBytes(levelXml)), level);
            ThiefGameScreen screen = new ThiefGameScreen(ScreenManager, level);
            LoadingScreen.Load(ScreenManager, true, PlayerIndex.One, screen);
            RunUntil(() => TopScreen == screen && screen.ScreenState == ScreenState.Active);
            return screen;
        }

        public void Dispose()
        {
            Game.Dispose();
            // The theme would still load through the disposed game's content.
            GameOptions.Theme.CManager = null;
            // MonoGame 3.8.3 shuts OpenAL down with the game but keeps it marked as set up, which
            // leaves the next game without sound: mark it not set up.
            FieldInfo state = typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
            state.SetValue(null, Enum.ToObject(state.FieldType, 0));
            // Sounds still playing as it shuts down stay listed as playing, and MonoGame plays at most
            // 256 at once, so later games would go silent: forget them.
            Type pool = typeof(SoundEffect).Assembly.GetType("Microsoft.Xna.Framework.Audio.SoundEffectInstancePool");
            ((IList)pool.GetField("_playingInstances", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        }
    }

    /// <summary>
    /// Pieces of level XML as SaveAndLoad reads them: sim units, +Y down.
    /// </summary>
    static class LevelXml
    {
        public static string At(string type, float x, float y, string name = null)
        {
            return "<GameObjectStruct><gameObjectType>" + type + "</gameObjectType><position><X>" + x + "</X><Y>" + y + "</Y></position>" +
                (name == null ? "" : "<objectName>" + name + "</objectName>") + "</GameObjectStruct>";
        }

        /// <summary>
        /// A two-point object (ground, spikes, water, a rope...) from left to right at height y.
        /// </summary>
        public static string Strip(string type, float left, float right, float y)
        {
            return "<GameObjectStruct><gameObjectType>" + type + "</gameObjectType><multiPoint>true</multiPoint><points>" +
                "<Vector2><X>" + left + "</X><Y>" + y + "</Y></Vector2><Vector2><X>" + right + "</X><Y>" + y + "</Y></Vector2></points></GameObjectStruct>";
        }
    }
}
