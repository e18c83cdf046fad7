namespace Shadow_Thief.LevelComponents
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Shadow_Thief.Puzzles;
    using Shadow_Thief.Scoring;

    /// <summary>
    /// These are types of game objects.
    /// </summary>
    public enum GameObjectType
    {
        /// <summary>
        /// Kinds of object in a level.
        /// </summary>
        Player,
        Box,
        Platform,               // static ground
        Lantern,
        Guard,
        ShadowMonster,
        Generic,
        KillZone,
        /// <summary>
        /// Length must stay last: its value equals the count of real entries, 8.
        /// </summary>
        Length                  // make sure this is last for length (number of enums)
    }

    /// <summary>
    /// Directions an object can move in.
    /// </summary>
    public enum MovementDirections
    {
        Left,
        Right,
        Up,
        Down
    }

    /// <summary>
    /// Values stored in a body's UserData to mark what kind of object it is.
    /// </summary>
    public enum UserDataValues
    {
        ENEMY = 1,
        SHADOW_ENEMIES
    }

    /// <summary>
    /// States an object can be in while moving or acting.
    /// </summary>
    public enum MovementStates
    {
        /// <summary>
        /// Covers both player and enemy states. Intro and outro entries mark the start or end of
        /// the longer state they precede or follow.
        /// </summary>
        Static,
        Standing,
        Running,
        JumpingIntro,
        Jumping,
        Walking,
        Crouched,
        Falling,
        FallingOutro,
        Watching,
        Patrol,
        Chase,
        ChaseIntro,
        Stunned,
        Invisible,
        ShadowModeTransitionInto,
        ShadowModeTransitionExit,
        DeathIntro,
        Death,
        Alerted,
        Pushing,
        Pulling
    }

    /// <summary>
    /// This is used when for collectables. We need to know what our hunting for.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="args">A class storing values stored in the CollectibleEventArgs class</param>
    public delegate void CollectibleEventHandler(object sender, CollectibleEventArgs args);

    /// <summary>
    /// This is used for changes involving the game object.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="args">A class storing values stored in the GameObjectEventArgs class</param>
    public delegate void GameObjectEventHandler(object sender, GameObjectEventArgs args);
}
