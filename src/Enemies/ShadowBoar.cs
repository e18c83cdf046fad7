/*
 * Defines a boar enemy that walks back and forth around its start point and rams toward the player
 * once in chase. The constructor sizes a box fixture, sets the collision filters, and passes
 * sense, chase, stun and alert values to the base class and its ShadowAI. Update runs the base
 * update first, then acts on whichever MovementState the base logic left. Chase and patrol both
 * move the body by applying a horizontal impulse on every update. Draw renders the texture it is
 * handed at the body's position, centred and scaled down.
 */
using System;
using Shadow_Thief.Animation;
using Shadow_Thief.AI;
using Shadow_Thief.LevelComponents;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Collision;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics.Contacts;
namespace Shadow_Thief.Enemies
{
    /// <summary>
    /// Boar enemy that patrols until the player is detected, then charges at the player.
    /// </summary>
    public class ShadowBoar : ShadowEnemy
    {
        /// <summary>
        /// Sense distance given to both the ShadowAI and the base SenseRange; chase distance is
        /// always 10 more, so with 15 the boar keeps chasing out to 25.
        /// </summary>
        double senseRange;
        double chaseRange;
        
        
        //Variables for boar movement speend
        const double velocity = 50;
        /// <summary>
        /// Impulse applied on each patrol update; with Friction at 0, nothing here slows the body
        /// between impulses except ResetDynamics at a turn.
        /// </summary>
        const double patrolVelocity = 5;

        //Variable for patrol distance
        const double patrolRange = 3;

        /// <summary>
        /// Passed to the base as StunTime and AlertTime: five seconds stunned, one second alert.
        /// </summary>
        TimeSpan stuntime = new TimeSpan(0, 0, 5);
        TimeSpan alerttime = new TimeSpan(0, 0, 1);
        /// <summary>
        /// Constructs and sets the movement bounds of the boar
        /// Assigns sense and chase range
        /// </summary>
        /// <param name="startPos">Start Pos</param>
        public ShadowBoar(Vector2 startPos, World world)
            : base(startPos, world)
        {
            // Half extents in display units; SetAsBox below converts them, so the box is 400 by
            // 256 display units across.
            HalfHeight = 128;
            HalfWidth = 200;
            senseRange = 15;
            chaseRange = senseRange + 10;

            // Density 1 gives the fixture mass, so the impulses in Update produce a finite
            // acceleration.
            Box = new PolygonShape(1f);
            Box.SetAsBox(ConvertUnits.ToSimUnits(HalfWidth), ConvertUnits.ToSimUnits(HalfHeight));
            Temp = CreateFixture(Box);

            // Shadow-category fixtures only collide with other shadow-category fixtures, so the
            // boar ignores anything outside that category.
            CollisionCategories = GameOptions.ShadowCollisionCategory;
            CollidesWith = GameOptions.ShadowCollisionCategory;

            ImageName = "ShadowBoar";
            // The AI gets the same sense range as the base class and starts facing right, matching
            // the default patrol direction.
            AI = new ShadowAI(senseRange);
            AI.EnemyFacing = MovementDirections.Right;

            // Collision contacts are routed to MyOnCollision.
            OnCollision += new OnCollisionEventHandler(MyOnCollision);

            MovementState = MovementStates.Patrol;
            SenseRange = senseRange;
            ChaseRange = chaseRange;
            Velocity = velocity;
            StunTime = stuntime;
            AlertTime = alerttime;
            // The Body-level filter and friction setters in Farseer apply to fixtures already
            // attached, which is why they follow CreateFixture.
            Friction = 0;
        }

        /// <summary>
        /// Loads the content of the boar, including animations
        /// </summary>
        /// <param name="content">content to be loaded</param>
        public override void LoadContent(ContentManager content)
        {
            // Image is loaded here, but the animator is built on the theme's invisible image, not
            // on this texture.
            Image = content.Load<Texture2D>(ImageName);
            InvisibleImage = GameOptions.Theme.InvisibleImage;

            animator = new SpritesheetAnimator(InvisibleImage, 16, 2);
            animator.AddAnimation(10, 0, 0, 0, 1, 10, -1f, 1f);
            animator.AddAnimation(10, 1, 0, 0, 1, 10, 1f, 1f);
            animator.AddAnimation(19, 0, 0, 0, 1, 10, -1f, 1f);
            animator.AddAnimation(19, 1, 0, 0, 1, 10, 1f, 1f);
            animator.AddAnimation(11, 0, 0, 0, 1, 10, -1f, 1f);
            animator.AddAnimation(11, 1, 0, 0, 1, 10, 1f, 1f);
            animator.AddAnimation(13, 0, 0, 0, 1, 10, -1f, 1f);
            animator.AddAnimation(13, 1, 0, 0, 1, 10, 1f, 1f);
            animator.AddAnimation(14, (int)Direction, 0, 0, 28, 16, 2f, 1f);
            // Icon drawn when the boar is alerted.
            AlertTexture = content.Load<Texture2D>("Enemies/alertNotification");
        }

