/*
 * Static elevator platform: a fixed physics body with a single slab fixture, drawn with the Lift02
 * texture. The slab collides with ordinary objects but lets shadow-category fixtures pass through,
 * and it casts no shadow. Update does nothing, so the platform never moves by itself.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Dynamics.Contacts;
using System;

namespace Shadow_Thief.LevelComponents
{
	class Elevator : GameObject
	{

		#region Private Fields

		private String image;
		private Fixture fixture;

		private ShadowBlock shadowBlk;
		private Fixture shadowBoundingBox;
		private Body shadowBody;

		#endregion

		#region Public Constructors

		public Elevator(Vector2 startPosition, World theWorld) : base(theWorld)
		{
			this.image = "Lift02";
			this.Position = startPosition;

			// Creates the elevator structure
			PolygonShape shape;
			shape = new PolygonShape(1f);

			// Local-space rectangle 4.2 wide (x from -2.2 to 2.0) and 0.7 tall (y from 2.3 to
			// 3.0), so the slab sits offset from the body's origin along positive y and slightly
			// to the left.
			Vector2[] vertices = new Vector2[] {
				new Vector2(2.0f, 2.3f),
				new Vector2(2.0f, 3.0f),
				new Vector2(-2.2f, 3.0f),
				new Vector2(-2.2f, 2.3f)
			};

			shape.Set(new Vertices(vertices));

			this.BodyType = BodyType.Static;
			this.fixture = CreateFixture(shape);

			// Applies collision settings for this object
			fixture.CollisionCategories = GameOptions.PhysicalCollisionCategory;
			// Every category except the shadow one, so shadow-category bodies pass through this
			// slab.
			fixture.CollidesWith = Category.All & ~GameOptions.ShadowCollisionCategory;
			this.DrawLayer = GameOptions.InteractiveObjectsLayer;
		}

		#endregion

		#region  Protected and Public Methods

		/// <summary>
		/// Updates the elevator to correspond to the one's current position
		/// </summary>
		public override void Update(GameTime gameTime) {
		}

		/// <summary>
		/// Load the donkus content
		/// </summary>
		/// <param name="content">The content manager to use</param>
		public override void LoadContent(ContentManager content)
		{
			Image = content.Load<Texture2D>(this.image);
		}

		public override void DrawShadow(SpriteBatch batch, Camera2D camera)
		{
			// Returns without drawing, so the elevator leaves no shadow.
			return;
		}

		#endregion
	}
}
