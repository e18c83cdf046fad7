// Stands in for XNA 4.0's Microsoft.Xna.Framework.GamerServices (Xbox Live sign-in and marketplace),
// which MonoGame does not have. Only the members the game calls. No Live here: a profile signed in
// through the Guide is a local one with no purchase privilege, and the game stays a trial.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The system Guide: trial state, the sign-in pane and the marketplace.
    /// </summary>
    public static class Guide
    {
        /// <summary>
        /// True: nothing can be bought here, so the game runs as a trial. Only a test may set it
        /// false, as XNA let a test simulate either licence.
        /// </summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        /// <summary>
        /// The Guide's panes finish at once here, so none is ever left showing.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Signs a local profile in on the first pad, if none is signed in there, and raises
        /// SignedInGamer.SignedIn.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            if (Gamer.SignedInGamers[PlayerIndex.One] == null)
            {
                SignedInGamer gamer = new SignedInGamer(System.Environment.UserName, PlayerIndex.One);
                Gamer.SignedInGamers.Gamers.Add(gamer);
                SignedInGamer.OnSignedIn(gamer);
            }
        }

        /// <summary>
        /// There is no marketplace: nothing is shown and nothing is bought.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }

    /// <summary>
    /// Thrown by XNA when a Guide pane is asked for while another one shows.
    /// </summary>
    public class GuideAlreadyVisibleException : Exception
    {
    }

    /// <summary>
    /// A player profile.
    /// </summary>
    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        /// <summary>
        /// The profiles signed in on this machine, indexed by pad.
        /// </summary>
        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }

        public string Gamertag { get; protected set; }
    }

    /// <summary>
    /// A profile signed in on one pad.
    /// </summary>
    public class SignedInGamer : Gamer
    {
        public static event EventHandler<SignedInEventArgs> SignedIn;
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        internal SignedInGamer(string gamertag, PlayerIndex playerIndex)
        {
            Gamertag = gamertag;
            PlayerIndex = playerIndex;
            Privileges = new GamerPrivileges();
        }

        public PlayerIndex PlayerIndex { get; private set; }

        /// <summary>
        /// Local profiles only: there is no Live here.
        /// </summary>
        public bool IsSignedInToLive
        {
            get { return false; }
        }

        public GamerPrivileges Privileges { get; private set; }

        internal static void OnSignedIn(SignedInGamer gamer)
        {
            if (SignedIn != null)
            {
                SignedIn(null, new SignedInEventArgs(gamer));
            }
        }

        /// <summary>
        /// Signs the profile on this pad out and raises SignedOut, as signing out from the Guide
        /// does. For tests.
        /// </summary>
        internal static void SignOut(PlayerIndex playerIndex)
        {
            SignedInGamer gamer = SignedInGamers[playerIndex];
            if (gamer != null)
            {
                SignedInGamers.Gamers.Remove(gamer);
                if (SignedOut != null)
                {
                    SignedOut(null, new SignedOutEventArgs(gamer));
                }
            }
        }
    }

    /// <summary>
    /// The signed-in profiles; indexing by a pad with no profile gives null.
    /// </summary>
    public class SignedInGamerCollection
    {
        internal readonly List<SignedInGamer> Gamers = new List<SignedInGamer>();

        public SignedInGamer this[PlayerIndex index]
        {
            get { return Gamers.Find(gamer => gamer.PlayerIndex == index); }
        }
    }

    /// <summary>
    /// What a profile may do. A local profile may not buy.
    /// </summary>
    public class GamerPrivileges
    {
        public bool AllowPurchaseContent
        {
            get { return false; }
        }
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }

        public SignedInGamer Gamer { get; private set; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedOutEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }

        public SignedInGamer Gamer { get; private set; }
    }

    /// <summary>
    /// In XNA this component pumps the gamer services each frame; here they answer at once, so
    /// it has nothing to do.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
