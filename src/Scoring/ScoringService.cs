using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;


namespace Shadow_Thief.Scoring
{
    /// <summary>
    /// a service that manages the scoring and save file system
    /// persists over multiple sessions using save manager
    /// 
    /// This class can respond to ScoringEvent()
    /// Which will then raise the matching statistics event
    /// 
    /// Score based on:
    /// 1. number of deaths
    /// 2. item collection
    /// 3. time played
    /// 
    /// all time scores to be monitored:
    /// 1. enemy kills
    /// 2. item collection
    /// 3. deaths
    /// 4. timer
    /// </summary>
    public class ScoringService : GameComponent, IScoringService
    {
        // scoring flags keep track of what stats should be kept and which should not
        protected ScoreTrackingFlags Flags { get; set; }

        // timer object for scoring purposes
        protected GameTime timer;

        // a collection of PlayerSaveData structures
        // one structure per player playing the game
        protected Dictionary<string, PlayerSaveData> Players;

        // current game mode
        protected GameMode curMode;

        #region STATISTICS EVENTS
        // called whenever an enemy has been stunned
        public event ScoreTrackingEventHandler OnEnemyStunned;

        // called whenever coint has been collected
        public event ScoreTrackingEventHandler OnItemCollected;

        // called when the game mode changes
        public event ScoreTrackingEventHandler OnGameModeChanged;

        // called when the timer is reset
        public event ScoreTrackingEventHandler OnTimerReset;

        // called when the timer is started
        public event ScoreTrackingEventHandler OnTimerStarted;

        // called when the timer is stopped
        public event ScoreTrackingEventHandler OnTimerStopped;

        // called when player death has occurred
        public event PlayerEventHandler OnPlayerDeath;

        // called when puzzle has been solved
        public event ScoreTrackingEventHandler OnPuzzleSolved;
#endregion
        // the number of seconds that have elapsed since level start
        private float levelStopTime;
        private float levelStartTime;

        //Stat keeping per current level
        private int curDeaths;
        /// <summary>
        /// Sized 3, indexed by (int)EnemyType; each StartTimer replaces it through ResetCurData.
        /// </summary>
        private int[] curStuns;
        /// <summary>
        /// Sized 2, indexed by (int)GameMode; every mode change adds one to the new mode's slot.
        /// </summary>
        private int[] curModeSwitch;
        /// <summary>
        /// Sized 12, indexed by (int)CollectableType; each slot is only ever 0 or 1, so summing it
        /// counts distinct item types picked up this level.
        /// </summary>
        private int[] curItems;
         

        #region Save Data Managing

        private IAsyncResult warningResult;
        private bool displaySaveMessage;

        //Loads the data for a given player
        //If no saved data is found, then new save data will be created or 
        //the player and added to the dictionary
        //Returns false if there was no player data previous
        public bool LoadData(String GamerTag)
        {
            // Raised for the whole load; both return paths below clear it again.
            GameOptions.CurrentlySaving = true;
            if (GameOptions.Storage != null && GameOptions.Storage.IsConnected)
            {
                // A player already in the dictionary is never reloaded, so unsaved in-memory
                // progress is not overwritten.
                if (!Players.ContainsKey(GamerTag))
                {
                    PlayerSaveData temp;

                    // Whatever the loader leaves in temp is used; ItemsCollected is patched below,
                    // while Levels is taken as returned.
                    SaveAndLoad.LoadSavedPlayerData(GamerTag, out temp);                   

                    temp.GamerTag = GamerTag;
                    // Data with no item array gets the same 12 slots a fresh PlayerSaveData has,
                    // so item indexing does not throw.
                    if (temp.ItemsCollected == null)
                    {
                        temp.ItemsCollected = new int[(int)CollectableType.Length];
                    }
                    
                    // Returns true even when the loader found nothing, because storage was
                    // reachable.
                    Players.Add(GamerTag, temp);
                    GameOptions.CurrentlySaving = false;
                    return true;
                }
            }
            else
            {
                // With no storage the player still gets an in-memory record so stats can be
                // tracked, but false is returned.
                if (!Players.ContainsKey(GamerTag))
                {
                    Players.Add(GamerTag, new PlayerSaveData(GamerTag));
                }
            }

            GameOptions.CurrentlySaving = false;
            return false;
        }

