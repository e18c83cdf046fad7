using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Shadow_Thief.Levels;
using Microsoft.Xna.Framework.GamerServices;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using Shadow_Thief.Scoring;

namespace Shadow_Thief
{
    /// <summary>
    /// World map for choosing levels; the thief can only move up to the last completed level, and
    /// trial mode cuts the range down.
    /// </summary>
    class MapScreen : MenuScreen
    {
        Texture2D map, thief, lvl1, lvl2, lvl3, lvl4,lvl5;
        ContentManager content;
        String picPath;
        List<Vector2> coord = new List<Vector2>();
        List<Vector2> labels = new List<Vector2>();

        String trialMessage = "--Trial Mode!!!--";
        int currentSelection;
        Vector2 upThreshold = new Vector2(0,-.75f), downThreshold = new Vector2(0,.75f);
        Vector2 thiefPosition;
        int levelCount;
        SpriteFont font;
        int lastCompleted;
        List<Vector2> list = new List<Vector2>();
        List<Texture2D> names = new List<Texture2D>();
        
        /// <summary>
        /// Constructor, sets up the map positions, labels and the level menu entry
        /// </summary>
        public MapScreen()
            : base("Shadow Thief")
        {
            // Marker positions are indexed by level number, as are labels and names; selection
            // indexes them directly.
            coord.Add(new Vector2(250, 570));//se
            coord.Add(new Vector2(900, 530));//e
            coord.Add(new Vector2(500,350));//nw
            coord.Add(new Vector2(780,300));//ne 
            labels.Add(new Vector2(75,500));
            labels.Add(new Vector2(950,450));
            labels.Add(new Vector2(275,325));
            labels.Add(new Vector2(850,225));
            picPath = "WorldMapScroll";

            thiefPosition = coord.ElementAt(0);
            
            MenuEntry level1Entry = new MenuEntry("Level1");
            level1Entry.Selected += Level1EntrySelected;
            MenuEntries.Add(level1Entry);
            
            // Highest selectable index, not a count: indices 0 to levelCount are accepted.
            levelCount = 3; //=============if level number changes this number needs to be changed!!!!
            SetLevelCompleted();
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
            {
                // Trial mode pins both the reached and the maximum level to the trial limit.
                lastCompleted = GameOptions.trialLvlCount;
                levelCount = GameOptions.trialLvlCount;
            }
  

        }

        /// <summary>
        /// Clamps progress to the range 0 to levelCount; going beyond it in trial mode raises the
        /// buy prompt once.
        /// </summary>
        protected void SetLevelCompleted()
        {
            // Needs StatsTracker set before this screen is built, since it is called from the
            // constructor.
            lastCompleted = GameOptions.StatsTracker.GetLevelCompleted(null,GameOptions.Gamertag);
            if (lastCompleted < 0)
                lastCompleted = 0;
            if (lastCompleted > levelCount)
            {
                lastCompleted = levelCount;
                // The flag checks keep the alert from being raised again on every update.
                if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode && !GameOptions.ShowBuyGame && !GameOptions.RaiseAlertForGameFinished)
                {
                    GameOptions.ShowBuyGame = true;
                    GameOptions.RaiseAlertForGameFinished = true;
                }
                    
                
            }
        }

