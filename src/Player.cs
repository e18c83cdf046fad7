/*
 * Moves a physics-driven player body from gamepad input and switches it between a normal mode and
 * a shadow mode, each with its own collision filter, animation and shadow drawing. Each frame
 * Update reads the configured controller: B stuns a nearby guard, A jumps while canJump is set,
 * the left stick pushes the body and caps its speed, and X toggles shadow mode, subject to a
 * cooldown and to the player standing in light. Collisions go through OnLands, which restores
 * canJump on floor or ceiling contacts, reports collected items and records whether the player
 * stands on a Block1. Death raises OnPlayerDeath only once, and its handler PlayerDeath puts the
 * body into the death state; Update then waits DeathDelayTime seconds and asks the environment to
 * reset to the checkpoint. LoadContent creates the animator and has to run before Update, Draw,
 * jump or EnterShadowMode, because those use it without a null check.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Collision;
using FarseerPhysics;
using FarseerPhysics.Common;
using Shadow_Thief.Animation;
using FarseerPhysics.Factories;
using Shadow_Thief.LevelComponents;
using Shadow_Thief.Enemies;
using Shadow_Thief.AI;
using Shadow_Thief.LevelComponents.Triggers;
using Shadow_Thief.Scoring;
using FarseerPhysics.Dynamics.Joints;

namespace Shadow_Thief
{
    public class Player : GameObject
    {
        #region Data Members

        // Define initial graphic with matching collision box.
        private Texture2D graphic;
        /// <summary>
        /// Supplies stick and button state; Update acts on it only when its Index matches
        /// GameOptions.PlayerController.
        /// </summary>
        private InputHelper input;

        /// <summary>
        /// Set by Death and PlayerDeath; it stops OnPlayerDeath from firing twice and blocks
        /// item-collected and mode-changed events afterwards.
        /// </summary>
        public bool isDead;

        //Booleans for checking on player statuses
        public bool canJump = true;

        //Checkpoint to be initialized later so that the player can reset to spawnpoint or most recent checkpoint
        private Checkpoint curCheckPoint;
        /// <summary>
        /// Starts as the constructor position and is replaced by the checkpoint position in
        /// SetCheckpoint; read through CurrentSpawnPoint.
        /// </summary>
        private Vector2 spawnPoint;

        /// <summary>
        /// Read by the ShadowMode property and DrawShadow, and passed in every PlayerEventArgs this
        /// class raises.
        /// </summary>
        private GameMode playerMode = GameMode.NormalMode;

        // Physics variables.
        private float jumpStrength = 55f;
        /// <summary>
        /// Horizontal cap at full stick tilt; partial tilt caps at a quarter of it (2.5). The push
        /// impulse per frame is maxSpeed * 15 = 150 either way.
        /// </summary>
        private float maxSpeed = 10;
        /// <summary>
        /// Used as friction only on frames where the stick is exactly centred; other alive frames
        /// reset friction to 0.
        /// </summary>
        private float dampingFactor = 4.0f;

        /// <summary>
        /// Like height, passed through ConvertUnits.ToSimUnits into SetAsBox, which takes
        /// half-extents, so the box is twice these sizes.
        /// </summary>
        private float width = 15.125f;
        private float height = GameOptions.PlayerHeight;
        /// <summary>
        /// Used for both the initial box and the skewed box rebuilt by updateShadowCollisionBox.
        /// </summary>
        private float density = 2.000f;

        /// <summary>
        /// Subtracted from Position.Y in Draw, so the sprite sits slightly above the body centre.
        /// </summary>
        private float yDrawAdj = .3f; // Played around with it until it looked best
        /// <summary>
        /// Seconds between death and the checkpoint reset; the constructor replaces it with
        /// GameOptions.DeathDelayTimer when that is nonzero.
        /// </summary>
        protected float DeathDelayTime = 3;

        /// <summary>
        /// Milliseconds gathered across frames. Once past 200 while in shadow mode, the shadow
        /// collision box is rebuilt and the count restarts; it keeps growing in normal mode, so the
        /// first shadow-mode frame after a long wait rebuilds at once.
        /// </summary>
        private float time;

        /// <summary>
        /// Minimum gap between two accepted X presses.
        /// </summary>
        protected TimeSpan shdCooldown = GameOptions.shdCooldown;

        /// <summary>
        /// Game time of the last accepted X toggle. Starting at zero, the first toggle is accepted
        /// only once total game time passes shdCooldown. Automatic exits when leaving light do not
        /// update it.
        /// </summary>
        protected TimeSpan lastShdTime = new TimeSpan(0, 0, 0);

        /// <summary>
        /// Band of vertical speed treated as grounded in UpdateMovementState: |vy| &lt;= 1.5.
        /// Beyond it the state becomes Falling (positive, downward) or Jumping (negative).
        /// </summary>
        protected float YVelocityThreshold = 1.5f;

        //Event Handling
        public event PlayerEventHandler OnPlayerDeath;
        /// <summary>
        /// Raised by both ExitShadowMode and EnterShadowMode after the mode and collision filter
        /// have changed, only while alive.
        /// </summary>
        public event PlayerEventHandler OnModeChanged;
        /// <summary>
        /// Raised by StunGuard once per successful stun.
        /// </summary>
        public event ScoreTrackingEventHandler OnGuardStunned;
        /// <summary>
        /// Raised by OnLands for each contact with a Collectable while alive.
        /// </summary>
        public event ScoreTrackingEventHandler OnItemCollected;

        /// <summary>
        /// Zero means the death countdown has not started; otherwise it holds the absolute game
        /// time in seconds at which the reset is requested.
        /// </summary>
        protected double EndGameTimer;

        private Texture2D spritesheet;
        /// <summary>
        /// Overwritten on every OnLands contact: true when the other body is a Block1, else false.
        /// While true, UpdateMovementState does not switch to Falling.
        /// </summary>
        private bool onElevator;

        #endregion Data Members
        #region Constructor

        /// <summary>
        /// Initializes player object.
        /// </summary>
        public Player(World world, Vector2 startingPos, InputHelper inputHelp)
            : base(world)
        {
            // Cleared here so the player starts counted as outside direct light.
            inLight = false;
            // Create the player's collision shape.
            PolygonShape guyShape = new PolygonShape(density);
            this.playerMode = GameMode.NormalMode;
            // Jumping stays disabled until OnLands sees a contact whose normal is near vertical.
            this.canJump = false;
            // Builds the box as half-extents converted from display units to simulation units.
            guyShape.SetAsBox(ConvertUnits.ToSimUnits(width), ConvertUnits.ToSimUnits(height));

            // Use the configured death delay if one is set.
            if (GameOptions.DeathDelayTimer != 0f) { DeathDelayTime = GameOptions.DeathDelayTimer; }

            // Keeps the normal sprite visible until a shadow animation finishes in shadow mode.
            this.DrawShadowFilter = false;
            this.spawnPoint = startingPos;

            this.BodyType = BodyType.Dynamic;
            this.Position = startingPos;
            // Kept as the first fixture, which ExitShadowMode reads back as FixtureList[0] to
            // reset its shape.
            this.realBoundingBox = this.CreateFixture(guyShape);
            this.MovementState = MovementStates.Standing;
            this.input = inputHelp;
            this.SleepingAllowed = false;
            // Holds the box upright, so contacts cannot tip it over.
            this.FixedRotation = true;
            // Friction is managed per frame in Update: 0 while moving, dampingFactor when the
            // stick is centred.
            this.Friction = 0f;
            // Sets the normal-mode collision filter. The animator null check inside lets it run
            // before LoadContent, and OnModeChanged has no handlers yet, so no event is raised
            // here.
            this.ExitShadowMode();

            // Register some event handlers.
            this.OnCollision += new OnCollisionEventHandler(OnLands);

            // Keep track of player's death.
            this.OnPlayerDeath += PlayerDeath;

            OnCollision += PlaySoundOnCollision;
            //Draw Layer
            DrawLayer = GameOptions.PlayerLayer;

            rco = new RayCastOutput();
            rci = new RayCastInput();
            isDead = false;
            // A null value makes UpdateMovementState use the stick-driven branch instead of
            // pushing or pulling.
            objectBeingPushed = null;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Fills the sound maps, builds the animator from the theme's sprite sheet and registers
        /// every animation for both facings. Update, Draw, jump and EnterShadowMode all need the
        /// animator created here.
        /// </summary>
        public void LoadContent(ContentManager content, World world)
        {
            // Contacts with these four collider types map to the Death sound name.
            collisionSounds.Add(typeof(KillZone), "Death");
            collisionSounds.Add(typeof(BasicAI), "Death");
            collisionSounds.Add(typeof(ShadowBoar), "Death");
            collisionSounds.Add(typeof(Spikes), "Death");

            // Movement states map to their looping or one-shot sound names.
            movementSounds.Add(MovementStates.Jumping, "Jump");
            movementSounds.Add(MovementStates.Walking, "Walking");
            movementSounds.Add(MovementStates.Running, "Running");
            //Important to load after Sound Manager is populated
            this.animator = new SpritesheetAnimator(GameOptions.Theme.PlayerSpriteSheet, 16, 15);


            // Each finished queued animation goes to OnAnimationFinish, which decides whether the
            // normal sprite stays hidden.
            animator.QueuedAnimationFinished += OnAnimationFinish;
            //Load animations
            animator.AddAnimation((int)AnimationState.StandingLeft, 0, 0, 0, 16, 15, -.7f, .7f);
            // Each state is registered twice, with second argument 0 and 1 matching (int)Direction
            // as passed to QueueAnimation. In most pairs the entries differ only in the sign of
            // the first scale, so one facing is a mirror of the other.
            animator.AddAnimation((int)AnimationState.StandingLeft, 1, 0, 0, 16, 15, .7f, .7f);

            animator.AddAnimation((int)AnimationState.RunningLeft, 0, 3, 0, 12, 24, -.7f, .7f);
            animator.AddAnimation((int)AnimationState.RunningLeft, 1, 3, 0, 12, 24, .7f, .7f);

            animator.AddAnimation((int)AnimationState.WalkingLeft, 0, 1, 0, 16, 15, -.7f, .7f);
            animator.AddAnimation((int)AnimationState.WalkingLeft, 1, 1, 0, 16, 15, .7f, .7f);

            animator.AddAnimation((int)AnimationState.PushingLeft, 0, 4, 8, 6, 15, -.7f, .7f);
            animator.AddAnimation((int)AnimationState.PushingLeft, 1, 4, 8, 6, 15, .7f, .7f);

            animator.AddAnimation((int)AnimationState.PullingLeft, 0, 5, 8, 6, 15, -.7f, .7f);
            animator.AddAnimation((int)AnimationState.PullingLeft, 1, 5, 8, 6, 15, .7f, .7f);

            animator.AddAnimation((int)AnimationState.JumpingLeft, 0, 4, 0, 8, 42, -.7f, .7f);
            animator.AddAnimation((int)AnimationState.JumpingLeft, 1, 4, 0, 8, 42, .7f, .7f);

            animator.AddAnimation((int)AnimationState.FallingLeft, 0, 6, 0, 8, 30, -.7f, .7f);
            animator.AddAnimation((int)AnimationState.FallingLeft, 1, 6, 0, 8, 30, .7f, .7f);

            animator.AddAnimation((int)AnimationState.Death, 0, 7, 0, 16, 12, -.7f, .7f);
            animator.AddAnimation((int)AnimationState.Death, 1, 7, 0, 16, 12, .7f, .7f);

            animator.AddAnimation((int)AnimationState.LoweringHood, 0, 7, 15, 1, 30, -.7f, .7f);
            animator.AddAnimation((int)AnimationState.LoweringHood, 1, 7, 15, 1, 30, .7f, .7f);

            animator.AddAnimation((int)AnimationState.ShadowWalkingLeft, 0, 9, 0, 10, 30, -.7f, .7f);
            animator.AddAnimation((int)AnimationState.ShadowWalkingLeft, 1, 9, 0, 10, 30, .7f, .7f);

            animator.AddAnimation((int)AnimationState.ShadowRunningLeft, 0, 10, 0, 11, 30, -.7f, .7f);
            animator.AddAnimation((int)AnimationState.ShadowRunningLeft, 1, 10, 0, 11, 30, .7f, .7f);

            animator.AddAnimation((int)AnimationState.ShadowStandingLeft, 0, 11, 0, 11, 30, -.7f, .7f);
            animator.AddAnimation((int)AnimationState.ShadowStandingLeft, 1, 11, 0, 11, 30, .7f, .7f);

            animator.AddAnimation((int)AnimationState.ShadowJumpingLeft, 1, 14, 0, 16, 24, .7f, .7f);
            animator.AddAnimation((int)AnimationState.ShadowJumpingLeft, 0, 14, 0, 16, 24, -.7f, .7f);

            animator.AddAnimation((int)AnimationState.ShadowFallingLeft, 1, 13, 0, 16, 24, -.7f, .7f);
            animator.AddAnimation((int)AnimationState.ShadowFallingLeft, 0, 13, 0, 16, 24, .7f, .7f);

            // Assigned again now that the animator and sound maps exist.
            MovementState = MovementStates.Standing;
        }

        /// <summary>
        /// This property provides access to the height field.
        /// </summary>
        public float Height
        {
            get { return height; }
            // Changes only the field; the fixture keeps its old shape until ExitShadowMode or
            // updateShadowCollisionBox calls SetAsBox again.
            set { height = value; }
        }

        /// <summary>
        /// Draws the player's animation unless the shadow filter is active.
        /// </summary>
        public override void Draw(SpriteBatch batch)
        {
            // DrawShadowFilter is true only after a shadow animation finishes while in shadow
            // mode, hiding the normal sprite.
            if (!DrawShadowFilter)
            {
                animator.Draw(batch, new Vector2(Position.X, Position.Y - this.yDrawAdj));
            }
        }

        public override void DrawShadow(SpriteBatch batch, Camera2D camera)
        {
            // With no light, the shadow alpha stays at 200.
            float d = 200;
            if (shadowLight != null)
            {
                // Alpha falls with distance to the light: at distance 5, 5^2.6 ≈ 65.7, truncated
                // to 65, gives alpha 190. From about 8.4 units (255^(1/2.6)) the alpha is 0.
                d = (float)(Math.Pow((shadowLight.Position - Position).Length(), 2.6) * 1f);
                byte alpha = (byte)MathHelper.Clamp(d, 0, 255);
                d = 255 - alpha;
            }
            Color color = new Color(0, 0, 0, (int)(byte)MathHelper.Clamp(d, 0, 255));

            if (shadowLight != null)
            {
                // A cast shadow is drawn only in normal mode while directly lit. In shadow mode
                // only the block below draws.
                if (inLight && playerMode == GameMode.NormalMode)
                {
                    Matrix lastWorldTransform;
                    if (shadowLight is FireLight)
                    {
                        // A FireLight gets a plain translation to the player position, so its
                        // shadow is not sheared.
                        lastWorldTransform = new Matrix(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, Position.X, Position.Y, 0, 1);
                    }
                    else
                    {
                        // Other lights shear the sprite by -tan(dx / 20), where dx is the player's
                        // X minus the light's X, and shift it by dx * PlayerShadowFactor. For
                        // example, dx = 2 gives a shear of about -0.1.
                        lastWorldTransform = new Matrix(1, 0, 0, 0, -(float)Math.Tan((Position.X - shadowLight.Position.X) / 20), 1, 0, 0, 0, 0, 1, 0,
                            Position.X + (Position.X - shadowLight.Position.X) * GameOptions.PlayerShadowFactor, Position.Y, 0, 1);
                    }
                    // The world transform is applied before the camera, so the shadow follows the
                    // player in screen space.
                    Matrix finalTransformMatrix = lastWorldTransform * camera.CameraMatrix;

                    // CullNone keeps sprite quads whose winding is reversed by mirroring or
                    // shearing from being culled.
                    batch.Begin(GameOptions.DrawingSortMode, null, null, null, RasterizerState.CullNone, null, finalTransformMatrix);
                    // Drawn at the origin because the position is already in the transform.
                    animator.Draw(batch, Vector2.Zero, color, DrawLayer);
                    batch.End();

                }
            }
            // In shadow mode the player is drawn as its own shear-skewed shadow at its position,
            // without the horizontal offset used for the cast shadow.
            if ((playerMode == GameMode.ShadowMode) && shadowLight != null)
            {
                Matrix lastWorldTransform = new Matrix(1, 0, 0, 0, -(float)Math.Tan((Position.X - shadowLight.Position.X) / 20), 1, 0, 0, 0, 0, 1, 0, Position.X, Position.Y, 0, 1);
                Matrix finalTransformMatrix = lastWorldTransform * camera.CameraMatrix;

                batch.Begin(GameOptions.DrawingSortMode, null, null, null, null, null, finalTransformMatrix);
                animator.Draw(batch, Vector2.Zero, color, DrawLayer);
                batch.End();
            }
        }

        /// <summary>
        /// EnterShadowMode queues ShadowRunningLeft and ExitShadowMode queues ShadowStandingLeft.
        /// When either finishes in shadow mode, the normal sprite is hidden; any finish in normal
        /// mode shows it again.
        /// </summary>
        public void OnAnimationFinish(int state1, int state2)
        {
            //turn off shadow mode graphic if animation is finished
            if (state1 == (int)AnimationState.ShadowRunningLeft ||
                state1 == (int)AnimationState.ShadowStandingLeft)
            {
                if (ShadowMode)
                {
                    this.DrawShadowFilter = true;
                    return;
                }
            }

            if (!ShadowMode)
                this.DrawShadowFilter = false;

        }

        /// <summary>
        /// Jumps the character up the amount specified in the jump strength field.
        /// Note that this can only happen if the player is able to jump.
        /// </summary>
        private void jump()
        {
            // canJump is set only by OnLands, so a second press in the air does nothing.
            if (this.canJump)
            {
                MovementState = MovementStates.Jumping;

                animator.QueueAnimation((int)AnimationState.JumpingLeft, (int)Direction);

                // Only a quarter of the vertical speed is removed before the upward impulse. A
                // fall at vy = 4 becomes 3, so part of that fall still cuts into the jump.
                this.LinearVelocity = new Vector2(this.LinearVelocity.X, this.LinearVelocity.Y * .75f);
                this.ApplyLinearImpulse(new Vector2(0, -this.jumpStrength));
                // Stays false until a contact with a near-vertical normal.
                this.canJump = false;
            }
        }

        /// <summary>
        /// Updates the player based on whether or not they are moving or jumping. This method
        /// makes the player run continuously along the ground.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Adds only the milliseconds component of the frame time, which covers normal frame
            // lengths.
            time += gameTime.ElapsedGameTime.Milliseconds;
            // The shadow-mode check reads the player stored in GameOptions.Environment, and the
            // rebuild runs at most about every 200 ms.
            if (time > 200 &&
                GameOptions.Environment != null &&
                GameOptions.Environment.Player != null &&
                GameOptions.Environment.Player.ShadowMode)
            {
                this.updateShadowCollisionBox();
                time = 0;
            }
            // While alive, movement runs; after PlayerDeath sets the Death state, only the reset
            // countdown runs.
            if (MovementState != MovementStates.Death)
            {
                // Reset every alive frame, so any damping or friction from a previous state does
                // not carry over.
                this.LinearDamping = 0.0f;
                this.Friction = 0.0f;

                // Input from any controller other than the configured one is ignored.
                if (input.Index == GameOptions.PlayerController)
                {
                    if (input.IsNewPress(Buttons.B))
                    {
                        StunGuard(gameTime);
                    }
                    // Add the proper impulse force if the player tries to jump.
                    if (input.IsNewPress(Buttons.A))
                    {
                        this.jump();
                    }
                    if (input.LeftStickPosition.X > 0)
                    {
                        // The same 150 impulse is applied at any rightward tilt; the cap that
                        // follows decides the speed.
                        this.ApplyLinearImpulse(new Vector2(this.maxSpeed * 15, 0));

                        // A tilt above 0.75 caps at maxSpeed (10). Tilt up to and including 0.75
                        // caps at 2.5. Only speed in the pushed direction is clamped.
                        if (input.LeftStickPosition.X > .75)
                        {
                            if (this.LinearVelocity.X > this.maxSpeed)
                                this.LinearVelocity = new Vector2(maxSpeed, this.LinearVelocity.Y);
                            if (Direction != MovementDirections.Right)
                                Direction = MovementDirections.Right;
                        }
                        else if (input.LeftStickPosition.X > 0)
                        {
                            if (this.LinearVelocity.X > maxSpeed * .25f)
                                this.LinearVelocity = new Vector2(maxSpeed * .25f, this.LinearVelocity.Y);
                            if (Direction != MovementDirections.Right)
                            {
                                Direction = MovementDirections.Right;
                            }
                        }
                    }
                    else if (input.LeftStickPosition.X < 0)
                    {
                        // Mirror of the rightward branch, with negative impulse and caps.
                        this.ApplyLinearImpulse(new Vector2(-this.maxSpeed * 15, 0));

                        if (input.LeftStickPosition.X < -.75)
                        {
                            if (this.LinearVelocity.X < -this.maxSpeed)
                                this.LinearVelocity = new Vector2(-maxSpeed, this.LinearVelocity.Y);
                            if (Direction != MovementDirections.Left)
                                Direction = MovementDirections.Left;
                        }
                        else if (input.LeftStickPosition.X < 0)
                        {
                            if (this.LinearVelocity.X < -(maxSpeed * .25f))
                                this.LinearVelocity = new Vector2(-maxSpeed * .25f, this.LinearVelocity.Y);
                            if (Direction != MovementDirections.Left)
                            {
                                Direction = MovementDirections.Left;
                            }
                        }
                    }
                    else if (input.LeftStickPosition.X == 0)
                    {
                        // With the stick centred, horizontal speed is cut to zero at once and
                        // friction holds the body.
                        this.Friction = this.dampingFactor;
                        this.LinearVelocity = new Vector2(0, this.LinearVelocity.Y);
                    }

                    // Determine if the player is in shadow mode or normal mode. Both of these things cannot exist
                    // at the same time.
                    if (input.IsNewPress(Buttons.X) &&
                        ((gameTime.TotalGameTime - lastShdTime) > shdCooldown))
                    {
                        //check for shadow mode
                        if (playerMode == GameMode.ShadowMode)
                        {
                            // Stamped only when a toggle is accepted, which starts the cooldown
                            // again.
                            lastShdTime = gameTime.TotalGameTime;
                            ExitShadowMode();
                        }
                        else if (inLight || inAmbientLight)
                        {
                            // Entering is allowed only while lit directly or by ambient light.
                            lastShdTime = gameTime.TotalGameTime;
                            EnterShadowMode();
                        }
                    }
                    // Runs after the velocity changes above, so the state reflects this frame's
                    // motion.
                    UpdateMovementState();

                    // Losing both kinds of light forces an exit with no cooldown check.
                    if (playerMode == GameMode.ShadowMode && !inLight && !inAmbientLight)
                    {
                        ExitShadowMode();
                    }
                }
            }
            else
            {
                // The first dead frame records the deadline; for example, death at 40 s with a
                // delay of 3 sets 43.
                if (this.EndGameTimer == 0)
                {
                    this.EndGameTimer = gameTime.TotalGameTime.TotalSeconds + DeathDelayTime;
                }
                else if (this.EndGameTimer < gameTime.TotalGameTime.TotalSeconds)
                {
                    // Set on every frame after the deadline, because EndGameTimer is not cleared
                    // here.
                    GameOptions.Environment.resetToCheckpoint = true;
                    if (soundEffectCue != null)
                    {
                        soundEffectCue.Stop(AudioStopOptions.Immediate);
                    }
                }
            }
            // Runs both alive and dead, so the death animation plays during the countdown.
            animator.Update(gameTime);
            if (ShadowMode == true)
            {
                int inShadowLightCount = 0;
                // A second light check: if no light in the environment accepts the player through
                // CheckLight, shadow mode ends.
                foreach (Light1 l in GameOptions.Environment.Lights)
                {
                    if (l.CheckLight(this))
                    {
                        ++inShadowLightCount;
                    }
                }
                if (inShadowLightCount < 1)
                {
                    ExitShadowMode();
                }
            }

        }
        public void UpdateMovementState()
        {
            // Vertical speed within the threshold counts as grounded, so walking, running,
            // standing, pushing and pulling are chosen only here.
            if (Math.Abs(LinearVelocity.Y) <= YVelocityThreshold)
            {
                if (objectBeingPushed == null)
                {
                    // A partial tilt (0 < |x| < 0.75) becomes Walking only while canJump is set,
                    // that is, after a landing.
                    if (Math.Abs(input.LeftStickPosition.X) > 0 &&
                        Math.Abs(input.LeftStickPosition.X) < .75)
                    {
                        if (MovementState != MovementStates.Walking && canJump)
                        {
                            MovementState = MovementStates.Walking;
                        }
                    }
                    else
                    {
                        // Above 0.75 becomes Running. A tilt of exactly 0.75 matches neither this
                        // nor the centred test below, so the state is left unchanged.
                        if (MovementState != MovementStates.Running &&
                            Math.Abs(input.LeftStickPosition.X) > .75)
                        {
                            MovementState = MovementStates.Running;
                        }
                        else
                        {
                            if(MovementState != MovementStates.Standing &&
                               input.LeftStickPosition.X == 0)
                            {
                                MovementState = MovementStates.Standing;
                            }
                        }
                    }
                }
                else
                {
                    // A distance of 0 or less means the player is left of the object or level with
                    // it.
                    float distance = this.Position.X - objectBeingPushed.Position.X;
                    if (distance <= 0)
                    {
                        // Facing the object means pushing and facing away means pulling; the
                        // branch below mirrors this when the player is to its right.
                        if (Direction == MovementDirections.Right && MovementState != MovementStates.Pushing)
                        {
                            MovementState = MovementStates.Pushing;
                        }
                        else if (Direction == MovementDirections.Left && MovementState != MovementStates.Pulling)
                        {
                            MovementState = MovementStates.Pulling;
                        }
                    }
                    else
                    {
                        if (Direction == MovementDirections.Right && MovementState != MovementStates.Pulling)
                        {
                            MovementState = MovementStates.Pulling;
                        }
                        else if (Direction == MovementDirections.Left && MovementState != MovementStates.Pushing)
                        {
                            MovementState = MovementStates.Pushing;
                        }
                    }
                }
            }
            else
            {
                // Positive Y is downward here, since a jump applies a negative impulse. Falling is
                // entered only while airborne and off an elevator, and Jumping only while rising.
                if (this.LinearVelocity.Y > this.YVelocityThreshold && MovementState != MovementStates.Falling && !canJump && !onElevator)
                {
                    MovementState = MovementStates.Falling;
                }
                else if (this.LinearVelocity.Y < -this.YVelocityThreshold && MovementState != MovementStates.Jumping && !canJump)
                {
                    MovementState = MovementStates.Jumping;
                }
            }
        }

        public void SetCheckpoint(Checkpoint checkpoint)
        {
            curCheckPoint = checkpoint;
            // Later resets use the checkpoint's position through CurrentSpawnPoint.
            spawnPoint = checkpoint.Position;
        }

        /// <summary>
        /// Called when the player dies. Creates an event for scoring system.
        /// </summary>
        public override void Death()
        {
            // Only the first call raises the event; PlayerDeath, subscribed in the constructor,
            // runs as part of it.
            if (!isDead)
            {
                OnPlayerDeath(this, new PlayerEventArgs(GameOptions.PlayerController, GameOptions.Gamertag, this.playerMode));
            }
            isDead = true;
        }

        public void PlayerDeath(object sender, PlayerEventArgs args)
        {
            animator.QueueAnimation((int)AnimationState.Death, (int)Direction);
            MovementState = MovementStates.Death;
            // The mask keeps every category except physical, blossom, shadow and ignore-player.
            this.CollidesWith = (Category)(Int32.MaxValue &
                ~(int)GameOptions.PhysicalCollisionCategory &
                ~(int)GameOptions.BlossomCollisionCategory &
                ~(int)GameOptions.ShadowCollisionCategory &
                ~(int)GameOptions.IgnorePlayerCollisionCategory);

            // Update skips its per-frame resets while dead, so these values remain and the body
            // slows to rest.
            this.LinearDamping = 1f;
            this.Friction = 1f;
            isDead = true;
            // Runs last. It sets CollidesWith to the normal-mode mask, which replaces the one set
            // above, and it queues no animation and raises no event, because the state is Death
            // and isDead is set.
            ExitShadowMode();
        }

        public Vector2 CurrentSpawnPoint
        {
            get { return spawnPoint; }
        }

        // These methods delineate what a player should do when they
        // encounter an object. Differs between whether they are in shadow or
        // normal mode.


        public bool OnLands(Fixture f1, Fixture f2, FarseerPhysics.Dynamics.Contacts.Contact cntc)
        {
            // Sensor contacts never re-arm jumping.
            if (f2.IsSensor == false)
            {
                Vector2 normal;
                FixedArray2<Vector2> fArray;
                cntc.GetWorldManifold(out normal, out fArray);
                // The manifold normal can point either way depending on fixture order, so a normal
                // within 30 of either up or down re-arms the jump, while walls do not.
                if (Vector2Extensions.AngleBetween(normal, -1f * Vector2.UnitY) < 30)
                {
                    this.canJump = true;
                }
                if (Vector2Extensions.AngleBetween(normal, 1f * Vector2.UnitY) < 30)
                {
                    this.canJump = true;
                }

                // A landing while still in the Falling state queues the falling animation for the
                // current facing.
                if (MovementState == MovementStates.Falling)
                {
                    animator.QueueAnimation((int)AnimationState.FallingLeft, (int)Direction);
                }

            }

            // Scoring gets the collectable's type as an int.
            if (f2.Body is Collectable && !isDead)
            {
                //Send event to scoring system broadcasting which item was collected.
                Collectable c = f2.Body as Collectable;
                OnItemCollected(this,
                    new ScoreTrackingEventArgs(
                    ScoringEventType.ItemCollected,
                    GameOptions.PlayerController,
                    GameOptions.Gamertag, (int)c.CollectableType));
            }
            if (f2.Body is Block1)
            {
                onElevator = true;
            }
            else
            {
                onElevator = false;
            }

            // Returning true keeps every contact active in the physics step.
            return true;
        }

        private void ExitShadowMode()
        {
            this.playerMode = GameMode.NormalMode;

            // Resetting the first fixture to the upright box undoes any skew applied by
            // updateShadowCollisionBox.
            PolygonShape guyShape = this.FixtureList[0].Shape as PolygonShape;
            guyShape.SetAsBox(ConvertUnits.ToSimUnits(width), ConvertUnits.ToSimUnits(height));

            // Normal mode is in the physical category and ignores shadow, blossom and
            // ignore-player objects.
            this.CollisionCategories = GameOptions.PhysicalCollisionCategory;
            this.CollidesWith = (Category)(Int32.MaxValue &
                ~(int)GameOptions.ShadowCollisionCategory &
                ~(int)GameOptions.BlossomCollisionCategory &
                ~(int)GameOptions.IgnorePlayerCollisionCategory);

            this.DrawShadowFilter = false;

            // Skipped before LoadContent and during death.
            if (animator != null && MovementState != MovementStates.Death)
            {
                animator.QueueAnimation((int)AnimationState.ShadowStandingLeft, (int)Direction);
            }
            // The current light checks the player again after the mode change.
            if (shadowLight != null)
                shadowLight.CheckLight(this);
            // If a delegate is registered, invoke the mode change event.
            if (OnModeChanged != null && !isDead)
            {
                OnModeChanged(this, new PlayerEventArgs(GameOptions.PlayerController, GameOptions.Gamertag, this.playerMode));
            }

        }

        private void EnterShadowMode()
        {
            playerMode = GameMode.ShadowMode;

            // Shadow mode ignores physical, blossom, ignore-player and rope objects. The box
            // itself is reshaped by updateShadowCollisionBox within the next 200 ms.
            this.CollisionCategories = GameOptions.ShadowCollisionCategory;
            this.CollidesWith = (Category)(Int32.MaxValue &
                ~(int)GameOptions.PhysicalCollisionCategory &
                ~(int)GameOptions.BlossomCollisionCategory &
                ~(int)GameOptions.IgnorePlayerCollisionCategory &
                ~(int)GameOptions.RopeCollisionCategory);

            animator.QueueAnimation((int)AnimationState.ShadowRunningLeft, (int)Direction);
            if (shadowLight != null)
                shadowLight.CheckLight(this);
            // If a delegate is registered, invoke the mode change event.
            if (OnModeChanged != null && !isDead)
            {
                OnModeChanged(this, new PlayerEventArgs(GameOptions.PlayerController, GameOptions.Gamertag, this.playerMode));
            }

        }

        // Centre to centre, in sim units: a guard this near is almost touching the player.
        private const float StunReach = 1.5f;

        public void StunGuard(GameTime gameTime)
        {
            // At most one guard is stunned per press: the first in list order that is within reach
            // and not already stunned.
            foreach (GameObject obj in GameOptions.Environment.GameObjects)
            {
                BasicAI guard = obj as BasicAI;
                if (guard != null && guard.MovementState != MovementStates.Stunned &&
                    Vector2.Distance(guard.Position, Position) < StunReach)
                {
                    guard.Stun(GameOptions.StunTime);
                    OnGuardStunned(this,
                        new ScoreTrackingEventArgs(
                        ScoringEventType.EnemyStunned,
                        GameOptions.PlayerController,
                        GameOptions.Gamertag, (int)EnemyType.Guard));
                    return;
                }
            }
        }

        private Fixture realBoundingBox;

        /// <summary>
        /// Rebuilds the collision shape as the upright box sheared like the drawn shadow, so
        /// collisions in shadow mode match what is shown.
        /// </summary>
        private void updateShadowCollisionBox()
        {
            //Get fixtures of player object
            Vector2[] verts = new Vector2[4];
            PolygonShape polyShape;
            foreach (Fixture f in this.FixtureList)
            {
                polyShape = f.Shape as PolygonShape;
                if (polyShape != null)
                {
                    Transform origTrans;
                    this.GetTransform(out origTrans);
                    // Resetting to the upright box first keeps repeated calls from stacking shear
                    // on shear.
                    polyShape.SetAsBox(ConvertUnits.ToSimUnits(width), ConvertUnits.ToSimUnits(height));
                    for (int i = 0; i < polyShape.Vertices.Count; i++)
                    {
                        MathUtils.Multiply(ref origTrans, polyShape.Vertices[i]);
                        // SetAsBox yields four vertices, which fill the fixed four-slot array.
                        // With several polygon fixtures, the last one's vertices remain.
                        verts[i] = polyShape.Vertices[i];
                    }
                }
            }

            Matrix shadowTransform = Matrix.Identity;
            // Same shear as DrawShadow but without translation, because the vertices are
            // body-local. With no light, the identity leaves the box upright.
            if (shadowLight != null) shadowTransform = new Matrix(1, 0, 0, 0, -(float)Math.Tan((Position.X - shadowLight.Position.X) / 20), 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1);

            Vector2.Transform(ref verts[0], ref shadowTransform, out verts[0]);
            Vector2.Transform(ref verts[1], ref shadowTransform, out verts[1]);
            Vector2.Transform(ref verts[2], ref shadowTransform, out verts[2]);
            Vector2.Transform(ref verts[3], ref shadowTransform, out verts[3]);

            Vertices vertices = new Vertices(verts);
            PolygonShape newBBox = new PolygonShape(vertices, density);

            // A fresh fixture with the shadow filter is created only when the body has none.
            if (this.FixtureList.Count < 1)
            {
                this.realBoundingBox = this.CreateFixture(newBBox);
                this.realBoundingBox.CollisionCategories = GameOptions.ShadowCollisionCategory;
                this.realBoundingBox.CollidesWith = (Category)(Int32.MaxValue &
                    ~(int)GameOptions.PhysicalCollisionCategory);
            }

            foreach (Fixture f in this.FixtureList)
            {
                polyShape = f.Shape as PolygonShape;
                if (polyShape != null)
                {
                    // Set, unlike writing the vertices one by one, also recomputes the normals
                    // and mass data of the shape.
                    polyShape.Set(vertices);
                }
            }
        }
        #endregion Methods
        #region Properties
        public bool ShadowMode
        {
            // Derived from playerMode, so it changes only through EnterShadowMode and
            // ExitShadowMode.
            get { return playerMode == GameMode.ShadowMode; }
        }
        /// <summary>
        /// True hides the normal sprite in Draw; set by OnAnimationFinish and cleared by
        /// ExitShadowMode and the constructor.
        /// </summary>
        public bool DrawShadowFilter { get; set; }

        /// <summary>
        /// Does nothing when no sound cue is playing.
        /// </summary>
        internal void StopSounds(AudioStopOptions options)
        {
            if (soundEffectCue != null)
            {
                soundEffectCue.Stop(options);
            }
        }
        #endregion Properties
        #region Ray Casting / Collision Detection

        private RayCastOutput rco;
        private RayCastInput rci;

        #endregion Ray Casting / Collision Detection       

        /// <summary>
        /// When non-null, grounded movement states come from the player's side and facing relative
        /// to this object rather than from the stick.
        /// </summary>
        public PuzzleObject objectBeingPushed;

        protected static float EPSILON = 0.01f;
    }
}
