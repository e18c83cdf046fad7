/*
 * Carries the controller index, the player's tag string and the game mode for a player event;
 * OnPlayerDeath handlers in ThiefGameScreen receive it.
 */
using Microsoft.Xna.Framework;
using Shadow_Thief.Scoring;

namespace Shadow_Thief
{
    /// <summary>
    /// Information about a player event
    /// </summary>
    public struct PlayerEventArgs
    {
        public PlayerIndex PlayerIndex;
        public string Player;
        public GameMode Mode;

        public PlayerEventArgs(PlayerIndex playerIndex, string playerTag, GameMode mode)
        {
            PlayerIndex = playerIndex;
            Player = playerTag;
            Mode = mode;
        }
    }
}
