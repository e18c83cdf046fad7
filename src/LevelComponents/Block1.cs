/*
 * Builds a static rectangular platform that takes part in physics and also has a shadow with its
 * own physics fixture. The constructor makes two static bodies from one box shape. The block's own
 * fixture ignores the shadow category. The shadow body's fixture starts with no category at all.
 * Each Update moves the shadow body to match the light the block is in and switches its category
 * on or off, and DrawShadow draws the block's image darkened and pushed away from its light.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision.Shapes;


namespace Shadow_Thief.LevelComponents
{
    public class Block1 : GameObject
    {

        #region Fields
        private String image;
        Fixture fixture;
        ShadowBlock shadowBlk;
        Fixture shadowBoundingBox;
        Body shadowBody;
        #endregion

        #region Initialization
        /// <summary>
        /// Block Constructor
        /// </summary>
        /// <param name="startPosition">2D starting vecter for the block to initialize. World Units.</param>
        public Block1(Vector2 startPosition, World theWorld) : base(theWorld)
        {
            image = "start_block";


            Position = startPosition;

            PolygonShape shape = new PolygonShape(1);
            // SetAsBox takes half-width and half-height, so the box is 130 by 30 display units
            // before conversion to simulation units.
            shape.SetAsBox(ConvertUnits.ToSimUnits(65), ConvertUnits.ToSimUnits(15));


            //Set Physics properties for the object
            BodyType = BodyType.Static;
            fixture = CreateFixture(shape);

            fixture.CollisionCategories = GameOptions.PhysicalCollisionCategory;
            // Leaving out the shadow category keeps the solid block from touching shadow fixtures,
            // including its own shadow, which has the same shape.
            fixture.CollidesWith = Category.All & ~GameOptions.ShadowCollisionCategory;
            
            // Create shadow body and fixtures for the shadow;
            shadowBody = new Body(theWorld);
            // The shadow body starts on top of the block with no categories, so it has no effect
            // until Update finds the block lit.
            shadowBody.Position = Position;
            shadowBody.BodyType = BodyType.Static;
            shadowBoundingBox = shadowBody.CreateFixture(shape);
            shadowBoundingBox.CollisionCategories = Category.None;
            shadowBoundingBox.CollidesWith = Category.None;

            DrawLayer = GameOptions.InteractiveObjectsLayer;
            Friction = 15;

        }
        #endregion

        #region Update
        public override void Update(GameTime gameTime)
        {

                 base.Update(gameTime);

            // Ambient light is checked first, so it takes priority when both ambient light and a
            // point light apply.
            if (InAmbientLight)
            {
                shadowBody.Position = new Vector2(Position.X + GameOptions.AmbientLightOffset.X, Position.Y + GameOptions.AmbientLightOffset.Y);
                shadowBoundingBox.CollisionCategories = GameOptions.ShadowCollisionCategory;
                shadowBoundingBox.CollidesWith = Category.None;
            }
            else if (inLight)
            {
                // The shadow is pushed away from the light by half of the light-to-block offset;
                // for example, a block at (10,0) with the light at (6,0) puts the shadow at
                // (12,0).
                shadowBody.Position = new Vector2(Position.X + ((Position.X - shadowLight.Position.X) * 0.5f), Position.Y + ((Position.Y - shadowLight.Position.Y) * 0.5f));
                shadowBoundingBox.CollisionCategories = GameOptions.ShadowCollisionCategory;
                shadowBoundingBox.CollidesWith = Category.None;
            }
            else
            {
                // When the block is unlit, the shadow body stays where it last was and only loses
                // its category.
                shadowBoundingBox.CollisionCategories = Category.None;
                shadowBoundingBox.CollidesWith = Category.None;
            }
        }

        #endregion

        #region Content
        //Load the content for this object.
        public override void LoadContent(ContentManager content)
        {
           
            // The image field holds the content asset name set in the constructor.
            Image = content.Load<Texture2D>(image);

           
        }
        #endregion


        #region Draw

        public override void DrawShadow(SpriteBatch batch, Camera2D camera)
        {
            if (inLight)
            {

                    // Adjust opacity so that the closer the light source is to the shadow, 
                    // the darker the shadow is.
                    float unScaledSourceDistance = 200f;
                    byte scaledSourceDistance;
                    float alphaValue = unScaledSourceDistance;
                    if (shadowLight != null)
                    {
                        // A closer light gives a darker shadow: a distance of 100 with a
                        // multiplier of 0.5 scales to 50, giving alpha 205, and any product of 255
                        // or more gives alpha 0.
                        unScaledSourceDistance = (shadowLight.Position - this.Position).Length();
                        scaledSourceDistance = (byte)MathHelper.Clamp(unScaledSourceDistance * GameOptions.ShadowAlphaMultiplier, 0.0f, 255.0f);
                        alphaValue = 255 - scaledSourceDistance;
                    }
                    Color shadowColor = new Color(0, 0, 0, (int)(byte)MathHelper.Clamp(alphaValue, 0.0f, 255.0f));
                    // The drawn offset is scaled by GameObjectShadowFactor, separately from the
                    // 0.5 used for the shadow body's position.
                    Matrix shadowOffset = Matrix.CreateTranslation(Position.X + ((Position.X - shadowLight.Position.X) * GameOptions.GameObjectShadowFactor), Position.Y + ((Position.Y - shadowLight.Position.Y) * GameOptions.GameObjectShadowFactor), 0);
                    // The translation comes before the camera matrix, so the shadow is placed in
                    // world space first and then mapped to the screen.
                    Matrix shadowTransformationMatrix = shadowOffset * camera.CameraMatrix;

                    // Each block opens its own batch with this matrix, so no other batch may be
                    // active when DrawShadow is called; SpriteBatch throws if Begin is called
                    // twice without End.
                    batch.Begin(GameOptions.DrawingSortMode, null, null, null, RasterizerState.CullNone,null, shadowTransformationMatrix);
                    // this value forces shadows behind player, but hidden by level blocks - do not remove unless you want to rebuild shadow masking
                    // (if ever need to be moved (just in case), it seems to need to be layered lower than 0.98f)
                    batch.Draw(Image, Vector2.Zero, null, shadowColor, Rotation, new Vector2(Image.Width / 2, Image.Height / 2), 0.02f, SpriteEffects.None, 0.0f);
                    batch.End();
                
            }
        }
        #endregion
    }
}
