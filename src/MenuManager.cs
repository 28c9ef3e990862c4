using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace adrift
{
    /// <summary>
    /// Component for managing menus and screens.
    /// Allows for screen switching and interfaces the rest of the game.
    /// </summary>
    public class MenuManager : DrawableGameComponent, IMenuInterface
    {
        /// <summary>
        /// Stack to keep track of the screen states.
        /// Contains all the currently active screens.
        /// </summary>
        private Stack<MenuScreen> activeScreens;

        /// <summary>
        /// Maps ActionTypes to the associated Screens.
        /// </summary>
        private Dictionary<ActionType,MenuScreen> screens;

        /// <summary>
        /// Stores the current time.
        /// Updated in the update and passed to all the screens.
        /// </summary>
        private GameTime currentTime;

        /// <summary>
        /// Draw flag.  Set to true to skip the update and draw of this component and stop drawing
        /// until the game is returned to.
        /// </summary>
        private bool skipUpdate;

        /// <summary>
        /// Update flag.  Set to true to skip the update and draw of this component, but allow
        /// for the drawing of components that come after this component and are set in the updated state.
        /// </summary>
        public bool menuActive = true;

        /// <summary>
        /// flag to delay loading the next screen until the next frame, allowing the loading screen to load
        /// </summary>
        private bool skipUpdateForMissionLoad;

        /// <summary>
        /// Load-enabled by the menu manager.
        /// </summary>
        private MissionProgress progressToLoad;

        /// <summary>
        /// Sprites batch for drawing the 2d portion.
        /// </summary>
        private SpriteBatch spriteBatch;

        /// <summary>
        /// Rectangle for drawing 2d portion.
        /// </summary>
        private Rectangle viewportRect;

        /// <summary>
        /// Stored mission instance being referenced.
        /// </summary>
        private Mission mission;

        /// <summary>
        /// Calling game.
        /// </summary>
        private Game myGame;

        /// <summary>
        /// Stored serializer for the mission progress.
        /// </summary>
        private readonly XmlSerializer serializer =
        new XmlSerializer(typeof(MissionProgress));

        private int reconnectWaitForUser = -1;

        private bool userPressedStart = false;

        /// <summary>
        /// Record of the player's progress.
        /// </summary>
        private MissionProgress playersProgress;
        private MissionProgress multiplayerProgress;

        private PlayerSaveDevice playerSaveDevice;

        private bool editorMode;

        private float screenWidth;

        private float screenHeight;

        private float modWidth;

        private float modHeight;

        private IGameStateInterface gpm;

        private IDraw2DInterface draw2d;

        private Viewport defaultViewport;

        private bool isReconnect;

        private float aspect;

        private IUserInterface users;

        private List<User> localUsers;

        private int[] selectedTeam;

        /// <summary>
        /// Public constructor that builds the component when the game is loaded.
        /// </summary>
        /// <param name="game">Game that the component is a part of.</param>
        public MenuManager(Game game, GraphicsDeviceManager GDM) : base(game)
        {
            editorMode = false;

            Game.Components.Add(this);
            // Registered as a service so other components can reach the menus through
            // IMenuInterface.
            Game.Services.AddService(typeof(IMenuInterface), this);

            playerSaveDevice = new PlayerSaveDevice(game, "Adrift Save Game");
            myGame = game;
            screenWidth = GDM.PreferredBackBufferWidth;
            screenHeight = GDM.PreferredBackBufferHeight;
            defaultViewport = GDM.GraphicsDevice.Viewport;
            aspect = screenWidth / screenHeight;
            // Scale factors against a 1280x720 layout; a 1920x1080 back buffer gives 1.5 for both.
            modHeight = screenHeight / 720f;
            modWidth = screenWidth / 1280f;
            //set this component slightly after PostProcessor
            this.DrawOrder = 5000;
            skipUpdate = false;
            skipUpdateForMissionLoad = false;
            isReconnect = false;
            selectedTeam = new int[4];
            for (int i = 0; i < 4; i++)
                selectedTeam[i] = 0;
        }//end ctor()

        /// <summary>
        /// Initializes this component.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }//end Initialize()

        /// <summary>
        /// Loads this component's content.
        /// </summary>
        protected override void LoadContent()
        {
            CreateScreens();

            // CreateScreens must run first because it creates both the stack and the screen map;
            // the first splash screen is the bottom of the stack.
            activeScreens.Push(screens[ActionType.toSplashScreen1]);
            activeScreens.Peek().OnShow(currentTime);

            users = (IUserInterface)Game.Services.GetService(typeof(IUserInterface));

            gpm = (IGameStateInterface)Game.Services.GetService(typeof(IGameStateInterface));

            draw2d = (IDraw2DInterface)Game.Services.GetService(typeof(IDraw2DInterface));

            Vector2 conversionRate = new Vector2(1.0f, 1.0f);
            // Every screen is loaded up front, so later pushes only need OnShow.
            foreach (var kvp in screens)
                kvp.Value.Load(Game, conversionRate);

            localUsers = users.GetUsers();

            spriteBatch = new SpriteBatch(GraphicsDevice);
            viewportRect = new Rectangle(0, 0, (int)screenWidth, (int)screenHeight);

            playersProgress = new MissionProgress();
            playersProgress.multipliers.SetX(1.0f);
            // -1 means no mission beaten yet, so GoToNextMission cannot move past mission 0.
            playersProgress.lastBeatMission = -1;
            playersProgress.currentMission = 0;
            playersProgress.totalMoney = 0;
            playersProgress.currentMoney = 0;

            multiplayerProgress = new MissionProgress();
            // Multiplayer uses -100 as its mission index, kept apart from story indices 0 to 15.
            multiplayerProgress.currentMission = Config.MultiplayerMission;
            multiplayerProgress.multipliers.SetX(1.0f);
            multiplayerProgress.currentMoney = 0;
            multiplayerProgress.lastBeatMission = -1;
            multiplayerProgress.totalMoney = 0;

            ILoadingMessage loadingMessage = (ILoadingMessage)Game.Services.GetService(typeof(ILoadingMessage));
            // Tells the loading thread to finish once menu content is ready.
            loadingMessage.ReportLoadComplete(Config.LMMenuManager);

            base.LoadContent();
        }//end LoadContent()

        public override void Update(GameTime gameTime)
        {
            if (!menuActive)
                return;
            else if (editorMode)
            { 
                // Editor mode skips all menus and starts a story mission on every update, with the
                // first local user marked as playing.
                currentTime = gameTime;
                localUsers[0].playing = true;
                ExecuteAction(ActionType.startStoryMission);
            }
            else if (skipUpdate)
            {
                skipUpdate = false;
                base.Update(gameTime);
            }
            else if (skipUpdateForMissionLoad)
            {
                skipUpdateForMissionLoad = false;
                // Runs one tick after a start action; progressToLoad was chosen there (story or
                // multiplayer progress), and the menu is switched off so the game components take
                // over updating and drawing.
                gpm.LoadMission(progressToLoad, currentTime);
                menuActive = false;
                gpm.ChangeIsUpdating(true);
                gpm.ChangeIsDrawing(true);
                base.Update(gameTime);
            }
            else if (userPressedStart && !localUsers[0].active && !isReconnect)
            {
                activeScreens.Push(screens[ActionType.reconnectScreen]);
                isReconnect = true;
                // User 0 is the one being waited for in this case, unlike Disconnected, which
                // waits for the given index.
                reconnectWaitForUser = 0;
                activeScreens.Peek().OnShow(gameTime);

                base.Update(gameTime);
            }
            else
            { 
                currentTime = gameTime;
                playerSaveDevice.Update(gameTime);
                activeScreens.Peek().Update(gameTime);
                base.Update(gameTime);
            }
        }//end Update()

        public override void Draw(GameTime gameTime)
        {
            // The viewport is reset before the menuActive check, so it is restored on every frame
            // even while the game is drawing.
            GraphicsDevice.Viewport = defaultViewport;
            if (!menuActive)
                return;
            activeScreens.Peek().Draw();
            base.Draw(gameTime);
        }//end Draw()

        public void DrawOnWater(GameTime gameTime)
        {
            activeScreens.Peek().OnWaterDraw();
        }

        public void ExitGame()
        {
            myGame.Exit();
        }

        /// <summary>
        /// keep the game from updating for a game tick.
        /// </summary>
        public void ShowPause(Mission Mission)
        {
            // The skipped tick keeps the input that paused the game from also reaching the pause
            // screen in the same frame.
            skipUpdate = true;
            mission = Mission;
            activeScreens.Push(screens[ActionType.goToPause]);
            activeScreens.Peek().OnShow(currentTime);
            menuActive = true;
        }

        public void SetUserPressedStart()
        {
            userPressedStart = true;
        }

        public void MissionEnd(Mission Mission)
        {
            skipUpdate = true;
            mission = Mission;
            activeScreens.Push(screens[ActionType.goToMissionEnd]);
            activeScreens.Peek().OnShow(currentTime);
            menuActive = true;
        }

        public void Disconnected(int UserIndex)
        {
            activeScreens.Push(screens[ActionType.reconnectScreen]);
            isReconnect = true;
            // The reconnect screen reads this index through GetWaitForUserIndex to know whose
            // controller to wait for.
            reconnectWaitForUser = UserIndex;
            activeScreens.Peek().OnShow(currentTime);
        }

        public int GetWaitForUserIndex()
        {
            return reconnectWaitForUser;
        }

        public Mission GetMission()
        {
            return mission;
        }

        public void RemoveTopScreen()
        {
            // Clearing isReconnect here lets the reconnect screen be shown again on the next
            // disconnect.
            activeScreens.Pop();
            isReconnect = false;
        }

        public Texture2D LoadImage(string FileName)
        {
            return Game.Content.Load<Texture2D>(FileName);
        }

        public void GoToNextMission()
        {
            // Only moves forward past a mission that has been beaten or is the next one, and never
            // past index 15, the last mission.
            if (playersProgress.currentMission <= playersProgress.lastBeatMission
                && playersProgress.currentMission < 15)
                playersProgress.currentMission++;
        }

        public void GoToPreviousMission()
        {
            if (playersProgress.currentMission > 0)
                playersProgress.currentMission--;
        }

        public void GoToFirstLockedMission()
        {
            // Selects the first unbeaten mission, limited to index 15, so a player who has beaten
            // everything stays on the last beaten mission. For example, lastBeatMission -1 gives
            // mission 0, 14 gives 15 and 15 gives 15.
            if (playersProgress.lastBeatMission + 1 < ObjectStore.MissionCount)
                playersProgress.currentMission = playersProgress.lastBeatMission + 1;
            else
                playersProgress.currentMission = playersProgress.lastBeatMission;
        }

        public MissionProgress GetCurrentProgress()
        {
            return playersProgress;
        }

        public void SetCurrentProgress(MissionProgress mp)
        {
            playersProgress = mp;
        }

        public int[] GetSelectedTeam()
        {
            return selectedTeam;
        }

        public void ExecuteAction(ActionType action)
        {
            // There is no return or else here, so after Exit the remaining checks still run;
            // exitGame matches none of them.
            if(action == ActionType.exitGame)
            {
                Game.Exit();
            }
            if(action == ActionType.goBackToGame)
            {
                activeScreens.Pop();
                menuActive = false;
                gpm.ChangeIsUpdating(true);
                gpm.ChangeIsDrawing(true);
            }
            else if(action == ActionType.goToPreviousMenu)
            {
                // Leaving a mission screen unloads the mission and turns off game drawing before
                // the previous screen is shown again.
                gpm.UnloadMission();
                gpm.ChangeIsDrawing(false);
                activeScreens.Pop();
                activeScreens.Peek().OnShow(currentTime);
            }
            else if (action == ActionType.goToEndStoryMode)
            {
                gpm.UnloadMission();
                gpm.ChangeIsDrawing(false);
                // Two pops remove the end-of-mission screen and the screen beneath it before the
                // end-of-story screen is pushed; the stack must hold at least two screens here or
                // Pop throws.
                activeScreens.Pop();
                activeScreens.Pop();
                activeScreens.Push(screens[action]);
                activeScreens.Peek().OnShow(currentTime);
            }
            else if (action == ActionType.startStoryMission)
            {
                // LoadMission will check index for default user to set active for us
                progressToLoad = playersProgress;
                // Loading is deferred one frame: Update sees skipUpdate first and clears it, and
                // only on the following tick does the skipUpdateForMissionLoad branch call
                // LoadMission, so the screen on top is drawn once more before the load.
                skipUpdateForMissionLoad = true;
                skipUpdate = true;
            }
            else if (action == ActionType.startMultiplayerMission)
            {
                progressToLoad = multiplayerProgress;
                skipUpdateForMissionLoad = true;
                skipUpdate = true;
            }
            else if (action == ActionType.restartMission)
            {
                // Reloads whichever progress the last start action chose, without the one-frame
                // delay used for the first start.
                gpm.LoadMission(progressToLoad, currentTime);
                menuActive = false;
                gpm.ChangeIsUpdating(true);
                gpm.ChangeIsDrawing(true);
            }
            else if (action == ActionType.toSplashScreen2
                || action == ActionType.goToMainMenu
                || action == ActionType.goToStoryMode
                || action == ActionType.goToPartyMode
                || action == ActionType.goToOptions
                || action == ActionType.goToUpgrade)
            {
                // These screens stack on top of the current one; leaving them through
                // goToPreviousMenu pops back to the screen that was showing before.
                activeScreens.Push(screens[action]);
                activeScreens.Peek().OnShow(currentTime);
            }
            else if (action == ActionType.reloadStoryMode)
            {
                // Shows the top screen again without changing the stack, so it picks up changed
                // progress.
                activeScreens.Peek().OnShow(currentTime);
            }
        }//end ExecuteAction()

        /// <summary>
        /// Creates the screens 
        /// </summary>
        public void CreateScreens()
        {
            screens = new Dictionary<ActionType,MenuScreen>(10);
            activeScreens = new Stack<MenuScreen>(5);

            screens.Add(ActionType.goToMainMenu, new MainMenu());
            screens.Add(ActionType.toSplashScreen1, new WickedSplash()); 
            screens.Add(ActionType.toSplashScreen2, new SplashScreen());
            screens.Add(ActionType.goToStoryMode, new StoryMission());
            screens.Add(ActionType.goToPause, new PauseMenu());
            screens.Add(ActionType.goToMissionEnd, new EndOfMission());
            screens.Add(ActionType.reconnectScreen, new ReconnectScreen());
            screens.Add(ActionType.goToOptions, new OptionsMenu());
            screens.Add(ActionType.goToUpgrade, new UpgradeMenu());
            screens.Add(ActionType.goToPartyMode, new PartyMode());
            screens.Add(ActionType.goToEndStoryMode, new EndStoryMode());
        }//end CreateScreens()

        public PlayerSaveDevice GetPlayerSaveDevice()
        {
            return playerSaveDevice;
        }

        public void CreateNewProgressAndSave()
        {
            playersProgress.multipliers.SetX(1.0f);
            playersProgress.lastBeatMission = -1;
            playersProgress.currentMission = 0;
            playersProgress.totalMoney = 0;
            playersProgress.currentMoney = 0;

            // The reset progress is saved only once the player picks a storage device.
            playerSaveDevice.AskForStorageDevice();
            SaveGame();
        }

        /// <summary>
        /// Same reset as CreateNewProgressAndSave but nothing is written to storage.
        /// </summary>
        public void CreateTrialProgress()
        {
            playersProgress.multipliers.SetX(1.0f);
            playersProgress.lastBeatMission = -1;
            playersProgress.currentMission = 0;
            playersProgress.totalMoney = 0;
            playersProgress.currentMoney = 0;
        }

        public void SetSaveDevicePlayer(PlayerIndex player)
        {
            playerSaveDevice.SetPlayerIndex(player);
        }

        public void LoadGame()
        {
            playerSaveDevice.Load(DeserializePlayerProgress);
        }

        public void SaveGame()
        {
            playerSaveDevice.Save(SerializePlayerProgress);
        }

        /// <summary>
        /// Writes the current mission progress of the player out to file.
        /// </summary>
        /// <param name="stream">file stream to write</param>
        public void SerializePlayerProgress(Stream stream)
        {
            serializer.Serialize(stream, playersProgress);
            return;
        }//end SerializePlayerProgress()

        /// <summary>
        /// Loads the mission progress of the player from file.
        /// </summary>
        /// <param name="stream">file stream to read</param>
        public void DeserializePlayerProgress(Stream stream)
        {
            // XmlSerializer throws InvalidOperationException for a stream that is not a
            // MissionProgress; PlayerSaveDevice turns that into a failed load.
            MissionProgress loaded = serializer.Deserialize(stream)
                      as MissionProgress;
            if (loaded == null)
                throw new System.InvalidOperationException("The save holds no MissionProgress.");
            playersProgress = loaded;

            // After loading, the selection moves to the first mission not yet beaten.
            GoToFirstLockedMission();
            return;
        }//end DeserializePlayerProgress()
    }//end class MenuManager
}//end namespace adrift
