/*
 * A physics-driven enemy that chases or patrols according to a pluggable AI and kills the player
 * on contact unless god mode is on. On each Update it records its spawn point the first time,
 * finds the environment's player and subscribes to its mode changes once, then runs a small state
 * machine. The Stunned and Alerted states are timed holds: the body's motion is reset every frame
 * until the stored start time plus the duration has passed, after which Stunned returns to Patrol
 * and Alerted moves on to Chase. In any other state the AI picks the next state, and entering
 * Alerted stamps the alert start time. Stun() starts the stun hold from outside.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Shadow_Thief.LevelComponents;
using Shadow_Thief.AI;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Factories;
using FarseerPhysics;
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics;
using Shadow_Thief.Scoring;

namespace Shadow_Thief
{
    public class Enemy : GameObject
    {
        /// <summary>
        /// Default half extents; they stay at these values unless set through HalfWidth and
        /// HalfHeight.
        /// </summary>
        float halfHeight = 128,
            halfWidth = 200;
        string imageName;
        bool isInvisible;

        protected Texture2D InvisibleImage;

        AIBase ai;
        protected Player player; // The player who the Enemy is trying to get.
        // If the distance between myPosition and the player is less than SenseRange, begin chase.
        double senseRange,
            // If the distance between myPosition and the player is greater than ChaseRange, return home.
            chaseRange,
            velocity,
            // How fast I go between A and B during patrol.
            patrolVelocity,
            // How far I can go between A and B during patrol.
            patrolRange;

        /// <summary>
        /// nextState holds the AI's latest decision; prevState holds the state the enemy was in
        /// just before that decision was applied.
        /// </summary>
        MovementStates nextState,
            prevState;
        /// <summary>
        /// Vector2.Zero means no home point has been recorded yet; Update copies the current
        /// position while it is still Zero.
        /// </summary>
        Vector2 defaultPos;

        /// <summary>
        /// Start times are TotalGameTime stamps, so they are compared against the total game time,
        /// not the elapsed time of one frame.
        /// </summary>
        TimeSpan stunTime, // How long till the Guard is no longer stunned
            startStun, // When the Stun started
            alertTime, // How long till the Guard is no longer alerted
            startAlert; // When the Alert started
        Texture2D alertTexture;
        PolygonShape box;
        Fixture temp;

        /// <summary>
        /// This constructor sets no stun or alert durations, so both keep their zero default and a
        /// stun or alert ends at the first Update after it begins.
        /// </summary>
        public Enemy(Vector2 startPos, World world) : base(world)
        {
            Position = startPos;
            BodyType = BodyType.Dynamic;
            SleepingAllowed = false;
            FixedRotation = true;
            Friction = 0;
            // Collision handling is wired only in this constructor; the five-argument constructor
            // does not subscribe MyOnCollision.
            OnCollision += new OnCollisionEventHandler(MyOnCollision);
            prevState = MovementStates.Patrol;
            nextState = MovementStates.Patrol;
            isInvisible = false;
            defaultPos = Vector2.Zero;
            UserData = (int)UserDataValues.ENEMY;
        }

        /// <summary>
        /// Sets a 5-second stun and a 1-second alert, and records the image name; it leaves the
        /// body type and the collision handler at whatever the base provides.
        /// </summary>
        public Enemy(Vector2 startPos, World world, string picName, float halfWidth, float halfHeight) : base(world)
        {
            Position = startPos;
            imageName = picName;
            isInvisible = false;
            SleepingAllowed = false;
            FixedRotation = true;
           
            stunTime = new TimeSpan();

            Friction = 0;
            UserData = (int)UserDataValues.ENEMY;

            stunTime = new TimeSpan(0, 0, 5);
            alertTime = new TimeSpan(0, 0, 1);
        }

        public MovementStates PrevState
        {
            get { return prevState; }
            set { prevState = value; }
        }

        public MovementStates NextState
        {
            get { return nextState; }
            set { nextState = value; }
        }

        public double Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }

        public double SenseRange
        {
            get { return senseRange; }
            set { senseRange = value; }
        }

        public double ChaseRange
        {
            get { return chaseRange; }
            set { chaseRange = value; }
        }

        public AIBase AI
        {
            get { return ai; }
            set { ai = value; }
        }

        public string ImageName
        {
            get { return imageName; }
            set { imageName = value; }
        }

        public float HalfHeight
        {
            get { return halfHeight; }
            set { halfHeight = value; }
        }

        public float HalfWidth
        {
            get { return halfWidth; }
            set { halfWidth = value; }
        }

        public Player Player
        {
            get { return player; }
            set { player = value; }
        }

        public Vector2 DefaultPos
        {
            get { return defaultPos; }
            set { defaultPos = value; }
        }

        public Texture2D AlertTexture
        {
            get { return alertTexture; }
            set { alertTexture = value; }
        }

        public double PatrolRange
        {
            get { return patrolRange; }
            set { patrolRange = value; }
        }

        public double PatrolVelocity
        {
            get { return patrolVelocity; }
            set { patrolVelocity = value; }
        }

        public PolygonShape Box
        {
            get { return box; }
            set { box = value; }
        }

        public Fixture Temp
        {
            get { return temp; }
            set { temp = value; }
        }

        /// <summary>
        /// Kills a touching player unless god mode is on, then resets this enemy's dynamics after
        /// every contact, including contacts with anything that is not the player.
        /// </summary>
        public virtual bool MyOnCollision(Fixture f1, Fixture f2, FarseerPhysics.Dynamics.Contacts.Contact contact)
        {
            if (f2.Body is Player && !GameOptions.GodMode)
            {
                ((Player)f2.Body).Death();
            }

            ResetDynamics();
            return true;
        }

        public override void LoadContent(ContentManager content)
        {
        }

        /// <summary>
        /// The alert texture is drawn only in the Alerted state, into a 1-by-1 rectangle whose
        /// top-left corner is 3 units above Position.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            animator.Draw(spriteBatch, Position);

            if (MovementState == MovementStates.Alerted)
            {
                if (Direction == MovementDirections.Right)
                {
                    spriteBatch.Draw(AlertTexture,
                               new Rectangle((int)Position.X, (int)Position.Y - 3, 1, 1),
                               Color.White);
                }
                else
                {
                    spriteBatch.Draw(AlertTexture,
                               new Rectangle((int)Position.X, (int)Position.Y - 3, 1, 1),
                               Color.White);
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            animator.Update(gameTime);

            // Position is used here only after base.Update has run, so the recorded home point is
            // the position at the first update.
            if (DefaultPos == Vector2.Zero)
            {
                DefaultPos = Position;
            }

            // The player is captured once; after that the non-null reference stops this block from
            // subscribing to OnModeChanged a second time.
            if (player == null && GameOptions.Environment.Player != null)
            {                
                player = GameOptions.Environment.Player;
                player.OnModeChanged += OnPlayerModeChanged;                
            }
            if (player != null)
            {                
                if (MovementState == MovementStates.Stunned)
                {
                    // Example: a stun starting at 10 s with a 5 s StunTime ends at the first
                    // update where TotalGameTime is 15 s or later; until then ResetDynamics holds
                    // the body in place.
                    if (gameTime.TotalGameTime - StartStun >= StunTime)
                    {
                       
                        MovementState = MovementStates.Patrol;
                    }
                    else
                    {
                        ResetDynamics();
                    }
                }
                else if (MovementState == MovementStates.Alerted)
                {
                    if (gameTime.TotalGameTime - StartAlert >= AlertTime)
                    {
                       
                        MovementState = MovementStates.Chase;
                    }
                    else
                    {
                        ResetDynamics();
                    }

                }
                else
                {
                    // AI must be assigned before a player is found, because this call is made
                    // without a null check.
                    nextState = AI.Update(gameTime, Player, this);


                    // prevState is overwritten every frame, so a state change is detected only
                    // against the state at the start of this frame.
                    prevState = MovementState;
                    if (!prevState.Equals(nextState))
                    {
                        // The alert clock is stamped only on the transition into Alerted; later
                        // frames take the Alerted branch above and do not reach this line.
                        if (nextState == MovementStates.Alerted)
                            StartAlert = gameTime.TotalGameTime;
                        MovementState = nextState;
                    }
                   
                }
            }
        }

        /// <summary>
        /// Normal mode switches to the InvisibleImage sheet and resumes patrol; shadow mode
        /// switches to Image and marks the enemy invisible.
        /// </summary>
        protected virtual void OnPlayerModeChanged(object sender, PlayerEventArgs args)
        {
            switch (args.Mode)
            {
                case GameMode.NormalMode:
                    animator.ChangeSpriteSheet(InvisibleImage, 16, 2);
                    MovementState = MovementStates.Patrol;
                    isInvisible = false;
                    break;
                case GameMode.ShadowMode:
                    animator.ChangeSpriteSheet(Image, 1, 1);
                    MovementState = MovementStates.Invisible;
                    isInvisible = true;
                    break;
            }
        }

        /// <summary>
        /// Enemies draw nothing in the shadow pass.
        /// </summary>
        public override void DrawShadow(SpriteBatch batch, Camera2D camera)
        {
            
        }

        /// <summary>
        /// Update compares the stamped start time against StunTime to decide when the stun ends.
        /// </summary>
        public void Stun(GameTime startTime)
        {
            MovementState = MovementStates.Stunned;
            startStun = startTime.TotalGameTime;
        }


        // Variables for stuns
        public bool IsInvisible
        {
            get { return isInvisible; }
            set { isInvisible = value; }
        }

        public TimeSpan StunTime
        {
            get { return stunTime; }
            set { stunTime = value; }
        }

        public TimeSpan StartStun
        {
            get { return startStun; }
            set { startStun = value; }
        }

        public TimeSpan AlertTime
        {
            get { return alertTime; }
            set { alertTime = value; }
        }

        public TimeSpan StartAlert
        {
            get { return startAlert; }
            set { startAlert = value; }
        }

    }
}
