using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

using Shadow_Thief.Scoring;

namespace Shadow_Thief.Puzzles
{
    /// <summary>
    /// a collection of the pieces the user has to manipulate to pass the puzzle
    /// </summary>
    public class Puzzle : GameComponent
    {
        // individual pieces of the puzzle
        private List<IPuzzlePiece> pieceList;

        // flag for if the puzzle is complete, initial value will be false
        private bool puzzleComplete;

        public Puzzle(int puzzleNumber, Game game)
            : base(game)
        {
            // This constructor leaves pieceList null until Initialize, so AddPiece throws before
            // that.
            puzNumber = puzzleNumber;
        }

        public Puzzle(List<IPuzzlePiece> PuzzlePieceList, Game game)
            : base(game)
        {
            pieceList = PuzzlePieceList;
        }

        public override void Initialize()
        {
            if (pieceList == null)
            {
                pieceList = new List<IPuzzlePiece>();
            }
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            // Wait till puzzle is compelete to update.
            if (!puzzleComplete)
            {
                // go through every piece in the puzzle and determine if the are all set
                bool pieceSet = true;
                foreach (IPuzzlePiece temp in pieceList)
                {
                    // One unset piece is enough to stop the check for this frame.
                    if (!temp.IsSet())
                    {
                        pieceSet = false;
                        break;
                    }
                }

                // if every piece is set, notify the user that the puzzle has been we'll use the scoring service for this
                if (pieceSet)
                {
                    foreach (IPuzzlePiece piece in pieceList)
                    {
                        // lock the puzzle if it has been completed
                        piece.Lock();
                    }
                    // Set before notifying, so the solve is reported only once.
                    puzzleComplete = true;

                    // notify scoring service
                    ScoreTrackingEventArgs temp;
                    // With no signed-in gamertag the controller name is used, matching the key
                    // ScoringService.Update uses.
                    if (Gamer.SignedInGamers[GameOptions.PlayerController] != null &&
                        Gamer.SignedInGamers[GameOptions.PlayerController].Gamertag != null)
                    {
                        temp = new ScoreTrackingEventArgs(ScoringEventType.PuzzleSolved, GameOptions.PlayerController, Gamer.SignedInGamers[GameOptions.PlayerController].Gamertag, puzNumber);
                    }
                    else
                    {
                        temp = new ScoreTrackingEventArgs(ScoringEventType.PuzzleSolved, GameOptions.PlayerController, GameOptions.PlayerController.ToString(), puzNumber);
                    }

                    IScoringService scr = Game.Services.GetService(typeof(IScoringService)) as IScoringService;
                    // Throws if no IScoringService is registered, because the cast gives null.
                    scr.ScoringEvent(this, temp);
                }
            }

            base.Update(gameTime);
        }

        public bool IsComplete
        {
            get { return puzzleComplete; }
        }

        public void AddPiece(IPuzzlePiece NewPiece)
        {
            pieceList.Add(NewPiece);
        }

        int puzNumber;
        public int PuzzleNumber 
        {
            get { return puzNumber; }
        }

        public void Reset()
        {
            // go through each puzzle in the list and reset it, if it isn't locked
            foreach (IPuzzlePiece temp in pieceList)
            {
                // Locked pieces keep their state; after a solve every piece is locked, so a reset
                // has no effect.
                if (!temp.IsLocked())
                {
                    temp.Reset();
                }
            }
        }
    }
}
