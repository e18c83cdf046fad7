/*
 * The main game class. Its constructor registers the screen factory and scoring service, adds the
 * scoring, screen manager and gamer services components, loads the XACT audio into static fields,
 * hooks sign-in and sign-out to the scoring service and queues the opening screens. Each time an
 * environment is loaded, a player-loaded handler is attached to it, so the current environment's
 * player gets registered for scoring. Update runs the storage device selection in two steps across
 * frames: it opens the selector once, finishes it when the result completes, and then either loads
 * stats or turns saving off. EndRun saves the stats when saving is allowed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Shadow_Thief.Scoring;

namespace Shadow_Thief
{
    public class ShadowThiefGame : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        ScreenManager screenManager;
        ScreenFactory screenFactory;
        //represents the current service that's tracking scores for the game
        Shadow_Thief.Scoring.ScoringService scoringService;
        //Result that holds data about weather the player wants to save
        IAsyncResult result;
        //Indicates if the game is currently prompting the player to choose a storage device
        bool choosingStorage;

        public static AudioEngine Audio;
        public static SoundBank Sounds;
        public static WaveBank BackgroundWaveBank;
        public static WaveBank SoundEffectsWaveBank;
        public static Random random;
        private bool WasTrialMode = true;

        public ShadowThiefGame()
        {
            Content.RootDirectory = "Content";
            Window.Title = "Curse of Shadows";
            // A static event, so every environment loaded later gets IfPlayerLoaded attached
            // through IfEnvironmentLoaded.
            SaveAndLoad.NewEnvironmentLoaded += new EnviornmentLoadHandler(IfEnvironmentLoaded);

            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferHeight = GameOptions.ScreenHeight;
            graphics.PreferredBackBufferWidth = GameOptions.ScreenWidth;

            // 333333 ticks of 100 ns is about 33.3 ms, which targets roughly 30 updates per
            // second.
            this.TargetElapsedTime = TimeSpan.FromTicks(333333);

            screenFactory = new ScreenFactory();
            Services.AddService(typeof(IScreenFactory), screenFactory);

            scoringService = new Shadow_Thief.Scoring.ScoringService(this);
            Services.AddService(typeof(Shadow_Thief.Scoring.IScoringService), scoringService);
            scoringService.AppendFlags(Shadow_Thief.Scoring.ScoreTrackingFlags.EnemyKills);
            scoringService.AppendFlags(Shadow_Thief.Scoring.ScoreTrackingFlags.ItemsCollected);
            // Also stored in GameOptions so that other code, such as Collectable, can reach the
            // tracker without the service container.
            GameOptions.StatsTracker = scoringService;


            Components.Add(scoringService);

            screenManager = new ScreenManager(this);
            Components.Add(screenManager);
            FarseerPhysics.Settings.UseFPECollisionCategories = true;

            // Load audio references
            Audio = new AudioEngine(@"Content\Audio\AudioFiles.xgs");
            Sounds = new SoundBank(Audio, @"Content\Audio\Sound Bank.xsb");
            BackgroundWaveBank = new WaveBank(Audio, @"Content\Audio\Background Music.xwb");
            SoundEffectsWaveBank = new WaveBank(Audio, @"Content\Audio\Sound Effects.xwb");
            GameOptions.Sounds = Sounds;

            // Guide and SignedInGamer, which Update and the sign-in hooks use, depend on gamer
            // services running as a component.
            GamerServicesComponent gamerServices = new GamerServicesComponent(this);
            Components.Add(gamerServices);

            //Tell the score sevice when players login/logout, so that it can lookup their data
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(scoringService.OnPlayerSignin);
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(scoringService.OnPlayerSignout);
            AddInitialScreens();
        }

        void IfPlayerLoaded(object sender, Player player)
        {
            // Only the environment currently held in GameOptions registers its player; player
            // loads from any other environment are ignored.
            Environment env = sender as Environment;
            if (env == GameOptions.Environment)
            {
                scoringService.RegisterPlayer(GameOptions.PlayerController, player);
            }
        }

        void IfEnvironmentLoaded(Environment environ)
        {
            environ.PlayerLoaded += new PlayerLoadedHandler(IfPlayerLoaded);
        }

        private void AddInitialScreens()
        {
            // The intro screen's content is loaded before it is added; the title screen and three
            // logo screens follow in this order.
            MainEntryScreen intro = new MainEntryScreen();
            intro.LoadContent();
            screenManager.AddScreen(intro, null);
            screenManager.AddScreen(new TitleScreen("Menus/defaultMBackground"), null);
            screenManager.AddScreen(new LogoScreen("vellaRoLogo"), null);
            screenManager.AddScreen(new LogoScreen("ShadowCruisin"), null);
            screenManager.AddScreen(new LogoScreen("FarseerLogo"), null);

        }

        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.CornflowerBlue);
            base.Draw(gameTime);
        }

        protected override void EndRun()
        {
            // Stats are saved only when the player has allowed saving.
            if (GameOptions.SavesAllowedByPlayer)
            {
                GameOptions.StatsTracker.SaveData();
            }
            base.EndRun();
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        protected override void Update(GameTime gameTime)
        {
            try
            {
                // Storage handling runs only once saving is allowed and an active player has been
                // chosen.
                if (GameOptions.SavesAllowedByPlayer && GameOptions.ActivePlayerChosen)
                {
                    //Show the storage choosing screen if Storage is currently null, no Guide is currently visible, and a Gamer is signed in
                    if (!Guide.IsVisible && GameOptions.Storage == null && Gamer.SignedInGamers[GameOptions.PlayerController] != null && !Guide.IsTrialMode && !choosingStorage)
                    {
                        // The flag is set only once the selector has opened, so a throw here is
                        // tried again on a later frame.
                        result = StorageDevice.BeginShowSelector(GameOptions.PlayerController, null, null);
                        choosingStorage = true;
                    }

                    //Finish assigning the storage that's been chosen
                    if (choosingStorage && result.IsCompleted)
                    {
                        // result is set whenever choosingStorage is true, because the flag is set
                        // only after BeginShowSelector has returned.
                        GameOptions.Storage = StorageDevice.EndShowSelector(result);
                        choosingStorage = false;
                        // Without a device, saving is turned off, so this whole block stops
                        // running on later frames; with one, stats for the current gamertag are
                        // loaded.
                        if (GameOptions.Storage == null)
                        {
                            GameOptions.SavesAllowedByPlayer = false;
                        }
                        else
                        {
                            GameOptions.StatsTracker.LoadData(GameOptions.Gamertag);
                        }
                    }

                    // Clearing a disconnected device makes the selector condition true again, so
                    // the player is asked for a device again on a later frame.
                    if (GameOptions.Storage != null && !GameOptions.Storage.IsConnected)
                    {
                        GameOptions.Storage = null;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception in the storage steps is written to the console and the frame
                // carries on, so base.Update still runs.
                Console.WriteLine(e.Message);
            }

            base.Update(gameTime);
        }

        protected override void LoadContent()
        {
            // Kept in GameOptions so that other code can show it while saving.
            GameOptions.SaveGameImage = Content.Load<Texture2D>("SavingGame");
        }

        protected override void UnloadContent()
        {

            // Unloads every asset loaded through this content manager, including SaveGameImage.
            Content.Unload();
        }
    }




}