        /// <summary>
        /// Updates logic of the boar
        /// </summary>
        /// <param name="gameTime">current game time</param>
        public override void Update(GameTime gameTime)
        {
            // The base update runs first and may change MovementState or AI.PlayerDirection before
            // the checks below read them.
            base.Update(gameTime);

            // Without a player there is nothing to chase or sense, so the boar does nothing
            // further.
            if (Player == null)
                return;


            // A stunned boar applies no impulse and stays put for the stun time set in the
            // constructor.
            if (MovementState == MovementStates.Stunned)
            {
                return;
            }


            // Each update pushes toward the player's side with an impulse of 50, so speed keeps
            // building while the chase lasts.
            if (MovementState == MovementStates.Chase)
            {
                
                // Any direction other than Left, including none, sends the boar right.
                if (AI.PlayerDirection == MovementDirections.Left)
                {
                    Direction = MovementDirections.Left;
                    AI.EnemyFacing = Direction;

                    ApplyLinearImpulse(new Vector2((float)-velocity, 0));
                }

                else
                {
                    Direction = MovementDirections.Right;
                    AI.EnemyFacing = Direction;

                    ApplyLinearImpulse(new Vector2((float)velocity, 0));
                }

            }

             else if (MovementState==MovementStates.Patrol)
            {
                // Patrol span is DefaultPos.X ± 3; with DefaultPos.X of 10, the boar moves right
                // until X reaches 13, then left until X falls to 7.
                if (Direction == MovementDirections.Right)
                {
                    if (Position.X < DefaultPos.X + patrolRange)
                    {
                        ApplyLinearImpulse(new Vector2((float)patrolVelocity, 0));
                    }
                    else
                    {
                        // Clears the accumulated velocity so the boar stops at the edge before
                        // turning.
                        ResetDynamics();
                        Direction = MovementDirections.Left;
                        AI.EnemyFacing = Direction;
                    }

                }
                // This is a separate if, not else-if, so on the update that turns the boar left it
                // also gets a leftward impulse at once.
                if (Direction == MovementDirections.Left)
                {
                    if (Position.X > DefaultPos.X - patrolRange)
                    {
                        ApplyLinearImpulse(new Vector2(-(float)patrolVelocity, 0));
                    }
                    else
                    {
                        ResetDynamics();
                        Direction = MovementDirections.Right;

                        Direction = MovementDirections.Right;
                        AI.EnemyFacing = Direction;
                    }
                }
            }

            else if (MovementState == MovementStates.Invisible)
            {
                // The invisible state patrols exactly like Patrol, using the same span and speed.
                if (Direction == MovementDirections.Right)
                {
                    if (Position.X < DefaultPos.X + patrolRange)
                    {
                        ApplyLinearImpulse(new Vector2((float)patrolVelocity, 0));
                    }
                    else
                    {
                        ResetDynamics();
                        Direction = MovementDirections.Left;
                        AI.EnemyFacing = Direction;
                    }

                }
                // As in patrol, the turn to Left and the first leftward impulse happen in the same
                // update.
                if (Direction == MovementDirections.Left)
                {
                    if (Position.X > DefaultPos.X - patrolRange)
                    {
                        ApplyLinearImpulse(new Vector2(-(float)patrolVelocity, 0));
                    }
                    else
                    {
                        ResetDynamics();
                        Direction = MovementDirections.Right;

                        Direction = MovementDirections.Right;
                        AI.EnemyFacing = Direction;
                    }
                }
            }
        }

        /// <summary>
        /// Draws boar
        /// </summary>
        /// <param name="batch">Spritebatch</param>
        /// <param name="image">Image to be drawn</param>
        public override void Draw(SpriteBatch batch, Texture2D image)
        {
            // The given texture replaces Image, so later draws use it too.
            Image = image;

            // The origin is the texture centre, so the sprite is centred on the body; 0.02 scales
            // pixels down to the small world units the camera draws in.
            batch.Draw(Image, Position, null, Color.White, Rotation,
                new Vector2(Image.Width / 2, Image.Height / 2), 0.02f, SpriteEffects.None, 0);
        }
    }
}
