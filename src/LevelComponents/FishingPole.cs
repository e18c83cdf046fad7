/*
 * Places a static, gravity-free fishing pole whose main box fixture is given no collision
 * category. A second body holds a thin slanted outline used as the pole's shadow. Update moves and
 * enables that shadow fixture while the pole is in ambient or point light and disables it
 * otherwise. The texture is loaded by name in LoadContent.
 */
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Common;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Shadow_Thief.LevelComponents {
    class FishingPole : GameObject {
        string image;
        Fixture fixture;
        Fixture shadowBoundingBox;
        Body shadowBody;

        public FishingPole(Vector2 startPosition, World theWorld)
            : base(theWorld) {
                image = "FishingPole";
                Position = startPosition;
                var poly = new PolygonShape(0.7f);
                BodyType = BodyType.Static;
                // Half extents of 100 and 70 pixels give a 200 by 140 pixel box.
                poly.SetAsBox(ConvertUnits.ToSimUnits(100), ConvertUnits.ToSimUnits(70));
                fixture = CreateFixture(poly);
                fixture.CollisionCategories = Category.None;
                fixture.CollidesWith = GameOptions.GroundCollisionCategory;
                shadowBody = new Body(theWorld);
                shadowBody.Position = Position;
                // These points are already in simulation units, not pixels; they trace a strip 0.2
                // units thick running from about (-1.3, 0) to (2.3, -2.5).
                var vertices = new[]{
                    new Vector2(2.3f, -2.6f),
                    new Vector2(2.3f, -2.4f),
                    new Vector2(-1.3f, 0.1f),
                    new Vector2(-1.3f, -0.1f)
                };
                // Reusing poly replaces its vertices after the box fixture was made, so the shadow
                // fixture created next takes this strip rather than the box.
                poly.Set(new Vertices(vertices));
                shadowBoundingBox = shadowBody.CreateFixture(poly);
                shadowBoundingBox.CollisionCategories = 0;
                shadowBoundingBox.CollidesWith = 0;
                FixedRotation = true;
                IgnoreGravity = true;
        }

        public override void Update(GameTime gameTime) {
            base.Update(gameTime);

            // Ambient light is checked first, then a point light; otherwise the shadow is switched
            // off.
            if (InAmbientLight) {
                shadowBody.Position = new Vector2(
                    Position.X + GameOptions.AmbientLightOffset.X,
                    Position.Y + GameOptions.AmbientLightOffset.Y);
                shadowBoundingBox.CollisionCategories = GameOptions.ShadowCollisionCategory;
                shadowBoundingBox.CollidesWith = Category.None & ~(
                    GameOptions.ShadowCollisionCategory);
            } else if (inLight) {
                // The shadow is pushed half the light-to-pole offset away from the light: a pole
                // at (4, 2) with a light at (4, 0) puts it at (4, 3).
                shadowBody.Position = new Vector2(
                    Position.X + (Position.X - shadowLight.Position.X) * 0.5f,
                    Position.Y + (Position.Y - shadowLight.Position.Y) * 0.5f);
                shadowBoundingBox.CollisionCategories = GameOptions.ShadowCollisionCategory;
                shadowBoundingBox.CollidesWith = Category.None & ~(
                    GameOptions.ShadowCollisionCategory);
            } else {
                // The shadow body is not moved here; zero categories alone take it out of
                // contacts.
                shadowBoundingBox.CollisionCategories = 0;
                shadowBoundingBox.CollidesWith = 0;
            }
        }

        public override void LoadContent(ContentManager content) {
            // Loads the texture named in the constructor, so this must run before the pole is
            // drawn.
            Image = content.Load<Texture2D>(image);
        }
    }
}
