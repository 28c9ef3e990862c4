/*
 * Simulates one boat: its movement on the water, AI steering and targeting, gunfire, special
 * weapons, power-up orbs, docking, and collisions with other boats and walls. Each update chooses
 * a target direction and speed, AddDirectionSpeed applies it under acceleration and turn limits,
 * and UpdateMovement integrates position and moves the collision spheres with the hull. Gunfire
 * traces a bullet against the sphere groups of vessels and special weapons, and the nearest hit
 * takes damage through SaveBulletCollision. ReConstruct must run before the other methods, because
 * almost all of them read the VesselType it assigns, and SetCurrentMaxSpeed must run first for the
 * steering speeds to be nonzero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    /// <summary>
    /// A Vessel is built once with shared services and a shared random source, then reset by
    /// ReConstruct for each boat it represents. Most fields are public so that the surrounding game
    /// code can read and change them between updates.
    /// </summary>
    public class Vessel
    {
        /// <summary>
        /// Compared against the VesselNotToAvoid argument in avoidance, against the skipped id in
        /// blocking-ship checks, and stored in targetId to notice a change of wander target.
        /// </summary>
        public int vesselID;
        /// <summary>
        /// Vessels with the same side are treated as friends by targeting, bullet damage, ramming
        /// and docking, whatever their faction.
        /// </summary>
        public int side;
        /// <summary>
        /// The faction is matched together with side only when choosing a mothership to wander
        /// around or to drop a crate at.
        /// </summary>
        public int faction;
        public VesselType type;
        /// <summary>
        /// Copied from position at the start of every UpdateMovement call, so it holds the position
        /// from before the last integration step.
        /// </summary>
        public Vector2 previousPosition;
        public Vector2 position;//In global terms
        public float direction;
        /// <summary>
        /// The speed cap used by all steering. It is assigned only in SetCurrentMaxSpeed, so it
        /// stays 0 until that method has run.
        /// </summary>
        private float currentMaxSpeed;
        public float speed;
        /// <summary>
        /// A unit vector once normalized, paired with hitSpeed. Collisions push the boat along it,
        /// separately from its own heading and speed.
        /// </summary>
        public Vector2 hitDirection;
        public float hitSpeed;
        /// <summary>
        /// The spin still to be applied from collisions, in radians. UpdateMovement turns the hull
        /// by a tenth of it on each call.
        /// </summary>
        public float hitRotation;
        /// <summary>
        /// Scales speed, rate of fire, bullet damage and incoming damage. Both the constructor and
        /// ReConstruct reset it through One().
        /// </summary>
        public UpgradeMultipliers multipliers;

        /// <summary>
        /// The shooter's user index from the last bullet, special weapon or ram damage, or -1 after
        /// a reset.
        /// </summary>
        public int lastBulletHit;
        public float health;
        public float captainHealth;
        public int moneyOnBoard;
        /// <summary>
        /// Set by money and flag crates. While it is set the AI heads straight for a mothership to
        /// dock, and every hit has a small chance to set dropCrate.
        /// </summary>
        public bool bigCratePresent;
        public bool flagPresent;

        /// <summary>
        /// The vesselID of the vessel last picked by WanderVessel, or -1. A different target forces
        /// a new wander point at once.
        /// </summary>
        public int targetId;

        public bool dropCrate;

        public float timeLeftOver;
        public bool isOnWater;
        public float waterdY;
        /// <summary>
        /// Four values, each reset to 2, that are passed on unchanged to the wake and sound
        /// services.
        /// </summary>
        public float[] onWater;

        /// <summary>
        /// Only changed by DeadBoatUpdate, where it falls over time while the boat sinks.
        /// </summary>
        public float deadWaterY;
        public float rotationX;
        public float rotationMaxX;
        public float rotationZ;
        public float rotationMaxZ;

        public bool isIslandShoot;
        /// <summary>
        /// Game time in ms when boarding contact began, or -1 when the boarding timer has not
        /// started.
        /// </summary>
        public float boardStartTime;
        public bool docked;
        /// <summary>
        /// Totals from the last crate pickup or dock transaction, filled in so the caller can
        /// report what changed.
        /// </summary>
        public SWreturn dockCrateRet;

        /// <summary>
        /// Distance moved since the last wake was spawned. UpdateMovement resets it to 0 each time
        /// it adds a wake.
        /// </summary>
        private float distanceTraveled;

        /// <summary>
        /// Collision groups. In each non-empty group, index 0 is the bounding sphere and indexes
        /// from 1 are the detail spheres that hits and contacts are measured against.
        /// </summary>
        public List<List<Sphere>> spheres;
        /// <summary>
        /// The boarding spheres of this vessel. Other boats dock by steering to the nearest one and
        /// touching it.
        /// </summary>
        public List<Sphere> boards;
        /// <summary>
        /// The guns. Their health, aim and reload state are read and changed by the shooting and
        /// damage code.
        /// </summary>
        public List<ShootingPosition> shoots;

        public IWakeInterface wakes;
        public ISmokeInterface smoke;
        public IWallInterface walls;
        public ISpecialWeaponInterface swInterface;
        public IBulletInterface bullets;
        public ISoundInterface sounds;
        public ICrateInterface crates;

        /// <summary>
        /// Ammunition count for each of the 8 special weapon slots. Slots from
        /// Config.SpecialWeaponSuperStart up use the super cap and the rest use the simple cap.
        /// </summary>
        public int[] swList;
        /// <summary>
        /// Index of the selected special weapon slot, or -1 when none is selected. Every selection
        /// path resets it to -1 when the chosen slot has no stock.
        /// </summary>
        public int swCurrent;
        public float swLoadStart;
        /// <summary>
        /// Reload time in ms for the selected weapon, taken from swInterface on every change of
        /// selection.
        /// </summary>
        public float swReloadTime;
        public DropType swDropType;
        /// <summary>
        /// True while a deployed special weapon is still connected to this boat. While it is set,
        /// SetCurrentMaxSpeed applies the pulley slowdown.
        /// </summary>
        public bool swAttached;

        /// <summary>
        /// AI reload times are multiplied by this value. ReConstruct draws it at random from 3 to
        /// 10, so each AI boat fires special weapons at its own pace.
        /// </summary>
        public float swAIReloadModifier;
        public float swAIReloadEnd;
        public float swAIAttachedEnd;

        /// <summary>
        /// Power-up flags, indexed as SaveCrateUpgrade sets them: 0 bullet damage, 1 nitro speed, 2
        /// shield and 3 ram. Each one ends Config.OrbLength ms after its start time.
        /// </summary>
        public bool[] orbActive;
        public float[] orbStartTime;

        /// <summary>
        /// -1 for AI-controlled boats. The AI special weapon logic only runs while this is -1, and
        /// the value is recorded as the shooter on the targets this boat hits.
        /// </summary>
        public int userIndex;
        public float damageInflicted;

        /// <summary>
        /// Index of the next waypoint on the current path. Both path followers advance it.
        /// </summary>
        public int pathPosition;
        private Vector2 wanderTarget;
        /// <summary>
        /// The game time in ms at which a new wander point is picked. DeadBoatUpdate reuses this
        /// field to hold a sinking fraction from 0 to 1.
        /// </summary>
        public float nextWander;
        /// <summary>
        /// Index into the target's sphere groups. WanderVessel steers around group wanderSI of the
        /// target.
        /// </summary>
        private int wanderSI;

        Random r;

        /// <summary>
        /// Stores the shared services and sets every field to its idle default. type is left null
        /// here, so ReConstruct must run before any method that reads it.
        /// </summary>
        public Vessel(int ID, Random R,
            IWakeInterface Wakes, ISmokeInterface Smoke, IWallInterface Walls, 
            ISpecialWeaponInterface SpecialWeapons, IBulletInterface Bullets,
            ISoundInterface Sounds, ICrateInterface Crates)
        {
            wakes = Wakes;
            smoke = Smoke;
            walls = Walls;
            bullets = Bullets;
            sounds = Sounds;
            crates = Crates;

            vesselID = ID;
            type = null;
            r = R;
            
            position = Vector2.Zero;

            spheres = new List<List<Sphere>>();
            shoots = new List<ShootingPosition>();
            boards = new List<Sphere>();

            direction = 0;
            hitDirection = Vector2.Zero;
            hitSpeed = 0;
            hitRotation = 0;
            waterdY = 0;

            distanceTraveled = 0;

            wanderTarget = Vector2.Zero;
            nextWander = 0;
            wanderSI = 0;
            pathPosition = 0;

            side = -1;
            faction = -1;
            health = 0;
            captainHealth = 0;
            timeLeftOver = 0;
            isOnWater = false;
            // All four entries start at 2, and ReConstruct sets the same value again.
            onWater = new float[4];
            for (int i = 0; i < 4; i++)
                onWater[i] = 2;

            isIslandShoot = false;
            boardStartTime = -1;

            moneyOnBoard = 0;
            bigCratePresent = false;
            flagPresent = false;
            targetId = -1;
            lastBulletHit = -1;
            docked = false;
            deadWaterY = 0;
            rotationX = 0;
            rotationMaxX = 0;
            rotationZ = 0;
            rotationMaxZ = 0;

            // The multipliers start at their neutral values, so a new boat has no upgrades.
            multipliers.One();

            swList = new int[8];
            for (int i = 0; i < 8; i++)
                swList[i] = 0;
            swCurrent = -1;
            swLoadStart = 0;
            swInterface = SpecialWeapons;
            swDropType = DropType.dropWhenShooting;
            swReloadTime = 0;
            // Created once here. Later code only clears it or overwrites its entries.
            dockCrateRet = new SWreturn(0, 0);
            swAttached = false;

            orbActive = new bool[4];
            orbStartTime = new float[4];

            // The constructor uses a neutral modifier of 1. ReConstruct replaces it with a random
            // value.
            swAIReloadModifier = 1;
            swAIReloadEnd = 0;

            dropCrate = false;

            userIndex = -1;
            damageInflicted = 0;
        }

        /// <summary>
        /// Resets the boat for a new type, side and faction, so one object can be reused. Health
        /// and captain health start at the type's initial values. Special weapons, orbs, wander,
        /// path and boarding state are cleared.
        /// </summary>
        public void ReConstruct(VesselType Type, int Side, int Faction)
        {
            type = Type;
            side = Side;
            faction = Faction;
            position = Vector2.Zero;

            direction = 0;
            speed = 0;
            hitDirection = Vector2.Zero;
            hitSpeed = 0;
            hitRotation = 0;
            waterdY = 0;

            distanceTraveled = 0;

            wanderTarget = Vector2.Zero;
            nextWander = 0;
            wanderSI = 0;
            pathPosition = 0;

            health = type.initialHealth;
            captainHealth = type.initialCaptainHealth;
            timeLeftOver = 0;
            isOnWater = false;
            for (int i = 0; i < 4; i++)
                onWater[i] = 2;

            isIslandShoot = false;
            boardStartTime = -1;

            moneyOnBoard = 0;
            bigCratePresent = false;
            flagPresent = false;
            targetId = -1;
            lastBulletHit = -1;
            docked = false;
            deadWaterY = 0;
            rotationX = 0;
            rotationMaxX = 0;
            rotationZ = 0;
            rotationMaxZ = 0;

            multipliers.One();

            for (int i = 0; i < 8; i++)
                swList[i] = 0;
            swCurrent = -1;
            swLoadStart = 0;
            swReloadTime = 0;
            swDropType = DropType.dropWhenShooting;
            swAttached = false;

            for (int i = 0; i < orbActive.Length; i++)
            {
                orbActive[i] = false;
                orbStartTime[i] = 0;
            }

            // For example, a draw of 0.5 gives 3 + 3.5 = 6.5, so an AI reload of 2000 ms ends
            // 13000 ms after loading starts.
            swAIReloadModifier = 3 + (float)(r.NextDouble() * 7);
            swAIReloadEnd = 0;

            dropCrate = false;

            userIndex = -1;
            damageInflicted = 0;
        }

        /// <summary>
        /// Selects a special weapon slot and starts its reload at currentTime. Passing -1, or a
        /// slot with no stock, leaves nothing selected. With a 2000 ms reload and a modifier of
        /// 6.5, AI firing becomes possible 13000 ms after currentTime.
        /// </summary>
        public void UpdateCurrentSpecialWeapon(int newCurrent, float currentTime)
        {
            swCurrent = newCurrent;
            if (newCurrent != -1)
            {
                if (swList[newCurrent] < 1)
                {
                    swCurrent = -1;
                }
                else
                {
                    swDropType = swInterface.GetDropType(swCurrent);
                    swReloadTime = swInterface.GetReloadTime(swCurrent);
                    swLoadStart = currentTime;
                    swAIReloadEnd = swLoadStart + (swReloadTime * swAIReloadModifier);
                }
            }
        }

        /// <summary>
        /// Clears all totals before a new dock transaction. The 8 special weapon counts match the
        /// size of swList.
        /// </summary>
        public void EmptyDockCrateRet()
        {
            dockCrateRet.money = 0;
            dockCrateRet.health = 0;
            for (int i = 0; i < 8; i++)
                dockCrateRet.sw[i] = 0;
            for (int i = 0; i < dockCrateRet.orbs.Length; i++)
                dockCrateRet.orbs[i] = false;
            dockCrateRet.flag = false;
        }

        /// <summary>
        /// Recomputes the world position of every collision, gun and boarding sphere from the hull
        /// position and direction. It must run after any change of position or direction, or hits
        /// and contacts are tested where the boat used to be.
        /// </summary>
        public void UpdateSpheres()
        {
            for (int i = 0; i < spheres.Count; i++)
            {
                for (int j = 0; j < spheres[i].Count; j++)
                    spheres[i][j].UpdateRelativePosition(position, direction);
            }

            for (int i = 0; i < shoots.Count; i++)
                shoots[i].UpdateRelativePosition(position, direction);

            for (int i = 0; i < boards.Count; i++)
                boards[i].UpdateRelativePosition(position, direction);
        }
        
        /// <summary>
        /// Sets the speed cap from the type, the speed upgrade and the caller's factor c. For
        /// example, maxSpeed 100, upgrade 1.2 and c 0.5 give 60, or 90 with the nitro orb if
        /// OrbSpeedInc were 1.5. Call it again after swAttached or orbActive[1] changes.
        /// </summary>
        public void SetCurrentMaxSpeed(float c)
        {
            currentMaxSpeed = type.maxSpeed * multipliers.speed * c;

            if (swAttached)
                currentMaxSpeed *= Config.PulleySpeedReduction;
            if (orbActive[1])
                currentMaxSpeed *= Config.OrbSpeedInc;
        }

        /// <summary>
        /// Advances the boat by one frame. It expires orbs, slows down through resistance, applies
        /// collision spin, moves the boat along its heading and its hit direction, spawns wakes,
        /// and finally updates the spheres. The update argument forces the sphere update even when
        /// the boat did not move.
        /// </summary>
        public void UpdateMovement(bool update, GameTime gm)
        {
            // Each orb ends once OrbLength ms have passed since its start time.
            for (int i = 0; i < orbActive.Length; i++)
                if (orbActive[i] &&
                    orbStartTime[i] + Config.OrbLength < gm.TotalGameTime.TotalMilliseconds)
                    orbActive[i] = false;

            //To be used to calculate how the boat swims in the water
            previousPosition = position;

            bool updateSpheres = update;

            // Resistance is a speed loss per second. With resistance 20 and a 16 ms frame, speed
            // drops by 0.32, and ClampMin stops it at 0 rather than letting it go into reverse.
            speed -= type.resistance * (float)gm.ElapsedGameTime.TotalMilliseconds / 1000;
            speed = MyMath.ClampMin(speed, 0);

            hitSpeed -= type.resistance * (float)gm.ElapsedGameTime.TotalMilliseconds / 1000;
            hitSpeed = MyMath.ClampMin(hitSpeed, 0);

            // The spin decays by 10% on each call. For example, 1.0 turns the hull by 0.1 and
            // leaves 0.9. Below 0.1 the remainder is dropped so that the decay ends.
            if (hitRotation != 0)
            {
                float deltaAngle = hitRotation * 0.1f;
                hitRotation -= deltaAngle;
                if (Math.Abs(hitRotation) < 0.1)
                {
                    hitRotation = 0;
                }
                direction += deltaAngle;
                // C# % keeps the sign of the left operand, so the direction stays strictly between
                // -2π and 2π, not within 0 to 2π.
                direction %= MathHelper.TwoPi;
                updateSpheres = true;
            }

            float speedDelta;
            float newLocationX, newLocationY;

            if (speed > 0)
            {
                speedDelta = speed * (float)gm.ElapsedGameTime.TotalMilliseconds / 1000;
                newLocationX = (float)Math.Cos(direction) * speedDelta;
                newLocationY = (float)Math.Sin(direction) * speedDelta;

                position.X += newLocationX;
                position.Y += newLocationY;
                
                distanceTraveled += speedDelta;

                updateSpheres = true;
            }

            // The collision push is applied on top of the boat's own movement, and it also counts
            // toward the wake distance.
            if (hitSpeed > 0)
            {
                speedDelta = hitSpeed * (float)gm.ElapsedGameTime.TotalMilliseconds / 1000;
                position += hitDirection * speedDelta;

                distanceTraveled += speedDelta;

                updateSpheres = true;
            }

            //After position has been calculated
            float fwdSpeed;
            // Big ships add a double wake every wakeSize of travel and small boats add a single
            // wake every three times wakeSize. The wake strength is at least 1 and reaches 3 when
            // the larger of the two speeds equals maxSpeed.
            if (isOnWater)
            {
                if (type.bigOrSmall)
                {
                    if (distanceTraveled > type.wakeSize)
                    {
                        distanceTraveled = 0;
                        fwdSpeed = MathHelper.Max(3 * MathHelper.Max(hitSpeed, speed) / type.maxSpeed, 1);
                        wakes.AddBigWake(onWater, type.wakeSize,
                                         MyMath.CalcPos(position, direction, type.wakeDistance1), MyMath.CalcPos(position, direction, type.wakeDistance2),
                                         fwdSpeed, gm);
                    }
                }
                else if (distanceTraveled > type.wakeSize * 3)
                {
                    distanceTraveled = 0;
                    fwdSpeed = MathHelper.Max(3 * MathHelper.Max(hitSpeed, speed) / type.maxSpeed, 1);
                    wakes.AddWake(onWater, type.wakeSize,
                                  MyMath.CalcPos(position, direction, type.wakeDistance1),
                                  fwdSpeed, gm);
                }
            }

            if (updateSpheres)
            {
                UpdateSpheres();
            }
        }

        /// <summary>
        /// Moves the actual speed and heading toward a requested relative direction and speed.
        /// Speed rises by the acceleration per second, falls by resistance for a negative target
        /// larger than the current speed, and never exceeds currentMaxSpeed. A boat at rest cannot
        /// turn, because the turn is scaled by speed over maxSpeed.
        /// </summary>
        private void AddDirectionSpeed(DirectionSpeed target, GameTime gm)
        {
            if (speed < target.speed)
                speed += type.acceleration * (float)gm.ElapsedGameTime.TotalMilliseconds / 1000;

            //If target.speed is negative...
            if (target.speed < -speed)
                speed -= type.resistance * (float)gm.ElapsedGameTime.TotalMilliseconds / 1000;

            speed = MyMath.ClampMax(speed, currentMaxSpeed);

            // The turn for one frame is limited to a full circle per twoPiTime ms. With twoPiTime
            // 4000 and a 16 ms frame the limit is about 0.025 rad, or about 0.0126 rad at half of
            // maxSpeed.
            float maxTurn = MathHelper.TwoPi * (float)gm.ElapsedGameTime.TotalMilliseconds / type.twoPiTime;
            target.direction = MathHelper.Clamp(target.direction, -maxTurn, maxTurn);
            target.direction = target.direction * (speed / type.maxSpeed);

            direction += target.direction;
            direction %= MathHelper.TwoPi;
        }

        /// <summary>
        /// Player steering. point is the stick offset relative to the boat and is aimed at as an
        /// offset from the current position. Its length is the throttle, so 0.6 requests 60% of
        /// currentMaxSpeed, and 0.85 or more snaps to full speed. A zero offset lets the boat
        /// coast.
        /// </summary>
        public void UpdateUserMove(Vector2 point, GameTime gt)
        {
            if (point != Vector2.Zero)
            {
                float dir = TurnTo(point + position);
                float throttle = point.Length();
                if (throttle >= 0.85f)
                    throttle = 1;
                AddDirectionSpeed(new DirectionSpeed(dir, currentMaxSpeed * throttle), gt);
                UpdateMovement(true, gt);
            }
            else
                UpdateMovement(false, gt);
        }

        //End mission command
        public void EndMissionCommand(GameTime gt)
        {
            UpdateMovement(false, gt);
        }
        /// <summary>
        /// Animates a sinking wreck. deadWaterY falls slowly, and the code maps it into nextWander
        /// as a sink fraction, so -30 or above gives 0, -35 gives 0.5 and -40 or below gives 1. The
        /// roll and pitch drift toward their limits and are clamped to them.
        /// </summary>
        public void DeadBoatUpdate(GameTime gt)
        {
            float deltaTime = (float)gt.ElapsedGameTime.TotalMilliseconds / 1000;
            deadWaterY -= type.resistance * 0.1f * deltaTime;
            nextWander = deadWaterY * -1;
            nextWander = MathHelper.Clamp(nextWander, 30, 40);
            nextWander -= 30;
            nextWander /= 10;

            float limit = Math.Abs(rotationMaxX);
            // rotationMaxX / limit is the sign of the target tilt, so rotationX moves toward it at
            // resistance × 0.01 per second.
            rotationX += (rotationMaxX / limit) * type.resistance * 0.01f * deltaTime;
            rotationX = MathHelper.Clamp(rotationX, -limit, limit);

            limit = Math.Abs(rotationMaxZ);
            rotationZ += (rotationMaxZ / limit) * type.resistance * 0.01f * deltaTime;
            rotationZ = MathHelper.Clamp(rotationZ, -limit, limit);

            UpdateMovement(false, gt);
        }

	/// <summary>
	/// The AI update for a boat that is not player-driven. Shooting runs first on every call, and
	/// damaged small boats go to repair before any command. A boat carrying a crate always tries to
	/// deliver it, and otherwise the command type chooses the behaviour.
	/// </summary>
	public void UpdateAIcommand(
            int vesselInGroup, List<Vessel> vessels, Vessel Target,
            List<Vessel> MotherShips, List<Island> islands, LinkedList<SpecialWeapon> swl,
            Command command, GameTime gt)
        {//Commands other vessels - not big ones

            // A boat whose captain is dead only drifts and does not shoot. Types with no captain,
            // with initialCaptainHealth of 0 or less, never stop here.
            if (captainHealth <= 0 && type.initialCaptainHealth > 0)
            {
                UpdateMovement(false, gt);
                return;
            }

            // The returned damage is not used here. Damage is applied to the targets inside the
            // call.
            UpdateAIShoot(vessels, swl, gt);

            //Special Services
            if (!type.bigOrSmall && !isIslandShoot)
                if (health < type.initialHealth * Config.BoatRepairHealth && DockWithMotherShip(MotherShips, islands, swl, gt))
                    return;

            //If has crate drop it of!
            if (bigCratePresent)
            {
                PickUpDropOff(vesselInGroup, command, Target, vessels, MotherShips, islands, swl, gt);
                return;
            }

            switch (command.commandType)
            {
                case CommandType.sitStill:
                    UpdateMovement(false, gt);
                    break;
                case CommandType.followOpenPath:
                    DirectionSpeed ds = FollowOpenPath(command.pathToFollow);
                    AvoidHelper(ds, vessels, swl, -1, islands, gt);
                    break;
                case CommandType.followCircularPath:
                    ds = FollowCircularPath(command.pathToFollow);
                    AvoidHelper(ds, vessels, swl, -1, islands, gt);
                    break;
                case CommandType.wanderVector:
                    ds = Wander(command.wanderVector, command.wanderRadius, gt);
                    AvoidHelper(ds, vessels, swl, -1, islands, gt);
                    break;
                case CommandType.wanderTarget:
                    WanderTarget(command, Target, vessels, MotherShips, islands, swl, gt);
                    break;
                case CommandType.pickUpDropOff:
                    PickUpDropOff(vesselInGroup, command, Target, vessels, MotherShips, islands, swl, gt);
                    break;
                case CommandType.takeOver:
                    TakeOver(command, Target, vessels, MotherShips, islands, swl, gt);
                    break;
                default:
                    UpdateMovement(false, gt);
                    break;
            }
        }

        /// <summary>
        /// Crate carrier behaviour. A boat carrying a crate docks with its mothership, or wanders
        /// in place when no matching mothership or boarding sphere exists. The group leader at
        /// index 0 chases the nearest money crate, or circles the mothership when there is none.
        /// The other group members circle Target.
        /// </summary>
        private void PickUpDropOff(int vesselInGroup,
            Command cmd, Vessel Target, List<Vessel> vessels, List<Vessel> MotherShips,
            List<Island> Islands, LinkedList<SpecialWeapon> swList, GameTime gt)
        {
            //If has cargo, go to mothership to drop it off
            //otherwise, go to first from group, and if there is no cargo near that mship, then to cargo
            //otherwise wander around the quarters as a group
            if (bigCratePresent)
            {
                int mship = -1;
                // The loop runs to the end, so the last mothership matching both side and faction
                // is used. WanderAroundMotherShip takes the first match instead.
                for (int i = 0; i < MotherShips.Count; i++)
                    if (MotherShips[i].side == side && MotherShips[i].faction == faction)
                        mship = i;

                if (mship == -1 || !DockWithTarget(MotherShips[mship], MotherShips, Islands, swList, gt))
                {
                    DirectionSpeed ds = Wander(position, cmd.wanderRadius, gt);
                    AvoidHelper(ds, vessels, swList, -1, Islands, gt);
                }
                return;
            }

            if (vesselInGroup != 0)
            {
                WanderTarget(cmd, Target, vessels, MotherShips, Islands, swList, gt);
                return;
            }
            
            Crate crate = crates.FindMoneyCrate(position);
            if (crate == null)
            {
                WanderAroundMotherShip(cmd, vessels, MotherShips, Islands, swList, gt);
                return;
            }
            else
            {
                DirectionSpeed ds = Seek(crate.position);
                AvoidHelper(ds, MotherShips, swList, -1, Islands, gt);
            }
        }

        /// <summary>
        /// Boarding behaviour. Boats that cannot carry money crates only circle the target.
        /// Carriers circle it until its captain is dead, and then dock with it. A missing target,
        /// or one without a usable sphere group, falls back to circling the boat's own mothership.
        /// </summary>
        private void TakeOver(
            Command cmd, Vessel Target, List<Vessel> vessels, List<Vessel> MotherShips,
            List<Island> Islands, LinkedList<SpecialWeapon> swl, GameTime gt)
        {
            if (Target == null || Target.spheres.Count <= wanderSI || Target.spheres[wanderSI].Count == 0)
            {
                WanderAroundMotherShip(cmd, vessels, MotherShips, Islands, swl, gt);
                return;
            }

            if (!type.canCarryMoneyCrates)
            {
                DirectionSpeed ds = WanderVessel(Target, cmd.wanderRadius, gt);
                AvoidHelper(ds, vessels, swl, -1, Islands, gt);
            }
            else
                if (Target.captainHealth > 0 || !DockWithTarget(Target, MotherShips, Islands, swl, gt))
                {
                    DirectionSpeed ds = WanderVessel(Target, cmd.wanderRadius, gt);
                    AvoidHelper(ds, vessels, swl, -1, Islands, gt);
                }
        }

        /// <summary>
        /// Circles the first mothership that matches both side and faction. Setting i to Count ends
        /// the loop at the first match. With no match the boat wanders around its own position.
        /// </summary>
        public void WanderAroundMotherShip(
            Command cmd, List<Vessel> vessels, List<Vessel> MotherShips,
            List<Island> Islands, LinkedList<SpecialWeapon> swList, GameTime gt)
        {
            int mship = -1;
            for (int i = 0; i < MotherShips.Count; i++)
                if (MotherShips[i].side == side && MotherShips[i].faction == faction)
                {
                    mship = i;
                    i = MotherShips.Count;
                }

            DirectionSpeed ds;
            if (mship == -1)
            {
                ds = Wander(position, cmd.wanderRadius, gt);
                AvoidHelper(ds, vessels, swList, -1, Islands, gt);
            }
            else
            {
                ds = WanderVessel(MotherShips[mship], cmd.wanderRadius, gt);
                AvoidHelper(ds, vessels, swList, -1, Islands, gt);
            }
        }

        /// <summary>
        /// Returns true when it steered toward a friendly mothership's boarding sphere this frame.
        /// In that case the steering and movement are already done, and the caller must skip its
        /// own movement.
        /// </summary>
        public bool DockWithMotherShip(
            List<Vessel> MotherShips, List<Island> Islands, LinkedList<SpecialWeapon> swList, GameTime gt)
        {
            // Only the side is matched here, unlike the faction check used for crate drop-off.
            int mship = -1;
            for (int i = 0; i < MotherShips.Count; i++)
                if (MotherShips[i].side == side)
                {
                    mship = i;
                    i = MotherShips.Count;
                }

            if (mship == -1 || !DockWithTarget(MotherShips[mship], MotherShips, Islands, swList, gt))
            {
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Steers toward the nearest boarding sphere of Target and moves the boat. Returns false
        /// when no boarding sphere lies within the starting limit, where nothing is steered or
        /// moved. The limit of 3000000 squared is about 1732 units. Target is excluded from
        /// obstacle avoidance so the boat can touch it.
        /// </summary>
        private bool DockWithTarget(
            Vessel Target, List<Vessel> MotherShips, List<Island> Islands,
            LinkedList<SpecialWeapon> swList, GameTime gt)
        {
            float min = 3000000;
            float distSq;
            Sphere closestBoard = null;
            for (int j = 0; j < Target.boards.Count; j++)
            {
                distSq = Vector2.DistanceSquared(position, Target.boards[j].spherePosition);
                if (distSq < min)
                {
                    min = distSq;
                    closestBoard = Target.boards[j];
                }
            }
            if (closestBoard == null)
                return false;

            DirectionSpeed ds = ArriveToDock(closestBoard);
            AvoidHelper(ds, MotherShips, swList, Target.vesselID, Islands, gt);

            return true;
        }

	/// <summary>
	/// Circles the target's sphere group wanderSI. When the target is missing or that group is
	/// unusable, the boat circles its mothership instead, which also protects the indexing inside
	/// WanderVessel.
	/// </summary>
	private void WanderTarget(
            Command cmd, Vessel Target, List<Vessel> vessels, List<Vessel> MotherShips,
            List<Island> Islands, LinkedList<SpecialWeapon> swList, GameTime gt)
        {
            if (Target == null || Target.spheres.Count <= wanderSI || Target.spheres[wanderSI].Count == 0)
            {
                WanderAroundMotherShip(cmd, vessels, MotherShips, Islands, swList, gt);
                return;
            }

            DirectionSpeed ds = WanderVessel(Target, cmd.wanderRadius, gt);
            AvoidHelper(ds, vessels, swList, -1, Islands, gt);
        }

	/// <summary>
	/// The common last step of AI steering. A nonzero obstacle angle takes over 90% of the
	/// requested direction. A wall push takes 90% of the direction and half of the speed
	/// difference. The result is applied, and then the boat moves.
	/// </summary>
	public void AvoidHelper(
            DirectionSpeed seek, List<Vessel> vessels, LinkedList<SpecialWeapon> swList, int VesselNotToAvoid,
            List<Island> islands, GameTime gt)
        {
            DirectionSpeed avoidOb = ObstacleAvoidance(vessels, swList, islands, VesselNotToAvoid);
            if (avoidOb.direction != 0)
                seek.direction = MathHelper.Lerp(seek.direction, avoidOb.direction, 0.9f);
            avoidOb = WallAvoidance();
            if (avoidOb.speed != 0)
            {
                seek.direction = MathHelper.Lerp(seek.direction, avoidOb.direction, 0.9f);
                seek.speed = MathHelper.Lerp(seek.speed, avoidOb.speed, 0.5f);
            }

            AddDirectionSpeed(seek, gt);
            UpdateMovement(true, gt);
        }

        /// <summary>
        /// Returns a relative angle toward the push from the wall service and a negative speed that
        /// grows with the push height. With maxSpeed 100 and height 2 the speed is -20, and
        /// blending halfway with a requested 80 gives 30. A zero speed from this method means no
        /// wall is near.
        /// </summary>
        private DirectionSpeed WallAvoidance()
        {
            if (speed == 0)
                return new DirectionSpeed(0, 0);

            // Small boats look for walls half a second ahead at top speed, and big ships look two
            // seconds ahead.
            float wallDist = type.maxSpeed / 2;
            if (type.bigOrSmall)
                wallDist = type.maxSpeed * 2;

            PositionHeight wallMovement = walls.FindWallPush(this, position, wallDist);

            if (wallMovement.position == Vector2.Zero)
                return new DirectionSpeed(0, 0);

            float dir = TurnTo(position + wallMovement.position);
            float sp = -(wallMovement.height * type.maxSpeed * 0.1f);

            return new DirectionSpeed(dir, sp);
        }

	/// <summary>
	/// Finds the nearest obstacle ahead and returns the relative angle to steer past it, or 0 for
	/// no obstacle. The speed in the result is always 0. Each obstacle is projected onto the
	/// heading, dx ahead and dy to the side. Only obstacles ahead within length plus 45, and closer
	/// sideways than the combined radii, count. Big ships and boats at rest skip this check.
	/// </summary>
	private DirectionSpeed ObstacleAvoidance(
            List<Vessel> vessels, LinkedList<SpecialWeapon> swList, List<Island> islands, int VesselNotToAvoid)
        {
            if (speed == 0 || type.bigOrSmall) 
            {
                return new DirectionSpeed(0,0);
            }

            float avoidDistanceShip = 45;
            if (type.bigOrSmall)
                avoidDistanceShip = type.maxSpeed * 4;

            float dx, dy, dz;
            float curMinDx = type.length + avoidDistanceShip, minDx = type.length + avoidDistanceShip;
            float minDy = 0, Angle;
            Vector2 dist;
            float distL, minAngle = 0;
            bool islandObstacle = false;

            // Islands are checked first and may set minAngle themselves. A nearer vessel or
            // special weapon clears islandObstacle, and the angle is then computed from its
            // offset.
            Vector2 Dir = new Vector2((float)Math.Cos(direction), (float)Math.Sin(direction));
            for (int i = 0; i < islands.Count; i++)
                if (CheckIslandAvoidance(islands[i], Dir, ref minDx, ref minAngle))
                    islandObstacle = true;
            
            for (int i = 0; i < vessels.Count; i++)
                if (vesselID != vessels[i].vesselID && vessels[i].vesselID != VesselNotToAvoid)
                {
                    for(int j = 0; j < vessels[i].spheres.Count; j++)
                        if (vessels[i].spheres[j].Count > 0)
                        {
                            dist = vessels[i].spheres[j][0].spherePosition - position;
                            distL = dist.Length();
                            Angle = MyMath.VectorAngle(dist);
                            dx = distL * (float)Math.Cos(Angle - direction);
                            if (dx > 0 && dx < curMinDx && dx < minDx)
                            {
                                dy = distL * (float)Math.Sin(Angle - direction);
                                // Uses this boat's first bounding sphere, so spheres[0] must hold
                                // at least one sphere.
                                dz = (spheres[0][0].radius + vessels[i].spheres[j][0].radius) * Config.ObstacleAvoidanceRadiusCorrection;
                                if (Math.Abs(dy) < dz)
                                {
                                    // The offset moves past the edge of the obstacle. For example,
                                    // dy 5 with dz 12 gives -7, which steers to the side away from
                                    // the obstacle.
                                    if (dy > 0) minDy = dy - dz; else minDy = dy + dz;
                                    minDx = dx;
                                    islandObstacle = false;
                                }
                            }
                        }
                }

            // Only special weapons marked avoidable are steered around, and they use the same
            // projection test as vessels.
            LinkedListNode<SpecialWeapon> node = swList.First;
            SpecialWeapon sw;
            while (node != null)
            {
                sw = node.Value;
                if (sw.type.avoidable)
                {
                    dist = sw.position - position;
                    distL = dist.Length();
                    Angle = MyMath.VectorAngle(dist);
                    dx = distL * (float)Math.Cos(Angle - direction);
                    if (dx > 0 && dx < curMinDx && dx < minDx)
                    {
                        dy = distL * (float)Math.Sin(Angle - direction);
                        dz = (spheres[0][0].radius + sw.sphere.radius) * Config.ObstacleAvoidanceRadiusCorrection;
                        if (Math.Abs(dy) < dz)
                        {
                            if (dy > 0) minDy = dy - dz; else minDy = dy + dz;
                            minDx = dx;
                            islandObstacle = false;
                        }
                    }
                }
                node = node.Next;
            }
            if (minDx < type.length + avoidDistanceShip)
            {
                if (!islandObstacle)
                {
                    minAngle = MyMath.VectorAngle(minDx, minDy);
                }

                return new DirectionSpeed(minAngle, 0);
            }
            return new DirectionSpeed(0, 0);
        }

        /// <summary>
        /// A ray-circle test of the heading against the island's first sphere. It updates MinDx and
        /// Angle when this island is entered sooner than the current nearest obstacle. For example,
        /// a centre 100 ahead and 30 to the side with radius 50 gives Dy = sqrt(2500 − 900) = 40,
        /// so the course enters the island 60 ahead.
        /// </summary>
        public bool CheckIslandAvoidance(Island isl, Vector2 Dir, ref float MinDx, ref float Angle)
        {
            Vector2 Dist = isl.spheres[0][0].spherePosition - position;
            float DistOnForwardLine = Vector2.Dot(Dir, Dist);

            // Islands beside or behind the boat are ignored.
            if (DistOnForwardLine <= 0)
                return false;

            Vector2 dx = Dir * DistOnForwardLine;
            Vector2 Closest = position + dx;
            Vector2 DistToClosest = Closest - isl.spheres[0][0].spherePosition;

            float length = DistToClosest.LengthSquared();
            if (length <= isl.spheres[0][0].radiusSq)
            {
                float Dy = (float)Math.Sqrt(isl.spheres[0][0].radiusSq - length);
                Vector2 Dz = dx - (Dir * Dy);
                float newMinDx = Dz.Length();

                if (newMinDx < MinDx)
                {
                    //Calculate angle
                    if (DistToClosest.X != 0 && DistToClosest.Y != 0)
                        DistToClosest.Normalize();
                    else
                    {
                        float turnAngle = direction + MathHelper.PiOver4;
                        DistToClosest = new Vector2((float)Math.Cos(turnAngle), (float)Math.Sin(turnAngle));
                    }

                    DistToClosest *= isl.spheres[0][0].radius;
                    DistToClosest += isl.spheres[0][0].spherePosition;
                    Angle = MyMath.VectorAngle(DistToClosest - position);
                    // The angle aims at the island's edge along the side the course already misses
                    // on, relative to the heading and wrapped to -pi..pi.
                    Angle = MyMath.WrapAngle(Angle - direction);

                    MinDx = newMinDx;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Picks a new point every 0.9 to 1.1 × NextWanderDeltaSec ms, or at once when the target
        /// changes. The point is a random offset around a random non-empty sphere group of Target.
        /// The offset is scaled by the radius × 0.5 to 1.5 plus the sphere radius, so the point
        /// stays outside that sphere's centre. The caller must ensure at least one group is
        /// non-empty, or the retry loop never ends.
        /// </summary>
        private DirectionSpeed WanderVessel(Vessel Target, float wRadius, GameTime gm)
        {
            if (nextWander < gm.TotalGameTime.TotalMilliseconds || targetId != Target.vesselID)
            {
                wanderSI = (int)(r.NextDouble() * Target.spheres.Count);
                while (Target.spheres[wanderSI].Count == 0)
                    wanderSI = (int)(r.NextDouble() * Target.spheres.Count);
                nextWander = ((float)(r.NextDouble() * 0.2f + 0.9f)) * Config.NextWanderDeltaSec + (float)gm.TotalGameTime.TotalMilliseconds;
                wanderTarget = new Vector2((float)r.NextDouble() * 2 - 1, (float)r.NextDouble() * 2 - 1);
                wanderTarget *= wRadius * ((float)r.NextDouble() + 0.5f) + Target.spheres[wanderSI][0].radius;
                targetId = Target.vesselID;
            }

            // The speed falls with the distance to the point it steers to; full speed is used at
            // 1800 squared units, about 42 units, and beyond.
            float spd = currentMaxSpeed * MyMath.ClampMax((Vector2.DistanceSquared(wanderTarget + Target.spheres[wanderSI][0].spherePosition, position) / 1800), 1);
            float dir = TurnTo(wanderTarget + Target.spheres[wanderSI][0].spherePosition);
            return new DirectionSpeed(dir, spd);
        }

        /// <summary>
        /// Like WanderVessel but around a fixed point. The point is only repicked when the timer
        /// expires, so a new targetW takes effect at the next expiry. Speed falls off near the
        /// point in the same way.
        /// </summary>
        private DirectionSpeed Wander(Vector2 targetW, float wRadius, GameTime gm)
        {
            if (nextWander < gm.TotalGameTime.TotalMilliseconds)
            {
                nextWander = ((float)(r.NextDouble() * 0.2f + 0.9f)) * Config.NextWanderDeltaSec + (float)gm.TotalGameTime.TotalMilliseconds;
                wanderTarget = new Vector2((float)r.NextDouble() * 2 - 1, (float)r.NextDouble() * 2 - 1);
                wanderTarget *= wRadius * ((float)r.NextDouble() + 0.5f);
                wanderTarget += targetW;
            }

            float spd = currentMaxSpeed * MyMath.ClampMax((Vector2.DistanceSquared(wanderTarget, position) / 1800), 1);
            float dir = TurnTo(wanderTarget);
            return new DirectionSpeed(dir, spd);
        }

        /// <summary>
        /// Loops over the waypoints. A waypoint counts as reached within sqrt(180), about 13.4
        /// units, and after the last one the index wraps to 0.
        /// </summary>
        private DirectionSpeed FollowCircularPath(Path aPath)
        {
            if (Vector2.DistanceSquared(position, aPath.wayPoints[pathPosition]) < 180)
                pathPosition++;

            if (pathPosition >= aPath.wayPoints.Count)
                pathPosition = 0;

            return Seek(aPath.wayPoints[pathPosition]);
        }

        /// <summary>
        /// Returns a zero request once past the last waypoint, so the boat slows down and holds its
        /// heading. The seek is computed before the index advances, so the boat steers at the point
        /// it just reached for one more frame.
        /// </summary>
        private DirectionSpeed FollowOpenPath(Path aPath)
        {
            if (pathPosition >= aPath.wayPoints.Count)
                return new DirectionSpeed(0, 0);

            DirectionSpeed ds = Seek(aPath.wayPoints[pathPosition]);

            if (Vector2.DistanceSquared(position, aPath.wayPoints[pathPosition]) < 180)
                pathPosition++;

            return ds;
        }

        /// <summary>
        /// Slows down close to the boarding sphere. For a radius of 10, r²/2 is 50, so at distance
        /// 10 the factor is (100 − 50)/225 ≈ 0.22. Inside about 7 units the factor turns negative,
        /// and AddDirectionSpeed then treats it as braking.
        /// </summary>
        private DirectionSpeed ArriveToDock(Sphere target)
        {

            float sp = currentMaxSpeed * 
                       MyMath.ClampMax((Vector2.DistanceSquared(target.spherePosition, position)
                        - (target.radius * target.radius / 2)) / 225, 1);
            
            float dir = TurnTo(target.spherePosition);
            return new DirectionSpeed(dir, sp);
        }

        private DirectionSpeed Arrive(Vector2 target)
        {
            float sp = currentMaxSpeed * MyMath.ClampMax(Vector2.DistanceSquared(target, position) / 900, 1);
            float dir = TurnTo(target);
            return new DirectionSpeed(dir, sp);
        }
        
        /// <summary>
        /// Full speed toward Position, with no slowdown on arrival.
        /// </summary>
        private DirectionSpeed Seek(Vector2 Position)
        {
            float dir = TurnTo(Position);
            return new DirectionSpeed(dir, currentMaxSpeed);
        }

        /// <summary>
        /// Returns the angle to whereTo relative to the heading, wrapped into -π..π. It returns 0
        /// when whereTo is the boat's own position, where no angle is defined.
        /// </summary>
        private float TurnTo(Vector2 whereTo)
        {
            if (whereTo == position)
                return 0;

            float angle;
            angle = MyMath.VectorAngle(whereTo - position);

            return MyMath.WrapAngle(angle - direction);
        }
        /// <summary>
        /// The same relative angle but measured from center, which the gun code uses with a gun's
        /// own position.
        /// </summary>
        private float TurnTo(Vector2 whereTo, Vector2 center)
        {
            if (whereTo == position)
                return 0;

            float angle;
            angle = MyMath.VectorAngle(whereTo - center);

            return MyMath.WrapAngle(angle - direction);
        }

        private float TurnAway(Vector2 whereTo)
        {
            if (whereTo == position)
                return 0;

            float angle;
            angle = MyMath.VectorAngle(position - whereTo);

            return MyMath.WrapAngle(angle - direction);
        }

        /// <summary>
        /// The player's firing. The first gun with health follows the stick direction, and fires
        /// when reloaded and the stick is off centre. Every other live gun aims and fires on its
        /// own through FindEnemyToShootAt. In the result, sphereI counts the player shots, sphereJ
        /// counts the shots that hit, and damage holds the player gun's last hit plus the automatic
        /// guns' damage.
        /// </summary>
        public BulletHit UpdateUserShoot(
            Vector2 point, List<Vessel> vessels, LinkedList<SpecialWeapon> swl, GameTime gt)
        {
            int j = 0, aimedGun = 0;
            BulletHit ret = new BulletHit();
            ret.damage = 0;
            ret.sphereI = 0;
            ret.sphereJ = 0;
            for (int i = 0; i < shoots.Count; i++)
                if (shoots[i].health > 0)
                {
                    if (aimedGun == j)
                    {
                        if (point != Vector2.Zero)
                        {
                            // A random spread of up to ±0.05 rad is added to the bullet's heading.
                            float tilt = (((float)r.NextDouble() - 0.5f) * 0.1f);
                            shoots[i].TurnTo(TurnTo(point + position), gt);
                            if (shoots[i].nextRound < (float)gt.TotalGameTime.TotalMilliseconds)
                            {
                                BulletState bullet = shoots[i].GetBullet(
                                    direction + tilt, multipliers.rateOfFire, gt);

                                //Calculate the damage beforehand
                                float bulletDamage = shoots[i].gunType.bulletDamage * multipliers.bulletDamage;
                                if (orbActive[0])
                                    bulletDamage *= Config.OrbBulletInc;

                                // The bullet is traced against all objects at once. Its length is
                                // then cut to the hit so the tracer stops at the target.
                                BulletHit tmpHit = CheckAllObjectsForBulletCollision(userIndex, vessels, swl, bullet, bulletDamage);
                                ret.sphereI++;
                                if (tmpHit.hitFlash)
                                {
                                    ret.damage = tmpHit.damage;
                                    ret.sphereJ++;
                                }

                                bullet.length = tmpHit.length;

                                // The bullet is drawn at the muzzle height: the hull's water line
                                // plus bobbing, gun mount, gun and muzzle offsets.
                                float y = type.waterY + waterdY + shoots[i].height + shoots[i].gunType.gunHeight + shoots[i].gunType.muzzleHeight;
                                bullets.AddBulletNew(bullet, tmpHit.hitFlash, y, y,
                                    shoots[i].gunType.bulletImageIndex, side, faction, gt);

                                sounds.PlayEffect(shoots[i].gunType.gunSound, shoots[i].spherePosition, onWater, gt);
                            }
                        }
                    }
                    else
                        ret.damage += FindEnemyToShootAt(i, vessels, swl, gt);

                    j++;
                }

            return ret;
        }

	/// <summary>
	/// Selects the next stocked slot above the current one, wrapping to the lowest. With swCurrent
	/// 3 and stock in slots 1 and 5, this selects 5. Unlike UpdateCurrentSpecialWeapon, it does not
	/// restart the reload. Boats that can neither carry crates nor are big ships have no selection.
	/// </summary>
	public void UpdateSWRight(GameTime gt)
        {
            if (!type.canCarryMoneyCrates && !type.bigOrSmall)
                return;

            int newSW = -1;
            for (int i = swCurrent + 1; i < 8; i++)
                if (swList[i] > 0)
                {
                    newSW = i;
                    break;
                }

            if (newSW == -1)
            {
                for (int i = 0; i < swCurrent; i++)
                    if (swList[i] > 0)
                    {
                        newSW = i;
                        break;
                    }
            }

            if (newSW != -1 && newSW != swCurrent)
            {
                swCurrent = newSW;
                swDropType = swInterface.GetDropType(swCurrent);
                swReloadTime = swInterface.GetReloadTime(swCurrent);
            }
        }

        /// <summary>
        /// The mirror of UpdateSWRight. It searches down and then wraps from slot 7, so in the same
        /// example it selects slot 1.
        /// </summary>
        public void UpdateSWLeft(GameTime gt)
        {
            if (!type.canCarryMoneyCrates && !type.bigOrSmall)
                return;

            int newSW = -1;
            for (int i = swCurrent - 1; i >= 0; i--)
                if (swList[i] > 0)
                {
                    newSW = i;
                    break;
                }

            if (newSW == -1)
            {
                for (int i = 7; i > swCurrent; i--)
                    if (swList[i] > 0)
                    {
                        newSW = i;
                        break;
                    }
            }

            if (newSW != -1 && newSW != swCurrent)
            {
                swCurrent = newSW;
                swDropType = swInterface.GetDropType(swCurrent);
                swReloadTime = swInterface.GetReloadTime(swCurrent);
            }
        }

        /// <summary>
        /// The special weapon button works as a toggle. While a weapon is attached, pressing
        /// releases it. Otherwise the weapon fires only when a slot is selected and reloaded, and
        /// drop-when-shooting weapons also need a working first gun. Returns true only when a
        /// weapon was deployed and its stock reduced.
        /// </summary>
        public bool UpdateUserSWShoot(int UserIndex, GameTime gt)
        {
            if (swAttached)
            {
                swInterface.DisconnectPulledBy(vesselID);
                swAttached = false;
                return false;
            }
            else if (swCurrent == -1 || swLoadStart + swReloadTime > gt.TotalGameTime.TotalMilliseconds ||
                     swDropType == DropType.dropWhenShooting && shoots[0].health <= 0)
            {
                return false;
            }
            // The weapon is deployed from gun index 0. swAttached holds whatever AddSpecialWeapon
            // reports.
            swAttached = swInterface.AddSpecialWeapon(this, UserIndex, 0, gt);
            DecreaseSpecialWeapon(gt);
            return true;
        }

        /// <summary>
        /// Uses one unit of the selected slot, so swCurrent must not be -1. When the slot runs out,
        /// the nearest lower stocked slot is chosen, then the nearest higher one, and the new
        /// selection's reload is restarted. Otherwise the same slot starts reloading again.
        /// </summary>
        public void DecreaseSpecialWeapon(GameTime gt)
        {
            swList[swCurrent]--;
            if (swList[swCurrent] == 0)
            {
                int swc = -1;
                for (int i = swCurrent - 1; i >= 0; i--)
                {
                    if (swList[i] > 0)
                    {
                        swc = i;
                        break;
                    }
                }
                if (swc == -1)
                {
                    for (int i = swCurrent + 1; i < 8; i++)
                    {
                        if (swList[i] > 0)
                        {
                            swc = i;
                            break;
                        }
                    }
                }
                UpdateCurrentSpecialWeapon(swc, (float)gt.TotalGameTime.TotalMilliseconds);
            }
            else
            {
                swLoadStart = (float)(gt.TotalGameTime.TotalMilliseconds);
                swAIReloadEnd = swLoadStart + (swReloadTime * swAIReloadModifier);
            }
        }

        /// <summary>
        /// Lets every live gun pick and fire at its own target, and returns the total damage dealt.
        /// </summary>
        public float UpdateAIShoot(List<Vessel> vessels,
            LinkedList<SpecialWeapon> swl, GameTime gt)
        {

            float damageDone = 0;
            //Fire
            for (int jj = 0; jj < shoots.Count; jj++)
                if(shoots[jj].health > 0)
                {
                    damageDone += FindEnemyToShootAt(jj, vessels, swl, gt);
                }
            return damageDone;
        }

        /// <summary>
        /// Aims gun si at the nearest enemy sphere group or targetable special weapon within 30
        /// units (900 squared), and fires when aimed and reloaded. Vessels with a dead captain are
        /// skipped. Special weapons are compared against the best vessel distance, so the nearer
        /// kind wins. Small AI boats may also drop a special weapon here. Returns the damage dealt.
        /// </summary>
        private float FindEnemyToShootAt(int si, List<Vessel> vessels,
            LinkedList<SpecialWeapon> swl, GameTime gt)
        {
            float dist = 30 * 30;
            float b;
            int bi = 0, bj = 0;
            Vector2 bestS = Vector2.Zero;
            Vessel currentBoat = null;
            SpecialWeapon currentSW = null;
            bool isVessel = false;
            float damageToReturn = 0;
            for (int i = 0; i < vessels.Count; i++)
                if (vessels[i].side != side &&
                    (vessels[i].captainHealth > 0 || vessels[i].type.initialCaptainHealth <= 0))
                    for (int j = 0; j < vessels[i].spheres.Count; j++)
                        if (vessels[i].spheres[j].Count > 0)
                        {
                            b = Vector2.DistanceSquared(shoots[si].spherePosition,
                                vessels[i].spheres[j][0].spherePosition);
                            if (b < dist)
                            {
                                dist = b;
                                bi = i;
                                bj = j;
                                bestS = vessels[i].spheres[j][0].spherePosition;
                                currentBoat = vessels[i];
                                isVessel = true;
                            }
                        }
            LinkedListNode<SpecialWeapon> node = swl.First;
            while (node != null)
            {
                SpecialWeapon sw = node.Value;
                if (sw.side != side && sw.type.targetable)
                {
                    b = Vector2.DistanceSquared(shoots[si].spherePosition,
                        sw.sphere.spherePosition);
                    if (b < dist)
                    {
                        dist = b;
                        bestS = sw.sphere.spherePosition;
                        currentSW = sw;
                        isVessel = false;
                    }
                }
                node = node.Next;
            }

            if (isVessel && (currentBoat.side == side ||
                currentBoat.captainHealth <= 0 && currentBoat.type.initialCaptainHealth > 0))
                dist = 900;

            if (dist < 900)
            {
                // The AI aims with a random error of up to ±1 rad, so AI fire often misses and the
                // bullet then hits whatever else lies on its path.
                float tilt = (((float)r.NextDouble() - 0.5f) * 2);
                float newTilt = tilt + TurnTo(bestS, shoots[si].spherePosition);
                //Turn to be compatable with boat dimentions.
                if (shoots[si].TurnTo(newTilt, gt))
                {
                    if (shoots[si].nextRound < (float)gt.TotalGameTime.TotalMilliseconds)
                    {
                        BulletState bullet = shoots[si].GetBullet(direction, multipliers.rateOfFire, gt);
                        BulletHit hit;
                        hit.hit = false;
                        hit.hitFlash = false;

                        //Calculate the damage beforehand
                        float bulletDamage = shoots[si].gunType.bulletDamage * multipliers.bulletDamage;
                        if (orbActive[0])
                            bulletDamage *= Config.OrbBulletInc;

                        if (isVessel)
                            hit = CheckBulletVesselCollision(currentBoat, bullet);
                        else
                            hit = currentSW.sphere.BulletIntersectionLength(bullet);

                        if (hit.hit)
                        {
                            bullet.length = hit.length;
                            // A friendly mothership in the way absorbs the bullet and takes no
                            // damage.
                            BulletHit blocker = CheckBlockingMothershipsForBulletCollision(vessels, bullet);

                            if (blocker.hit)
                            {
                                hit = blocker;
                                bullet.length = hit.length;
                            }
                            else
                            {
                                hit.hitFlash = true;
                                if (isVessel)
                                {
                                    damageToReturn = currentBoat.SaveBulletCollision(
                                        userIndex, hit.sphereI, hit.sphereJ, bulletDamage);
                                }
                                else
                                {
                                    currentSW.health -= bulletDamage;
                                    damageToReturn = bulletDamage;
                                    currentSW.lastBulletHit = userIndex;
                                }
                            }
                        }
                        else
                        {
                            hit = CheckAllObjectsForBulletCollision(userIndex, vessels, swl, bullet, bulletDamage);
                            if (hit.hit)
                            {
                                bullet.length = hit.length;
                                damageToReturn = hit.damage;
                            }
                        }

                        // Bullets and sounds are only produced while the boat is on the water. Big
                        // ships draw the bullet descending to height 5 at the far end.
                        if (isOnWater)
                        {
                            float y = type.waterY + waterdY + shoots[si].height + shoots[si].gunType.gunHeight + shoots[si].gunType.muzzleHeight;
                            float z = y;
                            if (type.bigOrSmall)
                                z = 5;
                            bullets.AddBulletNew(bullet, hit.hitFlash, y, z, shoots[si].gunType.bulletImageIndex, side, faction, gt);
                            sounds.PlayEffect(shoots[si].gunType.gunSound, shoots[si].spherePosition, onWater, gt);
                        }
                    }

                    // AI special weapon use is limited to small boats and to slots below
                    // SpecialWeaponSuperStart. A drop happens after the AI reload delay and only
                    // while a gun is aimed. An attached weapon is released after
                    // SpecialWeaponAttachedTime × modifier.
                    if (!type.bigOrSmall && userIndex == -1)
                    {
                        if (swAttached)
                        {
                            if (swAIAttachedEnd < gt.TotalGameTime.TotalMilliseconds)
                            {
                                swInterface.DisconnectPulledBy(vesselID);
                                swAttached = false;
                            }
                        }
                        else if (userIndex == -1 && swCurrent != -1 && swCurrent < Config.SpecialWeaponSuperStart
                            && swAIReloadEnd < gt.TotalGameTime.TotalMilliseconds)
                        {
                            switch (swDropType)
                            {
                                case DropType.dropWhenShootingBack:
                                    // Drop behind: the gun points more than 2.5 rad, about 143°,
                                    // off the bow to either side.
                                    if (shoots[si].currentDirection > 2.5f ||
                                        shoots[si].currentDirection < -2.5f)
                                    {
                                        swAttached = swInterface.AddSpecialWeapon(this, -1, si, gt);
                                        DecreaseSpecialWeapon(gt);
                                    }
                                    break;
                                case DropType.dropWhenShootingAhead:
                                    if (shoots[si].currentDirection < 0.5f &&
                                        shoots[si].currentDirection > -0.5f)
                                    {
                                        swAttached = swInterface.AddSpecialWeapon(this, -1, si, gt);
                                        DecreaseSpecialWeapon(gt);
                                    }
                                    break;
                                case DropType.dropWhenShooting:
                                    // Drop when shooting: the gun is within 0.1 rad of the angle
                                    // it is turning to.
                                    if (Math.Abs(newTilt - shoots[si].currentDirection) < 0.1f)
                                    {
                                        swAttached = swInterface.AddSpecialWeapon(this, -1, si, gt);
                                        DecreaseSpecialWeapon(gt);
                                    }
                                    break;
                            }
                            swAIAttachedEnd = (float)gt.TotalGameTime.TotalMilliseconds + Config.SpecialWeaponAttachedTime * swAIReloadModifier;
                        }
                    }
                }
            }
            return damageToReturn;
        }

        /// <summary>
        /// Traces a bullet against one vessel. sphereI and sphereJ are only meaningful when hit is
        /// true.
        /// </summary>
        public static BulletHit CheckBulletVesselCollision(
            Vessel boat, BulletState bullet)
        {
            BulletHit ret = new BulletHit();
            ret.hit = false;
            ret.length = bullet.length;

            // The outer sphere of each group is only a quick bounding test; the inner spheres from
            // index 1 decide the nearest hit. bullet.length is shortened so later tests only find
            // nearer hits.
            for (int i = 0; i < boat.spheres.Count; i++)
                if (boat.spheres[i].Count > 0 &&
                    boat.spheres[i][0].BulletIntersection(bullet))
                {
                    for (int j = 1; j < boat.spheres[i].Count; j++)
                    {
                        BulletHit test = boat.spheres[i][j].BulletIntersectionLength(bullet);
                        if (test.hit && test.length < ret.length)
                        {
                            ret.length = test.length;
                            bullet.length = test.length;
                            ret.hit = true;
                            ret.sphereI = i;
                            ret.sphereJ = j;
                        }
                    }
                }
            return ret;
        }

	/// <summary>
	/// Tests only friendly big ships other than this one. It reports the nearest blocking hit and
	/// applies no damage.
	/// </summary>
	private BulletHit CheckBlockingMothershipsForBulletCollision(
            List<Vessel> vessels, BulletState bullet)
        {
            BulletHit ret = new BulletHit();
            ret.hit = false;
            ret.length = bullet.length;

            for(int i = 0; i < vessels.Count; i++)
                if (vessels[i].type.bigOrSmall &&
                    vessels[i].side == side && vessels[i].vesselID != vesselID)
                {
                    BulletHit tmp = CheckBulletVesselCollision(vessels[i], bullet);
                    if (tmp.hit && tmp.length < ret.length)
                    {
                        ret.hit = true;
                        ret.length = tmp.length;
                        bullet.length = tmp.length;
                    }
                }

            return ret;
        }

	/// <summary>
	/// Finds the nearest object the bullet hits and applies its damage. Enemy vessels and friendly
	/// big ships other than this one are tested, so friendly motherships stop bullets without
	/// taking damage. Enemy targetable special weapons are also tested. hitFlash is only set when
	/// damage was applied.
	/// </summary>
	private BulletHit CheckAllObjectsForBulletCollision(int UserIndex,
            List<Vessel> vessels, LinkedList<SpecialWeapon> swl, BulletState bullet, float BulletDamage)
        {
            BulletHit ret = new BulletHit();
            ret.hit = false;
            ret.hitFlash = false;
            ret.length = bullet.length;
            ret.damage = 0;

            Vessel boatHit = null;
            SpecialWeapon swHit = null;

            bool boat = true;

            BulletHit tmp;

            for (int i = 0; i < vessels.Count; i++)
                if (vessels[i].side != side ||
                    (vessels[i].type.bigOrSmall && vessels[i].vesselID != vesselID))
                {
                    tmp = CheckBulletVesselCollision(vessels[i], bullet);
                    if (tmp.hit && tmp.length < ret.length)
                    {
                        ret.hit = true;
                        ret.length = tmp.length;
                        bullet.length = tmp.length;
                        boatHit = vessels[i];
                        boat = true;
                        ret.sphereI = tmp.sphereI;
                        ret.sphereJ = tmp.sphereJ;
                    }
                }
            LinkedListNode<SpecialWeapon> node = swl.First;
            while (node != null)
            {
                SpecialWeapon sw = node.Value;
                if (sw.side != side && sw.type.targetable)
                {
                    tmp = sw.sphere.BulletIntersectionLength(bullet);
                    if (tmp.hit && tmp.length < ret.length)
                    {
                        ret.hit = true;
                        ret.length = tmp.length;
                        bullet.length = tmp.length;
                        swHit = sw;
                        boat = false;
                    }
                }
                node = node.Next;
            }

            if (ret.hit)
            {
                if (boat)
                {
                    if (side != boatHit.side)
                    {
                        ret.damage = boatHit.SaveBulletCollision(UserIndex, ret.sphereI, ret.sphereJ, BulletDamage);
                        ret.hitFlash = true;
                    }
                }
                else
                {
                    swHit.health -= BulletDamage;
                    swHit.lastBulletHit = UserIndex;
                    ret.hitFlash = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Applies a bullet to this boat and returns the damage counted for the shooter. The
        /// upgrade divides the damage, so 20 with a multiplier of 2 becomes 10, and the shield orb
        /// reduces it further. The hull always takes the damage, and the guns linked to the hit
        /// sphere and the captain take the same amount again. A hit on a gun sphere and the captain
        /// therefore counts 30.
        /// </summary>
        public float SaveBulletCollision(int ShootingUserIndex,
            int SphereI, int SphereJ, float HitDamage)
        {
            HitDamage /= multipliers.health; 
            if (orbActive[2])
                HitDamage *= Config.OrbShieldRed;

	    float amount = HitDamage;
            health -= HitDamage;

            // Gun damage is skipped for island guns, so island guns are not destroyed by bullets.
            if (!isIslandShoot)//Cannon only active if there is a crew - not islands
            {
                amount += CheckShootHit(spheres[SphereI][SphereJ].shoot1, HitDamage);
                amount += CheckShootHit(spheres[SphereI][SphereJ].shoot2, HitDamage);
            }

            if (spheres[SphereI][SphereJ].captian && captainHealth > 0)
            {
                captainHealth -= HitDamage;
                amount += HitDamage;
            }

            // The chance to drop the crate is 1% per hit at full health, and it rises to 2% as
            // health reaches 0.
            if (bigCratePresent && !dropCrate && //A boat cannot be full of gold... at least not with the sea this shallow
                r.NextDouble() < (2 - health / type.initialHealth) * 0.01f)
                dropCrate = true;

            lastBulletHit = ShootingUserIndex;
            return amount;
        }

        /// <summary>
        /// Applies special weapon damage the same way as SaveBulletCollision. It always damages the
        /// linked guns, even on islands, and returns the result in a HitByUser.
        /// </summary>
        public HitByUser CalcSpecialWeaponHit(int I, int J, int UserIndex, float HitDamage)
        {
            HitByUser hbu = new HitByUser(true, UserIndex, 0, false);
            HitDamage /= multipliers.health;
            if (orbActive[2])
                HitDamage *= Config.OrbShieldRed;
            float amount = HitDamage;
            health -= HitDamage;

            amount += CheckShootHit(spheres[I][J].shoot1, HitDamage);
            amount += CheckShootHit(spheres[I][J].shoot2, HitDamage);

            if (spheres[I][J].captian && captainHealth > 0)
            {
                captainHealth -= HitDamage;
                amount += HitDamage;
            }

            if (bigCratePresent && !dropCrate && //A boat cannot be full of gold... at least not with the sea this shallow
                r.NextDouble() < (2 - health / type.initialHealth) * 0.01f)
                dropCrate = true;

            lastBulletHit = UserIndex;
            hbu.damage = amount;
            return hbu;
        }

        /// <summary>
        /// Damages the gun with index shoot when it exists and still has health. An index outside
        /// the gun list, such as -1, means no gun is linked.
        /// </summary>
        private float CheckShootHit(int shoot, float HitDamage)
        {
            float result = 0;
            if (shoot >= 0 && shoot < shoots.Count && shoots[shoot].health > 0)
            {
                shoots[shoot].health -= HitDamage;
                result += HitDamage;
            }
            return result;
        }

	//docking is set while touching a boarding sphere; docked once the transaction has finished
        public DockingDocked CheckBoarding(Vessel bigBoat, bool IsUpdating, GameTime gt)
        {
            // Only the first board touched is handled, because the method returns as soon as any
            // bounding sphere touches it.
            DockingDocked ddRet = new DockingDocked(false, false);

            for (int j = 0; j < bigBoat.boards.Count; j++)
            {
                for (int i = 0; i < spheres.Count; i++)
                    if (spheres[i].Count > 0)
                    {
                        if (spheres[i][0].Intersects(bigBoat.boards[j]) <= 1)
                        {
                            ddRet.docking = true;
                            // The timer starts at the first contact. While the caller is not
                            // updating, it is pushed forward by the frame time, so paused time
                            // does not count toward BoardTime.
                            if (boardStartTime == -1)
                                boardStartTime = (float)gt.TotalGameTime.TotalMilliseconds;
                            else if (!IsUpdating)
                            {
                                boardStartTime += (float)gt.ElapsedGameTime.TotalMilliseconds;
                            }
                            else if (!docked && boardStartTime + Config.BoardTime < (float)gt.TotalGameTime.TotalMilliseconds)
                            {
                                // Docking with a friendly ship repairs the captain, hull and guns,
                                // and adds each repaired amount to dockCrateRet.health. It moves
                                // the money to the big boat, clears crate and flag, and, for
                                // carriers, restocks special weapons from its stores. Docking with
                                // an enemy ship sets the docked flags without any of this.
                                if (bigBoat.side == side)
                                {
                                    EmptyDockCrateRet();
                                    captainHealth = type.initialCaptainHealth;
                                    dockCrateRet.health = (int)(type.initialHealth - health);
                                    health = type.initialHealth;
                                    for (int k = 0; k < shoots.Count; k++)
                                    {
                                        dockCrateRet.health +=
                                            (int)(shoots[k].gunType.initialHealth - shoots[k].health);
                                        shoots[k].health = shoots[k].gunType.initialHealth;
                                    }

                                    bigCratePresent = false;
                                    flagPresent = false;
                                    dockCrateRet.money = moneyOnBoard;
                                    bigBoat.moneyOnBoard += moneyOnBoard;
                                    moneyOnBoard = 0;

                                    if (type.canCarryMoneyCrates)
                                    {
                                        int swc = -1;
                                        int maxAmount;
                                        int transferAmount;
                                        // Each slot is topped up to its cap from the big boat's
                                        // stock. The loop runs from 7 down, so swc ends at the
                                        // lowest stocked slot, which becomes the selection if none
                                        // was active.
                                        for (int k = 7; k >= 0; k--)
                                        {
                                            maxAmount = Config.SpecialWeaponMaxSimple;
                                            if (k >= Config.SpecialWeaponSuperStart)
                                                maxAmount = Config.SpecialWeaponMaxSuper;
                                            if (swList[k] < maxAmount)
                                            {
                                                transferAmount = Math.Min(
                                                    maxAmount - swList[k], bigBoat.swList[k]);
                                                swList[k] += transferAmount;
                                                bigBoat.swList[k] -= transferAmount;
                                                dockCrateRet.sw[k] = transferAmount;
                                            }
                                            if (swList[k] > 0)
                                                swc = k;
                                        }
                                        if (swCurrent == -1)
                                            UpdateCurrentSpecialWeapon(swc, (float)gt.TotalGameTime.TotalMilliseconds);
                                    }
                                }
                                docked = true;
                                ddRet.docked = true;
                                return ddRet;
                            }
                            return ddRet;
                        }
                    }
            }
            
            return ddRet;
        }

        /// <summary>
        /// Finds the deepest overlap between the two boats' detail spheres and resolves it. Only
        /// groups whose bounding spheres touch are compared. As used here, an Intersects value
        /// below 1 counts as overlap and the smallest value is the deepest. Returns true when a
        /// collision was resolved.
        /// </summary>
        public bool CheckCollision(Vessel other, GameTime gm)
        {
            bool ret = false;
            float dist = 1, distTmp;
            int a1 = 0, a2 = 0, b1 = 0, b2 = 0;

            for (int i = 0; i < spheres.Count; i++)
                if (spheres[i].Count > 0)
                {
                    for (int j = 0; j < other.spheres.Count; j++)
                        if (other.spheres[j].Count > 0)
                            if (spheres[i][0].Intersects(other.spheres[j][0]) <= 1)
                            {
                                for (int k = 1; k < spheres[i].Count; k++)
                                {
                                    for (int l = 1; l < other.spheres[j].Count; l++)
                                    {
                                        distTmp = spheres[i][k].Intersects(other.spheres[j][l]);
                                        if (distTmp < dist)
                                        {
                                            dist = distTmp;
                                            a1 = i;
                                            a2 = k;
                                            b1 = j;
                                            b2 = l;
                                        }
                                    }
                                }
                            }
                    
                }

            if (dist < 1)
            {
                CalcCollision(a1, a2, b1, b2, other, gm);
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Resolves one contact between sphere [i][j] of this boat and sphere [k][l] of the other.
        /// The impact point lies on the line between the centres at this radius over the sum of
        /// radii. With radii 10 and 30 and centres 40 apart, it lies 10 from this boat's sphere.
        /// Both boats then get a push-apart, a collision impulse and spin, and a wake is added.
        /// </summary>
        private void CalcCollision(int i, int j, int k, int l, Vessel other, GameTime gm)
        {
            //Find Impact Spot
            Vector2 impact = Vector2.Zero;
            impact.X = other.spheres[k][l].spherePosition.X - spheres[i][j].spherePosition.X;
            impact.X *= (spheres[i][j].radius / (spheres[i][j].radius + other.spheres[k][l].radius));
            impact.X += spheres[i][j].spherePosition.X;
            impact.Y = other.spheres[k][l].spherePosition.Y - spheres[i][j].spherePosition.Y;
            impact.Y *= (spheres[i][j].radius / (spheres[i][j].radius + other.spheres[k][l].radius));
            impact.Y += spheres[i][j].spherePosition.Y;

            float relativeHitStrength = 0, otherRelativeHitStrength = 0;

            float hitPowerThisParticipant = CalculateHitPower(impact, i, j, ref relativeHitStrength);
            float hitPowerOther = other.CalculateHitPower(impact, k, l, ref otherRelativeHitStrength);
            float hitPowerTotal = hitPowerThisParticipant + hitPowerOther;
            // weightDivide is this boat's share of the total weight. With weights 100 and 300 it
            // is 0.25, so this lighter boat moves 75% of the overlap and the other 25%.
            float weightDivide = CalculateWeightDistribution(other.type.weight);

            //Calculate how much they should be moved away from each other.
            float overlap = spheres[i][j].radius + other.spheres[k][l].radius -
                	Vector2.Distance(spheres[i][j].spherePosition, other.spheres[k][l].spherePosition);
            // At least 0.01 is moved apart, so touching spheres still separate.
            overlap = MyMath.ClampMin(overlap, 0.01f);
            //Calculate vector for this participant
            Vector2 vT = spheres[i][j].spherePosition - impact;
            // If a sphere centre lies exactly on the impact point there is no direction to push,
            // and the whole response is skipped, including the wakes.
            if (vT.X == 0 && vT.Y == 0)
                return;
            vT.Normalize();
            vT *= overlap * (1 - weightDivide);

            //Calculate vector for other participant
            Vector2 vO = other.spheres[k][l].spherePosition - impact;
            if (vO.X == 0 && vO.Y == 0)
                return;
            vO.Normalize();
            vO *= overlap * weightDivide;
            
            SaveCollision(impact, other, 
                hitPowerTotal * (1 - weightDivide), hitPowerOther * (1 - weightDivide), 
                vT, relativeHitStrength, otherRelativeHitStrength);
            other.SaveCollision(impact, this, 
                hitPowerTotal * weightDivide, hitPowerThisParticipant * weightDivide, 
                vO, otherRelativeHitStrength, relativeHitStrength);

            AddImpactWake(impact, other, gm);
        }

        /// <summary>
        /// Returns how hard this boat drives into the impact point: the part of its hit velocity
        /// plus the part of its own speed aimed at the point, each zero when moving away.
        /// relativeHitStrength is the signed speed share toward the point, used for ram damage, and
        /// depends on currentMaxSpeed being set.
        /// </summary>
        public float CalculateHitPower(Vector2 impact, int i, int j, ref float relativeHitStrength)
        {
            float angleI = MyMath.VectorAngle(impact - spheres[i][j].spherePosition);

            //First force to apply - IS NOT DESIGNED TO MOVE VESSELS BACK - ONLY RELATIVE POWER (less when moving back)
            float angleIhit = MyMath.VectorAngle(hitDirection);
            float hitPower = (float)Math.Cos(angleIhit - angleI);
            hitPower = MathHelper.Clamp(hitPower, 0, 1) * hitSpeed;

            //Second force to apply
            float movePower = (float)Math.Cos(direction - angleI);
            relativeHitStrength = movePower * (speed / currentMaxSpeed);
            movePower = MathHelper.Clamp(movePower, 0, 1) * speed;

            return hitPower + movePower;
        }

        /// <summary>
        /// Applies one side of a collision. Ram orbs deal damage between enemies, scaled by the
        /// rammer's head-on share and halved by a shield. The boat is moved by minMovement, the
        /// impulse is added along the line from the other boat's centre, and spin is added from how
        /// far off centre the impact was.
        /// </summary>
        public void SaveCollision(Vector2 impact, Vessel other,
            float hitPower, float otherHitPower, Vector2 minMovement, float relativeHitStrength, float otherRelativeHitStrength)
        {
	    float damageFactor;
            if (other.side != side)
            {
                if (other.orbActive[3])
                {
                    damageFactor = 1;
                    if (orbActive[2])
                        damageFactor = 0.5f;
                    health -= Config.OrbRamDamage * MyMath.ClampMin(otherRelativeHitStrength, 0) * damageFactor;
                    lastBulletHit = other.userIndex;
                }
                if (orbActive[3])
                {
                    damageFactor = 1;
                    if (other.orbActive[2])
                        damageFactor = 0.5f;
                    // The ram damage this boat deals is added to damageInflicted, and the other
                    // boat's own SaveCollision call subtracts the same amount from its health.
                    damageInflicted += Config.OrbRamDamage * MyMath.ClampMin(relativeHitStrength, 0) * damageFactor;
                    smoke.AddExplosion(spheres[0][0].radius * relativeHitStrength * 0.3f, impact);
                }
            }
            //Move the boat so that it does not collide - only one time per sphere collision not spheres[i].Count
            if (minMovement != Vector2.Zero)
            {
                position += minMovement;
                UpdateSpheres();
            }

            Vector2 hitDir = impact - other.position;
            if (hitDir.X == 0 && hitDir.Y == 0)
                return;
            hitDir.Normalize();
            // At least 0.1 of push is applied, so even a touch at rest moves the boats apart.
            hitPower = MyMath.ClampMin(hitPower, 0.1f);
            hitDirection = hitDirection * hitSpeed + hitDir * hitPower;
            hitSpeed = MyMath.ClampMax(hitDirection.Length(), type.maxSpeed);

            if (hitDirection.X == 0 && hitDirection.Y == 0)
                return;
            hitDirection.Normalize();

            // 0 at minFromCG from the centre, rising with distance, so hits near the bow or stern
            // spin the boat more.
            float impactPointPower = (Math.Abs((impact - position).Length()) - type.minFromCG) / 
                                        type.maxFromCG;
            float impactAngle = MyMath.VectorAngle(impact - position);
            
            float otherImpactHitPower = - (float)Math.Sin(impactAngle - other.direction);
            otherImpactHitPower *= (otherHitPower * impactPointPower);
            otherImpactHitPower /= Config.SpinReduction;
            otherImpactHitPower = MathHelper.Clamp(otherImpactHitPower, -Config.MaxSpin, Config.MaxSpin);

            hitRotation += otherImpactHitPower;
        }

        /// <summary>
        /// This boat's share of the combined weight, from 0 to 1.
        /// </summary>
        public float CalculateWeightDistribution(float otherWeight)
        {
            return type.weight / (type.weight + otherWeight);
        }

        /// <summary>
        /// The wake size is the average of the two boats' wake sizes.
        /// </summary>
        public void AddImpactWake(Vector2 impact, Vessel other, GameTime gm)
        {
            wakes.AddImpact(onWater, (type.wakeSize + other.type.wakeSize) / 2, impact, gm);
        }

        /// <summary>
        /// Adds a wall impulse directed away from the wall sphere. minMovement is added to the
        /// velocity rather than to the position, and the speed is capped at maxSpeed.
        /// </summary>
        public void SaveWallCollision(Vector2 impact, Sphere other,
            float hitPower, Vector2 minMovement)
        {
            Vector2 hitDir = impact - other.spherePosition;

            if (hitDir.X == 0 && hitDir.Y == 0)
                return;

            hitDir.Normalize();
            hitPower = MyMath.ClampMin(hitPower, 0.1f);
            hitDirection = hitDirection * hitSpeed + hitDir * hitPower + minMovement;
            hitSpeed = MyMath.ClampMax(hitDirection.Length(), type.maxSpeed);

            if (hitDirection.X == 0 && hitDirection.Y == 0)
                return;
            hitDirection.Normalize();
        }

        /// <summary>
        /// Moves the boat out of the wall by minKick at once and adds the impulse along
        /// impactDirection. Unlike the other collision methods, it does not cap the resulting speed
        /// at maxSpeed.
        /// </summary>
        public void SaveWallKick(Vector2 impactDirection, float hitPower, float minKick)
        {
            position += impactDirection * minKick;

            Vector2 hitDir = impactDirection;

            if (hitDir.X == 0 && hitDir.Y == 0)
                return;

            hitDir.Normalize();
            hitDirection = hitDirection * hitSpeed + hitDir * hitPower;
            hitSpeed = hitDirection.Length();

            if (hitDirection.X == 0 && hitDirection.Y == 0)
                return;
            hitDirection.Normalize();
        }

        /// <summary>
        /// Applies a collected crate and records the gain in dockCrateRet. Money crates set
        /// bigCratePresent, while small money does not. Orb crates start their timer at the current
        /// game time, and the flag marks both the crate and the flag as present.
        /// </summary>
        public void SaveCrateUpgrade(CType Type, int value, int value2, List<Vessel> motherShips,
                                     GameTime gt)
        {
            switch (Type)
            {
                case CType.money :
                    moneyOnBoard += value;
                    dockCrateRet.money = value;
                    bigCratePresent = true;
                    break;
                case CType.money_small :
                    moneyOnBoard += value;
                    dockCrateRet.money = value;
                    break;
                // Repairs the captain first, then each gun, then the hull, and turns what is left
                // into money. For example, 50 with 10 missing on the captain, 15 on the guns and 5
                // on the hull leaves 20 as money and records 30 as health. A captain health of -1
                // is read as a type with no captain.
                case CType.health:  dockCrateRet.health = value;
                    float repairedHealth = 0;
                    if (type.initialCaptainHealth != -1)
                    {
                        repairedHealth = Math.Min(value, type.initialCaptainHealth - captainHealth);
                        captainHealth += repairedHealth;
                        value -= (int)repairedHealth;
                    }
                    for(int i = 0; i < shoots.Count; i++)
                    {
                        repairedHealth = Math.Min(value, shoots[i].gunType.initialHealth - shoots[i].health);
                        shoots[i].health += repairedHealth;
                        value -= (int)repairedHealth;
                    }
                    repairedHealth = Math.Min(value, type.initialHealth - health);
                    health += repairedHealth;
                    value -= (int)repairedHealth;
                    dockCrateRet.health -= value;
                    moneyOnBoard += value;
                    dockCrateRet.money = value;
                    break;

                case CType.bullet: orbActive[0] = true;
                    orbStartTime[0] = (float)gt.TotalGameTime.TotalMilliseconds;
                    dockCrateRet.orbs[0] = true;
                    break;
                case CType.nitro: orbActive[1] = true;
                    orbStartTime[1] = (float)gt.TotalGameTime.TotalMilliseconds;
                    dockCrateRet.orbs[1] = true;
                    break;
                case CType.shield: orbActive[2] = true;
                    orbStartTime[2] = (float)gt.TotalGameTime.TotalMilliseconds;
                    dockCrateRet.orbs[2] = true;
                    break;
                case CType.ram: orbActive[3] = true;
                    orbStartTime[3] = (float)gt.TotalGameTime.TotalMilliseconds;
                    dockCrateRet.orbs[3] = true;
                    break;
                // A crate can hold two weapon types, and a negative value stands for none. If
                // nothing was selected, the lowest stocked slot is selected afterwards.
                case CType.special_weapon:
                    SaveSpecialWeapons(value, motherShips);
                    SaveSpecialWeapons(value2, motherShips);
                            
                    if (swCurrent == -1)
                    {
                        int swc = -1;
                        for (int i = 7; i >= 0; i--)
                            if (swList[i] > 0)
                                swc = i;
                        UpdateCurrentSpecialWeapon(swc, (float)gt.TotalGameTime.TotalMilliseconds);
                    }
                    break;

                case CType.flag: dockCrateRet.flag = true;
                    bigCratePresent = true;
                    flagPresent = true;
                    break;
            }
        }

        /// <summary>
        /// Adds one unit of a weapon type and caps the stock. Boats that cannot carry money crates
        /// have a cap of 0. The excess goes to the first mothership of the same side, for example 4
        /// units against a cap of 3 sends 1 there. With no such mothership, each excess unit
        /// becomes SpecialWeaponCost money, and the recorded weapon gain is reduced by one.
        /// </summary>
        public void SaveSpecialWeapons(int swType, List<Vessel> motherShips)
        {
            if (swType < 0)
                return;

            dockCrateRet.sw[swType]++;
            swList[swType]++;
            int limit = Config.SpecialWeaponMaxSimple;
            if (swType >= Config.SpecialWeaponSuperStart)
                limit = Config.SpecialWeaponMaxSuper;
            if (!type.canCarryMoneyCrates)
                limit = 0;

            if (swList[swType] > limit)
            {
                for (int i = 0; i < motherShips.Count;i++ )
                    if (motherShips[i].side == side)
                    {
                        motherShips[i].swList[swType] += (swList[swType] - limit);
                        swList[swType] = limit;
                        break;
                    }
            }
            if (swList[swType] > limit)
            {
                int money = Config.SpecialWeaponCost * (swList[swType] - limit);
                moneyOnBoard += money;
                dockCrateRet.money += money;
                dockCrateRet.sw[swType]--;
                swList[swType] = limit;
            }
        }
    }
}
