using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    /// <summary>
    /// The four buoy lines round the map's edges. They run round the map in one loop, left wall
    /// up the x = 0 edge, top wall along y = size.Y, right wall down x = size.X and bottom wall
    /// back along y = 0, each pushing inward. Vessels that cross a line are kicked back inside it.
    /// </summary>
    public class WallControl : DrawableGameComponent, IWallInterface
    {
        private const float buoyRadius = 1.2f;
        private const float buoyHeight = 3f;

        private Wall[] walls;

        private ICameraInterface camera;
        private BasicEffect effect;
        private VertexPositionColor[] buoyVertices;
        private int noBuoyVertices;

        public WallControl(Game game)
            : base(game)
        {
            game.Components.Add(this);
            game.Services.AddService(typeof(IWallInterface), this);

            walls = new Wall[4];
            walls[0] = new LeftWall(Vector2.Zero, 1000);
            walls[1] = new TopWall(new Vector2(0, 1000), 1000);
            walls[2] = new RightWall(new Vector2(1000, 1000), 1000);
            walls[3] = new BottomWall(new Vector2(1000, 0), 1000);
        }

        protected override void LoadContent()
        {
            camera = (ICameraInterface)Game.Services.GetService(typeof(ICameraInterface));

            effect = new BasicEffect(GraphicsDevice);
            effect.VertexColorEnabled = true;

            CreateBuoys();

            base.LoadContent();
        }

        /// <summary>
        /// Places the walls on the edges of the map, which spans (0, 0) to its size.
        /// </summary>
        public void LoadMap(Map map)
        {
            Vector2 size = map.size;
            walls[0].RecreateWall(Vector2.Zero, size.Y);
            walls[1].RecreateWall(new Vector2(0, size.Y), size.X);
            walls[2].RecreateWall(size, size.Y);
            walls[3].RecreateWall(new Vector2(size.X, 0), size.X);

            CreateBuoys();
        }

        /// <summary>
        /// Pushes each of the boat's spheres that crossed a wall back inside it, at once, and
        /// bounces the boat off with the speed it hit the wall with.
        /// </summary>
        public void CheckVesselCollision(Vessel boat, GameTime gm)
        {
            for (int w = 0; w < walls.Length; w++)
            {
                Wall wall = walls[w];
                float deepest = 0;
                int di = 0, dj = 0;

                // The outer sphere of each group is only a quick test; its inner spheres from
                // index 1 decide how far the boat went through.
                for (int i = 0; i < boat.spheres.Count; i++)
                    if (boat.spheres[i].Count > 0 &&
                        wall.IsClose(boat.spheres[i][0].spherePosition, boat.spheres[i][0].radius))
                        for (int j = 1; j < boat.spheres[i].Count; j++)
                        {
                            Sphere s = boat.spheres[i][j];
                            float behind = wall.IsBehind(s.spherePosition, s.radius);
                            if (behind > deepest)
                            {
                                deepest = behind;
                                di = i;
                                dj = j;
                            }
                        }

                if (deepest > 0)
                {
                    Sphere s = boat.spheres[di][dj];
                    Vector2 inward = wall.GetImpact();
                    Vector2 impact = s.spherePosition - inward * s.radius;

                    float relativeHitStrength = 0;
                    float hitPower = boat.CalculateHitPower(impact, di, dj, ref relativeHitStrength);

                    boat.SaveWallKick(inward, hitPower, deepest);
                    boat.AddImpactWake(wall.positions[wall.FindCloseSphere(impact)].position, boat, gm);
                }
            }
        }

        /// <summary>
        /// Sums the inward directions of the walls within radius of point; height is the
        /// strongest push, 1 on a wall line falling to 0 one radius inside. A zero position means
        /// no wall is near.
        /// </summary>
        public PositionHeight FindWallPush(Vessel boat, Vector2 point, float radius)
        {
            PositionHeight push = new PositionHeight(Vector2.Zero, 0);

            for (int w = 0; w < walls.Length; w++)
                if (walls[w].IsClose(point, radius))
                {
                    push.position += walls[w].GetImpact();
                    push.height = MathHelper.Max(push.height, walls[w].GetDistance(point, radius));
                }

            return push;
        }

        /// <summary>
        /// Each buoy is two crossed upright quads. A wall's last buoy is left out because it is
        /// the next wall's first.
        /// </summary>
        private void CreateBuoys()
        {
            int count = 0;
            for (int w = 0; w < walls.Length; w++)
                count += walls[w].noPositions - walls[w].modLast;

            buoyVertices = new VertexPositionColor[count * 12];
            noBuoyVertices = 0;

            for (int w = 0; w < walls.Length; w++)
                for (int k = 0; k < walls[w].noPositions - walls[w].modLast; k++)
                {
                    Vector2 p = walls[w].positions[k].position;
                    Vector3 bottom = new Vector3(p.Y, walls[w].positions[k].height, p.X);
                    AddQuad(bottom, new Vector3(buoyRadius, 0, 0));
                    AddQuad(bottom, new Vector3(0, 0, buoyRadius));
                }
        }

        private void AddQuad(Vector3 bottom, Vector3 side)
        {
            Vector3 up = new Vector3(0, buoyHeight, 0);
            buoyVertices[noBuoyVertices++] = new VertexPositionColor(bottom - side, Color.OrangeRed);
            buoyVertices[noBuoyVertices++] = new VertexPositionColor(bottom - side + up, Color.White);
            buoyVertices[noBuoyVertices++] = new VertexPositionColor(bottom + side + up, Color.White);
            buoyVertices[noBuoyVertices++] = new VertexPositionColor(bottom - side, Color.OrangeRed);
            buoyVertices[noBuoyVertices++] = new VertexPositionColor(bottom + side + up, Color.White);
            buoyVertices[noBuoyVertices++] = new VertexPositionColor(bottom + side, Color.OrangeRed);
        }

        public void DrawWall(int userIndex, Matrix transformMatrix)
        {
            GraphicsDevice device = GraphicsDevice;

            effect.World = transformMatrix;
            effect.View = camera.GetView();
            effect.Projection = camera.GetProjection();

            // Both faces of each quad show.
            RasterizerState oldRasterizerState = device.RasterizerState;
            device.RasterizerState = RasterizerState.CullNone;

            for (int pass = 0; pass < effect.CurrentTechnique.Passes.Count; pass++)
            {
                effect.CurrentTechnique.Passes[pass].Apply();
                device.DrawUserPrimitives(PrimitiveType.TriangleList, buoyVertices, 0, noBuoyVertices / 3);
            }

            device.RasterizerState = oldRasterizerState;
        }
    }
}
