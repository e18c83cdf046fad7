/*
 * A developer level-select menu that loads a chosen level and animates a picture flying across the
 * screen. Each entry's handler sets the theme, replaces GameOptions.Environment, fills it from a
 * level XML file through SaveAndLoad.LoadLevel, and hands a new ThiefGameScreen to
 * LoadingScreen.Load. Activate loads the picture and places it. Each Update moves it right by
 * randomXVel pixels and re-places it once isOffScreen reports it gone. Draw paints it over the
 * menu.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Shadow_Thief
{
    class DevMenu : MenuScreen
    {
        /// <summary>
        /// Loaded in Activate, so Draw and Update depend on Activate having run first.
        /// </summary>
        Texture2D catPicture;

        /// <summary>
        /// Both the draw rectangle and the moving state: its size comes from the texture, and X and
        /// Y change every frame.
        /// </summary>
        Rectangle catPosition;

        Random random;

        public DevMenu()
            : base("Super Secret Dev Menu")
        {
            path = "";
            catPicPath = "Menus/nyanCat";
            // Bounds for the per-pass horizontal speed in pixels per Update call; randomPosition
            // draws randomXVel from between them.
            minSpeed = 5;
            maxSpeed = 15;
            randomXVel = 5;

            // Create our menu entries.
            MenuEntry Level1MenuEntry = new MenuEntry("Farmlands");
            MenuEntry Level2MenuEntry = new MenuEntry("Village");
            MenuEntry Level3MenuEntry = new MenuEntry("City");
            MenuEntry Level4MenuEntry = new MenuEntry("Mountains");
            MenuEntry Level5MenuEntry = new MenuEntry("Palace");
            MenuEntry Level6MenuEntry = new MenuEntry("Enemy Testbed");
            MenuEntry Level7MenuEntry = new MenuEntry("Demo1");
            MenuEntry Level8MenuEntry = new MenuEntry("Challenge Level 1");
            MenuEntry Level9MenuEntry = new MenuEntry("Challenge Level 2");
            MenuEntry MainMenuEntry = new MenuEntry("Main Menu");

            // Gives GameOptions an empty environment while the menu is open; every level handler
            // replaces it again before loading.
            GameOptions.Environment = new Environment();

            PicturePath = "Menus/devMBackground";

            // Hook up menu event handlers.
            Level1MenuEntry.Selected += Level1Selected;
            Level2MenuEntry.Selected += Level2Selected;
            Level3MenuEntry.Selected += Level3Selected;
            Level4MenuEntry.Selected += Level4Selected;
            Level5MenuEntry.Selected += Level5Selected;
            Level6MenuEntry.Selected += Level6Selected;
            Level7MenuEntry.Selected += Level7Selected;
            Level8MenuEntry.Selected += Level8Selected;
            Level9MenuEntry.Selected += Level9Selected;
            MainMenuEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(Level1MenuEntry);
            MenuEntries.Add(Level2MenuEntry);
            MenuEntries.Add(Level3MenuEntry);
            MenuEntries.Add(Level4MenuEntry);
            MenuEntries.Add(Level6MenuEntry);
            MenuEntries.Add(Level7MenuEntry);
            MenuEntries.Add(Level8MenuEntry);
            MenuEntries.Add(Level9MenuEntry);
            MenuEntries.Add(MainMenuEntry);
        }

        /// <summary>
        /// Only holds the file path of the most recent selection; each handler sets it just before
        /// opening the file.
        /// </summary>
        string path;
        string catPicPath;
        int minSpeed;
        int maxSpeed;
        int randomXVel;
        #region menu event handlers
        /// <summary>
        /// The level handlers all follow the same order. A fresh Environment must exist before
        /// LoadLevel fills it, and before ThiefGameScreen is built around it, or the new level
        /// would mix with the previous one.
        /// </summary>
        void Level1Selected(object sender, PlayerIndexEventArgs e)
        {
            path = "Content/Levels/Farmlands.xml";

            // Loads the background
            GameOptions.Theme.CurrentTheme = Scoring.PuzzleLevel.Farm;

            // Loads the level structure specified by the environment
            GameOptions.Environment = new Environment();

            // OpenRead resolves the relative path against the working directory and throws if the
            // file is absent. The stream is kept on ScreenManager.FileStream.
            ScreenManager.FileStream = System.IO.File.OpenRead(path);
            SaveAndLoad.LoadLevel(ScreenManager.FileStream, GameOptions.Environment);

            // Passing true makes LoadingScreen draw its background and "Loading..." text.
            // LoadingScreen exits every screen except the background and main entry screens, then
            // adds ThiefGameScreen once those are gone.
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new ThiefGameScreen(ScreenManager, GameOptions.Environment));
        }

        void Level2Selected(object sender, PlayerIndexEventArgs e)
        {
            path = "Content/Levels/Village.xml";

            // Loads the background
            GameOptions.Theme.CurrentTheme = Scoring.PuzzleLevel.Village;

            // Loads the level structure specified by the environment
            GameOptions.Environment = new Environment();

            ScreenManager.FileStream = System.IO.File.OpenRead(path);
            SaveAndLoad.LoadLevel(ScreenManager.FileStream, GameOptions.Environment);

            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new ThiefGameScreen(ScreenManager, GameOptions.Environment));
        }

        void Level3Selected(object sender, PlayerIndexEventArgs e)
        {
            path = "Content/Levels/City.xml";

            // Loads the background
            GameOptions.Theme.CurrentTheme = Scoring.PuzzleLevel.City;

            // Loads the level structure specified by the environment
            GameOptions.Environment = new Environment();

            ScreenManager.FileStream = System.IO.File.OpenRead(path);
            SaveAndLoad.LoadLevel(ScreenManager.FileStream, GameOptions.Environment);

            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new ThiefGameScreen(ScreenManager, GameOptions.Environment));
        }

        void Level4Selected(object sender, PlayerIndexEventArgs e)
        {
            path = "Content/Levels/Mountains.xml";

            // Loads the background
            GameOptions.Theme.CurrentTheme = Scoring.PuzzleLevel.Mountains;

            // Loads the level structure specified by the environment
            GameOptions.Environment = new Environment();

            ScreenManager.FileStream = System.IO.File.OpenRead(path);
            SaveAndLoad.LoadLevel(ScreenManager.FileStream, GameOptions.Environment);

            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new ThiefGameScreen(ScreenManager, GameOptions.Environment));
        }

        void Level5Selected(object sender, PlayerIndexEventArgs e)
        {
            path = "Content/Levels/Palace.xml";

            // Loads the background
            GameOptions.Theme.CurrentTheme = Scoring.PuzzleLevel.Palace;

            // Loads the level structure specified by the environment
            GameOptions.Environment = new Environment();

            ScreenManager.FileStream = System.IO.File.OpenRead(path);
            SaveAndLoad.LoadLevel(ScreenManager.FileStream, GameOptions.Environment);

            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new ThiefGameScreen(ScreenManager, GameOptions.Environment));
        }

        /// <summary>
        /// This level and the next two reuse the City theme; they have no theme of their own.
        /// </summary>
        void Level6Selected(object sender, PlayerIndexEventArgs e)
        {
            path = "Content/Levels/EnemyTestbed.xml";

            // Loads the background
            GameOptions.Theme.CurrentTheme = Scoring.PuzzleLevel.City;

            // Loads the level structure specified by the environment
            GameOptions.Environment = new Environment();

            ScreenManager.FileStream = System.IO.File.OpenRead(path);
            SaveAndLoad.LoadLevel(ScreenManager.FileStream, GameOptions.Environment);

            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new ThiefGameScreen(ScreenManager, GameOptions.Environment));
        }

        void Level7Selected(object sender, PlayerIndexEventArgs e)
        {
            path = "Content/Levels/Demo1.xml";

            // Loads the background
            GameOptions.Theme.CurrentTheme = Scoring.PuzzleLevel.City;

            // Loads the level structure specified by the environment
            GameOptions.Environment = new Environment();

            ScreenManager.FileStream = System.IO.File.OpenRead(path);
            SaveAndLoad.LoadLevel(ScreenManager.FileStream, GameOptions.Environment);

            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new ThiefGameScreen(ScreenManager, GameOptions.Environment));
        }

        void Level8Selected(object sender, PlayerIndexEventArgs e)
        {
            path = "Content/Levels/Challenge1.xml";

            // Loads the background
            GameOptions.Theme.CurrentTheme = Scoring.PuzzleLevel.City;

            // Loads the level structure specified by the environment
            GameOptions.Environment = new Environment();

            ScreenManager.FileStream = System.IO.File.OpenRead(path);
            SaveAndLoad.LoadLevel(ScreenManager.FileStream, GameOptions.Environment);

            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new ThiefGameScreen(ScreenManager, GameOptions.Environment));
        }

        void Level9Selected(object sender, PlayerIndexEventArgs e)
        {
            // The second challenge level uses the Village theme.
            path = "Content/Levels/Challenge2.xml";

            // Loads the background
            GameOptions.Theme.CurrentTheme = Scoring.PuzzleLevel.Village;

            // Loads the level structure specified by the environment
            GameOptions.Environment = new Environment();

            ScreenManager.FileStream = System.IO.File.OpenRead(path);
            SaveAndLoad.LoadLevel(ScreenManager.FileStream, GameOptions.Environment);

            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new ThiefGameScreen(ScreenManager, GameOptions.Environment));
        }
        #endregion

        /// <summary>
        /// Responds to user pressing the Cancel button.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        /// <summary>
        /// Loads the picture, sizes catPosition to the texture's pixel size, then starts the first
        /// pass just off the left edge.
        /// </summary>
        public override void Activate(bool instancePreserved)
        {
            base.Activate(instancePreserved);

            catPicture = Content.Load<Texture2D>(catPicPath);

            catPosition = new Rectangle(0, 0, catPicture.Width, catPicture.Height);

            randomPosition();
        }

        /// <summary>
        /// The base menu draws first, so the picture is painted on top of the menu in its own
        /// Begin/End batch.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Get the spritebatch from the ScreenManager
            base.Draw(gameTime);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();


            spriteBatch.Draw(catPicture, catPosition, Color.White);
            
            spriteBatch.End();
        }

        /// <summary>
        /// Checking before moving means a picture that has just left is reset and then advanced
        /// once in the same frame, so it enters at X = -Width + randomXVel.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (isOffScreen(catPosition) == true)
            {
                randomPosition();
            }

            catPosition.X += randomXVel;
        }

        /// <summary>
        /// Starts a new pass with a fresh speed. X = -Width puts the right edge exactly at the left
        /// border, which isOffScreen does not count as off-screen because its test is strict. Y
        /// keeps the whole picture inside the viewport's height.
        /// </summary>
        public void randomPosition()
        {
            randomXVel = Random.Next(minSpeed, maxSpeed);

            catPosition.X = -catPosition.Width;
            catPosition.Y = Random.Next(0, ViewPort.Height - catPosition.Height);
        }

        /// <summary>
        /// It uses catPosition for its test. For example, with a 100-pixel-wide picture and a
        /// 1280-pixel viewport, the picture is counted off-screen once X exceeds 1380. With
        /// positive speeds, the left test only fires if X was set further left.
        /// </summary>
        public bool isOffScreen(Rectangle rect)
        {
            //This code checks if the rect is completely offscreen in X direction
            if (catPosition.X < -catPosition.Width || catPosition.X > ViewPort.Width + catPosition.Width)
            {
                //Offscreen in X direction
                return true;
            }
            //This code checks if the rect is completely offscreen in Y direction
            if (catPosition.Y < 0 || catPosition.Y > ViewPort.Height)
            {
                //Offscreen in Y direction
                return true;
            }
            //Rect is not offscreen
            return false;
        }
    }
}
