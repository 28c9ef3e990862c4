/*
 * Manages a fixed pool of floating crates: it creates them, drops them into the water, moves and
 * draws them, and hands them back to the pool when they are picked up. LoadContent fills the
 * inactive list, and every crate comes from and returns to it, so active plus inactive crates
 * never exceed the pool size. Eight map drop zones and one mission drop zone share both lists and
 * the random generator. Crates enter play through DropCrateToWater and leave through
 * CheckVesselCollision or LoadMap, and the mission zone's size and value counters are adjusted at
 * each step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    public class CrateControl : DrawableGameComponent, ICrateInterface
    {
        /// <summary>
        /// Size of the crate pool. No crates are allocated after LoadContent, so at most this many
        /// can be in the water at once.
        /// </summary>
        const int inactiveCratesCount = 55;
        /// <summary>
        /// When false, Update only refreshes water height and wakes; movement, visibility, map
        /// markers and drop-zone spawning are paused.
        /// </summary>
        bool isUpdating;
        List<DropZone> dropZones;
        /// <summary>
        /// Mission-wide drop zone used for big money or the flag, depending on the mission win
        /// condition; its counters feed IsEmpty, GetMoneyLeftToPickup and GetFlagsLeftToPickup.
        /// </summary>
        DropZone bigMoney;

        /// <summary>
        /// Pool of crates not in play. Nodes move between this list and crates, so the same Crate
        /// objects are reused.
        /// </summary>
        LinkedList<Crate> inactiveCrates;
        LinkedList<Crate> crates;

        /// <summary>
        /// Drop-zone scaling indexed by player count minus one, so noPlayers must be 1 to 4.
        /// </summary>
        float[] multipliers;

        Random r = new Random();

        ICameraInterface camera;
        IWaterInterface water;
        IWakeInterface wakes;
        ISphereDrawInterface sphereRenderer;
        IObjectStoreInterface objectStore;
        IDisplayMapInterface userMap;
        IIslandInterface islands;
        ISmokeInterface smoke;
        IArrowInterface arrow;
        
        public static Vector3 lightColor = new Vector3(1, 1, 1);

        public CrateControl(Game game)
            : base(game)
        {
            // Registers itself as a component and a service in the constructor, so other
            // components can resolve ICrateInterface before content loads.
            game.Components.Add(this);
            game.Services.AddService(typeof(ICrateInterface), this);
            isUpdating = false;
        }

        protected override void LoadContent()
        {
            // Services are resolved here rather than in the constructor, so they must all be
            // registered before LoadContent runs.
            camera = (ICameraInterface)Game.Services.GetService(typeof(ICameraInterface));
            water = (IWaterInterface)Game.Services.GetService(typeof(IWaterInterface));
            objectStore = (IObjectStoreInterface)Game.Services.GetService(typeof(IObjectStoreInterface));
            wakes = (IWakeInterface)Game.Services.GetService(typeof(IWakeInterface));
            userMap = (IDisplayMapInterface)Game.Services.GetService(typeof(IDisplayMapInterface));
            islands = (IIslandInterface)Game.Services.GetService(typeof(IIslandInterface));
            smoke = (ISmokeInterface)Game.Services.GetService(typeof(ISmokeInterface));
            arrow = (IArrowInterface)Game.Services.GetService(typeof(IArrowInterface));

            inactiveCrates = new LinkedList<Crate>();
            crates = new LinkedList<Crate>();
            
            for (int i = 0; i < inactiveCratesCount; i++)
                inactiveCrates.AddLast(new Crate( wakes ,i));

            dropZones = new List<DropZone>(8);
            for (int i = 0; i < 8; i++)
                dropZones.Add(new DropZone(islands, objectStore, smoke, inactiveCrates, crates, r));
            bigMoney = new DropZone(islands, objectStore, smoke, inactiveCrates, crates, r);

            multipliers = new float[4];
            multipliers[0] = 1.0f;
            multipliers[1] = 1.5f;
            multipliers[2] = 1.7f;
            multipliers[3] = 2f;
        }

        public override void Update(GameTime gameTime)
        {
            if (!isUpdating)
            {
                LinkedListNode<Crate> current = crates.First;
                while (current != null)
                {
                    UpdateWaterHeight(current.Value, gameTime);
                    current = current.Next;
                }
            }
            else
            {
                // Movement and water checks run per crate before the drop zones update, so newly
                // spawned crates first move on the next frame.
                LinkedListNode<Crate> current = crates.First;
                while (current != null)
                {
                    UpdateWaterHeight(current.Value, gameTime);

                    current.Value.UpdateMovement(gameTime);
                    UpdateOnWater(current.Value);
                    UpdateUserMap(current.Value);

                    current = current.Next;
                }
                for (int i = 0; i < dropZones.Count; i++)
                    dropZones[i].Update(gameTime);

                bigMoney.Update(gameTime);
            }

            base.Update(gameTime);
        }

        public void DrawCrates(int userIndex, Matrix transformMatrix)
        {
            // A crate is drawn for a user only when that user's onWater value is below
            // Config.OnWater, so visibility is decided per viewport.
            for (LinkedListNode<Crate> current = crates.First; current != null; current = current.Next)
            {
                if (current.Value.onWater[userIndex] < Config.OnWater)
                    DrawModel(current.Value.type.model, current.Value.type.modelScale,current.Value.position,
                        current.Value.type.waterY + current.Value.waterdY, current.Value.direction, current.Value.normalX, current.Value.normalZ, transformMatrix);    
            }
        }
        private void DrawModel(Model model, float scale, Vector2 position, float height, float direction, float normalX, float normalZ, Matrix transform)
        {
            // Ambient is 1.0 when GetDayOrNight returns true, and 0 otherwise.
            float Ambient = 0.0f;

            if (water.GetDayOrNight())
                Ambient = 1.0f;
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    // The 2D position maps to world space with X and Y swapped: position.Y becomes
                    // world X and position.X becomes world Z.
                    Matrix v = Matrix.CreateTranslation(position.Y, height, position.X);

                    effect.Parameters["xAmbient"].SetValue(Ambient);
                    effect.Parameters["xLightDirection"].SetValue(water.GetSunDirection());
                    effect.Parameters["xLightColor"].SetValue(lightColor);
                    effect.Parameters["xBlendFactor"].SetValue(0.0f);

                    // Yaw comes from the crate direction, while pitch and roll come from the
                    // clamped wave normal, so the crate tilts with the water.
                    Matrix local_world = Matrix.CreateFromYawPitchRoll(direction, normalX, normalZ) * Matrix.CreateScale(scale) * v * transform;
                    effect.Parameters["xWorld"].SetValue(local_world);
                    effect.Parameters["xWorldViewProjection"].SetValue(local_world * camera.GetView() * camera.GetProjection());
                    
                }
                mesh.Draw();
            }
        }

        private void UpdateWaterHeight(Crate crate, GameTime gt)
        {
            // Crates that no user sees skip the wave sampling and wake spawning.
            if (!crate.isOnWater)
                return;

            Vector3 normal = water.GetYn(gt, crate.position);
            crate.waterdY = normal.Y;
            
            // Tilt is amplified 2.5 times and then clamped: a normal component of 0.1 gives 0.25,
            // and 0.3 gives 0.75, which clamps to 0.4.
            normal.Z = MathHelper.Clamp(normal.Z * 2.5f, -0.4f, 0.4f);
            normal.X = MathHelper.Clamp(normal.X * 2.5f, -0.4f, 0.4f);

            crate.normalX = normal.X;
            crate.normalZ = normal.Z;

            float total = (float)gt.TotalGameTime.TotalMilliseconds;
            if (crate.nextWake < total)
            {
                wakes.AddWake(crate.onWater, crate.type.wakeSize, crate.position, 1.0f, gt);
                // The next wake is scheduled 0.8 to 1.2 times Config.CrateWakeTime ahead, so
                // crates do not emit wakes in lockstep.
                crate.nextWake = total + Config.CrateWakeTime * (0.8f + (float)r.NextDouble() * 0.4f);
            }
        }
        private void UpdateOnWater(Crate crate)
        {
            crate.isOnWater = false;
            water.OnWater(crate.position, ref crate.onWater);

            // The crate counts as on water if any of the four users' values is below the
            // threshold.
            for (int i = 0; i < 4; i++)
                if (crate.onWater[i] < Config.OnWater)
                    crate.isOnWater = true;
        }
        private void UpdateUserMap(Crate crate)
        {
            // Money and flag crates are re-added to the map and arrow on every updating frame.
            if (crate.type.type == CType.money)
            {
                userMap.AddDollar(crate.position);
                arrow.AddDollar(crate.position);
            }
            if (crate.type.type == CType.flag)
            {
                userMap.AddFlag(crate.position);
                arrow.AddFlag(crate.position);
            }
        }
        public bool IsEmpty()
        {
            return bigMoney.IsEmpty();
        }
        public void ChangeIsUpdating(bool IsUpdating)
        {
            this.isUpdating = IsUpdating;
        }

        public void LoadMap(Map map, Mission mission, int noPlayers)
        {
            // Every zone is reset before map zones are configured, so zones beyond
            // map.dropZones.Count stay empty. The map may list at most eight zones.
            for (int i = 0; i < dropZones.Count; i++)
                dropZones[i].ReConstruct();

            // Returns every active crate to the pool before the new map is set up.
            LinkedListNode<Crate> current = crates.First;
            while (current != null)
            {
                crates.RemoveFirst();
                inactiveCrates.AddFirst(current);
                current = crates.First;
            }
            // A mission with a zone size of zero leaves the mission zone reset and empty.
            if (mission.moneyDropZone.dzSize > 0)
            {
                if (mission.winCondition == WinCondition.captureTheFlag)
                {
                    bigMoney.ReConstruct(mission.moneyDropZone, multipliers[noPlayers - 1]);
                    bigMoney.dzType = DropZoneType.flag;
                }
                else
                {
                    bigMoney.ReConstruct(mission.moneyDropZone, multipliers[noPlayers - 1]);
                    bigMoney.dzType = DropZoneType.bigMoney;
                }
            }
            else
                bigMoney.ReConstruct();
            for (int i = 0; i < map.dropZones.Count; i++)
                dropZones[i].ReConstruct(map.dropZones[i], multipliers[noPlayers - 1]);
        }
        public bool CheckVesselCollision(Vessel boat, List<Vessel> MotherShips, GameTime gt)
        {
            // Only the first colliding crate is collected per call, and the method returns true as
            // soon as it finds one.
            for (LinkedListNode<Crate> current = crates.First; current != null; current = current.Next)
            {
                if (current.Value.CheckCollision(boat, MotherShips, gt))
                {
                    if (current.Value.type.type == CType.money)
                    {
                        // Picking up a money crate delays the mission zone's next drop by 4000 ms
                        // and removes that crate from its size and value totals.
                        bigMoney.dzNextDrop = (float)gt.TotalGameTime.TotalMilliseconds + 4000;
                        bigMoney.dzCurrentSize--;
                        bigMoney.dzCurrentTotalValue -= current.Value.value;
                    }
                    crates.Remove(current);
                    inactiveCrates.AddFirst(current);
                    return true;
                }
            }
            return false;
        }
        public void DeadBoatDropCrates(Vessel boat)
        {
            // A boat carrying the big crate drops a single flag or money crate at its exact
            // position; other boats scatter small money instead.
            if (boat.bigCratePresent)
            {
                if (boat.flagPresent)
                    DropCrateToWater(CType.flag, 1, 0, boat.position, false);
                else
                    DropCrateToWater(CType.money, boat.moneyOnBoard, 0, boat.position, false);
            }
            else
                DropCrateHealthAndMoneyHelper( CType.money_small, (int)(boat.moneyOnBoard + r.NextDouble() * boat.type.initialHealth), boat.spheres, 1.0f, 10.0f);

            DropCrateHealthAndMoneyHelper(CType.health, (int)boat.type.initialHealth, boat.spheres, 1.0f, 1.0f);

            DropSpecialWeaponsCrate(boat);
            DropOrbCrate(boat);
        }

        public void DropCrateHealthAndMoneyHelper(CType Type, int Amount, List<List<Sphere>> spheres, float ChanceModifier, float SizeModifier)
        {
            // Each pass subtracts a value of SizeModifier times 64 to 96, whether or not a crate
            // is dropped. With Amount 200 and size 1 this makes about three rolls, and each roll
            // drops with chance Config.DropCrateChance times ChanceModifier.
            int remaining = Amount;
            while (remaining > 0)
            {
                int value = (int)(SizeModifier * 80 * (0.8f + (float)r.NextDouble() * 0.4f));
                remaining -= value;
                if (r.NextDouble() < Config.DropCrateChance * ChanceModifier)
                {
                    int sphereGroup = (int)(r.NextDouble() * spheres.Count);
                    // If the random sphere group is empty, lower-indexed groups are tried until
                    // one has a sphere to drop from.
                    while (spheres[sphereGroup].Count == 0)
                        sphereGroup--;
                    DropCrateToWater(Type, value, 0, spheres[sphereGroup][0].spherePosition, true);
                }        
            }
        }
        private void DropSpecialWeaponsCrate(Vessel boat)
        {
            // Each crate carries two weapon slots, and the boat's counts are drained to zero.
            // Example: counts 2 at slot 0 and 1 at slot 2 give crate (0,0) and then crate (2,-1).
            while (FindNextSpecialWeapons(boat.swList) != -1)
            {
                int sw1 = FindNextSpecialWeapons(boat.swList);
                if(sw1 != -1) boat.swList[sw1]--;
                int sw2 = FindNextSpecialWeapons(boat.swList);
                if(sw2 != -1) boat.swList[sw2]--;
                int sphereGroup = (int)(r.NextDouble() * boat.spheres.Count);
                while (boat.spheres[sphereGroup].Count == 0)
                    sphereGroup--;
                DropCrateToWater(CType.special_weapon, sw1, sw2, boat.spheres[sphereGroup][0].spherePosition, true);
            }
        }
        private void DropOrbCrate(Vessel boat)
        {
            for(int i = 0; i < boat.spheres.Count; i++)
            {
                if (boat.spheres[i].Count > 0)
                    if (r.NextDouble() < Config.DropOrbChance)
                    {

                        CType orbType = CType.bullet;
                        // Truncating a value in [0, 3.2) gives 0, 1 and 2 with chance 31.25% each,
                        // and 3 (ram) with chance 6.25%.
                        switch ((int)(r.NextDouble() * 3.2))
                        {
                            case 0: orbType = CType.bullet; break;
                            case 1: orbType = CType.nitro; break;
                            case 2: orbType = CType.shield; break;
                            case 3: orbType = CType.ram; break;
                        }

                        DropCrateToWater(orbType, 1, 0, boat.spheres[i][0].spherePosition, true);
                    }
            }
        }
        private void DropCrateToWater(CType Type, int value1, int value2, Vector2 position, bool RandomizePosition)
        {
            // Takes the last pooled crate. If the pool is empty, the drop is skipped without any
            // signal.
            LinkedListNode<Crate> current = inactiveCrates.Last;

            if (current == null)
                return;
            
            CrateType crateType = objectStore.GetCrateType(Type);
            current.Value.ReConstruct(crateType);
            int attempt = 0;

            float distance = 1.0f;
            
            current.Value.direction = (float)r.NextDouble() * MathHelper.TwoPi;
            if (RandomizePosition)
            {
                bool retry = true;
                // The search ring widens each attempt: radius in [1,2) on the first try, [1,7) on
                // the second, then [1,12), and so on.
                do
                {
                    float directionAngle = (float)r.NextDouble() * MathHelper.TwoPi;
                    float dist = 1.0f + (float)r.NextDouble() * distance;
                    current.Value.position = position + new Vector2((float)Math.Cos(directionAngle), (float)Math.Sin(directionAngle)) * dist;
                    current.Value.UpdateSpheres();

                    distance += 5.0f;
                    attempt++;

                    // The crate being placed is not in crates yet, so it cannot collide with
                    // itself here.
                    retry = islands.CheckCrateCollision(current.Value) || CheckCrateCollision(current.Value);
                }
                while (retry && attempt < Config.DropCrateMaxLoopCount);
                // If every attempt collides, the crate stays in the pool and nothing is dropped.
                if (retry)
                    return;
            }
            else
            {
                current.Value.position = position;
                current.Value.UpdateSpheres();
            }
            current.Value.value = value1;
            current.Value.value2 = value2;
            // Every money crate entering play is added back into the mission zone's totals,
            // mirroring the subtraction on pickup.
            if (Type == CType.money)
            {
                bigMoney.dzCurrentSize++;
                bigMoney.dzCurrentTotalValue += value1;
            }

            inactiveCrates.Remove(current);
            crates.AddLast(current);
        }
        private bool CheckCrateCollision(Crate crate)
        {
            for (LinkedListNode<Crate> current = crates.First; current != null; current = current.Next)
            {
                // An Intersects result of at most 1.0 counts as a hit.
                if (current.Value.sphere.Intersects(crate.sphere) <= 1.0f)
                    return true;
            }
            return false;
        }
        public int FindNextSpecialWeapons(int[] sw)
        {
            // Only the first eight slots are scanned; -1 means all of them are zero.
            for (int i = 0; i < 8; i++)
                if (sw[i] > 0)
                    return i;
            return -1;
        }

        public void TrialModeDropCrate(Vector2 position)
        {
            // The position is a value copy, so this offset does not affect the caller's vector.
            position.Y = position.Y + 20.0f;

            // Weapon crates pair slots 0 to 5, followed by one crate of each orb type.
            DropCrateToWater(CType.special_weapon, 0, 1, position, true);
            DropCrateToWater(CType.special_weapon, 2, 3, position, true);
            DropCrateToWater(CType.special_weapon, 4, 5, position, true);

            DropCrateToWater(CType.nitro, 1, 0, position, true);
            DropCrateToWater(CType.shield, 1, 0, position, true);
            DropCrateToWater(CType.bullet, 1, 0, position, true);
            DropCrateToWater(CType.ram, 1, 0, position, true);
        }
        public void LooseBigMoneyCrate(Vector2 position, int Amount)
        {
            DropCrateToWater(CType.money, Amount, 0, position, false);   
        }
        public void LooseFlagCrate(Vector2 position)
        {
            DropCrateToWater(CType.flag, 1, 0, position, false);
        }
        public void FlagCaptured()
        {
            bigMoney.flagDropped = false;
            // Counts the captured flag toward the zone size, so GetFlagsLeftToPickup drops by one.
            bigMoney.dzCurrentSize++;
        }

        public Crate FindMoneyCrate(Vector2 position)
        {
            Crate nearestCrate = null;
            // Holds a squared distance, so only money crates closer than about 1732 units can be
            // returned; otherwise the result is null.
            float distance = 3000000;

            LinkedListNode<Crate> current = crates.First;
            while(current!=null)
            {
                if (current.Value.type.type == CType.money)
                {
                    float newDistance = Vector2.DistanceSquared(current.Value.position, position);
                    if (newDistance < distance)
                    {
                        distance = newDistance;
                        nearestCrate = current.Value;
                    }
                }
                current = current.Next;
            }
            return nearestCrate;
        }
        public int GetMoneyLeftToPickup()
        {
            return bigMoney.dzCurrentTotalValue;
        }
        public int GetFlagsLeftToPickup()
        {
            // The zone's total size minus what has already spawned or been captured.
            return bigMoney.dzSize - bigMoney.dzCurrentSize;
        }
    }
}
