/*
 * Models one gun mount on a vessel: a serialized layout (polar offset from the hull, turn limits,
 * gun kind) plus runtime state that ReConstruct fills from a template and a GunType. Each update,
 * UpdateRelativePosition places the mount in world space, TurnTo slews the barrel toward a target
 * at the gun's turn rate, and GetBullet emits a round from the next muzzle. GetBullet reads
 * spherePosition, so UpdateRelativePosition must have run for the current frame. TurnTo and
 * GetBullet dereference gunType, and GetBullet also uses r.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;

namespace adrift
{
    public class ShootingPosition
    {
        [XmlIgnore]
        public Vector2 spherePosition;
        [XmlIgnore]
        public LinkedListNode<ShootingPosition> llnode;
        /// <summary>
        /// angle and distance are a polar offset from the vessel's position, rotated by the vessel
        /// heading in UpdateRelativePosition.
        /// </summary>
        public float angle;
        public float distance;
        public float height;
        /// <summary>
        /// left and right bound the barrel's arc in radians relative to the vessel; when they are
        /// equal TurnTo applies no limit.
        /// </summary>
        public float left;
        public float right;
        [XmlIgnore]
        public float currentDirection;
        [XmlIgnore]
        public int currentMuzzle;
        [XmlIgnore]
        private Random r;

        public GType   gType;
        [XmlIgnore]
        public GunType gunType;
        [XmlIgnore]
        public float nextRound;
        [XmlIgnore]
        public float health;

        public ShootingPosition(float Angle, float Distance, float Height, float Left, float Right, GType Type)
        {
            angle = Angle;
            distance = Distance;
            spherePosition = Vector2.Zero;
            height = Height;
            left = Left;
            right = Right;
            currentDirection = 0;
            gType = Type;
            gunType = null;
            nextRound = 0;
            health = 0;
            currentMuzzle = 0;
        }

        /// <summary>
        /// Only this constructor and ReConstruct set r, which GetBullet needs; gunType still stays
        /// null here.
        /// </summary>
        public ShootingPosition(Random R)
        {
            angle = distance = 0;
            spherePosition = Vector2.Zero;
            height = left = right = currentDirection = health = nextRound = 0;
            gType = GType.gunrock;
            gunType = null;
            currentMuzzle = 0;
            r = R;
        }

        public ShootingPosition()
        {
            angle = distance = 0;
            spherePosition = Vector2.Zero;
            height = left = right = currentDirection = health = nextRound = 0;
            gType = GType.gunrock;
            gunType = null;
            currentMuzzle = 0;
        }

        /// <summary>
        /// Copies the layout fields from a template and binds runtime data: health starts at
        /// Type.initialHealth and the barrel points at the middle of its arc, e.g. left 1 and right
        /// -1 give currentDirection 0.
        /// </summary>
        public void ReConstruct(ShootingPosition like, GunType Type, Random R)
        {
            angle = like.angle;
            distance = like.distance;
            spherePosition = Vector2.Zero;
            height = like.height;
            left = like.left;
            right = like.right;
            currentDirection = MathHelper.Lerp(left, right, 0.5f);
            gType = like.gType;
            health = Type.initialHealth;
            gunType = Type;
            nextRound = 0;
            currentMuzzle = 0;
            r = R;
        }

        public void ToCenter()
        {
            angle = distance = 0;
        }

        /// <summary>
        /// Example: baseAngle 0, angle π/2 and distance 10 put the mount 10 units along +Y from
        /// position.
        /// </summary>
        public void UpdateRelativePosition(Vector2 position, float baseAngle)
        {
            spherePosition.X = position.X + (float)Math.Cos(baseAngle + angle) * distance;
            spherePosition.Y = position.Y + (float)Math.Sin(baseAngle + angle) * distance;
        }

        public bool TurnTo(float Direction, GameTime gm)
        {
            bool clamped = false;
            float delta = MyMath.WrapAngle(Direction - currentDirection);
            // twoPiTime is the milliseconds for one full revolution: with 2000 and a 16.67 ms
            // frame, maxDA is about 0.052 rad for this update.
            float maxDA = MathHelper.TwoPi * (float)gm.ElapsedGameTime.TotalMilliseconds / gunType.twoPiTime;
            delta = MathHelper.Clamp(delta, -maxDA, maxDA);
            currentDirection += delta;

            if (left != right)
            {
                // clamped tests Direction, and Direction shifted by a full turn, against the
                // left/right band; TurnTo returns its negation.
                clamped = (Direction > left && Direction - MathHelper.TwoPi < right)
                       || (Direction + MathHelper.TwoPi > left && Direction < right);
                // Past left the barrel snaps to left, or to right when it was turning upward and
                // clamped is false; past right it does the mirror image.
                if (currentDirection > left)
                    if (delta > 0 && !clamped)
                        currentDirection = right;
                    else
                        currentDirection = left;
                else if (currentDirection < right)
                    if (delta < 0 && !clamped)
                        currentDirection = left;
                    else
                        currentDirection = right;
            }

            // C# % keeps the dividend's sign, so currentDirection ends in (-2π, 2π), not [0, 2π).
            currentDirection %= MathHelper.TwoPi;
            return (!clamped);
        }

        public BulletState GetBullet(float vesselDir, float rateOfFireMultiplier, GameTime gt)
        {
            BulletState bState = new BulletState();
            // Each muzzle entry holds two angle offsets: Y rotates where the round spawns around
            // the mount, X rotates its flight direction.
            float muzzleDir = vesselDir + currentDirection + gunType.muzzles[currentMuzzle].Y;
            bState.startV = spherePosition +  new Vector2((float)Math.Cos(muzzleDir), (float)Math.Sin(muzzleDir)) * (gunType.muzzleLength);
            bState.directionF = vesselDir + currentDirection + gunType.muzzles[currentMuzzle].X;
            bState.directionV = new Vector2((float)Math.Cos(bState.directionF), (float)Math.Sin(bState.directionF));
            // Range varies per round by a factor in [0.95, 1.05) of Config.BulletDistance.
            bState.length = Config.BulletDistance * (0.95f + (float)r.NextDouble() * 0.1f);
            // Muzzles fire round-robin, wrapping to 0 after the last.
            currentMuzzle++;
            if(currentMuzzle >= gunType.muzzles.Count)
                currentMuzzle = 0;
            // The next shot is allowed RPM / rateOfFireMultiplier milliseconds after now. A larger rateOfFireMultiplier fires
            // faster, and a zero rateOfFireMultiplier gives infinity.
            nextRound = (float)gt.TotalGameTime.TotalMilliseconds + gunType.RPM / rateOfFireMultiplier;
            return bState;
        }
    }
}
