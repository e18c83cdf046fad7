/*
 * Acts as a light source whose sensor fixture tracks which game objects stand in its light. The
 * circular sensor is made in LoadContent and sized from the texture. Contact callbacks add the
 * light to an object's shadowlights list and set its InLight and ShadowLight. Separation removes
 * the light again and falls back to another light still touching the object. Derived lights can
 * supply their own sensor shape through LightFixture.
 */
using System.Collections.Generic;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Shadow_Thief.LevelComponents {
    public class Light1 : GameObject {
        private string imageName;
        private Fixture lightFixture;

        public Light1(Vector2 position, World world)
            : base(world) {
            Position = position;
            ImageName = "lanternBig";
            BodyType = BodyType.Static;
            IgnoreGravity = true;
        }

        public Fixture LightFixture {
            get { return lightFixture; }
            set { lightFixture = value; }
        }

        public string ImageName {
            get { return imageName; }
            set { imageName = value; }
        }

        /// <summary>
        /// Only GameObject bodies are marked; returning true keeps the contact, while false drops
        /// contacts with other bodies. The light is appended on every call, so an object inside two
        /// lights lists both.
        /// </summary>
        public bool MyOnCollision(Fixture f1, Fixture f2, Contact contact) {
            if (f2.Body is GameObject) {
                var obj = f2.Body as GameObject;
                obj.InLight = true;
                obj.ShadowLight = this;
                obj.shadowlights.Add(this);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes one occurrence of this light; the object stays lit while any other light
        /// remains, and then uses the oldest remaining entry (index 0) as its shadow source.
        /// </summary>
        public void MyOnSeparation(Fixture f1, Fixture f2) {
            var obj = f2.Body as GameObject;
            obj.shadowlights.Remove(this);

            if (obj.shadowlights.Count == 0) {
                obj.InLight = false;
                obj.ShadowLight = null;
            } else {
                obj.ShadowLight = obj.shadowlights[0];
            }
        }

        /// <summary>
        /// Tests the object's position point against the sensor shape, so lightFixture must already
        /// exist; LoadContent or a derived constructor provides it.
        /// </summary>
        public bool CheckLight(GameObject obj) {
            Vector2 pos = obj.Position;
            return lightFixture.TestPoint(ref pos);
        }

        public override void LoadContent(ContentManager content) {
            Image = GameOptions.Theme.Light1;
            // The radius is half the texture width in pixels, converted to simulation units; the
            // second argument is the density.
            var shape = new CircleShape(
                ConvertUnits.ToSimUnits(Image.Width / 2),
                ConvertUnits.ToSimUnits(1f));
            lightFixture = CreateFixture(shape);
            // As a sensor it reports overlaps through the callbacks below without pushing
            // anything.
            lightFixture.IsSensor = true;
            CollidesWith = Category.All;
            lightFixture.OnCollision += MyOnCollision;
            lightFixture.OnSeparation += MyOnSeparation;
        }

        public override void Draw(SpriteBatch spriteBatch) {
            // Drawn at a fixed 0.02 scale around the texture centre, so Position marks the centre
            // of the drawn image.
            spriteBatch.Draw(Image, Position, null,
                Color.White, Rotation, new Vector2(Image.Width / 2, Image.Height / 2), 0.02f,
                SpriteEffects.None, 0);
        }

        public override void Draw(SpriteBatch spriteBatch, Texture2D image) {
            // Swaps in the supplied texture, which then stays as Image for later draws.
            Image = image;
            Draw(spriteBatch);
        }

        /// <summary>
        /// Left empty so lights cast no shadow of their own.
        /// </summary>
        public override void DrawShadow(SpriteBatch batch, Camera2D camera) {}

        public override void Update(GameTime gameTime) {
            base.Update(gameTime);
            // Reads the player from the shared environment, which must be set before the first
            // Update.
            CheckLight(GameOptions.Environment.Player);
        }
    }
}
