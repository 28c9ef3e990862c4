/*
 * Draws wireframe spheres in 3D as three crossed circle outlines, using one shared unit circle
 * that lives on the GPU. The constructor adds the renderer to the game's components and registers
 * it as the ISphereDrawInterface service. Initialize looks up the camera service, creates the
 * effect and builds the vertex and index buffers through CreateShape and InitializeLineStrip.
 * Initialize must run before Draw or DrawShoot, because both use the effect, buffers and camera it
 * sets up. Both draw methods scale and place the circle, draw it once facing the camera axis and
 * twice turned 90 degrees, then put back the device states they changed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace adrift
{
    class SphereRenderer : GameComponent, ISphereDrawInterface
    {
        /// <summary>
        /// The draw calls pass the literal 33 as the vertex count, which equals CIRCLE_NUM_POINTS +
        /// 1 for this value.
        /// </summary>
        const int CIRCLE_NUM_POINTS = 32; // The number of points in the circle outline.

        /// <summary>
        /// Pi/2 radians; Draw and DrawShoot use it to turn the base circle into the other two
        /// planes.
        /// </summary>
        public static float RADIANS_FOR_90DEGREES = MathHelper.ToRadians(90);
        public static float RADIANS_FOR_180DEGREES = RADIANS_FOR_90DEGREES * 2;

        protected VertexBuffer buffer;
        protected VertexDeclaration vertexDecl;
        /// <summary>
        /// Kept so each method can look up the graphics device service when it runs.
        /// </summary>
        private Game _gameInstance = null;
        private BasicEffect basicEffect;
        private IndexBuffer _indexBuffer;
        /// <summary>
        /// Index 0 is the centre point and indices 1 to CIRCLE_NUM_POINTS are the ring, as
        /// CreateShape fills them.
        /// </summary>
        private VertexPositionNormalTexture[] _vertices;
        /// <summary>
        /// Supplies the view and projection matrices for every draw and is resolved in Initialize.
        /// </summary>
        private ICameraInterface camera;

        /// <summary>
        /// Adding itself to Components is what lets the game call Initialize on it later.
        /// </summary>
        public SphereRenderer(Game game)
            : base(game)
        {
            _gameInstance = game;
            game.Components.Add(this);
            game.Services.AddService(typeof(ISphereDrawInterface), this);
        }

        public override void Initialize()
        {
            // The camera service has to be registered before this component is initialized.
            this.camera = ((ICameraInterface)base.Game.Services.GetService(typeof(ICameraInterface)));
            IGraphicsDeviceService graphicsService = (IGraphicsDeviceService)_gameInstance.Services.GetService(typeof(IGraphicsDeviceService));
            this.basicEffect = new BasicEffect(graphicsService.GraphicsDevice);
            this.CreateShape();
        }

        public void CreateShape()
        {
            IGraphicsDeviceService graphicsService = (IGraphicsDeviceService)_gameInstance.Services.GetService(typeof(IGraphicsDeviceService));
            this.vertexDecl = VertexPositionNormalTexture.VertexDeclaration;
            // The angle step between ring points: 2π/32 ≈ 0.196 rad, or 11.25°.
            double theta = MathHelper.TwoPi / CIRCLE_NUM_POINTS;
            this._vertices = new VertexPositionNormalTexture[CIRCLE_NUM_POINTS + 1];
            // The centre vertex is never referenced, because the index buffer starts at 1.
            _vertices[0] = new VertexPositionNormalTexture(Vector3.Zero, Vector3.Forward, new Vector2(1, 1));
            for (int i = 1; i <= CIRCLE_NUM_POINTS; i++)
            {
                // Using x = sin and y = cos puts the ring in the XY plane and runs it clockwise
                // from the top. For example, i = 8 gives (1, 0), and i = 32 gives 2π, which lands
                // back on (0, 1). Rounding to four decimals turns values like sin(2π) ≈ -2.4e-16
                // into exact 0.
                float x = (float)Math.Round(Math.Sin((theta * i)), 4);
                float y = (float)Math.Round(Math.Cos(theta * i), 4);
                Vector3 pos = new Vector3(x, y, 0);
                _vertices[i] = new VertexPositionNormalTexture(pos, Vector3.Forward, new Vector2());
            }
            this.buffer = new VertexBuffer(graphicsService.GraphicsDevice, this.vertexDecl, _vertices.Length
                , BufferUsage.None);
            this.buffer.SetData(this._vertices);
            // The index buffer refers to vertex positions, so it is built after the vertex layout
            // is fixed.
            this.InitializeLineStrip();
        }

        void InitializeLineStrip()
        {
            IGraphicsDeviceService graphicsService = (IGraphicsDeviceService)_gameInstance.Services.GetService(typeof(IGraphicsDeviceService));
            // Now that we have an array of points, we have to tell the GPU what order to draw them. This
            // array is indices pointing to the array of vertices. We want a line that connects each point,
            // and then goes back to the first.
            short[] circleLineStripIndices = new short[CIRCLE_NUM_POINTS + 1];
            // Entry i points at ring vertex i + 1, so the strip visits vertices 1 to 32 in order.
            for (int i = 0; i < CIRCLE_NUM_POINTS; i++)
            {
                circleLineStripIndices[i] = (short)(i + 1);
            }
            // The extra 33rd index repeats vertex 1 to close the loop. This gives 32 line
            // segments, which matches the primitive count CIRCLE_NUM_POINTS used when drawing.
            circleLineStripIndices[CIRCLE_NUM_POINTS] = 1; // Go back to starting point
            // (We want to connect back to start)
            // Now initialize an index buffer
            _indexBuffer = new IndexBuffer(graphicsService.GraphicsDevice, IndexElementSize.SixteenBits,
                circleLineStripIndices.Length, BufferUsage.None);
            _indexBuffer.SetData(circleLineStripIndices);
        }

        /// <summary>
        /// Nothing is drawn when the sphere is null.
        /// </summary>
        public void Draw(Sphere bs, Color color)
        {
            #region Setup
            IGraphicsDeviceService graphicsService = (IGraphicsDeviceService)_gameInstance.Services.GetService(typeof(IGraphicsDeviceService));
            GraphicsDevice graphic = graphicsService.GraphicsDevice;

            if (bs != null)
            {
                // The circle has radius 1, so scaling by the radius gives the sphere's size.
                Matrix scale = Matrix.CreateScale(bs.radius);
                // The axes are swapped here: the sphere's Y becomes world X, its X becomes world
                // Z, and the height comes from Config. A position of (X = 5, Y = 2) lands at (2,
                // SphereHeight, 5).
                Matrix world = Matrix.CreateTranslation(bs.spherePosition.Y, Config.SphereHeight, bs.spherePosition.X);
                // Turning about Y moves the XY circle into the YZ plane, and turning about X (next
                // line) moves it into the horizontal XZ plane.
                Matrix rotationY = Matrix.CreateRotationY(RADIANS_FOR_90DEGREES);
                Matrix rotationX = Matrix.CreateRotationX(RADIANS_FOR_90DEGREES);

                // These states are saved so the cleanup block can restore them for whatever draws
                // next.
                DepthStencilState oldDepth = graphic.DepthStencilState;
                BlendState oldBlend = graphic.BlendState;
                RasterizerState old = graphic.RasterizerState;

                graphic.DepthStencilState = DepthStencilState.Default;
                // Non-premultiplied blending lets the effect's Alpha, taken from color.A, fade the
                // lines.
                graphic.BlendState = BlendState.NonPremultiplied;
                graphic.RasterizerState = RasterizerState.CullCounterClockwise;
                #endregion
                basicEffect.EnableDefaultLighting();
                basicEffect.View = this.camera.GetView();
                basicEffect.Projection = this.camera.GetProjection();
                for (int i = 0; i < basicEffect.CurrentTechnique.Passes.Count; i++)
                {
                    basicEffect.CurrentTechnique.Passes[i].Apply();

                    // Vertex source and indices are set again inside each pass so the draw calls do
                    // not depend on what other drawing left bound on the device.
                    graphic.SetVertexBuffer(this.buffer);
                    graphic.Indices = this._indexBuffer;
                    #region Legacy vertice mapping
                    // This maps the byte alpha to 0..1, so A = 128 gives about 0.502.
                    basicEffect.Alpha = color.A / 255f;
                    // XNA multiplies row vectors, so the scale is applied first and the
                    // translation last.
                    basicEffect.World = scale * world;
                    basicEffect.DiffuseColor = color.ToVector3();
                    // The pass is applied again after World and DiffuseColor change, so the draw
                    // uses the new values and not the earlier ones.
                    basicEffect.CurrentTechnique.Passes[i].Apply();
                    // 33 is vertices length
                    // 32 is num points in sphere
                    graphic.DrawIndexedPrimitives(PrimitiveType.LineStrip, 0, 0, 33, 0, CIRCLE_NUM_POINTS);
                    // The rotation comes first in the product so the circle turns about its own
                    // centre before it is scaled and moved.
                    basicEffect.World = rotationY * scale * world;
                    // The two side circles are drawn at half brightness, which sets them apart
                    // from the first circle.
                    basicEffect.DiffuseColor = color.ToVector3() * 0.5f;
                    basicEffect.CurrentTechnique.Passes[i].Apply();
                    // 33 is vertices length
                    // 32 is num points in sphere
                    graphic.DrawIndexedPrimitives(PrimitiveType.LineStrip, 0, 0, 33, 0, CIRCLE_NUM_POINTS);
                    basicEffect.World = rotationX * scale * world;
                    basicEffect.DiffuseColor = color.ToVector3() * 0.5f;
                    basicEffect.CurrentTechnique.Passes[i].Apply();
                    // 33 is vertices length
                    // 32 is num points in sphere
                    graphic.DrawIndexedPrimitives(PrimitiveType.LineStrip, 0, 0, 33, 0, CIRCLE_NUM_POINTS);
                    #endregion
                }

                #region Cleanup state
                // This restores the states saved before drawing.
                graphic.DepthStencilState = oldDepth;
                graphic.BlendState = oldBlend;
                graphic.RasterizerState = old;
                #endregion
            }
        }
        /// <summary>
        /// Does the same as Draw for a ShootingPosition, but with a fixed radius in place of one
        /// read from the object. A null shoot draws nothing.
        /// </summary>
        public void DrawShoot(ShootingPosition shoot, Color color)
        {
            #region Setup
            IGraphicsDeviceService graphicsService = (IGraphicsDeviceService)_gameInstance.Services.GetService(typeof(IGraphicsDeviceService));
            GraphicsDevice graphic = graphicsService.GraphicsDevice;

            if (shoot != null)
            {
                // The fixed radius of 3 world units is used because the circle is a unit circle.
                Matrix scale = Matrix.CreateScale(3);
                // The axes are swapped the same way as in Draw, with position Y mapped to world X
                // and X to world Z.
                Matrix world = Matrix.CreateTranslation(shoot.spherePosition.Y, Config.SphereHeight, shoot.spherePosition.X);
                Matrix rotationY = Matrix.CreateRotationY(RADIANS_FOR_90DEGREES);
                Matrix rotationX = Matrix.CreateRotationX(RADIANS_FOR_90DEGREES);

                // These states are saved here and restored after the loop.
                DepthStencilState oldDepth = graphic.DepthStencilState;
                BlendState oldBlend = graphic.BlendState;
                RasterizerState old = graphic.RasterizerState;

                graphic.DepthStencilState = DepthStencilState.Default;
                graphic.BlendState = BlendState.NonPremultiplied;
                graphic.RasterizerState = RasterizerState.CullCounterClockwise;
                #endregion
                basicEffect.EnableDefaultLighting();
                basicEffect.View = this.camera.GetView();
                basicEffect.Projection = this.camera.GetProjection();
                for (int i = 0; i < basicEffect.CurrentTechnique.Passes.Count; i++)
                {
                    basicEffect.CurrentTechnique.Passes[i].Apply();

                    graphic.SetVertexBuffer(this.buffer);
                    graphic.Indices = this._indexBuffer;
                    #region Legacy vertice mapping
                    basicEffect.Alpha = color.A / 255f;
                    // The first circle has scale then translation, with no rotation.
                    basicEffect.World = scale * world;
                    basicEffect.DiffuseColor = color.ToVector3();
                    basicEffect.CurrentTechnique.Passes[i].Apply();
                    // 33 is vertices length
                    // 32 is num points in sphere
                    graphic.DrawIndexedPrimitives(PrimitiveType.LineStrip, 0, 0, 33, 0, CIRCLE_NUM_POINTS);
                    basicEffect.World = rotationY * scale * world;
                    // The side circles use half the colour, as in Draw.
                    basicEffect.DiffuseColor = color.ToVector3() * .5f;
                    basicEffect.CurrentTechnique.Passes[i].Apply();
                    // 33 is vertices length
                    // 32 is num points in sphere
                    graphic.DrawIndexedPrimitives(PrimitiveType.LineStrip, 0, 0, 33, 0, CIRCLE_NUM_POINTS);
                    basicEffect.World = rotationX * scale * world;
                    basicEffect.DiffuseColor = color.ToVector3() * 0.5f;
                    basicEffect.CurrentTechnique.Passes[i].Apply();
                    // 33 is vertices length
                    // 32 is num points in sphere
                    graphic.DrawIndexedPrimitives(PrimitiveType.LineStrip, 0, 0, 33, 0, CIRCLE_NUM_POINTS);
                    #endregion
                }

                #region Cleanup state
                // This puts back the depth, blend and rasterizer states saved before drawing.
                graphic.DepthStencilState = oldDepth;
                graphic.BlendState = oldBlend;
                graphic.RasterizerState = old;
                #endregion
            }
        }
    }
}
