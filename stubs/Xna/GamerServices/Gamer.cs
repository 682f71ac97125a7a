/*
 * Stand-in for XNA Framework 3.1: gamer profiles (Gamer, SignedInGamer, GamerPrivileges, the gamer
 * collections and the sign-in/sign-out event arguments) and GamerServicesComponent. Profiles are
 * local, signed in by Guide.ShowSignIn; each may buy content. Gamer services start, with a new
 * GamerServicesComponent, with nobody signed in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A gamer profile.
    /// </summary>
    public abstract class Gamer
    {
        private static SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        private string gamertag;

        internal Gamer(string gamertag)
        {
            this.gamertag = gamertag;
        }

        /// <summary>
        /// The gamers signed in on this machine.
        /// </summary>
        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }

        /// <summary>
        /// The gamertag.
        /// </summary>
        public override string ToString()
        {
            return gamertag;
        }
    }

    /// <summary>
    /// A gamer signed in on one of the pads.
    /// </summary>
    public sealed class SignedInGamer : Gamer
    {
        private PlayerIndex playerIndex;
        private GamerPrivileges privileges = new GamerPrivileges();

        /// <summary>
        /// Raised when a gamer signs in.
        /// </summary>
        public static event EventHandler<SignedInEventArgs> SignedIn;

        /// <summary>
        /// Raised when a gamer signs out.
        /// </summary>
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        private SignedInGamer(PlayerIndex playerIndex)
            : base("Player" + ((int)playerIndex + 1))
        {
            this.playerIndex = playerIndex;
        }

        /// <summary>
        /// The pad the gamer signed in on.
        /// </summary>
        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }

        /// <summary>
        /// What the profile may do.
        /// </summary>
        public GamerPrivileges Privileges
        {
            get { return privileges; }
        }

        // Signs a local profile in on the pad and raises SignedIn.
        internal static void SignIn(PlayerIndex playerIndex)
        {
            SignedInGamer gamer = new SignedInGamer(playerIndex);
            SignedInGamers.Add(gamer);
            if (SignedIn != null)
            {
                SignedIn(null, new SignedInEventArgs(gamer));
            }
        }
    }

    /// <summary>
    /// What a profile may do.
    /// </summary>
    public sealed class GamerPrivileges
    {
        internal GamerPrivileges()
        {
        }

        /// <summary>
        /// Whether the profile may buy content; local profiles may.
        /// </summary>
        public bool AllowPurchaseContent
        {
            get { return true; }
        }
    }

    /// <summary>
    /// A read-only list of gamers.
    /// </summary>
    public class GamerCollection<T> : ReadOnlyCollection<T> where T : Gamer
    {
        internal GamerCollection()
            : base(new List<T>())
        {
        }

        internal void Add(T gamer)
        {
            Items.Add(gamer);
        }

        internal void Clear()
        {
            Items.Clear();
        }
    }

    /// <summary>
    /// The signed-in gamers, also found by pad.
    /// </summary>
    public class SignedInGamerCollection : GamerCollection<SignedInGamer>
    {
        internal SignedInGamerCollection()
        {
        }

        /// <summary>
        /// The gamer signed in on that pad, or null.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                foreach (SignedInGamer gamer in this)
                {
                    if (gamer.PlayerIndex == index)
                    {
                        return gamer;
                    }
                }
                return null;
            }
        }
    }

    /// <summary>
    /// The gamer who signed in.
    /// </summary>
    public class SignedInEventArgs : EventArgs
    {
        /// <summary>
        /// Arguments for the given gamer.
        /// </summary>
        public SignedInEventArgs(SignedInGamer gamer)
        {
        }
    }

    /// <summary>
    /// The gamer who signed out.
    /// </summary>
    public class SignedOutEventArgs : EventArgs
    {
        private SignedInGamer gamer;

        /// <summary>
        /// Arguments for the given gamer.
        /// </summary>
        public SignedOutEventArgs(SignedInGamer gamer)
        {
            this.gamer = gamer;
        }

        /// <summary>
        /// The gamer.
        /// </summary>
        public SignedInGamer Gamer
        {
            get { return gamer; }
        }
    }

    /// <summary>
    /// Runs gamer services for a game.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        /// <summary>
        /// Starts gamer services with nobody signed in.
        /// </summary>
        public GamerServicesComponent(Game game)
            : base(game)
        {
            Gamer.SignedInGamers.Clear();
        }
    }
}
