/*
 * Runs one level of play: it loads the shared GameOptions.Environment, sorts the level objects
 * into lantern, shadow-enemy and enemy lists, and creates the player at the spawn point. Events
 * link the parts: EndLevel leads to stats, saving and a StatScreen; player death frees the camera;
 * a new player or a reloaded environment hooks it again. Each unobstructed update rebuilds the
 * level from saved state if a checkpoint reset is flagged, then updates the environment, steps
 * physics and updates the player in that order. Draw renders background, props, shadows, objects,
 * player and ground in separate batches, using an outline shader while the player is in shadow
 * mode.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

#endregion

#region using statements
using Shadow_Thief.Animation;
using Shadow_Thief.AI;
using Shadow_Thief.LevelComponents;
using Shadow_Thief.LevelComponents.Triggers;
using Shadow_Thief.Enemies;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;
using Shadow_Thief.Scoring;
#endregion


namespace Shadow_Thief
{
    /// <summary>
    /// Screen for the main game
    /// </summary>
    class ThiefGameScreen : GameScreen
    {
        #region Fields

        // List of all gameobjects in the enviornment
        List<GameObject> gameObjects = new List<GameObject>();

        // List of all lanterns to pass to shadow enemies in the enviornment
        List<EvilLantern> evilLanList = new List<EvilLantern>();

        // List of all shadow enemies in the enviornment
        List<ShadowEnemy> shEnemList = new List<ShadowEnemy>();

        // List of all enemies in the enviornment
        List<Enemy> EnemyList = new List<Enemy>();

        /// <summary>
        /// Set to 20 units downward in the constructor.
        /// </summary>
        protected Vector2 gravity;

        /// <summary>
        /// Camera
        /// </summary>
        public Camera2D camera;

        /// <summary>
        /// Boundries
        /// </summary>
        protected Vector2 cameraOrigin;

        /// <summary>
        /// Default player position
        /// </summary>
        protected Vector2 defaultPlayerLoc;

        /// <summary>
        /// Force and torque
        /// </summary>
        float _agentForce;
        /// <summary>
        /// Stored by SetUserAgent together with the agent body.
        /// </summary>
        float _agentTorque;

        Body _userAgent;
        /// <summary>
        /// Orthographic projection built from the screen size in the constructor.
        /// </summary>
        Matrix projection;

        /// <summary>
        /// Outline shader loaded in LoadContent and applied to most draw passes while the player is
        /// in shadow mode.
        /// </summary>
        Effect effect;

        /// <summary>
        /// Seconds used for both the transition on and the transition off.
        /// </summary>
        double transitionTime;
        #endregion


        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public ThiefGameScreen()
        {

        }

        /// <summary>
        /// Stores the environment globally first, because LoadContent, Update and Draw all read it
        /// through GameOptions rather than through a field.
        /// </summary>
        public ThiefGameScreen(ScreenManager manager, Environment environ)
        {
            GameOptions.Environment = environ;


            BackgroundMusicCue = GameOptions.Theme.MusicCue;
            gravity = Vector2.UnitY * 20;

            transitionTime = 0.75;

            TransitionOnTime = TimeSpan.FromSeconds(transitionTime);
            TransitionOffTime = TimeSpan.FromSeconds(transitionTime);

            //Camera w/ res, default gets 720p
            camera = new Camera2D(new Vector2(GameOptions.ScreenWidth, GameOptions.ScreenHeight));
            //Camera X,Y position
            camera.Position = ConvertUnits.ToSimUnits(new Vector2(GraphicsDeviceManager.DefaultBackBufferWidth / 2, GraphicsDeviceManager.DefaultBackBufferHeight / 2));
            //Camera zoom

            camera.Zoom = 40.0f;

            // Maps pixel coordinates with the origin at the top-left and y pointing down onto clip
            // space, with depth from 0 to 1.
            projection = Matrix.CreateOrthographicOffCenter(0f, GameOptions.ScreenWidth,
                GameOptions.ScreenHeight, 0f, 0f, 1f);
        
            //Default player location
            defaultPlayerLoc = ConvertUnits.ToSimUnits(new Vector2(0, 0));
        }


        /// <summary>
        /// Only records the body and its force and torque in fields.
        /// </summary>
        protected void SetUserAgent(Body agent, float force, float torque)
        {
            _userAgent = agent;
            _agentForce = force;
            _agentTorque = torque;

        }

        #endregion

        #region Initialization
        /// <summary>
        /// Requires GameOptions.Environment to be set already; if its World is null the level is
        /// not loaded and no player is created.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            effect = ScreenManager.Content.Load<Effect>("OutlineShader");

            if (GameOptions.Environment.World != null)
            {
                // Fallback spawn at (5, 25), used only if the level has no PlayerSpawn object.
                PlayerSpawn PlayerSpawn = new PlayerSpawn(GameOptions.Environment.World, new Vector2(5f, 25f));


                // Initializes all the stuff in the enviornment
                GameOptions.Environment.LoadContent(ScreenManager.Content);

                // Get enviornment objects
                gameObjects = GameOptions.Environment.getObjectList();

                // The type checks are independent, so an object that matches several types goes
                // into every list it matches.
                foreach(GameObject curObj in gameObjects)
                {
                    // Get all EvilLanterns and put them in one list
                    if (curObj is EvilLantern)
                    {
                        evilLanList.Add(curObj as EvilLantern);
                    }

                    // Get all shadow enemies
                    if (curObj is ShadowEnemy)
                    {
                        shEnemList.Add(curObj as ShadowEnemy);
                    }

                    // Get all enemies
                    if (curObj is Enemy)
                    {
                        EnemyList.Add(curObj as Enemy);
                    }
                    // Get the player spawn point
                    if (curObj is PlayerSpawn)
                    {
                        // If a level has several spawn points, the last one in the list wins.
                        PlayerSpawn = curObj as PlayerSpawn;
                    }

                    if (curObj is EndPoint)
                    {
                        // A later EndPoint replaces this reference, but any earlier one keeps its
                        // ExitLevel handler.
                        GameOptions.EndPoint = curObj as EndPoint;
                        // Each load adds another handler, so Activate loads only once.
                        GameOptions.EndPoint.EndLevel += ExitLevel;
                    }

                    // Every level object is added to the world's body list directly.
                    GameOptions.Environment.World.BodyList.Add(curObj);
                }

                // Start a player
                GameOptions.Environment.Player = new Player(GameOptions.Environment.World, PlayerSpawn.Position, ScreenManager.InputHelper);
                // Load the player's content
                GameOptions.Environment.Player.LoadContent(ScreenManager.Content, GameOptions.Environment.World);

                // Activate runs LoadContent only for a new instance, so these are added once.
                GameOptions.Environment.PlayerLoaded += new PlayerLoadedHandler(IfPlayerLoaded);
                // On death the camera stops following; IfPlayerLoaded re-attaches it.
                GameOptions.Environment.Player.OnPlayerDeath += new PlayerEventHandler(IfPlayerDeath);


                // Static event, left in Unload.
                SaveAndLoad.NewEnvironmentLoaded += new EnviornmentLoadHandler(IfEnvironmentLoaded);

                // Timing is kept only for a signed-in player, and ExitLevel stops it.
                if (GameOptions.Gamertag != null)
                {
                    GameOptions.StatsTracker.StartTimer(GameOptions.Gamertag, GameOptions.Theme.CurrentTheme);
                }

                // Pass EvilLantern list to the shadow enemies
                foreach (ShadowEnemy CurEnemy in shEnemList)
                {
                    // Every shadow enemy gets the same list instance, so any change to it shows up
                    // for all of them.
                    CurEnemy.LanternList = evilLanList;
                }
            }
        }

        /// <summary>
        /// A newly loaded environment is a different object from the one hooked in LoadContent, so
        /// it needs its own PlayerLoaded handler.
        /// </summary>
        private void IfEnvironmentLoaded(Environment environ)
        {
            environ.PlayerLoaded += new PlayerLoadedHandler(IfPlayerLoaded);
        }

        /// <summary>
        /// Hooks death on the new player and clears CameraToggle, so HandleInput sets the camera
        /// back to track the player.
        /// </summary>
        public void IfPlayerLoaded(object sender, Player player)
        {
            player.OnPlayerDeath += new PlayerEventHandler(IfPlayerDeath);
            camera.CameraToggle = false;
        }

        /// <summary>
        /// With CameraToggle set, HandleInput clears TrackingBody and the camera stops following.
        /// </summary>
        public void IfPlayerDeath(object sender, PlayerEventArgs args)
        {
            camera.CameraToggle = true;
        }

        /// <summary>
        /// Handles the EndPoint's EndLevel event: timing stops only for a signed-in player, but the
        /// PuzzleSolved score event is raised either way, with the theme passed as its integer
        /// value.
        /// </summary>
        public void ExitLevel(object sender)
        {
            string playerTag = GameOptions.Gamertag;
            if (playerTag != null)
            {
                GameOptions.StatsTracker.StopTimer(playerTag, GameOptions.Theme.CurrentTheme);
            }
            GameOptions.StatsTracker.ScoringEvent(this, new ScoreTrackingEventArgs(ScoringEventType.PuzzleSolved, GameOptions.PlayerController, playerTag, (int)GameOptions.Theme.CurrentTheme));
            if (GameOptions.SavesAllowedByPlayer)
            {
                GameOptions.StatsTracker.SaveData();
            }
            // The stat screen gets this screen as its argument before the sounds are stopped.
            ScreenManager.AddScreen(new StatScreen(this), GameOptions.PlayerController);
            StopSounds();
        }

        /// <summary>
        /// Stops sounds
        /// </summary>

        protected void StopSounds()
        {
            // Both null checks let this run before music or the player exists.
            if (ScreenManager.BackgroundMusic != null)
            {
                ScreenManager.BackgroundMusic.Stop(AudioStopOptions.AsAuthored);
            }
            if (GameOptions.Environment.Player != null)
            {
                GameOptions.Environment.Player.StopSounds(AudioStopOptions.AsAuthored);
            }
        }
       
        #endregion

        #region Updating

        /// <summary>
        /// Updates the player
        /// </summary>
        /// <param name="gameTime">Time</param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            // Update the enviornment
            if (!coveredByOtherScreen && !otherScreenHasFocus)
            {
                // check if player fell to their death and we need to load a level checkpoint
                if (GameOptions.Environment.resetToCheckpoint)
                {
                    // Read before the environment is replaced, because the old player goes away
                    // with it.
                    Vector2 spawnPoint = GameOptions.Environment.Player.CurrentSpawnPoint;

                    // restart the level to the last checkpoint
                    GameOptions.Environment = new Environment();
                    // Rebuilds the level from the state string kept in GameOptions, not from the
                    // level file.
                    SaveAndLoad.DeserializeLevelFromString(GameOptions.SerializedLevelState, GameOptions.Environment);
                    // Cleared first so that only an EndPoint created by the rebuilt level is
                    // non-null after LoadContent, not the old level's.
                    GameOptions.EndPoint = null;
                    GameOptions.Environment.LoadContent(ScreenManager.Content);

                    if (GameOptions.EndPoint != null)
                    {
                        // Only the rebuilt level's EndPoint is set now, and it gets the handler.
                        GameOptions.EndPoint.EndLevel += ExitLevel;
                    }

                    // The rebuilt lanterns go to the rebuilt shadow enemies, as on the first load.
                    evilLanList.Clear();
                    // Lanterns and enemies are collected again from the rebuilt objects, because
                    // the old list still pointed at the old lanterns.
                    foreach (GameObject curObj in GameOptions.Environment.getObjectList())
                    {
                        if (curObj is EvilLantern)
                        {
                            evilLanList.Add(curObj as EvilLantern);
                        }
                        if (curObj is ShadowEnemy)
                        {
                            (curObj as ShadowEnemy).LanternList = evilLanList;
                        }
                    }

                    // The new player starts at the checkpoint spawn captured above.
                    GameOptions.Environment.Player = new Player(GameOptions.Environment.World, spawnPoint, ScreenManager.InputHelper);
                    GameOptions.Environment.Player.LoadContent(ScreenManager.Content, GameOptions.Environment.World);
                    // Cleared so the rebuild runs once per reset request.
                    GameOptions.Environment.resetToCheckpoint = false;

                }

                // The environment updates before the physics step and the player updates after it.
                GameOptions.Environment.Update(gameTime);
                //*******************************************************************************//
                // Update the World
                GameOptions.Environment.World.Step(
                    (float)Math.Min(gameTime.ElapsedGameTime.TotalSeconds, (1f / 30f)));
                //*******************************************************************************//
                // Update the player
                GameOptions.Environment.Player.Update(gameTime);
            }
            // Step the world
            else
            {
                // A zero time step leaves the bodies where they are while another screen covers or
                // has focus.
                GameOptions.Environment.World.Step(0f);
            }
            //*******************************************************************************//
            // Update camera bounds
            cameraOrigin = new Vector2(camera.Position.X - GraphicsDeviceManager.DefaultBackBufferWidth / 2,
                camera.Position.Y - GraphicsDeviceManager.DefaultBackBufferHeight / 2);


            // Runs the base screen logic after the level work, whether or not the level was
            // updated.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            //*******************************************************************************//
        }
        #endregion

        #region Handle Input

        /// <summary>
        /// Content loads only for a new instance; a preserved one would otherwise load again and
        /// add every event handler a second time.
        /// </summary>
        public override void Activate(bool instancePreserved)
        {
            // A preserved instance still has its content, player and handlers.
            if (!instancePreserved)
            {
                LoadContent();
            }
        }

        /// <summary>
        /// Leaves the static event, so a closed screen is not kept.
        /// </summary>
        public override void Unload()
        {
            // Removes the static handler added in LoadContent, which would otherwise keep this
            // screen reachable after it closes.
            SaveAndLoad.NewEnvironmentLoaded -= IfEnvironmentLoaded;
        }

        /// <summary>
        /// When saves are allowed, a running timer is aborted and the data saved before the screen
        /// leaves; ExitLevel instead stops the timer normally.
        /// </summary>
        public override void ExitScreen()
        {
            if (GameOptions.SavesAllowedByPlayer)
            {
                GameOptions.StatsTracker.AbortTimer(GameOptions.Gamertag, GameOptions.Theme.CurrentTheme);
                GameOptions.StatsTracker.SaveData();
            }
            base.ExitScreen();
        }

        /// <summary>
        /// Handles the thief's control
        /// </summary>
        /// <param name="input">game input</param>
        public override void HandleInput(GameTime gameTime, InputHelper input)
        {
            // The camera reads input first; the toggle then decides whether it follows the player.
            camera.Update(input);
            if (camera.CameraToggle)
            {
                camera.TrackingBody = null;
            }
            else
            {
                camera.TrackingBody = GameOptions.Environment.Player;
            }
            // Pauses when the controlling player's gamepad is reported as disconnected.
            if (!ScreenManager.InputHelper.CurrentGamepadState.IsConnected &&
                ScreenManager.InputHelper.Index == GameOptions.PlayerController)
            {
                
                ScreenManager.AddScreen(new PauseScreen("Pause"), GameOptions.PlayerController);
            }
            if (ScreenManager.InputHelper.Index == GameOptions.PlayerController)
            {
                // Back quits to the map screen with no controlling player set.
                if (ScreenManager.InputHelper.IsNewPress(Buttons.Back))
                {
                    ScreenManager.AddScreen(new MapScreen(), null);
                    ExitScreen();
                }
                if (ScreenManager.InputHelper.IsNewPress(Buttons.Start))
                {
                    // Start opens a pause screen for the player whose input was read.
                    ScreenManager.AddScreen(new PauseScreen("PAUSE", false), input.Index);
                }
                
            }
            // Base input handling runs last, after this screen's own checks.
            base.HandleInput(gameTime, input);
            
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the game
        /// </summary>
        /// <param name="gameTime">Time</param>
        public override void Draw(GameTime gameTime)
        {
            // Cleared even when there is no environment or player, so a frame is still drawn.
            ScreenManager.GraphicsDevice.Clear(Color.CornflowerBlue);

            if (GameOptions.Environment != null)
            {
                if (GameOptions.Environment.Player != null)
                {
                    // Shadow mode switches the outline shader on for every pass except the
                    // player's own.
                    bool using_color_shader = GameOptions.Environment.Player.ShadowMode;

                    // Draw Level Background
                    ScreenManager.SpriteBatch.Begin(GameOptions.DrawingSortMode, BlendState.AlphaBlend, SamplerState.LinearWrap,
                        DepthStencilState.Default, RasterizerState.CullNone, (using_color_shader ? effect : null), camera.CameraMatrix);
                    // LinearWrap repeats texture coordinates past the edge, so the background can
                    // tile.
                    GameOptions.Environment.DrawBackground(ScreenManager.SpriteBatch, camera);
                    ScreenManager.SpriteBatch.End();

                    // Draw Level Props
                    ScreenManager.SpriteBatch.Begin(GameOptions.DrawingSortMode, null, null,
                        null, null, (using_color_shader ? effect : null), camera.CameraMatrix);
                    // The null state arguments leave SpriteBatch on its defaults, unlike the
                    // background pass.
                    GameOptions.Environment.DrawPlatforms(ScreenManager.SpriteBatch);
                    ScreenManager.SpriteBatch.End();



                    // Two passes for drawing showing the shadows behind the player
                    GameOptions.Environment.DrawShadow(ScreenManager.SpriteBatch, camera);
                    // Shadows are drawn before objects and player, so they appear behind them.
                    GameOptions.Environment.Player.DrawShadow(ScreenManager.SpriteBatch, camera);


                    // Draw Enemies, Level Traps, Enviornment, and Player
                    ScreenManager.SpriteBatch.Begin(GameOptions.DrawingSortMode, null, null,
                        null, null, (using_color_shader ? effect : null), camera.CameraMatrix);
                    // Enemies, traps and other level objects are drawn before the player, so the
                    // player appears on top of them.
                    GameOptions.Environment.Draw(ScreenManager.SpriteBatch);
                    ScreenManager.SpriteBatch.End();

                    ScreenManager.SpriteBatch.Begin(GameOptions.DrawingSortMode, null, null,
                        null, null, null, camera.CameraMatrix);
                    // The player's pass never uses the effect, so the player keeps its normal
                    // colours in shadow mode.
                    GameOptions.Environment.Player.Draw(ScreenManager.SpriteBatch);
                    ScreenManager.SpriteBatch.End();


                    // Draw Level Ground
                    ScreenManager.SpriteBatch.Begin(GameOptions.DrawingSortMode, BlendState.AlphaBlend, SamplerState.LinearWrap,
                        DepthStencilState.Default, RasterizerState.CullNone, (using_color_shader ? effect : null), camera.CameraMatrix);
                    // The ground is drawn last, so it covers everything drawn before it.
                    GameOptions.Environment.DrawGround(ScreenManager.SpriteBatch);
                    ScreenManager.SpriteBatch.End();

                }
            }

            // Call base class's draw
            base.Draw(gameTime);
        }

        #endregion
    }

}
