/*
 * Models one pooled weapon object that is built once and reset through ReConstruct each time it is
 * launched. It keeps a heading with its own speed, plus a separate knockback velocity
 * (hitDirection times hitSpeed) and a pending spin. UpdateAI chooses a behaviour from
 * type.swCommand, adjusts heading or knockback, and then calls UpdateMovement. That method applies
 * resistance, spin and both velocities, drops wakes on water and refreshes the collision spheres.
 * When the type carries a gun, UpdateAIShoot aims at the nearest enemy within 30 units and
 * resolves the bullet against vessels. CheckCollision either damages an enemy vessel or bounces
 * off a friendly one, sharing the push by weight.
 */
using System;using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace adrift
{
    public class SpecialWeapon
    {
        public int specialWeaponID;
        public int side;
        public int faction;
        public int userIndex;
        public SpecialWeaponType type;

        public Vector2 previousPosition;
        public Vector2 position;
        public float direction;
        public float speed;
        /// <summary>
        /// Unit direction of the knockback velocity, separate from the heading; hitSpeed is its
        /// magnitude.
        /// </summary>
        Vector2 hitDirection;
        float hitSpeed;
        /// <summary>
        /// Pending spin in radians; UpdateMovement spends 10% of what remains on each call.
        /// </summary>
        float hitRotation;
        public float normalX;
        public float normalZ;

        public float damageModifier;
        public float startTime;
        public float health;
        public int lastBulletHit;
        public float timeLeftOver;

        public bool isOnWater;
        /// <summary>
        /// Four values handed on to wake and sound calls; every reset sets all of them to 2.
        /// </summary>
        public float[] onWater;
        public Sphere sphere;
        public ShootingPosition shoots;
        /// <summary>
        /// Extra height added to type.waterY when the gun height is worked out.
        /// </summary>
        public float waterdY;

        public IWakeInterface wakes;
        public float nextWake;
        /// <summary>
        /// Length covered by both velocities since the last moving wake; it is reset whenever a
        /// wake is dropped.
        /// </summary>
        float distanceTraveled;
        Random r;
        /// <summary>
        /// Id of the friendly vessel that PulledByFriendly follows, where -1 means none.
        /// ReConstruct clears it, so it must be set after each ReConstruct.
        /// </summary>
        public int attachToVesselId;

        /// <summary>
        /// Only allocates the reusable parts. type stays null until ReConstruct, so nothing that
        /// reads type may run before it.
        /// </summary>
        public SpecialWeapon(int swID, IWakeInterface Wakes, Random Rand)
        {
            specialWeaponID = swID;
            wakes = Wakes;
            type = null;
            position = Vector2.Zero;
            sphere = new Sphere();
            shoots = new ShootingPosition(Rand);
            direction = 0;
            hitDirection = Vector2.Zero;
            hitSpeed = 0;
            hitRotation = 0;
            normalX = 0; normalZ = 0;
            waterdY = 0;
            damageModifier = 1;
            startTime = 0;
            distanceTraveled = 0;
            side = -1;
            faction = -1;
            health = 0;
            timeLeftOver = 0;
            isOnWater = false;
            onWater = new float[4];
            for (int i = 0; i < 4; i++) onWater[i] = 2;
            r = Rand;
            nextWake = 0;
            userIndex = -1;
            lastBulletHit = -1;
            attachToVesselId = -1;
        }

        /// <summary>
        /// Reset for a type without a gun: shoots.gType is none, so UpdateAIShoot returns 0 at once
        /// and UpdateSpheres skips the shooting position.
        /// </summary>
        public void ReConstruct(SpecialWeaponType Type, Vector2 Position, float Direction, int Side, int Faction, int UserIndex, float DamageModifier, GameTime gm)
        {
            type = Type;
            side = Side;
            userIndex = UserIndex;
            faction = Faction;
            position = Position;
            previousPosition = position;
            direction = Direction;
            hitDirection = Vector2.Zero;
            hitSpeed = 0;
            hitRotation = 0;
            speed = 0;
            normalX = 0; normalZ = 0;
            waterdY = 0;
            damageModifier = DamageModifier;
            distanceTraveled = 0;
            health = type.initialHealth;
            timeLeftOver = 0;
            isOnWater = false;
            for (int i = 0; i < 4; i++) onWater[i] = 2;
            sphere.distance = Type.sphereDistance;
            sphere.radius = Type.sphereRadius;
            shoots.distance = 0;
            shoots.height = 0;
            shoots.gType = GType.none;
            shoots.gunType = null;
            shoots.currentDirection = 0;
            shoots.health = 1;
            shoots.nextRound = 0;
            shoots.currentMuzzle = 0;
            nextWake = 0;
            startTime = (float)gm.TotalGameTime.TotalMilliseconds;
            lastBulletHit = -1;
            // The launch point moves forward along the heading by 9 times startOffset; startOffset
            // 2 at direction 0 adds 18 to X. previousPosition keeps the unshifted point.
            position.X += (float)Math.Cos(direction) * 9f * type.startOffset;
            position.Y += (float)Math.Sin(direction) * 9f * type.startOffset;
            // Spheres are refreshed after the offset so the first collision test uses the shifted
            // position.
            UpdateSpheres();
            attachToVesselId = -1;
        }

        /// <summary>
        /// Same reset as above, but the shooting position takes its distance, gun kind and gun type
        /// from the arguments, and its height sits 1.5 above type.shootHeight.
        /// </summary>
        public void ReConstruct(SpecialWeaponType Type, Vector2 Position, float Direction, int Side, int Faction, int UserIndex, float DamageModifier, GunType gt, GameTime gm)
        {
            type = Type;
            side = Side;
            userIndex = UserIndex;
            faction = Faction;
            position = Position;
            previousPosition = position;
            direction = Direction;
            hitDirection = Vector2.Zero;
            hitSpeed = 0;
            hitRotation = 0;
            speed = 0;
            normalX = 0; normalZ = 0;
            waterdY = 0;
            damageModifier = DamageModifier;
            distanceTraveled = 0;
            health = type.initialHealth;
            timeLeftOver = 0;
            isOnWater = false;
            for (int i = 0; i < 4; i++) onWater[i] = 2;
            sphere.distance = Type.sphereDistance;
            sphere.radius = Type.sphereRadius;
            shoots.distance = Type.shootDistance;
            shoots.height = Type.shootHeight + 1.5f;
            shoots.gType = Type.shootType;
            shoots.gunType = gt;
            shoots.currentDirection = 0;
            shoots.health = 1;
            shoots.nextRound = 0;
            shoots.currentMuzzle = 0;
            nextWake = 0;
            startTime = (float)gm.TotalGameTime.TotalMilliseconds;
            lastBulletHit = -1;
            position.X += (float)Math.Cos(direction) * 9f * type.startOffset;
            position.Y += (float)Math.Sin(direction) * 9f * type.startOffset;
            UpdateSpheres();
            attachToVesselId = -1;
        }

        public void UpdateSpheres()
        {
            sphere.UpdateRelativePosition(position, direction);
            if (shoots.gType != GType.none) shoots.UpdateRelativePosition(position, direction);
        }

        /// <summary>
        /// update forces a sphere refresh even when nothing moved; UpdateAI always passes false, so
        /// spheres then move only if something changed.
        /// </summary>
        public void UpdateMovement(bool update, GameTime gm)
        {
            //move with its velocity
            previousPosition = position;
            bool done = update;
            // Resistance is a deceleration per second: resistance 10 over a 16 ms frame removes
            // 0.16. Both speeds are clamped at zero.
            speed -= type.resistance * (float)gm.ElapsedGameTime.TotalMilliseconds / 1000;
            speed = MyMath.ClampMin(speed, 0);
            hitSpeed -= type.resistance * (float)gm.ElapsedGameTime.TotalMilliseconds / 1000;
            hitSpeed = MyMath.ClampMin(hitSpeed, 0);
            if (hitRotation != 0)
            { //global rotation
                // Spins by 10% of what remains, so a spin of 1 turns 0.1 and then 0.09. Once the
                // remainder drops under 0.1 it is zeroed, and that small rest is never turned.
                float newRotation = hitRotation * 0.1f;
                hitRotation -= newRotation;
                if (Math.Abs(hitRotation) < 0.1)
                {
                    hitRotation = 0f;
                }
                direction += newRotation;
                // The % operator keeps the heading inside (-2π, 2π) but leaves negative angles
                // negative.
                direction %= MathHelper.TwoPi;
                done = true;
            }
            if (speed > 0)
            {
                float travel = speed * (float)gm.ElapsedGameTime.TotalMilliseconds / 1000;
                float dx = (float)Math.Cos(direction) * travel;
                float dy = (float)Math.Sin(direction) * travel;
                position.X += dx;
                position.Y += dy;
                distanceTraveled += travel;
                done = true;
            }
            if (hitSpeed > 0)
            {
                float travel = hitSpeed * (float)gm.ElapsedGameTime.TotalMilliseconds / 1000;
                // Knockback moves along hitDirection whatever the heading, so the weapon can drift
                // sideways.
                position += hitDirection * travel;
                distanceTraveled += travel;
                done = true;
            }
            
            if (isOnWater && type.movingWakes)
            {
                // A wake is dropped each time the travel exceeds three wake sizes, so larger types
                // leave more widely spaced wakes.
                if (distanceTraveled > type.wakeSize * 3)
                {
                    distanceTraveled = 0;
                    // Wave size is three times the faster speed's share of maxSpeed, and at least
                    // 1: full speed gives 3, and a third of it or less gives 1.
                    float waveSize = MathHelper.Max(3 * MathHelper.Max(hitSpeed, speed) / type.maxSpeed, 1);
                    wakes.AddWake(onWater, type.wakeSize, MyMath.CalcPos(position, direction, type.wakeDistance), waveSize, gm);
                }
            }
            if (done)
            {
                UpdateSpheres();
            }
        }
        /// <summary>
        /// Fires at most one round per call and returns the damage that round dealt to a vessel, or
        /// 0.
        /// </summary>
        public float UpdateAIShoot(List<Vessel> vessels, IBulletInterface bullets, GameTime gt, ISoundInterface sounds)
        {
            if (shoots.gType == GType.none) return 0;
            // 900 is 30 squared, so only enemy groups nearer than 30 to the gun count. Vessels
            // whose captain is dead are skipped unless their type has no captain health.
            float bestDistanceSq = 900;
            int tempI = 0;
            int tempJ = 0;
            Vector2 spherePos = Vector2.Zero;
            Vessel vessel = null;
            float returnDamage = 0;
            for (int v = 0; v < vessels.Count; v++)
                if (vessels[v].side != side && (vessels[v].captainHealth > 0 || vessels[v].type.initialCaptainHealth <= 0))
                    for (int i = 0; i < vessels[v].spheres.Count; i++)
                        if (vessels[v].spheres[i].Count > 0)
                        {
                            // The first sphere of each group stands for the whole group when the
                            // nearest target is chosen.
                            float distance = Vector2.DistanceSquared(shoots.spherePosition, vessels[v].spheres[i][0].spherePosition);
                            if (distance < bestDistanceSq)
                            {
                                bestDistanceSq = distance;
                                tempI = v;
                                tempJ = i;
                                spherePos = vessels[v].spheres[i][0].spherePosition;
                                vessel = vessels[v];
                            }
                        }
            if (bestDistanceSq < 900)
            {
                // Adds random spread in [-1, 1) radians to the turn needed from the heading toward
                // the target, measured from the gun's position.
                float newShootDirection = ((float)r.NextDouble() - 0.5f) * 2f;
                newShootDirection += TurnTo(spherePos, shoots.spherePosition);
                // Shoots only when the turret's TurnTo returns true and the reload time stored in
                // nextRound has passed.
                if (shoots.TurnTo(newShootDirection, gt))
                    if (shoots.nextRound < (float)gt.TotalGameTime.TotalMilliseconds)
                    {
                        BulletState bullet = shoots.GetBullet(direction, 1, gt);
                        BulletHit hit = new BulletHit();
                        hit.hit = false;
                        hit.hitFlash = false;
                        float bulletDamage = shoots.gunType.bulletDamage;
                        // The chosen target is tested first, and its hit length then limits how
                        // far a blocker may lie.
                        hit = Vessel.CheckBulletVesselCollision(vessel, bullet);
                        if (hit.hit)
                        {
                            bullet.length = hit.length; //we used this to check other vesels
                            // A nearer friendly big vessel absorbs the round: the hit length
                            // shrinks to it, no damage is dealt and no flash is shown.
                            BulletHit blocker = CheckBlockingMothershipsForBulletCollision(vessels, bullet);
                            if (blocker.hit) { hit = blocker; bullet.length = hit.length; }
                            else
                            {
                                hit.hitFlash = true;
                                returnDamage = vessel.SaveBulletCollision(userIndex, hit.sphereI, hit.sphereJ, bulletDamage);
                            }
                        }
                        else
                        {
                            // After a miss on the target, every other vessel is tested, and the
                            // nearest hit wins.
                            hit = CheckAllObjectsForBulletCollision(userIndex, vessels, bullet, bulletDamage);
                            if (hit.hit) 
                            { 
                                bullet.length = hit.length;
                                returnDamage = hit.damage;
                            }
                        }
                        // Damage has already been applied; the visible bullet and the sound are
                        // added only while on water.
                        if (isOnWater)
                        {
                            float gunHeight = type.waterY + waterdY + shoots.height + shoots.gunType.gunHeight + shoots.gunType.muzzleHeight;
                            float muzzleEyeHeight = gunHeight;
                            bullets.AddBulletNew(bullet, hit.hitFlash, gunHeight, muzzleEyeHeight, shoots.gunType.bulletImageIndex, side, faction, gt);
                            sounds.PlayEffect(shoots.gunType.gunSound, shoots.spherePosition, onWater, gt);
                        }
                    }
            }
            return returnDamage;
        }

        /// <summary>
        /// Reports a hit only when a friendly big vessel is struck nearer than the incoming
        /// bullet.length. It shortens bullet.length as it goes, so each later vessel must beat the
        /// nearest hit so far.
        /// </summary>
        private BulletHit CheckBlockingMothershipsForBulletCollision(List<Vessel> vessels, BulletState bullet)
        { //bulletsd.length contains the previous distance !!
            BulletHit hit;
            hit = new BulletHit();
            hit.hit = false;
            hit.length = bullet.length;
            for (int j = 0; j < vessels.Count; j++)
                if (vessels[j].type.bigOrSmall && vessels[j].side == side)
                {
                    BulletHit vesselHit = Vessel.CheckBulletVesselCollision(vessels[j], bullet);
                    if (vesselHit.hit && vesselHit.length < hit.length)
                    {
                        hit.hit = true;
                        hit.length = vesselHit.length;
                        bullet.length = vesselHit.length;
                    }
                }
            return hit;
        }

        private BulletHit CheckAllObjectsForBulletCollision(int UserIndex, List<Vessel> vessels, BulletState bullet, float BulletDamage)
        { //bulletsd.length contains the previous distance !!
            BulletHit hit;
            hit = new BulletHit();
            hit.hit = false;
            hit.hitFlash = false;
            hit.length = bullet.length;
            hit.damage = 0;
            Vessel targetVessel = null;
            for (int i = 0; i < vessels.Count; i++)
                if (vessels[i].side != side || vessels[i].type.bigOrSmall)
                {
                    BulletHit vesselHit = Vessel.CheckBulletVesselCollision(vessels[i], bullet);
                    if (vesselHit.hit && vesselHit.length < hit.length)
                    {
                        hit.hit = true;
                        hit.length = vesselHit.length;
                        bullet.length = vesselHit.length;
                        targetVessel = vessels[i];
                        hit.sphereI = vesselHit.sphereI;
                        hit.sphereJ = vesselHit.sphereJ;
                    }
                }
            if (hit.hit && side != targetVessel.side)
            {
                hit.damage = targetVessel.SaveBulletCollision(UserIndex, hit.sphereI, hit.sphereJ, BulletDamage);
                hit.hitFlash = true;
            }
            return hit;
        }

        /// <summary>
        /// Same as the other overload with the sound and time arguments swapped.
        /// </summary>
        public float UpdateAIShoot(List<Vessel> vessels, IBulletInterface bullets, ISoundInterface sounds, GameTime gt)
        {
            return UpdateAIShoot(vessels, bullets, gt, sounds);
        }
        
        /// <summary>
        /// Each command sets speed, heading or knockback and then calls UpdateMovement once.
        /// Resistance is therefore subtracted right after speed is set to maxSpeed, so the weapon
        /// moves slightly below it.
        /// </summary>
        public void UpdateAI(List<Vessel> vessels, GameTime gt)
        {
            float maxTurn;
            switch (type.swCommand)
            {
                case SpecialWeaponCommand.goStraight:
                    speed = type.maxSpeed;
                    UpdateMovement(false, gt);
                    break;
                case SpecialWeaponCommand.seekEnemy:
                    speed = type.maxSpeed;
                    DirectionSpeed newDirection = SeekEnemy(vessels);
                    // Turning is capped so a full circle takes twoPiTime ms; with 2000 ms and a 16
                    // ms frame the cap is about 0.05 radians.
                    maxTurn = MathHelper.TwoPi * (float)gt.ElapsedGameTime.TotalMilliseconds / type.twoPiTime;
                    newDirection.direction = MathHelper.Clamp(newDirection.direction, -maxTurn, maxTurn);
                    // speed was just set to maxSpeed, so this factor is 1 here.
                    newDirection.direction = newDirection.direction * (speed/type.maxSpeed);
                    direction += newDirection.direction;
                    direction %= MathHelper.TwoPi;
                    UpdateMovement(false, gt);
                    break;
                case SpecialWeaponCommand.stickToEnemy:
                    StickToEnemy(vessels);
                    UpdateMovement(false, gt);
                    break;
                case SpecialWeaponCommand.pulledByFriendly:
                    PulledByFriendly(vessels);
                    UpdateMovement(false, gt);
                    break;
                case SpecialWeaponCommand.sitStill:
                default:
                    UpdateMovement(false, gt);
                    break;
            }
        }

        public DirectionSpeed SeekEnemy(List<Vessel> vessels)
        {
            // Seeking looks out to 60 units (3600 is 60 squared), twice the shooting range, with
            // the same enemy and captain filter.
            float bestDistanceSq = 900 * 4;
            float distance;
            Vector2 chasing = Vector2.Zero;
            for (int v = 0; v < vessels.Count; v++)
                if (vessels[v].side != side && (vessels[v].captainHealth > 0 || vessels[v].type.initialCaptainHealth <= 0))
                    for (int i = 0; i < vessels[v].spheres.Count; i++)
                        if (vessels[v].spheres[i].Count > 0)
                        {
                            distance = Vector2.DistanceSquared(position, vessels[v].spheres[i][0].spherePosition);
                            if (distance < bestDistanceSq)
                            {
                                bestDistanceSq = distance;
                                chasing = vessels[v].spheres[i][0].spherePosition;
                            }
                        }
            // Only the turn amount is meaningful; UpdateAI ignores the speed part, and with no
            // target it returns a zero turn.
            if (bestDistanceSq < 900 * 4) return new DirectionSpeed(TurnTo(chasing), 0);
            return new DirectionSpeed(0,0);
        }
        public void StickToEnemy(List<Vessel> vessels)
        {
            // Within 30 units the knockback aims at the nearest enemy sphere, and its speed falls
            // with squared distance. At 15 units, 225 / 900 = 0.25, giving 0.75 of maxSpeed.
            // Beyond 30 units the knockback is left as it was and keeps decaying.
            float bestDistanceSq = 900;
            float distance;
            Vector2 chasing = Vector2.Zero;
            for (int v = 0; v < vessels.Count; v++)
                if (vessels[v].side != side && (vessels[v].captainHealth > 0 || vessels[v].type.initialCaptainHealth <= 0))
                    for (int i = 0; i < vessels[v].spheres.Count; i++)
                        if (vessels[v].spheres[i].Count > 0)
                        {
                            distance = Vector2.DistanceSquared(position, vessels[v].spheres[i][0].spherePosition);
                            if (distance < bestDistanceSq)
                            {
                                bestDistanceSq = distance;
                                chasing = vessels[v].spheres[i][0].spherePosition;
                            }
                        }
            if (bestDistanceSq < 900)
            { //set a new hitDirection and thrust
                hitDirection = chasing - position;
                if (hitDirection.X == 0 && hitDirection.Y == 0) return;
                hitDirection.Normalize();
                hitSpeed = type.maxSpeed * (1 - MyMath.ClampMax(Vector2.DistanceSquared(chasing, position) / 900, 1));
            }
        }
        public void PulledByFriendly(List<Vessel> vessels)
        {
            Vessel vessel = null; 
            for (int v = 0; v < vessels.Count; v++)
                if (vessels[v].side == side && vessels[v].vesselID == attachToVesselId) vessel = vessels[v];
            if (vessel != null)
            {
                float dist = Vector2.DistanceSquared(vessel.position, position);
                // Nothing happens within 30 units of the vessel, so the weapon trails with slack
                // until it falls that far behind.
                if (dist > 900)// 30 squared
                {
                    //we need to aim
                    float towards = TurnTo(vessel.position);
                    direction += towards;
                    direction %= MathHelper.TwoPi;
                    Vector2 normal = vessel.position - position;
                    // When the vessel is nearly still, the knockback direction loses its part
                    // pointing toward it, keeping only the sideways part while hitSpeed stays the
                    // same.
                    if (vessel.speed < 1)
                    {
                        if (normal.X == 0 && normal.Y == 0) return;
                        normal.Normalize();
                        float dot = Vector2.Dot(normal, hitDirection);
                        hitDirection = hitDirection - normal * dot;
                        if (hitDirection.X == 0 && hitDirection.Y == 0) return;//hitDirection can be 0 0
                        hitDirection.Normalize();
                    }
                    else
                    {
                        // When the vessel moves, the offset to it is added to the current
                        // knockback velocity, and the speed is capped at the vessel's speed.
                        hitDirection = hitDirection * hitSpeed + normal;
                        hitSpeed = MyMath.ClampMax(hitDirection.Length(), vessel.speed);
                        if (hitDirection.X == 0 && hitDirection.Y == 0) return;//hitDirection can be 0 0
                        hitDirection.Normalize();
                    }
                }
            }
        }

        /// <summary>
        /// Speed grows with squared distance and is full from 30 units out: at 15 units it is 0.25
        /// of maxSpeed.
        /// </summary>
        DirectionSpeed Arrive(Vector2 target)
        {
            float newSpeed = type.maxSpeed * MyMath.ClampMax(Vector2.DistanceSquared(target, position) / 900, 1);
            float newDirection = TurnTo(target);
            return new DirectionSpeed(newDirection, newSpeed);
        }

        DirectionSpeed Seek(Vector2 Position)
        {
            float newDirection = TurnTo(Position);
            return new DirectionSpeed(newDirection, type.maxSpeed);
        }

        /// <summary>
        /// Returns the turn from the current heading toward the point, wrapped by WrapAngle, or 0
        /// when the point is the weapon's own position.
        /// </summary>
        float TurnTo(Vector2 whereTo)
        {
            if (whereTo == position) return 0;
            float angle = MyMath.VectorAngle(whereTo - position);
            return MyMath.WrapAngle(angle - direction);
        }

        /// <summary>
        /// Measures the angle from center (the gun position) instead of the weapon, though the zero
        /// check still compares against the weapon's position.
        /// </summary>
        float TurnTo(Vector2 whereTo, Vector2 center)
        {
            if (whereTo == position) return 0;
            float angle = MyMath.VectorAngle(whereTo - center);
            return MyMath.WrapAngle(angle - direction);
        }

        /// <summary>
        /// Like TurnTo, but returns the turn that points directly away from the point.
        /// </summary>
        float TurnAway(Vector2 whereTo)
        {
            if (whereTo == position) return 0;
            float angle = MyMath.VectorAngle(position - whereTo);
            return MyMath.WrapAngle(angle - direction);
        }

        /// <summary>
        /// Results of Intersects below 1 count as contact. Each group's first sphere is a coarse
        /// bound, and only the spheres after it are tested in detail, keeping the smallest result.
        /// </summary>
        public HitByUser CheckCollision(Vessel other, GameTime gm)
        {
            HitByUser hbu = new HitByUser(false, -1, 0, false);
            float bestD = 1;
            int indexI = 0;
            int indexJ = 0;
            float distance = 0;

            for (int j = 0; j < other.spheres.Count; j++)
                if (other.spheres[j].Count > 0)
                    if (sphere.Intersects(other.spheres[j][0]) <= 1)
                        for (int k = 1; k < other.spheres[j].Count; k++)
                        {
                            distance = sphere.Intersects(other.spheres[j][k]);
                            if (distance < bestD)
                            {
                                bestD = distance;
                                indexI = j;
                                indexJ = k;
                            }
                        }
            if (bestD < 1)
            {
                // An enemy takes type.damage times damageModifier through the vessel's own result.
                // A friendly vessel causes a bounce if the type allows it; otherwise only a
                // friendly big vessel is reported as hit.
                if (side != other.side)
                {
                    return other.CalcSpecialWeaponHit(indexI, indexJ, userIndex, type.damage * damageModifier);
                }
                if (type.friendlyBounce) CalcCollision(indexI, indexJ, other, gm);
                else if (other.type.bigOrSmall) hbu.hit = true;
            }
            return hbu;
        }

        /// <summary>
        /// The contact point lies on the line between the centres, split by the radii: with radii 1
        /// and 3 and centres 8 apart, it sits 2 from this sphere.
        /// </summary>
        void CalcCollision(int k, int l, Vessel other, GameTime gm)
        {
            Vector2 collisionPoint = Vector2.Zero;
            collisionPoint.X = other.spheres[k][l].spherePosition.X - sphere.spherePosition.X;
            collisionPoint.X = collisionPoint.X * (sphere.radius / (sphere.radius + other.spheres[k][l].radius));
            collisionPoint.X = collisionPoint.X + sphere.spherePosition.X;
            collisionPoint.Y = other.spheres[k][l].spherePosition.Y - sphere.spherePosition.Y;
            collisionPoint.Y = collisionPoint.Y * (sphere.radius / (sphere.radius + other.spheres[k][l].radius));
            collisionPoint.Y = collisionPoint.Y + sphere.spherePosition.Y;

            float otherHitRotation = 0;

            float hitPower = CalculateHitPower(collisionPoint);

            float otherHitPower = other.CalculateHitPower(collisionPoint, k, l, ref otherHitRotation);
            float hitPower2 = hitPower + otherHitPower;

            // This is this object's share of the total weight: weights 1 and 3 give 0.25. This
            // object then takes 75% of the separation and of the combined power, and the other
            // takes 25%.
            float weightDistribution = CalculateWeightDistribution(other.type.weight);

            float sumOfRadiuses = sphere.radius + other.spheres[k][l].radius;
            float distanceBetweenSpheres = Vector2.Distance(sphere.spherePosition, other.spheres[k][l].spherePosition);
            float inBetweenDistance = sumOfRadiuses - distanceBetweenSpheres;
            // The overlap is at least 0.01, so the separation push never drops to zero.
            inBetweenDistance = MyMath.ClampMin(inBetweenDistance, 0.01f);

            Vector2 minMovement = sphere.spherePosition - collisionPoint;
            // If this sphere's centre lies on the contact point, the whole response is skipped.
            if (minMovement.X == 0 && minMovement.Y == 0) return;
            minMovement.Normalize();
            minMovement = minMovement * inBetweenDistance * (1 - weightDistribution);

            Vector2 otherMinMovement = other.spheres[k][l].spherePosition - collisionPoint;
            if (otherMinMovement.X != 0 || otherMinMovement.Y != 0) otherMinMovement.Normalize();
            otherMinMovement = otherMinMovement * inBetweenDistance * weightDistribution;

            SaveCollision(collisionPoint, other, hitPower2 * (1 - weightDistribution), otherHitPower * (1 - weightDistribution), minMovement);
            other.SaveWallCollision(collisionPoint, sphere, hitPower2 * weightDistribution, otherMinMovement);

            AddImpactWake(collisionPoint, other, gm);
        }

        /// <summary>
        /// Sums the parts of knockback speed and own speed that point toward the impact, clamping
        /// negative parts to 0. Heading straight at it at speed 5 gives 5; moving sideways gives 0.
        /// </summary>
        public float CalculateHitPower(Vector2 impact)
        {
            float directionToImpact = MyMath.VectorAngle(impact - sphere.spherePosition);
            float hitDirectionAngle = MyMath.VectorAngle(hitDirection);
            float force1 = (float)Math.Cos(hitDirectionAngle - directionToImpact);
            force1 = MathHelper.Clamp(force1, 0, 1) * hitSpeed;
            float force2 = (float)Math.Cos(direction - directionToImpact);
            force2 = MathHelper.Clamp(force2, 0, 1) * speed;
            return force1 + force2;
        }

        /// <summary>
        /// Pushes out of the overlap, adds a push away from the vessel's centre (at least 0.1, with
        /// the total capped at maxSpeed) and then adds spin.
        /// </summary>
        public void SaveCollision(Vector2 impact, Vessel other, float hitPower, float otherHitPower, Vector2 minMovement)
        {
            if (minMovement != Vector2.Zero)
            {
                position += minMovement;
                UpdateSpheres();
            }

            Vector2 subtracted = impact - other.position;
            if (subtracted.X == 0 && subtracted.Y == 0) return;
            subtracted.Normalize();
            hitPower = MyMath.ClampMin(hitPower, 0.1f);
            hitDirection = hitDirection * hitSpeed + subtracted * hitPower;
            hitSpeed = MyMath.ClampMax(hitDirection.Length(), type.maxSpeed);
            if (hitDirection.X == 0 && hitDirection.Y == 0) return;
            hitDirection.Normalize();

            // The impact's distance from the centre is scaled by minFromCG and maxFromCG; a point
            // nearer than minFromCG gives a negative value, which reverses the spin.
            float WherePos = (Math.Abs((impact - position).Length()) - type.minFromCG) / type.maxFromCG;
            float WhereDir = MyMath.VectorAngle(impact - position);
            float DirTurn = (float)-Math.Sin(WhereDir - other.direction);
            DirTurn *= otherHitPower * WherePos;
            // The spin is scaled down by 30 and clamped to ±10 radians before it is added.
            DirTurn /= 30;
            DirTurn = MathHelper.Clamp(DirTurn, -10, 10);
            hitRotation += DirTurn;
        }

        /// <summary>
        /// Like the velocity part of SaveCollision, but the separation is added to the velocity,
        /// and neither position nor spin changes.
        /// </summary>
        public void SaveWallCollision(Vector2 impact, Sphere other, float hitPower, Vector2 minMovement)
        {
            Vector2 subtracted = impact - other.spherePosition;
            if (subtracted.X == 0 && subtracted.Y == 0) return;
            subtracted.Normalize();
            hitPower = MyMath.ClampMin(hitPower, 0.1f);
            hitDirection = hitDirection * hitSpeed + subtracted * hitPower + minMovement;
            hitSpeed = MyMath.ClampMax(hitDirection.Length(), type.maxSpeed);
            if (hitDirection.X == 0 && hitDirection.Y == 0) return;
            hitDirection.Normalize();
        }

        public float CalculateWeightDistribution(float otherWeight)
        {
            return type.weight / (type.weight + otherWeight);
        }

        /// <summary>
        /// The impact wake uses the average of both wake sizes.
        /// </summary>
        public void AddImpactWake(Vector2 impact, Vessel other, GameTime gm)
        {
            wakes.AddImpact(onWater, (type.wakeSize + other.type.wakeSize) / 2, impact, gm);
        }

        public void AddIslandImpactWake(Vector2 impact, GameTime gm)
        {
            wakes.AddImpact(onWater, type.wakeSize, impact, gm);
        }
    }
}