        //Checks to see if a new player has connected, 
        //and creates a new save/player instance for that player if one does not exist.
        //Also makes saves allowed again, as a new player has connected.
        //Sets the activePlayer variable to the new player
        internal void OnPlayerSignin(object sender, SignedInEventArgs args)
        {
            if (args.Gamer.PlayerIndex == GameOptions.PlayerController)
            {
                GameOptions.SavesAllowedByPlayer = true;
                GameOptions.RaiseAlertForPlayerSignOut = false;
            }
        }

        // reset the data of a specific player
        // return true if it exists
        // return false if player does not exist
        public bool ResetPlayerData(string player)
        {
            // get the player from the dictionary
            PlayerSaveData temp;
            if (Players.TryGetValue(player, out temp))
            {
                // PlayerSaveData is a struct, so the record is swapped for a fresh one rather than
                // edited in place.
                Players.Remove(temp.GamerTag);

                // create a new player save data
                temp = new PlayerSaveData(player);
                Players.Add(temp.GamerTag, temp);
                return true;
            }

            return false;
        }

        //Removes this player from the dictionary of playerdata, and sets saves as not allowed.
        //Also raises the flag to alert the save manager of logout
        public void OnPlayerSignout(object sender, SignedOutEventArgs args)
        {
            // Trial-mode sign-outs are ignored here, so storage and save permission stay as they
            // were.
            if (args.Gamer.PlayerIndex == GameOptions.PlayerController && !Guide.IsTrialMode)
            {
                displaySaveMessage = true;
                GameOptions.Storage = null;
                GameOptions.SavesAllowedByPlayer = false;
                GameOptions.RaiseAlertForPlayerSignOut = true;
            }
        }

        // saves all available player data (only the ones that have logged on)
        // Returns true if the data was successfully written to the storage media
        // false otherwise
        public bool SaveData()
        {
            GameOptions.CurrentlySaving = true;
            bool success = true;
            // Without connected storage nothing is written and the result is false, even when
            // there are no players.
            if (GameOptions.Storage != null && GameOptions.Storage.IsConnected)
            {
                foreach (KeyValuePair<string, PlayerSaveData> pair in Players)
                {
                    // One failed write does not stop the loop; the other players are still saved
                    // and only the overall result turns false.
                    if (!SaveAndLoad.SavePlayerData(pair.Key, pair.Value))
                    {
                        success = false;
                    }
                }
            }
            else
            {
                success = false;
            }

            GameOptions.CurrentlySaving = false;
            return success;
        }

        #endregion

        public ScoringService(Game game)
            : base(game)
        {
            Players = new Dictionary<string, PlayerSaveData>(4);
            ResetCurData();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            // The latest GameTime is kept for the timers; MonoGame does not hand on one object for the
            // whole run, and its first one stays at zero.
            timer = gameTime;
            if (GameOptions.Gamertag != null)
            {
                if (GameOptions.Storage != null && GameOptions.Storage.IsConnected)
                {
                    // A signed-in profile with storage is keyed by its gamertag.
                    if (Gamer.SignedInGamers[GameOptions.PlayerController] != null &&
                        !Players.ContainsKey(Gamer.SignedInGamers[GameOptions.PlayerController].Gamertag))
                        LoadData(Gamer.SignedInGamers[GameOptions.PlayerController].Gamertag);
                }
                else if (Gamer.SignedInGamers[GameOptions.PlayerController] == null || Guide.IsTrialMode)
                {
                    if (!Players.ContainsKey(GameOptions.Gamertag))
                        LoadData(GameOptions.PlayerController.ToString());
                }
            }
        }

        public double GetTotalTimePlayed(string player)
        {
            // return -0d if the timer isn't used
            if (timer == null ||
                (Flags & ScoreTrackingFlags.Timer) != ScoreTrackingFlags.Timer)
            {
                // -0 is the "not tracked" answer; it compares equal to 0.
                return -0d;
            }

            PlayerSaveData temp;
            if (Players.TryGetValue(player, out temp))
            {
                return temp.TotalGamePlayTime;
            }

            return -0d;
        }
        
