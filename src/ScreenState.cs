namespace Shadow_Thief
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Storage;
    using Shadow_Thief.LevelComponents;
    using Shadow_Thief.Scoring;

    /// <summary>
    /// This enum is made up of the states that a game screen can be in.
    /// </summary>
    public enum ScreenState
    {
        /// <summary>
        /// A screen moves TransitionOn, then Active, then TransitionOff, and is Hidden when
        /// covered.
        /// </summary>
        TransitionOn,
        Active,
        TransitionOff,
        Hidden
    }
}
