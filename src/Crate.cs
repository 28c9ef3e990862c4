namespace adrift
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// A main class of the game, every type of crate will be build using an instance of this class.
    /// </summary>
    public class Crate
    {
        /// <summary>
        /// Null until ReConstruct is called. Every movement and collision method reads type, so
        /// ReConstruct must run before the crate is used.
        /// </summary>
        public CrateType type;
        public int crateID;

        public Vector2 previousPosition;
        public Vector2 position;
        public float direction;

        //Some basic variables used to calculate what as happened after the crate was pushed
        Vector2 hitDirection;
        float hitSpeed;
        float hitRotation;

        //Pushing crates provide powers
        public int value;
        public int value2;

        //Wakes
        public bool isOnWater;
        /// <summary>
        /// 2 is the starting value for each of the four test points and is restored in ReConstruct.
        /// </summary>
        public float[] onWater;  //Testpoints go clock wise: Left, Top, Right, Buttom
        public Sphere sphere;

        //Collissions
        public float waterdY;
        public float normalX;
        public float normalZ;

        public IWakeInterface wakes;

        private float distanceTraveled;

        public float nextWake;

        /// <summary>
        /// Constructor, sets all values of the crate to their defaults.
        /// The crate type is set later on using ReConstruct.
        /// </summary>
        /// <param name="Wakes"></param>
        /// <param name="CrateID"></param>
        public Crate(IWakeInterface Wakes, int CrateID)
        {
            this.crateID = CrateID;

            this.wakes = Wakes;
            this.type = null;
            this.position = Vector2.Zero;
            this.direction = 0;

            this.hitDirection = Vector2.Zero;
            this.hitSpeed = 0;
            this.hitRotation = 0;

            this.waterdY = 0;
            this.normalX = 0;
            this.normalZ = 0;

            this.distanceTraveled = 0;
            this.nextWake = 0;

            this.onWater = new float[4];
            for (int i = 0; i < 4; i++)
                this.onWater[i] = 2;

            this.isOnWater = false;
            
            this.value = 0;
            this.value2 = 0;

            this.sphere = new Sphere();
        }

        public void ReConstruct(CrateType Type)
        {
            this.type = Type;
            this.position = Vector2.Zero;
            this.direction = 0;

            this.hitDirection = Vector2.Zero;
            this.hitSpeed = 0;
            this.hitRotation = 0;

            this.waterdY = 0;
            this.normalX = 0;
            this.normalZ = 0;

            this.distanceTraveled = 0;
            for (int i = 0; i < 4; i++)
                this.onWater[i] = 2;

            this.isOnWater = false;

            this.value = 0;
            this.value2 = 0;

            // The type's radius is copied into this crate's own sphere, so crates of the same type
            // do not share a sphere.
            sphere.radius = this.type.sphere.radius;

            nextWake = 0;
        }

        /// <summary>
        /// Update the position of the crate's spheres
        /// </summary>
        public void UpdateSpheres()
        {
            sphere.UpdateRelativePosition(this.position, this.direction);
        }

        /// <summary>
        /// Update the crates movement, based on the current new hit values.
        /// </summary>
        /// <param name="gm"></param>
        public void UpdateMovement(GameTime gm)
        {
            previousPosition = position;

            bool updateSpheres = false;

            // Speed falls linearly by resistance per second and never goes below zero. Direction
            // stays unit length and is scaled by speed.
            hitSpeed -= type.resistance * (float)gm.ElapsedGameTime.TotalMilliseconds / 1000;
            hitSpeed = MyMath.ClampMin(hitSpeed, 0);

            float rotationUpdate;

            if (hitRotation != 0)
            {
                // Each frame 10% of the remaining spin is applied, and the rest is dropped once it
                // falls below 0.1. Because this is per frame and not per millisecond, the spin
                // decays faster at higher frame rates.
                rotationUpdate = hitRotation * 0.1f;
                hitRotation -= rotationUpdate;
                if (System.Math.Abs(hitRotation) < 0.1)
                {
                    hitRotation = 0;
                }
                direction += rotationUpdate;
                // The % operator keeps the sign, so the angle stays within (-2π, 2π), not within
                // [0, 2π).
                direction %= MathHelper.TwoPi;
                updateSpheres = true;
            }

            float distance;

            if (hitSpeed > 0)
            {
                distance = hitSpeed * (float)gm.ElapsedGameTime.TotalMilliseconds / 1000;
                position += hitDirection * distance;

                distanceTraveled += distance;
                updateSpheres = true;
            }

            if (isOnWater)
            {
                // A wake is spawned after every wakeSize * 3 units of travel, and only while on
                // water. The distance is reset to zero, not reduced by the threshold, so any
                // overshoot is lost.
                if (distanceTraveled > type.wakeSize * 3)
                {
                    distanceTraveled = 0;
                    wakes.AddWake(onWater, type.wakeSize, position, 1f, gm);
                }
            }
            
            if (updateSpheres)
            {
                UpdateSpheres();
            }
        }

        /// <summary>
        /// Checks if a bullet collides with the crate.
        /// </summary>
        /// <param name="sp"></param>
        /// <returns></returns>
        public bool CheckBulletCollision(Sphere sp, int Side, float HitDamage)
        {
            if (sphere.Intersects(sp) <= 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Method that check if a crate and a ship have collided, it checks the spheres of both.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool CheckCollision(Vessel other, List<Vessel> motherShips, GameTime gm)
        {
            bool SaveUpgrade = false;
            // Only the first sphere of each group is tested as a broad check. Closest starts at 1,
            // so only a deeper hit (under 1) counts as contact, and the first/second indices then
            // point at the deepest sphere.
            float closest = 1;
            int first = 0;
            int second = 0;
            float answer = 0;

            for (int i = 0; i < other.spheres.Count; i++)
                if (other.spheres[i].Count > 0)
                    if (sphere.Intersects(other.spheres[i][0]) <= 1)
                    {
                        for (int j = 1; j < other.spheres[i].Count; j++)
                        {
                            answer = sphere.Intersects(other.spheres[i][j]);
                            if (answer < closest)
                            {
                                closest = answer;
                                first = i;
                                second = j;
                            }
                        }
                    }

            if (closest < 1)
            {
                // When an upgrade is picked up, the caller is expected to act on the true result.
                // When the ship cannot take the crate, it bounces off instead.
                switch (type.type)
                {
                    case adrift.CType.money:
                    case adrift.CType.flag:
                        if (other.type.canCarryMoneyCrates && !other.bigCratePresent)
                        {
                            other.SaveCrateUpgrade(this.type.type, this.value, this.value2, null, gm);
                            SaveUpgrade = true;
                        }
                        else
                            CalcCollision(first, second, other, gm);
                        break;
                    case adrift.CType.bullet:
                    case adrift.CType.nitro:
                    case adrift.CType.shield:
                    case adrift.CType.ram:
                        if (!other.type.bigOrSmall)
                        {
                            other.SaveCrateUpgrade(this.type.type, this.value, this.value2, null, gm);
                            SaveUpgrade = true;
                        }
                        else
                            CalcCollision(first, second, other, gm);
                        break;
                    case adrift.CType.special_weapon:
                        if (other.type.canCarryMoneyCrates && !other.type.bigOrSmall)
                        {
                            other.SaveCrateUpgrade(this.type.type, this.value, this.value2, motherShips, gm);
                            SaveUpgrade = true;
                        }
                        else
                            CalcCollision(first, second, other, gm);
                        break;
                    default:
                        other.SaveCrateUpgrade(this.type.type, this.value, this.value2, motherShips, gm);
                        SaveUpgrade = true;
                        break;
                }
            }

            return SaveUpgrade;
        }

        /// <summary>
        /// Actually calculates what happens to the ship and this crate after beeing pushed into each other
        /// </summary>
        /// <param name="k"></param>
        /// <param name="l"></param>
        /// <param name="other"></param>
        private void CalcCollision(int k, int l, Vessel other, GameTime gm)
        {
            Vector2 impact = Vector2.Zero;
            impact.X = other.spheres[k][l].spherePosition.X - this.sphere.spherePosition.X;
            // The impact point lies on the line between the two centers, at a fraction radius/(sum
            // of radii) from the crate. For example, radii 1 and 3 put it a quarter of the way
            // toward the ship.
            impact.X = impact.X * (sphere.radius / (sphere.radius + other.spheres[k][l].radius));
            impact.X = impact.X + sphere.spherePosition.X;
            impact.Y = other.spheres[k][l].spherePosition.Y - this.sphere.spherePosition.Y;
            impact.Y = impact.Y * (sphere.radius / (sphere.radius + other.spheres[k][l].radius));
            impact.Y = impact.Y + sphere.spherePosition.Y;

            float otherHitRotation = 0;
            float hitPower = this.CalculateHitPower(impact);
            float otherHitPower = other.CalculateHitPower(impact, k, l, ref otherHitRotation);

            float totalPower = hitPower + otherHitPower;

            float weightFactor = this.CalculateWeightDistribution(other.type.weight);

            // Overlap depth, with a lower limit of 0.01 so the bodies are always pushed apart a
            // little. The crate is moved by the ship's share of the weight and the ship by the
            // crate's share, so the heavier body moves less.
            float overlapDepth = sphere.radius + other.spheres[k][l].radius - Vector2.Distance(sphere.spherePosition, other.spheres[k][l].spherePosition);
            overlapDepth = MyMath.ClampMin(overlapDepth, .01f);
            Vector2 ThisMinMovement = sphere.spherePosition - impact;
            // If a center coincides with the impact point, the direction is undefined and the
            // collision is skipped entirely.
            if (ThisMinMovement.X == 0 && ThisMinMovement.Y == 0) return;
            ThisMinMovement.Normalize();
            ThisMinMovement *= overlapDepth * (1f - weightFactor);
            Vector2 OtherMinMovement = other.spheres[k][l].spherePosition - impact;
            if (OtherMinMovement.X == 0 && OtherMinMovement.Y == 0) return;
            OtherMinMovement.Normalize();
            OtherMinMovement *= overlapDepth * weightFactor;

            SaveCollision(impact, other, totalPower * (1 - weightFactor), otherHitPower * (1 - weightFactor), ThisMinMovement);
            other.SaveWallCollision(impact, this.sphere, totalPower * weightFactor, OtherMinMovement);

            AddImpactWake(impact, other, gm);
        }

        /// <summary>
        /// Calculates the force with which this crate is hit, for the impact vector
        /// </summary>
        /// <param name="impact"></param>
        /// <returns></returns>
        public float CalculateHitPower(Vector2 impact)
        {
            float directionToImpact = MyMath.VectorAngle(impact - sphere.spherePosition);
            float hitDirectionAngle = MyMath.VectorAngle(hitDirection);
            float localMultiplier = (float)System.Math.Cos(hitDirectionAngle - directionToImpact);
            // Only the part of the crate's motion heading toward the impact point counts. Motion
            // away from it gives 0.
            localMultiplier = MathHelper.Clamp(localMultiplier, 0, 1) * hitSpeed;

            return localMultiplier;
        }

        /// <summary>
        /// Saves hit data for the crate, the force will be a vector based on angle and hit power, it also calculates the rotation caused by the impact
        /// </summary>
        /// <param name="impact"></param>
        /// <param name="other"></param>
        /// <param name="hitPower"></param>
        /// <param name="otherHitPower"></param>
        /// <param name="minMovement"></param>
        public void SaveCollision(Vector2 impact, Vessel other, float hitPower, float otherHitPower, Vector2 minMovement)
        {
            if (minMovement != Vector2.Zero)
            {
                position += minMovement;
                UpdateSpheres();
            }

            Vector2 normalizedDirection = impact - other.position;
            if (normalizedDirection.X == 0 && normalizedDirection.Y == 0) return;
            normalizedDirection.Normalize();

            hitPower = MyMath.ClampMin(hitPower, 0.1f);
            // The new push is added as a vector to the current velocity. Speed is capped at 10 and
            // the direction is then normalized.
            hitDirection = hitDirection * hitSpeed + normalizedDirection * hitPower;
            hitSpeed = MyMath.ClampMax(hitDirection.Length(), 10);

            if (hitDirection.X == 0 && hitDirection.Y == 0) return;
            hitDirection.Normalize();
            // The spin grows with the distance of the impact from the crate center, using the
            // type's min/max center-of-gravity distances.
            float distanceRatio = ((impact - position).Length() - type.minFromCG) / type.maxFromCG;
            float angle = MyMath.VectorAngle(impact - position);
            float rotation = -(float)System.Math.Sin(angle - other.direction); //this is the rotation force if it was 90 degrees from the centre of the crate
            rotation *= otherHitPower * distanceRatio; //calculated for the angle distance from the centre of the crate
            rotation /= 30; //reduce it back down to sensible levels
            rotation = MathHelper.Clamp(rotation, -10, 10); //cap the max total force that can act upon a crate to something reasonable
            hitRotation += rotation;
        }

        /// <summary>
        /// Calculates what percentage of a hit will affect the crate
        /// </summary>
        /// <param name="otherWeight"></param>
        /// <returns></returns>
        public float CalculateWeightDistribution(float otherWeight)
        {
            // The crate's share of the total weight. For example, a crate weighing 1 against a
            // ship weighing 3 gives 0.25.
            return type.weight / (type.weight + otherWeight);
        }

        /// <summary>
        /// Create an impact wake at the collision point of the crate with the other ship
        /// </summary>
        /// <param name="impact"></param>
        /// <param name="other"></param>
        public void AddImpactWake(Vector2 impact, Vessel other, GameTime gm)
        {
            wakes.AddImpact(onWater, (type.wakeSize + other.type.wakeSize) / 2, impact, gm);
        }


    }
}