        private void ItemCollected(CollectableType type, string player)
        {
            // see if player is playing
            PlayerSaveData temp;
            if (Players.TryGetValue(player, out temp))
            {
                // Stores 1 instead of adding, so collecting the same type twice still counts once.
                temp.ItemsCollected[(int)type] = 1;
                // The struct copy has to be written back; because the array is a reference, the
                // set above already reached the stored record.
                Players.Remove(temp.GamerTag);
                Players.Add(temp.GamerTag, temp);
            }

            // Recorded even for players not in the dictionary, since curItems is per level, not
            // per player.
            curItems[(int)type] = 1;
        }

        private void ModeChanged(object sender, PlayerEventArgs args)
        {
            // try to find the player playing and update their data
            PlayerSaveData temp;
            if (Players.TryGetValue(args.Player, out temp))
            {
                // Counted against the current theme's level, not against the level passed to
                // StartTimer.
                temp.Levels[(int)GameOptions.Theme.CurrentTheme].GameModeCounts[(int)args.Mode]++;
                Players.Remove(temp.GamerTag);
                Players.Add(temp.GamerTag, temp);
            }

            curMode = args.Mode;
            curModeSwitch[(int)args.Mode]++;
        }

        private void ResetTimer()
        {
            // Both times start equal, so GetTimePlayed(null, ...) gives 0 until StopTimer runs.
            levelStartTime = (float)timer.TotalGameTime.TotalSeconds;
            levelStopTime = (float)timer.TotalGameTime.TotalSeconds;
            ResetCurData();
        }

        private void ResetCurData()
        {
            curDeaths = 0;
            curStuns = new int[(int)EnemyType.Length];
            curModeSwitch = new int[(int)GameMode.Length];
            curItems = new int[(int)CollectableType.Length];

        }

        public void StartTimer(string player, PuzzleLevel level)
        {
            // see if player is playing
            PlayerSaveData temp;
            if (Players.TryGetValue(player, out temp))
            {
                if (timer != null)
                {
                    ResetTimer();
                    levelStartTime = (float)timer.TotalGameTime.TotalSeconds;
                    // -1 marks the level as running; stats are only final once StopTimer sets a
                    // real stop time.
                    levelStopTime = -1;
                    
                    // raise the event that a timer has been started
                    if (OnTimerStarted != null)
                    {
                        OnTimerStarted(this, new ScoreTrackingEventArgs(ScoringEventType.TimerStarted, GameOptions.PlayerController, player, -1));
                    }
                }
            }
        }

        // stops the timer
        public void StopTimer(string player, PuzzleLevel level)
        {
            // see if player is playing
            PlayerSaveData temp;
            if (Players.TryGetValue(player, out temp))
            {
                if (timer != null)
                {
                    // Removed now and added back below with the updated struct copy.
                    Players.Remove(temp.GamerTag);
                    levelStopTime = (float)timer.TotalGameTime.TotalSeconds;
                    float elapsedtime = levelStopTime - levelStartTime;
                    // BestTime 0 means no time yet, so the first finish always counts as best.
                    // Example: a previous 95.5 s beaten by 80.2 s stores 80.2.
                    if (elapsedtime < temp.Levels[(int)level].BestTime || temp.Levels[(int)level].BestTime == 0)
                    {
                        temp.Levels[(int)level].BestTime = elapsedtime;
                        temp.Levels[(int)level].DeathCountAtBestTime = curDeaths;
                        // The current arrays are shared, not copied; ResetCurData gives fresh
                        // arrays on the next start, so they stay as stored.
                        temp.Levels[(int)level].GameModeCountsAtBestTime = curModeSwitch;
                        temp.Levels[(int)level].StunsAtBestTime = curStuns;
                        // Relies on levelStopTime already being set above, because the score
                        // subtracts the elapsed seconds.
                        temp.Levels[(int)level].ScoreAtBestTime = CalculateScore(player);
                        temp.Levels[(int)level].RatingAtBestTime = GetRating(temp.Levels[(int)level].ScoreAtBestTime);
                    }

                    temp.TotalGamePlayTime += elapsedtime;
                    Players.Add(temp.GamerTag, temp);
                    // raise the event that a timer has been stopped
                    if (OnTimerStopped != null)
                    {
                        OnTimerStopped(this, new ScoreTrackingEventArgs(ScoringEventType.TimerStopped, GameOptions.PlayerController, player, -1));
                    }
                }
            }
        }

