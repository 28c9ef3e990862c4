using System;
using System.Diagnostics;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml.Serialization;

namespace adrift
{
	/// <summary>
	/// Carries one serialized int; XmlSerializer needs the public parameterless constructor.
	/// </summary>
	public class BLAH
	{
		public int count;

		public BLAH()
		{
		}
	}

    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game, ILoadingMessage
    {
        GraphicsDeviceManager aGraphics;

//loading screen
     
        GraphicsDevice graphicsDevice;
        SpriteBatch spriteBatch;
        Texture2D loadingText;
        Vector2 loadingTextLocation;
        Texture2D loadingCircle;
        Vector2 loadingCircleLocation;
        float loadingCircleAngle;
        Vector2 loadingCircleRotationCenter;
        Color white;
        Texture2D loadingHead;
        Vector2 loadingHeadLocation;
        GameTime loadStartTime;
        bool[] loadComplete;
        float[] timeWhenCompleted;

        UserControl users;
        GameStateManager gmp;
        MenuManager menu;
              
        /// <summary>
        /// Sets the back buffer only when the default adapter lists a mode of exactly that width
        /// and height; returns false otherwise and leaves the settings unchanged.
        /// </summary>
        bool InitGraphicsMode(GraphicsDeviceManager graphics, int iWidth, int iHeight)
        {
            DisplayModeCollection modes = GraphicsAdapter.DefaultAdapter.SupportedDisplayModes;
            foreach (var displayMode in modes)
            {
                if (displayMode.Width != iWidth || displayMode.Height != iHeight)
                    continue;

                graphics.PreferredBackBufferWidth = iWidth;
                graphics.PreferredBackBufferHeight = iHeight;

                return true;
            }

            return false;
        }


        public Game1()
        {
            aGraphics = new GraphicsDeviceManager(this); 
            aGraphics.IsFullScreen = true;
            aGraphics.PreferredBackBufferWidth = Config.ScreenResX;
            aGraphics.PreferredBackBufferHeight = Config.ScreenResY;

            aGraphics.PreferMultiSampling = false;
            aGraphics.SynchronizeWithVerticalRetrace = false;

            // These parameters are never handed to the device, so they have no effect on it.
            PresentationParameters pp = new PresentationParameters();
            
            pp.IsFullScreen = false;
            Content.RootDirectory = "Content";
            // Variable time step with vsync off lets frames run as fast as the machine allows.
            this.IsFixedTimeStep = false;

            Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));

            Services.AddService(typeof(ILoadingMessage), this);
            
            
       
        }

        
        protected override void Initialize()
        {
            graphicsDevice = aGraphics.GraphicsDevice;

            spriteBatch = new SpriteBatch(graphicsDevice);
            // MonoGame runs GPU work on this thread alone, so the loading screen is drawn here
            // before the managers are created, and again as each of them finishes loading.
            LoadLoadingScreen();

            // One completion flag per loading object; ReportLoadComplete indexes it by ObjectID,
            // which must be 0 to 3.
            loadComplete = new bool[4];
            timeWhenCompleted = new float[4];
            
       
            users = new UserControl(this);
            gmp = new GameStateManager(this, aGraphics);
            menu = new MenuManager(this, aGraphics);
            
            base.Initialize();
        }

        protected override void LoadContent()
        {
        }

        /// <summary>
        /// Save blah to file...
        /// </summary>
        public void SerializeBlah(BLAH blah)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(BLAH));

            TextWriter textWriter = new StreamWriter(@"blah.xml");
            serializer.Serialize(textWriter, blah);
            textWriter.Close();
        }
        public BLAH DeserializeBlah()
        {
            XmlSerializer deserializer = new XmlSerializer(typeof(BLAH));
            using (TextReader textReader = new StreamReader(@"blah.xml"))
                return (BLAH)deserializer.Deserialize(textReader);
        }


      /// <summary>
      /// Test config Serialize
      /// </summary>
        public VideoConfig LoadConfig()
        {
            VideoConfig vc = null;
            try
            {

                XmlSerializer deserializer = new XmlSerializer(typeof(VideoConfig));
                using (TextReader textReader = new StreamReader(@"Content\video_config.xml"))
                    vc = (VideoConfig)deserializer.Deserialize(textReader);
            }
            catch (FileNotFoundException) { }
            catch (DirectoryNotFoundException) { }
            catch (IOException) { }
            catch (InvalidOperationException) { }

            if (vc == null)
                vc = new VideoConfig();

            return vc;
        } // end config serialize

        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Marks one part as loaded and draws the loading screen again; only when all four are
        /// done are render states set.
        /// </summary>
        public void ReportLoadComplete (int ObjectID)
        {
            loadComplete[ObjectID] = true;
            // Each finished part turns the circle by 0 to 0.3 radians.
            loadingCircleAngle += 0.1f * (float)new Random().NextDouble() * 3.0f;
            DrawLoadAnimation();

            bool allLoaded = true;

            
            for (int i =0; i < loadComplete.Length; i++)
                if (!loadComplete[i])
                    allLoaded = false;

            if (allLoaded)
            {
                gmp.SetRenderStates();
            }

        }

        /// <summary>
        /// Loads the loading screen's textures and draws its first frame straight to the device.
        /// </summary>
        private void LoadLoadingScreen()
        {
            // Load animation content.

            loadingText = Content.Load<Texture2D>(@"screens\m_loading_screen");
            loadingCircle = Content.Load<Texture2D>(@"screens\m_loading_animation");

            loadingTextLocation = new Vector2(365, 70);
            loadingCircleLocation= new Vector2(640, 420);

            loadingCircleRotationCenter = new Vector2(loadingCircle.Width / 2f, loadingCircle.Height / 2f);
            loadingCircleAngle =0;
            white = Color.White;

            loadingHead = Content.Load<Texture2D>(@"screens\at_04");
            loadingHeadLocation = new Vector2(585, 365);
            
            DrawLoadAnimation();
        }

        GameTime GetGameTime(ref long lastTime)
        {
           
            if (loadStartTime == null)
                loadStartTime = new GameTime();

            long thisTime = Stopwatch.GetTimestamp();
            long ticksElapsed = thisTime - lastTime;
            lastTime = thisTime;

            
            // Converts Stopwatch ticks to TimeSpan ticks, since the two tick rates can differ.
            TimeSpan elapsedTime = TimeSpan.FromTicks(ticksElapsed * TimeSpan.TicksPerSecond / Stopwatch.Frequency);
            
            
            return new GameTime(loadStartTime.TotalGameTime + elapsedTime, elapsedTime);
        }

        
        private void DrawLoadAnimation()
        {
            
            // Once a draw fails the device reference is cleared, so later frames on this thread do
            // nothing.
            if (graphicsDevice == null || graphicsDevice.IsDisposed)
                return;
            if (spriteBatch == null)
                spriteBatch = new SpriteBatch(graphicsDevice);

            try
            {

                graphicsDevice.Clear(Color.Black);


                spriteBatch.Begin();
                spriteBatch.Draw(loadingText, loadingTextLocation, white);
                spriteBatch.Draw(loadingHead, loadingHeadLocation, white);
                spriteBatch.Draw(loadingCircle, loadingCircleLocation, null, white,
                    loadingCircleAngle, loadingCircleRotationCenter, 1, SpriteEffects.None, 0);
                spriteBatch.End();
                graphicsDevice.Present();


            }
            catch
            {
                graphicsDevice = null;
            }
        }


        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }
}
