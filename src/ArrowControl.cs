namespace adrift
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Content;

    /// <summary>
    /// Handles drawing of the indication arrows.
    /// Updates the array of items served for this, the arrows are then drawn using a HLSL Shader.
    /// For this, the items are drawn for each player separately, using their view and position.
    /// Has an array size of 15, could be made dynamic when the game is played with more then 4 players or when the quantity of required arrows is expected to increase.
    /// </summary>
    public class ArrowControl : DrawableGameComponent, IArrowInterface
    {
        private const int arrowItemCount = 15;
        private const float arrowDistance = 15;

        private ArrowIconItem[] arrowItems;
        private int noActiveItem;

        private Vector4 white;
        private List<User> localUsers;
        private bool isUpdating;

        private ICameraInterface camera;
        private IObjectStoreInterface objectStore;
        private ISmokeInterface smoke;
        private ICrateInterface crates;
        private ISoundInterface sounds;
        private IUserInterface users;

        private ArrowVertex[] billboardVertices;
        private Effect arrowEffect;

        public ArrowControl(Game game)
            : base(game)
        {
            game.Components.Add(this);
            game.Services.AddService(typeof(IArrowInterface), this);

            isUpdating = false;
        }

        /// <summary>
        /// Initialize 
        /// </summary>
        public override void Initialize()
        {
            // Each arrow slot holds one quad built as two triangles of six vertices. The texture
            // coordinates are fixed here and only position, direction and color change per frame.
            // 40 slots fit the 15 items, each drawn as an arrow plus an icon, which needs 30
            // slots.
            billboardVertices = new ArrowVertex[maxOnScreenArrows * 6];
            int k = 0;
            for (int i = 0; i < maxOnScreenArrows; i++)
            {
                billboardVertices[k] = new ArrowVertex();
                billboardVertices[k++].TexCoord = new Vector2(0, 0);
                billboardVertices[k] = new ArrowVertex();
                billboardVertices[k++].TexCoord = new Vector2(1, 0);
                billboardVertices[k] = new ArrowVertex();
                billboardVertices[k++].TexCoord = new Vector2(1, 1);
                billboardVertices[k] = new ArrowVertex();
                billboardVertices[k++].TexCoord = new Vector2(0, 0);
                billboardVertices[k] = new ArrowVertex();
                billboardVertices[k++].TexCoord = new Vector2(1, 1);
                billboardVertices[k] = new ArrowVertex();
                billboardVertices[k++].TexCoord = new Vector2(0, 1);
            }

            // ArrowIconItem is assigned per field without being allocated, so it is a value type
            // and the array already holds usable default items.
            arrowItems = new ArrowIconItem[arrowItemCount];
            for (int k2 = 0; k2 < arrowItemCount; k2++)
            {
                arrowItems[k2].color = new Vector4();
                arrowItems[k2].position = new Vector2();
            }
            noActiveItem = 0;

            white = Vector4.One;

            base.Initialize();
        }

        protected override void LoadContent()
        {
            camera = (ICameraInterface)Game.Services.GetService(typeof(ICameraInterface));
            objectStore = (IObjectStoreInterface)Game.Services.GetService(typeof(IObjectStoreInterface));
            smoke = (ISmokeInterface)Game.Services.GetService(typeof(ISmokeInterface));
            crates = (ICrateInterface)Game.Services.GetService(typeof(ICrateInterface));
            sounds = (ISoundInterface)Game.Services.GetService(typeof(ISoundInterface));
            users = (IUserInterface)Game.Services.GetService(typeof(IUserInterface));

            // The list is read once here. Update and DrawArrows index it from 0 to 3, so it must
            // hold at least four users.
            localUsers = users.GetUsers();

            Effect arrowEffectA = Game.Content.Load<Effect>(@"shaders\arrowEffect");
            // The loaded effect is cloned so that setting parameters here does not change the
            // shared instance returned by the content manager.
            arrowEffect = arrowEffectA.Clone();
            arrowEffect.CurrentTechnique = arrowEffect.Techniques["CylBillboard"];

            Texture2D arrowTexture = Game.Content.Load<Texture2D>(@"textures\arrow_pointer");
            arrowEffect.Parameters["xBillboardTexture"].SetValue(arrowTexture);

            // This value goes to the shader as an integer sprite count. The type values set by the
            // Add methods (1 to 8) select a sprite in the arrow texture.
            arrowEffect.Parameters["xSprites"].SetValue(9);
        }

        private static int maxOnScreenArrows = 40;
        /// <summary>
        /// Fades out the help display of each user once it has been shown for six seconds.
        /// While updating is stopped, the display time of each user is paused.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            float totalMS = (float)gameTime.TotalGameTime.TotalMilliseconds;

            // While updating is paused, each help start time moves forward by the frame time.
            // Paused time therefore does not count toward the six second limit.
            if (isUpdating == false)
            {
                float timeMS = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                for (int i = 0; i < 4; i++)
                    if (localUsers[i].displayHelp)
                        localUsers[i].displayHelpStart += timeMS;
            }
            else
            {
                // The item list is emptied every updating frame. Callers must add the arrows again
                // each frame before DrawArrows runs.
                this.noActiveItem = 0;
                for (int i = 0; i < 4; i++)
                {
                    if (localUsers[i].displayHelp)
                    {
                        float milis = totalMS - localUsers[i].displayHelpStart;
                        if (milis > Config.ArrowTimer)
                            localUsers[i].displayHelp = false;
                        else
                        {
                            // The remaining fraction is doubled and capped at 1, so alpha stays at
                            // 1 for the first three seconds and then falls linearly to 0. For
                            // example, at 4500 ms, (1 - 0.75) * 2 = 0.5.
                            milis /= Config.ArrowTimer;
                            milis = 1.0f - milis;
                            milis *= 2.0f;
                            milis = System.Math.Min(milis, 1.0f);
                            localUsers[i].displayHelpAlpha = milis;
                        }
                    }
                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the arrows. The arrow is placed on the border of allowed view.
        /// The direction will point at the item. For the icon on top of the arrow the item type is used.
        /// These are send to the shader:
        /// PosX, PosZ, PosY (kind off shifted up down to prevent clipping)
        /// DirectionX, DirectionZ, DirectionType
        /// Transparency of the user's help display, which fades out over time.
        /// Color of the icon, taken from the item.
        /// </summary>
        /// <param name="UserIndex"></param>
        /// <param name="transformMatrix"></param>
        public void DrawArrows(int UserIndex, Matrix transformMatrix)
        {
            // Get the user's position on the map
            Vector2 onMapPosition = camera.GetOnMapPosition(UserIndex);

            Vector2 billboardItemLocation, billboardItemDirection;
            Vector3 billboardItemPosition = Vector3.Zero;
            Vector4 billboardItemDirectionType = Vector4.Zero;
            Vector4 color = Vector4.Zero;
            int noVertices = 0;

            if (this.localUsers[UserIndex].displayHelp)
            {
                for (int i = 0; i < this.noActiveItem; i++)
                {
                    // A user gets no arrow pointing at their own ship. Items with userIndex -1 are
                    // shown to everyone.
                    if (this.arrowItems[i].userIndex == UserIndex)
                        continue;

                    billboardItemDirection = this.arrowItems[i].position - onMapPosition;
                    // If an item lies exactly at the player's position, the direction has zero
                    // length and Normalize produces NaN components.
                    billboardItemDirection.Normalize();
                    billboardItemLocation = onMapPosition + billboardItemDirection * arrowDistance;

                    //Arrow
                    billboardItemPosition.X = billboardItemLocation.Y;
                    billboardItemPosition.Z = billboardItemLocation.X;
                    // Each item is raised by a small extra height so that overlapping arrows do
                    // not fight for the same depth.
                    billboardItemPosition.Y = 5 + i * 0.05f;
                    billboardItemDirectionType.X = billboardItemDirection.Y;
                    billboardItemDirectionType.Z = billboardItemDirection.X;
                    billboardItemDirectionType.Y = 0;
                    // W tells the shader which kind of sprite this is: 5 for the arrow body, 4 for
                    // the icon whose sprite index is in Y.
                    billboardItemDirectionType.W = 5;

                    for (int j = 0; j < 6; j++)
                    {
                        this.billboardVertices[noVertices * 6 + j].Position = billboardItemPosition;
                        this.billboardVertices[noVertices * 6 + j].Direction = billboardItemDirectionType;
                        this.billboardVertices[noVertices * 6 + j].Color = this.white;
                        this.billboardVertices[noVertices * 6 + j].Color.W = this.localUsers[UserIndex].displayHelpAlpha;
                    }
                    noVertices++;

                    // The icon sits one unit closer to the player than the arrow, and slightly
                    // higher, so it is drawn on top of the arrow.
                    billboardItemLocation = onMapPosition + billboardItemDirection * (arrowDistance - 1);
                    //Icon
                    billboardItemPosition.X = billboardItemLocation.Y;
                    billboardItemPosition.Z = billboardItemLocation.X;
                    billboardItemPosition.Y = 5.01f + i * 0.05f;
                    billboardItemDirectionType.X = billboardItemDirection.Y;
                    billboardItemDirectionType.Z = billboardItemDirection.X;
                    billboardItemDirectionType.Y = this.arrowItems[i].type;
                    billboardItemDirectionType.W = 4;

                    for (int j = 0; j < 6; j++)
                    {
                        this.billboardVertices[noVertices * 6 + j].Position = billboardItemPosition;
                        this.billboardVertices[noVertices * 6 + j].Direction = billboardItemDirectionType;
                        this.billboardVertices[noVertices * 6 + j].Color = this.arrowItems[i].color;
                        this.billboardVertices[noVertices * 6 + j].Color.W = this.localUsers[UserIndex].displayHelpAlpha;
                    }
                    noVertices++;
                }
            }
            if (noVertices > 0)
            {
                GraphicsDevice device = GraphicsDevice;
                arrowEffect.Parameters["xWorldViewProjection"].SetValue(transformMatrix * camera.GetView() * camera.GetProjection());
                arrowEffect.Parameters["xCamPos"].SetValue(camera.GetTruePosition(UserIndex));
                for (int pass = 0; pass < arrowEffect.CurrentTechnique.Passes.Count; pass++)
                {
                    arrowEffect.CurrentTechnique.Passes[pass].Apply();

                    // Each slot is one quad of two triangles, so the primitive count is twice the
                    // number of filled slots.
                    device.DrawUserPrimitives(PrimitiveType.TriangleList, billboardVertices, 0, noVertices * 2);
                }
            }
        }

        /// <summary>
        /// Change the behaviour of the DisplayHelp for all the users
        /// </summary>
        /// <param name="IsUpdating"></param>
        public void ChangeIsUpdating(bool IsUpdating)
        {
            this.isUpdating = IsUpdating;
        }

        /// <summary>
        /// Add a money location to the arrowItems list
        /// </summary>
        /// <param name="position"></param>
        public void AddDollar(Vector2 position)
        {
            // When all 15 slots are full, further items are dropped without notice. The same rule
            // applies to every Add method.
            if (this.noActiveItem < arrowItemCount)
            {
                this.arrowItems[this.noActiveItem].position = position;
                this.arrowItems[this.noActiveItem].side = -1;
                this.arrowItems[this.noActiveItem].faction = -1;
                this.arrowItems[this.noActiveItem].color = this.white;
                this.arrowItems[this.noActiveItem].userIndex = -1;
                this.arrowItems[this.noActiveItem].type = Config.APTDollar;
                this.noActiveItem++;
            }
        }
        
        /// <summary>
        /// Add an Exclamation location to the arrowItems list
        /// </summary>
        /// <param name="position"></param>
        public void AddExclamation(Vector2 position)
        {
            if (this.noActiveItem < arrowItemCount)
            {
                this.arrowItems[this.noActiveItem].position = position;
                this.arrowItems[this.noActiveItem].side = -1;
                this.arrowItems[this.noActiveItem].faction = -1;
                this.arrowItems[this.noActiveItem].color = this.white;
                this.arrowItems[this.noActiveItem].userIndex = -1;
                this.arrowItems[this.noActiveItem].type = Config.APTExclamation;
                this.noActiveItem++;
            }
        }

        /// <summary>
        /// Add an anchor location to the arrowItems list
        /// </summary>
        /// <param name="position"></param>
        /// <param name="side"></param>
        /// <param name="faction"></param>
        /// <param name="color"></param>
        public void AddAnchor(Vector2 position, int side, int faction, Vector4 color)
        {
            if (this.noActiveItem < arrowItemCount)
            {
                this.arrowItems[this.noActiveItem].position = position;
                this.arrowItems[this.noActiveItem].side = side;
                this.arrowItems[this.noActiveItem].faction = faction;
                this.arrowItems[this.noActiveItem].color = color;
                this.arrowItems[this.noActiveItem].userIndex = -1;
                this.arrowItems[this.noActiveItem].type = Config.APTAnchor;
                this.noActiveItem++;
            }
        }

        /// <summary>
        /// Add a playership location to the arrowItems list
        /// </summary>
        /// <param name="position"></param>
        /// <param name="side"></param>
        /// <param name="faction"></param>
        /// <param name="color"></param>
        /// <param name="userIndex"></param>
        public void AddPlayer(Vector2 position, int side, int faction, Vector4 color, int userIndex)
        {
            if (this.noActiveItem < arrowItemCount)
            {
                this.arrowItems[this.noActiveItem].position = position;
                this.arrowItems[this.noActiveItem].side = side;
                this.arrowItems[this.noActiveItem].faction = faction;
                this.arrowItems[this.noActiveItem].color = color;
                this.arrowItems[this.noActiveItem].userIndex = userIndex;
                // Player icons take types 4 to 7, one per user index, so userIndex must be between
                // 0 and 3.
                this.arrowItems[this.noActiveItem].type = Config.APTPlayer + userIndex;
                this.noActiveItem++;
            }
        }

        /// <summary>
        /// Add the location of a flag carrier or a global type of flag to the arrowItems
        /// </summary>
        /// <param name="position"></param>
        /// <param name="side"></param>
        /// <param name="faction"></param>
        /// <param name="color"></param>
        /// <param name="userIndex"></param>
        public void AddFlag(Vector2 position, int side, int faction, Vector4 color, int userIndex)
        {
            if (this.noActiveItem < arrowItemCount)
            {
                this.arrowItems[this.noActiveItem].position = position;
                this.arrowItems[this.noActiveItem].side = side;
                this.arrowItems[this.noActiveItem].faction = faction;
                this.arrowItems[this.noActiveItem].color = color;
                this.arrowItems[this.noActiveItem].userIndex = userIndex;
                this.arrowItems[this.noActiveItem].type = Config.APTFlag;
                this.noActiveItem++;
            }
        }

        /// <summary>
        /// A flag with no owner: white, shown to everyone, and using the same flag sprite type 8.
        /// </summary>
        public void AddFlag(Vector2 position)
        {
            if (this.noActiveItem < arrowItemCount)
            {
                this.arrowItems[this.noActiveItem].position = position;
                this.arrowItems[this.noActiveItem].side = -1;
                this.arrowItems[this.noActiveItem].faction = -1;
                this.arrowItems[this.noActiveItem].color = this.white;
                this.arrowItems[this.noActiveItem].userIndex = -1;
                this.arrowItems[this.noActiveItem].type = Config.APTFlag;
                this.noActiveItem++;
            }
        }
    }
}
