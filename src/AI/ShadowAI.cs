/*
 * Picks an enemy's next movement state from the player's distance, side and shadow mode. A dead or
 * respawning player is ignored, and a player out of shadow mode always yields Invisible. A player
 * in shadow mode yields Chase, Alerted or Patrol depending on range and on whether the enemy is
 * already chasing.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Shadow_Thief.LevelComponents;

namespace Shadow_Thief.AI
{
	class ShadowAI : AIBase
	{
		public ShadowAI(double senseRange) :
			base(senseRange)
		{ }

		public override MovementStates Update(GameTime gameTime, Player player, Enemy enemy)
		{
			// Make sure player is respawed prior
			if (player.MovementState == MovementStates.Death ||
				player.MovementState == MovementStates.DeathIntro)
				return MovementStates.Patrol;

			// Get Player Distance from Enemy
			PlayerDist = Math.Sqrt(Math.Pow(Math.Abs(enemy.Position.X - player.Position.X), 2) +
				Math.Pow(Math.Abs(enemy.Position.Y - player.Position.Y), 2));

			// Toggle Direction Player is Facing
			if (player.Position.X < enemy.Position.X) PlayerDirection = MovementDirections.Left;
			else PlayerDirection = MovementDirections.Right;

			// Check if player is in shadow mode, means to be invisible
			if (player.ShadowMode && 
				!GameOptions.InvisibleToEnemies)
			{
				// Player is in Chase Mode
				if (PlayerDist <= SenseRange ||
						(enemy.MovementState == MovementStates.Chase && 
						 PlayerDist <= enemy.ChaseRange)) 
				{
					// Enemy was in Chase Mode, ignore radius since revisit location BUT not returning to patrol
					if (enemy.PrevState == MovementStates.Chase || 
									enemy.MovementState == MovementStates.Chase)
					{
						// Reached whenever the enemy is chasing now or was in its previous state.
						// The chase then keeps going while the player stays within the enemy's
						// ChaseRange, even beyond SenseRange.
						return MovementStates.Chase;
					}
					// First time Contact within Sense RANGE
					else if (PlayerDist <= SenseRange && 
							 EnemyFacing == PlayerDirection)
					{
						return MovementStates.Alerted;
					}
					// Player is currently sighted within Chase RANGE
					else if (player.MovementState == MovementStates.Running ||
							 player.MovementState == MovementStates.Jumping )
					{
						// Only reached inside SenseRange with the enemy facing away, because the
						// ChaseRange case always returned Chase above; a running or jumping player
						// then alerts it from behind.
						return MovementStates.Alerted;
					}
				}
			}
			// Player came out if shadow mode within sensing range
			if (!player.ShadowMode)
			{
				return MovementStates.Invisible;
			}

			return MovementStates.Patrol;
		}
	}
}
