/*
 * Runs a mission's boats as an XNA component registered as IVesselInterface. Vessels, groups and
 * dead-boat nodes come from pools filled in LoadContent. LoadMission recycles them and builds
 * groups from a Mission. GroupsUpdate spawns boats and drives them by player input or AI, and
 * killed boats sink in their own list until they are recycled. Update does a reduced pass while
 * isUpdating is false; otherwise it runs the help gate, GroupsUpdate and win checks that set event
 * flags, then EndMissionUpdate until GameStateManager.MissionEnd. LoadContent must precede
 * LoadMission, which must precede the first full Update.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework.GamerServices; 
#endregion

namespace adrift
{
    /// <summary>
    /// Implements IVesselInterface. The constructor registers it both as that service and as a game
    /// component, so the framework updates and draws it and other components find it through
    /// Game.Services. Vessels, groups and dead-list nodes are all reused from pools rather than
    /// created during play.
    /// </summary>
    public class VesselControl : DrawableGameComponent , IVesselInterface
    {
        /// <summary>
        /// Size of the VesselGroup pool. LoadMission builds no groups when a mission has more
        /// groups than remain in inactiveGroups.
        /// </summary>
        private const int inactiveGroupCount = 35;
        /// <summary>
        /// Size of the Vessel pool built in LoadContent. When it is empty, AddVessel and
        /// AddIslandShoots return null and the caller adds no boat, so at most this many boats can
        /// be live at once.
        /// </summary>
        private const int inactiveVesselsCount  = 75;
        /// <summary>
        /// Number of spare nodes for the sinking list. When none is free, AddToDead recycles a
        /// killed boat at once instead of letting it sink.
        /// </summary>
        private const int inactiveDeadVesselsCount = 50;
        /// <summary>
        /// Number of engine sound slots, kept ordered by ascending onWater value. The shift loop in
        /// CheckEngineNoise starts at index 3, which matches this count of four. Update plays the
        /// slots from the front and stops at the first empty one.
        /// </summary>
        private const int nearSoundsNo = 4;

        /// <summary>
        /// Set only through ChangeIsUpdating. While false, Update runs a reduced pass over vessels
        /// (docking, smoke, water height, timer shifting). While true, it runs the full mission
        /// simulation.
        /// </summary>
        bool isUpdating;

        /// <summary>
        /// Help-screen state. isHelpDisplayed blocks player input in GroupsUpdate. helpScreen
        /// counts the page in trial mode. user0PressedA latches user 0's A press for one frame, so
        /// the page change happens on the next Update.
        /// </summary>
        bool isHelpDisplayed;
        int helpScreen = 0;
        bool user0PressedA;

        /// <summary>
        /// Shared shading values. deadBoatColor is the xTargetColor for every sinking boat, and
        /// lightColor is the xLightColor for both live and dead models.
        /// </summary>
        public static Vector4 deadBoatColor = new Vector4(0, 0, 0, 0);
        public static Vector3 lightColor = new Vector3(1.0f, 1.0f, 1.0f);
        /// <summary>
        /// Target colour used when a model has no side, when a ship whose type has a captain has
        /// lost it, and for dock markers of such ships.
        /// </summary>
        Vector4 white = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);

        public CrateType crateBigMoney;
        public CrateType crateFlag;
        /// <summary>
        /// Per-user copy of the controlled boat's swAttached flag, written by ChangeSWonHud.
        /// GroupsUpdate compares it with the boat's current flag each frame and refreshes the HUD
        /// when they differ.
        /// </summary>
        public bool[] swAttached;

        // lists of active vessels/mothershipss
        public List<Vessel> vessels;
        /// <summary>
        /// motherShips holds the members of vessels whose type.bigOrSmall is true. AddVessel,
        /// AddIslandShoots and AddToDead change both lists together, and ClearLists clears both, so
        /// the two stay in step.
        /// </summary>
        public List<Vessel> motherShips;

        // list of inactive vessels
        List<Vessel> inactiveVessels;

        //lists of dead vessels/inactive dead boats   
        LinkedList<Vessel> deadVessels;
        /// <summary>
        /// deadVessels holds boats that are sinking; inactiveDeadVessels holds spare nodes whose
        /// Value is null. AddToDead moves a node from the spare list to the sinking list, and
        /// DeadUpdate and ClearLists move it back, so no list node is allocated during play.
        /// </summary>
        LinkedList<Vessel> inactiveDeadVessels;

        // lists of special weapons on the game
        LinkedList<SpecialWeapon> swList;  

        // list of inactive groups
        public List<VesselGroup> inactiveGroups;
        // list of all grups on the game
        public List<VesselGroup> groups;

        // side class for win/lose conditions
        public List<Side> sides;

        // users
        public List<User> localUsers;
        /// <summary>
        /// Set by LoadMission when more than one local user is active and playing. Player markers
        /// are added to the progress bar only when it is true.
        /// </summary>
        public bool moreThanOneUser;
        /// <summary>
        /// One entry per local user. PostDead fills it when a user's boat dies, and GroupsUpdate
        /// reads it to hand the user a new boat once backInActionTimer has passed.
        /// </summary>
        public UserDead[] userDead;

        // mission terminating conditions
        public Mission mission;
        /// <summary>
        /// missionEnd switches Update to the post-mission phase. missionEndTime records when that
        /// phase began, in total game milliseconds.
        /// </summary>
        bool missionEnd;
        /// <summary>
        /// Absolute deadline in total game milliseconds; 0 means no deadline. It is set by
        /// LoadMission from mission.timeOutTime or by the first countdown event.
        /// </summary>
        float missionTimeOutTime;
        float missionEndTime;
        /// <summary>
        /// Keeps the countdown events from moving the deadline once it has been set. LoadMission
        /// clears it for each mission.
        /// </summary>
        bool missionTimerSet;
        /// <summary>
        /// Number of wave groups wiped out so far. Groups whose wave is at or below it are created,
        /// and the win checks compare it with mission.winningWave.
        /// </summary>
        int currentWave;
        /// <summary>
        /// Maximum take-overs of the last king-of-the-hill group in the mission, shown as the scale
        /// of the win bar.
        /// </summary>
        int kothMax;

        /// <summary>
        /// Single random source shared by the pooled vessels, spawn placement, sinking tilt,
        /// delayed explosions and smoke scattering.
        /// </summary>
        Random r = new Random();

        // used for updates
        Vessel ves;
        /// <summary>
        /// Four-entry scratch buffer for the second onWater sample of a big ship in UpdateOnWater.
        /// It is kept as a field so no array is allocated per call; the field ves above plays the
        /// same role for the current boat in the update loops.
        /// </summary>
        float[] tempBack;

        // sounds when vessel are on user screen and emitting noise
        NearEngineSounds[] nearSounds;

        // when vessels are docking/mothership view of closest vessel  
        DockingLocation docks;  

        // for picking up - dropping off flags
        int[] usersCommands;
        /// <summary>
        /// Event flags indexed by the Config.Event constants, Config.EventsPerMission long. Many
        /// methods set them; Update reads the countdown and end-of-mission flags; ClearEvents
        /// resets all of them.
        /// </summary>
        bool[] events;

        // drawing interfaces
        public ISphereDrawInterface sphereRenderer;
        public ICameraInterface camera;
        public IWaterInterface water;
        public IWallInterface walls;
        public IIslandInterface islands;
        public IWakeInterface wakes ;
        public IArrowInterface arrows;
        public IBulletInterface bullets;
        public IObjectStoreInterface objectStore;
        public ISmokeInterface smoke;         
        public IProgressBarInterface progressBar;
        public ISoundInterface sounds;    
        public ICrateInterface crates;  
        public ISpecialWeaponInterface specialWeapons;
        public GameStateManager gpm ;
        public IUserInterface users;
        public IDisplayMapInterface userMap;
        public IDraw2DInterface draw2D;
        public IDelayedExplosion delayedExplosions;
        public List<Island> myIslands;

        /// <summary>
        /// Registers the component and the service at construction, so both exist before
        /// LoadContent fetches the other services. Pools, lists and the events array are created
        /// later in LoadContent, so nothing that touches them may run before then.
        /// </summary>
        public VesselControl(Game game, GameStateManager GPM)
            : base(game)
        {
            game.Components.Add(this);
            game.Services.AddService(typeof(IVesselInterface), this);
            isUpdating = false;

            gpm = GPM;

            missionEnd = false;
            missionEndTime = 0;

            // Scratch buffer for the per-user onWater values, four entries like every other
            // per-user array here.
            tempBack = new float[4];
        }

        /// <summary>
        /// Fetches every service the class uses and builds the pools. Each service must already be
        /// registered when this runs; a missing one leaves its field null and fails on first use.
        /// </summary>
        protected override void LoadContent()
        {
            // get access to the services we need

            camera = (ICameraInterface)Game.Services.GetService(typeof(ICameraInterface));

            wakes = (IWakeInterface)Game.Services.GetService(typeof(IWakeInterface));
            water = (IWaterInterface)Game.Services.GetService(typeof(IWaterInterface));
            walls = (IWallInterface)Game.Services.GetService(typeof(IWallInterface));
            islands = (IIslandInterface)Game.Services.GetService(typeof(IIslandInterface));
            arrows = (IArrowInterface)Game.Services.GetService(typeof(IArrowInterface));
            bullets = (IBulletInterface)Game.Services.GetService(typeof(IBulletInterface));
            objectStore = (IObjectStoreInterface)Game.Services.GetService(typeof(IObjectStoreInterface));
            smoke = (ISmokeInterface)Game.Services.GetService(typeof(ISmokeInterface));
            progressBar = (IProgressBarInterface)Game.Services.GetService(typeof(IProgressBarInterface));
            sounds = (ISoundInterface)Game.Services.GetService(typeof(ISoundInterface));
            crates = (ICrateInterface)Game.Services.GetService(typeof(ICrateInterface));
            specialWeapons = (ISpecialWeaponInterface)Game.Services.GetService(typeof(ISpecialWeaponInterface));
            users = (IUserInterface)Game.Services.GetService(typeof(IUserInterface));
            userMap = (IDisplayMapInterface)Game.Services.GetService(typeof(IDisplayMapInterface));
            draw2D = (IDraw2DInterface)Game.Services.GetService(typeof(IDraw2DInterface));
            delayedExplosions = (IDelayedExplosion)Game.Services.GetService(typeof(IDelayedExplosion));

            nearSounds = new NearEngineSounds[nearSoundsNo];

            // add vessels
            vessels = new List<Vessel>();
            motherShips = new List<Vessel>();

            // add inactiveVessels
            inactiveVessels = new List<Vessel>();
            // Pre-builds every Vessel, each given its index i and the shared services. AddVessel
            // and AddIslandShoots later only reconstruct these objects.
            for (int i = 0; i < inactiveVesselsCount; i++)
                inactiveVessels.Add(new Vessel(i, r , wakes, smoke, walls , specialWeapons , bullets , sounds , crates)); 
            
            // add deadVessels
            deadVessels = new LinkedList<Vessel>();
            inactiveDeadVessels = new LinkedList<Vessel>();
            // Spare nodes start with a null Value, and AddToDead fills one when a boat dies.
            for (int i = 0; i < inactiveDeadVesselsCount; i++)
                inactiveDeadVessels.AddFirst(new LinkedListNode<Vessel>(null));
            
            // add groups
            groups = new List<VesselGroup>();
            inactiveGroups = new List<VesselGroup>();

            for (int i = 0; i < inactiveGroupCount; i++)
                inactiveGroups.Add(new VesselGroup());

            // Users are indexed 0 to 3 throughout this class, so this list needs at least four
            // entries.
            localUsers = users.GetUsers();

            crateBigMoney = objectStore.GetCrateType(CType.money);
            crateFlag = objectStore.GetCrateType(CType.flag);  

            // The events array must exist before ClearEvents writes into it.
            events = new bool[Config.EventsPerMission];
            ClearEvents();

            myIslands = islands.GetIslands();
            swList = specialWeapons.GetSpecialWeapons(); 
            docks = new DockingLocation(Game);

            // Per-user arrays sized for four local users, matching the 0-to-3 loops in LoadMission
            // and GroupsUpdate.
            userDead = new UserDead[4];

            usersCommands = new int[4];
            swAttached = new bool[4];
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Per-frame entry. The reduced branch runs while isUpdating is false. The full branch
        /// handles help paging, mission simulation, end conditions and the post-mission phase. It
        /// then tests each unordered pair of non-turret boats for collision once (three boats give
        /// pairs 0-1, 0-2, 1-2), updates sinking boats, plays the engine slots and reads the map
        /// and camera buttons.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (!isUpdating)
            {
                // Elapsed time in milliseconds. It is added below to stored start times, so timers
                // measured as now minus start stay frozen while the reduced pass runs.
                float elapsedTime = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                for (int i = 0; i < vessels.Count; i++)
                {
                    // Docking still progresses here, but both user indices are -1, so no notes are
                    // shown and no user is credited.
                    CheckIfDocked(vessels[i], -1, -1, gameTime);
                    CheckFireAndSmoke(vessels[i], -1, gameTime);
                    UpdateWaterHeight(vessels[i], gameTime);
                    // Moving the start forward by the frame time keeps now minus start unchanged.
                    // Example: start 1000 and now 1500 give 500; after a 16 ms frame the start is
                    // 1016 and now is 1516, still 500. Reloads and orbs therefore do not run down
                    // during this pass.
                    vessels[i].swLoadStart += elapsedTime;
                    for (int j = 0; j < vessels[i].orbStartTime.Length; j++)
                        vessels[i].orbStartTime[j] += elapsedTime;
                }

                // The HUD reload timers of all four users are shifted the same way.
                for (int i = 0; i < 4; i++)
                    draw2D.ExtendReloadTime(i, elapsedTime);

                base.Update(gameTime);
            }
            else
            {
                // A press latched on the previous frame is handled first, so the help page changes
                // one frame after the press.
                if (user0PressedA)
                {
                    // next help screen or return to game
                    if (Guide.IsTrialMode)
                    {
                        // In trial mode, presses step through pages until helpScreen passes 2.
                        // Example: starting at mission.displayHelp 0, presses show pages 1 and 2
                        // and the third closes help. Outside trial mode, one press closes it.
                        helpScreen++;
                        if (helpScreen > 2)
                        {
                            isHelpDisplayed = false;
                            draw2D.RemoveDisplayHelp();
                        }
                        else
                        {
                            draw2D.SetDisplayHelpState(helpScreen);
                        }
                    }
                    else
                    {
                        isHelpDisplayed = false;
                        draw2D.RemoveDisplayHelp();
                    }
                    user0PressedA = false;                    
                }

                // display help
                if (isHelpDisplayed && localUsers[0].PressedA())
                {
                    // A fresh A press only latches and updates child components; the simulation is
                    // skipped for that frame. While help stays up without a press, the full pass
                    // below still runs, but GroupsUpdate ignores player input.
                    user0PressedA = true;
                    base.Update(gameTime);
                }
                else
                {
                    // time for usual updates
                    for (int i = 0; i < nearSoundsNo; i++)
                        nearSounds[i].boat = null;

                    // The engine slots emptied just above are refilled by CheckEngineNoise in
                    // either branch, through GroupsUpdate or EndMissionUpdate.
                    if (!missionEnd)
                    {
                        // mission started 
                        GroupsUpdate(gameTime);

                         // hud             
                        switch (mission.winCondition)
                        {
                            // Chooses the win bar for the condition. Multiplayer health missions
                            // show kills toward Config.DeathmatchKills, and ownsTarget reuses the
                            // king-of-the-hill bar with a maximum of 1.
                            case WinCondition.moreMoney:
                                draw2D.SetWinBarMoney(sides, crates.GetMoneyLeftToPickup());
                                break;
                            case WinCondition.moreHealth:
                                if (mission.multiplayer)
                                    draw2D.SetWinBarKills(sides, Config.DeathmatchKills);
                                else
                                    draw2D.SetWinBarHealth(sides);
                                break;
                            case WinCondition.kingOfTheHill:
                                draw2D.SetWinBarKOTH(sides, kothMax);
                                break;
                            case WinCondition.captureTheFlag:
                                draw2D.SetWinBarFlag(sides, crates.GetFlagsLeftToPickup());
                                break;
                            case WinCondition.ownsTarget:
                                draw2D.SetWinBarKOTH(sides, 1);   // use a KOTH style win bar for simplicity. 
                                break;
                        }

                        // mission end conditions
                        if (missionTimeOutTime > 0)
                            if (missionTimeOutTime < gameTime.TotalGameTime.TotalMilliseconds)
                                events[Config.EventEOMTimerExpired] = true;

                        // The deadline test just above raises the timer-expired flag, which ends
                        // the mission further down in the same frame. A countdown flag fixes the
                        // deadline only once; if both flags are set in one frame, the two-minute
                        // check runs second and its deadline wins. Flags raised later in this
                        // method reach this block only on the next frame.
                        if (!missionTimerSet)
                        {
                            if (events[Config.EventOneMinuteCountdown])
                            {
                                missionTimerSet = true;
                                missionTimeOutTime = (float)gameTime.TotalGameTime.TotalMilliseconds + Config.OneMinute;
                                draw2D.SetMainClock(30, missionTimeOutTime);
                            }
                            if (events[Config.EventTwoMinuteCountdown])
                            {
                                missionTimerSet = true;
                                missionTimeOutTime = (float)gameTime.TotalGameTime.TotalMilliseconds + Config.TwoMinute;
                                draw2D.SetMainClock(30, missionTimeOutTime);
                            }
                        }

                        if (mission.winCondition == WinCondition.moreMoney)
                        {
                            // When every crate has been collected, the one-minute countdown flag
                            // is raised; the clock starts on the next frame.
                            if (crates.IsEmpty())
                                events[Config.EventOneMinuteCountdown] = true;
                        }
                        else if (mission.winCondition == WinCondition.moreHealth)
                        {
                            if (mission.multiplayer)
                            {
                                // Multiplayer health missions end when the kills of all sides
                                // together reach Config.DeathmatchKills. Example: sides with 7 and
                                // 5 kills against a limit of 12 end the mission.
                                int totalKills = 0;
                                for (int i = 0; i < sides.Count; i++)
                                    totalKills += sides[i].kills;
                                if (totalKills >= Config.DeathmatchKills)
                                    events[Config.EventEOMTimerExpired] = true;
                            }
                            else
                            {
                                // The loop starts at side 1, so side 0 is never counted; the
                                // single-player mission ends once no other side has a group alive.
                                // groupsStillAlive was recounted by GroupsUpdate earlier in this
                                // frame.
                                int howMuchGroupAlive = 0;
                                for (int i = 1; i < sides.Count; i++)
                                    if (sides[i].groupsStillAlive > 0)
                                        howMuchGroupAlive++;
                                if (howMuchGroupAlive == 0)
                                    events[Config.EventEOMTimerExpired] = true;
                            }
                        }
                        else if (mission.winningWave > 0 && currentWave >= mission.winningWave)
                        {
                            // Reached only for conditions other than money and health. When
                            // currentWave reaches mission.winningWave, either the two-minute
                            // countdown flag is raised or the mission ends at once.
                            if (mission.extraTimeAfterLastWave)
                                events[Config.EventTwoMinuteCountdown] = true; // 1 minute after last wave
                            else
                                events[Config.EventEOMTimerExpired] = true; // immediately after last wave
                        }

                        // Capture-the-flag ends when no flags remain to pick up, independent of
                        // the wave test above.
                        if (mission.winCondition == WinCondition.captureTheFlag)
                            if (crates.GetFlagsLeftToPickup() <= 0)
                                events[Config.EventEOMTimerExpired] = true;

                        // Counts users whose group is still alive; fewer than
                        // mission.minActivePlayers ends a multiplayer mission.
                        if (mission.multiplayer)
                        {
                            // if you are not active anymore - mission over
                            int activeUsers = 0;
                            for (int i = 0; i < 4; i++)
                                if (localUsers[i].groupAlive)
                                    activeUsers++;
                            if(activeUsers < mission.minActivePlayers)
                                events[Config.EventEOMTimerExpired] = true;
                        }

                        // Any of the four end flags ends the mission. Special weapons are told,
                        // the end time is stored for the post-mission delay, and CheckWhoWon sets
                        // win and lose for every side.
                        if (events[Config.EventEOMVipDead] || events[Config.EventEOMTimerExpired] || events[Config.EventEOMReachedPathPoint] || events[Config.EventEOMUserDead])
                        {
                            missionEnd = true;
                            specialWeapons.SetMissionEnd();

                            missionEndTime = (float)gameTime.TotalGameTime.TotalMilliseconds;
                            CheckWhoWon();
                        }
                    }
                    else
                    {
                        // Post-mission phase, in which boats keep moving under EndMissionCommand.
                        // If the user or a VIP died, side 1 is declared winner on each of these
                        // frames, overriding CheckWhoWon. sides must therefore hold at least two
                        // entries.
                        EndMissionUpdate(gameTime);
                        if (events[Config.EventEOMUserDead] || events[Config.EventEOMVipDead])
                        {
                            sides[0].win = false;
                            sides[0].lose = true;
                            sides[1].win = true;
                            sides[1].lose = false;
                            mission.winningSide = 1;
                        }
                        // Once Config.MissionPostEndTimeInterval milliseconds have passed since
                        // the end time, control goes back to the GameStateManager.
                        if (missionEndTime + Config.MissionPostEndTimeInterval < gameTime.TotalGameTime.TotalMilliseconds)
                            gpm.MissionEnd(mission);
                    }

                    // check different weapon or vessels on different islands collision
                    for (int i = 0; i < vessels.Count - 1; i++)
                        if (!vessels[i].isIslandShoot)
                            for (int j = i + 1; j < vessels.Count; j++)
                                if (!vessels[j].isIslandShoot)
                                    vessels[i].CheckCollision(vessels[j], gameTime);
                    // update dead boats - faster update for dead ship leaking water and sinking
                    DeadUpdate(gameTime);
                    
                    // play engine sounds for 4 closest boats to the user screens
                    for (int i = 0; i < nearSoundsNo; i++)
                        if (nearSounds[i].boat == null)
                            i = nearSoundsNo;
                        else
                            sounds.PlayEngine(nearSounds[i].boat, nearSounds[i].listenerIndex);

                    // update map zoom
                    for (int i = 0; i < 4; i++)
                        if (localUsers[i].active && localUsers[i].playing)
                        {
                            // Y changes the map zoom and X the camera position, only for users who
                            // are active and playing.
                            if (localUsers[i].PressedY())
                                localUsers[i].ChangeMapZoom();
                            if (localUsers[i].PressedX())
                                camera.ChangePosition(i);
                        }
                    base.Update(gameTime);
                }
            }
        }

        /// <summary>
        /// Draws live and sinking boats for one user's view, skipping any whose onWater value for
        /// that user is at or above Config.OnWater. A live boat draws its hull when type.modelDraw
        /// is set. Each gun with health above 0 is drawn at hull height plus the gun's heights and
        /// rotated by hull plus gun direction, followed by any carried big crate or flag.
        /// </summary>
        public virtual void DrawVessels(int userIndex , Matrix transformMatrix)
        {
            for (int i = 0; i < vessels.Count; i++)
               if( vessels[i].onWater[userIndex] < Config.OnWater )
               {
                   if (vessels[i].type.modelDraw)
                       DrawModel(vessels[i].type.model, vessels[i].type.modelScale, vessels[i].position, vessels[i].type.waterY + vessels[i].waterdY, vessels[i].direction, vessels[i].side, vessels[i].faction, vessels[i].captainHealth, vessels[i].type.initialCaptainHealth,transformMatrix);
                    for (int j = 0; j < vessels[i].shoots.Count; j++ )
                        if (vessels[i].shoots[j].health > 0)
                            DrawModel( vessels[i].shoots[j].gunType.model, vessels[i].shoots[j].gunType.modelScale, vessels[i].shoots[j].spherePosition, vessels[i].type.waterY + vessels[i].waterdY + vessels[i].shoots[j].height + vessels[i].shoots[j].gunType.gunHeight, vessels[i].direction + vessels[i].shoots[j].currentDirection, vessels[i].side, vessels[i].faction, vessels[i].captainHealth , vessels[i].type.initialCaptainHealth , transformMatrix);

                    // Carried crates are drawn at half scale, placed by MyMath.CalcPos from the
                    // boat's position, heading and wakeDistance1, at the height of shoots[0], so a
                    // carrying boat needs at least one shooting position. Side and faction -1 make
                    // DrawModel use white with blend 0.
                    if (vessels[i].bigCratePresent)
                    {
                        if (vessels[i].flagPresent)
                            DrawModel(crateFlag.model, crateFlag.modelScale * 0.5f, MyMath.CalcPos(vessels[i].position, vessels[i].direction, vessels[i].type.wakeDistance1), vessels[i].type.waterY + vessels[i].waterdY + vessels[i].shoots[0].height, vessels[i].direction, -1, -1, 0, 0,transformMatrix);
                        else
                            DrawModel(crateBigMoney.model , crateBigMoney.modelScale * 0.5f , MyMath.CalcPos(vessels[i].position , vessels[i].direction , vessels[i].type.wakeDistance1) , vessels[i].type.waterY + vessels[i].waterdY + vessels[i].shoots[0].height , vessels[i].direction , -1 , -1, 0 , 0,transformMatrix);
                    }
               }

            // Sinking boats go through DrawDeadModel, with their sink depth added to the height
            // and their tilt angles passed on.
            for (LinkedListNode<Vessel> boat = deadVessels.First; boat != null; boat = boat.Next)
            {
                if (boat.Value.type.modelDraw)
                    if (boat.Value.onWater[userIndex] < Config.OnWater)
                        DrawDeadModel(boat.Value.type.model, boat.Value.type.modelScale, boat.Value.position, boat.Value.type.waterY + boat.Value.waterdY + boat.Value.deadWaterY, boat.Value.direction, boat.Value.rotationX, boat.Value.rotationZ, boat.Value.nextWander,transformMatrix);
            }
        }

        /// <summary>
        /// Reflection pass: only big ship types are drawn, at the type's water level without
        /// waterdY, and sinking ones only while deadWaterY is above -20.
        /// </summary>
        public virtual void DrawVesselsReflection(int userIndex, Matrix transformMatrix)
        {
            for (int i = 0; i < vessels.Count; i++ )
                if (vessels[i].type.bigOrSmall)
                    if (vessels[i].type.modelDraw)
                        if (vessels[i].onWater[userIndex] < Config.OnWater)
                            if (vessels[i].type.modelDraw)
                                DrawModel(vessels[i].type.model, vessels[i].type.modelScale, vessels[i].position, vessels[i].type.waterY, vessels[i].direction, vessels[i].side, vessels[i].faction, vessels[i].captainHealth, vessels[i].type.initialCaptainHealth, transformMatrix);

            for (LinkedListNode<Vessel> boat = deadVessels.First; boat != null; boat = boat.Next)
            {
                if (boat.Value.type.bigOrSmall)
                    if (boat.Value.type.modelDraw)
                        if (boat.Value.onWater[userIndex] < Config.OnWater)
                            if (boat.Value.deadWaterY > -20)
                                DrawDeadModel(boat.Value.type.model, boat.Value.type.modelScale, boat.Value.position, boat.Value.type.waterY + boat.Value.deadWaterY, boat.Value.direction, boat.Value.rotationX, boat.Value.rotationZ, boat.Value.nextWander , transformMatrix);
            }
        }
        
        /// <summary>
        /// Refraction pass with clipping: among live vessels only island turrets are drawn, plus
        /// sinking boats above -20, all with an identity transform.
        /// </summary>
        public virtual void DrawVesselsRefractionWithClip(int userIndex )
        {
            Matrix transformMatrix = Matrix.Identity;

            for (int i = 0; i < vessels.Count; i++)
                if (vessels[i].isIslandShoot)
                    if (vessels[i].type.modelDraw)
                        if (vessels[i].onWater[userIndex] < Config.OnWater)
                            if (vessels[i].type.modelDraw)
                                DrawModel(vessels[i].type.model, vessels[i].type.modelScale, vessels[i].position, vessels[i].type.waterY + vessels[i].waterdY, vessels[i].direction, vessels[i].side, vessels[i].faction, vessels[i].captainHealth, vessels[i].type.initialCaptainHealth,transformMatrix);

            for (LinkedListNode<Vessel> boat = deadVessels.First; boat != null; boat = boat.Next)
            {
                if (boat.Value.type.modelDraw)
                    if (boat.Value.onWater[userIndex] < Config.OnWater)
                        if (boat.Value.deadWaterY > -20)
                            DrawDeadModel(boat.Value.type.model, boat.Value.type.modelScale, boat.Value.position, boat.Value.type.waterY + boat.Value.deadWaterY, boat.Value.direction, boat.Value.rotationX, boat.Value.rotationZ, boat.Value.nextWander , transformMatrix);
            }
        }

        /// <summary>
        /// Refraction pass without clipping: draws sinking boats below -20, then the dock markers
        /// collected in GroupsUpdate.
        /// </summary>
        public virtual void DrawVesselsRefractionWithNoClip(int userIndex)
        {
            Matrix transformMatrix = Matrix.Identity;

            for (LinkedListNode<Vessel> boat = deadVessels.First; boat != null; boat = boat.Next)
            {
                if (boat.Value.type.modelDraw)
                    if (boat.Value.onWater[userIndex] < Config.OnWater)
                        if (boat.Value.deadWaterY < -20)
                            DrawDeadModel(boat.Value.type.model, boat.Value.type.modelScale, boat.Value.position, boat.Value.type.waterY + boat.Value.deadWaterY, boat.Value.direction, boat.Value.rotationX, boat.Value.rotationZ, boat.Value.nextWander , transformMatrix);
            }
            docks.myDraw(transformMatrix, GraphicsDevice, camera.GetView(), camera.GetProjection(), userIndex);
        }

        /// <summary>
        /// Sets shader parameters on every effect of every mesh, then draws the mesh, so the
        /// model's effects must declare every parameter named here. Ambient is
        /// Config.DayAmbientLight when the water reports day, otherwise 0.
        /// </summary>
        private void DrawModel(Model model, float scale, Vector2 position, float height, float direction, int side, int faction, float captainHealth, float initialCaptainHealth ,  Matrix transform)
        {
            float temporaryDayNight = 0;
            if (water.GetDayOrNight())
                temporaryDayNight = Config.DayAmbientLight;
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    // Game position X maps to world Z and Y to world X, with height as world Y;
                    // UpdateFireAndSmoke uses the same swap.
                    Matrix instancesTranslation = Matrix.CreateTranslation(position.Y, height, position.X);
                    // With C# precedence this reads as (captain dead on a type that has a captain)
                    // or no side, and either case gives white. Otherwise side and faction index
                    // sides, so they must be valid there.
                    if (captainHealth <= 0 && initialCaptainHealth > 0 || side == -1)
                        effect.Parameters["xTargetColor"].SetValue(white);
                    else
                        effect.Parameters["xTargetColor"].SetValue(sides[side].factions[faction].color);

                    effect.Parameters["xAmbient"].SetValue(temporaryDayNight);
                    effect.Parameters["xLightDirection"].SetValue(water.GetSunDirection());
                    effect.Parameters["xLightColor"].SetValue(lightColor);
                    effect.Parameters["xBlendFactor"].SetValue(Config.SideBlendFactor);
                    // Models with no side get no side-colour blend.
                    if (side == -1)
                        effect.Parameters["xBlendFactor"].SetValue(0);
                    // The model is rotated about the vertical axis, scaled, moved to the position,
                    // and then the caller's transform is applied.
                    Matrix World = Matrix.CreateRotationY(direction) * Matrix.CreateScale(scale) * instancesTranslation * transform;
                    effect.Parameters["xWorld"].SetValue(World);
                    effect.Parameters["xWorldViewProjection"].SetValue(World * camera.GetView() * camera.GetProjection());
                }
                mesh.Draw();
            }
        }

        /// <summary>
        /// Works like DrawModel but always uses deadBoatColor and a caller-given blend. It tilts
        /// the model with yaw from the heading and pitch and roll from normalX and normalZ; callers
        /// pass the sinking boat's rotationX, rotationZ and nextWander.
        /// </summary>
        private void DrawDeadModel(Model model, float scale, Vector2 position, float height, float direction , float normalX , float normalZ, float blend , Matrix transform)
        {
            float temporaryDayNight = 0;
            if (water.GetDayOrNight())
                temporaryDayNight = Config.DayAmbientLight;
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    Matrix instancesTranslation = Matrix.CreateTranslation(position.Y, height, position.X);
                    effect.Parameters["xTargetColor"].SetValue(deadBoatColor);
                    effect.Parameters["xAmbient"].SetValue(temporaryDayNight);
                    effect.Parameters["xLightDirection"].SetValue(water.GetSunDirection());
                    effect.Parameters["xLightColor"].SetValue(lightColor);
                    effect.Parameters["xBlendFactor"].SetValue(blend);
                    Matrix World = Matrix.CreateFromYawPitchRoll(direction ,normalX , normalZ) * Matrix.CreateScale(scale) * instancesTranslation * transform;
                    effect.Parameters["xWorld"].SetValue(World);
                    effect.Parameters["xWorldViewProjection"].SetValue(World * camera.GetView() * camera.GetProjection());
                }
                mesh.Draw();
            }
        }

        /// <summary>
        /// Returns a boat's spheres, boards and shooting positions to objectStore and puts the boat
        /// back in the Vessel pool. It does not remove the boat from vessels, motherShips or any
        /// group; callers do that. The per-level sphere lists are emptied but kept, and the
        /// builders reuse them.
        /// </summary>
        public void RemoveVessel(Vessel boat)
        {
            boat.speed = 0;

            for (int i = 0; i < boat.spheres.Count; i++)
            {
                for (int j = 0; j < boat.spheres[i].Count; j++)
                    objectStore.ReturnSphere(boat.spheres[i][j]);
                boat.spheres[i].Clear();
            }
            for (int i = 0; i < boat.boards.Count; i++)
                objectStore.ReturnSphere(boat.boards[i]);
            boat.boards.Clear();
            for (int i = 0; i < boat.shoots.Count; i++)
            {
                // The gun type reference is dropped before the shooting position goes back to the
                // store.
                boat.shoots[i].gunType = null;
                objectStore.ReturnShoots(boat.shoots[i]);
            }
            boat.shoots.Clear();

            inactiveVessels.Add(boat);
        }

        /// <summary>
        /// Builds one island turret: a small vessel with a single gun at one island shooting
        /// position. Sphere and shooting-position counts are checked before anything is taken from
        /// the stores, so a null return leaves the pools unchanged. Example: sphere levels of 3 and
        /// 2 plus 2 boards need 7 free spheres.
        /// </summary>
        private Vessel AddIslandShoots(VType type , int Side, int Faction , Island isl , ShootingPosition LikeSP , int[] specWeap , float currentTime)
        {
            if (inactiveVessels.Count == 0)
                return null;

            VesselType myType = objectStore.GetVesselType(type);

            int count = 0;
            for (int i = 0; i < myType.spheres.Count; i++ )
                count += myType.spheres[i].Count;
            count += myType.boards.Count;

            // we don' have enough spheres - return null as unit can't be created
            if (objectStore.InactiveSphereCount() < count)
                return null;

            // same for shooting positions
            if (objectStore.InactiveShootsCount() < myType.shoots.Count)
                return null;
            
            // this is one small unit - but using all lists and information
            // about weapons, placement etc.

            inactiveVessels[0].ReConstruct(myType, Side, Faction);

            for (int i = 0; i < myType.spheres.Count; i++)
            {
                // Per-level sphere lists left by an earlier use of this pooled vessel are reused;
                // a new list is added only for levels beyond them.
                if (i >= inactiveVessels[0].spheres.Count)
                    inactiveVessels[0].spheres.Add(new List<Sphere>());
                for (int j = 0; j < myType.spheres[i].Count; j++)
                {
                    Sphere NewSphere = objectStore.GetSphere();
                    NewSphere.ReConstruct(myType.spheres[i][j]);
                    inactiveVessels[0].spheres[i].Add(NewSphere);
                }
            }

            for (int i = 0; i < myType.boards.Count; i++)
            {
                Sphere NewBoard = objectStore.GetSphere();
                NewBoard.ReConstruct(myType.boards[i]);
                inactiveVessels[0].boards.Add(NewBoard);
            }

            // The gun copies the island's shooting position but takes the gun type of the vessel
            // type's first shoot. That position's height moves into waterdY, and the gun is set to
            // the type's own height.
            ShootingPosition NewSP = objectStore.GetShoots();
            NewSP.ReConstruct(LikeSP, objectStore.GetGunType(myType.shoots[0].gType), r);
            inactiveVessels[0].waterdY = NewSP.height;
            NewSP.height = myType.shoots[0].height; // always on the lowest level
            inactiveVessels[0].shoots.Add(NewSP);
            
            // The island's position and heading place the gun. The vessel then takes the gun's
            // world position and the island heading, and ToCenter zeroes the gun's offset so gun
            // and hull coincide.
            NewSP.UpdateRelativePosition(isl.position, isl.direction);
            UpgradeMultipliers mult = sides[Side].factions[Faction].multipliers;
            UpgradeMultipliers userX = sides[Side].factions[Faction].userMultipliers;

            // Each multiplier is the faction's value times the user upgrade value. Example:
            // faction health 1.2 and user 1.5 give 1.8.
            inactiveVessels[0].multipliers.health = mult.health * userX.health;
            inactiveVessels[0].multipliers.speed = mult.speed * userX.speed;
            inactiveVessels[0].multipliers.bulletDamage = mult.bulletDamage * userX.bulletDamage;
            inactiveVessels[0].multipliers.rateOfFire = mult.rateOfFire * userX.rateOfFire;

            inactiveVessels[0].position = NewSP.spherePosition;
            inactiveVessels[0].direction = isl.direction;
            NewSP.ToCenter(); // relative shooting position is now reset to center
            inactiveVessels[0].UpdateSpheres();
            inactiveVessels[0].isIslandShoot = true;

            // Special weapons are given only when a list is passed and the type carries money
            // crates or is big. Walking slots 7 down to 0 leaves swCurrent at the lowest slot with
            // a positive count. Example: counts only in slots 2 and 5 give swCurrent 2. specWeap
            // needs eight entries.
            if (specWeap != null && (myType.canCarryMoneyCrates || myType.bigOrSmall))
            {
                 for (int j = 7; j >=0 ;j --)
                {
                    inactiveVessels[0].swList[j] = specWeap[j];
                    if (specWeap[j] > 0)
                        inactiveVessels[0].swCurrent = j;
                }
                inactiveVessels[0].UpdateCurrentSpecialWeapon(inactiveVessels[0].swCurrent, currentTime);
            }

            // The pooled boat goes to the end of vessels, and of motherShips for big types, before
            // it leaves the pool, so the element returned below is this boat.
            vessels.Add(inactiveVessels[0]);
            if (inactiveVessels[0].type.bigOrSmall)
                motherShips.Add(inactiveVessels[0]);
            inactiveVessels.RemoveAt(0);

            return vessels[vessels.Count - 1];
        }
        /// <summary>
        /// Builds one boat from the pool with all of its type's spheres, boards and guns, scales
        /// its health, applies upgrades and places it. It returns null without taking anything when
        /// the pool or the sphere or shooting-position stores run short.
        /// </summary>
        protected Vessel AddVessel(VType type , float healthMultiplier , int Side , int Faction , Vector2 center , float maxRadius , int[] specWeap , float currentTime)
        {
            // add vessel to the list of active vessels
            if (inactiveVessels.Count == 0)
                return null;

            VesselType myType = objectStore.GetVesselType(type);

            // how many spheres do we need
            int count = 0;
            for (int i = 0; i < myType.spheres.Count; i++)
                count += myType.spheres[i].Count;
            count += myType.boards.Count;

            // we don' have enough spheres - return null as unit can't be created
            if (objectStore.InactiveSphereCount() < count)
                return null;

            // same for shooting positions
            if (objectStore.InactiveShootsCount() < myType.shoots.Count)
                return null;

            // this is one small unit - but using all lists and information
            // about weapons, placement etc.
            
            inactiveVessels[0].ReConstruct(myType , Side , Faction);
            
            // Scales the health that ReConstruct has just reset.
            inactiveVessels[0].health *= healthMultiplier;

            for (int i = 0; i < myType.spheres.Count; i++)
            {
                if(i >= inactiveVessels[0].spheres.Count)
                    inactiveVessels[0].spheres.Add(new List<Sphere>());
                for (int j = 0; j < myType.spheres[i].Count; j++)
                {
                    Sphere NewSphere = objectStore.GetSphere();
                    NewSphere.ReConstruct(myType.spheres[i][j]);
                    inactiveVessels[0].spheres[i].Add(NewSphere);
                }
            }

            for (int i = 0; i < myType.boards.Count; i++)
            {
                Sphere NewBoard = objectStore.GetSphere();
                NewBoard.ReConstruct(myType.boards[i]);
                inactiveVessels[0].boards.Add(NewBoard);
            }

            for (int i = 0; i < myType.shoots.Count; i++)
            {
                ShootingPosition NewSP = objectStore.GetShoots();
                NewSP.ReConstruct(myType.shoots[i] , objectStore.GetGunType(myType.shoots[i].gType) , r);
                inactiveVessels[0].shoots.Add(NewSP);
            }

            UpgradeMultipliers mult = sides[Side].factions[Faction].multipliers;
            UpgradeMultipliers userX = sides[Side].factions[Faction].userMultipliers;

            inactiveVessels[0].multipliers.health = mult.health * userX.health;
            inactiveVessels[0].multipliers.speed = mult.speed * userX.speed;
            inactiveVessels[0].multipliers.bulletDamage = mult.bulletDamage * userX.bulletDamage;
            inactiveVessels[0].multipliers.rateOfFire = mult.rateOfFire * userX.rateOfFire;

            // Uses a random angle and a uniform random distance up to maxRadius, so boats cluster
            // toward the centre. Example: centre (100, 50), angle π/2 and distance 4 give (100,
            // 54). Without a radius the boat sits exactly at the centre, facing 0.
            if (maxRadius > 0)
            {
                float angle = (float)r.NextDouble() * MathHelper.TwoPi;
                float distance = (float)r.NextDouble() * maxRadius;
                inactiveVessels[0].position = center + new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * distance;
                inactiveVessels[0].direction = (float)r.NextDouble() * MathHelper.TwoPi;
            }
            else
            {
                inactiveVessels[0].position = center;
                inactiveVessels[0].direction = 0;
            }

            // Spheres follow the new position and heading only after UpdateSpheres.
            inactiveVessels[0].UpdateSpheres();

            if (specWeap != null && (myType.canCarryMoneyCrates || myType.bigOrSmall))
            {
                for (int j = 7; j >= 0; j--)
                {
                    inactiveVessels[0].swList[j] = specWeap[j];
                    if (specWeap[j] > 0)
                        inactiveVessels[0].swCurrent = j;
                }
                inactiveVessels[0].UpdateCurrentSpecialWeapon(inactiveVessels[0].swCurrent, currentTime);
            }

            vessels.Add(inactiveVessels[0]); 
            if (inactiveVessels[0].type.bigOrSmall)
                motherShips.Add(inactiveVessels[0]);
            inactiveVessels.RemoveAt(0);

            return vessels[vessels.Count - 1];
        }

        /// <summary>
        /// Switches Update between the reduced pass (false) and the full mission pass (true).
        /// CheckIfDocked also passes this flag on to CheckBoarding.
        /// </summary>
        public void ChangeIsUpdating(bool IsUpdating)
        {
            isUpdating = IsUpdating;
        }

        /// <summary>
        /// Recycles everything the current mission holds. Each group's boats go back to the Vessel
        /// pool and each group to inactiveGroups. The live lists and events are cleared, and
        /// sinking boats are recycled with their nodes returned to the spare list.
        /// </summary>
        public void ClearLists()
        {
            for (int i = 0; i < groups.Count; i++ )
            {
                for (int j = 0; j < groups[i].vessels.Count; j++)
                    RemoveVessel(groups[i].vessels[j]);
                groups[i].vessels.Clear();
                groups[i].type = null;
                inactiveGroups.Add(groups[i]);
            }
            groups.Clear();
            motherShips.Clear();
            vessels.Clear();

            ClearEvents();
            
            // Next is read before Remove because a removed node is detached and its Next becomes
            // null. The Value is cleared so that spare nodes hold no boat.
            LinkedListNode<Vessel> temp = deadVessels.First;
            LinkedListNode<Vessel> next;
            while (temp != null)
            {
                next = temp.Next;
                RemoveVessel(temp.Value);
                deadVessels.Remove(temp);
                temp.Value = null;
                inactiveDeadVessels.AddFirst(temp);
                temp = next;
            }

        }

        /// <summary>
        /// Resets per-mission state, builds groups from myMission and starts its clock at gt.
        /// noPlayers selects each group's multiplier for the player count.
        /// </summary>
        public void LoadMission(Mission myMission, int noPlayers, GameTime gt)
        {
            ClearLists();
            for (int i = 0; i < 4; i++)
            {
                userDead[i].userDead = false;
                swAttached[i] = false;
            }
            

            draw2D.HideMainClock();
            draw2D.HideWinBar();

            missionTimerSet = false;
            // When the mission has more groups than the pool holds, this returns with the old
            // lists already cleared and without setting sides, mission or the timers below.
            if (myMission.groups.Count > inactiveGroups.Count)
                return;

            sides = myMission.sides;
            for (int i = 0; i < sides.Count; i++)
            {
                sides[i].Reset();
            }

            for (int i = 0; i < myMission.groups.Count; i++)
            {
                // If several groups have a king-of-the-hill setup, the last one sets kothMax.
                if (myMission.groups[i].kingOfTheHill != null)
                    kothMax = myMission.groups[i].kingOfTheHill.maxTakeOvers;

                for (int j = 0; j < myMission.groups[i].elements.Count; j++)
                {
                    // Element counts scale by the multiplier for the player count. Example:
                    // initial 4 and multiplier 1.5 give 6. noPlayers must be 1..4.
                    myMission.groups[i].elements[j].initialFinal = (int)(myMission.groups[i].elements[j].initial * (myMission.groups[i].multipliers[noPlayers - 1]));
                    myMission.groups[i].elements[j].extraFinal = (int)(myMission.groups[i].elements[j].extra * (myMission.groups[i].multipliers[noPlayers - 1]));
                }

                inactiveGroups[0].Recreate(myMission.groups[i]);
                // A user-dependent group gets creation time -1 when its user is active and
                // playing, so GroupsUpdate creates it on the first frame. Otherwise it gets
                // 9999000 milliseconds, so the time test fails until that long after the start and
                // only the wave test can create it sooner.
                if (inactiveGroups[0].type.dependsOnUser)
                {
                    if (localUsers[inactiveGroups[0].type.controlledByUserIndex].active && localUsers[inactiveGroups[0].type.controlledByUserIndex].playing)
                        inactiveGroups[0].type.creationTime = -1;
                    else
                        inactiveGroups[0].type.creationTime = 9999000;
                }
                // The pooled group moves from the front of inactiveGroups to the end of groups, so
                // group indices follow the mission's order.
                groups.Add(inactiveGroups[0]);
                inactiveGroups.RemoveAt(0);
            }

            ClearEvents();
            int userCount = 0;
            for (int i = 0; i < 4; i++ )
            {
                usersCommands[i] = 0;
                // A vessel value of -1 means the user has no boat until InitialCreate gives one.
                localUsers[i].vessel = -1;
                localUsers[i].groupAlive = false;
                localUsers[i].ResetStats();
                if (localUsers[i].active && localUsers[i].playing)
                    userCount++;
            }
            moreThanOneUser = userCount > 1;
            
            mission = myMission;
            // Start time in total game milliseconds; group creation times and the deadline are
            // offsets from it.
            mission.missionStartTime = (float)gt.TotalGameTime.TotalMilliseconds;

            float tempMT = mission.timeOutTime;
            // Example: start 5000 and timeOutTime 120000 give a deadline of 125000 ms and show the
            // clock. A value of 0 or less means no deadline.
            if (tempMT > 0)
            {
                missionTimeOutTime = mission.missionStartTime + tempMT;
                draw2D.SetMainClock(30, missionTimeOutTime);
            }
            else
                missionTimeOutTime = 0;
            missionEnd = false;
            missionEndTime = 0;
            currentWave = 0;

            // A displayHelp of 0 or more shows help starting at that page; a negative value shows
            // none.
            isHelpDisplayed = mission.displayHelp >= 0;
            draw2D.SetDisplayHelpState(mission.displayHelp);
            helpScreen = mission.displayHelp;
            user0PressedA = false;
        }

        public void ClearEvents()
        {
            // Resets every event flag; used when loading and when clearing a mission.
            for (int i = 0; i < Config.EventsPerMission; i++)
                events[i] = false;
        }

        public List<Vessel> GetVessels()
        {
            // Returns the live list itself, which this class keeps changing.
            return vessels;
        }

        

        
        // mission end & win conditions stuff

        public void CheckWhoWon()
        {
            // deside who win based on win condition
            for (int i = 0; i < sides.Count; i++)
            {
                // Recomputes the totals from live boats, then picks the winner. Scores start at 0
                // with a strict greater-than test, so a side needs a positive score and ties go to
                // the lower index. Example: captures 2, 3, 3 make side 1 win. All zero leaves
                // winningSide -1 and marks every side lose, as does any condition without a case
                // below.
                sides[i].totalHealth = 0;
                sides[i].totalMoney = 0;
            }

            for (int i = 0; i < vessels.Count; i++)
            {
                sides[vessels[i].side].totalHealth += vessels[i].health;
                sides[vessels[i].side].totalMoney += vessels[i].moneyOnBoard;
                // Money still on board a user's boat at the end is added to that user's total.
                if (vessels[i].userIndex >= 0)
                    localUsers[vessels[i].userIndex].money += vessels[i].moneyOnBoard;
            }

            mission.winningSide = -1;
            float max = 0;
            int max2 = 0;
            switch (mission.winCondition)
            {
                case WinCondition.captureTheFlag:
                    for (int i = 0; i < sides.Count ; i ++)
                        if (sides[i].captures > max2)
                        {
                            mission.winningSide = i;
                            max2 = sides[i].captures;
                        }
                    break;
                case WinCondition.moreMoney:
                    for (int i = 0; i < sides.Count; i++)
                        if (sides[i].totalMoney > max2)
                        {
                            mission.winningSide = i;
                            max2 = sides[i].totalMoney;
                        }
                    break;
                case WinCondition.moreHealth:
                    for (int i = 0; i < sides.Count; i++)
                        if (sides[i].totalHealth > max)
                        {
                            mission.winningSide = i;
                            max = sides[i].totalHealth;
                        }
                    break;
                case WinCondition.ownsTarget:
                    // The last target group in the list decides, by the side of its first boat, so
                    // that group must still hold a boat.
                    for (int i = 0; i < groups.Count; i++)
                        if (groups[i].type.winConditionTarget)
                            mission.winningSide = groups[i].vessels[0].side;
                    break;
                case WinCondition.userSurvivesHorde:
                    if (!events[Config.EventEOMUserDead])
                        mission.winningSide = 0;
                    else
                        mission.winningSide = 1;
                    break;
            }

            for (int i = 0; i < sides.Count; i++)
            {
                if (i == mission.winningSide)
                {
                    sides[i].win = true;
                    sides[i].lose = false;
                }
                else
                {
                    sides[i].win = false;
                    sides[i].lose = true;
                }
            }
            
        }

        /// <summary>
        /// Main per-frame mission step. It recounts side totals, revives dead users, creates due
        /// groups and reads player commands. Then it updates every boat in every group (death,
        /// pickups, docking, markers, input or AI) and finally recycles groups that are wiped out
        /// with no spawns left.
        /// </summary>
        private void GroupsUpdate(GameTime gt)
        {
            // update upgrades for all groups that depend on user or other living group

            if (mission.winCondition == WinCondition.moreHealth)
                for (int i = 0; i < sides.Count; i++)
                    sides[i].groupsStillAlive = 0;

            // Dock markers are rebuilt from scratch each frame from player boats near motherships.
            docks.ClearDocks();

            if (mission.winCondition == WinCondition.moreHealth || mission.winCondition == WinCondition.moreMoney)
            {
                for (int i = 0; i < sides.Count; i++)
                {
                    sides[i].totalHealth = 0;
                    sides[i].totalMoney = 0;
                }
            }

            // A dead user returns once the timer passes. The new boat index is the dead boat's
            // index minus one, clamped into the group. Example: dying at index 0 with three boats
            // left gives -1, clamped to 0. Dying at 4 with two boats left gives 3, clamped to 1.
            // An empty group leaves -1.
            for (int i = 0; i < 4; i++ )
                if (userDead[i].userDead && userDead[i].backInActionTimer < gt.TotalGameTime.TotalMilliseconds)
                {
                    userDead[i].userDead = false;
                    if (localUsers[i].groupAlive)
                    {
                        localUsers[i].vessel = userDead[i].deadBoatIndex - 1;
                        int count = groups[userDead[i].groupIndex].vessels.Count;
                        if (localUsers[i].vessel >= count)
                            localUsers[i].vessel = count - 1;
                        if (localUsers[i].vessel < 0 && count > 0)
                            localUsers[i].vessel = 0;
                        
                        if (localUsers[i].vessel >= 0)
                        {
                            ChangeSWonHud(i, groups[userDead[i].groupIndex].vessels[localUsers[i].vessel]);
                            // PostDead turned a follow command into pick-up when the user died;
                            // here it is restored, with the new boat as target.
                            if (userDead[i].command == CommandType.wanderTarget)
                            {
                                groups[userDead[i].groupIndex].command.commandType = CommandType.wanderTarget;
                                groups[userDead[i].groupIndex].command.target[1] = localUsers[i].vessel;
                            }
                            groups[userDead[i].groupIndex].vessels[localUsers[i].vessel].userIndex = i;
                        }
                    }
                }

            for (int i = 0; i < groups.Count; i++)
            {
                // A group is created once its creation time after the mission start has passed or
                // its wave has been reached. Waves 1 to 100 of sides other than 0 are announced,
                // and the counter shows the wave plus one.
                if (!groups[i].created && (groups[i].type.creationTime + mission.missionStartTime < gt.TotalGameTime.TotalMilliseconds || groups[i].type.wave <= currentWave))
                {
                    InitialCreate(i, gt);
                    if (groups[i].type.wave > 0 && groups[i].type.wave < 101 && groups[i].type.side > 0)
                    {
                        sounds.PlayInterjectGlobal(InterjectTypes.wave , gt);
                        draw2D.ShowWaveCounter(groups[i].type.wave + 1, gt);
                    }
                }

                // The else binds to the inner if. Created groups count, and so do uncreated ones
                // that do not depend on a user, so pending enemy groups keep a health mission
                // going. The counts were zeroed at the top of this method.
                if(mission.winCondition == WinCondition.moreHealth)
                    if (groups[i].created)
                        sides[groups[i].type.side].groupsStillAlive++;
                    else if (!groups[i].type.dependsOnUser)
                        sides[groups[i].type.side].groupsStillAlive++;

                // When the group's first boat reaches the path point set for a followOpenPath
                // command, the path-point end flag is raised.
                if (groups[i].command.commandType == CommandType.followOpenPath)
                   if (groups[i].command.reachPathPoint >= 0)
                       if (groups[i].vessels.Count > 0)
                           if (groups[i].vessels[0].pathPosition >= groups[i].command.reachPathPoint)
                               events[Config.EventEOMReachedPathPoint] = true;  // if user boat reaches the end of path - mission is over (trigger)

                int UserInControl = groups[i].controlledByUserIndex;
                // Player commands are read only while the user holds a boat. A user who is no
                // longer active is reported to the GameStateManager as disconnected.
                if (UserInControl != -1)
                {
                    if (localUsers[UserInControl].vessel >= 0)
                    {
                        if (!localUsers[UserInControl].active)
                        {
                            gpm.Disconnected(UserInControl);
                        }

                        // A cycles to the next boat of the group, wrapping around. Example: with
                        // three boats, index 2 goes to 3 and then back to 0. The old boat loses
                        // its userIndex, the new one gets it, and a follow command is retargeted.
                        if (localUsers[UserInControl].PressedA())
                        {
                            Vessel tempBoat = groups[i].vessels[localUsers[UserInControl].vessel];
                            if(tempBoat.health < tempBoat.type.initialHealth * Config.BoatDamageInterject)
                                sounds.PlayInterjectPlayer(InterjectTypes.flee , UserInControl , gt);
                            tempBoat.userIndex = -1;
                            localUsers[UserInControl].vessel++;
                            if (localUsers[UserInControl].vessel == groups[i].vessels.Count)
                                localUsers[UserInControl].vessel = 0;
                            if(localUsers[UserInControl].vessel < groups[i].vessels.Count)
                                ChangeSWonHud(UserInControl, groups[i].vessels[localUsers[UserInControl].vessel]);
                            if (groups[i].command.commandType == CommandType.wanderTarget)
                                groups[i].command.target[1] = localUsers[UserInControl].vessel;
                            groups[i].vessels[localUsers[UserInControl].vessel].userIndex = UserInControl;
                        }
                        // D-pad up makes the group follow this user's boat. usersCommands keeps a
                        // code per user for the group marker: 0 for wander or none, 1 for follow,
                        // 2 for pick-up, 3 for take-over.
                        if (localUsers[UserInControl].PressedDigitalUp())
                        {
                            usersCommands[UserInControl] = 1;
                            groups[i].command.commandType = CommandType.wanderTarget;
                            groups[i].command.target[0] = i;
                            groups[i].command.target[1] = localUsers[UserInControl].vessel;
                            draw2D.SetDpad(UserInControl, DpadState.up, gt);
                        }
                        // D-pad down makes the group wander around the boat's current position.
                        if (localUsers[UserInControl].PressedDigitalDown())
                        {
                            usersCommands[UserInControl] = 0;
                            groups[i].command.commandType = CommandType.wanderVector;
                            groups[i].command.wanderRadius = 10;
                            groups[i].command.wanderVector = groups[i].vessels[localUsers[UserInControl].vessel].position;
                            draw2D.SetDpad(UserInControl, DpadState.down, gt);
                        }
                        // D-pad right sends the group to the nearest mothership in range. With
                        // none in range, the group sits still and the D-pad display is cleared.
                        if (localUsers[UserInControl].PressedDigitalRight())
                        {
                            groups[i].command.commandType = CommandType.takeOver;
                            groups[i].command.target = FindClosestMotherShip(groups[i].vessels[localUsers[UserInControl].vessel]);
                            if (groups[i].command.target[0] == -1)
                            {
                                usersCommands[UserInControl] = 0;
                                groups[i].command.commandType = CommandType.sitStill;
                                draw2D.SetDpad(UserInControl, DpadState.none, gt);
                            }
                            else
                            {
                                usersCommands[UserInControl] = 3;
                                draw2D.SetDpad(UserInControl, DpadState.right, gt);
                            }
                        }
                        if (localUsers[UserInControl].PressedDigitalLeft())
                        {
                            usersCommands[UserInControl] = 2;
                            groups[i].command.commandType = CommandType.pickUpDropOff;
                            draw2D.SetDpad(UserInControl, DpadState.left, gt);
                        }

                        // Holding B shows the arrow help for this mission's win condition and
                        // restarts its fade at full alpha.
                        if (localUsers[UserInControl].HoldsB())
                        {
                            localUsers[UserInControl].displayHelp = true;
                            localUsers[UserInControl].displayHelpStart = (float)gt.TotalGameTime.TotalMilliseconds;
                            localUsers[UserInControl].displayHelpAlpha = 1.0f;
                            draw2D.SetArrowHelp(UserInControl, mission.winCondition, gt);
                        }
                    }
                }

                // The wander radius is set every frame from the group size plus
                // Config.MinWanderRadius, so it grows as the group grows.
                groups[i].command.wanderRadius = groups[i].vessels.Count + Config.MinWanderRadius;

                for (int j = 0; j < groups[i].vessels.Count; j++)
                {
                    ves = groups[i].vessels[j];
                    // match is the user index when this boat is the user's, else -1. offset is the
                    // boat's place among the AI boats. Example: a user on index 1 of four boats
                    // gives offsets 0, 1 and 2 to boats 0, 2 and 3. The leader is boat 0, or boat
                    // 1 when the user holds boat 0.
                    int match = -1;
                    int offset = j;
                    Vessel leader = null;
                    if (groups[i].vessels.Count > 0)
                        leader = groups[i].vessels[0];
                    if (UserInControl != -1)
                    {
                        if (localUsers[UserInControl].vessel == j)
                            match = UserInControl;
                        if (j > localUsers[UserInControl].vessel)
                            offset--;
                        if (localUsers[UserInControl].vessel == 0)
                            if (groups[i].vessels.Count > 1)
                                leader = groups[i].vessels[1];
                    }

                    // for king of the hill it is possible that boat don't need to be 
                    // destroyed but that is controlled by target only.
                    if (groups[i].type.winConditionTarget)
                        ves.health = Math.Max(ves.health, Config.MinimumCaptureTargetHealth); // not destroyed until ship status change

                    // A dead boat leaves the group through PostDead. Otherwise the live-boat steps
                    // below run, with UpdateOnWater placed before every check that reads isOnWater
                    // or onWater.
                    if (CheckIfDead(ves, match, gt))
                        PostDead(i, j, gt);
                    else 
                    {
                        // These totals feed the money and health win bars in Update.
                        if (mission.winCondition == WinCondition.moreHealth)
                            sides[ves.side].totalHealth += ves.health;
                        if (mission.winCondition == WinCondition.moreMoney)
                            sides[ves.side].totalMoney += ves.moneyOnBoard;

                        CheckSpecialWeaponCollision(ves , match , gt);
                        UpdateOnWater(ves);
                        CheckEngineNoise(ves);

                        CheckDropCrate(ves, match , gt);

                        // The docking flag returned here is passed to the progress bar with each
                        // active orb.
                        bool temp = CheckIfDocked(ves, match , UserInControl, gt);

                        for (int k = 0; k < 4; k++)
                            if (ves.orbActive[k])
                                progressBar.AddOrb(ves.position, ves.userIndex , k , temp);

                        if(groups[i].type.kingOfTheHill != null)
                            CheckKingOfTheHill(ves, groups[i] , gt);
                        CheckFireAndSmoke(ves, match, gt);
                        // The speed limit goes back to 1.0 each frame before input or AI moves the
                        // boat.
                        ves.SetCurrentMaxSpeed(1.0f);
                        UpdateUserMap(ves);

                        // Marked groups get exclamation marks; otherwise big ships get anchors in
                        // their faction colour. Progress-bar markers need the boat on water, while
                        // map and arrow markers do not.
                        if (groups[i].type.wickedExclamation)
                        {
                            if (ves.isOnWater)
                                progressBar.AddExclamation(ves.position);
                            userMap.AddExclamation(ves.position);
                            arrows.AddExclamation(ves.position);
                        }
                        else if (ves.type.bigOrSmall)
                        {
                            if (ves.isOnWater)
                                progressBar.AddAnchor(ves.position, sides[ves.side].factions[ves.faction].color);
                            userMap.AddAnchor(ves.position);
                            arrows.AddAnchor(ves.position, ves.side, ves.faction, sides[ves.side].factions[ves.faction].color);
                        }

                        // Turrets skip wall, island and crate collisions. A crate pickup shows
                        // notes only for a user's boat and plays the power sound only when a
                        // special weapon or orb was gained. The pickup results are cleared for
                        // every boat afterwards.
                        if (!ves.isIslandShoot)
                        {
                            walls.CheckVesselCollision(ves, gt);
                            islands.CheckVesselCollision(ves, gt);
                            if (crates.CheckVesselCollision(ves, motherShips, gt))
                            {
                                if (match != -1)
                                {
                                    bool any = false;
                                    if(ves.dockCrateRet.money > 0)
                                        draw2D.AddNoteMoney(match, ves.dockCrateRet.money, (float)gt.TotalGameTime.TotalMilliseconds);
                                    if (ves.dockCrateRet.flag)
                                        draw2D.AddNoteFlag(match, (float)gt.TotalGameTime.TotalMilliseconds);
                                    if (ves.dockCrateRet.health > 0)
                                        draw2D.AddNoteHealth(match, ves.dockCrateRet.health, (float)gt.TotalGameTime.TotalMilliseconds);
                                    for (int k = 0; k < 8; k++)
                                        if (ves.dockCrateRet.sw[k] > 0)
                                        {
                                            draw2D.AddNoteSW(match, k, ves.dockCrateRet.sw[k], (float)gt.TotalGameTime.TotalMilliseconds);
                                            any = true;
                                        }
                                    for (int k = 0; k < ves.dockCrateRet.orbs.Length; k++)
                                        if (ves.dockCrateRet.orbs[k])
                                        {
                                            draw2D.SetSpecialOrb(match, k, ves.orbStartTime[k]);
                                            any = true;
                                        }
                                    ChangeSWonHud(match , ves);
                                    if(any && match >= 0)
                                        sounds.PlayInterjectPlayer(InterjectTypes.power , match , gt);
                                }
                                ves.EmptyDockCrateRet();
                            }
                        }

                        // User control runs only while no help is shown. Damage dealt since the
                        // last frame moves into the user's stats, and the shot result supplies
                        // shots fired (sphereI), hits (sphereJ) and further damage.
                        if (!isHelpDisplayed)
                            if (match >= 0)
                            {
                                localUsers[match].damageInflicted += ves.damageInflicted;
                                ves.damageInflicted = 0;

                                Vector2 rightStick = localUsers[match].GetRightStick();
                                BulletHit hh = ves.UpdateUserShoot(rightStick, vessels, swList , gt);
                                localUsers[match].bulletsShot += hh.sphereI;
                                localUsers[match].damageInflicted += hh.damage;
                                localUsers[match].bulletsHit += hh.sphereJ;

                                Vector2 leftStick = localUsers[match].GetLeftStick();
                                ves.UpdateUserMove(leftStick, gt);
                                
                                
                                // Either trigger fires the current special weapon and the bumpers
                                // step through weapons; each change refreshes the HUD.
                                if (localUsers[match].PressedRightTrigger() || localUsers[match].PressedLeftTrigger())
                                {
                                    if(ves.UpdateUserSWShoot(match , gt))
                                        sounds.PlayInterjectPlayer(InterjectTypes.sw, match, gt);
                                    ChangeSWonHud(match, ves);
                                }
                                if (localUsers[match].PressedRightBumper())
                                {
                                    ves.UpdateSWRight(gt);
                                    ChangeSWonHud(match, ves);
                                }
                                if (localUsers[match].PressedLeftBumper())
                                {
                                    ves.UpdateSWLeft(gt);
                                    ChangeSWonHud(match, ves);
                                }
                                // Refreshes the HUD when the towing state changed elsewhere since
                                // the last refresh.
                                if (swAttached[match] != ves.swAttached)
                                    ChangeSWonHud(match, ves);
                                camera.MoveUserCamera(match, ves.position);
                                draw2D.UpdateUsersHud(match, ves.health / ves.type.initialHealth);

                                // docking location
                                for (int k = 0; k < motherShips.Count; k++)
                                    if (motherShips[k].onWater[match] < Config.OnWater)
                                        if (motherShips[k].captainHealth <= 0 || motherShips[k].side == ves.side)
                                        {
                                            // For motherships this user can see that are captured
                                            // or on the boat's side, the nearer of the first two
                                            // boards is found by squared distance. A marker is
                                            // added if it lies within Config.DockDistanceShow,
                                            // which is compared with squared distances. Such ships
                                            // need at least two boards.
                                            float minDist = Config.DockDistanceShow;
                                            int mainBoard = -1;
                                            for (int j2 = 0; j2 < 2; j2++)
                                            {
                                                float tempMinDist = Vector2.DistanceSquared(ves.position, motherShips[k].boards[j2].spherePosition);
                                                if (tempMinDist < minDist)
                                                {
                                                    minDist = tempMinDist;
                                                    mainBoard = j2;
                                                }
                                            }
                                            if (minDist < Config.DockDistanceShow)
                                            {
                                                if (motherShips[k].captainHealth <= 0)
                                                    docks.AddDock(motherShips[k].boards[mainBoard].spherePosition, motherShips[k].boards[mainBoard].radius, minDist, white, match);
                                                else
                                                    docks.AddDock(motherShips[k].boards[mainBoard].spherePosition, motherShips[k].boards[mainBoard].radius, minDist, sides[motherShips[k].side].factions[motherShips[k].faction].color, match);
                                            }
                                        }

                                if (ves.flagPresent)
                                {
                                    userMap.AddFlag(ves.position);
                                    arrows.AddFlag(ves.position, ves.side, ves.faction, sides[ves.side].factions[ves.faction].color, match);
                                }
                                else
                                {
                                    arrows.AddPlayer(ves.position, ves.side, ves.faction, sides[ves.side].factions[ves.faction].color, match);
                                }

                                // Own-boat markers on the progress bar appear only with several
                                // users, and only while the boat is on water.
                                if (moreThanOneUser)
                                    if(ves.isOnWater)
                                    {
                                       if (ves.flagPresent)
                                            progressBar.AddPlayerFlag(ves.position, match, sides[ves.side].factions[ves.faction].color);
                                        else
                                            progressBar.AddPlayer(ves.position, match, sides[ves.side].factions[ves.faction].color);
                                    }
                            }
                            else
                            {
                                // AI boats drop their damage count, since only users keep stats.
                                ves.damageInflicted = 0;

                                if (groups[i].command.commandType == CommandType.wanderTarget || groups[i].command.commandType == CommandType.takeOver)
                                {
                                    // Follow and take-over commands target a group and boat by
                                    // index. An out-of-range group skips the AI update this frame,
                                    // and an out-of-range boat passes a null target.
                                    if (groups[i].command.target[0] < groups.Count)
                                        if (groups[i].command.target[1] < groups[groups[i].command.target[0]].vessels.Count)
                                            ves.UpdateAIcommand(offset, vessels, groups[groups[i].command.target[0]].vessels[groups[i].command.target[1]], motherShips, myIslands, swList, groups[i].command, gt);
                                        else
                                            ves.UpdateAIcommand(offset, vessels, null, motherShips, myIslands, swList, groups[i].command, gt);
                                }
                                else
                                    ves.UpdateAIcommand(offset, vessels, leader, motherShips, myIslands, swList, groups[i].command, gt);

                                // AI boats in a user's group get a group marker carrying that
                                // user's command code.
                                if (UserInControl != -1)
                                    if (ves.isOnWater)
                                    {
                                        progressBar.AddPlayersGroup(ves.position, UserInControl, sides[ves.side].factions[ves.faction].color, usersCommands[UserInControl]);
                                    }
                            }

                        UpdateWaterHeight(ves, gt);
                    }
                }

                // A group is recycled once it was created, has no boats left and its first element
                // has used all its extra spawns. A VIP group raises the VIP flag, a wave group
                // advances currentWave, and a user's group marks the user dead. i is stepped back
                // so the group shifted into this index is not skipped.
                if (groups[i].created)
                    if (groups[i].vessels.Count == 0)
                        if(groups[i].type.elements[0].currentExtra == groups[i].type.elements[0].extraFinal)
                        {
                            if (groups[i].type.vip)
                                events[Config.EventEOMVipDead] = true;
                            if(groups[i].type.wave >= 0)
                                currentWave++;
                            groups[i].vessels.Clear();
                            groups[i].type = null;
                            if (UserInControl != -1)
                                localUsers[UserInControl].groupAlive = false;
                            inactiveGroups.Add(groups[i]);
                            groups.RemoveAt(i);
                            i--;
                        }
            }
        }

        /// <summary>
        /// Post-mission update: no input, deaths, pickups or docking. Each boat keeps its water
        /// state, smoke, wall and island collisions and map dot, and moves under EndMissionCommand.
        /// </summary>
        private void EndMissionUpdate(GameTime gt)
        {
            for (int i = 0; i < groups.Count ; i++)
            {
                for (int j = 0; j < groups[i].vessels.Count; j++)
                {
                    ves = groups[i].vessels[j];
                    UpdateOnWater(ves);
                    CheckEngineNoise(ves);
                    CheckFireAndSmoke(ves, -1, gt);
                    ves.SetCurrentMaxSpeed(1.0f);

                    if (!ves.isIslandShoot)
                    {
                        walls.CheckVesselCollision(ves, gt);
                        islands.CheckVesselCollision(ves, gt);
                    }

                    ves.EndMissionCommand(gt);   
                    UpdateWaterHeight(ves, gt);
                    UpdateUserMap(ves);
                }
                
            }
        }

        /// <summary>
        /// Advances every sinking boat. While still near the surface (big ships above -10, small
        /// above -3), it keeps colliding with live boats. Below -55 it is recycled and its node
        /// returned; the next node is read before Remove detaches the current one.
        /// </summary>
        private void DeadUpdate( GameTime gt)
        {
            LinkedListNode<Vessel> boat = deadVessels.First;
            while(boat != null)
            {
                if (boat.Value.type.bigOrSmall && boat.Value.deadWaterY > -10 || !boat.Value.type.bigOrSmall && boat.Value.deadWaterY > -3)
                {
                    for (int i = 0; i < vessels.Count; i++)
                        boat.Value.CheckCollision(vessels[i], gt);
                }

                UpdateOnWater(boat.Value);
                UpdateWaterHeight(boat.Value, gt);
                boat.Value.DeadBoatUpdate(gt);

                if(boat.Value.deadWaterY < -55)
                {
                    LinkedListNode<Vessel> tempN = boat.Next;
                    RemoveVessel(boat.Value);
                    deadVessels.Remove(boat);
                    boat.Value = null;
                    inactiveDeadVessels.AddFirst(boat);
                    boat = tempN;
                }
                else
                    boat = boat.Next;
            }
        }
        

        /// <summary>
        /// Copies the boat's towing flag and current special weapon to the user's HUD, along with
        /// all orb states. A swCurrent of -1 shows no weapon with a count of 0.
        /// </summary>
        public void ChangeSWonHud(int UserIndex, Vessel boat)
        {
            swAttached[UserIndex] = boat.swAttached;
            if (boat.swCurrent != -1)
                draw2D.ChangeSpecialWeapon(UserIndex, boat.swCurrent, boat.swList[boat.swCurrent], boat.swLoadStart, boat.swReloadTime, swAttached[UserIndex]);
            else
                draw2D.ChangeSpecialWeapon(UserIndex, -1, 0, boat.swLoadStart, boat.swReloadTime, swAttached[UserIndex]);
            draw2D.SetAllOrbs(UserIndex, boat.orbActive, boat.orbStartTime);

        }

        /// <summary>
        /// Finds the mothership of any side nearest to the boat within
        /// Config.FindMothershipDistanceSqrd, compared as squared distance. It returns its group
        /// and boat index from FindGroup, or -1 and 0 when none is in range.
        /// </summary>
        public int[] FindClosestMotherShip(Vessel boat)
        {
            int[] res;
            float minDistSq = Config.FindMothershipDistanceSqrd;
            int match = -1;
            for (int i = 0; i < motherShips.Count; i++)
            {
                float temp = Vector2.DistanceSquared(boat.position, motherShips[i].position);
                if (temp < minDistSq)
                {
                    minDistSq = temp;
                    match = motherShips[i].vesselID;
                }
            }

            if(match != -1)
                res = FindGroup(match);
            else
            {
                res = new int[2];
                res[0] = -1;
            }
            return res;
        }

        /// <summary>
        /// Linear search over all groups. The last match wins, and -1, -1 is returned when the id
        /// is in no group.
        /// </summary>
        public int[] FindGroup(int vesselID)
        {
            int[] res = new int[2];
            res[0] = -1;
            res[1] = -1;
            for (int i = 0; i < groups.Count; i++)
            {
                for (int j = 0; j < groups[i].vessels.Count; j++)
                    if (groups[i].vessels[j].vesselID == vesselID)
                    {
                        res[0] = i;
                        res[1] = j;
                    }
            }
            return res;
        }

        /// <summary>
        /// Turret groups are built by AddIslandShootWrapper. Other groups reset their
        /// king-of-the-hill state and spawn initialFinal boats per element, and currentExtra is
        /// reset so that PostDead can add up to extraFinal replacements.
        /// </summary>
        public void InitialCreate(int i , GameTime gt)
            // i = index of group to create
        {
            if (groups[i].type.islandTurrets)
            {
                AddIslandShootWrapper(i , gt);
            }
            else
            {
                if (groups[i].type.kingOfTheHill != null)
                    groups[i].type.kingOfTheHill.Reset();
                for (int j = 0; j < groups[i].type.elements.Count; j++)
                {
                    for (int k = 0; k < groups[i].type.elements[j].initialFinal; k++)
                    {
                        // AddVessel returns null when pools run out; nothing is added then.
                        Vessel added = AddVessel(groups[i].type.elements[j].type, groups[i].type.initialHealthMultiplier, groups[i].type.side, groups[i].type.faction, groups[i].type.spawnCenter, groups[i].type.spawnRadius, groups[i].type.perBoatSpecialWeapons , (float)gt.TotalGameTime.TotalMilliseconds);
                        if (added != null) groups[i].vessels.Add(added);
                    }
                    groups[i].type.elements[j].currentExtra = 0;
                }
            }

            // A user's group hands boat 0 to the user and points the camera and HUD at it, so the
            // group must have received at least one boat. In trial mode a crate is dropped at that
            // boat.
            if (groups[i].controlledByUserIndex != -1)
            {
                localUsers[groups[i].controlledByUserIndex].groupAlive = true;
                localUsers[groups[i].controlledByUserIndex].side = groups[i].type.side;
                localUsers[groups[i].controlledByUserIndex].vessel = 0;
                camera.MoveUserCamera(groups[i].controlledByUserIndex , groups[i].vessels[0].position);
                ChangeSWonHud(groups[i].controlledByUserIndex , groups[i].vessels[0]);
                groups[i].vessels[0].userIndex = groups[i].controlledByUserIndex;
                
                if(Guide.IsTrialMode)
                    crates.TrialModeDropCrate(groups[i].vessels[0].position);
            }

            groups[i].created = true;
        }

        /// <summary>
        /// Assigns element types to island shooting positions in order. The first initialFinal
        /// positions get element 0's type, the next initialFinal get element 1's, and so on,
        /// returning when elements run out. Island indices beyond myIslands are skipped. Example:
        /// initialFinal 2 and 1 with two islands of two positions fill three positions and leave
        /// the fourth empty.
        /// </summary>
        public void AddIslandShootWrapper(int i , GameTime gt)
        {
            int k = 0;
            int j = 0;
            for (int j2 = 0; j2 < groups[i].type.islands.Length; j2++ )
                if(myIslands.Count > groups[i].type.islands[j2])
                    for (int k2 = 0; k2 < myIslands[groups[i].type.islands[j2]].type.shoots.Count; k2++ )
                    {
                        Vessel added = AddIslandShoots(groups[i].type.elements[j].type, groups[i].type.side, groups[i].type.faction, myIslands[groups[i].type.islands[j2]], myIslands[groups[i].type.islands[j2]].type.shoots[k2], groups[i].type.perBoatSpecialWeapons, (float)gt.TotalGameTime.TotalMilliseconds);
                        if (added != null) groups[i].vessels.Add(added);
                        // k counts positions used, including ones where no turret could be built.
                        k++;
                        if (k == groups[i].type.elements[j].initialFinal)
                        {
                            j++;
                            k = 0;
                            if (j >= groups[i].type.elements.Count)
                                return;
                        }
                    }
        }

        /// <summary>
        /// A boat at or below zero health is reported dead, after releasing any towed special
        /// weapon and dropping its crates. Explosions and sound play only when the boat is visible
        /// on water, and they use the first sphere's radius, so the first level must hold a sphere.
        /// Removal is left to PostDead.
        /// </summary>
        private bool CheckIfDead(Vessel boat , int UserInControl , GameTime gt)
        // Checks if boat is dead
        // if not : false
        // if yes sets boat up for future removal and returns true
        {
            if (boat.health <= 0)
            {
                if (boat.swAttached)
                {
                    specialWeapons.DisconnectPulledBy(boat.vesselID);
                    boat.swAttached = false;
                }

                float at = (float)gt.TotalGameTime.TotalMilliseconds;
                if (boat.isOnWater)
                {
                    if (boat.type.bigOrSmall)
                    {
                        // this will start the delayed fireworks like explosion for 
                        // bigger ships to make the sinking more dramatic
                        for (int i = 0; i < boat.spheres.Count; i++)
                        {
                            if (boat.spheres[i].Count > 0)
                                if (!boat.isIslandShoot)
                                {
                                    delayedExplosions.AddDelayedExplosion(boat.spheres[i][0].radius, boat.spheres[i][0].spherePosition, boat.onWater, at + ((float)r.NextDouble() * 2000));
                                }
                        }
                    }
                    if (boat.spheres.Count > 0)
                    {
                        // Turrets get a plain explosion; other boats get a water explosion and a
                        // wake impact.
                        if (boat.isIslandShoot)
                            smoke.AddExplosion(boat.spheres[0][0].radius * Config.SphereRadiusToExplosionSize, boat.position);
                        else
                        {
                            smoke.AddWaterExplosion(boat.spheres[0][0].radius * Config.SphereRadiusToExplosionSize, boat.position);
                            wakes.AddExplosion(boat.onWater, boat.spheres[0][0].radius * Config.SphereRadiusToWakeImpactSize, boat.position, gt);
                        }
                        sounds.PlayEffect(SoundEffectTypes.explosion1, boat.position, boat.onWater, gt);
                    }
                }
                crates.DeadBoatDropCrates(boat);
                if (UserInControl >= 0)
                    sounds.PlayInterjectPlayer(InterjectTypes.dead, UserInControl, gt);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Credits the kill to the user in lastBulletHit and that user's side, moves the boat to
        /// the sinking list and removes it from the group. If the element still has extra spawns,
        /// it adds a replacement, then fixes the user's boat index.
        /// </summary>
        private void PostDead(int i, int j, GameTime gt)
        {
            if (groups[i].vessels[j].lastBulletHit != -1)
            {
                localUsers[groups[i].vessels[j].lastBulletHit].kills++;
                sides[localUsers[groups[i].vessels[j].lastBulletHit].side].kills++;
                sounds.PlayInterjectPlayer(InterjectTypes.kill, groups[i].vessels[j].lastBulletHit, gt);
            }
            groups[i].vessels[j].orbActive[3] = false;
            AddToDead(groups[i].vessels[j]);
            VType tp = groups[i].vessels[j].type.type;
            groups[i].vessels.RemoveAt(j);

            for (int k = 0; k < groups[i].type.elements.Count; k++)
            {
                if (groups[i].type.elements[k].type == tp)
                {
                    if (groups[i].type.elements[k].currentExtra < groups[i].type.elements[k].extraFinal)
                    {
                        // The extra count rises only in horde or single-player missions; in other
                        // multiplayer missions replacements keep coming.
                        if (mission.winCondition == WinCondition.userSurvivesHorde || !mission.multiplayer)
                            groups[i].type.elements[k].currentExtra++;
                        Vector2 tempPos = groups[i].type.spawnCenter;
                        float tempRad = groups[i].type.spawnRadius;

                        // A replacement spawns at the first board of the last mothership of the
                        // group's side and faction, with radius 1, or in the group's spawn area
                        // when there is none.
                        for (int l = 0; l < motherShips.Count; l++ )
                            if(motherShips[l].side == groups[i].type.side && motherShips[l].faction == groups[i].type.faction && motherShips[l].boards.Count > 0)
                            {
                                tempPos = motherShips[l].boards[0].spherePosition;
                                tempRad = 1.0f;
                            }
                            

                        Vessel added = AddVessel(groups[i].type.elements[k].type, groups[i].type.initialHealthMultiplier, groups[i].type.side, groups[i].type.faction, tempPos , tempRad , null , 0);
                        if (added != null) groups[i].vessels.Add(added);
                    }
                }
            }
            int UserIndex = groups[i].controlledByUserIndex;
            if (UserIndex != -1)
            {
                // If the user's own boat died, the death state and respawn time are recorded, and
                // a follow command becomes pick-up until GroupsUpdate revives the user.
                if (localUsers[UserIndex].vessel == j)
                {
                    localUsers[UserIndex].deaths++;
                    draw2D.TurnOffAllExtras(UserIndex);
                    draw2D.UpdateUsersHud(UserIndex, 0);
                    userDead[UserIndex].userDead = true;
                    userDead[UserIndex].deadBoatIndex = j;
                    userDead[UserIndex].groupIndex = i;
                    userDead[UserIndex].command = groups[i].command.commandType;
                    userDead[UserIndex].backInActionTimer = (float)gt.TotalGameTime.TotalMilliseconds + Config.UserInactiveAfterDeath;
                    if (groups[i].command.commandType == CommandType.wanderTarget)
                        groups[i].command.commandType = CommandType.pickUpDropOff;
                    localUsers[UserIndex].vessel = -1;
                }
                else
                {
                    // A user boat after the removed index shifts down by one. Example: the user on
                    // 3 and boat 1 dies give 2.
                    if (localUsers[UserIndex].vessel >= j)
                    {
                        localUsers[UserIndex].vessel--;
                        groups[i].vessels[localUsers[UserIndex].vessel].userIndex = UserIndex;
                    }
                    if (groups[i].command.commandType == CommandType.wanderTarget)
                        groups[i].command.target[1] = localUsers[UserIndex].vessel;
                }
            }
        } 

        /// <summary>
        /// Takes a killed boat out of vessels and, for big types, motherShips, matched by
        /// reference. A boat not found in vessels is left untouched. Turrets are recycled at once;
        /// other boats lose their side, get a random tilt and join the sinking list, or are
        /// recycled when no spare node remains.
        /// </summary>
        private void AddToDead(Vessel boat)
        {
            //loation of boat in vessels list
            int match = -1;
            for (int i = 0; i < vessels.Count; i++)
                if (vessels[i].vesselID == boat.vesselID)
                    match = i;
            if (match == -1)
                return;

            // remove it from list of ships
            if (vessels[match].type.bigOrSmall)
                for (int i = 0; i < motherShips.Count; i++)
                    if (ReferenceEquals(motherShips[i], vessels[match]))
                    {
                        motherShips.RemoveAt(i);
                        i = motherShips.Count;
                    }
            vessels.RemoveAt(match);

            if (boat.isIslandShoot)
            {
                RemoveVessel(boat);
            }
            else
            {
                boat.side = -1;
                // The tilt limits are pushed away from zero by 0.25. rotationMaxX ends between
                // 0.25 and 0.75 in size with either sign. rotationMaxZ starts in [-0.5, 0) and
                // ends between -0.75 and -0.25. Example: NextDouble 0.6 gives an X of 0.1, then
                // 0.35.
                boat.rotationMaxX = ((float)r.NextDouble() - 0.5f);
                if (boat.rotationMaxX > 0)
                    boat.rotationMaxX += 0.25f;
                else
                    boat.rotationMaxX -= 0.25f;
                boat.rotationMaxZ = ((float)r.NextDouble()) * 0.5f - 0.5f;
                if (boat.rotationMaxZ > 0)
                    boat.rotationMaxZ += 0.25f;
                else
                    boat.rotationMaxZ -= 0.25f;

                LinkedListNode<Vessel> node = inactiveDeadVessels.First;
                if (node == null)
                    RemoveVessel(boat);
                else
                {
                    inactiveDeadVessels.RemoveFirst();
                    node.Value = boat;
                    deadVessels.AddLast(node);
                }
            }
        }

        public void CheckSpecialWeaponCollision(Vessel boat , int userInControl , GameTime gt)
        {
            // Delegates to the special-weapon service, which also gets the crate service.
            specialWeapons.CheckSpecialWeaponCollision(boat , crates , gt);
        }

        /// <summary>
        /// Handles a drop requested on the boat through dropCrate. A flag or the big money crate,
        /// holding all money on board, is placed twice wakeDistance1 ahead, the boat's carry flags
        /// are cleared, and only the money drop plays a user sound.
        /// </summary>
        public void CheckDropCrate(Vessel boat , int UserIndex , GameTime gt)
        {
            if (boat.dropCrate)
            {
                if (boat.flagPresent)
                {
                    crates.LooseFlagCrate(MyMath.CalcPos(boat.position, boat.direction, boat.type.wakeDistance1 * 2));
                    boat.bigCratePresent = false;
                    boat.flagPresent = false;
                }
                else
                {
                    crates.LooseBigMoneyCrate(MyMath.CalcPos(boat.position, boat.direction, boat.type.wakeDistance1 * 2), boat.moneyOnBoard);    
                    boat.moneyOnBoard = 0;
                    boat.bigCratePresent = false;
                    if (UserIndex >= 0)
                        sounds.PlayInterjectPlayer(InterjectTypes.drop, UserIndex, gt);
                }
                boat.dropCrate = false;
            }
        }

        /// <summary>
        /// onWater holds one value per user, and a value below Config.OnWater marks the boat
        /// visible on that user's screen. A big ship samples two points, the first sphere of its
        /// last level (or of level 0 when that level is empty) and the first sphere of level 0, and
        /// takes the smaller value per user. Example: 0.8 and 0.3 give 0.3.
        /// </summary>
        private void UpdateOnWater(Vessel boat)
            // Updates onWater level for water height & wake determination
        {
            boat.isOnWater = false;
            if (boat.type.bigOrSmall)
            {
                Vector2 pos = boat.spheres[0][0].spherePosition;
                if (boat.spheres[boat.spheres.Count - 1].Count > 0)
                    pos = boat.spheres[boat.spheres.Count - 1][0].spherePosition;

                water.OnWater(pos, ref boat.onWater);
                water.OnWater(boat.spheres[0][0].spherePosition, ref tempBack);
                for (int i = 0; i < 4; i++)
                    boat.onWater[i] = Math.Min(boat.onWater[i], tempBack[i]);
            }
            else
                water.OnWater(boat.position, ref boat.onWater);

            // isOnWater is true when the boat is visible to at least one user.
            for (int i = 0; i < 4; i++)
                if (boat.onWater[i] < Config.OnWater)
                    boat.isOnWater = true;
        }

        /// <summary>
        /// Inserts a moving boat into the four ordered engine slots by its lowest onWater value.
        /// Example: slots holding 0.1, 0.3 and 0.5 with one empty, plus a new 0.2, give 0.1, 0.2,
        /// 0.3, 0.5. With all four full, the last entry falls off.
        /// </summary>
        private void CheckEngineNoise( Vessel boat)
            // this checks if 4 boat close to each user can emit sound
        {
            if (boat.health <= 0)
                return;
            // The start value of 300 only serves as a ceiling for the search over the four users.
            float lowestOnWater = 300;
            int lowestUser = 0;
            for (int j = 0; j < 4; j++)
                if (boat.onWater[j] < lowestOnWater)
                {
                    lowestOnWater = boat.onWater[j];
                    lowestUser = j;
                }
            // Only a moving boat with onWater under 0.6 on at least one user's screen is a
            // candidate. For a small boat, lowestOnWater ends as the smallest onWater of the four users
            // and lowestUser as that user.
            if (boat.speed > 0 && lowestOnWater < Config.EngineOnWater)
            {
                // the boat is on map and it is moving
                // we can check if it is going to play the sound
                for (int j = 0; j < nearSoundsNo; j++)
                    if (nearSounds[j].boat == null)
                    {
                        nearSounds[j].boat = boat;
                        nearSounds[j].onWaterValue = lowestOnWater;
                        nearSounds[j].listenerIndex = lowestUser;
                        j = nearSoundsNo;
                    }
                    else if (lowestOnWater < nearSounds[j].onWaterValue)
                    {
                        for (int k = 3; k > j; k--)
                        {
                            nearSounds[k].boat = nearSounds[k - 1].boat;
                            nearSounds[k].onWaterValue = nearSounds[k - 1].onWaterValue;
                            nearSounds[k].listenerIndex = nearSounds[k - 1].listenerIndex;
                        }
                        nearSounds[j].boat = boat;
                        nearSounds[j].onWaterValue = lowestOnWater;
                        nearSounds[j].listenerIndex = lowestUser;
                        j = nearSoundsNo;
                    }
            }
        }

        /// <summary>
        /// Loops over motherships. Same-side ones take the boat's crates and flag, credit the user
        /// or group owner, and also go to the boat's faction when their captain is dead. Enemy ones
        /// can only be captured once their captain is dead. An ongoing boarding returns early;
        /// boardStartTime and docked are reset only when no boarding is in progress.
        /// </summary>
        private bool CheckIfDocked(Vessel boat, int userInControl, int controlledByUserIndex, GameTime gt)
        // the function will have two roles
        // returns true if one or more boats are involved in docking
        // 1) if boat is killed by player and docked the money gets added to player
        // 2) if enough enemy boats are docked side and group will be changed and all
        // money added to the boats crate in addition to mother ship that was docked
        {
            bool isDocking = false;
           if (boat.type.bigOrSmall)
            {
                // bigger ships and mother / main ships can't get docked to
                return isDocking;
            }
            else
            {
                for (int i = 0; i < motherShips.Count; i++)
                {
                    if (motherShips[i].side == boat.side)
                    {
                        // Carry flags are saved first because CheckBoarding may clear them on
                        // delivery.
                        bool tempBigCP = boat.bigCratePresent;
                        bool tempFP = boat.flagPresent;
                        DockingDocked temporary = boat.CheckBoarding(motherShips[i], isUpdating, gt);
                        // The progress bar shows while boarding began less than 6000 ms ago and
                        // the boat is visible.
                        if (boat.isOnWater && boat.boardStartTime != -1 && boat.boardStartTime + 6000 > gt.TotalGameTime.TotalMilliseconds)
                        {
                            progressBar.AddProgressBar(boat.position, boat.boardStartTime, gt);
                            isDocking = true;
                        }
                        
                        if (temporary.docked)
                        {

                            if (userInControl != -1)
                            {
                                if (tempFP)
                                {
                                    localUsers[userInControl].captures++;
                                    crates.FlagCaptured();
                                    sides[boat.side].captures++;
                                    draw2D.AddNoteFlag(userInControl, (float)gt.TotalGameTime.TotalMilliseconds);
                                }
                                if (boat.dockCrateRet.money > 0)
                                {
                                    if (tempBigCP)
                                        sounds.PlayInterjectPlayer(InterjectTypes.money, userInControl, gt);
                                    localUsers[userInControl].money += boat.dockCrateRet.money;
                                    draw2D.AddNoteMoney(userInControl, boat.dockCrateRet.money, (float)gt.TotalGameTime.TotalMilliseconds);
                                }
                                if (boat.dockCrateRet.health > 0)
                                    draw2D.AddNoteHealth(userInControl, boat.dockCrateRet.health, (float)gt.TotalGameTime.TotalMilliseconds);
                                for (int k = 0; k < 8; k++ )
                                    if (boat.dockCrateRet.sw[k] > 0)
                                        draw2D.AddNoteSW(userInControl, k, boat.dockCrateRet.sw[k], (float)gt.TotalGameTime.TotalMilliseconds);
                                ChangeSWonHud(userInControl, boat);
                            }
                            else if(controlledByUserIndex != -1 && boat.dockCrateRet.money > 0)
                            {
                                localUsers[controlledByUserIndex].money += boat.dockCrateRet.money;
                            }
                            // Delivery results are cleared whether or not a user was credited.
                            boat.EmptyDockCrateRet();

                            if (motherShips[i].captainHealth <= 0 && motherShips[i].type.initialCaptainHealth > 0)
                                ChangeSide(motherShips[i], boat.side, boat.faction);
                            
                        }

                        if (temporary.docking)
                            return isDocking;
                        
                    }
                    else if (motherShips[i].captainHealth <= 0 && motherShips[i].type.initialCaptainHealth > 0)
                    {
                        DockingDocked temporary = boat.CheckBoarding(motherShips[i], isUpdating, gt);
                        if (boat.isOnWater && boat.boardStartTime != -1 && boat.boardStartTime + 6000 > gt.TotalGameTime.TotalMilliseconds)
                        {
                            progressBar.AddProgressBar(boat.position, boat.boardStartTime, gt);
                            isDocking = true;
                        }
                        if (temporary.docked)
                        {
                            ChangeSide(motherShips[i], boat.side, boat.faction);
                            sides[boat.side].captures++;
                            if (userInControl != -1)
                            {
                                localUsers[userInControl].captures++;
                                sounds.PlayInterjectPlayer(InterjectTypes.capture, userInControl, gt);
                            }
                            else if (controlledByUserIndex != -1)
                                localUsers[controlledByUserIndex].captures++;
                        }
                        if (temporary.docking)
                            return isDocking;
                    }
                }
            }
            boat.boardStartTime = -1;
            boat.docked = false;
            return isDocking;
        }

        /// <summary>
        /// While the hill is taken and its reset time passes, the boat goes back to the hill's
        /// owner side and faction, moves to the next location, and regains full hull, captain and
        /// gun health plus three random special-weapon increments, which may land in the same slot.
        /// A boat found on another side marks the hill taken, and enough take-overs end the
        /// mission.
        /// </summary>
        public void CheckKingOfTheHill(Vessel boat, VesselGroup group, GameTime gt)
        {
            if (group.type.kingOfTheHill.taken)
            {
                if (group.type.kingOfTheHill.resetTimer < gt.TotalGameTime.TotalMilliseconds)
                {
                    // reset crates boat is carrying
                    crates.DeadBoatDropCrates(boat);
                    
                    // reset group data
                    group.type.side = group.type.kingOfTheHill.side;
                    group.type.faction = group.type.kingOfTheHill.faction;
                    boat.side = group.type.kingOfTheHill.side;
                    boat.faction = group.type.kingOfTheHill.faction;

                    // reset position, spheres, health etc.
                    boat.position = group.type.kingOfTheHill.PickNextLocation(r);
                    boat.UpdateSpheres();
                    boat.health = boat.type.initialHealth;
                    boat.captainHealth = boat.type.initialCaptainHealth;
                    for (int i = 0; i < boat.shoots.Count; i++)
                        boat.shoots[i].health = boat.shoots[i].gunType.initialHealth;

                    // resupply random special weapons

                    for (int i = 0; i < 3; i++)
                    {
                        int swSlot = r.Next(boat.swList.Length);
                        boat.swList[swSlot]++;
                    }
                    
                    group.type.kingOfTheHill.taken = false;
                }
            }
            else if (group.type.kingOfTheHill.side != boat.side || group.type.kingOfTheHill.faction != boat.faction)
            {
                // island is conquered
                
                group.type.kingOfTheHill.taken = true;
                group.type.kingOfTheHill.resetTimer = (float)gt.TotalGameTime.TotalMilliseconds + Config.KOTHResetTimer;
                group.type.kingOfTheHill.takeOverCount++;
                if (group.type.kingOfTheHill.takeOverCount >= group.type.kingOfTheHill.maxTakeOvers)
                    events[Config.EventEOMTimerExpired] = true; // mission is over
            }
        }

        /// <summary>
        /// Moves a ship to a new side and faction, applies a health crate upgrade of
        /// Config.ChangeSideHealthBump, and switches its group to the command the group type
        /// defines for that side, if any. The ship must belong to a group, since FindGroup's result
        /// indexes groups.
        /// </summary>
        private void ChangeSide(Vessel boat, int Side, int Faction)
        {
            boat.side = Side;
            boat.faction = Faction;
            boat.SaveCrateUpgrade(CType.health , Config.ChangeSideHealthBump , 0 , null , null);
            
            int[] groupAndVessel = FindGroup(boat.vesselID);
            Command temp = groups[groupAndVessel[0]].type.GetCHCommand(Side);
            if (temp != null)
                groups[groupAndVessel[0]].command = temp;
        }

        /// <summary>
        /// Emits smoke below the Config.BoatSmoke health fraction and plays the fire sound for a
        /// user's boat below Config.BoatDamageInterject.
        /// </summary>
        private void CheckFireAndSmoke(Vessel boat, int UserInControl, GameTime gt)
        {
            if (boat.health < boat.type.initialHealth * Config.BoatSmoke)
            {
                UpdateFireAndSmoke(gt, boat);
                if (UserInControl >= 0 && boat.health < boat.type.initialHealth * Config.BoatDamageInterject)
                    sounds.PlayInterjectPlayer(InterjectTypes.fire, UserInControl, gt);
            }
        }

        private void UpdateWaterHeight(Vessel boat, GameTime gt)
        // updates the height of the lower level of the boat
        // should be called only once for each boats update loop
        {
           // Only small non-turret boats on water bob with the waves. Big ships and turrets keep
           // their waterdY; for turrets this preserves the island height set at creation.
           if(!boat.type.bigOrSmall && !boat.isIslandShoot)
               if (boat.isOnWater)
                   boat.waterdY = water.GetY(gt, boat.position);
        }

        /// <summary>
        /// Draws one dot per non-empty sphere level in the faction colour, so the boat's side and
        /// faction must be valid.
        /// </summary>
        private void UpdateUserMap(Vessel boat)
            // displays lowest level sphere as a dot on the user map
        {
           for (int i = 0; i < boat.spheres.Count; i++)
                if (boat.spheres[i].Count > 0)
                    userMap.AddDot(boat.spheres[i][0].spherePosition, boat.spheres[i][0].radius, sides[boat.side].factions[boat.faction].color);

        }


        #region UpdateFireAndSmoke
        public void UpdateFireAndSmoke(GameTime gameTime, Vessel boat)
        {
            // define the trail each boat leaves here.
            float particlesPerSecond = 20.0f;


            // Twenty emissions per second give one every 0.05 s.
            float timePerFrame = 1.0f / particlesPerSecond;


            float seconds = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // A zero-length frame leaves the carried time unchanged.
            if (seconds > 0)
            {
                // emit fire as a steady stream, carrying the time left over
                // between updates.
                float s = boat.timeLeftOver + seconds;
                while (s > timePerFrame)
                {
                    s -= timePerFrame;

                    // Off-screen boats still use up the time but emit nothing.
                    if (boat.isOnWater)
                    {
                        for (int j = 0; j < boat.type.fireLocations.Count; j++)
                        {
                            // Each fire location gives an offset along the heading (X), a height
                            // (Y) and a puff count (Z). The world position uses the same X and Y
                            // swap as DrawModel.
                            Vector3 position = new Vector3(boat.position.Y + (float)Math.Sin(boat.direction) * boat.type.fireLocations[j].X, boat.waterdY + boat.type.waterY + boat.type.fireLocations[j].Y, boat.position.X + (float)Math.Cos(boat.direction) * boat.type.fireLocations[j].X);
                            // Puff i is placed at radius i in a random direction, so the first
                            // sits on the location itself. Fire is added as well below a quarter
                            // of the initial health.
                            for (int i = 0; i < boat.type.fireLocations[j].Z; i++)
                            {
                                float angle = ((float)r.NextDouble()) * MathHelper.TwoPi;
                                Vector3 temp2 = new Vector3((float)Math.Sin(angle) * i, 0, (float)Math.Cos(angle) * i);
                                smoke.AddSmoke(position + temp2);
                                if (boat.health < boat.type.initialHealth * 0.5f * 0.5f)
                                    smoke.AddFire(position + temp2);
                            }
                        }
                    }
                }
                boat.timeLeftOver = s;
            }
        } 
        #endregion


    }
}
