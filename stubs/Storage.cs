// Stand-in for XNA's Microsoft.Xna.Framework.Storage (storage devices and containers), which
// MonoGame does not have. The one storage device is the folder SavedGames under the user's data
// folder (LocalApplicationData: $XDG_DATA_HOME, else ~/.local/share, on Linux), picked through
// Guide.BeginShowStorageDeviceSelector. As in XNA 3.1, a container is a folder on it, named
// after its title and the player, whose files are read and written through its Path.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        readonly string root;
        readonly PlayerIndex player;

        StorageDevice(string root, PlayerIndex player)
        {
            this.root = root;
            this.player = player;
        }

        /// <summary>
        /// The device for a player, its folder made if missing; null when the folder cannot be
        /// made, which the selector reports as a canceled choice.
        /// </summary>
        internal static StorageDevice Select(PlayerIndex player)
        {
            string root = Path.Combine(Environment.GetFolderPath(
                Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "SavedGames");
            try
            {
                Directory.CreateDirectory(root);
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
            return new StorageDevice(root, player);
        }

        /// <summary>
        /// False once the device's folder is gone.
        /// </summary>
        public bool IsConnected
        {
            get { return Directory.Exists(root); }
        }

        /// <summary>
        /// Opens the container of that title for this device's player, making its folder.
        /// </summary>
        public StorageContainer OpenContainer(string titleName)
        {
            string path = Path.Combine(root, titleName, "Player" + ((int)player + 1));
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    public sealed class StorageContainer
    {
        internal StorageContainer(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }
}
