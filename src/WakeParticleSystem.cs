using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace adrift {
    /// <summary>
    /// Ring buffer of point particles split into four ranges by the first* indices, each
    /// range wrapping past the array's end. Forward mode adds at firstFreeParticle and moves every
    /// index up. Reversed mode adds just below firstNewParticle and moves every index down. One
    /// slot always stays empty so a full ring differs from an empty one: with maxParticles 4, at
    /// most 3 particles live.
    /// </summary>
    public class WakeParticleSystem : DrawableGameComponent {
        /// <summary>
        /// A retired slot is freed only once this many milliseconds have passed since its birth
        /// stamp.
        /// </summary>
        private static float gpuSafeTime = 100f;

        public int maxParticles;
        public string TextureName = null;
        public float uploadedFirstNew;
        public float uploadedFirstActive;

        private Texture2D texture;

        //were we draw from the beginning of the array (reversed = false) or the end (reversed = true)
        private bool reversed;
        //Wake or Explosions
        private bool wakeOrExplosion;

        /// <summary>
        /// lifeTime is also the age in milliseconds at which a particle retires.
        /// </summary>
        private float growUp, dieOff, lifeTime; //used in particle shader

        //Rest of the wake system
        private Effect particleEffect;
        private EffectParameter effectTimeParameter;
        private EffectParameter effectWaterCenter;
        private EffectParameter effectWaterSize;

        private IWaterInterface water;

        private WakeVertex[] particles;
        private DynamicVertexBuffer vertexBuffer;
        private VertexDeclaration vertexDeclaration;

        private int firstActiveParticle;
        private int firstNewParticle;
        private int firstFreeParticle;
        private int firstRetiredParticle;

        private static readonly Random random = new Random();

        public WakeParticleSystem(Microsoft.Xna.Framework.Game game, bool Reversed, bool WakeOrExplosion, int MaxParticles, float GrowUp, float DieOff, float LifeTime)
            : base(game) {
            // Registering here makes Update run every frame. Drawing is not automatic and goes
            // through DrawPS.
            game.Components.Add(this);

            reversed = Reversed;
            wakeOrExplosion = WakeOrExplosion;
            maxParticles = MaxParticles;
            growUp = GrowUp;
            dieOff = DieOff;
            lifeTime = LifeTime;
        }

        public override void Initialize() {
            // This must be allocated before base.Initialize, which calls LoadContent, where the
            // vertex buffer is sized from this array.
            particles = new WakeVertex[maxParticles];
            base.Initialize();
        }

        protected override void LoadContent() {
            water = (IWaterInterface)(Game.Services.GetService(typeof(IWaterInterface)));
            LoadParticleEffect();
            vertexDeclaration = new VertexDeclaration(WakeVertex.VertexElements);

            // One vertex per slot, so buffer offsets match array indices.
            vertexBuffer = new DynamicVertexBuffer(GraphicsDevice, vertexDeclaration, particles.Length, BufferUsage.WriteOnly);

            base.LoadContent();
        }

        private void LoadParticleEffect() {
            Effect effect = Game.Content.Load<Effect>(@"shaders\wakeParticleEffect");

            // Content.Load returns one shared instance per asset. The clone keeps this system's
            // parameters and technique from changing other systems that load the same effect.
            particleEffect = effect.Clone();

            EffectParameterCollection parameters = particleEffect.Parameters;

            effectTimeParameter = parameters["xTime"];
            effectWaterCenter = parameters["xWaterCenter"];
            effectWaterSize = parameters["xWaterSize"];

            //this is for passing in the inner wake information for the sake of size determination (for wakeParticleEffect)
            parameters["xGrowUp"].SetValue(growUp);
            parameters["xDieOff"].SetValue(dieOff);
            parameters["xLifeTime"].SetValue(lifeTime);

            texture = Game.Content.Load<Texture2D>(@"water\textures\wake");
            parameters["xWakeMap"].SetValue(texture);

            //the backwards steaming wake particle effect
            if (wakeOrExplosion)
                particleEffect.CurrentTechnique = particleEffect.Techniques["Ripples"];
            else
                particleEffect.CurrentTechnique = particleEffect.Techniques["Explosion"];
        }

        public override void Update(GameTime gameTime) {
            if (reversed) {
                ReverseRetireActiveParticles(gameTime);
                ReverseFreeRetiredParticles(gameTime);
            } else {
                RetireActiveParticles(gameTime);
                FreeRetiredParticles(gameTime);
            }
        }

        /// <summary>
        /// This helper loop checks the active particles, and retires those
        /// that are meeting certain conditions to be retired
        /// </summary>
        /// <param name="gt"></param>
        private void RetireActiveParticles(GameTime gt) {
            // Forward layout: active [firstActive, firstNew), new [firstNew, firstFree), free
            // [firstFree, firstRetired), retired [firstRetired, firstActive). Active particles run
            // oldest first, and Data.W holds the birth time in milliseconds. The scan stops at the
            // first particle younger than lifeTime.
            while (firstActiveParticle != firstNewParticle) {
                // Is this particle old enough to retire?
                if (gt.TotalGameTime.TotalMilliseconds < particles[firstActiveParticle].Data.W + lifeTime)
                    return;

                firstActiveParticle++;

                if (firstActiveParticle >= particles.Length)
                    firstActiveParticle = 0;
            }
        }

        /// <summary>
        /// Reversed layout: new [firstNew, firstActive), active [firstActive, firstRetired),
        /// retired [firstRetired, firstFree), free [firstFree, firstNew). The oldest active
        /// particle sits just below firstRetiredParticle, so that slot is tested and the boundary
        /// moves down.
        /// </summary>
        private void ReverseRetireActiveParticles(GameTime gt) {
            while (firstActiveParticle != firstRetiredParticle) {
                int firstRetiredTemp = firstRetiredParticle - 1;
                if (firstRetiredTemp < 0)
                    firstRetiredTemp = particles.Length - 1;
                // Is this particle old enough to retire?
                if (gt.TotalGameTime.TotalMilliseconds < particles[firstRetiredTemp].Data.W + lifeTime)
                    return;

                firstRetiredParticle--;

                if (firstRetiredParticle < 0)
                    firstRetiredParticle = particles.Length - 1;
            }
        }

        /// <summary>
        /// This helper loop checks the retired particles, and frees those
        /// </summary>
        /// <param name="gt"></param>
        private void FreeRetiredParticles(GameTime gt) {
            // Frees from the oldest retired slot and stops at the first one retired (at its birth
            // stamp plus lifeTime) under gpuSafeTime ago.
            while (firstRetiredParticle != firstActiveParticle) {
                if (gt.TotalGameTime.TotalMilliseconds < particles[firstRetiredParticle].Data.W + lifeTime + gpuSafeTime)
                    return;

                if (reversed) {
                    firstRetiredParticle--;

                    if (firstRetiredParticle < 0)
                        firstRetiredParticle = particles.Length - 1;
                } else {
                    firstRetiredParticle++;

                    if (firstRetiredParticle >= particles.Length)
                        firstRetiredParticle = 0;
                }
            }
        }

        /// <summary>
        /// Mirrors the forward freeing downward, testing the slot just below firstFreeParticle.
        /// </summary>
        private void ReverseFreeRetiredParticles(GameTime gt) {
            while (firstRetiredParticle != firstFreeParticle) {
                int firstFreeTemp = firstFreeParticle - 1;
                if (firstFreeTemp < 0)
                    firstFreeTemp = particles.Length - 1;

                if (gt.TotalGameTime.TotalMilliseconds < particles[firstFreeTemp].Data.W + lifeTime + gpuSafeTime)
                    return;

                firstFreeParticle--;

                if (firstFreeParticle < 0)
                    firstFreeParticle = particles.Length - 1;
            }
        }

        /// <summary>
        /// The owner calls this once per userIndex, because water size and centre are read per user
        /// on each draw.
        /// </summary>
        public void DrawPS(int userIndex, GameTime gameTime) {
            if (reversed)
                ReverseDrawParticles(userIndex, gameTime);
            else
                DrawParticles(userIndex, gameTime);
        }

        private void DrawParticles(int userIndex, GameTime gameTime) {
            GraphicsDevice device = GraphicsDevice;

            effectWaterSize.SetValue(water.GetWaterSize(userIndex));
            effectWaterCenter.SetValue(water.GetWaterCenter(userIndex));
           
            // The shader gets the current time in milliseconds to compare with each particle's
            // birth stamp.
            effectTimeParameter.SetValue((float)gameTime.TotalGameTime.TotalMilliseconds);

            // Restore the vertex buffer contents if the graphics device was lost.
            if (vertexBuffer.IsContentLost) {
                // Device loss discards the buffer, so the whole array is rewritten, including
                // slots not yet uploaded.
                vertexBuffer.SetData(particles);
            }

            // If there are any particles waiting in the newly added queue,
            // we'd better upload them to the GPU ready for drawing.
            if (firstNewParticle != firstFreeParticle) {
                // Uploading before drawing makes particles added since the last draw show in this
                // frame.
                AddNewParticlesToVertexBuffer();
            }

            // If there are any particles waiting to be drawn, draw them now.
            if (firstActiveParticle != firstFreeParticle) {
                // Tell the GPU to read from our current vertex buffer.
                device.SetVertexBuffer(vertexBuffer);

                // After the upload firstNewParticle equals firstFreeParticle, so this draws
                // [firstActive, firstFree).
                for (int i = 0; i < particleEffect.CurrentTechnique.Passes.Count; i++) {
                    particleEffect.CurrentTechnique.Passes[i].Apply();

                    if (firstActiveParticle < firstFreeParticle) {
                        // If the active particles are all in one consecutive range,
                        // we can draw them all in a single call.
                        device.DrawPrimitives(PrimitiveType.PointList,
                                              firstActiveParticle,
                                              firstFreeParticle - firstActiveParticle);
                    } else {
                        // If the active particle range wraps past the end of the queue
                        // back to the start, we must split them over two draw calls.
                        device.DrawPrimitives(PrimitiveType.PointList,
                                              firstActiveParticle,
                                              particles.Length - firstActiveParticle);
                        // Skipped when the range ends exactly at the array's end, since nothing
                        // then wraps to slot 0.
                        if (firstFreeParticle > 0) {
                            device.DrawPrimitives(PrimitiveType.PointList,
                                                  0,
                                                  firstFreeParticle);
                        }
                    }
                }
            }
        }

        private void ReverseDrawParticles(int userIndex, GameTime gameTime) {
            GraphicsDevice device = GraphicsDevice;

            effectWaterSize.SetValue(water.GetWaterSize(userIndex));
            effectWaterCenter.SetValue(water.GetWaterCenter(userIndex));

            effectTimeParameter.SetValue((float)gameTime.TotalGameTime.TotalMilliseconds);

            // Restore the vertex buffer contents if the graphics device was lost.
            if (vertexBuffer.IsContentLost) {
                vertexBuffer.SetData(particles);
            }

            // If there are any particles waiting in the newly added queue,
            // we'd better upload them to the GPU ready for drawing.
            if (firstNewParticle != firstActiveParticle) {
                ReverseAddNewParticlesToVertexBuffer();
            }

            // If there are any particles waiting to be drawn, draw them now.
            if (firstActiveParticle != firstRetiredParticle) {
                // Draws [firstActive, firstRetired). Retired particles are no longer drawn, though
                // their slots are not yet free.

                // Tell the GPU to read from our current vertex buffer.
                device.SetVertexBuffer(vertexBuffer);

                for (int i = 0; i < particleEffect.CurrentTechnique.Passes.Count; i++) {
                    particleEffect.CurrentTechnique.Passes[i].Apply();

                    if (firstActiveParticle < firstRetiredParticle) {
                        // If the active particles are all in one consecutive range,
                        // we can draw them all in a single call.
                        device.DrawPrimitives(PrimitiveType.PointList,
                                              firstActiveParticle,
                                              firstRetiredParticle - firstActiveParticle);
                    } else {
                        // If the active particle range wraps past the end of the queue
                        // back to the start, we must split them over two draw calls.
                        device.DrawPrimitives(PrimitiveType.PointList,
                                              firstActiveParticle,
                                              particles.Length - firstActiveParticle);
                        if (firstRetiredParticle > 0) {
                            device.DrawPrimitives(PrimitiveType.PointList,
                                                  0,
                                                  firstRetiredParticle);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Helper for uploading new particles from our managed
        /// array to the GPU vertex buffer.
        /// </summary>
        private void AddNewParticlesToVertexBuffer() {
            int stride = WakeVertex.SizeInBytes;

            // NoOverwrite writes only the new slots and leaves vertices already in use untouched.
            if (firstNewParticle < firstFreeParticle) {
                // If the new particles are all in one consecutive range,
                // we can upload them all in a single call.
                vertexBuffer.SetData(firstNewParticle * stride, particles,
                                     firstNewParticle,
                                     firstFreeParticle - firstNewParticle,
                                     stride, SetDataOptions.NoOverwrite);
            } else {
                // If the new particle range wraps past the end of the queue
                // back to the start, we must split them over two upload calls.
                vertexBuffer.SetData(firstNewParticle * stride, particles,
                                     firstNewParticle,
                                     particles.Length - firstNewParticle,
                                     stride, SetDataOptions.NoOverwrite);

                if (firstFreeParticle > 0) {
                    vertexBuffer.SetData(0, particles,
                                         0, firstFreeParticle,
                                         stride, SetDataOptions.NoOverwrite);
                }
            }

            // Move the particles we just uploaded from the new to the active queue.
            firstNewParticle = firstFreeParticle;
        }

        private void ReverseAddNewParticlesToVertexBuffer() {
            int stride = WakeVertex.SizeInBytes;
            // uploadedFirstNew and uploadedFirstActive record both indices as of the latest upload. Nothing here reads
            // them.
            uploadedFirstNew = firstNewParticle;
            uploadedFirstActive = firstActiveParticle;
            if (firstNewParticle < firstActiveParticle) {
                // If the new particles are all in one consecutive range,
                // we can upload them all in a single call.
                vertexBuffer.SetData(firstNewParticle * stride, particles,
                                     firstNewParticle,
                                     firstActiveParticle - firstNewParticle,
                                     stride, SetDataOptions.NoOverwrite);
            } else {
                // If the new particle range wraps past the end of the queue
                // back to the start, we must split them over two upload calls.
                vertexBuffer.SetData(firstNewParticle * stride, particles,
                                     firstNewParticle,
                                     particles.Length - firstNewParticle,
                                     stride, SetDataOptions.NoOverwrite);

                if (firstActiveParticle > 0) {
                    vertexBuffer.SetData(0, particles,
                                         0, firstActiveParticle,
                                         stride, SetDataOptions.NoOverwrite);
                }
            }

            // Move the particles we just uploaded from the new to the active queue.
            firstActiveParticle = firstNewParticle;
        }

        /// <summary>
        /// The particle is dropped silently when the ring is full. Data packs X size, Y blend
        /// factor, Z a random value in [0,1) and W the birth time in milliseconds.
        /// </summary>
        public void AddParticle(float Size, Vector2 Position, float BlendFactor, GameTime gm) {
            if (reversed)
                ReverseAddParticleHelper(Size, Position, BlendFactor, gm);
            else
                AddParticleHelper(Size, Position, BlendFactor, gm);
        }

        private void AddParticleHelper(float Size, Vector2 Position, float BlendFactor, GameTime gm) {
            int nextFreeParticle = firstFreeParticle + 1;

            if (nextFreeParticle >= particles.Length)
                nextFreeParticle = 0;

            // If there are no free particles, we just have to give up.
            if (nextFreeParticle == firstRetiredParticle)
                return;

            particles[firstFreeParticle].Position = Position;
            particles[firstFreeParticle].Data = new Vector4(Size, BlendFactor, (float)random.NextDouble(), (float)gm.TotalGameTime.TotalMilliseconds);

            firstFreeParticle = nextFreeParticle;
        }

        private void ReverseAddParticleHelper(float Size, Vector2 Position, float BlendFactor, GameTime gm) {
            // Claims the slot below firstNewParticle. It is refused when that slot is
            // firstFreeParticle, which keeps the one empty gap.
            int nextFreeParticle = firstNewParticle - 1;

            if (nextFreeParticle < 0)
                nextFreeParticle = particles.Length - 1;

            // If there are no free particles, we just have to give up.
            if (nextFreeParticle == firstFreeParticle)
                return;

            particles[nextFreeParticle].Position = Position;
            particles[nextFreeParticle].Data = new Vector4(Size, BlendFactor, (float)random.NextDouble(), (float)gm.TotalGameTime.TotalMilliseconds);

            firstNewParticle = nextFreeParticle;
        }
    }
}
