// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (Xbox LIVE: sign-in, presence, trial
// mode, marketplace and the Guide's storage device selector), which MonoGame does not have.
// No system overlay exists here: the Guide is never visible, sign-in gives local profiles at
// once, the game stays in trial mode and the marketplace sells nothing.
using System;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>
        /// XNA's own switch for trying trial mode out. It starts true and nothing in the game
        /// changes it, since the game has not been bought; only tests set it false to reach the
        /// full game.
        /// </summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Signs a local profile in at once for each controller that has none: the stand-in cannot
        /// tell which controller answered the guide's panes.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            for (int i = 0; i < 4; i++)
                if (Gamer.SignedInGamers[(PlayerIndex)i] == null)
                    Gamer.SignedInGamers.SignIn(new SignedInGamer((PlayerIndex)i));
        }

        /// <summary>
        /// The marketplace sells nothing: the game stays in trial mode.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>
        /// Picks the storage device for a player and calls back at once: the user's data folder
        /// is the only device, so nobody is asked, as XNA did on a PC with one drive.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            Task<StorageDevice> selection = new Task<StorageDevice>(s => StorageDevice.Select(player), state);
            selection.RunSynchronously();
            if (callback != null)
                callback(selection);
            return selection;
        }

        /// <summary>
        /// The device picked, or null when the choice was canceled.
        /// </summary>
        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }
    }

    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }

    public sealed class SignedInGamer : Gamer
    {
        internal SignedInGamer(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
            Presence = new GamerPresence();
            Privileges = new GamerPrivileges();
        }

        public PlayerIndex PlayerIndex { get; private set; }

        public GamerPresence Presence { get; private set; }

        public GamerPrivileges Privileges { get; private set; }
    }

    public sealed class SignedInGamerCollection
    {
        readonly SignedInGamer[] gamers = new SignedInGamer[4];

        /// <summary>
        /// The profile signed in on that player's controller, or null when nobody is.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
        }

        internal void SignIn(SignedInGamer gamer)
        {
            gamers[(int)gamer.PlayerIndex] = gamer;
        }

        internal void Clear()
        {
            Array.Clear(gamers, 0, gamers.Length);
        }
    }

    public sealed class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
    }

    public sealed class GamerPrivileges
    {
        /// <summary>
        /// A local profile may open the marketplace, which sells nothing.
        /// </summary>
        public bool AllowPurchaseContent
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Only the modes the code names; it also sets the mode 19 by number.
    /// </summary>
    public enum GamerPresenceMode
    {
        None,
        InMultiplayerMenu,
        TwoPlayerMenu,
    }

    /// <summary>
    /// The component that starts the gamer services: nobody is signed in when a game starts.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
            Gamer.SignedInGamers.Clear();
        }
    }
}
