#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace adrift
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class IslandControl : Microsoft.Xna.Framework.DrawableGameComponent, IIslandInterface
    {
        #region Constants for Island Control
        /// <summary>
        /// How many inactive islands there should be 
        /// </summary>
        private const int inactiveIslandsCount = 15;
        /// <summary>
        /// Shared by every island draw and passed to the effect as xLightColor; being static, a
        /// change affects all instances.
        /// </summary>
        public static Vector3 lightColor = new Vector3(1, 1, 1);
        /// <summary>
        /// Margin passed to ExtensionIntersects in the boat test; the special weapon test passes 3
        /// directly, so changing this alone makes the two differ.
        /// </summary>
        private const float sphereExtension = 3f;
        #endregion

        #region Fields
        /// <summary>
        /// Overwritten in LoadContent, so this value never reaches the map dots.
        /// </summary>
        Vector4 islandColor = Color.Brown.ToVector4();
        /// <summary>
        /// List of all inactive islands in the game but not yet put in a level
        /// </summary>
        List<Island> inactiveIslands;

        /// <summary>
        /// List of all islands in the game
        /// </summary>
        List<Island> islands;

        /// <summary>
        /// Is this object currently updaing
        /// </summary>
        public bool isUpdating;

        /// <summary>
        /// Place holder for checking if something is on water
        /// </summary>
        float[] onWater;

        /// <summary>
        /// One generator per component, so randomly placed islands in successive maps get different
        /// positions.
        /// </summary>
        Random r = new Random();
        #endregion

        #region References
        /// <summary>
        /// Reference to the camera component
        /// </summary>
        ICameraInterface camera;

        /// <summary>
        /// Reference to  the water component
        /// </summary>
        IWaterInterface water;

        ISphereDrawInterface sphereRenderer;

        IObjectStoreInterface objectStore;

        IDisplayMapInterface userMap;
        #endregion

        /// <summary>
        /// Constructor for the class
        /// </summary>
        /// <param name="game">Instance of the main game</param>
        public IslandControl(Game game)
            : base(game)
        {
            // Registering as a component and service here means other components can look this up
            // before LoadContent has run.
            game.Components.Add(this);
            game.Services.AddService(typeof(IIslandInterface), this);

            //create a clear list of the islands. All added islands to the levels will be references
            islands = new List<Island>();
        }

        /// <summary>
        /// Allows the game component to perform any initialization it needs to before starting
        /// to run.  This is where it can query for any required services and load content.
        /// </summary>
        protected override void LoadContent()
        {
            // Services are fetched here rather than in the constructor, so the components
            // providing them must be registered before content loads.
            camera = (ICameraInterface)Game.Services.GetService(typeof(ICameraInterface));
            water = (IWaterInterface)Game.Services.GetService(typeof(IWaterInterface));
            objectStore = (IObjectStoreInterface)Game.Services.GetService(typeof(IObjectStoreInterface));
            userMap = (IDisplayMapInterface)Game.Services.GetService(typeof(IDisplayMapInterface));

            //instantiate the inactive islands and add some to the list
            inactiveIslands = new List<Island>();

            // The pool size caps how many islands one map can hold; AddIsland skips any island
            // past this count.
            for (int i = 0; i < inactiveIslandsCount; i++)
                inactiveIslands.Add(new Island());

            isUpdating = false;

            // Four slots, one per user index, filled by water.OnWater for each sphere tested.
            onWater = new float[4];
            islandColor = Color.Brown.ToVector4();
            // This final value is the colour given to the island dots on the user map.
            islandColor = new Vector4(.5f, .3f, .3f, 1);

        }

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            //update only it is enabled
            if (isUpdating)
            {
                // Visibility is recomputed from scratch each frame, so every flag starts false
                // before any sphere can set it.
                for (int vi = 0; vi < islands.Count; vi++)
                {
                    // Four matches the number of users and the length of the onWater scratch
                    // array.
                    for (int ui = 0; ui < 4; ui++)
                    {
                        islands[vi].onWater[ui] = false;
                    }

                    for (int s = 0; s < islands[vi].spheres.Count; s++)
                    {
                        // Only the first sphere of each list is tested, as a bound for the rest;
                        // empty lists are skipped.
                        if (islands[vi].spheres[s].Count > 0)
                        {
                            // The shared scratch array is overwritten for each sphere, so its
                            // values are read straight away before the next call.
                            water.OnWater(islands[vi].spheres[s][0].spherePosition, ref onWater);

                            for (int ui = 0; ui < 4; ui++)
                            {
                                // An island counts as visible to a user if any of its bounding
                                // spheres returns under 1.9; the OR keeps a hit from an earlier
                                // sphere.
                                islands[vi].onWater[ui] = islands[vi].onWater[ui] || onWater[ui] < Config.IslandOnWater;
                            }
                        }
                    }
                }
            }

            // The base call still runs when updating is off, so the flags keep their last values.
            base.Update(gameTime);
        }

        /// <summary>
        /// Draws all the islands in the world for a certain user
        /// </summary>
        /// <param name="userIndex">The index of the 4 users that is being referenced
        ///     Each user has their own set of islands and effect models</param>
        /// <param name="transformMatrix">The result of camera.getUserIndexMatrix</param>
        public void DrawIslands(int userIndex, Matrix transformMatrix)
        {
            ////loop through each island in the world
            for (int i = 0; i < islands.Count; i++)
            {
                //if the island is with in boundiing frustm of the user index
                if (islands[i].onWater[userIndex])

                    //draw the island
                    DrawModel(islands[i].type.model, islands[i].type.modelScale, islands[i].position, islands[i].type.waterY, islands[i].direction, transformMatrix);

            }
        }

        /// <summary>
        /// Private member function. Draws the island onto the screen
        /// </summary>
        /// <param name="model">Model to draw</param>
        /// <param name="scale">scale of the model</param>
        /// <param name="position">position of the model on the x, z plane</param>
        /// <param name="height">height of model. should be equal to water height</param>
        /// <param name="direction">the direction the island is facing</param>
        /// <param name="transform">camera[i]->getViewProjetion *  trasfrom</param>
        private void DrawModel(Model model, float scale, Vector2 position, float height,
                        float direction, Matrix transform)
        {
            // Night gives ambient 0 and day gives 1; no value in between is used.
            float ambient = 0;

            //if day then the ambient color is light
            if (water.GetDayOrNight() == true)
                ambient = 1;


            //for each mesh in the model
            foreach (ModelMesh mesh in model.Meshes)
            {
                //draw each mesh in the model
                foreach (Effect effect in mesh.Effects)
                {

                    // The translation swaps axes: the map position's Y feeds world X and its X
                    // feeds world Z, while height becomes world Y.
                    Matrix translation;

                    //get the tranlation of the model
                    translation = Matrix.CreateTranslation(position.Y, height, position.X);

                    //set the properties of the effect
                    effect.Parameters["xAmbient"].SetValue(ambient);
                    // Every effect on every mesh is set every frame, because one shared model can
                    // be drawn for several islands and users.
                    effect.Parameters["xLightDirection"].SetValue(water.GetSunDirection());
                    effect.Parameters["xLightColor"].SetValue(lightColor);

                    // SetValue(0) passes an int, so the effect parameter must accept that type.
                    effect.Parameters["xBlendFactor"].SetValue(0);

                    //set the transformation after finalizing the position
                    Matrix t = Matrix.CreateRotationY(direction) * Matrix.CreateScale(scale) * translation * transform;
                    // Order matters: rotate about Y, then scale, then move, then apply the
                    // per-user transform.
                    effect.Parameters["xWorld"].SetValue(t);
                    // The camera view and projection are multiplied after the per-user transform
                    // passed in.
                    effect.Parameters["xWorldViewProjection"].SetValue(t * camera.GetView() * camera.GetProjection());


                }



                //draw the mesh
                mesh.Draw();
            }


        }

        /// <summary>
        /// Changes the isUpdating variable
        /// </summary>
        /// <param name="IsUpdating">isUpdating's new value</param>
        public void ChangeIsUpdating(bool IsUpdating)
        {
            // While false, Update leaves the per-user visibility flags as they were.
            isUpdating = IsUpdating;
        }

        /// <summary>
        /// Loads a map file. Uses the information in the map file to create islands
        /// </summary>
        /// <param name="map">A Map object to read from</param>
        public void LoadMap(Map map)
        {
            // Removing from the end keeps the lower indices valid while RemoveAt shifts the list.
            for (int i = islands.Count - 1; i >= 0; i--)
                RemoveIsland(i);

            // Islands past the pool size, or beyond the free sphere stock, are silently dropped,
            // so the active list can be shorter than the map list.
            for (int i = 0; i < map.islands.Count; i++)
                AddIsland(map.islands[i]);

            // The call below resets the marker to 0 before any dots are added, and the call at the
            // end records how many dots are island dots. For example, three non-empty sphere lists
            // give 3.
            int islandParticleCount = 0;
            userMap.SetLastIslandParticle(islandParticleCount);


            for (int i = 0; i < islands.Count; i++)
            {
                for (int j = 0; j < islands[i].spheres.Count; j++)
                {
                    if (islands[i].spheres[j].Count > 0)
                    {
                        ++islandParticleCount;
                        // The dot is drawn at half the bounding radius of the first sphere in the
                        // list.
                        userMap.AddDot(islands[i].spheres[j][0].spherePosition, islands[i].spheres[j][0].radius * .5f, islandColor);
                    }
                }
            }

            userMap.SetLastIslandParticle(islandParticleCount);
        }

        /// <summary>
        /// Clear all lists in the islands
        /// </summary>
        public void ClearLists()
        {
            // Walks backwards for the same index reason as LoadMap; every sphere is returned to
            // the store.
            for (int i = islands.Count - 1; i >= 0; i--)
                RemoveIsland(i);
        }
        /// <summary>
        /// Get all the islands in the game
        /// </summary>
        /// <returns></returns>
        public List<Island> GetIslands()
        {
            // This is the live list, not a copy; callers that change it change the active islands.
            return islands;
        }

        /// <summary>
        /// Checks if the vessel is colliding into an island, If so change the velocity of
        ///       the boat so it doesn't go through the island.
        /// </summary>
        /// <param name="boat"></param>
        public void CheckVesselCollision(Vessel boat, GameTime gm)
        {
            //constant for the closest point of intersection 
            float closest = 1;

            //variables to keep track of what the closest value is
            int mi = 0, pi = 0, si = 0, wi = 0, ci = 0;
            // val is the raw overlap kept for the winning pair, but the winner is chosen by the
            // extension test's direction.
            float val = 0;
            // The indices below default to 0, so they only have meaning once closest has dropped
            // below 1.
            DirectionSpeed dirspeed = new DirectionSpeed(0, 0);

            // check is set when any extended overlap reports speed under 1, even if no hard
            // contact was found; it only slows the boat.
            bool check = false;


            //loop through each island in the game
            for (int i = 0; i < islands.Count; i++)
            {
                //loop through each sphere in a boat
                for (int j = 0; j < boat.spheres.Count; j++)
                {
                    //if it has spheres continue test
                    if (boat.spheres[j].Count > 0)
                    {
                        //test each sphere in a island
                        for (int k = 0; k < islands[i].spheres.Count; k++)
                        {
                            //if the lsit of spheres is greater than 0 test intersection
                            if (islands[i].spheres[k].Count > 0)
                            {

                                //if the main sphere of the island intersect continue test
                                if (islands[i].spheres[k][0].Intersects(boat.spheres[j][0]) <= 1.0f)
                                {
                                    //loop through each shpere in the island
                                    for (int l = 1; l < islands[i].spheres[k].Count; l++)
                                    {
                                        //loop through each sphere in the boat
                                        for (int m = 1; m < boat.spheres[j].Count; m++)
                                        {
                                            //get the intersection point
                                            val = islands[i].spheres[k][l].Intersects(boat.spheres[j][m]);
                                            // Uses the widened sphere; its direction picks the
                                            // closest pair, and its speed sets check.
                                            dirspeed = islands[i].spheres[k][l].ExtensionIntersects(boat.spheres[j][m], sphereExtension);

                                            //if the value is smaller update the values
                                            if (dirspeed.direction < closest)
                                            {
                                                // Stored as island index si, island list ci, island
                                                // sphere wi, boat list pi, boat sphere mi, which is
                                                // the argument order CalcCollision expects.
                                                closest = val;
                                                pi = j;
                                                mi = m;
                                                ci = k;
                                                si = i;
                                                wi = l;
                                            }

                                            // Once set, check stays true for the rest of this
                                            // call.
                                            if (check == false &&
                                                    dirspeed.speed < 1.0f)
                                                check = true;
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }

            //if there was a  collision calculate the new velocties
            if (closest < 1)
                CalcCollision(si, wi, ci, pi, mi, boat, gm);

            if (check == true)
            {
                // The cap is applied every call in which check is true; this method never restores
                // it.
                boat.SetCurrentMaxSpeed(0.5f);
            }
        }

        /// <summary>
        /// Checks for collision wtith the special weapon bullet
        /// </summary>
        /// <param name="sw"></param>
        /// <param name="gm"></param>
        /// <returns></returns>
        public bool CheckSWCollision(SpecialWeapon sw, GameTime gm)
        {
            //constant for the closest point of intersection 
            float closest = 1;

            //variables to keep track of what the closest value is
            int mi = 0, pi = 0, si = 0, ci = 0;
            // Same selection scheme as the boat test, but with a single weapon sphere and a fixed
            // margin of 3.
            float val = 0;
            DirectionSpeed dirspeed = new DirectionSpeed(0, 0);

            //loop through each island

            for (int i = 0; i < islands.Count; i++)
            {
                for (int k = 0; k < islands[i].spheres.Count; k++)
                {
                    //if the lsit of spheres is greater than 0 test intersection
                    if (islands[i].spheres[k].Count > 0)

                        //if the main sphere of the island intersect continue test
                        if (islands[i].spheres[k][0].Intersects(sw.sphere) <= 1.0f)
                        {
                            //loop through each shpere in the island
                            for (int l = 1; l < islands[i].spheres[k].Count; l++)
                            {
                                //get the intersection point
                                val = islands[i].spheres[k][l].Intersects(sw.sphere);
                                // Margin 3 here equals sphereExtension.
                                dirspeed = islands[i].spheres[k][l].ExtensionIntersects(sw.sphere, 3);

                                //if the value is smaller update the values
                                if (dirspeed.direction < closest)
                                {
                                    // mi, pi and ci hold island index, sphere index and list
                                    // index, matching CalcSWCollision's i, j, k.
                                    closest = val;
                                    mi = i;
                                    pi = l;
                                    ci = k;
                                }
                            }
                        }
                }
            }

            //if there was a  collision calculate the new velocties
            if (closest < 1)
            {
                // A hit is reported even when the weapon type does not bounce; only the bounce
                // response is skipped.
                if (sw.type.bounceOfIsland == true)
                    CalcSWCollision(mi, pi, ci, sw, gm);

                // True means contact with some island sphere, whether or not a bounce was applied.
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Checks if there is a collsion between a crate and an island
        /// </summary>
        /// <param name="crate">crate to test</param>
        /// <returns>true -> there is a collision, false otherwise</returns>
        public bool CheckCrateCollision(Crate crate)
        {
            //loop through each island in the game
            for (int i = 0; i < islands.Count; i++)
            {
                // Returns at the first overlapping sphere; no closest point is sought.
                for (int k = 0; k < islands[i].spheres.Count; k++)
                {
                    //if the lsit of spheres is greater than 0 test intersection
                    if (islands[i].spheres[k].Count > 0)

                        //if the main sphere of the island intersect continue test
                        if (islands[i].spheres[k][0].Intersects(crate.sphere) <= 1.0f)
                        {
                            //loop through each shpere in the island
                            for (int l = 1; l < islands[i].spheres[k].Count; l++)
                            {
                                //get the intersection point
                                if (islands[i].spheres[k][l].Intersects(crate.sphere) <= 1.0f)
                                    return true;
                            }
                        }
                }
            }
            // Also reached when there are no islands or every sphere list is empty.
            return false;
        }


        /// <summary>
        /// Tests if there is a collision between the bullet of a torpedo and an
        ///   island
        /// </summary>
        /// <param name="bulletPosition">The position of the reference
        ///     point on the torpedo</param>
        /// <returns>True if there was a collision. False otherwise</returns>
        public bool CheckBulletCollision(Vector3 bulletPosition)
        {
            //loop through each island in the game
            for (int i = 0; i < islands.Count; i++)
            {
                // A point test: bullets have no radius here.
                for (int k = 0; k < islands[i].spheres.Count; k++)
                {
                    //if the lsit of spheres is greater than 0 test intersection
                    if (islands[i].spheres[k].Count > 0)

                        //if the main sphere of the island intersect continue test
                        if (islands[i].spheres[k][0].IntersectsDot(bulletPosition))
                        {
                            //loop through each shpere in the island
                            for (int l = 1; l < islands[i].spheres[k].Count; l++)
                            {
                                //get the intersection point
                                if (islands[i].spheres[k][l].IntersectsDot(bulletPosition))
                                    return true;
                            }
                        }
                }
            }
            // Also false when no islands are loaded.
            return false;
        }

        /// <summary>
        /// Caculate the new velocties for the boat
        /// </summary>
        /// <param name="i">island index</param>
        /// <param name="j">sphere list index in the island</param>
        /// <param name="k">sphere list index in the pboat</param>
        /// <param name="m">sphere index in the island sphere list m</param>
        /// <param name="n">sphere index in the boat sphere list n</param>
        /// <param name="other">Boat object</param>
        private void CalcCollision(int i, int j, int k, int m, int n, Vessel other, GameTime gm)
        {
            // The contact point lies on the line between centres, split by the radius ratio. For
            // example, island radius 3, boat radius 1, centres 4 apart gives a point 3 from the
            // island centre.
            Vector2 contactPoint = Vector2.Zero;
            // Sphere positions are used as 2D here; only their X and Y take part.
            contactPoint.X = other.spheres[m][n].spherePosition.X - islands[i].spheres[k][j].spherePosition.X;
            contactPoint.X = contactPoint.X * (islands[i].spheres[k][j].radius / (islands[i].spheres[k][j].radius + other.spheres[m][n].radius));
            contactPoint.X = contactPoint.X + islands[i].spheres[k][j].spherePosition.X;
            contactPoint.Y = other.spheres[m][n].spherePosition.Y - islands[i].spheres[k][j].spherePosition.Y;
            contactPoint.Y = contactPoint.Y * (islands[i].spheres[k][j].radius / (islands[i].spheres[k][j].radius + other.spheres[m][n].radius));
            contactPoint.Y = contactPoint.Y + islands[i].spheres[k][j].spherePosition.Y;

            float hitRotation = 0;

            // hitRotation is filled by CalculateHitPower through ref but is not used afterwards.
            float hitPower = other.CalculateHitPower(contactPoint, m, n, ref hitRotation);


            // The normal points from the contact point toward the boat sphere and is not
            // normalised.
            Vector2 normal = other.spheres[m][n].spherePosition - contactPoint;
            other.SaveWallCollision(contactPoint, islands[i].spheres[k][j], hitPower, normal );

            // other is passed both as the caller and as an argument.
            other.AddImpactWake(contactPoint, other, gm);
        }

        /// <summary>
        /// Same contact point rule as CalcCollision, using the single weapon sphere.
        /// </summary>
        private void CalcSWCollision(int i, int j, int k, SpecialWeapon other, GameTime gm)
        {
            Vector2 contactPoint = Vector2.Zero;
            contactPoint.X = other.sphere.spherePosition.X - islands[i].spheres[k][j].spherePosition.X;
            contactPoint.X = contactPoint.X * (islands[i].spheres[k][j].radius / (islands[i].spheres[k][j].radius + other.sphere.radius));
            contactPoint.X = contactPoint.X + islands[i].spheres[k][j].spherePosition.X;
            contactPoint.Y = other.sphere.spherePosition.Y - islands[i].spheres[k][j].spherePosition.Y;
            contactPoint.Y = contactPoint.Y * (islands[i].spheres[k][j].radius / (islands[i].spheres[k][j].radius + other.sphere.radius));
            contactPoint.Y = contactPoint.Y + islands[i].spheres[k][j].spherePosition.Y;

            // Unlike the boat version, this overload takes only the contact point.
            float hitPower = other.CalculateHitPower(contactPoint);

            // The normal points from the contact point toward the weapon sphere and is not
            // normalised.
            Vector2 normal = other.sphere.spherePosition - contactPoint;

            
            // The island sphere is passed so the weapon can use its position and radius.
            other.SaveWallCollision(contactPoint, islands[i].spheres[k][j], hitPower, normal );

            // The wake is added at the contact point.
            other.AddIslandImpactWake(contactPoint, gm);
        }

        /// <summary>
        /// Adds an island to the list of active island.
        /// </summary>
        /// <param name="placement">Island to add to the list</param>
        private void AddIsland(IslandPositionDirection placement)
        {
            //if there are no inactive islands just return
            if (inactiveIslands.Count == 0)
                return;

            //create an IslandType object after comparing type string with the different island types
            IslandType newType = objectStore.GetIslandType(placement.type);

            //return if there isn't enough spheres in the objcet Store
            if (objectStore.InactiveSphereCount() < newType.spheres.Count)
                return;

            //reconstrut the first inactive island's type stirng, model, and add the needed amount of sphere lists 
            inactiveIslands[0].ReConstruct(newType);

            //loop through the spheres in the island and create island sphere objects
            for (int i = 0; i < (newType.spheres).Count; i++)
            {
                //if the sphere list of the new island is less than the amount just add one
                //this statemnet is unlikely to be true in the code above. 
                if (i >= inactiveIslands[0].spheres.Count)
                    inactiveIslands[0].spheres.Add(new List<Sphere>());


                //add a sphere for each spehere in the Island type above. Each sphere list is different in the new islad
                //the replace the radii and the position
                for (int j = 0; j < newType.spheres[i].Count; j++)
                {
                    // The earlier count check ensures the store has enough spheres, so this pool
                    // draw is expected to succeed.
                    Sphere temp = objectStore.GetSphere();
                    // Copies the type's template sphere; UpdateSpheres later places it for this
                    // island's position and facing.
                    temp.ReConstruct(newType.spheres[i][j]);
                    inactiveIslands[0].spheres[i].Add(temp);
                }

            }


             // For random placement the direction field is reused as the maximum scatter radius
             // around position, and the facing is then drawn at random.
             if (placement.randomPosition)
            {
                float angle = (float)r.NextDouble() * MathHelper.TwoPi;
                // The radius is uniform, so points gather toward the centre instead of spreading
                // evenly over the disc.
                float radius = (float)r.NextDouble() * placement.direction;

                Vector2 circlePosition = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
                // Offset example: radius 10 at angle 0 moves the island 10 along X.
                inactiveIslands[0].position = placement.position + (circlePosition * radius);
                inactiveIslands[0].direction = (float)r.NextDouble() * MathHelper.TwoPi;
            }
            else
            {
                // For fixed placement, direction is the facing in radians.
                inactiveIslands[0].position = placement.position;
                inactiveIslands[0].direction = placement.direction;
            }

            //update the island so the spheres in the island have the correct values
            inactiveIslands[0].UpdateSpheres();

            //move the island from the inactive list to the active list
            islands.Add(inactiveIslands[0]);
            // Always takes index 0; the island is appended to the end of the active list.
            inactiveIslands.RemoveAt(0);
        }

        /// <summary>
        /// Removes an island from the list of active islands
        /// </summary>
        /// <param name="vi">index of island to remove</param>
        private void RemoveIsland(int vi)
        {
            //for each list of bound spheres in a island return each object to
            //the object poll and clear the list of spheres
            for (int i = 0; i < islands[vi].spheres.Count; i++)
            {
                // Returns the spheres to the shared store before the lists are emptied; reversing
                // these steps would leak them from the pool.
                for (int j = 0; j < islands[vi].spheres[i].Count; j++)
                    objectStore.ReturnSphere(islands[vi].spheres[i][j]);

                // The lists themselves stay, so a reused island may still hold empty sphere lists.
                islands[vi].spheres[i].Clear();
            }

            //move the island from the active list to the inactive list
            inactiveIslands.Add(islands[vi]);
            // After this, higher indices shift down, which is why callers remove from the end.
            islands.RemoveAt(vi);

        }

    }
}
