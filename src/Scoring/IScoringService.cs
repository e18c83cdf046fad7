namespace Shadow_Thief.Scoring
{
    /// <summary>
    /// Delegate for the sending and receiving of scoring events.
    /// </summary>
    /// <param name="sender">The object that made the event occur.</param>
    /// <param name="args">An object containing different variables relating to what has just happened.</param>
    public delegate void ScoreTrackingEventHandler(object sender, ScoreTrackingEventArgs args);

    /// <summary>
    /// This is an interface that defines the scoring service. 
    /// 
    /// The scoring service wraps all the data pertaining to scoring in the game.
    /// It supports multiple players, and the ability to save/load games.
    /// </summary>
    public interface IScoringService
    {
        /// <summary>
        /// Sets all of the return conditions and begins the timer a level.
        /// </summary>
        /// <param name="player">Player is what player the level is being played within.</param>
        /// <param name="level">The specific level to be played within.</param>
        void StartTimer(string player, PuzzleLevel level);

        /// <summary>
        /// Stops the time for the specified puzzle level and player.
        /// </summary>
        /// <param name="player">Which player(string) that time is being stopped for.</param>
        /// <param name="level">The level that the player is currently in.</param>
        void StopTimer(string player, PuzzleLevel level);

        /// <summary>
        /// Resets the timer.
        /// </summary>
        /// <param name="player">What player to reset the timer for.</param>
        /// <param name="level">The particular level within the player data to access.</param>
        void AbortTimer(string player, PuzzleLevel level);

        /// <summary>
        /// This resets the player's data.
        /// </summary>
        /// <param name="player">This is the player that is playing.</param>
        /// <returns>Returns a boolean of whether or not the data has been reset.</returns>
        bool ResetPlayerData(string player);

        /// <summary>
        /// Save the player data.
        /// </summary>
        /// <returns> Savedata</returns>
        bool SaveData();

        /// <summary>
        /// Load data.
        /// </summary>
        /// <param name="GamerTag">The player's data.</param>
        /// <returns> Load data.</returns>
        bool LoadData(string GamerTag);

        /// <summary>
        /// Gets the total time played for the game by the player.
        /// </summary>
        /// <param name="player">The player that is playing.</param>
        /// <returns>double gamertime is the player's total playtime.</returns>
        double GetTotalTimePlayed(string player);

        // Events occur using delegates that are person-made. This event handles
        // triggered events within the game.

        /// <summary>
        /// This method is an observer method for ScoringEvents. It listens in case something happens, so it can report it.
        /// In this case, it listens for an event and sends it to be handled.
        /// </summary>
        /// <param name="sender">This is the object instance that is sending the event (ie the object that did the thing that set it off).</param>
        /// <param name="args">The arguments that are being sent to the scoring manager</param>
        void ScoringEvent(object sender, ScoreTrackingEventArgs args);

        // scoring system

        /// <summary>
        /// This method actually executes the calculations for the players score in the game. 
        /// </summary>
        /// <param name="player">This is the player that it it being calculated for.</param>
        /// <returns>Score is a float that stores what is calculated.</returns>
        float CalculateScore(string player);

        /// <summary>
        /// The method is for calculating the players rating based on the score that they have.
        /// </summary>
        /// <param name="score">The player's score.</param>
        /// <returns>The player's rating.</returns>
        string GetRating(float score);

        /// <summary>
        /// This method gets the amount of time a player has played for, or alternatively, the time that has been spent on a certain level.
        /// </summary>
        /// <param name="level">This is the level that the time was being recorded on.</param>
        /// <param name="player">This is the player that is currently playing and being recorded for.</param>
        /// <returns>Score or the amount of time played.</returns>
        double GetTimePlayed(PuzzleLevel? level, string player);

        /// <summary>
        /// Method to get the total amount of deaths for the player and level specified is doing.
        /// </summary>
        /// <param name="level">Current level.</param>
        /// <param name="player">The player.</param>
        /// <returns>Number of deaths.</returns>
        int GetNumOfDeaths(PuzzleLevel? level, string player);

        /// <summary>
        /// This method gets the amount of stuns that the player has gotten on a sepcific enemy.
        /// </summary>
        /// <param name="level">Current level.</param>
        /// <param name="type">Type of enemy stunned.</param>
        /// <param name="player">Specify player.</param>
        /// <returns>Amount of times enemy (specified also) is stunned.</returns>
        int GetNumOfStuns(PuzzleLevel? level, EnemyType type, string player);

        /// <summary>
        /// Get the total amount of times a certain collectable item has been gotten.
        /// </summary>
        /// <param name="overall">Is it an overall sum. </param>
        /// <param name="type">Type of item collected.</param>
        /// <param name="player">The name of the player to get this info on.</param>
        /// <returns>Number of times item was collected.</returns>
        int GetNumOfItems(bool overall, CollectableType? type, string player);

        /// <summary>
        /// This method returns the amount of times a level has been completed.
        /// </summary>
        /// <param name="level">Get completions for a specific level.</param>
        /// <param name="player">Get completions for the player.</param>
        /// <returns>Number of times level was completed.</returns>
        int GetLevelCompleted(PuzzleLevel? level, string player);

        // event declarations

        /// <summary>
        /// Event when an item is collected.
        /// </summary>
        event ScoreTrackingEventHandler OnItemCollected;

        /// <summary>
        /// Event the ccurs when the game is changed to the hunter more from shadow mode and vice versa.
        /// </summary>
        event ScoreTrackingEventHandler OnGameModeChanged;

        /// <summary>
        /// Event that occurs when the timer has been reset (stopwatch has been cleared).
        /// </summary>
        event ScoreTrackingEventHandler OnTimerReset;

        /// <summary>
        /// Event that occurs when the stopwatch has been started.
        /// </summary>
        event ScoreTrackingEventHandler OnTimerStarted;

        /// <summary>
        /// Event that occurs when the stopwatch has been stopped.
        /// </summary>
        event ScoreTrackingEventHandler OnTimerStopped;

        /// <summary>
        /// Event that occurs when the player has been killed.
        /// </summary>
        event PlayerEventHandler OnPlayerDeath;

        /// <summary>
        /// Event that occurs occurs when a puzzle has been solved.
        /// </summary>
        event ScoreTrackingEventHandler OnPuzzleSolved;
    }
}
