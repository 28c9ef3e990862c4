using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace adrift
{
    /// <summary>
    /// Renders a plane below the waves. If this is missing then the waves rendering to infinity is washed away by the render target sorting algorithm
    /// and wont render at all
    /// </summary>
    public class OceanFLoor : DrawableGameComponent
    {
        VertexPositionTexture[] ppVertices;

        //each level of tracks has their own floor
        Texture2D[][] texture;
        int currentTimeOfDay;
        int currentTexture;

        BasicEffect be;
        Matrix world;

        ICameraInterface camera;

        public OceanFLoor(Game game)
            : base(game)
        {
            // The unit quad is scaled to 1000 and placed 100 units below the water, centred at
            // (500, 500).
            world = Matrix.CreateScale(1000) * Matrix.CreateTranslation(new Vector3(500, -100, 500));
            camera = (ICameraInterface)game.Services.GetService(typeof(ICameraInterface));
            game.Components.Add(this);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            //create vertices and load textures

            ppVertices = new VertexPositionTexture[4];
            ppVertices[0] = new VertexPositionTexture(new Vector3(-1, 0, 1), new Vector2(0, 0));
            ppVertices[1] = new VertexPositionTexture(new Vector3(-1, 0, -1), new Vector2(0, 1));
            ppVertices[2] = new VertexPositionTexture(new Vector3(1, 0, 1), new Vector2(1, 0));
            ppVertices[3] = new VertexPositionTexture(new Vector3(1, 0, -1), new Vector2(1, 1));

            // Each array is indexed first by EnvType and then by day (0) or night (1). The third
            // environment uses the same texture for both.
            texture = new Texture2D[3][];
            texture[0] = new Texture2D[2];
            texture[0][0] = Game.Content.Load<Texture2D>(@"water\textures\of_01");
            texture[0][1] = Game.Content.Load<Texture2D>(@"water\textures\of_01n");
            texture[1] = new Texture2D[2];
            texture[1][0] = Game.Content.Load<Texture2D>(@"water\textures\of_03");
            texture[1][1] = Game.Content.Load<Texture2D>(@"water\textures\of_03n");
            texture[2] = new Texture2D[2];
            texture[2][0] = Game.Content.Load<Texture2D>(@"water\textures\of_lava");
            texture[2][1] = Game.Content.Load<Texture2D>(@"water\textures\of_lava");

            currentTexture = 0;
            currentTimeOfDay = 0;

            //Create basic effect with just matricies and textures
            be = new BasicEffect(GraphicsDevice);

            base.LoadContent();
        }

        public void ChangeCurrentTexture(EnvType envType, bool DayOrNight) {
            // The EnvType value must fall between 0 and 2 to match the texture array.
            currentTexture = (int)envType;
            if (DayOrNight) currentTimeOfDay = 0; else currentTimeOfDay = 1;
        }

        /// <summary>
        /// Custom render for the water floor.
        /// </summary>
        /// <param name="transformMatrix"></param>
        public void myDraw(Matrix transformMatrix)
        {
            //create a view+projection+world matrix
            be.World = world * transformMatrix;
            be.View = camera.GetView();
            be.Projection = camera.GetProjection();

            
            //call the effect start
            be.Texture = texture[currentTexture][currentTimeOfDay];
            be.TextureEnabled = true;

            for (int i = 0; i < be.CurrentTechnique.Passes.Count; i++)
            {
                be.CurrentTechnique.Passes[i].Apply();

                //draw the original vertices
                GraphicsDevice.DrawUserPrimitives<VertexPositionTexture>(PrimitiveType.TriangleStrip, ppVertices, 0, 2);
            }
        }

    }
}
