using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Shadow_Thief
{
    /// <summary>
    /// Keeps the stack of screens, the last added on top. Each frame it updates them from the top
    /// down, gives the input to the top active screen only, and draws every screen that is not
    /// hidden from the bottom up. It also plays the screens' music and opens the alerts that
    /// GameOptions raises.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();
        InputHelper inputHelper = new InputHelper();
        SpriteBatch spriteBatch;
        SpriteFont font;
        Texture2D blankTexture;
        bool isInitialized;

        public ScreenManager(Game game)
            : base(game)
        {
            // A new manager starts with no cue chosen.
            BackgroundMusic = null;
        }

        /// <summary>
        /// The music cue now chosen; GameOptions.PlayMusic stops it and plays it again.
        /// </summary>
        public static Cue BackgroundMusic { get; set; }

        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        public SpriteFont Font
        {
            get { return font; }
        }

        public ContentManager Content
        {
            get { return Game.Content; }
        }

        public InputHelper InputHelper
        {
            get { return inputHelper; }
        }

        /// <summary>
        /// True while a logo's timer runs, so the logo beneath waits for it.
        /// </summary>
        public bool ResetLogoTimer { get; set; }

        /// <summary>
        /// The level file the map or the dev menu opened.
        /// </summary>
        public FileStream FileStream { get; set; }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = Content.Load<SpriteFont>("Fonts/menufont360");
            blankTexture = new Texture2D(GraphicsDevice, 1, 1);
            blankTexture.SetData(new Color[] { Color.White });

            // Theme textures and the player's sprite sheets load through it.
            GameOptions.Theme.CManager = Content;

            // Screens added before the graphics device existed are activated now.
            isInitialized = true;
            foreach (GameScreen screen in screens.ToArray())
            {
                screen.Activate(false);
            }
        }

        public override void Update(GameTime gameTime)
        {
            OpenAlerts();
            PlayBackgroundMusic();

            screensToUpdate.Clear();
            screensToUpdate.AddRange(screens);

            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;

            // From the top down: the first screen on or turning on gets the input, and a screen
            // that is not a popup covers those beneath it.
            while (screensToUpdate.Count > 0)
            {
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(gameTime, inputHelper);
                        otherScreenHasFocus = true;
                    }
                    if (!screen.IsPopup)
                    {
                        coveredByOtherScreen = true;
                    }
                }
            }

            // InputHelper asks to be updated at the end of the frame's logic.
            inputHelper.Update();
            ShadowThiefGame.Audio.Update();
        }

        /// <summary>
        /// Opens the sign-out alert and, in the trial, the buy screen while GameOptions asks for
        /// them.
        /// </summary>
        void OpenAlerts()
        {
            if (GameOptions.RaiseAlertForPlayerSignOut && !screens.Exists(s => s is SignedOutAlertScreen))
            {
                AddScreen(new SignedOutAlertScreen("You signed out, so the game cannot save. \nDo you want to sign in?", false),
                    GameOptions.PlayerController);
            }
            if (GameOptions.ShowBuyGame && Guide.IsTrialMode && !screens.Exists(s => s is BuyGameScreen))
            {
                AddScreen(new BuyGameScreen(), GameOptions.PlayerController);
                // The game-finished alert is this screen, so the trial's next finish raises it again.
                GameOptions.RaiseAlertForGameFinished = false;
            }
        }

        /// <summary>
        /// The top screen that names a cue chooses the music: the title music on the menus, the
        /// theme's in a level.
        /// </summary>
        void PlayBackgroundMusic()
        {
            string cue = null;
            for (int i = screens.Count - 1; i >= 0 && cue == null; i--)
            {
                cue = screens[i].BackgroundMusicCue;
            }

            if (cue != null && (BackgroundMusic == null || BackgroundMusic.Name != cue))
            {
                if (BackgroundMusic != null)
                {
                    BackgroundMusic.Stop(AudioStopOptions.Immediate);
                }
                BackgroundMusic = GameOptions.Sounds.GetCue(cue);
                if (GameOptions.PlayMusic)
                {
                    BackgroundMusic.Play();
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens.ToArray())
            {
                if (screen.ScreenState != ScreenState.Hidden)
                {
                    screen.Draw(gameTime);
                }
            }

            // The saving sign sits in the bottom right corner.
            if (GameOptions.CurrentlySaving)
            {
                Texture2D image = GameOptions.SaveGameImage;
                Viewport viewport = GraphicsDevice.Viewport;
                spriteBatch.Begin();
                spriteBatch.Draw(image, new Vector2(viewport.Width - image.Width, viewport.Height - image.Height), Color.White);
                spriteBatch.End();
            }
        }

        /// <summary>
        /// Puts the screen on top. Before the graphics device exists it is activated later, by
        /// LoadContent.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;

            if (isInitialized)
            {
                screen.Activate(false);
            }

            screens.Add(screen);
        }

        /// <summary>
        /// Takes the screen off at once, with no transition.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            screen.Unload();
            screens.Remove(screen);
            screensToUpdate.Remove(screen);
        }

        /// <summary>
        /// A copy of the stack, bottom first.
        /// </summary>
        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        public void FadeBackBufferToBlack(float alpha)
        {
            FadeBackBufferToColor(Color.Black, alpha);
        }

        /// <summary>
        /// Draws the color over the whole screen, faded by alpha, to dim the screens beneath a
        /// popup.
        /// </summary>
        public void FadeBackBufferToColor(Color color, float alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;
            spriteBatch.Begin();
            spriteBatch.Draw(blankTexture, new Rectangle(0, 0, viewport.Width, viewport.Height), color * alpha);
            spriteBatch.End();
        }
    }
}
