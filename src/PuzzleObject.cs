/*
 * A crate the player can grab, push and throw, and that casts a shadow which takes part in
 * collisions while it is lit. Each Update keeps the crate upright, handles grabbing and throwing,
 * moves the grab trigger to the crate, runs the base update, and then, while the crate is in
 * light, refreshes the shape of a separate static shadow body at most every 200 ms and gives it
 * the shadow collision category. When the crate is unlit, the shadow body's categories are
 * cleared. LoadContent must run before the first Update, since it creates the crate fixture and
 * the trigger that Update uses without checks. DrawShadow draws a sheared, translucent copy of the
 * image, with its strength and skew taken from the light's position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision.Shapes;
using Shadow_Thief.LevelComponents;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Common;
using FarseerPhysics.Collision;


namespace Shadow_Thief
{
    public class PuzzleObject : GameObject
    {   
        private InputHelper myInput;
        private Trigger collisionTrigger;        
        World myWorld;
        Player myplayer;
        bool actionButtonPressed;
        /// <summary>
        /// Non-null while the player is welded to the crate; grabbing checks it so that only one
        /// weld joint exists at a time.
        /// </summary>
        public Joint myJoint;
        /// <summary>
        /// The force of a full-tilt throw, applied for one step: about the player's top speed (10)
        /// for the crate (mass about 4) at 30 steps a second.
        /// </summary>
        float throwStrength = 1200f;

        private Fixture realBoundingBox;
        Fixture shadowBoundingBox;
        Body shadowBody;

        PolygonShape box;

        /// <summary>
        /// Accumulated milliseconds since the last shadow-shape refresh.
        /// </summary>
        float time; // hacky way of only updating the shadows collision box every 200 milliseconds

        private Camera2D myCamera;

        public PuzzleObject(World world, Vector2 startingPosition, Player player = null, InputHelper inHelp = null)
            : base(world)
        {
            BodyType = BodyType.Dynamic;
            SleepingAllowed = false;
            Position = startingPosition;
            // Density 0.7; the same shape object is later resized in LoadContent before a fixture
            // is made from it.
            box = new PolygonShape(0.7f);
            
            myWorld = world;

            myInput = inHelp;

            myplayer = player;

            actionButtonPressed = false;

            // The shadow body is static and starts at the crate's spawn point; its single fixture
            // is created on the first shadow-shape refresh.
            shadowBody = new Body(world);
            shadowBody.Position = Position;
            shadowBody.BodyType = BodyType.Static;
            

            DrawLayer = GameOptions.InteractiveObjectsLayer;

            //Physical Properties -------
            Friction = 50f;
        }
        /// <summary>
        /// Copies the crate's polygon vertices, which must number at most four to fit the array,
        /// shears and moves them according to the light, and writes them into the shadow body's
        /// fixture.
        /// </summary>
        private void updateShadowCollisionBox()
        {
            // Get Vertices of Physical Collision Box
            Vector2[] vertices = new Vector2[4];
            vertices[0] = new Vector2(0,0);
            vertices[1] = new Vector2(0,0);
            vertices[2] = new Vector2(0,0);
            vertices[3] = new Vector2(0,0);            
            // If several polygon fixtures exist, the last one's vertices win.
            foreach (Fixture f in FixtureList)
            {
                PolygonShape pShape = f.Shape as PolygonShape;
                if (pShape != null)
                {
                    for (int i = 0; i < pShape.Vertices.Count; i++)
                    {
                        vertices[i] = (pShape).Vertices[i];
                    }
                }                
            }

            float trigTanDivisor = 20;

            // Transform Vertices
            Matrix rot;

            if (inLight == true)
            {
                // Example: crate at x = 12 with the light at x = 2 gives an offset of 10, so the
                // shadow body moves to 12 + 10 × PlayerShadowFactor, and the shear term is −tan(10
                // / 20) ≈ −0.546, which maps a vertex (0.5, 1) to x ≈ −0.046.
                shadowBody.Position = new Vector2(Position.X + (Position.X - shadowLight.Position.X) * GameOptions.PlayerShadowFactor, Position.Y);
                rot = new Matrix(1, 0, 0, 0,                           
                                        -(float)Math.Tan((Position.X - shadowLight.Position.X) / trigTanDivisor), 1, 0, 0,
                                        0, 0, 1, 0,
                                        0, 0, 0, 1);
            }
            else
            {
                // When unlit, the matrix only adds shadowBody.Position.X to each vertex's x.
                rot = new Matrix(1, 0, 0, 0,
                                0, 1, 0, 0,
                                0, 0, 1, 0,
                                shadowBody.Position.X, 0, 0,1);
            }

            // Affine out of box coords
            if (myCamera != null)
                Vector2.Transform(ref vertices[0], ref rot, out vertices[0]);

            Vector2.Transform(ref vertices[1], ref rot, out vertices[1]);
            Vector2.Transform(ref vertices[2], ref rot, out vertices[2]);
            Vector2.Transform(ref vertices[3], ref rot, out vertices[3]);

            var decomposedPolygons = new Vertices(vertices);
            FarseerPhysics.Common.Decomposition.EarclipDecomposer.ConvexPartition(decomposedPolygons);
            // The new shape is used only to create the fixture the first time; later refreshes
            // overwrite that fixture's vertices in place.
            PolygonShape shadowCollisionShape = new PolygonShape(decomposedPolygons, 1);
            // Affine back into box coords           

            if (shadowBody.FixtureList.Count < 1)
            {
                // The fixture starts with no categories, so it collides with nothing until Update
                // assigns the shadow category.
                shadowBoundingBox = shadowBody.CreateFixture(shadowCollisionShape);
                shadowBoundingBox.CollisionCategories = Category.None;
                shadowBoundingBox.CollidesWith = Category.None;
            }

            // Apply Vertices
            foreach (Fixture f in shadowBody.FixtureList)
            {
                PolygonShape shape = f.Shape as PolygonShape;
                if (shape != null)
                {
                    for (int i = 0; i < shape.Vertices.Count; i++) 
                        shape.Vertices[i] = vertices[i];
                    
                }
            }
        }

        /// <summary>
        /// Holding Y on the gamepad or keyboard welds a touching player who is not in shadow mode
        /// to the crate; on the first frame Y is released, the joint is removed and the crate is
        /// thrown along the left stick.
        /// </summary>
        private void checkPlayerCollision()
        {
            Player player;
            Vector2 throwDirection = new Vector2();
            GamePadState myState = GamePad.GetState(GameOptions.PlayerController);
            if(myState.IsButtonDown(Buttons.Y) || Keyboard.GetState(PlayerIndex.One).IsKeyDown(Keys.Y))
            {
                // Raises the density on the shape while Y is held; the fixture made from it in
                // LoadContent is not recreated here.
                box.Density = 2f;
                
                if(this.collisionTrigger.GetCollidedObject() != null)
                {   
                    if(this.collisionTrigger.GetCollidedObject().Body is Player)
                    {
                        player = collisionTrigger.GetCollidedObject().Body as Player;
                        if (myJoint == null && !player.ShadowMode)
                        {
                            GameOptions.Environment.Player.objectBeingPushed = this;
                            // The player's body is made dynamic so that the weld can move it
                            // together with the crate.
                            this.collisionTrigger.GetCollidedObject().Body.BodyType = BodyType.Dynamic;
                            myJoint = JointFactory.CreateWeldJoint(myWorld, collisionTrigger.GetCollidedObject().Body, (this.FixtureList[0].Body), Vector2.Zero);
                        }
                    }
                }
            }
            else
            {
                
                if(myJoint != null)
                {
                    GameOptions.Environment.Player.objectBeingPushed = null;

                    myWorld.RemoveJoint(myJoint);

                    throwDirection = new Vector2(0, 0);
                    throwDirection.X = GamePad.GetState(GameOptions.PlayerController).ThumbSticks.Left.X;
                    // The stick's Y is negated to flip its up-is-positive axis.
                    throwDirection.Y = -GamePad.GetState(GameOptions.PlayerController).ThumbSticks.Left.Y;

                    // Example: the stick held fully right gives (1, 0) × 1200 = a force of (1200,
                    // 0); releasing from the keyboard with the stick centred gives no force.
                    throwDirection *= throwStrength;
                    this.ApplyForce(throwDirection);
                }
                // Cleared every frame that Y is up, whether or not a joint existed.
                myJoint = null;   
            }
        }

        public override void LoadContent(ContentManager content)
        {
            Image = GameOptions.Theme.PuzzleObject;

            // Half extents come from the image size minus 8 pixels using integer division, so a 64
            // px wide image gives a half width of 28 px before conversion to simulation units.
            box.SetAsBox(ConvertUnits.ToSimUnits((Image.Width - 8) / 2), ConvertUnits.ToSimUnits((Image.Height - 8) / 2));

            realBoundingBox = CreateFixture(box);
            realBoundingBox.CollisionCategories = GameOptions.PhysicalCollisionCategory;
            // The crate collides with every category except the shadow category.
            realBoundingBox.CollidesWith = ~GameOptions.ShadowCollisionCategory;
            // The trigger is as wide as the image and 70 units tall, and it is repositioned onto
            // the crate every Update.
            collisionTrigger = new Trigger(Position, myWorld, Image.Width, 70);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            // Resetting rotation every frame keeps the crate, its trigger and its shadow upright.
            Rotation = 0;
            checkPlayerCollision();

            // The trigger moves only after the input check, so grabbing tests where the trigger
            // was on the previous frame.
            collisionTrigger.Position = Position;
            collisionTrigger.Rotation = Rotation;

            base.Update(gameTime);


            if (inAmbientLight)
            {    
                time += gameTime.ElapsedGameTime.Milliseconds;
                // With 16 ms frames the refresh happens on the 13th frame (208 ms), after which
                // the counter restarts from zero.
                if (time > 200f)
                {
                    updateShadowCollisionBox();
                    time = 0;
                }

                
                shadowBody.Rotation = Rotation;
                shadowBody.CollisionCategories = GameOptions.ShadowCollisionCategory;
                shadowBody.CollidesWith = Category.None;
            }
            else if (inLight)
            {
                time += gameTime.ElapsedGameTime.Milliseconds;
                if (time > 200f)
                {
                    updateShadowCollisionBox();
                    time = 0;
                }

                shadowBody.Rotation = Rotation;
                shadowBody.CollisionCategories = GameOptions.ShadowCollisionCategory;
                shadowBody.CollidesWith = Category.None;
            }
            else
            {
                // The categories are cleared only when the fixture exists and still has a
                // category, so an unlit crate does no repeated work.
                if(shadowBody.FixtureList.Count > 0)
                    if (shadowBody.FixtureList[0].CollisionCategories != Category.None)
                    {
                        shadowBody.CollisionCategories = Category.None;                        
                        shadowBody.CollidesWith = Category.None;
                    }
            }
        }

        /// <summary>
        /// Also stores the camera for use by the shadow-shape refresh.
        /// </summary>
        public override void DrawShadow(SpriteBatch batch, Camera2D camera)
        {
            myCamera = camera;
            if (shadowLight != null && inLight)
            {                

                float alphaClampDistance = 200f;
                byte shadowAlpha = 200;
                if (shadowLight != null)
                {
                    // The alpha fades with distance from the light: at distance 5, 5^2.6 ≈ 65.7
                    // gives shadowAlpha 65 and a final alpha of 190; from about 8.4 onward the
                    // result clamps to 255 and the shadow is fully transparent.
                    alphaClampDistance = (float)Math.Pow((shadowLight.Position - Position).Length(), 2.6) * (1f);
                    shadowAlpha = (byte)MathHelper.Clamp(alphaClampDistance, 0, 255);
                    alphaClampDistance = 255 - shadowAlpha;
                }
                Color shadowColor = new Color(0, 0, 0, (int)(byte)MathHelper.Clamp(alphaClampDistance, 0, 255));
                
                float trigTanDivisor = 20;
                
                Matrix rot;
                
                    // The same shear as the collision shape, plus a translation to the shadow's x
                    // position and the crate's y position, so the sprite itself is drawn at the
                    // origin.
                    rot = new Matrix(1,0,0,0, -(float)Math.Tan((Position.X - shadowLight.Position.X) / trigTanDivisor), 1, 0, 0, 0, 0, 1, 0, Position.X + (Position.X - shadowLight.Position.X) * GameOptions.PlayerShadowFactor, Position.Y, 0, 1);                 

                Matrix view = rot * camera.CameraMatrix;


                   batch.Begin(GameOptions.DrawingSortMode, BlendState.AlphaBlend, null, null, RasterizerState.CullNone, null, view);
                   // The image is centred on its own midpoint and scaled by 0.02; the matrix
                   // combined with the camera places and skews it.
                   batch.Draw(Image, Vector2.Zero, null, shadowColor, Rotation, new Vector2(Image.Width / 2, Image.Height / 2), .02f, SpriteEffects.None, 0f);
                   batch.End();
               }
        }

    }
}
