using System;

namespace Shadow_Thief.Scoring
{
    /// <summary>
    /// Holds each level's data
    /// </summary>
    public struct LevelSaveData
    {
        // Number of stuns for each ememy
        // Array indicies corresponds to enums EnemyType
        public int[] Stuns;

        // Number of times player switches game modes
        // Array index corresponds to enum GameMode
        public int[] GameModeCounts;

        // true = level is completed
        // false = level not completed
        public bool IsCompleted;

        // how many times the player died
        public int DeathCount;

        // the fastest completion time for that level
        public float BestTime;

        // holds important stats of that level at the "best time"
        // how many times the player died at the point of the best time
        public int DeathCountAtBestTime;

        // how many stuns the player has done at the point of the best time
        public int[] StunsAtBestTime;

         // game mode switched, at the point of the best time
        public int[] GameModeCountsAtBestTime;

        // calculated score at the best time
        public float ScoreAtBestTime;
        
        // the ranking at the point of the best time
        public string RatingAtBestTime;

        /// <summary>
        /// The argument is ignored; a struct constructor has to take a parameter, and every field
        /// must be assigned.
        /// </summary>
        public LevelSaveData(int init)
        {
            Stuns = new int[(int)EnemyType.Length];
            StunsAtBestTime = new int[(int)EnemyType.Length];
            GameModeCountsAtBestTime = new int[(int)GameMode.Length];
            GameModeCounts = new int[(int)GameMode.Length];
            IsCompleted = false;
            DeathCount = 0;
            // 0 means not yet timed, and StopTimer relies on this.
            BestTime = 0;
            DeathCountAtBestTime = 0;
            ScoreAtBestTime = 0;
            // The empty string is what an unrated level stores.
            RatingAtBestTime = "";
        }
    }
}
