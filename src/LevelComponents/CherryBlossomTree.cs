using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using FarseerPhysics.Dynamics;

using Shadow_Thief.Managers;

namespace Shadow_Thief.LevelComponents
{

    /// <summary>
    /// Simple cherry blossom tree that sends blossom's flowing
    /// </summary>
    public class CherryBlossomTree : GameObject
    {
        #region Constants
        
        private const int MAX_BLOSSOMS = 3; // number of cherry blossoms to make at origin

        #endregion

        #region Fields

        private Texture2D graphic; // our texture we are drawing
        private ContentManager localContentManager; // local content manager for this gameObject
       
        // list of updated cherry blossoms
        private Vector2 blossomPos;
        private int myNumBlossoms;
        private List<CherryBlossom> blossomList;
        private CherryBlossom tempBlossom;

        // timer for when to spawn the next cherry blossom
        private int myTime;

        #endregion

        // PUBLIC METHODS  --------------------------------------------------------

        #region Constructors

        public CherryBlossomTree(World world, Vector2 pos, int numBlossoms)
            : base(world)
        {
            Position = pos;
            blossomList = new List<CherryBlossom>(); // create the list of updating flowers, the number of flowers to make
            // The numBlossoms argument is ignored; the cap is always MAX_BLOSSOMS.
            myNumBlossoms = MAX_BLOSSOMS;
            blossomPos = new Vector2((Position.X - 15), (Position.Y - 15));
            myTime = 0;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Load the cherry blossom tree textures
        /// </summary>
        /// <param name="content">the content to load from</param>
        public override void LoadContent(ContentManager content)
        {
            localContentManager = content;
            graphic = content.Load<Texture2D>("cherryblossomtree");
        }

        /// <summary>
        /// Update each blossom, and add to the board by adding the game object as well
        /// </summary>
        /// <param name="gameTime">the gametime to update with</param>
        public override void Update(GameTime gameTime)
        {
            foreach (CherryBlossom blos in blossomList)
            {
                if (blos != null)
                {
                    // Caps falling speed at 1 and also removes any sideways drift.
                    if (blos.LinearVelocity.Y > 1)
                        blos.LinearVelocity = new Vector2(0, 1);
                    blos.Update(gameTime);
                }

            }

            // Milliseconds is only the millisecond part of the frame time, which is enough because
            // frames are shorter than a second.
            myTime += gameTime.ElapsedGameTime.Milliseconds;
            
            // Spawns at most one blossom every 2 s; blossoms are never removed from the list, so
            // spawning stops after 3.
            if (myTime > 2000 && blossomList.Count < myNumBlossoms)
            {
                tempBlossom = new CherryBlossom(GameOptions.Environment.World, blossomPos);
                blossomList.Add(tempBlossom);
                tempBlossom.LoadContent(localContentManager);
                // The blossom is also added to the world list, so it gets updated both here and
                // there if that list updates its objects.
                GameOptions.Environment.GameObjects.Add(tempBlossom);
                // Example: spawns happen at.
                blossomPos.X += 7;

                myTime = 0;
            }

           
            
            base.Update(gameTime);
        }

        /// <summary>
        /// draw the current cherry blossom tree
        /// </summary>
        /// <param name="spriteBatch">the batch to draw with</param>
        public override void Draw(SpriteBatch spriteBatch)
        {
            // The origin is the texture's bottom-right corner, so Position marks that corner.
            spriteBatch.Draw(graphic, Position, null, Color.White, Rotation, new Vector2(graphic.Width,graphic.Height), 0.03f, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Draw the cherry blossom tree with a given image
        /// </summary>
        /// <param name="spriteBatch">batch to draw with</param>
        /// <param name="image">image to draw with</param>
        public override void Draw(SpriteBatch spriteBatch, Texture2D image)
        {
            graphic = image;
            this.Draw(spriteBatch);
        }

        /// <summary>
        /// Draw's a shadow using a shadow batch
        /// </summary>
        /// <param name="batch">the batch to draw with</param>
        /// <param name="camera">the camera to draw from</param>
        public override void DrawShadow(SpriteBatch batch, Camera2D camera)
        {
            
        }

        #endregion
    }
}
