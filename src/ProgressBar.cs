/*
 * Gathers on-map markers into a fixed array of ProgressVertex points each frame and draws them in
 * one point-list call. The constructor registers the instance both as a game component and as the
 * IProgressBarInterface service. Initialize allocates the array, and LoadContent loads the shader
 * and fetches the camera service that DrawPS needs. Callers fill slots with the Add methods, which
 * map a 2D position (x, y) to world (y, 15, x). Update clears the list each frame only while
 * isUpdating is true.
 */
using System;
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
    /// Batches on-map markers into one point list drawn with the ProgressBarEffect shader.
    /// Each marker occupies one slot, or two for groups, flags and orbs, until the list is cleared.
    /// </summary>
    public class ProgressBar : DrawableGameComponent, IProgressBarInterface
    {
        /// <summary>
        /// Base point size. DrawPS adds the pulsing sizeChange and scales the sum for split screen.
        /// </summary>
        const float particleSize = 5.0f;
        const float moveUp = 5.0f;

        Texture2D texture;
        ICameraInterface camera;
        Effect particleEffect;
        EffectParameter effectWorldParameter;
        EffectParameter effectProjectionParameter;
        EffectParameter effectViewportHeightParameter;
        EffectParameter effectParticleSize;
        EffectParameter effectCurrentUserIndex;
        /// <summary>
        /// Progress markers fade from red (colorStart) to green (colorEnd) as they advance.
        /// </summary>
        Vector4 colorStart;
        Vector4 colorEnd;
        /// <summary>
        /// Pulse amount between 0 and 1.5, recomputed every Update.
        /// </summary>
        float sizeChange;
        Vector4 white;
        ProgressVertex[] particles;
        bool isUpdating;
        /// <summary>
        /// Capacity of the vertex array. Add calls past it are dropped.
        /// </summary>
        static int maxOnScreenProgressBars = 30;
        /// <summary>
        /// Number of filled slots, which is also the next free index. It goes back to 0 only in
        /// Initialize and in Update while isUpdating is true.
        /// </summary>
        int lastActiveParticle = 0;

        /// <summary>
        /// Registers itself straight away. A second instance would fail, because
        /// GameServiceContainer.AddService throws when the same service type is added twice.
        /// </summary>
        public ProgressBar(Game game)
            : base(game)
        {
            game.Components.Add(this);
            game.Services.AddService(typeof(IProgressBarInterface), this);
            isUpdating = false;
        }

        public override void Initialize()
        {
            particles = new ProgressVertex[maxOnScreenProgressBars];
            for (int i = 0; i < maxOnScreenProgressBars; ++i)
            {
                particles[i] = new ProgressVertex();
                particles[i].Position = new Vector3();
                particles[i].Data = new Vector3();
                particles[i].Color = new Vector4();
            }
            lastActiveParticle = 0;

            base.Initialize();
        }

        protected override void LoadContent()
        {
            LoadParticleEffect();
            // Read here rather than in the constructor, so the camera service must be registered
            // before content loads. DrawPS dereferences it without a check.
            camera = (ICameraInterface)(Game.Services.GetService(typeof(ICameraInterface)));
            // Set once, from the viewport current at load time.
            effectViewportHeightParameter.SetValue(GraphicsDevice.Viewport.Height);
            base.LoadContent();
        }

        private void LoadParticleEffect()
        {
            Effect effect = Game.Content.Load<Effect>(@"shaders\ProgressBarEffect");
            // ContentManager returns a shared cached Effect, so cloning gives this component its
            // own parameter values.
            particleEffect = effect.Clone();

            EffectParameterCollection parameters = particleEffect.Parameters;

            effectWorldParameter = parameters["xWorldViewProjection"];
            effectProjectionParameter = parameters["xProjectionM11"];
            effectViewportHeightParameter = parameters["xViewportHeight"];
            effectParticleSize = parameters["xParticleSize"];
            effectCurrentUserIndex = parameters["xCurrentUserIndex"];

            // Only the starting value. DrawPS overwrites xParticleSize on every draw.
            parameters["xParticleSize"].SetValue(particleSize);
            colorStart = new Vector4(1.0f, 0, 0, 1);
            colorEnd = new Vector4(0, 1.0f, 0, 1);

            white = Vector4.One;
            parameters["xAlphaStart"].SetValue(0.3f);
            parameters["xPI"].SetValue((float)Math.PI);
            parameters["xSprites"].SetValue(20);

            texture = Game.Content.Load<Texture2D>(@"particles\textures\gameplay_p_pointer");
            parameters["xPlayers"].SetValue(texture);
            particleEffect.CurrentTechnique = particleEffect.Techniques["Circle"];
        }

        public override void Update(GameTime gameTime)
        {

            // TimeSpan.Milliseconds is the 0–999 part of the total time, so this repeats every
            // second as a triangle wave. At 0 ms it gives |0.5 - 0| * 3 = 1.5, at 500 ms it gives
            // 0, and at 999 ms it gives about 1.497.
            sizeChange = (gameTime.TotalGameTime.Milliseconds / 1000.0f);
            sizeChange = 0.5f - sizeChange;
            sizeChange *= 3.0f;
            sizeChange = Math.Abs(sizeChange);

            // When isUpdating is false, markers from earlier frames stay, and new Add calls stop
            // once the array is full.
            if (isUpdating)
                lastActiveParticle = 0;
            base.Update(gameTime);
        }

        public void DrawPS(int UserIndex, GameTime gameTime, Matrix transform)
        {
            // Nothing was added, so no pass is applied and no draw call is made.
            if (lastActiveParticle==0)
                return;
            GraphicsDevice device = GraphicsDevice;

            Matrix projection = camera.GetProjection();
            Matrix view = camera.GetView();

            // Only the M11 element of the projection goes to the shader, separately from the
            // combined matrix.
            effectProjectionParameter.SetValue(projection.M11);

            // Multiplied in XNA's row-vector order: transform first, then view, then projection.
            effectWorldParameter.SetValue(transform * view * projection);
            effectCurrentUserIndex.SetValue(UserIndex);


            float psSize;
            CameraType type = camera.GetCurrentCameraType();

            // Points are halved for half-screen and quarter-screen views. For example, a quarter
            // view at 0 ms gets (5 + 1.5) * 0.5 = 3.25, while a full view at 500 ms gets 5.
            switch (type)
            {
                case CameraType.whole:
                    psSize = 1.0f;
                    break;
                case CameraType.leftHalf:
                case CameraType.rightHalf:
                    psSize = 0.5f;
                    break;
                case CameraType.upperLeft:
                case CameraType.lowerLeft:
                case CameraType.upperRight:
                case CameraType.lowerRight:
                    psSize = 0.5f;
                    break;
                default:
                    psSize = 1.0f;
                    break;
            }

            effectParticleSize.SetValue((particleSize+ sizeChange) * psSize);


            for (int i = 0; i < particleEffect.CurrentTechnique.Passes.Count; i++)
            {
                particleEffect.CurrentTechnique.Passes[i].Apply();

                // For PointList, each primitive is one vertex, so the count of filled slots is
                // also the primitive count.
                device.DrawUserPrimitives(PrimitiveType.PointList,
                                          particles, 0,lastActiveParticle);

            }
        }

        public void ChangeIsUpdating(bool IsUpdating)
        {
            isUpdating = IsUpdating;
        }

        public void AddProgressBar(Vector2 position, float startTime, GameTime gt)
        {
            if (lastActiveParticle >= maxOnScreenProgressBars)
                return;
            // The 2D position's Y becomes world X and its X becomes world Z, with every marker
            // floating at height 15.
            particles[lastActiveParticle].Position.X = position.Y;
            particles[lastActiveParticle].Position.Z = position.X;
            particles[lastActiveParticle].Position.Y = 15.0f;
            particles[lastActiveParticle].Data.X = 0;
            particles[lastActiveParticle].Data.Y = -1.0f;
            particles[lastActiveParticle].Data.Z = -3.0f;
            // Fraction of a 5-second span since startTime. At 2500 ms, dt is 0.5 and the colour is
            // halfway between red and green. Vector4.Lerp does not clamp, so after 5 s the colour
            // extrapolates past green.
            float dt = ((float)gt.TotalGameTime.TotalMilliseconds - startTime) / 5000.0f;
            particles[lastActiveParticle].Color = Vector4.Lerp(colorStart, colorEnd, dt);
            // Alpha is overwritten with the progress fraction, since the Lerp of two alphas of 1
            // would always give 1.
            particles[lastActiveParticle].Color.W = dt;
            lastActiveParticle++;
        }
        

        public void AddPlayer(Vector2 position, int UserIndex, Vector4 color)
        {
            if (lastActiveParticle >= maxOnScreenProgressBars)
                return;
            particles[lastActiveParticle].Position.X = position.Y;
            particles[lastActiveParticle].Position.Z = position.X;
            particles[lastActiveParticle].Position.Y = 15.0f;
            // Data.X is the image number handed to the shader, offset here by UserIndex, and
            // Data.Y carries the user index.
            particles[lastActiveParticle].Data.X = 3+UserIndex;
            particles[lastActiveParticle].Data.Y = UserIndex;
            particles[lastActiveParticle].Data.Z = 5.0f;
            particles[lastActiveParticle].Color = color;
            lastActiveParticle++;
        }

        public void AddPlayersGroup(Vector2 position, int UserIndex, Vector4 color, int imageIndex)
        {
            // Writes two slots, so it needs room for both. With 29 of 30 slots filled, it writes
            // nothing rather than a half marker.
            if (lastActiveParticle >= maxOnScreenProgressBars-1)
                return;
            //first image for playersgroup
            particles[lastActiveParticle].Position.X = position.Y;
            particles[lastActiveParticle].Position.Z = position.X;
            particles[lastActiveParticle].Position.Y = 15.0f;
            particles[lastActiveParticle].Data.X = 11 + imageIndex;
            particles[lastActiveParticle].Data.Y = -1.0f;
            particles[lastActiveParticle].Data.Z = 5.0f;
            particles[lastActiveParticle].Color = white;
            lastActiveParticle++;
            //second image for player
            particles[lastActiveParticle].Position.X = position.Y;
            particles[lastActiveParticle].Position.Z = position.X;
            particles[lastActiveParticle].Position.Y = 15.0f;
            particles[lastActiveParticle].Data.X = 7 + UserIndex;
            particles[lastActiveParticle].Data.Y = -1.0f;
            particles[lastActiveParticle].Data.Z = 5.0f;
            particles[lastActiveParticle].Color =color;
            lastActiveParticle++;
        }

        /// <summary>
        /// Single-slot marker with a fixed image number 2 and a caller-supplied colour.
        /// </summary>
        public void AddAnchor(Vector2 position, Vector4 color)
        {
            if (lastActiveParticle >= maxOnScreenProgressBars)
                return;
            particles[lastActiveParticle].Position.X = position.Y;
            particles[lastActiveParticle].Position.Z = position.X;
            particles[lastActiveParticle].Position.Y = 15.0f;
            particles[lastActiveParticle].Data.X = 2.0f;
            particles[lastActiveParticle].Data.Y = -1.0f;
            particles[lastActiveParticle].Data.Z = 5.0f;
            particles[lastActiveParticle].Color = color;
            lastActiveParticle++;
        }

        public void AddExclamation(Vector2 position)
        {
            if (lastActiveParticle >= maxOnScreenProgressBars)
                return;
            particles[lastActiveParticle].Position.X = position.Y;
            particles[lastActiveParticle].Position.Z = position.X;
            particles[lastActiveParticle].Position.Y = 15.0f;
            particles[lastActiveParticle].Data.X = 1.0f;
            particles[lastActiveParticle].Data.Y = -1.0f;
            particles[lastActiveParticle].Data.Z = 5.0f;
            particles[lastActiveParticle].Color = white;
            lastActiveParticle++;
        }

        /// <summary>
        /// Background image 15 in the player's colour, then the player image in a second slot at
        /// the same spot.
        /// </summary>
        public void AddPlayerFlag(Vector2 position, int UserIndex, Vector4 color)
        {
            if (lastActiveParticle >= maxOnScreenProgressBars-1)
                return;
            particles[lastActiveParticle].Position.X = position.Y;
            particles[lastActiveParticle].Position.Z = position.X;
            particles[lastActiveParticle].Position.Y = 15.0f;
            particles[lastActiveParticle].Data.X = 15.0f; //flag background
            particles[lastActiveParticle].Data.Y = -1.0f;
            particles[lastActiveParticle].Data.Z = 5.0f;
            particles[lastActiveParticle].Color = color;
            lastActiveParticle++;

            particles[lastActiveParticle].Position.X = position.Y;
            particles[lastActiveParticle].Position.Z = position.X;
            particles[lastActiveParticle].Position.Y = 15.0f;
            particles[lastActiveParticle].Data.X = 7 + UserIndex;
            particles[lastActiveParticle].Data.Y = UserIndex;
            particles[lastActiveParticle].Data.Z = 5.0f;
            particles[lastActiveParticle].Color = color;
            lastActiveParticle++;
        }

        /// <summary>
        /// Image number 16 + Orb, with Data.Z set to -12 when docking and -3 otherwise, the same
        /// Data.Z that AddProgressBar uses.
        /// </summary>
        public void AddOrb(Vector2 position, int UserIndex, int Orb, bool Docking)
        {
            if (lastActiveParticle >= maxOnScreenProgressBars - 1)
                return;
            particles[lastActiveParticle].Position.X = position.Y;
            particles[lastActiveParticle].Position.Z = position.X;
            particles[lastActiveParticle].Position.Y = 15.0f;
            particles[lastActiveParticle].Data.X = 16 + Orb;
            particles[lastActiveParticle].Data.Y = UserIndex;
            if (Docking)
                particles[lastActiveParticle].Data.Z = -12.0f;
            else
                particles[lastActiveParticle].Data.Z = -3.0f;
            particles[lastActiveParticle].Color = white;
            lastActiveParticle++;
        }
    }
}
