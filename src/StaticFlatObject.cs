/*
 * Draws one textured square lying flat in the horizontal plane, placed by a fixed world matrix.
 * The constructor registers the component with the game and fetches the camera service;
 * LoadContent builds the four strip vertices and loads the texture named by fileName; myDraw then
 * combines the world matrix with the caller's transform and the camera's view and projection.
 * myDraw needs LoadContent to have run first.
 */
namespace adrift
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// Draw object of a flat piece of land in the water
    /// </summary>
    public class StaticFlatObject : DrawableGameComponent
    {
        private VertexPositionTexture[] ppVertices;
        private Texture2D texture;
        private BasicEffect be;
        private Matrix world;

        private bool upOrDown;

        public string fileName;

        private ICameraInterface camera;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="game"></param>
        /// <param name="FileName"></param>
        /// <param name="Scale"></param>
        /// <param name="Position"></param>
        /// <param name="Up"></param>
        public StaticFlatObject(Game game, string FileName, float Scale, Vector3 Position, bool Up)
            : base(game)
        {
            this.upOrDown = Up;
            this.fileName = FileName;
            // The quad spans -1 to 1 on X and Z, so Scale is half its side: Scale 10 gives a 20 by
            // 20 square centred on Position.
            world = Matrix.CreateScale(Scale) * Matrix.CreateTranslation(Position);

            // Looked up here rather than in LoadContent, so the camera service must already be
            // registered when this object is created.
            camera = (ICameraInterface)game.Services.GetService(typeof(ICameraInterface));

            game.Components.Add(this);
        }

        public override void Initialize()
        {          
            base.Initialize();
        }

        protected override void LoadContent()
        {
            ppVertices = new VertexPositionTexture[4];
            ppVertices[0] = new VertexPositionTexture(new Vector3(-1.0f, 0, 1.0f), new Vector2(0, 0));
            ppVertices[1] = new VertexPositionTexture(new Vector3(1.0f, 0, 1.0f), new Vector2(1, 0));
            ppVertices[2] = new VertexPositionTexture(new Vector3(-1.0f, 0, -1.0f), new Vector2(0, 1));
            ppVertices[3] = new VertexPositionTexture(new Vector3(1.0f, 0, -1.0f), new Vector2(1, 1));

            // Swapping vertices 1 and 2 keeps the same positions and texture mapping but reverses
            // the winding of both strip triangles, so the other face counts as front-facing.
            if (this.upOrDown)
            {
                ppVertices[1] = new VertexPositionTexture(new Vector3(-1.0f, 0, -1.0f), new Vector2(0, 1));
                ppVertices[2] = new VertexPositionTexture(new Vector3(1.0f, 0, 1.0f), new Vector2(1, 0));
            }       

            texture = this.Game.Content.Load<Texture2D>(fileName);
            be = new BasicEffect(base.GraphicsDevice);

            base.LoadContent();
        }

        public void myDraw(Matrix transformMatrix)
        {
            // The object's own world matrix is applied before the caller's transform.
            be.World = world * transformMatrix;
            be.View = camera.GetView();
            be.Projection = camera.GetProjection();
            be.Texture = texture;
            be.TextureEnabled = true;

            for (int i = 0; i < be.CurrentTechnique.Passes.Count; i++)
            {
                be.CurrentTechnique.Passes[i].Apply();

                this.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleStrip, ppVertices, 0, 2);
            }
            
        }
    }
}
