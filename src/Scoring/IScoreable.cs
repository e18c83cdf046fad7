namespace Shadow_Thief.Scoring
{
    /// <summary>
    /// This delegate, or event, occurs in the process of the game. This particular
    /// event handles the processing of events whenever an object is acted upon (ie.
    /// destroyed or damaged).
    /// </summary>
    public delegate void ObjectScoringEvent();

    /// <summary>
    /// This is the interface in which scoring implements. 
    /// 
    /// The point of the IScorable interface 
    /// is to coordinate data being sent back and forth from the different classes that implement it, and the nature of its events.
    /// It does this by being passed as an envelope, so any class inheriting it has access to the events it entails.
    /// It allows for complete polymorphism with the GameObject class as well.
    /// </summary>
    internal interface IScorable
    {
        //// events for different times things happen
        event ObjectScoringEvent ObjectDestroyed;

        /// <summary>
        /// Scoring events take no arguments, so handlers learn the source only through their
        /// subscription.
        /// </summary>
        event ObjectScoringEvent ObjectCreated;

        event ObjectScoringEvent ObjectDamaged;

        /// <summary>
        /// Raised when the object's puzzle is completed.
        /// </summary>
        event ObjectScoringEvent PuzzleSolved;

        // methods and properties that score tracking can access

        /// <summary>
        /// Initializing an object's score.
        /// </summary>
        void InitializeObjectScore();
    }
}
