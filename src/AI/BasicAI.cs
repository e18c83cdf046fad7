/*
 * A physics-driven guard patrols a band around its spawn point, chases the player when it sees or
 * hears them, and kills the player on touch. It is stunned when a fast-moving puzzle object hits
 * it. LoadContent must run before Update, because it creates the animator. On its first Update the
 * guard fetches the player and subscribes to the player's mode changes. After that, each frame
 * picks Chase or Patrol from the player's horizontal distance and facing, then runs the handler
 * for the current MovementState. The sign of movementAcceleration.X carries the facing into every
 * impulse, so each turn updates Direction and that sign together.
 */
using System;
using System.Linq;
using Shadow_Thief.LevelComponents;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;

namespace Shadow_Thief.AI
{
    class BasicAI : GameObject
    {
        /// <summary>
        /// Stays null until the first Update fills it from GameOptions.Environment.Player and
        /// subscribes to OnModeChanged; that subscription happens once.
        /// </summary>
        Player player;

        Texture2D InvisibleImage; //contains spritesheet for ai while invisible
        public bool IsInvisible; //true if the ai is invisible

        /// <summary>
        /// Compared only against the horizontal gap to the player, so any vertical offset is
        /// ignored.
        /// </summary>
        protected int range = 9; //range in units to start chasing player
        /// <summary>
        /// Patrol turns back once the horizontal offset from startPos passes this, for example at X
        /// 6 with a start at X 0.
        /// </summary>
        protected float MaxDistance = 5; //maximum distance to patrol from starting position 
        /// <summary>
        /// Chase gives up and drops back to Patrol beyond this horizontal offset from startPos.
        /// </summary>
        protected float MaxChaseDistance = 10; //maximum distance to chase from starting position
        protected float MaxChaseVelocity = 5; //maximum velocity while chasing

        /// <summary>
        /// Only the sign of X is read for heading. Patrol pushes with the full 10 each frame, and
        /// Chase uses the sign with a magnitude of 18.
        /// </summary>
        private Vector2 movementAcceleration = new Vector2(10f, 0f);

        protected Vector2 startPos; //starting position of ai

        private double stunTime = 0; //length of time ai will be stunned
        /// <summary>
        /// Counts up in seconds of elapsed game time until it reaches stunTime.
        /// </summary>
        private double _stunTimer; //internal timer for counting time stunned

        private bool returnToPatrol; //true if the ai has recently returned to patrol mode


        public BasicAI(Vector2 startingPos, World world)
            : base(world)
        {
            this.inLight = false;
            FarseerPhysics.Collision.Shapes.PolygonShape collider = new   FarseerPhysics.Collision.Shapes.PolygonShape(1);
            startPos = startingPos;

            // SetAsBox takes half extents, so the body is 56.25 by 177 pixels, converted to
            // simulation units.
            collider.SetAsBox(ConvertUnits.ToSimUnits(28.125f), ConvertUnits.ToSimUnits(88.5f));

            BodyType = FarseerPhysics.Dynamics.BodyType.Dynamic;

            UserData = 1;

            this.Name = "guard";

            this.Position = startingPos;
            Fixture f =  CreateFixture(collider);

            
            // ANDing with the complement clears the shadow bit, so shadows never register this
            // body.
            CollisionCategories = GameOptions.PhysicalCollisionCategory & ~GameOptions.ShadowCollisionCategory;

            // The & binds tighter than |, so this evaluates as Physical | (Ground & ~Shadow).
            CollidesWith = GameOptions.PhysicalCollisionCategory | GameOptions.GroundCollisionCategory & ~GameOptions.ShadowCollisionCategory;
            Direction = MovementDirections.Right;
            f.UserData = 1;

            SleepingAllowed = true;
            FixedRotation = true;
            Friction = 0f;

            // The handler returns true, so every contact still proceeds physically.
            OnCollision += new OnCollisionEventHandler(GameObject_OnCollision);
        }

        public override void LoadContent(ContentManager content)
        {
            Image = GameOptions.Theme.GuardSpriteSheet;
            InvisibleImage = GameOptions.Theme.InvisibleImage;

            // Uses the same 16, 4 layout that OnPlayerModeChanged restores in NormalMode.
            animator = new Animation.SpritesheetAnimator(Image, 16, 4);

            // Each id is registered twice, once for each direction index, with the 0 entry
            // mirrored by a negative horizontal scale; Update queues id 12 with (int)Direction.
            animator.AddAnimation(10, 1, 2, 0, 12, 12, 0.7f, 0.7f);
            animator.AddAnimation(10, 0, 2, 0, 12, 12, -0.7f, 0.7f);
            animator.AddAnimation(11, 1, 3, 8, 8, 12, 0.7f, 0.7f);
            animator.AddAnimation(11, 0, 3, 8, 8, 12, -0.7f, 0.7f);
            animator.AddAnimation(13, 1, 1, 0, 12, 12, 0.7f, 0.7f);
            animator.AddAnimation(13, 0, 1, 0, 12, 12, -0.7f, 0.7f);
            animator.AddAnimation(12, 1, 3, 2, 6, 12, 0.7f, 0.7f);
            animator.AddAnimation(12, 0, 3, 2, 6, 12, -0.7f, 0.7f);
            animator.AddAnimation(1, 1, 0, 0, 16, 30, 0.7f, 0.7f);
            animator.AddAnimation(1, 0, 0, 0, 16, 30, -0.7f, 0.7f);
            // Id 14 is registered once, with -1 in place of a direction index.
            animator.AddAnimation(14, -1, 0, 0, 28, 16, 0.7f);

            MovementState = MovementStates.Patrol;

            base.LoadContent(content);
        }

