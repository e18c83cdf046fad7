namespace Shadow_Thief
{
    using Microsoft.Xna.Framework;
    using Shadow_Thief.LevelComponents;

    // Delegates

    /// <summary>
    /// A delegate for server event handlers. Functions to be invoked during
    /// an enviornment load event (server)
    /// must of this type or higher.
    /// </summary>
    /// <param name="environ">The enviornment on which the event occured</param>
    public delegate void EnviornmentLoadHandler(Environment environ);

    // Interfaces

    /// <summary>
    /// Implemented by all screen factories to provide serializable ability.
    /// Can be used by GameState for encapsulating creation of screens when
    /// deserializing GameState.
    /// </summary>
    public interface IScreenFactory
    {
        /// <summary>
        /// Creates a screen of the specified type and returns it as type
        /// GameScreen.
        /// </summary>
        /// <param name="screenType">The type of screen to create</param>
        /// <returns>Returns a screen of the given type.</returns>
        GameScreen CreateScreen(System.Type screenType);
    }

    /// <summary>
    /// Implemented by objects that can be moved around relative to the player.
    /// </summary>
    interface Movable
    {
        /// <summary>
        /// Gets the distance from this object to the given player.
        /// </summary>
        /// <param name="p">The player to measure to.</param>
        /// <returns>The distance to the player.</returns>
        double DistanceToPlayer(Player p);

        /// <summary>
        /// Sets the position of this object.
        /// </summary>
        /// <param name="vec">The new position.</param>
        void SetPosition(Vector2 vec);
    }

    /// <summary>
    /// The mouse buttons that can be queried.
    /// </summary>
    public enum MouseButtons
    {
        /// <summary>
        /// Explicit values 0 to 4, so code may store or index by the number.
        /// </summary>
        LeftButton = 0,
        MiddleButton = 1,
        RightButton = 2,
        ExtraButton1 = 3,
        ExtraButton2 = 4
    }
}
