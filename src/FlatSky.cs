using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    /// <summary>
    /// A textured plane high over the water, one texture per map environment. The water draws it
    /// into its reflection map through the reflection matrix.
    /// </summary>
    public class FlatSky : DrawableGameComponent
    {
        VertexPositionTexture[] ppVertices;

        //each environment has its own sky
        Texture2D[] texture;
        int currentTexture;

        BasicEffect be;
        Matrix world;

        ICameraInterface camera;

        public FlatSky(Game game)
            : base(game)
        {
            // The unit quad is scaled to 3000 and placed 200 units over the water, centred over
            // the middle of a 1000 by 1000 map, so it still covers the view near the edges.
            world = Matrix.CreateScale(3000) * Matrix.CreateTranslation(new Vector3(500, 200, 500));
            game.Components.Add(this);
        }

        protected override void LoadContent()
        {
            camera = (ICameraInterface)Game.Services.GetService(typeof(ICameraInterface));

            ppVertices = new VertexPositionTexture[4];
            ppVertices[0] = new VertexPositionTexture(new Vector3(-1, 0, 1), new Vector2(0, 0));
            ppVertices[1] = new VertexPositionTexture(new Vector3(-1, 0, -1), new Vector2(0, 1));
            ppVertices[2] = new VertexPositionTexture(new Vector3(1, 0, 1), new Vector2(1, 0));
            ppVertices[3] = new VertexPositionTexture(new Vector3(1, 0, -1), new Vector2(1, 1));

            // Indexed by EnvType.
            texture = new Texture2D[3];
            texture[0] = Game.Content.Load<Texture2D>(@"textures\sky_original");
            texture[1] = Game.Content.Load<Texture2D>(@"textures\sky_rocky");
            texture[2] = Game.Content.Load<Texture2D>(@"textures\sky_lava");
            currentTexture = 0;

            be = new BasicEffect(GraphicsDevice);
            be.TextureEnabled = true;

            base.LoadContent();
        }

        public void ChangeCurrentTexture(EnvType envType)
        {
            currentTexture = (int)envType;
        }

        /// <summary>
        /// Draws the sky with the current camera; transformMatrix is the world transform, the
        /// reflection matrix when drawn into the water.
        /// </summary>
        public void myDraw(Matrix transformMatrix)
        {
            be.World = world * transformMatrix;
            be.View = camera.GetView();
            be.Projection = camera.GetProjection();
            be.Texture = texture[currentTexture];

            // The plane is seen from below, or from above once reflected, so both faces show.
            RasterizerState oldRasterizerState = GraphicsDevice.RasterizerState;
            GraphicsDevice.RasterizerState = RasterizerState.CullNone;

            for (int i = 0; i < be.CurrentTechnique.Passes.Count; i++)
            {
                be.CurrentTechnique.Passes[i].Apply();
                GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleStrip, ppVertices, 0, 2);
            }

            GraphicsDevice.RasterizerState = oldRasterizerState;
        }
    }
}
