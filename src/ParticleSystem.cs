using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    /// <summary>
    /// GPU particle system of one PSType. Particles live in a ring split into four ranges by the
    /// first* indices: active [firstActive, firstNew) already on the GPU, new [firstNew, firstFree)
    /// waiting for upload, free [firstFree, firstRetired), retired [firstRetired, firstActive) dead
    /// but kept until the GPU is done with them. The shader moves, grows and fades each particle
    /// from its birth time, velocity and random values; the CPU only adds and retires them. One
    /// slot always stays empty so a full ring differs from an empty one.
    /// </summary>
    public class ParticleSystem : DrawableGameComponent
    {
        /// <summary>
        /// Seconds a particle stays retired after its life before its slot is reused.
        /// </summary>
        private static float gpuSafeTime = 0.1f;

        private PSType type;
        private ParticleSettings settings;

        private Effect particleEffect;
        private EffectParameter effectWorldViewProjectionParameter;
        private EffectParameter effectProjectionParameter;
        private EffectParameter effectViewportHeightParameter;
        private EffectParameter effectTimeParameter;
        private EffectParameter effectMinColorParameter;
        private EffectParameter effectMaxColorParameter;
        private EffectParameter effectTextureParameter;

        private Texture2D dayTexture;
        private Texture2D nightTexture;

        private BlendState blendState;

        private ICameraInterface camera;

        private ParticleVertex[] particles;
        private DynamicVertexBuffer vertexBuffer;
        private VertexDeclaration vertexDeclaration;

        private int firstActiveParticle;
        private int firstNewParticle;
        private int firstFreeParticle;
        private int firstRetiredParticle;

        /// <summary>
        /// Seconds since the system started; particles are stamped with it when added.
        /// </summary>
        private float currentTime;

        private static readonly Random random = new Random();

        public ParticleSystem(Game game, PSType Type)
            : base(game)
        {
            // Registering here makes Update run every frame. Drawing is not automatic and goes
            // through DrawPS.
            game.Components.Add(this);

            type = Type;
            settings = ObjectStore.CreateParticleSettings(type);
        }

        public override void Initialize()
        {
            // Allocated before base.Initialize, which calls LoadContent, where the vertex buffer
            // is sized from this array.
            particles = new ParticleVertex[settings.maxParticles];
            base.Initialize();
        }

        protected override void LoadContent()
        {
            camera = (ICameraInterface)Game.Services.GetService(typeof(ICameraInterface));
            LoadParticleEffect();

            blendState = new BlendState();
            blendState.ColorSourceBlend = settings.sourceBlend;
            blendState.AlphaSourceBlend = settings.sourceBlend;
            blendState.ColorDestinationBlend = settings.destinationBlend;
            blendState.AlphaDestinationBlend = settings.destinationBlend;

            vertexDeclaration = new VertexDeclaration(ParticleVertex.VertexElements);

            // One vertex per slot, so buffer offsets match array indices.
            vertexBuffer = new DynamicVertexBuffer(GraphicsDevice, vertexDeclaration, particles.Length, BufferUsage.WriteOnly);

            base.LoadContent();
        }

        private void LoadParticleEffect()
        {
            Effect effect = Game.Content.Load<Effect>(@"shaders\particleEffect");

            // Content.Load returns one shared instance per asset. The clone keeps this system's
            // parameters from changing the other systems.
            particleEffect = effect.Clone();

            EffectParameterCollection parameters = particleEffect.Parameters;

            effectWorldViewProjectionParameter = parameters["xWorldViewProjection"];
            effectProjectionParameter = parameters["xProjection"];
            effectViewportHeightParameter = parameters["xViewportHeight"];
            effectTimeParameter = parameters["xCurrentTime"];
            effectMinColorParameter = parameters["xMinColor"];
            effectMaxColorParameter = parameters["xMaxColor"];
            effectTextureParameter = parameters["xTexture"];

            // The rest of the preset is fixed for the life of the system.
            parameters["xDuration"].SetValue(settings.duration);
            parameters["xDurationRandomness"].SetValue(settings.durationRandomness);
            parameters["xGravity"].SetValue(settings.gravity);
            parameters["xEndVelocity"].SetValue(settings.endVelocity);
            parameters["xRotateSpeed"].SetValue(new Vector2(settings.minRotateSpeed, settings.maxRotateSpeed));
            parameters["xStartSize"].SetValue(new Vector2(settings.minStartSize, settings.maxStartSize));
            parameters["xEndSize"].SetValue(new Vector2(settings.minStartSize * settings.minEndSize,
                settings.maxStartSize * settings.maxEndSize));

            dayTexture = Game.Content.Load<Texture2D>(settings.textureNameDay);
            nightTexture = Game.Content.Load<Texture2D>(settings.textureNameNight);

            ChangeColor(settings.minColor, settings.maxColor, true);

            // Water spray is hidden once it falls back under the surface.
            if (settings.clipBelowWater)
                particleEffect.CurrentTechnique = particleEffect.Techniques["WaterParticles"];
            else
                particleEffect.CurrentTechnique = particleEffect.Techniques["Particles"];
        }

        /// <summary>
        /// dayOrNight true picks the day texture, false the night one.
        /// </summary>
        public void ChangeColor(Color minColor, Color maxColor, bool dayOrNight)
        {
            effectMinColorParameter.SetValue(minColor.ToVector4());
            effectMaxColorParameter.SetValue(maxColor.ToVector4());
            if (dayOrNight)
                effectTextureParameter.SetValue(dayTexture);
            else
                effectTextureParameter.SetValue(nightTexture);
        }

        public override void Update(GameTime gameTime)
        {
            currentTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

            RetireActiveParticles();
            FreeRetiredParticles();

            base.Update(gameTime);
        }

        /// <summary>
        /// Retires particles oldest first and stops at the first one younger than the preset's
        /// duration. A particle that dies before it was ever uploaded takes the new range with it,
        /// so it is never uploaded.
        /// </summary>
        private void RetireActiveParticles()
        {
            while (firstActiveParticle != firstFreeParticle)
            {
                if (currentTime < particles[firstActiveParticle].Time + settings.duration)
                    return;

                if (firstActiveParticle == firstNewParticle)
                    firstNewParticle = Next(firstNewParticle);

                firstActiveParticle = Next(firstActiveParticle);
            }
        }

        /// <summary>
        /// Frees retired slots once they have been dead for gpuSafeTime.
        /// </summary>
        private void FreeRetiredParticles()
        {
            while (firstRetiredParticle != firstActiveParticle)
            {
                if (currentTime < particles[firstRetiredParticle].Time + settings.duration + gpuSafeTime)
                    return;

                firstRetiredParticle = Next(firstRetiredParticle);
            }
        }

        private int Next(int index)
        {
            index++;
            if (index >= particles.Length)
                index = 0;
            return index;
        }

        /// <summary>
        /// Draws the living particles with the current camera; trans is the world transform (the
        /// identity, or a reflection).
        /// </summary>
        public void DrawPS(GameTime gameTime, Matrix trans)
        {
            GraphicsDevice device = GraphicsDevice;

            // Restore the vertex buffer contents if the graphics device was lost.
            if (vertexBuffer.IsContentLost)
                vertexBuffer.SetData(particles);

            // Uploading before drawing makes particles added since the last draw show in this
            // frame.
            if (firstNewParticle != firstFreeParticle)
                AddNewParticlesToVertexBuffer();

            // If there are any particles waiting to be drawn, draw them now.
            if (firstActiveParticle != firstFreeParticle)
            {
                Matrix projection = camera.GetProjection();
                effectWorldViewProjectionParameter.SetValue(trans * camera.GetView() * projection);
                effectProjectionParameter.SetValue(projection);
                effectViewportHeightParameter.SetValue((float)device.Viewport.Height);
                effectTimeParameter.SetValue(currentTime);

                // Particles blend by their preset and test depth without writing it, so they
                // do not hide each other.
                BlendState oldBlendState = device.BlendState;
                DepthStencilState oldDepthState = device.DepthStencilState;
                device.BlendState = blendState;
                device.DepthStencilState = DepthStencilState.DepthRead;

                device.SetVertexBuffer(vertexBuffer);

                for (int i = 0; i < particleEffect.CurrentTechnique.Passes.Count; i++)
                {
                    particleEffect.CurrentTechnique.Passes[i].Apply();

                    if (firstActiveParticle < firstFreeParticle)
                    {
                        // If the active particles are all in one consecutive range,
                        // we can draw them all in a single call.
                        device.DrawPrimitives(PrimitiveType.PointList,
                                              firstActiveParticle,
                                              firstFreeParticle - firstActiveParticle);
                    }
                    else
                    {
                        // If the active particle range wraps past the end of the queue
                        // back to the start, we must split them over two draw calls.
                        device.DrawPrimitives(PrimitiveType.PointList,
                                              firstActiveParticle,
                                              particles.Length - firstActiveParticle);

                        if (firstFreeParticle > 0)
                        {
                            device.DrawPrimitives(PrimitiveType.PointList,
                                                  0,
                                                  firstFreeParticle);
                        }
                    }
                }

                device.BlendState = oldBlendState;
                device.DepthStencilState = oldDepthState;
            }
        }

        /// <summary>
        /// Helper for uploading new particles from our managed
        /// array to the GPU vertex buffer.
        /// </summary>
        private void AddNewParticlesToVertexBuffer()
        {
            int stride = vertexDeclaration.VertexStride;

            if (firstNewParticle < firstFreeParticle)
            {
                // If the new particles are all in one consecutive range,
                // we can upload them all in a single call.
                vertexBuffer.SetData(firstNewParticle * stride, particles,
                                     firstNewParticle,
                                     firstFreeParticle - firstNewParticle,
                                     stride, SetDataOptions.NoOverwrite);
            }
            else
            {
                // If the new particle range wraps past the end of the queue
                // back to the start, we must split them over two upload calls.
                vertexBuffer.SetData(firstNewParticle * stride, particles,
                                     firstNewParticle,
                                     particles.Length - firstNewParticle,
                                     stride, SetDataOptions.NoOverwrite);

                if (firstFreeParticle > 0)
                {
                    vertexBuffer.SetData(0, particles,
                                         0, firstFreeParticle,
                                         stride, SetDataOptions.NoOverwrite);
                }
            }

            // Move the particles we just uploaded from the new to the active queue.
            firstNewParticle = firstFreeParticle;
        }

        /// <summary>
        /// Adds one particle at position. It keeps the preset's share of velocity and adds a random
        /// velocity from the preset scaled by speedScaler. sizeScaler is the radius of the area it
        /// is scattered over, so bigger effects spread wider; 0 puts it exactly at position. The
        /// particle is dropped silently when the ring is full.
        /// </summary>
        public void AddParticle(Vector3 position, Vector3 velocity, float sizeScaler, float speedScaler)
        {
            int nextFreeParticle = Next(firstFreeParticle);

            // If there are no free particles, we just have to give up.
            if (nextFreeParticle == firstRetiredParticle)
                return;

            velocity *= settings.emitterVelocitySensitivity;

            // A random horizontal direction and speed, plus a random upward speed.
            float horizontalVelocity = MathHelper.Lerp(settings.minHorizontalVelocity,
                settings.maxHorizontalVelocity, (float)random.NextDouble()) * speedScaler;
            double horizontalAngle = random.NextDouble() * MathHelper.TwoPi;

            velocity.X += horizontalVelocity * (float)Math.Cos(horizontalAngle);
            velocity.Z += horizontalVelocity * (float)Math.Sin(horizontalAngle);
            velocity.Y += MathHelper.Lerp(settings.minVerticalVelocity,
                settings.maxVerticalVelocity, (float)random.NextDouble()) * speedScaler;

            double scatterAngle = random.NextDouble() * MathHelper.TwoPi;
            float scatter = (float)random.NextDouble() * sizeScaler;
            position.X += scatter * (float)Math.Cos(scatterAngle);
            position.Z += scatter * (float)Math.Sin(scatterAngle);

            // The shader uses these for life, size, rotation and colour of each particle.
            Color randomValues = new Color(random.Next(255), random.Next(255),
                random.Next(255), random.Next(255));

            particles[firstFreeParticle].Position = position;
            particles[firstFreeParticle].Velocity = velocity;
            particles[firstFreeParticle].Random = randomValues;
            particles[firstFreeParticle].Time = currentTime;

            firstFreeParticle = nextFreeParticle;
        }
    }
}
