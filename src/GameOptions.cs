/*
 * Holds the game-wide settings and shared runtime state as static members, so any screen or level
 * object reads and writes the same values without passing them around. It covers screen size and
 * sprite sort mode, the physics collision categories, the draw-layer depths, player and camera
 * tuning, and flags for saving and trial mode. Two setters also act on their own values:
 * PlayerController marks a player as chosen, and Gamertag only returns a name after that.
 * PlayMusic and PlaySoundEffects stop or restart audio through ScreenManager.BackgroundMusic,
 * Sounds and Environment.Player, so those should be assigned before the toggles are flipped.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using FarseerPhysics.Dynamics;

using Shadow_Thief.Levels;
using Shadow_Thief.LevelComponents.Triggers;
using Microsoft.Xna.Framework.Graphics;
using Shadow_Thief.Scoring;
namespace Shadow_Thief
{
    public class GameOptions
    {
        public static int ScreenWidth = 1280, ScreenHeight = 720;
        public static SpriteSortMode DrawingSortMode = SpriteSortMode.Immediate;

        public static Microsoft.Xna.Framework.Storage.StorageDevice Storage = null;

        /// <summary>
        /// PlayMusic asks this bank for a new cue when music is turned back on, so it must be
        /// loaded before that happens.
        /// </summary>
        public static SoundBank Sounds;//yes this does need to be a static field.

        /// <summary>
        /// Each category is a distinct Farseer bit, Cat1 to Cat8, so they can be ORed together into
        /// CollidesWith masks without overlapping.
        /// </summary>
        public static Category PhysicalCollisionCategory = Category.Cat1;
        public static Category ShadowCollisionCategory = Category.Cat2;
        public static Category GroundCollisionCategory = Category.Cat3;
        public static Category BlossomCollisionCategory = Category.Cat4;
        public static Category IgnorePlayerCollisionCategory = Category.Cat5;
        public static Category SpikeCollisionCategory = Category.Cat6;
        public static Category RopeCollisionCategory = Category.Cat7;
        public static Category WaterCollisionCategory = Category.Cat8;
        
        /// <summary>
        /// Every layer property returns 0.0f, so all sprites share one layer depth and their order
        /// comes from the order of the draw calls.
        /// </summary>
        public static float BackgroundLayer
        {
            get { return 0.0f; }
        }
        public static float PlatformLayer
        {
            get { return 0.0f; }
        }

        public static float InteractiveObjectsLayer
        {
            get { return 0.0f; }
        }

        public static float ShadowLayer
        {
            get { return 0.0f; }
        }

        public static float PlayerLayer
        {
            get { return  0.0f; }
        }
        public static float ForegroundLayer
        {
            get { return 0.0f; }
        }
        public static float GameObjectShadowFactor = 0.5f;
        public static float ShadowAlphaMultiplier = 25f;

        public static float CameraZoom = 50f;
        public static float PlayerDistanceFromCamera = 2f;
        public static int MaxPlayerVelocity = 2;
        public static int JumpVelocity = 3;
        public static float PlayerShadowFactor = .15f;

        public static Environment Environment;
        public static Vector2 AmbientLightOffset = new Vector2(.5f, .5f);

        public static bool GodMode = false;
        public static bool InvisibleToEnemies = false;

        //Default stun time for an enemy
        public static int StunTime = 3;

        /// <summary>
        /// The TimeSpan arguments are days, hours, minutes, seconds and milliseconds, so this is a
        /// 400 millisecond cooldown.
        /// </summary>
        public static TimeSpan shdCooldown = new TimeSpan(0, 0, 0, 0, 400);

        //Player height
        public static float PlayerHeight = 75.5f;

        private static PlayerIndex playerController = PlayerIndex.One;

        /// <summary>
        /// Assigning a controller also sets activePlayerChosen, and from then on Gamertag returns a
        /// name instead of null.
        /// </summary>
        public static PlayerIndex PlayerController
        {
            get { return playerController; }
            set 
            { 
                playerController = value;
                activePlayerChosen = true;
            }
        }

        private static bool activePlayerChosen = false;

        public static float SoundEffectVolume = .35f;

        /// <summary>
        /// Returns null until a controller is chosen. After that it returns the signed-in gamer's
        /// tag, or the PlayerIndex name when nobody is signed in on that controller or the game
        /// runs in trial mode; for example, PlayerIndex.Two with no gamer gives "Two".
        /// </summary>
        public static string Gamertag 
        {
            get 
            {
                if (ActivePlayerChosen) 
                {
                    return (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[GameOptions.PlayerController] != null 
                                                                && !Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                                                                ? Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[GameOptions.PlayerController].Gamertag
                                                                : GameOptions.PlayerController.ToString();
                }
                else return null;
            }
        }

        /// <summary>
        /// Setting this to false makes Gamertag return null again, while PlayerController keeps its
        /// value.
        /// </summary>
        public static bool ActivePlayerChosen 
        { 
            get { return activePlayerChosen; }
            set { activePlayerChosen = value; }
        }


        public static string SerializedLevelState;
        public static Shadow_Thief.Scoring.ScoringService StatsTracker;

        public static float DeathDelayTimer { get; set; }

        public static Theme Theme = new Theme();
        
        private static bool playMusic = true;
        public static bool PlayMusic 
        { 
            get { return playMusic; }
            // Turning music back on fetches a fresh cue by name before playing, since a stopped
            // XACT cue cannot be played again. Music that is already on is left playing.
            set
            {
                // A stop is sent whenever music is switched off, even if it was already off.
                if (!value && ScreenManager.BackgroundMusic != null)
                {
                    ScreenManager.BackgroundMusic.Stop(AudioStopOptions.Immediate);
                }
                // The check reads playMusic before it is updated at the end of the setter, so a
                // new cue only starts when music goes from off to on.
                if (value && !playMusic && ScreenManager.BackgroundMusic != null)
                {
                    ScreenManager.BackgroundMusic = Sounds.GetCue(ScreenManager.BackgroundMusic.Name);
                    ScreenManager.BackgroundMusic.Play();
                }

                playMusic = value;
            }
        }

        private static bool playSoundEffects = true;
        public static bool PlaySoundEffects 
        {
            get { return playSoundEffects; }
            set
            {
                // Turning effects off stops the player's current sounds only when a level with a
                // player exists; turning them on restarts nothing.
                if (!value && Environment != null && Environment.Player != null)
                {
                    Environment.Player.StopSounds(AudioStopOptions.Immediate);   
                }

                playSoundEffects = value; 
            }
        }

        /// <summary>
        /// The Vector4 components run from 0 to 1, giving a dark grey at two-thirds alpha.
        /// </summary>
        public static Color backgroundColor = new Color(new Vector4(.2f, .2f, .2f, .6666666666666666666666666666f));

        /// <summary>
        /// The conversion runs once, when the class is initialised, so it uses whatever
        /// display-to-simulation ratio ConvertUnits has at that moment.
        /// </summary>
        public static float UpdateDistance = ConvertUnits.ToSimUnits(2000);
        
        public static bool CurrentlySaving = false;
        public static bool SavesAllowedByPlayer = true;
        /// <summary>
        /// In trial mode MapScreen sets both its level count and its last-completed index to this
        /// value.
        /// </summary>
        public static int trialLvlCount = 1; //IF THE LEVEL NUMBER CHANGES THIS NEEDS TO GET CHANGED AS WELL!!!
        public static bool RaiseAlertForPlayerSignOut = false;
        public static bool GoToTitle = false;
        /// <summary>
        /// MapScreen sets this together with ShowBuyGame when a trial player's completed level
        /// passes the level count.
        /// </summary>
        public static bool RaiseAlertForGameFinished { get; set; }
        public static Texture2D SaveGameImage;
        public static bool ShowBuyGame { get; set; }
        public static LevelComponents.Triggers.EndPoint EndPoint;
    }
}
