using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace adrift
{
    /// <summary>
    /// Minimap drawn as points. Island and scenery dots fill the buffer first, and per-frame
    /// icons are appended after them up to maxParticles.
    /// </summary>
    public class DisplayMap : DrawableGameComponent, IDisplayMapInterface
    {
        // home coordinates:
        private Boolean isUpdating;
        /// <summary>
        /// Hard cap on dots per frame. Adds past this are silently dropped, and island dots count
        /// against the same budget.
        /// </summary>
        private static int maxParticles = 200;
        private int lastActiveParticle = 0;
        /// <summary>
        /// Boundary between persistent island dots and per-frame icons. Both Update and
        /// SetLastIslandParticle rewind lastActiveParticle to this index.
        /// </summary>
        private int lastIslandParticle = 0;
        /// <summary>
        /// Indexed by local user 0 to 3, matching the four split-screen views.
        /// </summary>
        private Vector2[] mapPosition; // we are using 4 local players concurently - map position is different for each user
        private Vector2[] mapSize;
        private float particleSize;
        private Vector2 screenSize;
        private Vector4 white;

        // some service access:
        private ICameraInterface camera;
        private IUserInterface users;

        // local variables for quicker access:
        private List<User> localUsers;

        // effect & parameters:
        private Effect dmapEffect;
        private EffectParameter epUserLocationOnMap;
        private EffectParameter epRelativeSize;
        private EffectParameter epRelativeLocation;
        private EffectParameter epParticleSize;

        // particles:
        private MapDotVertex[] particles;



        /// <summary>
        /// Constructor, very standard
        /// </summary>
        /// <param name="game"></param>
        public DisplayMap(Game game)
            : base(game)
        {
            // Registers itself both as a component and as the IDisplayMapInterface service, so
            // creating it once is enough to make it reachable. Creating a second one would
            // register the service twice.
            game.Components.Add(this);
            game.Services.AddService(typeof(IDisplayMapInterface), this);

            isUpdating = false;
            mapPosition = new Vector2[4];
            mapSize = new Vector2[4];
            // Fixed reference resolution used to turn pixel positions into clip-space offsets in
            // UpdateMapOnScreenPositionAndSize.
            screenSize = new Vector2(1280, 720);
        }
        /// <summary>
        /// Initialized arrays.
        /// </summary>
        public override void Initialize()
        {
            particles = new MapDotVertex[maxParticles];

            for (int i = 0; i < maxParticles; i++)
            {
                particles[i] = new MapDotVertex();
                particles[i].Position = new Vector4();
                particles[i].Color = new Vector4();
            }
            lastActiveParticle = 0;

            base.Initialize();
        }
        /// <summary>
        /// loads all resources
        /// </summary>
        protected override void LoadContent()
        {
            white = Vector4.One;

            camera = (ICameraInterface)Game.Services.GetService(typeof(ICameraInterface));
            users = (IUserInterface)Game.Services.GetService(typeof(IUserInterface));
            // Depends on the camera and user services already being registered, because the
            // lookups happen here rather than in the constructor.
            localUsers = users.GetUsers();

            Effect effect = Game.Content.Load<Effect>(@"shaders\displayMapEffect");
            // Works on a clone, so parameter changes here do not affect other users of the loaded
            // effect.
            dmapEffect = effect.Clone();
            EffectParameterCollection p = dmapEffect.Parameters;
            epUserLocationOnMap = p["xOnMapLocation"];
            epRelativeSize = p["xRelativeSize"];
            epRelativeLocation = p["xOnScreenOffset"];
            epParticleSize = p["xParticleSize"];
            //? default values
            p["xMapRadiusInPixels"].SetValue(Config.MapRadiusInPixels);
            p["xZoomLevel"].SetValue(0.4f);
            // particleSize is still zero at this point unless UpdateParticleSize has run. That
            // method also pushes the value to the effect later.
            p["xParticleSize"].SetValue(particleSize);

            p["xSprites"].SetValue(5);
            Texture2D textureD = Game.Content.Load<Texture2D>(@"textures\dmap");
            p["xTexture"].SetValue(textureD);

            dmapEffect.CurrentTechnique = dmapEffect.Techniques["FullMapShowAll"];

            base.LoadContent();
        }
        /// <summary>
        /// This does not update any particles, only if we are recording map (details).
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            // Only discards the frame's icons, keeping the island dots, while isUpdating is set.
            // Otherwise icons keep accumulating until the next rewind.
            if (isUpdating)
            {
                lastActiveParticle = lastIslandParticle;
            }
            base.Update(gameTime);
        }
        /// <summary>
        /// actually draws the map
        /// </summary>
        /// <param name="userIndex"></param>
        public void DrawPS(int userIndex)
        {
            //don't waste time if nothing to draw
            if (lastActiveParticle == 0)
                return;

            GraphicsDevice gd = GraphicsDevice;

            epUserLocationOnMap.SetValue(camera.GetOnMapPosition(userIndex));
            // mapPosition and mapSize must already be set for this userIndex through
            // UpdateMapOnScreenPositionAndSize, or they stay zero.
            epRelativeLocation.SetValue(mapPosition[userIndex]);
            epRelativeSize.SetValue(mapSize[userIndex]);

            for (int pass = 0; pass < dmapEffect.CurrentTechnique.Passes.Count; ++pass)
            {
                dmapEffect.CurrentTechnique.Passes[pass].Apply();
                // Draws only the filled prefix of the buffer, lastActiveParticle points, with one
                // point per particle.
                gd.DrawUserPrimitives(PrimitiveType.PointList, particles, 0, lastActiveParticle);
            }
        }
        /// <summary>
        /// if we are saving map, then dont paint anything
        /// more than islands & scenery
        /// </summary>
        /// <param name="IsUpdating"></param>
        public void ChangeIsUpdating(Boolean IsUpdating)
        {
            isUpdating = IsUpdating;
        }
        /// <summary>
        /// adds a new dot
        /// </summary>
        /// <param name="position">relative position on map</param>
        /// <param name="radius">radius in meters</param>
        /// <param name="color"></param>
        public void AddDot(Vector2 position, float radius, Vector4 color)
        {
            if (lastActiveParticle >= maxParticles)
                return;

            particles[lastActiveParticle].Position.X = position.X;
            particles[lastActiveParticle].Position.Y = position.Y;
            particles[lastActiveParticle].Position.Z = radius;
            particles[lastActiveParticle].Position.W = 0f;
            particles[lastActiveParticle].Color = color;

            lastActiveParticle++;
        }
        /// <summary>
        /// adds a new dollar
        /// </summary>
        /// <param name="position"></param>
        public void AddDollar(Vector2 position)
        {
            if (lastActiveParticle >= maxParticles)
                return;

            particles[lastActiveParticle].Position.X = position.X;
            particles[lastActiveParticle].Position.Y = position.Y;
            // Icons use a fixed size of 15 in Z. The W value picks the sprite: 1 dollar, 2
            // exclamation, 3 anchor, 4 flag.
            particles[lastActiveParticle].Position.Z = 15;
            particles[lastActiveParticle].Position.W = 1f;
            particles[lastActiveParticle].Color = white;

            lastActiveParticle++;
        }
        /// <summary>
        /// adds a new explosion
        /// </summary>
        /// <param name="position"></param>
        public void AddExclamation(Vector2 position)
        {
            if (lastActiveParticle >= maxParticles)
                return;

            particles[lastActiveParticle].Position.X = position.X;
            particles[lastActiveParticle].Position.Y = position.Y;
            particles[lastActiveParticle].Position.Z = 15;
            particles[lastActiveParticle].Position.W = 2f;
            particles[lastActiveParticle].Color = white;

            lastActiveParticle++;
        }
        /// <summary>
        /// adds anchor
        /// </summary>
        /// <param name="position"></param>
        public void AddAnchor(Vector2 position)
        {
            if (lastActiveParticle >= maxParticles)
                return;

            particles[lastActiveParticle].Position.X = position.X;
            particles[lastActiveParticle].Position.Y = position.Y;
            particles[lastActiveParticle].Position.Z = 15;
            particles[lastActiveParticle].Position.W = 3f;
            particles[lastActiveParticle].Color = white;

            lastActiveParticle++;
        }
        /// <summary>
        /// adds flag
        /// </summary>
        /// <param name="position"></param>
        public void AddFlag(Vector2 position)
        {
            if (lastActiveParticle >= maxParticles)
                return;

            particles[lastActiveParticle].Position.X = position.X;
            particles[lastActiveParticle].Position.Y = position.Y;
            particles[lastActiveParticle].Position.Z = 15;
            particles[lastActiveParticle].Position.W = 4f;
            particles[lastActiveParticle].Color = white;

            lastActiveParticle++;
        }
        /// <summary>
        /// updates last particle which includes each island's picture & dots
        /// </summary>
        /// <param name="LastIslandParticle"></param>
        public void SetLastIslandParticle(int LastIslandParticle)
        {
            lastIslandParticle = LastIslandParticle;
            lastActiveParticle = LastIslandParticle;
        }
        /// <summary>
        /// updates camera on screen position
        /// </summary>
        /// <param name="userIndex"></param>
        /// <param name="newPosition"></param>
        /// <param name="multiplier"></param>
        public void UpdateMapOnScreenPositionAndSize(int userIndex, Vector2 newPosition, float multiplier)
        {
            // Maps pixels to the -1..1 range. For example, (640, 360) on 1280x720 gives (0, 0),
            // and (1280, 720) gives (1, 1).
            mapPosition[userIndex] = 2.0f * newPosition / screenSize - Vector2.One;
            // Converts a pixel size to clip-space units. A multiplier of 64 gives 0.1 horizontally
            // and about 0.178 vertically.
            mapSize[userIndex] = new Vector2(2.0f * multiplier / screenSize.X, 2.0f * multiplier / screenSize.Y);
        }
        public void UpdateParticleSize(float PS)
        {
            particleSize = PS;
            // Needs LoadContent to have run first, because epParticleSize is null before then.
            epParticleSize.SetValue(particleSize);
        }
    }
}