        public void AbortTimer(string player, PuzzleLevel level)
        {
            // see if player is playing
            PlayerSaveData temp;
            if (Players.TryGetValue(player, out temp))
            {
                if (timer != null)
                {
                    Players.Remove(temp.GamerTag);
                    levelStopTime = (float)timer.TotalGameTime.TotalSeconds;
                    float elapsedtime = levelStopTime - levelStartTime;
                    // An aborted run adds to play time but never to best time or score.
                    temp.TotalGamePlayTime += elapsedtime;
                    Players.Add(temp.GamerTag, temp);
                    // raise the event that a timer has been stopped
                    if (OnTimerStopped != null)
                    {
                        OnTimerStopped(this, new ScoreTrackingEventArgs(ScoringEventType.TimerStopped, GameOptions.PlayerController, player, -1));
                    }
                }
            }
        }

        private void EnemyStunned(EnemyType type, string player)
        {
            // see if player is playing
            PlayerSaveData temp;
            if (Players.TryGetValue(player, out temp))
            {
                Players.Remove(temp.GamerTag);
                temp.Levels[(int)GameOptions.Theme.CurrentTheme].Stuns[(int)type]++;
                Players.Add(temp.GamerTag, temp);
            }

            // Indexed by (int)EnemyType into 3 slots; a larger value throws.
            curStuns[(int)type]++;

        }

        private void PuzzleSolved(PuzzleLevel level, string player)
        {
            // see if player is playing
            PlayerSaveData temp;
            if (Players.TryGetValue(player, out temp))
            {
                Players.Remove(temp.GamerTag);
                // Marks the current theme's level; the level argument is not used for the index.
                temp.Levels[(int)GameOptions.Theme.CurrentTheme].IsCompleted = true;
                Players.Add(temp.GamerTag, temp);
            }

        }

        // a player has died
        private void PlayerDeath(object sender, PlayerEventArgs args)
        {
            // see if player is playing
            PlayerSaveData temp;
            if (Players.TryGetValue(args.Player, out temp))
            {
                Players.Remove(temp.GamerTag);
                temp.Levels[(int)GameOptions.Theme.CurrentTheme].DeathCount++;
                Players.Add(temp.GamerTag, temp);
            }

            curDeaths++;
        }

        // scoring event, can trigger a reaction from the scoring service
        // e.g. on item collected, update number of collectables
        public void ScoringEvent(object sender, ScoreTrackingEventArgs args)
        {
            switch (args.EventType)
            {
                case ScoringEventType.EnemyStunned:
                    // Stun tracking is guarded by the EnemyKills flag. The handlers below fire
                    // whether or not the stat was recorded.
                    if ((Flags & ScoreTrackingFlags.EnemyKills) == ScoreTrackingFlags.EnemyKills)
                    {
                        EnemyStunned((EnemyType)args.ObjectDescriptor, args.Player);
                    }

                    // raise score changed value if there is a handler for this event
                    if (OnEnemyStunned != null)
                    {
                        OnEnemyStunned(this, args);
                    }

                    break;

                case ScoringEventType.ItemCollected:
                    if ((Flags & ScoreTrackingFlags.ItemsCollected) == ScoreTrackingFlags.ItemsCollected)
                    {
                        ItemCollected((CollectableType)args.ObjectDescriptor, args.Player);
                    }

                    // raise score changed value
                    if (OnItemCollected != null)
                    {
                        OnItemCollected(this, args);
                    }

                    break;

                case ScoringEventType.PuzzleSolved:
                    // record the solved puzzle for that player
                    // disregard the flags, always record these event fields
                    PuzzleSolved((PuzzleLevel)args.ObjectDescriptor, args.Player);

                    // raise score changed value
                    if (OnPuzzleSolved != null)
                    {
                        OnPuzzleSolved(this, args);
                    }

                    break;

                default:
                    break;

            }
        }

        // add a flag(s) to enable data recording for that event
        public void AppendFlags(ScoreTrackingFlags flags)
        {
            // Flags start empty, so nothing but puzzles and deaths is recorded until flags are
            // added.
            Flags = (Flags | flags);
        }

        // remove a flag(s) to disable data recording for that event
        public void RemoveFlags(ScoreTrackingFlags flags)
        {
            Flags = (Flags & (~flags));
        }