        /// <summary>
        /// Event handler for when the Level1 menu entry is selected.
        /// </summary>
        void Level1EntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Indices 3 and 4 map to levels whose marker positions stop at index 3 and label lists
            // stop at 3.
            if (currentSelection >= 0 && currentSelection <= levelCount)
            {
                String levelPath = "Content/Levels/";
                switch (currentSelection)
                {
                    case 0:
                        levelPath += "Farmlands";
                        GameOptions.Theme.CurrentTheme = PuzzleLevel.Farm;
                        break;
                    case 1:
                        levelPath += "Village";
                        GameOptions.Theme.CurrentTheme = PuzzleLevel.Village;
                        break;
                    case 2:
                        levelPath += "City";
                        GameOptions.Theme.CurrentTheme = PuzzleLevel.City;
                        break;
                    case 3:
                        levelPath += "Mountains";
                        GameOptions.Theme.CurrentTheme = PuzzleLevel.Mountains;
                        break;
                    case 4:
                         levelPath += "Palace";
                        GameOptions.Theme.CurrentTheme = PuzzleLevel.Palace;
                        
                        break;
                    default:
                        break;
                }

                levelPath += ".xml";
               
                
                Environment level = new Environment();
                // The opened stream is kept on ScreenManager so it outlives this handler.
                ScreenManager.FileStream = File.OpenRead(levelPath);
                SaveAndLoad.LoadLevel(ScreenManager.FileStream, level);
                
                LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                                   new ThiefGameScreen(ScreenManager, level));
            }
        }


        /// <summary>
        /// Loads the map, thief and level name textures and the font.
        /// </summary>
        /// <param name="instancePreserved">whether the screen instance was preserved</param>
        public override void Activate(bool instancePreserved)
        {
            if (!instancePreserved)
            {
                if (content == null)
                    content = new ContentManager(ScreenManager.Game.Services, "Content");
                map = content.Load<Texture2D>(picPath);
                thief = content.Load<Texture2D>("Menus/Thief_Map");
                font = content.Load<SpriteFont>("Fonts/menufont360");
                lvl1    = content.Load<Texture2D>("Menus/Farmlands");
                lvl2    = content.Load<Texture2D>("Menus/TezukaVillage");
                lvl3    = content.Load<Texture2D>("Menus/HanakoCity");
                lvl4    = content.Load<Texture2D>("Menus/MistyMountain");
                names.Add(lvl1);
                names.Add(lvl2);
                names.Add(lvl3);
                names.Add(lvl4);
                // Resets progress that falls outside the range to the first level.
                if (lastCompleted < 0 || lastCompleted > levelCount)
                    lastCompleted = 0;
            }
        }

        /// <summary>
        /// Releases the textures and font this screen's own content manager loaded.
        /// </summary>
        public override void Unload()
        {
            content.Unload();
        }


        /// <summary>
        /// Checks to see if the thief can move to another level that is selected by key or stick presses
        /// </summary>
        /// <param name="gameTime">time passed in the game</param>
        /// <param name="otherScreenHasFocus"></param>
        /// <param name="coveredByOtherScreen"></param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Progress is refreshed every frame, so selection is pulled back whenever it is past
            // the last completed level.
            SetLevelCompleted();
            if (currentSelection > lastCompleted)
                DecrementSelected();
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

        }


        /// <summary>
        /// Handles the input that will be used for the level screen (mainly for back button within here)
        /// </summary>
        /// <param name="gameTime">time passed in the game</param>
        /// <param name="input">the class being used to handle input</param>
        public override void HandleInput(GameTime gameTime, InputHelper input)
        {
            base.HandleInput(gameTime, input);

            //if B button is Pressed
            if (input.IsCurPress(Buttons.B))
            {
                ExitScreen();
            }            

        }

        /// <summary>
        /// Event handler for when the Up key is pressed.
        /// </summary>
        protected override void IncrementSelected()
        {
            // Moves the thief up one level; the loop keeps stepping back while the selection is at
            // or past levelCount, which stops at 0.
            do
            {
                if (currentSelection != 0)
                {
                    currentSelection--;
                    thiefPosition = coord.ElementAt(currentSelection);
                }
            } while (currentSelection >= levelCount);
        }

        /// <summary>
        /// Event handler for when the Down key is pressed.
        /// </summary>
        protected override void DecrementSelected()
        {
            // Moves forward only into completed levels and never beyond levelCount.
            if (currentSelection < lastCompleted && currentSelection + 1 <= levelCount)
            {
                currentSelection++;
                thiefPosition = coord.ElementAt(currentSelection);
            }
        }

        /// <summary>
        /// Draws the map, the thief and the level names onto the screen
        /// </summary>
        /// <param name="gameTime">time passed in the game</param>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);
            // The thief sprite is centred on its marker.
            Rectangle thiefRec = new Rectangle((int)thiefPosition.X - thief.Width / 2, (int)thiefPosition.Y - thief.Height / 2, thief.Width, thief.Height );
            
            spriteBatch.Begin();
            spriteBatch.Draw(map, fullscreen,
                             new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha));
            spriteBatch.Draw(thief, thiefRec, Color.White);
            for(int x = 0; x < labels.Count(); x++)
            {
                // Reached levels are labelled in white and locked ones in black.
                if(x <= lastCompleted)
                {
                    spriteBatch.Draw(names.ElementAt(x),labels.ElementAt(x), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
                }
                else
                {
                    spriteBatch.Draw(names.ElementAt(x), labels.ElementAt(x), null, Color.Black, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
                }
            }
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
            {
                // Width minus width is 0, so the trial notice is drawn at the top-left corner,
                // scaled 3 times.
                spriteBatch.DrawString(font, trialMessage, new Vector2(fullscreen.Width - fullscreen.Width, fullscreen.Height - fullscreen.Height), Color.Red, 0, new Vector2(0, 0), 3.0f, SpriteEffects.None, 0);
            }

            spriteBatch.End();

            
            


        }
    }
}
