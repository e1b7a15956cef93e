// Stand-in for Microsoft.Xna.Framework.GamerServices, the console's sign-in service and Guide,
// which MonoGame does not have. Nobody is signed in at the start; Guide.ShowSignIn signs in one
// Live profile on PlayerIndex.One, named by the GAMERTAG environment variable (the user's login
// name by default). The Home key stands for signing out in the Guide. Guide.IsTrialMode is the
// game's trial check: it answers true (not bought), and only a test may set it otherwise.
using System;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        private bool signOutKeyWasDown;

        public GamerServicesComponent(Game game) : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            bool signOutKeyDown = Game.IsActive && Keyboard.GetState().IsKeyDown(Keys.Home);
            if (signOutKeyDown && !signOutKeyWasDown)
            {
                SignedInGamer.SignOut(PlayerIndex.One);
            }
            signOutKeyWasDown = signOutKeyDown;
        }
    }

    public class GamerPrivileges
    {
        public bool AllowOnlineSessions { get; internal set; }
    }

    public class SignedInGamer
    {
        private static readonly SignedInGamer[] signedIn = new SignedInGamer[4];

        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
        public static event EventHandler<SignedInEventArgs> SignedIn;
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        public string Gamertag { get; }
        public PlayerIndex PlayerIndex { get; }
        public bool IsSignedInToLive { get; } = true;
        public bool IsGuest { get; } = false;
        public GamerPrivileges Privileges { get; } = new GamerPrivileges { AllowOnlineSessions = true };

        internal SignedInGamer(string gamertag, PlayerIndex playerIndex)
        {
            Gamertag = gamertag;
            PlayerIndex = playerIndex;
        }

        internal static SignedInGamer Get(PlayerIndex playerIndex)
        {
            return signedIn[(int)playerIndex];
        }

        internal static void SignIn(string gamertag, PlayerIndex playerIndex)
        {
            SignedInGamer gamer = new SignedInGamer(gamertag, playerIndex);
            signedIn[(int)playerIndex] = gamer;
            SignedIn?.Invoke(null, new SignedInEventArgs(gamer));
        }

        internal static void SignOut(PlayerIndex playerIndex)
        {
            SignedInGamer gamer = signedIn[(int)playerIndex];
            if (gamer != null)
            {
                signedIn[(int)playerIndex] = null;
                SignedOut?.Invoke(null, new SignedOutEventArgs(gamer));
            }
        }
    }

    public class SignedInGamerCollection
    {
        /// <summary>The gamer signed in on that controller, or null.</summary>
        public SignedInGamer this[PlayerIndex playerIndex] => SignedInGamer.Get(playerIndex);
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; }

        public SignedInEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; }

        public SignedOutEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }
    }

    public static class Guide
    {
        /// <summary>The sign-in pane closes at once, so the Guide is never showing.</summary>
        public static bool IsVisible => false;

        /// <summary>The trial check: true until a test of the game's own says otherwise.</summary>
        public static bool IsTrialMode { get; internal set; } = true;

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            if (SignedInGamer.Get(PlayerIndex.One) == null)
            {
                string gamertag = Environment.GetEnvironmentVariable("GAMERTAG");
                SignedInGamer.SignIn(string.IsNullOrEmpty(gamertag) ? Environment.UserName : gamertag, PlayerIndex.One);
            }
        }
    }
}
