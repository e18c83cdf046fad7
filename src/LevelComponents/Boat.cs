/*
 * Places a static, box-shaped obstacle and keeps a separate body carrying the same box as a shadow
 * outline. The main fixture collides with everything except the shadow category. The shadow
 * fixture starts with no categories, and Update moves and enables it only while the boat is lit,
 * using either the fixed ambient offset or a push away from the light it is in. The image comes
 * from the current theme rather than from a content file.
 */
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Common;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Shadow_Thief.LevelComponents {
    class Boat : GameObject {
        string image;
        Fixture fixture;
        Fixture shadowBoundingBox;
        Body shadowBody;

        public Boat(Vector2 startPosition, World theWorld)
            : base(theWorld) {
            Position = startPosition;
            var poly = new PolygonShape(0.7f);
            BodyType = BodyType.Static;
            // SetAsBox takes half extents, so the box is 256 by 112 pixels before conversion to
            // simulation units.
            poly.SetAsBox(ConvertUnits.ToSimUnits(128), ConvertUnits.ToSimUnits(56));
            fixture = CreateFixture(poly);
            fixture.CollisionCategories = GameOptions.PhysicalCollisionCategory;
            // Physical contacts skip shadow fixtures, so shadows never push the boat or get pushed
            // by it.
            fixture.CollidesWith = ~(GameOptions.ShadowCollisionCategory);
            // A separate body lets the shadow outline sit away from the boat without moving the
            // boat itself.
            shadowBody = new Body(theWorld);
            shadowBody.Position = Position;
            shadowBoundingBox = shadowBody.CreateFixture(poly);
            // Zero categories and mask keep the shadow outline out of every contact until Update
            // enables it.
            shadowBoundingBox.CollisionCategories = 0;
            shadowBoundingBox.CollidesWith = 0;
            FixedRotation = true;
        }

        public override void Update(GameTime gameTime) {
            base.Update(gameTime);

            // Ambient light takes precedence over a point light when both flags are set.
            if (InAmbientLight) {
                shadowBody.Position = new Vector2(
                    Position.X + GameOptions.AmbientLightOffset.X,
                    Position.Y + GameOptions.AmbientLightOffset.Y);
                shadowBoundingBox.CollisionCategories = GameOptions.ShadowCollisionCategory;
                shadowBoundingBox.CollidesWith = Category.None & ~(
                    GameOptions.ShadowCollisionCategory);
            } else if (inLight) {
                // Places the shadow half the light-to-boat offset further along, away from the
                // light: a boat at (10, 5) and a light at (8, 5) give a shadow at (11, 5).
                shadowBody.Position = new Vector2(
                    Position.X + (Position.X - shadowLight.Position.X) * 0.5f,
                    Position.Y + (Position.Y - shadowLight.Position.Y) * 0.5f);
                shadowBoundingBox.CollisionCategories = GameOptions.ShadowCollisionCategory;
                shadowBoundingBox.CollidesWith = Category.None & ~(
                    GameOptions.ShadowCollisionCategory);
            } else {
                // When unlit, the shadow body keeps its last position but stops taking part in
                // contacts.
                shadowBoundingBox.CollisionCategories = 0;
                shadowBoundingBox.CollidesWith = 0;
            }
        }

        public override void LoadContent(ContentManager content) {
            Image = GameOptions.Theme.Boat;
        }
    }
}
