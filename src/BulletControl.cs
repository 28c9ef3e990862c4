using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    /// <summary>
    /// Tracers of the shots fired by every gun. Where a shot hits and what damage it does is
    /// settled by the shooter before AddBulletNew; a bullet flies at most its given length, with a
    /// gun flash at the muzzle and a chip where it ends: on an island that it flies into, else on
    /// the hull when it hit, on the water when not. Shots are coloured by the faction that fired
    /// them.
    /// </summary>
    public class BulletControl : DrawableGameComponent, IBulletInterface
    {
        private const int maxBullets = 400;
        /// <summary>
        /// Flight speed in map units per millisecond, so a 50 unit shot lasts 200 ms.
        /// </summary>
        private const float bulletSpeed = 0.25f;
        private const float tracerLength = 4f;
        private const float tracerWidth = 0.5f;

        private struct Bullet
        {
            public BulletState state;
            public bool hitFlash;
            public float height;
            public float endHeight;
            public int imageIndex;
            public Color color;
            public float travelled;
        }

        private Bullet[] bullets;
        private int noBullets;

        private bool isUpdating;

        private List<Side> sides;

        private ISmokeInterface smoke;
        private ICameraInterface camera;
        private IIslandInterface islands;

        private BasicEffect effect;
        private Texture2D[] textures;
        private VertexPositionColorTexture[] vertices;

        public BulletControl(Game game)
            : base(game)
        {
            game.Components.Add(this);
            game.Services.AddService(typeof(IBulletInterface), this);

            bullets = new Bullet[maxBullets];
            noBullets = 0;
            isUpdating = false;
        }

        protected override void LoadContent()
        {
            smoke = (ISmokeInterface)Game.Services.GetService(typeof(ISmokeInterface));
            camera = (ICameraInterface)Game.Services.GetService(typeof(ICameraInterface));
            islands = (IIslandInterface)Game.Services.GetService(typeof(IIslandInterface));

            // Indexed by the gun type's bulletImageIndex.
            textures = new Texture2D[2];
            textures[0] = Game.Content.Load<Texture2D>(@"textures\bullet_small");
            textures[1] = Game.Content.Load<Texture2D>(@"textures\bullet_large");

            effect = new BasicEffect(GraphicsDevice);
            effect.TextureEnabled = true;
            effect.VertexColorEnabled = true;

            vertices = new VertexPositionColorTexture[maxBullets * 6];

            base.LoadContent();
        }

        public void LoadMission(Mission mission)
        {
            sides = mission.sides;
            ClearLists();
        }

        public void ClearLists()
        {
            noBullets = 0;
        }

        public void ChangeIsUpdating(bool IsUpdating)
        {
            isUpdating = IsUpdating;
        }

        /// <summary>
        /// Starts a shot along bullet for bullet.length, its height going from height to endHeight.
        /// The shot is dropped when maxBullets are already flying.
        /// </summary>
        public void AddBulletNew(BulletState bullet, bool HitFlash, float height, float endHeight, int BulletImageIndex,
            int Side, int Faction, GameTime gt)
        {
            if (noBullets >= maxBullets)
                return;

            Bullet b;
            b.state = bullet;
            b.hitFlash = HitFlash;
            b.height = height;
            b.endHeight = endHeight;
            b.imageIndex = BulletImageIndex;
            b.color = new Color(sides[Side].factions[Faction].color);
            b.travelled = 0;
            bullets[noBullets++] = b;

            smoke.AddGunFlash(GetPosition(ref b, 0));
        }

        /// <summary>
        /// A map position (x, y) at height h is (y, h, x) in the world.
        /// </summary>
        private static Vector3 GetPosition(ref Bullet b, float distance)
        {
            Vector2 p = b.state.startV + b.state.directionV * distance;
            float h = MathHelper.Lerp(b.height, b.endHeight, distance / b.state.length);
            return new Vector3(p.Y, h, p.X);
        }

        public override void Update(GameTime gameTime)
        {
            if (!isUpdating) return;

            float step = bulletSpeed * (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            int i = 0;
            while (i < noBullets)
            {
                bullets[i].travelled += step;
                Vector3 head = GetPosition(ref bullets[i], MathHelper.Min(bullets[i].travelled, bullets[i].state.length));
                // A shot ends where its head flies into an island; the guns that stand on one fire
                // out of it.
                bool hitIsland = islands.CheckBulletCollision(head)
                    && !islands.CheckBulletCollision(GetPosition(ref bullets[i], bullets[i].travelled - step));
                if (hitIsland || bullets[i].travelled >= bullets[i].state.length)
                {
                    if (hitIsland)
                        smoke.AddIslandChip(head);
                    else if (bullets[i].hitFlash)
                        smoke.AddChip(head);
                    else
                        smoke.AddWaterChip(head);

                    // The last bullet takes the finished one's place.
                    bullets[i] = bullets[--noBullets];
                }
                else
                    i++;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Draws each shot as a short streak ending at its head, turned about its own axis to face
        /// the camera of userIndex.
        /// </summary>
        public void DrawBullets(int userIndex, Matrix transformMatrix, GameTime gameTime)
        {
            if (noBullets == 0) return;

            GraphicsDevice device = GraphicsDevice;
            Vector3 eye = camera.GetTruePosition(userIndex);

            effect.World = transformMatrix;
            effect.View = camera.GetView();
            effect.Projection = camera.GetProjection();

            BlendState oldBlendState = device.BlendState;
            DepthStencilState oldDepthState = device.DepthStencilState;
            RasterizerState oldRasterizerState = device.RasterizerState;
            device.BlendState = BlendState.Additive;
            device.DepthStencilState = DepthStencilState.DepthRead;
            device.RasterizerState = RasterizerState.CullNone;

            for (int t = 0; t < textures.Length; t++)
            {
                int k = 0;
                for (int i = 0; i < noBullets; i++)
                {
                    if (bullets[i].imageIndex != t) continue;

                    Vector3 head = GetPosition(ref bullets[i], bullets[i].travelled);
                    Vector3 tail = GetPosition(ref bullets[i], MathHelper.Max(bullets[i].travelled - tracerLength, 0));

                    Vector3 side = Vector3.Cross(head - tail, eye - head);
                    if (side == Vector3.Zero) continue;
                    side.Normalize();
                    side *= tracerWidth / 2;

                    Color c = bullets[i].color;
                    vertices[k++] = new VertexPositionColorTexture(tail - side, c, new Vector2(0, 0));
                    vertices[k++] = new VertexPositionColorTexture(head - side, c, new Vector2(1, 0));
                    vertices[k++] = new VertexPositionColorTexture(head + side, c, new Vector2(1, 1));
                    vertices[k++] = new VertexPositionColorTexture(tail - side, c, new Vector2(0, 0));
                    vertices[k++] = new VertexPositionColorTexture(head + side, c, new Vector2(1, 1));
                    vertices[k++] = new VertexPositionColorTexture(tail + side, c, new Vector2(0, 1));
                }

                if (k == 0) continue;

                effect.Texture = textures[t];
                for (int pass = 0; pass < effect.CurrentTechnique.Passes.Count; pass++)
                {
                    effect.CurrentTechnique.Passes[pass].Apply();
                    device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, k / 3);
                }
            }

            device.BlendState = oldBlendState;
            device.DepthStencilState = oldDepthState;
            device.RasterizerState = oldRasterizerState;
        }
    }
}