        // register the player with the scoring service
        // need to know which events to subscribe to
        public void RegisterPlayer(PlayerIndex playerNumber, Player player)
        {
            // Each call adds handlers again; registering the same Player twice counts every event
            // twice.
            player.OnModeChanged += new PlayerEventHandler(ModeChanged);
            player.OnPlayerDeath += new PlayerEventHandler(PlayerDeath);
            player.OnGuardStunned += new ScoreTrackingEventHandler(ScoringEvent);
            player.OnItemCollected += new ScoreTrackingEventHandler(ScoringEvent);
        }

        public float CalculateScore(string player)
        {
            // Uses the current level's counters only. Example: 1 death, 2 items, 45.5 s gives 200
            // - 10 + 200 - 45.5 = 344.5.
            return (float)(200 - curDeaths*10 + GetNumOfItems(false, null, player)*100 - GetTimePlayed(null,player));
        }

        public string GetRating(float score)
        {
            // Bands are checked from the top down; any score below 60, including negative ones,
            // falls to the last rating.
            if (score >= 100)
            {
                //thief god ranking
                return "Master Thief!!!";
            }
            else if (score >= 90)
            {
                return "Respectable Thief!!";
            }
            else if (score >= 80)
            {
                //thief better than avg ranking
                return "Accomplished Thief!";
            }
            else if (score >= 70)
            {
                return "Average Thief..";
            }
            else if (score >= 60)
            {
                return "Less than average Thief...";
            }
            else
            {
                return "Klutzy Thief!!!";
            }
        }

        public double GetTimePlayed(PuzzleLevel? level, string player)
        {
            // A null level means the run in progress or last stopped; while it is running the stop
            // time is -1, so the result is negative.
            if (level == null)
            {
                return (levelStopTime - levelStartTime);
            }
            PlayerSaveData temp;
            if (Players.TryGetValue(player, out temp))
            {
                return temp.Levels[(int)level].BestTime;
            }
            return -0d;
        }

        public bool IsNewPlayer(string player)
        {
            PlayerSaveData temp;
            if (!Players.TryGetValue(player, out temp))
            {
                return true;
            }
            else
            {
                // A loaded profile with zero recorded play time is still treated as new.
                if (temp.TotalGamePlayTime == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public int GetNumOfDeaths(PuzzleLevel? level, string player)
        {
            if (level == null)
            {
                return curDeaths;
            }

            PlayerSaveData temp;
            if (Players.TryGetValue(player, out temp))
            {
                return temp.Levels[(int)level].DeathCount;
            }

            return 0;
        }

        public int GetNumOfStuns(PuzzleLevel? level, EnemyType type, string player)
        {
            if (level == null)
            {
                return curStuns[(int)type];
            }
            PlayerSaveData temp;
            if (Players.TryGetValue(player, out temp))
            {
                return temp.Levels[(int)level].Stuns[(int)type];
            }
            return 0;
        }

        public int GetNumOfItems(bool overall, CollectableType? type, string player)
        {
            if (!overall)
            {
                if (type == null)
                {
                    int total = 0;
                    for (int q = 0; q < (int)CollectableType.Length; q++)
                    {
                        total += curItems[q];
                    }
                    return total;
                }
                else
                {
                    return curItems[(int)type];
                }
            }
            else
            {
                PlayerSaveData temp;
                if (Players.TryGetValue(player, out temp))
                {
                    if (type == null)
                    {
                        int total = 0;
                        for (int q = 0; q < (int)CollectableType.Length; q++)
                        {
                            total += temp.ItemsCollected[q];
                        }
                        return total;
                    }
                    else
                    {
                        return temp.ItemsCollected[(int)type];
                    }
                }
            }
            return 0;
        }

        public int GetLevelCompleted(PuzzleLevel? level, string player)
        {
            PlayerSaveData temp;
            if (Players.TryGetValue(player, out temp))
            {
                if (level == null)
                {
                    // Scans the 5 levels from the last one down and returns a 1-based number for
                    // the highest level completed; -1 means none, and -2 below means an unknown
                    // player.
                    for (int i = 4; i >= 0; i--)
                    {

                        if (temp.Levels[i].IsCompleted)
                        {
                            return i + 1;
                        }
                    }
                    return -1;
                }
                else
                {
                    if (temp.Levels[(int)level].IsCompleted)
                    {
                        return 1;
                    }
                    return 0;
                }
            }
            return -2;
        }
    }
}
