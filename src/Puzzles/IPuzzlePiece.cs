namespace Shadow_Thief.Puzzles
{
    /// <summary>
    /// This stores whether a puzzle has been set or not.
    /// </summary>
    public interface IPuzzlePiece           // please implement this on any IPuzzlePiece classes
    {
        /// <summary>
        /// Sets if unlocked or not.
        /// </summary>
        /// <returns></returns>
        bool IsSet();

        /// <summary>
        /// Locks the puzzle piece.
        /// </summary>
        void Lock();

        /// <summary>
        /// Resets the puzzle piece's position.
        /// </summary>
        void Reset();

        /// <summary>
        /// This checks if a puzzle piece is locked or not.
        /// </summary>
        /// <returns> Returns true if locked, false otherwise</returns>
        bool IsLocked();
    }
}
