/*
 * Turns the lantern light into a directional spotlight. The constructor builds a wedge-shaped
 * sensor at once and wires the same enter and leave handlers, so the light tracking is inherited
 * while the lit area is a cone. LoadContent is overridden to load the texture by name only, which
 * keeps the base circular sensor from being created.
 */
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Shadow_Thief.LevelComponents;

namespace Shadow_Thief.LevelComponents.Lights {
    public class Spotlight : Light1 {
        public Spotlight(Vector2 position, World world)
            : base(position, world) {
            Position = position;
            // Replaces the image name the base constructor set.
            ImageName = "DirectionalLamp";
            BodyType = BodyType.Static;
            var wedge = new PolygonShape(1);
            // Simulation-unit corners of a trapezoid about 1.7 units wide at y = -1.5, widening to
            // about 6.6 units at y = 5.8, so the lit area spreads out along positive Y.
            var vertices = new[]{
                new Vector2(0.9f, -1.5f),
                new Vector2(3.4f, 5.8f),
                new Vector2(-3.2f, 5.8f),
                new Vector2(-0.8f, -1.5f)
            };
            wedge.Set(new Vertices(vertices));
            // Assigning LightFixture here lets the inherited CheckLight work without the base
            // LoadContent.
            LightFixture = CreateFixture(wedge);
            LightFixture.IsSensor = true;
            LightFixture.OnCollision += MyOnCollision;
            LightFixture.OnSeparation += MyOnSeparation;
            IgnoreGravity = true;
        }

        public override void LoadContent(ContentManager content) {
            Image = content.Load<Texture2D>(ImageName);
        }

        public override void Draw(SpriteBatch spriteBatch) {
            base.Draw(spriteBatch);
        }

        public override void Draw(SpriteBatch spriteBatch, Texture2D image) {
            Image = image;
            Draw(spriteBatch);
        }
    }
}
