/*
 * Draws the game's 2D overlays (per-user HUDs, the shared help screens, pictures and digit
 * strings) by setting shader parameters and drawing one unit quad through two cloned effects. It
 * also registers itself as the IDraw2DInterface service and forwards many calls to the per-user
 * HUD objects and the win bar. The constructor builds the clock and win bar. Initialize then
 * builds the quad, the digit buffer and four HUDs that share the clock. LoadContent, which runs
 * from base.Initialize, fetches the other services, caches the effect parameters and loads the
 * textures. Effect parameters keep their values between calls, so a draw method uses whatever an
 * earlier call left in any parameter it does not set.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace adrift
{
    /// <summary>
    /// This is a game component that implements IDraw2DInterface.
    /// </summary>
    public class Display2D : Microsoft.Xna.Framework.DrawableGameComponent, IDraw2DInterface
    {
        #region Constants
        /// <summary>
        /// Upper clamp for the number converters. Nine nines fit the eleven-slot digit buffer with
        /// room for two commas.
        /// </summary>
        private const int maxDrawableInt = 999999999;
        /// <summary>
        /// Fixed alpha that DrawVolumeCircle sends to the picture shader.
        /// </summary>
        private const float volumeAlpha = 0.3f;
        #endregion
        #region interface variables
        private ICameraInterface camera;
        /// <summary>
        /// Source of the localUsers list. Like the other three services, it is null until
        /// LoadContent runs.
        /// </summary>
        private IUserInterface users;
        private IMenuInterface menu;
        /// <summary>
        /// Receives each HUD's map rectangle and the particle size from UpdateUsersMap.
        /// </summary>
        private IDisplayMapInterface map;
        #endregion
        #region global variables
        /// <summary>
        /// Gates Update. It is false from the constructor until ChangeIsUpdating(true), so the
        /// clock, win bar and HUDs stay frozen until then.
        /// </summary>
        private bool isUpdating;
        /// <summary>
        /// Indexed in parallel with huds by user slot. Update and DrawUser2DAssets read indices 0
        /// to 3, so the list must hold at least four users.
        /// </summary>
        private List<User> localUsers;
        private DisplayUserHud[] huds;
        /// <summary>
        /// One clock instance is handed to all four HUDs in Initialize, so setting or hiding it
        /// here affects every HUD.
        /// </summary>
        private ClockDisplay mainClock;
        private WinBar winBar;
        /// <summary>
        /// Three help textures indexed by displayHelpState. A state of -1 draws none of them.
        /// </summary>
        private Texture2D[] displayHelp;
        private Vector2 displayHelpSize;
        private Vector2 displayHelpPosition;
        private int displayHelpState; 
        #endregion
        #region number variables
        private Texture2D numberTexture;
        private int[] digitsToDisplay;
        #endregion
        #region rendering variables
        /// <summary>
        /// Cloned from the loaded effect in LoadContent, so that the parameter values set here do
        /// not change the instance held by the content manager.
        /// </summary>
        private Effect numEffect;
        private Effect picEffect;
        /// <summary>
        /// Parameter handles are looked up once in LoadContent so draw calls can set values without
        /// looking them up by name each frame.
        /// </summary>
        private EffectParameter epNumOnScreenLocation;
        private EffectParameter epNumFontSize;
        private EffectParameter epNumNumberOfDigits;
        private EffectParameter epNumDigitsToDisplay;
        private EffectParameter epNumFGColor;
        private EffectParameter epNumAlpha;
        private EffectParameter epNumTexture;
        
        /// <summary>
        /// Switched per call between screenSize and waterTextureSize, which selects the coordinate
        /// space the picture shader places the quad in.
        /// </summary>
        private EffectParameter epPicRenderSize;
        private EffectParameter epPicOnScreenLocation;
        private EffectParameter epPicSize;
        private EffectParameter epPicTexture;
        private EffectParameter epPicAlpha;
        private EffectParameter epPicColor;
        private EffectParameter epPicColorEnd;
        private EffectParameter epPicPercentage;
        #endregion
        #region rendering variables
        /// <summary>
        /// Screen space is fixed at 1280 by 720 in LoadContent and is not read from the device. The
        /// water space is fixed at 360 by 360.
        /// </summary>
        private Vector2 screenSize;
        private Vector2 waterTextureSize;
        private VertexPositionTexture[] myVertices;
        /// <summary>
        /// Start and end colors that DrawVolumeCircle sends to the shader as xColor and xColorEnd.
        /// </summary>
        private Vector4 vRed = Color.Red.ToVector4();
        private Vector4 vGreen = Color.Green.ToVector4();
        #endregion
        /// <summary>
        /// Constructs the GameComponent, adding required services for the 
        /// rendering component.
        /// </summary>
        /// <param name="game"></param>
        public Display2D(Game game): base(game)
        {
            // Register this component to be drawn
            game.Components.Add(this);

            // Register this instance as a provider for the IDraw2DInterface
            game.Services.AddService(typeof(IDraw2DInterface), this);

            // Update does nothing until ChangeIsUpdating(true) is called.
            isUpdating = false;

            // Built here, before Initialize, because Initialize passes the clock to every HUD and
            // LoadContent loads the win bar.
            mainClock = new ClockDisplay();
            winBar = new WinBar();
        }

        /// <summary>
        /// Builds the quad used for drawing and creates the huds of the users.
        /// </summary>
        public override void Initialize()
        {
            // A unit square drawn as a two-triangle strip (0-1-2, 1-2-3). The shaders scale and
            // place it from the location and size parameters. V runs opposite to Y, so texture row
            // 0 lands at the top of the quad.
            myVertices = new VertexPositionTexture[4];
            myVertices[0] = new VertexPositionTexture(new Vector3(0.0f, 0.0f, 0.0f), new Vector2(0f, 1f));
            myVertices[1] = new VertexPositionTexture(new Vector3(0.0f, 1.0f, 0.0f), new Vector2(0f, 0f));
            myVertices[2] = new VertexPositionTexture(new Vector3(1.0f, 0.0f, 0.0f), new Vector2(1f, 1f));
            myVertices[3] = new VertexPositionTexture(new Vector3(1.0f, 1.0f, 0.0f), new Vector2(1f, 0f));

            // Shared scratch buffer filled by the ConvertNumberToDisplay methods and handed to the
            // number shader: nine digits and two commas at most.
            digitsToDisplay = new int[11];

            // Four fixed slots, one per local user. Each HUD gets its index and the shared clock.
            huds = new DisplayUserHud[4];
            for (int i = 0; i < 4; i++)
                huds[i] = new DisplayUserHud(i, mainClock);

            // DrawableGameComponent.Initialize calls LoadContent, so the HUDs above must exist
            // first, because LoadContent calls Load on each of them.
            base.Initialize();
        }

        /// <summary>
        /// Called after the graphics device is created, so content can be loaded. You should
        /// still load content in your game class; this method is available as a convenience
        /// if you do not want to write game logic in your game subclass or need services in
        /// your content .
        /// </summary>
        protected override void LoadContent()
        {
            #region Initialization
            // These services must already be registered by other components. The menu service is
            // used right below to load the win bar, the HUDs and the help images.
            camera = (ICameraInterface)Game.Services.GetService(typeof(ICameraInterface));
            users = (IUserInterface)Game.Services.GetService(typeof(IUserInterface));
            menu = (IMenuInterface)Game.Services.GetService(typeof(IMenuInterface));
            map = (IDisplayMapInterface)Game.Services.GetService(typeof(IDisplayMapInterface));

            #region Effect Loading
            // Loaded, then cloned, so this component owns its own parameter state.
            Effect numTempEff = Game.Content.Load<Effect>("shaders\\numberShader");
            numEffect = numTempEff.Clone();
            Effect picTempEff = Game.Content.Load<Effect>("shaders\\pictureShader");
            picEffect = picTempEff.Clone();
            #endregion

            #region Effect Parameter Loading
            epNumOnScreenLocation = numEffect.Parameters["xOnScreenLocation"];
            epNumFontSize = numEffect.Parameters["xFontSize"];
            epNumNumberOfDigits = numEffect.Parameters["xNumDigits"];
            epNumDigitsToDisplay = numEffect.Parameters["xDigitsToDisplay"];
            epNumFGColor = numEffect.Parameters["xFGColor"];
            epNumAlpha = numEffect.Parameters["xAlpha"];


            epPicOnScreenLocation = picEffect.Parameters["xOnScreenLocation"];
            epPicSize = picEffect.Parameters["xImageSize"];
            epPicTexture = picEffect.Parameters["xTexture"];
            epPicAlpha = picEffect.Parameters["xAlpha"];
            epPicColor = picEffect.Parameters["xColor"];
            epPicRenderSize = picEffect.Parameters["xScreenSize"];
            // Set once, because the value never changes. The other picture parameters are set
            // again by each draw call.
            picEffect.Parameters["xPI"].SetValue(MathHelper.Pi);
            epPicColorEnd = picEffect.Parameters["xColorEnd"];
            epPicPercentage = picEffect.Parameters["xPercentage"];
            #endregion

            // The number effect gets this size once (next line), while the picture effect has it
            // set again on most draw calls because the water methods change it.
            screenSize = new Vector2(1280, 720);
            waterTextureSize = new Vector2(360, 360);
            numEffect.Parameters["xScreenSize"].SetValue(screenSize);
            epPicRenderSize.SetValue(screenSize);

            // Default digit sprite sheet. DrawMenuNumber and DrawMenuNumberWithComma swap in their
            // own texture and restore this one afterwards, and DrawDigitArray relies on that
            // restoring.
            numberTexture = Game.Content.Load<Texture2D>("textures\\numbers_ss");
            epNumTexture = numEffect.Parameters["xTexture"];
            epNumTexture.SetValue(numberTexture);

            // Initial techniques only. Every draw method selects its own technique before drawing.
            numEffect.CurrentTechnique = numEffect.Techniques["TechColorChange"];
            picEffect.CurrentTechnique = picEffect.Techniques["TechNoChange"];

            // Must come after the menu service is fetched, since the win bar and each HUD are
            // loaded through it.
            winBar.Load(menu, Game);
            for(int i = 0; i < 4; i++)
                huds[i].Load(menu);

            // A scale of one, so the help size and position below stay unchanged.
            Vector2 tempTextureResize = new Vector2(1.0f, 1.0f);

            displayHelp = new Texture2D[3];
            displayHelp[0] = menu.LoadImage("textures\\instruction_screens_00");
            displayHelp[1] = menu.LoadImage("textures\\instruction_screens_01");
            displayHelp[2] = menu.LoadImage("textures\\instruction_screens_02");
            // All three help screens are drawn at the first texture's size.
            displayHelpSize = new Vector2(displayHelp[0].Width, displayHelp[0].Height) * tempTextureResize;
            // Starts hidden.
            displayHelpState = -1;
            displayHelpPosition = new Vector2(259f, 188f) * tempTextureResize;

            // The list reference is kept and read each frame for playing, kills and mapZoom.
            localUsers = users.GetUsers();
            #endregion
            base.LoadContent();
        }

        /// <summary>
        /// Updates the main clock, the win bar and the huds of the playing users.
        /// </summary>
        /// <param name="gameTime">The current time since the game was started.</param>
        public override void Update(GameTime gameTime)
        {
            // While false, none of the timed displays advance, though drawing can still happen.
            if (isUpdating)
            {
                mainClock.Update(gameTime);
                winBar.Update(gameTime);
                // Only users with playing set get a HUD update. Their kill count is passed in each
                // frame.
                for (int i = 0; i < 4; i++)
                {
                    if (localUsers[i].playing)
                        huds[i].Update(gameTime, localUsers[i].kills);
                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the hud of the given user.
        /// </summary>
        /// <param name="userIndex">Which user we are currently drawing for.</param>
        public void DrawUser2DAssets(int userIndex)
        {
            // The HUD gets this component as its drawing service, plus the user's map zoom, the
            // map, the device and the shared win bar.
            huds[userIndex].Draw(this, localUsers[userIndex].mapZoom, map, GraphicsDevice, winBar);
        }

        public void DrawGlobal2DAssets()
        {
            // displayHelpState indexes displayHelp directly, so only -1 or 0 to 2 are usable
            // values. SetDisplayHelpState stores whatever it is given.
            if (displayHelpState >= 0)
                DrawImage(displayHelp[displayHelpState], displayHelpPosition, displayHelpSize);
        }

        /// <summary>
        /// Draws massive image with no color change
        /// </summary>
        /// <param name="Image"></param>
        /// <param name="OnScreenLocation"></param>
        /// <param name="PictureSize"></param>
        public void DrawImage(Texture2D Image, Vector2 OnScreenLocation, Vector2 PictureSize)
        {
            // Every picture draw sets the coordinate space first, because the water overloads
            // leave the shared parameter at 360 by 360.
            epPicRenderSize.SetValue(screenSize);
            epPicTexture.SetValue(Image);
            epPicOnScreenLocation.SetValue(OnScreenLocation);
            epPicSize.SetValue(PictureSize);
            picEffect.CurrentTechnique = picEffect.Techniques["TechNoChange"];
            GraphicsDevice device = GraphicsDevice;

            // Each pass is applied, then the four-vertex strip is drawn as two triangles covering
            // the unit quad, which the shader scales to the location and size.
            for (int pass = 0; pass < picEffect.CurrentTechnique.Passes.Count; pass++)
            {
                picEffect.CurrentTechnique.Passes[pass].Apply();
                device.DrawUserPrimitives(PrimitiveType.TriangleStrip, myVertices, 0, 2);
            }
        }

        /// <summary>
        /// Draws image underwater in vidsinks using watertexturesize
        /// </summary>
        /// <param name="Image"></param>
        /// <param name="OnScreenLocation"></param>
        /// <param name="PictureSize"></param>
        public void DrawOnWaterImage(Texture2D Image, Vector2 OnScreenLocation, Vector2 PictureSize)
        {
            // Uses the 360 by 360 water space, so location and size are read relative to that
            // texture rather than the screen.
            epPicRenderSize.SetValue(waterTextureSize);
            epPicTexture.SetValue(Image);
            epPicOnScreenLocation.SetValue(OnScreenLocation);
            epPicSize.SetValue(PictureSize);
            picEffect.CurrentTechnique = picEffect.Techniques["TechNoChange"];
            GraphicsDevice device = GraphicsDevice;

            for (int pass = 0; pass < picEffect.CurrentTechnique.Passes.Count; pass++)
            {
                picEffect.CurrentTechnique.Passes[pass].Apply();
                device.DrawUserPrimitives(PrimitiveType.TriangleStrip, myVertices, 0, 2);
            }
        }

        /// <summary>
        /// Draws image underwater in vidsinks using watertexturesize, but alpha
        /// </summary>
        /// <param name="Image"></param>
        /// <param name="OnScreenLocation"></param>
        /// <param name="PictureSize"></param>
        /// <param name="Alpha"></param>
        public void DrawOnWaterImage(Texture2D Image, Vector2 OnScreenLocation, Vector2 PictureSize, float Alpha)
        {
            epPicRenderSize.SetValue(waterTextureSize);
            epPicTexture.SetValue(Image);
            epPicOnScreenLocation.SetValue(OnScreenLocation);
            epPicSize.SetValue(PictureSize);
            // The alpha is only read by TechAlphaChange. The no-alpha overloads leave the old
            // value in place, but their technique does not use it.
            epPicAlpha.SetValue(Alpha);
            picEffect.CurrentTechnique = picEffect.Techniques["TechAlphaChange"];
            GraphicsDevice device = GraphicsDevice;

            for (int pass = 0; pass < picEffect.CurrentTechnique.Passes.Count; pass++)
            {
                picEffect.CurrentTechnique.Passes[pass].Apply();
                device.DrawUserPrimitives(PrimitiveType.TriangleStrip, myVertices, 0, 2);
            }
        }

        /// <summary>
        /// Draws a massive image with alpha change with effect
        /// </summary>
        /// <param name="Image"></param>
        /// <param name="OnScreenLocation"></param>
        /// <param name="PictureSize"></param>
        /// <param name="Alpha"></param>
        public void DrawImage(Texture2D Image, Vector2 OnScreenLocation, Vector2 PictureSize, float Alpha)
        {
            // Same as the plain screen draw, but with TechAlphaChange and a caller-supplied alpha.
            epPicRenderSize.SetValue(screenSize);
            epPicTexture.SetValue(Image);
            epPicOnScreenLocation.SetValue(OnScreenLocation);
            epPicSize.SetValue(PictureSize);
            epPicAlpha.SetValue(Alpha);
            picEffect.CurrentTechnique = picEffect.Techniques["TechAlphaChange"];
            GraphicsDevice device = GraphicsDevice;

            for (int pass = 0; pass < picEffect.CurrentTechnique.Passes.Count; pass++)
            {
                picEffect.CurrentTechnique.Passes[pass].Apply();
                device.DrawUserPrimitives(PrimitiveType.TriangleStrip, myVertices, 0, 2);
            }
        }

        /// <summary>
        /// draws a whole picture with a color change effect
        /// </summary>
        /// <param name="Image"></param>
        /// <param name="OnScreenLocation"></param>
        /// <param name="PictureSize"></param>
        /// <param name="ColorMix"></param>
        public void DrawImage(Texture2D Image, Vector2 OnScreenLocation, Vector2 PictureSize, Vector4 ColorMix)
        {
            epPicRenderSize.SetValue(screenSize);
            epPicTexture.SetValue(Image);
            epPicOnScreenLocation.SetValue(OnScreenLocation);
            epPicSize.SetValue(PictureSize);
            // ColorMix feeds xColor for TechColorChange. DrawVolumeCircle also writes xColor, so
            // each color draw must set it again.
            epPicColor.SetValue(ColorMix);
            picEffect.CurrentTechnique = picEffect.Techniques["TechColorChange"];
            GraphicsDevice device = GraphicsDevice;

            for (int pass = 0; pass < picEffect.CurrentTechnique.Passes.Count; pass++)
            {
                picEffect.CurrentTechnique.Passes[pass].Apply();
                device.DrawUserPrimitives(PrimitiveType.TriangleStrip, myVertices, 0, 2);
            }
        }

        /// <summary>
        /// Fills a picture w/ a red to green color in a circle shape by the given percentage
        /// </summary>
        /// <param name="Image"></param>
        /// <param name="OnScreenLocation"></param>
        /// <param name="PictureSize"></param>
        /// <param name="xPercentage"></param>
        public void DrawVolumeCircle(Texture2D Image, Vector2 OnScreenLocation, Vector2 PictureSize, 
            float xPercentage)
        {
            // The percentage, the fixed alpha and the red-to-green pair are all sent on every
            // call, so the volume technique never depends on earlier draws.
            epPicRenderSize.SetValue(screenSize);
            epPicTexture.SetValue(Image);
            epPicOnScreenLocation.SetValue(OnScreenLocation);
            epPicSize.SetValue(PictureSize);
            epPicAlpha.SetValue(volumeAlpha);
            epPicPercentage.SetValue(xPercentage);
            epPicColor.SetValue(vRed);
            epPicColorEnd.SetValue(vGreen);

            picEffect.CurrentTechnique = picEffect.Techniques["TechVolumeCircle"];
            GraphicsDevice device = GraphicsDevice;

            for (int pass = 0; pass < picEffect.CurrentTechnique.Passes.Count; pass++)
            {
                picEffect.CurrentTechnique.Passes[pass].Apply();
                device.DrawUserPrimitives(PrimitiveType.TriangleStrip, myVertices, 0, 2);
            }
        }

        /// <summary>
        /// Sets device to screen
        /// </summary>
        /// <param name="device"></param>
        public void SetBackRenderStates(GraphicsDevice device)
        {
        }

        /// <summary>
        /// Sets device to region of screen
        /// </summary>
        /// <param name="device"></param>
        public void SetRenderStates(GraphicsDevice device)
        {
        }

        /// <summary>
        /// Loads a mission for the display asset, general configuration of map
        /// </summary>
        public void LoadMission(bool DayOrNight)
        {
            // Every HUD is reset with the day or night flag, whether or not its user is playing.
            for(int i = 0; i < 4; i++)
                huds[i].Reset(DayOrNight);
        }

        /// <summary>
        /// Updates the flag that displays the 2d should be drawn
        /// </summary>
        /// <param name="IsUpdating"></param>
        public void ChangeIsUpdating(bool IsUpdating)
        {
            // Controls only Update. Draw calls made by callers are not gated by it.
            isUpdating = IsUpdating;
        }

        /// <summary>
        /// Stops the main clock waiting period
        /// </summary>
        public void HideMainClock()
        {
            // Only clears the clock's show flag. The clock keeps updating while isUpdating is
            // true.
            mainClock.show = false;
        }

        public void HideWinBar()
        {
            winBar.show = false;
        }

        /// <summary>
        /// Forwards to the one user's HUD, with the mission type and the current game time.
        /// </summary>
        public void SetArrowHelp(int UserIndex, WinCondition missionType, GameTime gt)
        {
            huds[UserIndex].SetArrowHelp(missionType, gt);
        }

        /// <summary>
        /// Sets the main clock to the amount of time needed for the blinking to work. Sets this
        /// as its timer
        /// </summary>
        /// <param name="BlinkTime"></param>
        /// <param name="ShowTillTimeStamp"></param>
        public void SetMainClock(float BlinkTime, float ShowTillTimeStamp)
        {
            // The clock is shared, so this affects what every HUD shows.
            mainClock.SetClock(BlinkTime, ShowTillTimeStamp);
        }

        public void SetWinBarHealth(List<Side> sides)
        {
            winBar.SetWinBarHealth(sides);
        }

        /// <summary>
        /// The win bar variants that take GrayAmount pass it through unchanged, alongside the sides
        /// list.
        /// </summary>
        public void SetWinBarMoney(List<Side> sides, int GrayAmount)
        {
            winBar.SetWinBarMoney(sides, GrayAmount);
        }

        public void SetWinBarFlag(List<Side> sides, int GrayAmount)
        {
            winBar.SetWinBarFlag(sides, GrayAmount);
        }

        public void SetWinBarKOTH(List<Side> sides, int GrayAmount)
        {
            winBar.SetWinBarKOTH(sides, GrayAmount);
        }

        public void SetWinBarKills(List<Side> sides, int GrayAmount)
        {
            winBar.SetWinBarKills(sides, GrayAmount);
        }

        public void ShowWaveCounter(int CurrentWave, GameTime gt)
        {
            // Every HUD gets the same wave note, stamped with total game time in milliseconds.
            for(int i = 0; i < 4; i++)
                huds[i].AddNoteWave(CurrentWave, (float)gt.TotalGameTime.TotalMilliseconds);
        }

        public void SetDpad(int userIndex, DpadState State, GameTime gt)
        {
            huds[userIndex].SetState(State, gt);
        }

        public void AddNoteSW(int userIndex, int type, int amount, float time)
        {
            huds[userIndex].AddNoteSW(type, amount, time);
        }

        public void AddNoteInterject(int userIndex, int speaker, float time)
        {
            huds[userIndex].AddNoteInterject(speaker, time);
        }

        /// <summary>
        /// Broadcast overload: the same interjection goes to all four HUDs, unlike the indexed
        /// overload above.
        /// </summary>
        public void AddNoteInterject(int speaker, float time)
        {
            for (int i = 0; i < 4; i++)
                huds[i].AddNoteInterject(speaker, time);
        }

        public void AddNoteFlag(int userIndex, float time)
        {
            huds[userIndex].AddNoteFlag(time);
        }

        public void AddNoteMoney(int userIndex, int amount, float time)
        {
            huds[userIndex].AddNoteMoney(amount, time);
        }

        public void AddNoteHealth(int userIndex, int amount, float time)
        {
            huds[userIndex].AddNoteHealth(amount, time);
        }

        public void SetSpecialOrb(int userIndex, int Orb, float StartTime)
        {
            huds[userIndex].SetSpecialOrb(Orb, StartTime);
        }

        public void SetAllOrbs(int userIndex, bool[] active, float[] startTime)
        {
            huds[userIndex].SetAllOrbs(active, startTime);
        }

        public void TurnOffAllExtras(int userIndex)
        {
            huds[userIndex].TurnOffAllExtras();
        }

        public void ChangeSpecialWeapon(int userIndex, int newSelection, int amount, float StartTime, float ReloadTime, bool swAttached)
        {
            huds[userIndex].ChangeSpecialWeapon(newSelection, amount, StartTime, ReloadTime, swAttached);
        }

        public void ExtendReloadTime(int userIndex, float time)
        {
            huds[userIndex].ExtendReloadTime(time);
        }

        /// <summary>
        /// Sets the position and size of the users hud and maps to ensure that the hud is correct
        /// </summary>
        /// <param name="uc"></param>
        public void UpdateUsersMap(List<Camera> uc)
        {
            // The list must hold at least four cameras. Only active ones reposition their HUD and
            // map.
            int activeUsers = 0;
            for (int i = 0; i < 4; i++)
            {
                if (uc[i].active)
                {
                    // The HUD computes its layout from the camera type first, so the map rectangle
                    // passed next is the new one.
                    huds[i].SetPositionSize(uc[i].type);
                    map.UpdateMapOnScreenPositionAndSize(i, huds[i].hudMapPosition, huds[i].hudMapSize);
                    activeUsers++;
                }
            }
            // One active view gives particle size 4. Two or more views, which are smaller split
            // views, give 2.5.
            if (activeUsers > 1)
                map.UpdateParticleSize(2.5f);
            else
                map.UpdateParticleSize(4f);
        }

        public void UpdateUsersHud(int UserIndex, float Health)
        {
            // Stored directly on the HUD, with no clamping here.
            huds[UserIndex].healthCurrent = Health;
        }

        public void SetDisplayHelpState(int newState)
        {
            displayHelpState = newState;
        }

        public void RemoveDisplayHelp()
        {
            displayHelpState = -1;
        }

        /// <summary>
        /// Takes the number to display and converts it into a series of digits, stores this in the digits
        /// to display array and returns the number of digits converted
        /// </summary>
        /// <param name="NumberToDisplay"></param>
        /// <returns></returns>
        public int ConvertNumberToDisplay(int NumberToDisplay)
        {
            // Caps the value at 999999999. Zero and negatives fall to the branch below and show a
            // single 0.
            if (NumberToDisplay > maxDrawableInt)
                NumberToDisplay = maxDrawableInt;
            int Digits = 1;
            if (NumberToDisplay < 1)
            {
                digitsToDisplay[0] = 0;
                Digits = 1;
            }
            else
            {
                // The digit count is ceil(log10(n + 0.1)). The 0.1 keeps exact powers of ten
                // right: 1000 gives ceil(3.00004) = 4, where ceil(3) would give 3. For 4071,
                // ceil(3.61) = 4, so the loop writes 4, 0, 7, 1 into slots 0 to 3.
                Digits = (int)(Math.Ceiling(Math.Log10(NumberToDisplay + .1)));
                for (int i = Digits - 1; i >= 0; i--)
                {
                    // Fills from the last slot backwards, taking the lowest digit each time, so
                    // slot 0 ends with the most significant digit.
                    digitsToDisplay[i] = NumberToDisplay % 10;
                    NumberToDisplay /= 10;
                }
            }
            return Digits;
        }

        /// <summary>
        /// Same as ConvertNumberToDisplay, but inserts comma slots marked 11 every three digits
        /// from the right, so the returned count includes the commas.
        /// </summary>
        public int ConvertNumberToDisplayWithComma(int NumberToDisplay)
        {
            if (NumberToDisplay > maxDrawableInt)
                NumberToDisplay = maxDrawableInt;
            int Digits = 1;

            if (NumberToDisplay < 1)
            {
                digitsToDisplay[0] = 0;
                Digits = 1;
            }
            else
            {
                Digits = (int)(Math.Ceiling(Math.Log10(NumberToDisplay + .1)));

                // Seven to nine digits need two commas, and four to six need one. For example,
                // 1234567 has seven digits and becomes nine slots.
                if (Digits > 6)
                    Digits += 2; // for two commas
                else if (Digits > 3)
                    Digits++; // for one comma

                // Walking from the right, the fourth and eighth slots from the end are commas. For
                // 1234567 these are slots 5 and 1, giving 1 , 2 3 4 , 5 6 7. Digits are consumed
                // only on non-comma slots.
                for (int i = Digits - 1; i >= 0; i--)
                    if (Digits - i == 4 || Digits - i == 8)
                        digitsToDisplay[i] = 11;
                    else
                    {
                        digitsToDisplay[i] = NumberToDisplay % 10;
                        NumberToDisplay /= 10;
                    }
            }
            return Digits;
        }

        /// <summary>
        /// The health value travels through the alpha parameter, which TechHealthRound reads as its
        /// fill amount.
        /// </summary>
        public void DrawHealth(Texture2D Image, Vector2 OnScreenLocation, Vector2 PictureSize, float Health)
        {
            epPicRenderSize.SetValue(screenSize);
            epPicTexture.SetValue(Image);
            epPicOnScreenLocation.SetValue(OnScreenLocation);
            epPicSize.SetValue(PictureSize);
            epPicAlpha.SetValue(Health);
            picEffect.CurrentTechnique = picEffect.Techniques["TechHealthRound"];
            GraphicsDevice device = GraphicsDevice;

            for (int pass = 0; pass < picEffect.CurrentTechnique.Passes.Count; pass++)
            {
                picEffect.CurrentTechnique.Passes[pass].Apply();
                device.DrawUserPrimitives(PrimitiveType.TriangleStrip, myVertices, 0, 2);
            }
        }

        /// <summary>
        /// Does not set the render size, so it uses the screen or water size left by the previous
        /// picture draw.
        /// </summary>
        public void DrawImageAlphaHorizontal(Texture2D Image, Vector2 OnScreenLocation, Vector2 PictureSize, float Alpha)
        {
            epPicTexture.SetValue(Image);
            epPicOnScreenLocation.SetValue(OnScreenLocation);
            epPicSize.SetValue(PictureSize);
            epPicAlpha.SetValue(Alpha);
            picEffect.CurrentTechnique = picEffect.Techniques["TechAlphaHorizontal"];
            GraphicsDevice device = GraphicsDevice;

            for (int pass = 0; pass < picEffect.CurrentTechnique.Passes.Count; pass++)
            {
                picEffect.CurrentTechnique.Passes[pass].Apply();
                device.DrawUserPrimitives(PrimitiveType.TriangleStrip, myVertices, 0, 2);
            }
        }

        /// <summary>
        /// Draws a caller-built digit array with the current number texture. Alpha comes from the
        /// color's W component.
        /// </summary>
        public void DrawDigitArray(int[] DigitsToDisplay, int DigitCount, Vector2 Location, Vector2 FontSize, Vector4 nColor)
        {
            epNumFontSize.SetValue(FontSize);
            epNumOnScreenLocation.SetValue(Location);
            epNumNumberOfDigits.SetValue(DigitCount);
            epNumDigitsToDisplay.SetValue(DigitsToDisplay);
            epNumFGColor.SetValue(nColor);
            epNumAlpha.SetValue(nColor.W);
            numEffect.CurrentTechnique = numEffect.Techniques["TechColorChange"];
            GraphicsDevice device = GraphicsDevice;

            for (int pass = 0; pass < numEffect.CurrentTechnique.Passes.Count; pass++)
            {
                numEffect.CurrentTechnique.Passes[pass].Apply();
                device.DrawUserPrimitives(PrimitiveType.TriangleStrip, myVertices, 0, 2);
            }
        }

        /// <summary>
        /// Like DrawDigitArray, but with a separate alpha and the TechLoadVertical technique.
        /// </summary>
        public void DrawDigitArrayAlphaVertical(int[] DigitsToDisplay, int DigitCount, Vector2 Location, Vector2 FontSize, Vector4 nColor, float Alpha)
        {
            epNumFontSize.SetValue(FontSize);
            epNumOnScreenLocation.SetValue(Location);
            epNumNumberOfDigits.SetValue(DigitCount);
            epNumDigitsToDisplay.SetValue(DigitsToDisplay);
            epNumFGColor.SetValue(nColor);
            epNumAlpha.SetValue(Alpha);
            numEffect.CurrentTechnique = numEffect.Techniques["TechLoadVertical"];
            GraphicsDevice device = GraphicsDevice;

            for (int pass = 0; pass < numEffect.CurrentTechnique.Passes.Count; pass++)
            {
                numEffect.CurrentTechnique.Passes[pass].Apply();
                device.DrawUserPrimitives(PrimitiveType.TriangleStrip, myVertices, 0, 2);
            }
        }

        /// <summary>
        /// Fills the shared digitsToDisplay buffer, then draws it with the caller's sprite sheet
        /// and TechNoChange, which ignores the foreground color.
        /// </summary>
        public void DrawMenuNumber(int NumberToDisplay, Vector2 Location, Vector2 FontSize, Texture2D TexSS, float Alpha)
        {
            epNumFontSize.SetValue(FontSize);
            epNumOnScreenLocation.SetValue(Location);
            epNumNumberOfDigits.SetValue(ConvertNumberToDisplay(NumberToDisplay));
            epNumDigitsToDisplay.SetValue(digitsToDisplay);
            epNumTexture.SetValue(TexSS);
            epNumAlpha.SetValue(Alpha);
            numEffect.CurrentTechnique = numEffect.Techniques["TechNoChange"];
            GraphicsDevice device = GraphicsDevice;

            for (int pass = 0; pass < numEffect.CurrentTechnique.Passes.Count; pass++)
            {
                numEffect.CurrentTechnique.Passes[pass].Apply();
                device.DrawUserPrimitives(PrimitiveType.TriangleStrip, myVertices, 0, 2);
            }

            // Puts the default sheet back, so later DrawDigitArray calls, which never set a
            // texture, still draw with numberTexture.
            epNumTexture.SetValue(numberTexture);
        }

        /// <summary>
        /// Comma variant: the digit count passed to the shader includes the comma slots produced by
        /// ConvertNumberToDisplayWithComma.
        /// </summary>
        public void DrawMenuNumberWithComma(int NumberToDisplay, Vector2 Location, Vector2 FontSize, Texture2D TexSS, float Alpha)
        {
            epNumFontSize.SetValue(FontSize);
            epNumOnScreenLocation.SetValue(Location);
            epNumNumberOfDigits.SetValue(ConvertNumberToDisplayWithComma(NumberToDisplay));
            epNumDigitsToDisplay.SetValue(digitsToDisplay);
            epNumTexture.SetValue(TexSS);
            epNumAlpha.SetValue(Alpha);
            numEffect.CurrentTechnique = numEffect.Techniques["TechNoChange"];
            GraphicsDevice device = GraphicsDevice;

            for (int pass = 0; pass < numEffect.CurrentTechnique.Passes.Count; pass++)
            {
                numEffect.CurrentTechnique.Passes[pass].Apply();
                device.DrawUserPrimitives(PrimitiveType.TriangleStrip, myVertices, 0, 2);
            }
            // Restores the default sprite sheet, as DrawMenuNumber does.
            epNumTexture.SetValue(numberTexture);
        }
    }
}
