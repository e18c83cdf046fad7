/*
 * An enemy that stays hidden until it is inside the radius of an active evil lantern in its list,
 * and that reverses the base class's response to the player's mode: it shows itself and patrols in
 * shadow mode and goes invisible in normal mode. Each Update runs the base state machine first and
 * then re-runs the lantern range check, so ShouldDraw is recomputed every frame. Its collisions
 * kill the player only while the player is in shadow mode, and unlike the base class they do not
 * reset this enemy's dynamics.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Shadow_Thief.LevelComponents;
using Shadow_Thief.Scoring;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;

namespace Shadow_Thief.Enemies
{
    public class ShadowEnemy : Enemy             
    {
        bool shouldDraw;
        List<EvilLantern> list = new List<EvilLantern>();

        /// <summary>
        /// The base constructor runs first and tags the body as ENEMY; assigning this value in the
        /// constructor replaces that tag so collision code can tell shadow enemies apart.
        /// </summary>
        int userdata = (int)UserDataValues.SHADOW_ENEMIES;

		public ShadowEnemy(Vector2 position, World world) : base(position, world) 
		{

            IsInvisible = true;
            UserData = userdata;
		}
        public List<EvilLantern> LanternList
        {
            get { return list; }
            set { list = value; }
        }

        public bool ShouldDraw
        {
            get { return shouldDraw; }
            set { shouldDraw = value; }
        }

        /// <summary>
        /// Sets ShouldDraw to true if at least one lantern in the list is evil and within range,
        /// and to false otherwise, including when the list is empty.
        /// </summary>
        public void InEvilLanternRange()
        {
            bool isIn = false;
            
            double distance;
            foreach (EvilLantern l in list)
            {
                #region find distance
                // Straight-line distance: a lantern 3 across and 4 down from the enemy gives
                // sqrt(9 + 16) = 5.
                distance = Math.Sqrt(Math.Pow(Math.Abs(l.Position.X - Position.X),2) + Math.Pow(Math.Abs(l.Position.Y - Position.Y),2));
                #endregion
                // The comparison is strict, so an enemy exactly at the radius counts as outside;
                // the first qualifying lantern ends the search.
                if (l.IsEvil && (distance < l.Radius))//find the distance between the enemy and evil lantern and check to see if it is within the lanterns radius            
                {
                    shouldDraw = true;
                    isIn = true;
                    break;
                }
            }

            if (!isIn)
            {
                shouldDraw = false;
            }
           
        }
        
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime); 
            InEvilLanternRange();

		}
		
		public override void Initialize()
		{
            base.Initialize();
		}

		public override void Draw(SpriteBatch spriteBatch)
		{
                base.Draw(spriteBatch);
		}
        public override bool MyOnCollision(Fixture me, Fixture them, Contact contact)
        {
            //if the player is in shadow mode and it touches the enemy kill the player
            if (them.Body is Player && !GameOptions.GodMode && ((Player)(them.Body)).ShadowMode)
            {
                (them.Body as Player).Death();                
            }            
            // Returning true keeps the contact, so the enemy still physically collides with
            // whatever it touched.
            return true;
        }
        /// <summary>
        /// Overrides the base handler with the opposite mapping, so the base version never runs for
        /// this type.
        /// </summary>
        protected override void OnPlayerModeChanged(object sender, PlayerEventArgs args)
        {
            switch (args.Mode)
            {
                case GameMode.NormalMode:
                    animator.ChangeSpriteSheet(InvisibleImage, 16, 2);
                    MovementState = MovementStates.Invisible;
                    IsInvisible = true;
                    break;
                case GameMode.ShadowMode:
                    animator.ChangeSpriteSheet(Image, 1, 1);
                    MovementState = MovementStates.Patrol;
                    IsInvisible = false;
                    break;
            }
        }
	}
}
