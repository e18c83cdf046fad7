/*
 * Base enemy brain that holds per-enemy sensing state for subclasses to write during Update and
 * other code to read through the properties. That state is the distance to the player, the side
 * the player is on, the way the enemy faces, a timer and a movement vector. The base Update always
 * answers Patrol, so an enemy given this class never reacts to the player.
 */
using Microsoft.Xna.Framework;
using Shadow_Thief.LevelComponents;

namespace Shadow_Thief.AI
{
	public class AIBase
	{
		#region Public Fields

		private Vector2 movement;

		private double timer;
		private double playerDist;
		
		/// <summary>
		/// Both directions start as Right, so before anything changes them an enemy counts as
		/// facing the player.
		/// </summary>
		private MovementDirections playerDirection = MovementDirections.Right;
		private MovementDirections enemyFacing = MovementDirections.Right;

		/// <summary>
		/// Defines the radius of which the enemy will chase the player if he/she is
		/// in this range
		/// </summary>
		private double senseRange = 5;

		#endregion

		#region Public Methods

		public AIBase(double senseRange) {
			SenseRange = senseRange;
		}

		public double SenseRange {
			get { return senseRange; }
			set { senseRange = value; }
		}

		public double Timer {
			get { return timer; }
			set { timer = value; }
		}

		public Vector2 Movement {
			get { return movement; }
			set { movement = value; }
		}

		public MovementDirections PlayerDirection {
			get { return playerDirection; }
			set { playerDirection = value; }
		}

		public MovementDirections EnemyFacing {
			get { return enemyFacing; }
			set { enemyFacing = value; }
		}

		public double PlayerDist {
			get { return playerDist; }
			set { playerDist = value; }
		}

		public virtual MovementStates Update(GameTime gameTime, Player player, Enemy enemy) {
			return MovementStates.Patrol;
		}

		#endregion
	}
}
