using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace adrift
{
    /// <summary>
    /// One player's save device: the storage device that player picks through the Guide and the
    /// named container on it that holds the save file. A save or load asked for before a device
    /// is picked waits for the choice; the Game flags tell the menus how it ended. MenuManager
    /// calls Update itself, so the component is never added to the game's components.
    /// </summary>
    public class PlayerSaveDevice : GameComponent
    {
        const string fileName = "progress.xml";

        readonly string containerName;
        PlayerIndex player = PlayerIndex.One;
        StorageDevice device;
        SaveDevicePromptState state = SaveDevicePromptState.None;

        /// <summary>
        /// The save or load waiting for a device, null when none waits.
        /// </summary>
        FileAction pendingAction;
        bool pendingIsSave;

        public bool GameSaved { get; private set; }
        public bool GameSaveEnded { get; private set; }
        public bool GameLoaded { get; private set; }
        public bool GameLoadEnded { get; private set; }

        /// <summary>
        /// Raised when the player cancels the device choice. The Response, Prompt unless a
        /// handler changes it, says whether to ask about choosing again.
        /// </summary>
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;

        /// <summary>
        /// Raised when the picked device is lost. The Response, Force unless a handler changes
        /// it, shows the selector again so a waiting save still lands.
        /// </summary>
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;

        /// <summary>
        /// XNA asked in a Guide message box whether to choose a device again; the Guide stand-in
        /// has none, so the handlers of this event answer through ShowDeviceSelector. Unanswered,
        /// the answer is no.
        /// </summary>
        public event EventHandler<SaveDevicePromptEventArgs> DeviceReselectPrompt;

        public PlayerSaveDevice(Game game, string containerName)
            : base(game)
        {
            this.containerName = containerName;
        }

        /// <summary>
        /// A device is picked for one player, so a new player has to pick again.
        /// </summary>
        public void SetPlayerIndex(PlayerIndex player)
        {
            this.player = player;
            device = null;
        }

        public void AskForStorageDevice()
        {
            state = SaveDevicePromptState.ShowSelector;
        }

        public void Save(FileAction action)
        {
            GameSaved = false;
            GameSaveEnded = false;
            Start(action, true);
        }

        public void Load(FileAction action)
        {
            GameLoaded = false;
            GameLoadEnded = false;
            Start(action, false);
        }

        public override void Update(GameTime gameTime)
        {
            if (device != null && !device.IsConnected)
            {
                device = null;
                Respond(DeviceDisconnected, SaveDeviceEventResponse.Force,
                    SaveDevicePromptState.PromptForDisconnected, SaveDevicePromptState.ForceDisconnectedReselection);
            }

            switch (state)
            {
                case SaveDevicePromptState.ShowSelector:
                case SaveDevicePromptState.ForceCanceledReselection:
                case SaveDevicePromptState.ForceDisconnectedReselection:
                    // Cleared first, since the selector may call back before it returns.
                    state = SaveDevicePromptState.None;
                    Guide.BeginShowStorageDeviceSelector(player, DeviceSelectorClosed, null);
                    break;
                case SaveDevicePromptState.PromptForCanceled:
                case SaveDevicePromptState.PromptForDisconnected:
                    SaveDevicePromptEventArgs args = new SaveDevicePromptEventArgs();
                    if (DeviceReselectPrompt != null)
                        DeviceReselectPrompt(this, args);
                    if (args.ShowDeviceSelector)
                        state = SaveDevicePromptState.ShowSelector;
                    else
                    {
                        state = SaveDevicePromptState.None;
                        EndPending(false);
                    }
                    break;
            }

            base.Update(gameTime);
        }

        void Start(FileAction action, bool isSave)
        {
            pendingAction = action;
            pendingIsSave = isSave;
            // A device that is gone is noticed, and chosen again, in Update.
            if (device != null && device.IsConnected)
                RunPending();
            else if (device == null && state == SaveDevicePromptState.None)
                state = SaveDevicePromptState.ShowSelector;
        }

        void DeviceSelectorClosed(IAsyncResult result)
        {
            device = Guide.EndShowStorageDeviceSelector(result);
            if (device == null)
                Respond(DeviceSelectorCanceled, SaveDeviceEventResponse.Prompt,
                    SaveDevicePromptState.PromptForCanceled, SaveDevicePromptState.ForceCanceledReselection);
            else if (pendingAction != null)
                RunPending();
        }

        /// <summary>
        /// Lets the handlers answer a canceled choice or a lost device, then moves to the step
        /// their response names; with Nothing, a waiting save or load ends undone.
        /// </summary>
        void Respond(EventHandler<SaveDeviceEventArgs> handler, SaveDeviceEventResponse response,
            SaveDevicePromptState prompt, SaveDevicePromptState force)
        {
            SaveDeviceEventArgs args = new SaveDeviceEventArgs();
            args.Response = response;
            args.PlayerToPrompt = player;
            if (handler != null)
                handler(this, args);

            if (args.Response == SaveDeviceEventResponse.Prompt)
                state = prompt;
            else if (args.Response == SaveDeviceEventResponse.Force)
                state = force;
            else
                EndPending(false);
        }

        /// <summary>
        /// Opens the save file in the container and hands its stream to the waiting action. A
        /// load with no file, or whose action cannot read it (XmlSerializer reports that as
        /// InvalidOperationException), ends with GameLoaded false.
        /// </summary>
        void RunPending()
        {
            bool done = false;
            try
            {
                StorageContainer container = device.OpenContainer(containerName);
                string path = System.IO.Path.Combine(container.Path, fileName);
                if (pendingIsSave || File.Exists(path))
                {
                    using (Stream stream = File.Open(path, pendingIsSave ? FileMode.Create : FileMode.Open))
                        pendingAction(stream);
                    done = true;
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            EndPending(done);
        }

        void EndPending(bool done)
        {
            if (pendingAction == null)
                return;
            if (pendingIsSave)
            {
                GameSaved = done;
                GameSaveEnded = true;
            }
            else
            {
                GameLoaded = done;
                GameLoadEnded = true;
            }
            pendingAction = null;
        }
    }
}
