#region File Description
//-----------------------------------------------------------------------------
// GameStateManager.cs
//
// A GameStateManager is used to set variables and to call the relevent updates
// and draw functions.
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace adrift
{
    //Interface for rendering objects with the water render methods
    public class GameStateManager : Microsoft.Xna.Framework.DrawableGameComponent, IRenderObjectsInterface, IGameStateInterface
    {

        #region Fields
        bool editorMode = false;
        List<User> localUsers;
        Mission mission;
        StaticFlatObject menuFloor;
        OceanFLoor oceanFloor;
        FlatSky flatSky;
        WaterControl aWater;
        VesselControl vessels;
        IslandControl islands;
        WakeControl wakes;
        SmokeControl smoke;
        ProgressBar progressBar;
        Display2D draw2d;
        DisplayMap userMap;   
        DisplayFPS displayFPS;
        WallControl walls;
        ArrowControl arrows;
        BulletControl bullets;
        CrateControl crates;
        SpecialWeaponControl specialWeapons;
        ObjectStore objectStore;
        ICameraInterface camera;
        SoundControl sounds;
        CameraControl aCamera;
        SphereRenderer sphereRenderer;
        DelayedExplosionControl delayedExplosions;
        IUserInterface users;
        IMenuInterface menu;

        public bool isUpdating = false;  //stops updates when paused or in some menus
        public bool isDrawing = false;   //stops main draw when in menus

        Matrix idt;

        float gcMem = 0;
        KeyboardState preks;

        Random r = new Random();

        GraphicsDeviceManager gdm;

        bool showWater = true;
        #endregion

        #region Initialization
        /// <summary>
        /// Constructs a new GameStateManager component
        /// </summary>
        public GameStateManager(Game game, GraphicsDeviceManager GDM)
            : base(game)
        {
            // Add this to the services repository so other components can
            // find it.
            game.Components.Add(this);
            // Registered as IRenderObjectsInterface so the water code can call back into this
            // class to draw reflections, refractions and wakes. It is also registered as
            // IGameStateInterface.
            game.Services.AddService(typeof(IRenderObjectsInterface), this);
            game.Services.AddService(typeof(IGameStateInterface), this);
            gdm = GDM;
            // Both flags start false, so nothing updates or draws in mission mode until a mission
            // is loaded and the flags are turned on.
            isDrawing = false;
            isUpdating = false;
        }

        /// <summary>
        /// Initializes the component (loads settings, etc)
        /// </summary>
        public override void Initialize()
        {
            smoke = new SmokeControl(Game);

            objectStore = new ObjectStore(Game);

            aCamera = new CameraControl(Game,gdm);
            // CameraControl registers ICameraInterface itself. This lookup therefore only works
            // after aCamera has been constructed on the line above.
            camera = (ICameraInterface)Game.Services.GetService(typeof(ICameraInterface));
            wakes = new WakeControl(Game);
            walls = new WallControl(Game);
            islands = new IslandControl(Game);
            progressBar = new ProgressBar(Game);
            userMap = new DisplayMap(Game);
            draw2d = new Display2D(Game);
            arrows = new ArrowControl(Game);
            bullets = new BulletControl(Game);
            crates = new CrateControl(Game);
            // In editor mode ObjectEditor takes the place of VesselControl, and every vessel call
            // below goes to it.
            if (editorMode) vessels = new ObjectEditor(Game,this); else vessels = new VesselControl(Game,this);
            aWater = new WaterControl(Game);
            menuFloor = new StaticFlatObject(Game, "water\\textures\\of_02", 1000 * 1,
                new Vector3(500, -50, 500),true);

            oceanFloor = new OceanFLoor(Game);
            flatSky = new FlatSky(Game);
            specialWeapons = new SpecialWeaponControl(Game);

            //make it so that arrow lines and metres are always drawn on top
            bullets.DrawOrder = arrows.DrawOrder + 100;
            // Draw order only ranks these components against each other. Bullets and the progress
            // bar draw after arrows, and the map and 2D display draw after both.
            progressBar.DrawOrder = arrows.DrawOrder + 100;
            userMap.DrawOrder = arrows.DrawOrder + 200;
            draw2d.DrawOrder = arrows.DrawOrder + 200;            

            sounds = new SoundControl(Game);

            delayedExplosions = new DelayedExplosionControl(Game);
            // Menu and user services come from components created outside this class. They must
            // already be registered before Initialize runs, or the casts yield null and GetUsers
            // throws.
            menu = (IMenuInterface)Game.Services.GetService(typeof(IMenuInterface));
            users = (IUserInterface)Game.Services.GetService(typeof(IUserInterface));
            localUsers = users.GetUsers();
            
            base.Initialize();
        }


        protected override void LoadContent()
        {
            idt = Matrix.Identity;
            SetRenderStates();
            aCamera.ConfigMenuCamera();
            
            base.LoadContent();
        }

        public void SetRenderStates()
        {
            GraphicsDevice.BlendState = BlendState.NonPremultiplied;
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
        }

        #endregion

        #region Updating

        /// <summary>
        /// Updates the component
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (!isUpdating) return;
            // Only the first local user can pause. Losing window focus also pauses.
            if (localUsers[0].PressedBack() || localUsers[0].PressedStart() || !Game.IsActive)
            {
                // Updates are stopped before the pause menu opens, so the world stays frozen while
                // the menu is shown.
                ChangeIsUpdating(false);
                menu.ShowPause(mission);
            }
        }

        public void Disconnected(int UserIndex)
        {
            ChangeIsUpdating(false);
            // The pause menu is opened first, and the disconnect notice for that user index is
            // then raised on top of it.
            menu.ShowPause(mission);
            menu.Disconnected(UserIndex);
        }

        public void MissionEnd(Mission mission)
        {
            // Sets the in-menu flag and stops updates before the end-of-mission menu is shown, the
            // same way the pause path does.
            users.ChangeIsInMenu(true);
            ChangeIsUpdating(false);
            sounds.PlayMusic(MusicTypes.menu);
            menu.MissionEnd(mission);
        }

        public void UnloadMission()
        {
            vessels.ClearLists();
            bullets.ClearLists();
            islands.ClearLists();
        }

        public void ChangeIsUpdating(bool IsUpdating)
        {
            // Every subsystem that has a paused state is switched here. A new control with its own
            // ChangeIsUpdating must be added to this list, or it keeps running during pauses.
            isUpdating = IsUpdating;
            vessels.ChangeIsUpdating(isUpdating);
            arrows.ChangeIsUpdating(isUpdating);
            bullets.ChangeIsUpdating(isUpdating);
            sounds.ChangeIsUpdating(isUpdating);
            crates.ChangeIsUpdating(isUpdating);
            specialWeapons.ChangeIsUpdating(isUpdating);
            userMap.ChangeIsUpdating(isUpdating);
            draw2d.ChangeIsUpdating(isUpdating);
            islands.ChangeIsUpdating(isUpdating);
            progressBar.ChangeIsUpdating(isUpdating);
            delayedExplosions.ChangeIsUpdating(isUpdating);
        }

        public void ChangeIsDrawing(bool IsDrawing)
        {
            isDrawing = IsDrawing;
            // Menu water is enabled exactly when mission drawing is off, so one of the two water
            // paths is always active.
            aWater.ChangeMenuWater(!isDrawing);
        }

        public void LoadMission(MissionProgress playersProgress, GameTime gt)
        {
            // Lists from the previous mission are cleared first, so vessels, bullets and islands
            // never carry over.
            UnloadMission();

            users.ChangeIsInMenu(false);

            if (editorMode)
            {
                mission = objectStore.CreateMission(30);
                localUsers[0].mapZoom = HudZoomLevel.noHud;
                aCamera.ChangePosition(0); //paint camera on editor
            }
            else
            {
// Trial mode always loads the same fixed mission and ignores the player's current progress.
if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode) mission = objectStore.GetMission(6380);
else
                mission = objectStore.GetMission(playersProgress.currentMission);
            }
            // Multipliers and winningSide are reset on every load, because the mission object
            // comes from the shared store. A winningSide of -1 means no side has won.
            mission.ResetUserMultipliers(playersProgress.multipliers);
            mission.winningSide = -1;

            Map m = objectStore.GetMap(mission.mapType);
            int NoActiveUsers = users.GetNoActiveLocalUsers();

            oceanFloor.ChangeCurrentTexture(m.environment, mission.dayOrNight);
            flatSky.ChangeCurrentTexture(m.environment);
            walls.LoadMap(m);
            islands.LoadMap(m);

            sounds.PlayMusic(MusicTypes.game);
            sounds.ResetInterjectTimers(gt);
            // Crates and vessels are told the number of active local users so they can set up
            // per-player content.
            crates.LoadMap(m, mission, NoActiveUsers);
            specialWeapons.LoadMap(m, mission);

            aCamera.LoadMission(mission);
            draw2d.LoadMission(mission.dayOrNight);
            vessels.LoadMission(mission, NoActiveUsers, gt);

            aWater.ChangeEnvironment(mission.dayOrNight);



            bullets.LoadMission(mission);

            delayedExplosions.LoadMission();

            // Collects the garbage left by the unloaded mission during loading, rather than in the
            // middle of gameplay.
            GC.Collect();
        }


        #endregion

        #region Drawing
        /// <summary>
        /// Draws the component
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (!isDrawing) //in menu mode (menus, pause, end of mission)
            {
                    // Menu mode renders a single full-screen view through camera index 4, which is
                    // reserved for the menu.
                    GraphicsDevice.Viewport = aCamera.GetViewport(-1); //force to full screen viewport
                    GraphicsDevice.Clear(Color.CornflowerBlue); //reserve color for max draw distance

                    //refraction and reflection water maps and interfaces to draw objects on
                    aCamera.currentCamIndex = 4; //force to menu camera

                    aWater.UpdateMenuWaterMaps(gameTime);

                    // Clears again because building the water maps drew into the back buffer.
                    GraphicsDevice.Clear(Color.CornflowerBlue);

                    //then put water meshes with textures applied, drawaing the reflection and refraction
                    aWater.WaterMenuDraw(4,gameTime);
            }
            else //in mission mode
            {
                GraphicsDevice.Viewport = aCamera.GetViewport(-1); //force to full screen viewport
                GraphicsDevice.Clear(Color.CornflowerBlue); //reserve color for max draw distance

                //refraction and reflection water maps and interfaces to draw objects on
                for (int i = 0; i < 4; i++)
                {
                    if (aCamera.isActive(i))
                    {
                        aCamera.currentCamIndex = i;
                        aWater.UpdateWaterMaps(i, gameTime); //Create a reflection and refraction map for each individual camera                                                             //This is so that each camera can get a correct water colour/texture based on position
                    }
                }


                // Clears away whatever building the maps left behind before the viewports are
                // drawn.
                GraphicsDevice.Clear(Color.Black); //reserve color for max draw distance

                //then put water meshes with textures applied, drawaing the reflection and refraction
                for (int i = 0; i < 4; i++)
                {
                    if (aCamera.isActive(i))
                    {
                        // currentCamIndex must be set before drawing, because the water callbacks
                        // and DrawWakesOnWater read it to choose the camera.
                        aCamera.currentCamIndex = i;
                        GraphicsDevice.Viewport = aCamera.GetViewport(i);
                        //set current camera index for interface objects
                        if (showWater) aWater.WaterDraw(i,gameTime);

                        //then draw standard objects

                        walls.DrawWall(i, idt);

                        crates.DrawCrates(i, idt);
                        specialWeapons.Draw3D(i, idt);

                        islands.DrawIslands(i, idt);
                        vessels.DrawVessels(i, idt);

                        //arrows show ahead of the vessel, but behind physical things
                        arrows.DrawArrows(i, idt);

                        //bullets are fired in direction the vessel was a few moments ago, so that they
                        //are in the right space later
                        bullets.DrawBullets(i, idt, gameTime);

                        //draw relevant particle effects
                        smoke.DrawSmokeParticles(gameTime,idt);

                        progressBar.DrawPS(i, gameTime, idt);
                    }
                }

                // The 2D overlays use the full-screen viewport, and each user's overlay positions
                // itself by index.
                GraphicsDevice.Viewport = aCamera.GetViewport(-1); //force to full screen viewport

                for (int i = 0; i < 4; i++)
                {
                    if (aCamera.isActive(i))
                        draw2d.DrawUser2DAssets(i);
                }

                //then draw the 2D GUI information
                draw2d.DrawGlobal2DAssets();
            }

            base.Draw(gameTime);
        }


        public void DrawWakesOnWater(GameTime gameTime, Vector3 waterCenter)
        {
            // Called from inside the water draw, so it uses whichever camera Draw last set.
            wakes.DrawWakes(aCamera.currentCamIndex, gameTime, waterCenter);
        }

        #endregion

        #region Draw Other Methods

        public void DrawObjectsReflection(Matrix reflMatrix, GameTime gameTime)
        {
            int camIndex = aCamera.currentCamIndex;

            // The sky is added to reflections only when dayOrNight is false.
            if (!aWater.env.dayOrNight)flatSky.myDraw(reflMatrix);

            vessels.DrawVesselsReflection(camIndex, reflMatrix);

            specialWeapons.DrawReflection(camIndex, reflMatrix);
        }

        public void DrawObjectsRefractionWithClipPlanes(GameTime gameTime)
        {
            int camIndex = aCamera.currentCamIndex;

            vessels.DrawVesselsRefractionWithClip(camIndex);

            // Refraction draws items that are clipped at the water surface plus the ocean floor.
            // Islands and unclipped vessel parts are drawn separately below.
            oceanFloor.myDraw(idt);

            crates.DrawCrates(camIndex, idt);

            specialWeapons.DrawRefraction(camIndex, idt);
        }

        public void DrawObjectsRefractionWithNoClipPlanes(GameTime gameTime)
        {
            int camIndex = aCamera.currentCamIndex;

            islands.DrawIslands(camIndex, Matrix.Identity);

            vessels.DrawVesselsRefractionWithNoClip(camIndex);
        }

        public void DrawMenuReflection(GameTime gameTime)
        {
            menu.DrawOnWater(gameTime);
        }
        public void DrawMenuRefraction(GameTime gameTime)
        {
            menuFloor.myDraw(idt);
        }

        #endregion


    }
}
