/*
 * Holds the textures and asset names that change with the level theme, and loads them through a
 * ContentManager. Setting CurrentTheme stores the theme and, if CManager is already assigned,
 * calls LoadThemeContent, which fills the texture fields and rebuilds the Background layer list.
 * The name-choosing properties and ParrallaxLayers switch on GameOptions.Theme.CurrentTheme, the
 * shared instance, rather than on the field of the instance doing the load. ForegroundImage maps
 * an asset name back to the field loaded under that name, so it returns null for those fields
 * until LoadThemeContent has run.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Shadow_Thief.Scoring;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace Shadow_Thief.Levels
{
    /// <summary>
    /// A class to contain all the resources for the themed levels.
    /// </summary>
    public class Theme
    {
        /// <summary>
        /// These aliases let callers name a theme through Theme instead of PuzzleLevel; Farmlands
        /// maps to PuzzleLevel.Farm and is the only alias whose name differs from its value.
        /// </summary>
        public const PuzzleLevel Farmlands = PuzzleLevel.Farm;
        public const PuzzleLevel Village = PuzzleLevel.Village;
        public const PuzzleLevel City = PuzzleLevel.City;
        public const PuzzleLevel Mountains = PuzzleLevel.Mountains;
        public const PuzzleLevel Palace = PuzzleLevel.Palace;

        /// <summary>
        /// These gameplay textures stay null until LoadThemeContent runs. CheckPoint is the sheet
        /// the Checkpoint class reads through GameOptions.Theme when it loads its animations.
        /// </summary>
        public Texture2D PuzzleObject;
        public Texture2D PlayerSpriteSheet;
        public Texture2D GuardSpriteSheet;
        public Texture2D InvisibleImage;
        public Texture2D Ground;
        public Texture2D CheckPoint;
        public Texture2D Spikes;
        public Texture2D Rope;
        public Texture2D RopeEnd;
        public Texture2D Light1;
        public Texture2D Fireflies;
        public Texture2D Boat;
        public Texture2D CherryBlossomTree;
        public Texture2D CherryBlossom;
        public Texture2D Dock;
        public Texture2D Water;
        public Texture2D Fireworks;
        /// <summary>
        /// LoadThemeContent assigns a brand new list here on each call, so any reference to the old
        /// list held elsewhere keeps the previous theme's layers.
        /// </summary>
        public List<ParrallaxLayer> Background;

        /// <summary>
        /// ForegroundImage returns these foreground textures, keyed by the asset name each one is
        /// loaded under.
        /// </summary>
        public Texture2D SmallBoatImage;
        public Texture2D wheelbarrowImage;
        public Texture2D SmallTowerImage;
        public Texture2D BigTowerImage;
        public Texture2D groundblockImage;
        public Texture2D watertilegroundImage;
        public Texture2D watertileImage;
        public Texture2D DockImage;

        public Texture2D CityHouse1Image;
        public Texture2D CityHouse2Image;
        public Texture2D CityHouse3Image;
        public Texture2D CityHouse4Image;
        public Texture2D CityHouse5Image;
        public Texture2D CityHouse6Image;
        public Texture2D CityHouse7Image;
        public Texture2D CaveImage;
        public Texture2D Cave02Image;
        public Texture2D LargePlatformImage;
        public Texture2D PlateauImage;
        public Texture2D SmallPlatform01Image;
        public Texture2D TurtlesImage;
        public Texture2D Wall03Image;

        public Texture2D smallbridgenewImage;

        public Texture2D smallbuildingImage;

        public Texture2D ZenTowerImage;


        /// <summary>
        /// This must be assigned before CurrentTheme is set, or the setter stores the theme without
        /// loading anything. LoadThemeContent calls Load on it directly, so calling that method
        /// while this is null throws.
        /// </summary>
        public ContentManager CManager;
        /// <summary>
        /// This is the backing field for CurrentTheme, and only the property's getter and setter
        /// touch it.
        /// </summary>
        PuzzleLevel currentTheme;

        /// <summary>
        /// Base constructor
        /// </summary>
        public Theme()
        {
        }

        /// <summary>
        /// Loads the theme specific return shared content
        /// </summary>
        public void LoadThemeContent()
        {
            // PuzzleObjectImage is read on this instance while the other theme-dependent names
            // below come from GameOptions.Theme. Every one of those getters switches on
            // GameOptions.Theme.CurrentTheme, so the chosen name is the same whichever instance is
            // asked.
            PuzzleObject = CManager.Load<Texture2D>(PuzzleObjectImage);
            // The player, guard and hidden-effect sheets use fixed asset names, so they are the
            // same for every theme.
            PlayerSpriteSheet = CManager.Load<Texture2D>("_SuniSpriteSheet");
            GuardSpriteSheet = CManager.Load<Texture2D>("_GuardSheet");
            InvisibleImage = CManager.Load<Texture2D>("_HiddenFxSheet");
            // Ground and groundblockImage load the same asset name, as do Dock with DockImage
            // and Water with watertileImage; ContentManager hands back its cached copy for a name
            // it has already loaded.
            Ground = CManager.Load<Texture2D>("groundblock");
            CheckPoint = CManager.Load<Texture2D>("CheckPointSheet");

            // Each of these names depends on the theme. For example, with Mountains Spikes loads
            // SharpRocks01 and Boat loads Turtles, while with City they load Spikes and SmallBoat.
            Spikes = CManager.Load<Texture2D>(GameOptions.Theme.SpikesImage);
            Rope = CManager.Load<Texture2D>(GameOptions.Theme.RopeImage);
            RopeEnd = CManager.Load<Texture2D>(GameOptions.Theme.RopeEndsImage);
            Light1 = CManager.Load<Texture2D>(GameOptions.Theme.Light1Image);
            // The firefly sheet uses a fixed name, like the sheets above.
            Fireflies = CManager.Load<Texture2D>("fireflySpritesheet");
            Boat = CManager.Load<Texture2D>(GameOptions.Theme.BoatImage);

            Dock = CManager.Load<Texture2D>("Dock");
            Water = CManager.Load<Texture2D>("watertile");

            // The layers are chosen from the theme in effect at call time, and they are loaded
            // through CManager, which is passed in as the manager argument.
            Background = ParrallaxLayers(CManager);

            // The foreground textures are loaded in the same way for every theme. ForegroundImage
            // later looks them up by these same asset names.
            SmallBoatImage = CManager.Load<Texture2D>("SmallBoat");
            SmallTowerImage = CManager.Load<Texture2D>("SmallTower");
            BigTowerImage = CManager.Load<Texture2D>("BigTower");
            groundblockImage = CManager.Load<Texture2D>("groundblock");
            watertilegroundImage = CManager.Load<Texture2D>("watertileground");
            watertileImage = CManager.Load<Texture2D>("watertile");
            DockImage = CManager.Load<Texture2D>("Dock");
            CityHouse1Image = CManager.Load<Texture2D>("CityHouse1");
            CityHouse2Image = CManager.Load<Texture2D>("CityHouse2");
            CityHouse3Image = CManager.Load<Texture2D>("CityHouse3");
            CityHouse4Image = CManager.Load<Texture2D>("CityHouse4");
            CityHouse5Image = CManager.Load<Texture2D>("CityHouse5");
            // This asset name contains a double space. The matching case in ForegroundImage must
            // repeat it exactly, or the lookup returns null.
            CityHouse6Image = CManager.Load<Texture2D>("CityHouse6 -  with doors inside");
            CityHouse7Image = CManager.Load<Texture2D>("CityHouse7");
            CaveImage = CManager.Load<Texture2D>("Cave");
            Cave02Image = CManager.Load<Texture2D>("Cave02");
            LargePlatformImage = CManager.Load<Texture2D>("LargePlatform");
            PlateauImage = CManager.Load<Texture2D>("Plateau");
            SmallPlatform01Image = CManager.Load<Texture2D>("SmallPlatform01");
            TurtlesImage = CManager.Load<Texture2D>("Turtles");
            Wall03Image = CManager.Load<Texture2D>("Wall-03");

            // These names contain spaces, and ForegroundImage's keys repeat them exactly.
            smallbridgenewImage = CManager.Load<Texture2D>("small bridge new");

            smallbuildingImage = CManager.Load<Texture2D>("small building");

            ZenTowerImage = CManager.Load<Texture2D>("ZenTower");


        }

        /// <summary>
        /// Sets the theme to display
        /// </summary>
        public PuzzleLevel CurrentTheme
        {
            get { return currentTheme; }
            // When this instance is GameOptions.Theme, storing the value first means the name
            // getters already see the new theme while LoadThemeContent runs.
            set
            {
                currentTheme = value;
                // With no ContentManager yet, only the value is stored. A later load needs
                // CurrentTheme set again once CManager exists, or a direct call to
                // LoadThemeContent.
                if (CManager != null)
                    LoadThemeContent();
            }
        }

        /// <summary>
        /// Music cue to play when playing this theme
        /// </summary>
        public string MusicCue
        {
            get
            {
                // All five PuzzleLevel values listed here get their own cue. Any other value falls
                // back to FarmLevel, the same cue Farm uses.
                switch (GameOptions.Theme.CurrentTheme)
                {
                    case PuzzleLevel.Palace:
                        return "ImperialPalace";
                    case PuzzleLevel.Farm:
                        return "FarmLevel";
                    case PuzzleLevel.City:
                        return "HanakoCity";
                    case PuzzleLevel.Mountains:
                        return "MistyMountains";
                    case PuzzleLevel.Village:
                        return "TezukaVillage";
                    default:
                        return "FarmLevel";
                }
            }
        }

        /// <summary>
        /// Gets the resource name of the puzzle object image to load
        /// </summary>
        public string PuzzleObjectImage
        {
            get
            {
                // Palace has no case, so it takes the default HayBail-02, just as Farm does.
                switch (GameOptions.Theme.CurrentTheme)
                {
                    case PuzzleLevel.Farm:
                        return "HayBail-02";
                    case PuzzleLevel.Village:
                        return "Vase";
                    case PuzzleLevel.City:
                        return "VaseCastle1";
                    case PuzzleLevel.Mountains:
                        return "Rock02";
                    default:
                        return "HayBail-02";
                }
            }
        }

        /// <summary>
        /// Spikes image to display based on the current theme
        /// </summary>
        /// <returns></returns>
        public string SpikesImage
        {
            get
            {
                // Only Mountains differs here; every other theme, including Palace and unknown
                // values, uses Spikes.
                switch (GameOptions.Theme.CurrentTheme)
                {
                    case PuzzleLevel.Mountains:
                        return "SharpRocks01";
                    default:
                        return "Spikes";
                }
            }
        }

        /// <summary>
        /// Rope image to display based on the current theme
        /// </summary>
        /// <returns></returns>
        public string RopeImage
        {
            get
            {
                // City and Palace use Chain. Farm, Village, Mountains and any unlisted value use
                // RopeTexture2.
                switch (GameOptions.Theme.CurrentTheme)
                {
                    case PuzzleLevel.Farm:
                    return "RopeTexture2";
                    case PuzzleLevel.Village:
                    return "RopeTexture2";
                    case PuzzleLevel.City:
                    return "Chain";
                    case PuzzleLevel.Mountains:
                    return "RopeTexture2";
                    case PuzzleLevel.Palace:
                    return "Chain";
                    default:
                    return "RopeTexture2";
                }
            }
        }

        /// <summary>
        /// Rope ends to be displayed based on the current theme
        /// </summary>
        /// <returns></returns>
        public string RopeEndsImage
        {
            get
            {
                // This switch pairs with RopeImage: the themes that get Chain (City and Palace)
                // get Stake02, and the rest get Stake02Wood.
                switch (GameOptions.Theme.CurrentTheme)
                {
                    case PuzzleLevel.Farm:
                        return "Stake02Wood";
                    case PuzzleLevel.Village:
                        return "Stake02Wood";
                    case PuzzleLevel.City:
                        return "Stake02";
                    case PuzzleLevel.Mountains:
                        return "Stake02Wood";
                    case PuzzleLevel.Palace:
                        return "Stake02";
                    default:
                        return "Stake02Wood";
                }
            }
        }

        /// <summary>
        /// Light image to be displayed based on the current theme
        /// </summary>
        /// <returns></returns>
        public string Light1Image
        {
            get
            {
                switch (GameOptions.Theme.CurrentTheme)
                {
                    case PuzzleLevel.Farm:
                        return "Lantern03";
                    case PuzzleLevel.Village:
                        return "Lantern10";
                    case PuzzleLevel.City:
                        return "Lantern06";
                    case PuzzleLevel.Mountains:
                        return "Lantern09";
                    // Palace has no lantern of its own and falls through to the default Lantern03,
                    // the same lantern Farm uses.
                    case PuzzleLevel.Palace:
                    default:
                        return "Lantern03";
                }
            }
        }

        /// <summary>
        /// Boat to transport the player in the train section
        /// </summary>
        /// <returns></returns>
        public string BoatImage
        {
            get
            {
                switch (GameOptions.Theme.CurrentTheme)
                {
                    // Mountains uses Turtles, the same asset name TurtlesImage loads. With that
                    // theme, Boat and TurtlesImage then refer to the texture loaded under one
                    // name.
                    case PuzzleLevel.Mountains:
                        return "Turtles";
                    default:
                        return "SmallBoat";
                }
            }
        }

        /// <summary>
        /// Parrallax background layers class
        /// </summary>
        /// <param name="content">Contentmanager refernece for loading images</param>
        /// <returns></returns>
        public List<ParrallaxLayer> ParrallaxLayers(ContentManager content)
        {
            // Each call builds and returns a new list. Textures come from the content argument, so
            // a caller may pass a manager other than CManager.
            List<ParrallaxLayer> layers = new List<ParrallaxLayer>();

            Texture2D pic; // this is the variable on what picture to load
            
        // The default label sits in the middle of the switch, but C# only takes it when no case
        // matches, so its position has no effect. Farm has its own case even though default also
        // loads farm textures.
        switch (GameOptions.Theme.CurrentTheme) // this is what decides what is drawn based on the theme
            {
                case PuzzleLevel.Farm:
                    {
                        pic = content.Load<Texture2D>("CityBKGSky");
                        // Every layer takes its source rectangle from the origin, nine texture
                        // widths wide and one texture tall. For example, a sky texture 512 pixels
                        // wide gives a rectangle 4608 wide at the texture's full height. Each
                        // position vector starts at x = -40, and the second argument falls from 7
                        // on the first layer down to 2.5 on the last.
                        layers.Add(new ParrallaxLayer(new Vector2(-40, -18), 7f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.025f, SpriteEffects.None, GameOptions.BackgroundLayer));

                        pic = content.Load<Texture2D>("farm_mountains");
                        layers.Add(new ParrallaxLayer(new Vector2(-40, -9), 5f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.02f, SpriteEffects.None, GameOptions.BackgroundLayer));

                        // Farm reuses the grass and mountain textures of the default branch, but
                        // with y offsets of -9, -8.5, -4.5 and -3 instead of -1, 3.5, 11.5 and -1.
                        pic = content.Load<Texture2D>("farm_grass02");
                        layers.Add(new ParrallaxLayer(new Vector2(-40, -8.5f), 4f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.015f, SpriteEffects.None, GameOptions.BackgroundLayer));

                        pic = content.Load<Texture2D>("farm_grass01");
                        layers.Add(new ParrallaxLayer(new Vector2(-40, -4.5f), 3f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.01f, SpriteEffects.None, GameOptions.BackgroundLayer));

                        pic = content.Load<Texture2D>("farm_grass03");
                        layers.Add(new ParrallaxLayer(new Vector2(-40, -3), 2.5f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.01f, SpriteEffects.None, GameOptions.BackgroundLayer));
                        break;
                    }
                // This branch is reached only by PuzzleLevel values without a case of their own.
                // It starts from farmland_background rather than the CityBKGSky texture that every
                // named theme uses first.
                default: // used for any theme without its own layers
                    {
                        pic = content.Load<Texture2D>("farmland_background");
                        layers.Add(new ParrallaxLayer(new Vector2(-40, -10), 7f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.025f, SpriteEffects.None, GameOptions.BackgroundLayer));

                        pic = content.Load<Texture2D>("farm_mountains");
                        layers.Add(new ParrallaxLayer(new Vector2(-40, -1), 5f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.02f, SpriteEffects.None, GameOptions.BackgroundLayer));

                        pic = content.Load<Texture2D>("farm_grass02");
                        layers.Add(new ParrallaxLayer(new Vector2(-40, 3.5f), 4f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.015f, SpriteEffects.None, GameOptions.BackgroundLayer));

                        pic = content.Load<Texture2D>("farm_grass01");
                        layers.Add(new ParrallaxLayer(new Vector2(-40, 11.5f), 3f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.01f, SpriteEffects.None, GameOptions.BackgroundLayer));

                        pic = content.Load<Texture2D>("farm_grass03");
                        // This last layer uses 0.035f, whereas the Farm branch's farm_grass03
                        // layer uses 0.01f. The Mountains and Palace set also ends with 0.035f.
                        layers.Add(new ParrallaxLayer(new Vector2(-40, -1), 2.5f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.035f, SpriteEffects.None, GameOptions.BackgroundLayer));
                        break;
                    }
                // City builds only three layers: the sky plus two city layers, with second
                // arguments of 7, 5 and 3.
                case PuzzleLevel.City:
                    {
                        pic = content.Load<Texture2D>("CityBKGSky");
                        layers.Add(new ParrallaxLayer(new Vector2(-40, -16), 7f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.0125f, SpriteEffects.None, GameOptions.BackgroundLayer));
        
                        pic = content.Load<Texture2D>("CityBKGLayer2");
                        layers.Add(new ParrallaxLayer(new Vector2(-40, -17), 5f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.01f, SpriteEffects.None, GameOptions.BackgroundLayer));
    
                        pic = content.Load<Texture2D>("CityBKGLayer1");
                        layers.Add(new ParrallaxLayer(new Vector2(-40, -12), 3f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.0075f, SpriteEffects.None, GameOptions.BackgroundLayer));
                        break;
                    }
                // Village builds four layers, the shared sky followed by Village03, Village02 and
                // Village01, with y offsets of -28, -23.5 and -15.5.
                case PuzzleLevel.Village:
                    {
                        pic = content.Load<Texture2D>("CityBKGSky");
                        layers.Add(new ParrallaxLayer(new Vector2(-40, -16), 7f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.0125f, SpriteEffects.None, GameOptions.BackgroundLayer));

                        pic = content.Load<Texture2D>("Village03");
                        layers.Add(new ParrallaxLayer(new Vector2(-40, -28), 5f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.02f, SpriteEffects.None, GameOptions.BackgroundLayer));

                        pic = content.Load<Texture2D>("Village02");
                        layers.Add(new ParrallaxLayer(new Vector2(-40, -23.5f), 4f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.015f, SpriteEffects.None, GameOptions.BackgroundLayer));

                        pic = content.Load<Texture2D>("Village01");
                        layers.Add(new ParrallaxLayer(new Vector2(-40, -15.5f), 3f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.01f, SpriteEffects.None, GameOptions.BackgroundLayer));
                        break;
                    }
                // Mountains and Palace share one identical set of five layers, so changing it here
                // changes both themes.
                case PuzzleLevel.Mountains:
                case PuzzleLevel.Palace:
                    {
                        pic = content.Load<Texture2D>("CityBKGSky");
                        layers.Add(new ParrallaxLayer(new Vector2(-40, -20), 7f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.0125f, SpriteEffects.None, GameOptions.BackgroundLayer));

                        pic = content.Load<Texture2D>("Bkg03Mountains");
                        layers.Add(new ParrallaxLayer(new Vector2(-40, -31), 5f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.02f, SpriteEffects.None, GameOptions.BackgroundLayer));

                        pic = content.Load<Texture2D>("Bkg04Mist2");
                        layers.Add(new ParrallaxLayer(new Vector2(-40, -30), 4f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.015f, SpriteEffects.None, GameOptions.BackgroundLayer));

                        pic = content.Load<Texture2D>("Bkg05Grass");
                        layers.Add(new ParrallaxLayer(new Vector2(-40, -18), 3f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.01f, SpriteEffects.None, GameOptions.BackgroundLayer));

                        pic = content.Load<Texture2D>("Bkg06Mist1");
                        layers.Add(new ParrallaxLayer(new Vector2(-40, -25), 2.5f, pic,
                            new Rectangle(0, 0, (pic.Width * 9), pic.Height), 0, Vector2.Zero, 0.035f, SpriteEffects.None, GameOptions.BackgroundLayer));
                        break;
                    }
            }

            // The list is never empty, since every branch, default included, adds at least three
            // layers: Farm, default, Mountains and Palace add five, Village four and City three.
            return layers;
        }
        /// <summary>
        /// This maps a foreground asset name to the texture field loaded under that name. The match
        /// is exact and case-sensitive, and an unknown name or a null string returns null, so
        /// callers must handle a null texture.
        /// </summary>
        public Texture2D ForegroundImage(string foregroundImage)
        {
            switch (foregroundImage)
            {
                // Each key here is the same string LoadThemeContent passes to Load for the field
                // it returns, so renaming an asset means changing both places.
                case "SmallBoat":
                    return SmallBoatImage;
                case "wheelbarrow":
                    return wheelbarrowImage;
                case "SmallTower":
                    return SmallTowerImage;
                case "BigTower":
                    return BigTowerImage;
                case "groundblock":
                    return groundblockImage;
                case "watertileground":
                    return watertilegroundImage;
                case "watertile":
                    return watertileImage;
                case "Dock":
                    return DockImage;

                case "CityHouse1":
                    return CityHouse1Image;

                case "CityHouse2":
                    return CityHouse2Image;

                case "CityHouse3":
                    return CityHouse3Image;

                case "CityHouse4":
                    return CityHouse4Image;

                case "CityHouse5":
                    return CityHouse5Image;

                // This key keeps the double space found in the asset name loaded for
                // CityHouse6Image.
                case "CityHouse6 -  with doors inside":
                    return CityHouse6Image;

                case "CityHouse7":
                    return CityHouse7Image;

                case "Cave":
                    return CaveImage;


                case "Cave02":
                    return Cave02Image;

                case "LargePlatform":
                    return LargePlatformImage;

                case "Plateau":
                    return PlateauImage;

                case "SmallPlatform01":
                    return SmallPlatform01Image;

                case "Turtles":
                    return TurtlesImage;

                case "Wall-03":
                    return Wall03Image;

                // Keys with spaces must match the loaded asset names character for character.
                case "small bridge new":
                    return smallbridgenewImage;

                case "small building":
                    return smallbuildingImage;

                case "ZenTower":
                    return ZenTowerImage;

                // Any name not listed above, including one that differs only in letter case,
                // returns null.
                default:
                    return null;
            }
        }
    }
}
