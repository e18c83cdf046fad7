namespace Shadow_Thief.Scoring
{
    /// <summary>
    /// This enum stores the scoring event types. Just the names of the events in a list form.
    /// </summary>
    public enum ScoringEventType
    {
        PuzzleSolved,
        EnemyStunned,
        ItemCollected,
        TimerStarted,
        TimerStopped,
        TimerPaused,
        TimerReset
    }

    /// <summary>
    /// Areas of scoring that can be tracked.
    /// </summary>
    public enum ScoreTrackingFlags
    {
        /// <summary>
        /// Values are powers of two so flags can be combined bitwise; EnemyKills | Timer is 9. A
        /// new flag needs the next power, 64.
        /// </summary>
        EnemyKills = 1,
        GameModes = 2,
        ItemsCollected = 4,
        Timer = 8,
        Puzzles = 16,
        ModeTimer = 32
    }

    /// <summary>
    /// Player event types.
    /// </summary>
    public enum PlayerEventType
    {
        Death,
        ModeChanged
    }

    /// <summary>
    /// Different puzzle levels are stored in this enum, every possible situation (level) that the game can be in is stored here.
    /// </summary>
    public enum PuzzleLevel        
    {
        Farm,
        Village,
        City,
        Mountains,
        Palace,
        /// <summary>
        /// Length counts the levels (5), so keep it last.
        /// </summary>
        Length               // last element of enum, used to get length
    }

    /// <summary>
    /// Enemy types.
    /// </summary>
    public enum EnemyType       
    {
        Guard,
        ShadowBoar,
        ShadowBee,
        /// <summary>
        /// Keep Length last so it equals the enemy count, 3.
        /// </summary>
        Length
    }

    /// <summary>
    /// Different types of collectable item types.
    /// </summary>
    public enum CollectableType
    {
        GemBlue,
        GemGreen,
        GemRed,
        LionStatueBronze,
        LionStatueGold,
        LionStatueSilver,
        Item7,
        Item8,
        Item9,
        Item10,
        Item11,
        Item12,
        /// <summary>
        /// Length is 12, the number of collectable kinds; keep it last.
        /// </summary>
        Length
    }

    /// <summary>
    /// Game mode, so that we can keep track of things based on the different modes.
    /// </summary>
    public enum GameMode
    {
        ShadowMode,
        NormalMode, // hunter mode
        /// <summary>
        /// Length is 2; keep it last when adding modes.
        /// </summary>
        Length
    }
}
