/*
 * Value type carrying one scoring event: the kind of event, the controller and gamertag behind it,
 * and an integer naming the collectable, enemy or location involved.
 */
using Microsoft.Xna.Framework;

namespace Shadow_Thief.Scoring {
	/// <summary>
	/// Builds this object for submitting to the ScoreTracker
	/// </summary>
	public struct ScoreTrackingEventArgs {

		/// <summary>
		/// To distinguish which object submitted the tracking struct
		/// </summary>
		public ScoringEventType EventType;

		/// <summary>
		/// The PlayerIndex associated with this event
		/// </summary>
		public Microsoft.Xna.Framework.PlayerIndex PlayerIndex;

		/// <summary>
		/// The User's GamerTag
		/// </summary>
		public string Player;

		/// <summary>
		/// Associated with collectable type, enemy type, or a location type
		/// </summary>
		public int ObjectDescriptor;

		/// <summary>
		/// Assigns every field, which a struct constructor must do before it returns.
		/// </summary>
		public ScoreTrackingEventArgs(ScoringEventType type, PlayerIndex playerIndex, string playerTag, int objectType) {
			EventType = type;
			PlayerIndex = playerIndex;
			Player = playerTag;
			ObjectDescriptor = objectType;
		}
	}
}
