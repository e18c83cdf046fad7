using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using FarseerPhysics.Factories;
using Shadow_Thief.Animation;
using Shadow_Thief.Scoring;
using FarseerPhysics.Dynamics.Contacts;

namespace Shadow_Thief.LevelComponents
{
    /// <summary>
    /// A point that player must touch to mark that it can be reset there if it dies.
    /// </summary>
    public class Checkpoint : Trigger
    {
        /// <summary>
        /// Becomes true on the first player contact and is never cleared here, so the checkpoint
        /// hands itself to the player only once.
        /// </summary>
        bool selected;
        /// <summary>
        /// Guards the one-time switch to the spinning animation in Update, so the state is not
        /// reassigned every frame.
        /// </summary>
        bool set;

        /// <summary>
        /// Constructor for the CheckpOint
        /// </summary>
        /// <param name="position"></param>
        public Checkpoint(World world, Vector2 position)
            : base(position, world, 10f, 720f)
        {
            // Collision decides whether the player has reached this checkpoint; the trigger shape
            // comes from the base constructor as 10 by 720.
            OnCollision += CheckForPlayer;
        }

        /// <summary>
        /// Loads the content. Sets its animations.
        /// </summary>
        /// <param name="content"></param>
        public override void LoadContent(ContentManager content)
        {
            Image = GameOptions.Theme.CheckPoint;

            // The sheet is cut into frames 16 wide and 2 high as the animator reads those
            // arguments; the two animations below are keyed by movement state and direction.
            animator = new SpritesheetAnimator(Image, 16, 2);
            animator.AddAnimation(5, 1, 0, 0, 16, 10);
            animator.AddAnimation(4, 0, 1, 0, 16, 10);

            // Runs after the image and animator are set, so the base class sees them when it
            // loads.
            base.LoadContent(content);

            // Walking facing right is the idle look; Update switches to jumping facing left once
            // the checkpoint is touched.
            MovementState = MovementStates.Walking;
            Direction = MovementDirections.Right;
        }

        /// <summary>
        /// Draws an animated CheckPoint
        /// </summary>
        /// <param name="batch"></param>
        public override void Draw(SpriteBatch batch)
        {
            animator.Draw(batch, Position);
        }

        /// <summary>
        /// Checks for the player collision
        /// </summary>
        /// <param name="me"></param>
        /// <param name="them"></param>
        /// <param name="contact"></param>
        /// <returns></returns>
        public virtual bool CheckForPlayer(Fixture me, Fixture them, Contact contact)
        {
            // Only an exact Player body counts, not a subtype, and only before the checkpoint has
            // been selected; later contacts fall through to false.
            if (them.Body.GetType() == typeof(Player) && !selected)
            {
                selected = true;
                Player player = them.Body as Player;
                player.SetCheckpoint(this);

                // True lets the physics engine keep the contact; every other body gets false, so
                // nothing else collides with the checkpoint.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Updates the animation. Makes the checkpoint spin once it has been touchd
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            // The state change happens here rather than in the collision callback, and set makes
            // it run once.
            if (selected && !set)
            {
                MovementState = MovementStates.Jumping;
                Direction = MovementDirections.Left;
                set = true;
            }

            animator.Update(gameTime); 

            base.Update(gameTime);
        }

    }
}
