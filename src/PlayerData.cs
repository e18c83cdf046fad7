namespace Shadow_Thief
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Shadow_Thief.Animation;
    using Shadow_Thief.LevelComponents;
    using Shadow_Thief.LevelComponents.Lights;

    /// <summary>
    /// This event occurs within the game. This event is set off by the player object.
    /// </summary>
    /// <param name="sender">The Player instance</param>
    /// <param name="args">A class storing values stored in the PlayerEventArgs class</param>
    public delegate void PlayerEventHandler(object sender, PlayerEventArgs args);

    /// <summary>
    /// This event occurs within the game. This event is set off by the player object.
    /// </summary>
    /// <param name="sender">The Player instance</param>
    /// <param name="player">The player object that triggered the event.</param>
    public delegate void PlayerLoadedHandler(object sender, Player player);
}
