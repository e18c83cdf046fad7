/*
 * Builds a static physics block from one box fixture and draws the start_block texture tinted
 * black at its position. The fixture exists from construction, but LoadContent must run before
 * Draw so that Image is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using FarseerPhysics;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Controllers;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;

namespace Shadow_Thief.LevelComponents
{
    class ShadowBlock : GameObject
    {
        string image;
        World world;
        Fixture fixture, shadowFixture;
        Block1 shadowBlock;
        PolygonShape boundingbox;
        bool shadow;
        ShadowBlock shadowBlk;

        public ShadowBlock(Vector2 startPosition, World theWorld)
            : base(theWorld)
        {
            PolygonShape box = new PolygonShape(1);
            // SetAsBox takes half extents, so the box is 120 by 30 pixels, converted to simulation
            // units.
            box.SetAsBox(ConvertUnits.ToSimUnits(60), ConvertUnits.ToSimUnits(15));

            image = "start_block";
            this.BodyType = BodyType.Static;
            this.Position = startPosition;

            fixture = CreateFixture(box);
            // Setting Cat2 on both sides means it collides only with fixtures that are also in
            // Cat2.
            fixture.CollisionCategories = Category.Cat2;
            fixture.CollidesWith = Category.Cat2;

        }
        public Texture2D Image { get; set; }

        public override void LoadContent(ContentManager content)
        {
            Image = content.Load<Texture2D>(image);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The origin (60, 15) equals the box's half extents in pixels.
            spriteBatch.Draw(Image, this.Position,
                null, Color.Black, Rotation, new Vector2(60, 15), .02f, SpriteEffects.None, 0);
        }
    }
}
