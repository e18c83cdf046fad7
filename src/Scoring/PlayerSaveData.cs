namespace Shadow_Thief.Scoring
{
    /// <summary>
    /// Holds data specific to a player
    /// Player names are unique so the string type can be used as a key in the ScoringService's key
    /// </summary>
    public struct PlayerSaveData
    {
        public string GamerTag;
        public LevelSaveData[] Levels; //Should be public, so that the save manager can see it
        public int[] ItemsCollected; //Should be public, so that the save manager can see it, and is an xml serialized field.

        public double TotalGamePlayTime; // holds data about the calculated amount of time the game has been played

        public PlayerSaveData(string gamerTag)
        {
            // Array sizes must match the enums: 12 collectable types and 5 levels.
            GamerTag = gamerTag;
            ItemsCollected = new int[(int)CollectableType.Length];
            this.Levels = new LevelSaveData[(int)PuzzleLevel.Length];
            for (int i = 0; i < (int)PuzzleLevel.Length; ++i) // initialize all levels w/ their data
                this.Levels[i] = new LevelSaveData(0);
            TotalGamePlayTime = 0;
        }

    }
}
