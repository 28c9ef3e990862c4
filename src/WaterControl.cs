/*
 * Runs the game's water as a drawable component registered as the IWaterInterface service, drawing
 * one flat grid mesh at up to five positions: slots 0 to 3 follow the players' cameras and slot 4
 * is the menu water. LoadContent fetches the other services, builds the grid with GenTriGrid,
 * loads the environment presets and textures, and creates 360x360 bump, reflection and refraction
 * targets for slots 0 to 3. It then calls InitializeEnvironment, which picks the wave-map scroll
 * velocities and pushes the environment values into the effect and the smoke service. Each frame,
 * Update moves the player slots to their camera look-at points, scrolls the wave maps and, while
 * menu mode is on, blends the lighting toward the menu preset. Callers fill a slot's targets with
 * UpdateWaterMaps or UpdateMenuWaterMaps before WaterDraw or WaterMenuDraw binds them. GetY and
 * GetYn compute a wave height on the CPU from the same env wave values that are passed to the
 * effect.
 */
namespace adrift
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;
    using System.Xml.Serialization;
    using System.IO;

    public class WaterControl : Microsoft.Xna.Framework.DrawableGameComponent, IWaterInterface
    {
        /// <summary>
        /// Period in milliseconds of the menu bottom fade: for 20000 ms the fade rises from 0 to 1,
        /// then falls back over the next 20000.
        /// </summary>
        const double cycleTime = 40000;
        /// <summary>
        /// Texture-space scroll offsets of the two wave maps; MoveRipples keeps each component
        /// strictly between -1 and 1.
        /// </summary>
        private Vector2 waveMapOffset0 = Vector2.Zero;
        private Vector2 waveMapOffset1 = Vector2.Zero;
        /// <summary>
        /// Scroll speeds in texture units per second, re-drawn at random on each
        /// InitializeEnvironment call.
        /// </summary>
        Vector2 waveMapVelocity0;
        Vector2 waveMapVelocity1;
        ICameraInterface camera;
        IRenderObjectsInterface renderer;
        ISmokeInterface smoke;
        IUserInterface users;

        //objects and buffers
        VertexBuffer mVertexBuffer;
        IndexBuffer mIndexBuffer;
        int mNumVertices;
        int mNumTris;
        /// <summary>
        /// The larger grid dimension times halfCellSpacing; GetWaterSize returns this same value
        /// for every user.
        /// </summary>
        float waterSize;

        //constants and fields
        Effect mEffect;
        /// <summary>
        /// One translation per water slot, indices 0 to 4; only the Y of waterPosition is never
        /// changed after LoadContent.
        /// </summary>
        Matrix[] mWorld;

        /// <summary>
        /// One render target per player slot (0 to 3); the menu water reuses slot 0.
        /// </summary>
        public RenderTarget2D[] mRefractionMap;
        private RenderTarget2D[] mReflectionMap;
        public Vector3[] waterPosition;
        /// <summary>
        /// Holds only four flags, so OnWater needs a result array of at most four elements.
        /// </summary>
        bool[] waterActive;

        //wavemap
        Texture2D mWaveMap0;
        Texture2D mWaveMap1;
        RenderTarget2D[] bumpmap;

        Texture2D bottomForMenuLight;
        Texture2D bottomForMenuDark;
        /// <summary>
        /// Opacity of the dark menu bottom image, set each frame by Update while menu mode is on.
        /// </summary>
        float bottomAlpha;

        public IDraw2DInterface draw2d;

        WaterOptions mOptions;

        /// <summary>
        /// The single working environment; Reconstruct, Randomize and updateEnv all change this
        /// object in place, while days, nights and menu hold the presets it is built from.
        /// </summary>
        public EnvironmentOptions env;
        EnvironmentOptions[] days;
        EnvironmentOptions[] nights;
        EnvironmentOptions menu;
        bool menuWater;

        /// <summary>
        /// One random source shared by the wave velocities, the preset choice and env.Randomize.
        /// </summary>
        System.Random r = new System.Random();

        /// <summary>
        /// Adds itself to the component list and registers the water service at construction, so
        /// other components can look it up later. menuWater starts true, so Update blends the menu
        /// lighting until ChangeMenuWater(false) is called.
        /// </summary>
        public WaterControl(Game game)
            : base(game)
        {
            mOptions = new WaterOptions();
            this.Game.Components.Add(this);
            waterSize = Math.Max(mOptions.Width, mOptions.Height) * mOptions.halfCellSpacing;
            game.Services.AddService(typeof(IWaterInterface), this);
            menuWater = true;
        }    

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Builds a numVertRows by numVertCols grid in the XZ plane at Y = 0, centred on the
        /// origin, with two triangles per cell.
        /// </summary>
        private void GenTriGrid(int numVertRows, int numVertCols, float dx, float dz, Vector3 center, out short[] indices, out VertexPositionTexture[] vertices)
        {
            int numVertices = numVertRows * numVertCols;
            int numCellRows = numVertRows - 1;
            int numCellCols = numVertCols - 1;

            int mTris = numCellRows * numCellCols * 2;

            float width = numCellCols * dx;
            float depth = numCellRows * dz;

            // maxRow is the larger grid dimension. Texture coordinates are j / maxRow plus an
            // offset on the shorter axis. Example: with 3 columns and 5 rows, maxRow = 5 and
            // colOffset = (2 / 5) / 2 = 0.2, so the three columns get u = 0.2, 0.4 and 0.6.
            float maxRow = Math.Max(numVertCols, numVertRows);
            float colOffset = 0.0f;
            float rowOffset = 0.0f;

            if (maxRow != numVertCols)
                colOffset = ((maxRow - numVertCols) / maxRow) / 2.0f;

            if (maxRow != numVertRows)
                rowOffset = ((maxRow - numVertRows) / maxRow) / 2.0f;

            //
            // Create the vertices.
            //

            vertices = new VertexPositionTexture[numVertices];

            // X starts at minus half the width and grows with the column; Z starts at plus half
            // the depth and shrinks with the row. Example: 3 columns with dx = 2 give width 4 and
            // X = -2, 0, 2.
            float halfWidth = -width * 0.5f;
            float halfDepth = depth * 0.5f;

            int index = 0;
            for (float i = 0; i < numVertRows; ++i)
            {
                for (float j = 0; j < numVertCols; ++j)
                {
                    vertices[index].Position = new Vector3(0, 0, 0);
                    vertices[index].Position.X = j * dx + halfWidth;
                    vertices[index].Position.Z = -i * dz + halfDepth;
                    vertices[index].Position.Y = 0;

                    // Stretch texture over grid.
                    vertices[index].TextureCoordinate = new Vector2(j / maxRow + colOffset, i / maxRow + rowOffset);

                    index++; // Next vertex
                }
            }

            // The indices are 16-bit, so every vertex index must fit in a short; numVertRows *
            // numVertCols must stay at or below 32768.
            indices = new short[mTris * 3];

            index = 0;
            for (int i = 0; i < numCellRows; ++i)
            {
                for (int j = 0; j < numCellCols; ++j)
                {
                    // Vertex (i, j) is stored at i * numVertCols + j. Each cell gets the triangles
                    // (top-left, top-right, bottom-left) and (bottom-left, top-right,
                    // bottom-right). Example: with 3 columns, cell (0,0) gives 0,1,3 and 3,1,4.
                    indices[index] = (short)(i * numVertCols + j);
                    indices[index + 1] = (short)(i * numVertCols + j + 1);
                    indices[index + 2] = (short)((i + 1) * numVertCols + j);

                    indices[index + 3] = (short)((i + 1) * numVertCols + j);
                    indices[index + 4] = (short)(i * numVertCols + j + 1);
                    indices[index + 5] = (short)((i + 1) * numVertCols + j + 1);

                    // next quad
                    index += 6;
                }
            }
        }

        protected override void LoadContent()
        {
            // Each service must already be registered when LoadContent runs; the results are cast
            // and used without null checks.
            camera = (ICameraInterface)Game.Services.GetService(typeof(ICameraInterface));
            renderer = (IRenderObjectsInterface)Game.Services.GetService(typeof(IRenderObjectsInterface));
            smoke = (ISmokeInterface)Game.Services.GetService(typeof(ISmokeInterface));
            draw2d = (IDraw2DInterface)Game.Services.GetService(typeof(IDraw2DInterface));
            users = (IUserInterface)Game.Services.GetService(typeof(IUserInterface));

            // Every water stays inactive until ChangeEnvironment reads the user status, so before
            // that OnWater reports 10 for all of them.
            waterActive = new bool[4];
            for (int i = 0; i < 4; i++)
                waterActive[i] = false;

            // All five slots start at worldPosition. Slot 4 is then moved to
            // Config.MenuWaterPosition, whose Y component becomes the world Z.
            waterPosition = new Vector3[5];

            mWorld = new Matrix[5];
            for (int i = 0; i < 5; i++)
            {
                waterPosition[i] = mOptions.worldPosition;
                mWorld[i] = Matrix.CreateTranslation(waterPosition[i]);
            }
            waterPosition[4].X = Config.MenuWaterPosition.X;
            waterPosition[4].Z = Config.MenuWaterPosition.Y;
            mWorld[4] = Matrix.CreateTranslation(waterPosition[4]);


            // These counts must match what GenTriGrid produces, since WaterDraw passes them to
            // DrawIndexedPrimitives. Example: Width 4 and Height 3 give 12 vertices, 12 triangles
            // and 36 indices. Height is passed as rows and Width as columns.
            mNumVertices = mOptions.Width * mOptions.Height;
            mNumTris = (mOptions.Width - 1) * (mOptions.Height - 1) * 2;

            VertexPositionTexture[] mVertices;
            short[] mIndices;

            GenTriGrid(mOptions.Height, mOptions.Width, mOptions.CellSpacing, mOptions.CellSpacing, Vector3.Zero, out mIndices, out mVertices);

            mVertexBuffer = new VertexBuffer(Game.GraphicsDevice, VertexPositionTexture.VertexDeclaration, mOptions.Width * mOptions.Height, BufferUsage.WriteOnly);
            mVertexBuffer.SetData(mVertices);

            mIndexBuffer = new IndexBuffer(Game.GraphicsDevice, IndexElementSize.SixteenBits, mIndices.Length, BufferUsage.WriteOnly);
            mIndexBuffer.SetData(mIndices);

            // env starts from days[1], which is also the starting end of the menu blend in Update.
            days = new EnvironmentOptions[4];
            nights = new EnvironmentOptions[2];


            days[0] = ObjectStore.CreateWaterEnv(WaterType.s0);
            days[1] = ObjectStore.CreateWaterEnv(WaterType.s1);
            days[2] = ObjectStore.CreateWaterEnv(WaterType.s2);
            days[3] = ObjectStore.CreateWaterEnv(WaterType.s3);
            nights[0] = ObjectStore.CreateWaterEnv(WaterType.n0);
            nights[1] = ObjectStore.CreateWaterEnv(WaterType.n1);
            menu = ObjectStore.CreateWaterEnv(WaterType.menu);

            //used to store state of environment
            env = new EnvironmentOptions();

            env.Reconstruct(days[1]);

            // The wave maps must be loaded before InitializeEnvironment, because it binds them to
            // the effect.
            mWaveMap0 = Game.Content.Load<Texture2D>(mOptions.WaveMapAsset0);
            mWaveMap1 = Game.Content.Load<Texture2D>(mOptions.WaveMapAsset1);

            //prepare reflection and refraction maps
            PresentationParameters pp = Game.GraphicsDevice.PresentationParameters;
            SurfaceFormat format = pp.BackBufferFormat;
            int mst = pp.MultiSampleCount;

            // The targets use the back-buffer format and multisample count. With DiscardContents,
            // a target's contents are not kept once another target is set, so each map is cleared
            // and fully redrawn whenever it is rendered.
            bumpmap = new RenderTarget2D[4];
            mReflectionMap = new RenderTarget2D[4];
            mRefractionMap = new RenderTarget2D[4];
            for (int i = 0; i < 4; i++)
            {
                bumpmap[i] = new RenderTarget2D(Game.GraphicsDevice, 360, 360, false, format, pp.DepthStencilFormat, mst, RenderTargetUsage.DiscardContents);

                mRefractionMap[i] = new RenderTarget2D(Game.GraphicsDevice, 360, 360, false, format, pp.DepthStencilFormat, mst, RenderTargetUsage.DiscardContents);
                mReflectionMap[i] = new RenderTarget2D(Game.GraphicsDevice, 360, 360, false, format, pp.DepthStencilFormat, mst, RenderTargetUsage.DiscardContents);
            }
            bottomForMenuLight = Game.Content.Load<Texture2D>("screens\\bottom_light");
            bottomForMenuDark = Game.Content.Load<Texture2D>("screens\\bottom_dark");
            bottomAlpha = 0;


            //Create the water Effect 
            mEffect = Game.Content.Load<Effect>(mOptions.waterEffectAsset);

            // Must come after the effect is loaded so the parameters are applied. It also uses the
            // smoke service fetched above.
            InitializeEnvironment();

            ILoadingMessage loadingScreen = (ILoadingMessage)Game.Services.GetService(typeof(ILoadingMessage));
            loadingScreen.ReportLoadComplete(Config.LMWaterControl);

            base.LoadContent();
        }

        /// <summary>
        /// Writes to filename plus ".xml" with no folder prefix. DeserializeEnvironmentOptions
        /// reads from Content\water\xmls, so a saved file is read back only if the name includes
        /// that folder or the file is moved there.
        /// </summary>
        public void SerializeEnvironmentOptions(EnvironmentOptions set, String filename)
        {
            XmlSerializer x = new XmlSerializer(typeof(EnvironmentOptions));
            TextWriter writer = new StreamWriter(filename + ".xml");
            x.Serialize(writer, set);
            writer.Close();
        }

        public EnvironmentOptions DeserializeEnvironmentOptions(String filename)
        {
            XmlSerializer x = new XmlSerializer(typeof(EnvironmentOptions));
            TextReader reader = new StreamReader("Content\\water\\xmls\\" + filename + ".xml");
            EnvironmentOptions ret = (EnvironmentOptions)x.Deserialize(reader);
            reader.Close();
            return ret;
        }


        /// <summary>
        /// Initializes the direction in which the waves move on the two different wave maps.
        /// </summary>
        public void InitializeEnvironment()
        {

            // NextDouble lies in [0, 1), so the difference lies in [-0.5, 0.5). Dividing a nonzero
            // difference by its absolute value gives -1 or +1; for example 0.73 gives 0.23, then
            // 1.
            float waveSign = (float)r.NextDouble() - 0.5f;
            waveSign /= Math.Abs(waveSign);

            // Generate a random velocity for the first wave
            float speedX = MathHelper.Lerp(mOptions.WaveMinVelocity, mOptions.WaveMaxVelocity, (float)r.NextDouble());
            float speedY = MathHelper.Lerp(mOptions.WaveMinVelocity, mOptions.WaveMaxVelocity, (float)r.NextDouble());
            // The second map gets the opposite sign on each axis, so the two maps always scroll in
            // opposite directions. Example: with sign +1, map 0 moves (-sx, +sy) and map 1 moves
            // (+sx', -sy').
            waveMapVelocity0 = new Vector2(-1 * waveSign * speedX, waveSign * speedY);

            // Generate a random velocity for the second wave
            speedX = MathHelper.Lerp(mOptions.WaveMinVelocity, mOptions.WaveMaxVelocity, (float)r.NextDouble());
            speedY = MathHelper.Lerp(mOptions.WaveMinVelocity, mOptions.WaveMaxVelocity, (float)r.NextDouble());
            waveMapVelocity1 = new Vector2(waveSign * speedX, -1 * waveSign * speedY);

            //apply the effect parameters
            if (mEffect != null)
            {
                mEffect.Parameters["WaterSize"].SetValue(Math.Max(mOptions.Width, mOptions.Height)*2f);
                mEffect.Parameters["WaveMap0"].SetValue(mWaveMap0);
                mEffect.Parameters["WaveMap1"].SetValue(mWaveMap1);
                mEffect.Parameters["TexScale"].SetValue(mOptions.WaveMapScale);
                mEffect.Parameters["WaterColor"].SetValue(env.waterColor);
                mEffect.Parameters["SunColor"].SetValue(env.sunColor);
                mEffect.Parameters["SunDirection"].SetValue(env.sunDirection);
                mEffect.Parameters["SunPower"].SetValue(env.sunPower);
                mEffect.Parameters["xWaveSpeeds"].SetValue(env.waveFreqs);
                mEffect.Parameters["xWaveHeights"].SetValue(env.waveHeights);
                mEffect.Parameters["xWaveLengths"].SetValue(env.waveLengths);
                mEffect.Parameters["xWaveDir0"].SetValue(env.waveDirs0);
                mEffect.Parameters["xWaveDir1"].SetValue(env.waveDirs1);
                mEffect.Parameters["xWaveDir2"].SetValue(env.waveDirs2);
            }

            // By day the smoke takes the sky colour; by night it is plain gray.
            Color color = new Color(env.skyColor.X, env.skyColor.Y, env.skyColor.Z);
            if (!env.dayOrNight)
                color = Color.Gray;
            smoke.ChangeSmokeColor(color, color);

            // By night each water-colour channel is lowered by 40 and clamped at 0; for example R
            // = 30 becomes 0 rather than wrapping around as a byte.
            color = new Color(env.waterColor.X, env.waterColor.Y, env.waterColor.Z);
            if (!env.dayOrNight)
            {
                color.R = (byte)Math.Max(0, color.R - 40);
                color.G = (byte)Math.Max(0, color.G - 40);
                color.B = (byte)Math.Max(0, color.B - 40);
            }
            smoke.ChangeWaterColor(color, color, env.dayOrNight);
        }

        /// <summary>
        /// Only slots 0 to 3 follow their camera, and only when it moved; the stored Y height is
        /// kept. Slot 4 is moved only by ChangeEnvironment.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            for (int i = 0; i < 4; i++)
                if (camera.GetCameraMoved(i))
                {
                    Vector3 q = camera.GetTrueLookAt(i);
                    waterPosition[i].X = q.X;
                    waterPosition[i].Z = q.Z;
                    mWorld[i] = Matrix.CreateTranslation(waterPosition[i]);
                    
                }
            MoveRipples(gameTime);
            if (menuWater)
            {
                // Builds a triangle wave from the 40-second cycle. Example: at 10000 ms the value
                // is 10000 / 20000 = 0.5; at 30000 ms it is 1 - (10000 / 20000) = 0.5.
                double milliseconds = gameTime.TotalGameTime.TotalMilliseconds % cycleTime;
                if (milliseconds < (cycleTime / 2))
                {
                    milliseconds /= (cycleTime / 2);
                    bottomAlpha = (float)milliseconds;
                }
                else
                {
                    milliseconds -= (cycleTime / 2);
                    milliseconds /= (cycleTime / 2);
                    milliseconds = 1 - milliseconds;
                    bottomAlpha = (float)milliseconds;
                }
                // Values below 0.1 become 0 and values above 0.9 become 1, which holds the fade at
                // each end. Values in between are rescaled by (a - 0.1) * 1.25 to cover 0 to 1;
                // for example 0.3 becomes 0.25.
                if (bottomAlpha < 0.1f)
                    bottomAlpha = 0;
                else if (bottomAlpha > 0.9f)
                    bottomAlpha = 1;
                else
                {
                    bottomAlpha -= 0.1f;
                    bottomAlpha *= 1.25f;
                }

                // Runs every frame in menu mode and overwrites the sun and water-colour fields of
                // env. This also happens after ChangeEnvironment unless ChangeMenuWater(false) was
                // called.
                updateEnv(days[1], menu, bottomAlpha);
            }

        }

        /// <summary>
        /// Blends only the sun power, direction, colour and the water colour, then pushes them to
        /// the effect. The wave parameters and dayOrNight stay as they are.
        /// </summary>
        private void updateEnv(EnvironmentOptions info1, EnvironmentOptions info2, float amount)
        {
            env.sunPower = MathHelper.Lerp(info1.sunPower, info2.sunPower, amount);
            env.sunDirection = Vector3.Lerp(info1.sunDirection, info2.sunDirection, amount);
            env.sunColor = Vector3.Lerp(info1.sunColor, info2.sunColor, amount);
            env.waterColor = Vector4.Lerp(info1.waterColor, info2.waterColor, amount);
            mEffect.Parameters["WaterColor"].SetValue(env.waterColor);
            mEffect.Parameters["SunColor"].SetValue(env.sunColor);
            mEffect.Parameters["SunDirection"].SetValue(env.sunDirection);
            mEffect.Parameters["SunPower"].SetValue(env.sunPower);
        }

        public void ChangeMenuWater(bool MenuWater)
        {
            menuWater = MenuWater;
        }

        /// <summary>
        /// This method moves the waves on the two wave maps.
        /// </summary>
        private void MoveRipples(GameTime gameTime)
        {
            // Each offset advances by velocity times the frame's seconds. A component that reaches
            // plus or minus 1 is set to 0; for example 0.98 + 0.05 = 1.03 becomes 0.
            float timer = (float)gameTime.ElapsedGameTime.TotalSeconds;

            waveMapOffset0 += (waveMapVelocity0 * timer);
            waveMapOffset1 += (waveMapVelocity1 * timer);

            if (waveMapOffset0.X >= 1.0f || waveMapOffset0.X <= -1.0f)
                waveMapOffset0.X = 0;
            if (waveMapOffset1.X >= 1.0f || waveMapOffset1.X <= -1.0f)
                waveMapOffset1.X = 0;
            if (waveMapOffset0.Y >= 1.0f || waveMapOffset0.Y <= -1.0f)
                waveMapOffset0.Y = 0;
            if (waveMapOffset1.Y >= 1.0f || waveMapOffset1.Y <= -1.0f)
                waveMapOffset1.Y = 0;
        }

        /// <summary>
        /// Fills the three targets for one player slot: the wake bump map, the mirrored scene and
        /// the underwater scene. It ends on the back buffer so WaterDraw can sample them.
        /// </summary>
        public void UpdateWaterMaps(int index, GameTime gameTime)
        {
            //render the normal map
            GraphicsDevice.SetRenderTarget(bumpmap[index]);
            // Clears to (0.5, 0.5, 1), the usual normal-map encoding of a flat, upward normal,
            // before the wakes are drawn on top.
            GraphicsDevice.Clear(ClearOptions.Target, new Color(.5f, .5f, 1, 0), 0, 0);
            renderer.DrawWakesOnWater(gameTime, waterPosition[index]);

            //render the reflection map
            GraphicsDevice.SetRenderTarget(mReflectionMap[index]);
            GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, env.skyColor, 1, 0);

            // In XNA's Normal·p + D = 0 form this is the local plane y = 1. Transforming it by the
            // inverse transpose of the slot's world matrix moves it with that translation, giving
            // world y = 1 + the water's Y.
            Vector4 waterPlane = new Vector4(0, -1, 0, 1);

            //gets water tilted
            Matrix inverseRotation = Matrix.Invert(mWorld[index]);
            inverseRotation = Matrix.Transpose(inverseRotation);
            Vector4 reflectionPlane = Vector4.Transform(waterPlane, inverseRotation);
            Matrix reflectionMatrix = Matrix.CreateReflection(new Plane(reflectionPlane));

            // The mirror matrix reverses triangle winding, so front faces become clockwise during
            // the reflection pass. The default culling is restored afterwards.
            GraphicsDevice.RasterizerState = RasterizerState.CullClockwise;

            renderer.DrawObjectsReflection(reflectionMatrix, gameTime);
            GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;

            //render the refraction map
            GraphicsDevice.SetRenderTarget(mRefractionMap[index]);
            // Cleared to the water colour so that areas with no geometry look like open water.
            // Both the clipped and unclipped refraction draws land in this target.
            GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, env.waterColor, 1, 1);

            renderer.DrawObjectsRefractionWithClipPlanes(gameTime);
            renderer.DrawObjectsRefractionWithNoClipPlanes(gameTime);

            GraphicsDevice.SetRenderTarget(null);
        }

        /// <summary>
        /// Always uses slot 0's targets. The bump map is only cleared flat, with no wakes. The
        /// refraction map shows the light bottom image with the dark one drawn over it using
        /// bottomAlpha.
        /// </summary>
        public void UpdateMenuWaterMaps(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(bumpmap[0]);
            GraphicsDevice.Clear(ClearOptions.Target, new Color(.5f, .5f, 1, 0), 0, 0);

            GraphicsDevice.SetRenderTarget(mReflectionMap[0]);
            GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black.ToVector4(), 1, 0);
            renderer.DrawMenuReflection(gameTime);

            GraphicsDevice.SetRenderTarget(mRefractionMap[0]);
            GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black.ToVector4(), 1, 0);
            draw2d.DrawOnWaterImage(bottomForMenuLight, Vector2.Zero, new Vector2(360, 360));
            draw2d.DrawOnWaterImage(bottomForMenuDark, Vector2.Zero, new Vector2(360, 360), bottomAlpha);

            GraphicsDevice.SetRenderTarget(null);
        }

        /// <summary>
        /// Binds slot index's maps, so UpdateWaterMaps for that index should run earlier in the
        /// frame. The view and projection come from the camera without an index; only the eye
        /// position is per slot.
        /// </summary>
        private void UpdateEffectParams(int index, GameTime gameTime)
        {
            mEffect.Parameters["ReflectMap"].SetValue(mReflectionMap[index]);
            mEffect.Parameters["RefractMap"].SetValue(mRefractionMap[index]);
            mEffect.Parameters["WaveMapOffset0"].SetValue(waveMapOffset0);
            mEffect.Parameters["WaveMapOffset1"].SetValue(waveMapOffset1);
            mEffect.Parameters["WorldViewProj"].SetValue(mWorld[index] * camera.GetView() * camera.GetProjection());
            mEffect.Parameters["EyePos"].SetValue(camera.GetTruePosition(index));

            //apply an elapsed time in seconds as a shader variable for wave generation
            float elapsed = (float)gameTime.TotalGameTime.TotalMilliseconds / 1000;
            mEffect.Parameters["xTime"].SetValue(elapsed);

            // move is the slot's offset from the default position; it is (0,0,0) for a water that
            // has never moved.
            mEffect.Parameters["move"].SetValue(waterPosition[index] - mOptions.worldPosition);

            mEffect.Parameters["bumpMap"].SetValue(bumpmap[index]);
        }

        /// <summary>
        /// Draws the grid with culling off, so the surface shows from above and below. The day or
        /// night technique follows env.dayOrNight, and every pass of the technique is drawn.
        /// </summary>
        public void WaterDraw(int index, GameTime gameTime)
        {
            GraphicsDevice.RasterizerState = RasterizerState.CullNone;
            UpdateEffectParams(index, gameTime);
            if(env.dayOrNight)
            mEffect.CurrentTechnique = mEffect.Techniques["WaterDayTech"];
            else
            mEffect.CurrentTechnique = mEffect.Techniques["WaterNightTech"];
            Game.GraphicsDevice.Indices = mIndexBuffer;
            Game.GraphicsDevice.SetVertexBuffer(mVertexBuffer);

            for (int i = 0; i < mEffect.CurrentTechnique.Passes.Count; i++)
            {
                mEffect.CurrentTechnique.Passes[i].Apply();
                Game.GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, mNumVertices, 0, mNumTris);
            }
            GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            base.Draw(gameTime);
        }

        /// <summary>
        /// Samples slot 0's maps but uses the world matrix and eye position of the given index. It
        /// sets its parameters itself instead of calling UpdateEffectParams and always uses
        /// WaterMenuTech.
        /// </summary>
        public void WaterMenuDraw(int index, GameTime gameTime)
        {
            GraphicsDevice.RasterizerState = RasterizerState.CullNone;

            mEffect.Parameters["ReflectMap"].SetValue(mReflectionMap[0]);
            mEffect.Parameters["RefractMap"].SetValue(mRefractionMap[0]);
            mEffect.Parameters["WaveMapOffset0"].SetValue(waveMapOffset0);
            mEffect.Parameters["WaveMapOffset1"].SetValue(waveMapOffset1);
            mEffect.Parameters["bumpMap"].SetValue(bumpmap[0]);
            mEffect.Parameters["WorldViewProj"].SetValue(mWorld[index] * camera.GetView() * camera.GetProjection());
            mEffect.Parameters["EyePos"].SetValue(camera.GetTruePosition(index));

            //apply an elapsed time in seconds as a shader variable for wave generation
            float elapsed = (float)gameTime.TotalGameTime.TotalMilliseconds / 1000;
            mEffect.Parameters["xTime"].SetValue(elapsed);

            mEffect.Parameters["move"].SetValue(waterPosition[index] - mOptions.worldPosition);
            mEffect.CurrentTechnique = mEffect.Techniques["WaterMenuTech"];
            Game.GraphicsDevice.Indices = mIndexBuffer;
            Game.GraphicsDevice.SetVertexBuffer(mVertexBuffer);

            for (int i = 0; i < mEffect.CurrentTechnique.Passes.Count; i++)
            {
                mEffect.CurrentTechnique.Passes[i].Apply();
                Game.GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, mNumVertices, 0, mNumTris);
            }
            GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            base.Draw(gameTime);
        }

        /// <summary>
        /// This function uses a sine wave equation to return the y position of the water at a given time at a given position x,z
        /// I = H * sin(D * P / lambda + t * S)
        /// Where H is amplitude, D is direction, P is 2d position, lambda is wavelength, t is time, S is speed
        /// I is the amplitude at time t.
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        public float GetY(GameTime gameTime, Vector2 pos)
        {
            float elapsed = (float)gameTime.TotalGameTime.TotalMilliseconds / 1000;
            Vector3 phases = Vector3.Zero;
            Vector2 swappedPos = new Vector2(pos.Y, pos.X);
            phases.X = Vector2.Dot(env.waveDirs0, swappedPos);
            phases.Y = Vector2.Dot(env.waveDirs1, swappedPos);
            phases.Z = Vector2.Dot(env.waveDirs2, swappedPos);
            phases = phases / env.waveLengths + elapsed * env.waveFreqs;
            float height = 0;
            height += env.waveHeights.X * (float)Math.Sin(phases.X);
            height += env.waveHeights.Y * (float)Math.Sin(phases.Y);
            height += env.waveHeights.Z * (float)Math.Sin(phases.Z);
            return height;
        }

        /// <summary>
        /// Returns the same height as GetY in Y. X holds the height's slope with respect to pos.Y,
        /// and Z holds minus its slope with respect to pos.X, because of the swap and the signs
        /// applied on return.
        /// </summary>
        public Vector3 GetYn(GameTime gameTime, Vector2 pos)
        {
            float elapsed = (float)gameTime.TotalGameTime.TotalMilliseconds / 1000;
            Vector3 phases = Vector3.Zero;
            Vector2 swappedPos = new Vector2(pos.Y, pos.X);
            phases.X = Vector2.Dot(env.waveDirs0, swappedPos);
            phases.Y = Vector2.Dot(env.waveDirs1, swappedPos);
            phases.Z = Vector2.Dot(env.waveDirs2, swappedPos);
            phases = phases / env.waveLengths + elapsed * env.waveFreqs;
            float height = 0;
            height += env.waveHeights.X * (float)Math.Sin(phases.X);
            height += env.waveHeights.Y * (float)Math.Sin(phases.Y);
            height += env.waveHeights.Z * (float)Math.Sin(phases.Z);
            Vector2 negGradient = Vector2.Zero;
            // negGradient ends up as minus the height gradient: each term is H * cos(phase) * dir /
            // length.
            negGradient -= env.waveDirs0 * env.waveHeights.X * (float)System.Math.Cos(phases.X) / env.waveLengths.X;
            negGradient -= env.waveDirs1 * env.waveHeights.Y * (float)System.Math.Cos(phases.Y) / env.waveLengths.Y;
            negGradient -= env.waveDirs2 * env.waveHeights.Z * (float)System.Math.Cos(phases.Z) / env.waveLengths.Z;
            return new Vector3(-negGradient.X, height, negGradient.Y);
        }

        /// <summary>
        /// takes in a position and returns the distance from the center of the water on the xz scale
        /// </summary>
        /// <param name="position">position vector2</param>
        /// <returns>distance from center of water</returns>
        public float OnWaterSingle(int userIndex, Vector2 position)
        {
            // Subtracts the reference point (water Z - half spacing, water X + half spacing),
            // scales each axis by the grid extent times halfCellSpacing, and takes the larger
            // absolute value. Example: with an extent of 32 and an offset of (16, -40), the result
            // is max(0.5, 1.25) = 1.25.
            Vector2 userPosition = position - new Vector2(-mOptions.halfCellSpacing + waterPosition[userIndex].Z, mOptions.halfCellSpacing + waterPosition[userIndex].X);
            userPosition.Y = userPosition.Y / (mOptions.Width * mOptions.halfCellSpacing);
            userPosition.X = userPosition.X / (mOptions.Height * mOptions.halfCellSpacing);
            return Math.Max(Math.Abs(userPosition.X), Math.Abs(userPosition.Y));
        }

        /// <summary>
        /// give four distances from position to the four waters' edges. a distance greater than 1 means its off the water
        /// 1 is roughly edge of the water. below one is on the edge or within the water bounds.
        /// </summary>
        /// <param name="position">position on the xz scale to check</param>
        /// <param name="ret">float array of all distances; inactive waters get 10</param>
        public void OnWater(Vector2 position, ref float[] ret)
        {
            // Uses the same measure as OnWaterSingle for each active slot. Inactive slots get 10,
            // which lies above the range of results near the water.
            for (int i = 0; i < ret.Length; i++)
                if (waterActive[i])
                {
                    Vector2 userPosition = position - new Vector2(-mOptions.halfCellSpacing + waterPosition[i].Z, mOptions.halfCellSpacing + waterPosition[i].X);
                    userPosition.Y = userPosition.Y / (mOptions.Width * mOptions.halfCellSpacing);
                    userPosition.X = userPosition.X / (mOptions.Height * mOptions.halfCellSpacing);
                    ret[i] = Math.Max(Math.Abs(userPosition.X), Math.Abs(userPosition.Y));
                }
                else ret[i] = 10;
        }

        /// <summary>
        /// Returns the xz world coordinate of the center of the players water area
        /// </summary>
        /// <returns></returns>
        public Vector2 GetWaterCenter(int userIndex)
        {
            // Returns (X, Z) order with the half-spacing shifts, unlike GetWaterPosition, which
            // returns (Z, X).
            return new Vector2(mOptions.halfCellSpacing + waterPosition[userIndex].X,
                -mOptions.halfCellSpacing + waterPosition[userIndex].Z);
        }

        /// <summary>
        /// Returns the xz length of the water.
        /// </summary>
        /// <returns></returns>
        public float GetWaterSize(int userIndex)
        {
            // userIndex is ignored; every water has the same size.
            return waterSize;
        }

        /// <summary>
        /// Gets the water position
        /// </summary>
        /// <returns>x,z of the water</returns>
        public Vector2 GetWaterPosition(int userIndex)
        {
            // Order is Z then X, matching the order OnWater subtracts against.
            return new Vector2(waterPosition[userIndex].Z, waterPosition[userIndex].X);
        }

        public Vector3 GetSunDirection()
        {
            return env.sunDirection;
        }

        public bool GetDayOrNight()
        {
            return env.dayOrNight;
        }

        /// <summary>
        /// Refreshes the four active flags and moves all five slots, including menu slot 4, to the
        /// camera look-at points. It then loads a random preset of the chosen kind, randomizes it
        /// and reapplies everything through InitializeEnvironment, which also draws new wave
        /// velocities.
        /// </summary>
        public void ChangeEnvironment(bool dayOrNight) 
        {
            for (int i = 0; i < 4; i++)
                waterActive[i] = users.GetUserActiveStatus(i);

            for (int i = 0; i < 5; i++)
            {
                Vector3 q = camera.GetTrueLookAt(i);
                waterPosition[i].X = q.X;
                waterPosition[i].Z = q.Z;
                mWorld[i] = Matrix.CreateTranslation(waterPosition[i]);
            }
            int rand;
            if (dayOrNight)
            {
                // Gives an index from 0 to length - 1; for example 0.8 * 4 = 3.2 becomes 3.
                rand = (int)(r.NextDouble()* days.Length);
                env.Reconstruct(days[rand]);
                env.Randomize(r);
            }
            else
            {
                rand = (int)(r.NextDouble() * nights.Length);
                env.Reconstruct(nights[rand]);
                env.Randomize(r);
            }

            InitializeEnvironment();
        }
    }
}