        public override void Draw(SpriteBatch batch)
        {       
            animator.Draw(batch, Position);
        }

        public override void Draw(SpriteBatch spriteBatch, Texture2D image)
        {
            spriteBatch.Draw(image, Position, null, Color.White, Rotation, new Vector2(image.Width / 2, image.Height / 2), .02f, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// Guards cast no shadow.
        /// </summary>
        public override void DrawShadow(SpriteBatch batch, Camera2D camera)
        {
            return;
        }

        /// <summary>
        /// Resetting the timer means a second stun restarts the full countdown instead of adding to
        /// it.
        /// </summary>
        public void Stun(double time)
        {
            _stunTimer = 0;
            stunTime = time;

            MovementState = MovementStates.Stunned;

            this.CollisionCategories = GameOptions.IgnorePlayerCollisionCategory;
            // Category.None is zero, so the AND leaves it at zero and the guard collides with
            // nothing while stunned.
            this.CollidesWith = Category.None & ~GameOptions.PhysicalCollisionCategory;
        }

        public void UnStun()
        {
            MovementState = MovementStates.Patrol;
            CollisionCategories = GameOptions.PhysicalCollisionCategory & ~GameOptions.ShadowCollisionCategory;
            // Category.All & Physical reduces to Physical, so this restores the same filters the
            // constructor set.
            CollidesWith = Category.All & GameOptions.PhysicalCollisionCategory | GameOptions.GroundCollisionCategory & ~GameOptions.ShadowCollisionCategory;
        }

        public override void Update(GameTime gameTime)
        {
            animator.Update(gameTime);
            if (player != null)
            {
                // Points from the guard to the player; a negative X means the player is on the
                // left.
                Vector2 distance = player.Position - Position;

                // True when the player is within range on the side the guard faces. With range 9,
                // a player 4 units to the left of a left-facing guard counts.
                bool leftBool = distance.X < 0 && distance.X > -range && Direction == MovementDirections.Left;
                bool rightBool = distance.X > 0 && distance.X < range && Direction == MovementDirections.Right;

                // Notices the player on either side when the player is in any state other than
                // Walking or Standing.
                bool gotPlayer = Math.Abs(distance.X) < range && player.MovementState != MovementStates.Walking 
                    && player.MovementState != MovementStates.Standing; 
                if((leftBool || rightBool || gotPlayer) &&
                    MovementState != MovementStates.Stunned )
                {
                    // Acts only on entering Chase, so the turn and animation happen once. A player
                    // in shadow mode or under the InvisibleToEnemies option is never picked up.
                    if (MovementState != MovementStates.Chase && !player.ShadowMode
                        && !GameOptions.InvisibleToEnemies)
                    {
                        MovementState = MovementStates.Chase;
                        this.ResetDynamics();

                        // Detected, but not in front, means the player is behind or level with the
                        // guard, so the guard turns to face them.
                        if(gotPlayer && !leftBool && !rightBool)
                        {
                            if(Direction == MovementDirections.Left)
                            {
                                Direction = MovementDirections.Right;
                                movementAcceleration.X = Math.Abs(movementAcceleration.X);
                            }
                            else
                            {
                                Direction = MovementDirections.Left;
                                movementAcceleration.X = -Math.Abs(movementAcceleration.X);
                            }
                        }

                        animator.QueueAnimation(12, (int)Direction);
                    }
                }
                else if (MovementState != MovementStates.Stunned && MovementState != MovementStates.Patrol
                    && MovementState != MovementStates.Invisible)
                {
                    // Losing the player drops Chase or ChaseIntro back to Patrol, while Stunned
                    // and Invisible are kept.
                    MovementState = MovementStates.Patrol;
                }
            }
            else
            {
                // On this first frame, detection is skipped, but the state switch below still
                // runs.
                player = GameOptions.Environment.Player;
                player.OnModeChanged += new PlayerEventHandler(OnPlayerModeChanged);
            }

            // Invisible patrols exactly like Patrol, and ChaseIntro applies no movement.
            switch (MovementState)
            {
                case MovementStates.Stunned:
                    Stunned(gameTime);
                    break;
                case MovementStates.Patrol:
                    Patrol();
                    break;
                case MovementStates.Invisible:
                    Patrol();
                    break;
                case MovementStates.Chase:
                    Chase();
                    break;
                case MovementStates.ChaseIntro:
                    break;
            }
        }

        /// <summary>
        /// Swaps the sprite sheet to match the player's mode without cutting a stun short; a
        /// stunned guard later returns to Patrol through UnStun.
        /// </summary>
        private void OnPlayerModeChanged(object sender, PlayerEventArgs args)
        {
            switch (args.Mode)
            {
                case Scoring.GameMode.NormalMode:
                    animator.ChangeSpriteSheet(Image, 16, 4);
                    if (MovementState != MovementStates.Stunned)
                    {
                        MovementState = MovementStates.Patrol;
                    }
                    IsInvisible = false;
                    break;
                case Scoring.GameMode.ShadowMode:
                    animator.ChangeSpriteSheet(InvisibleImage, 16, 2);
                    if (MovementState != MovementStates.Stunned)
                    {
                        MovementState = MovementStates.Invisible;
                    }                
                    IsInvisible = true;
                    break;
            }
        }

        protected void Patrol()
        {
            if (Rotation != 0)
            {
                this.Rotation = 0;
            }

            // Example: startPos.X 0 and Position.X 6 give d 6, which is beyond 5, so a
            // right-facing guard turns left and the acceleration becomes -10.
            float d = Position.X - startPos.X;
            if(Math.Abs(d) > MaxDistance)
            {
                returnToPatrol = true;
                if(d > 0)
                {
                    // Turning only when Direction actually changes keeps the guard from resetting
                    // every frame while it walks back toward the band.
                    if(Direction != MovementDirections.Left)
                    {
                        Direction = MovementDirections.Left;
                        this.ResetDynamics();
                        movementAcceleration.X = -Math.Abs(movementAcceleration.X);
                    }
                }
                else if (Direction != MovementDirections.Right)
                {
                    Direction = MovementDirections.Right;
                    this.ResetDynamics();
                    movementAcceleration.X = Math.Abs(movementAcceleration.X);
                }
            }
            else if(this.MovementState != MovementStates.Chase)
            {
                returnToPatrol = false;
            }

            // Impulses stop while speed is at or above MaxVelocity, which caps patrol speed.
            if (Math.Abs(LinearVelocity.Length()) < MaxVelocity)
            {
                ApplyLinearImpulse(movementAcceleration);
            }
        }

        protected void Chase()
        {
            float d = Position.X - startPos.X;
            // Past the chase limit, the same frame runs Patrol, which steers the guard back toward
            // startPos.
            if (Math.Abs(d) > MaxChaseDistance)
            {
                MovementState = MovementStates.Patrol;
                this.Patrol();
                return;
            }

            if (Math.Abs(LinearVelocity.Length()) < MaxChaseVelocity)
            {
                // The Y part comes from movementAcceleration.Y, which nothing here sets away from
                // 0.
                Vector2 impulse = new Vector2(Math.Sign(movementAcceleration.X) * 18, movementAcceleration.Y);
                ApplyLinearImpulse(impulse);
            }
        }

        protected void Stunned(GameTime gameTime)
        {
            // ResetDynamics runs every frame of the stun to hold the guard in place; the first
            // call after the timer reaches stunTime unstuns it.
            if (_stunTimer < stunTime)
            {
                this.ResetDynamics();
                _stunTimer += gameTime.ElapsedGameTime.TotalSeconds;
            }//end if(_stunTimer< stunTime)
            else
            {
                UnStun();
            }
        }

        #region Event Handling Methods
        protected virtual bool GameObject_OnCollision(Fixture f1, Fixture f2, Contact contact)
        {
            // Touching the player kills them unless GodMode is on or the guard is stunned.
            if (f2.Body is Player && !GameOptions.GodMode)
            {
                if (MovementState != MovementStates.Stunned)
                    ((Player)f2.Body).Death();
            }

            if (f2.Body is PuzzleObject)
            {
                PuzzleObject obj = f2.Body as PuzzleObject;

                
                // A puzzle object moving faster than 1 horizontally stuns the guard for
                // GameOptions.StunTime seconds.
                if (Math.Abs(obj.LinearVelocity.X) > 1.0f)
                {
                    Stun(GameOptions.StunTime);
                }
                else
                {
                    // A slower object is shoved away from the guard, 10 horizontally and -10
                    // vertically, while the guard turns to face it and then runs ResetDynamics.
                    obj.ApplyLinearImpulse(new Vector2(faceObj(obj) * 10, -10));
                    this.ResetDynamics();
                }
            }
            return true;
        }

        private int faceObj(GameObject obj)
        {
            // The push turns with the guard, or Patrol, which only flips it on a change of
            // Direction, would keep pushing the old way past the patrol limit.
            if (obj.Position.X < this.Position.X)
            {
                Direction = MovementDirections.Left;
                movementAcceleration.X = -Math.Abs(movementAcceleration.X);
                // Returns -1 for an object on the left and 1 otherwise, which includes an object
                // at the same X.
                return -1;
            }
            else
            {
                Direction = MovementDirections.Right;
                movementAcceleration.X = Math.Abs(movementAcceleration.X);
                return 1;
            }
        }
#endregion
    }
}
