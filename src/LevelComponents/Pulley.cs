/*
 * Moves another game object along a Path of control points. Each Update advances a 0-to-1 progress
 * value by Speed and hands it to PathManager.MoveBodyOnPath, which moves the carried body. A
 * closed path loops back to the start after passing 1, while an open path stops at its end. Draw
 * marks each control point with a pin texture.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Common;

namespace Shadow_Thief.LevelComponents
{
	public class Pulley : GameObject
	{
		#region Private Fields

		private GameObject myGameObj;
		private Path path;
		private float _time;
		private float speed;
		private Texture2D texture;

		#endregion

		#region Public Constructor

		public Pulley(World world, List<Vector2> points,
			GameObject gameObj, float speed, bool closed,
			Trigger trigger = null) : base(world) {

			myGameObj = gameObj;
			// Kinematic bodies follow the velocity they are given rather than forces, which lets
			// the path steer them; Light1 objects keep their body type.
			if (!(myGameObj is Light1)) myGameObj.BodyType = BodyType.Kinematic;

			this.multiPointObject = true;
			this.speed = speed;

			path = new Path();
			foreach (Vector2 p in points) {
				this.pathPoints.Add(p);
				path.Add(p);
			}

			path.Closed = closed;
		}

		#endregion

		#region Public Methods

		public GameObject GetGameObject()
		{
			return myGameObj;
		}

		/// <summary>
		/// The speed of which this entity patrols back and forth from
		/// point A and B
		/// </summary>
		public float Speed {
			get { return speed; }
			set { speed = value; }
		}

		/// <summary>
		/// Update the entity's patrol-ability
		/// </summary>
		public override void Update(GameTime gameTime) {
			base.Update(gameTime);

			// Controls how fast the body will travel back and forth.
			if (path.Closed) {
				// Progress grows by speed per update, not per second. With speed 0.25 it goes
				// 0.25, 0.5, 0.75, 1.0, then 1.25 wraps to 0.
				_time += speed;

				if (_time > 1f) {
					this._time = 0f;
				}
			} else {
				_time += speed;

				if (_time > 1f) {
					// An open path stays clamped at 1, so the object halts at the last point.
					this._time = 1f;
				}
			}
			// Calculate the vertical and horizontal velocity by the path
			PathManager.MoveBodyOnPath(path, myGameObj, _time, 1f, (float)gameTime.ElapsedGameTime.TotalSeconds);
		}

		/// <summary>
		/// Load the content data
		/// </summary>
		/// <param name="content">The content manager to use</param>
		public override void LoadContent(ContentManager content) {
			texture = content.Load<Texture2D>("pulleypin");
			base.LoadContent(content);
		}

		/// <summary>
		/// Draws the object on the screen
		/// </summary>
		/// <param name="batch">Used for drawing</param>
		public override void Draw(SpriteBatch batch) {
			foreach (var point in path.ControlPoints) {
				batch.Draw(texture, point, new Rectangle(0, 0, 1, 1), Color.White);
			}
		}
		#endregion
	}
}
