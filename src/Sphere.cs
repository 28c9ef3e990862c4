/*
 * A collision circle fixed to a moving body by an angle and distance from its center, with a
 * cached radius squared, two shoot indices and a captain flag. UpdateRelativePosition places it in
 * the world from the body's position and heading, and the intersection methods then test points,
 * other circles and bullet rays against that position. The constructors and ReConstruct set the
 * same fields, turning a zero radius into 1. spherePosition and radiusSq are left out of XML; the
 * radius setter rebuilds radiusSq when radius is read back.
 */
using System;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace adrift
{
    public class Sphere
    {
        [XmlIgnore] public Vector2 spherePosition; // stred sphere ve world row space

        [XmlIgnore] public LinkedListNode<Sphere> llnode;
        public float angle;
        public float distance;
        /// <summary>
        /// Setting the radius, in code or by the XML serializer, refreshes radiusSq with it.
        /// </summary>
        public float radius
        {
            get { return radiusValue; }
            set { radiusValue = value; radiusSq = value * value; }
        }
        private float radiusValue;
        /// <summary>
        /// Cached radius squared, kept in step by the radius setter.
        /// </summary>
        [XmlIgnore]public float radiusSq; //aby se to nemuselo furt pocitat na radius pouzito dal

        //used for shooting boat, target1 is preferred, target2 if target1 is not in range
        public int shoot1;
        public int shoot2;

        public bool captian;

        public Sphere(float Angle, float Distance, float Radius, Vector2 position, float direction)
        {
            angle = Angle;
            distance = Distance;
            radius = Radius;
            // A zero radius becomes 1, which keeps the divisor in Intersects and
            // ExtensionIntersects nonzero when both radii are nonnegative.
            if (radius == 0) radius = 1;
            radiusSq = radius * radius;
            spherePosition = Vector2.Zero;
            // Only this constructor places spherePosition from a body position and direction; the
            // others leave it at zero until UpdateRelativePosition runs.
            UpdateRelativePosition(position, direction);
            shoot1 = -1;
            shoot2 = -1;
            captian = false;
        }

        public Sphere(float Angle, float Distance, float Radius, int Shoot1, int Shoot2)
        {
            angle = Angle;
            distance = Distance;
            radius = Radius;
            if (radius == 0) radius = 1;
            radiusSq = radius * radius;
            spherePosition = Vector2.Zero;
            shoot1 = Shoot1;
            shoot2 = Shoot2;
            captian = false;
        }

        public Sphere(float Angle, float Distance, float Radius, int Shoot1, int Shoot2, bool Captain)
        {
            angle = Angle;
            distance = Distance;
            radius = Radius;
            if (radius == 0) radius = 1;
            radiusSq = radius * radius;
            spherePosition = Vector2.Zero;
            shoot1 = Shoot1;
            shoot2 = Shoot2;
            captian = Captain;
        }


        public Sphere(float Angle, float Distance, float Radius)
        {
            angle = Angle;
            distance = Distance;
            radius = Radius;
            if (radius == 0) radius = 1;
            radiusSq = radius * radius;
            spherePosition = Vector2.Zero;
            shoot1 = -1;
            shoot2 = -1;
            captian = false;
        }

        public Sphere(float Angle, float Distance, float Radius, bool Captain)
        {
            angle = Angle;
            distance = Distance;
            radius = Radius;
            if (radius == 0) radius = 1;
            radiusSq = radius * radius;
            spherePosition = Vector2.Zero;
            shoot1 = -1;
            shoot2 = -1;
            captian = Captain;
        }


        public Sphere()
        {
            angle = 0;
            distance = 0;
            radius = 1;
            radiusSq = 1;
            spherePosition = Vector2.Zero;
            shoot1 = -1;
            shoot2 = -1;
            captian = false;
        }

        /// <summary>
        /// Copies shape and shoot data but resets spherePosition to zero and leaves llnode alone,
        /// so UpdateRelativePosition must run before any intersection test.
        /// </summary>
        public void ReConstruct(Sphere like)
        {
            angle = like.angle;
            distance = like.distance;
            radius = like.radius;
            radiusSq = radius * radius;
            spherePosition = Vector2.Zero;
            shoot1 = like.shoot1;
            shoot2 = like.shoot2;
            captian = like.captian;
        }

        public void UpdateRelativePosition(Vector2 position, float baseAngle)
        {
            // angle is relative to the body's heading: with baseAngle pi/2, angle 0 and distance
            // 5, the circle sits 5 units along +Y from position.
            spherePosition.X = position.X + (float)Math.Cos(baseAngle + angle) * distance;
            spherePosition.Y = position.Y + (float)Math.Sin(baseAngle + angle) * distance;
        }

        public bool IntersectsDot(Vector3 dot)
        {
            // The point's Z and X map to this circle's X and Y, so (x, y, z) is tested at (z, x);
            // a point exactly on the edge does not count.
            float x = Vector2.DistanceSquared(new Vector2(dot.Z, dot.X), spherePosition);
            return x < radiusSq;
        }

        public float Intersects(Sphere other)
        {
            // Returns center distance divided by the sum of radii, so below 1 means overlap; e.g.
            // centers 6 apart with radii 2 and 4 give 1, just touching.
            float d = Vector2.Distance(other.spherePosition, spherePosition);
            d /= (other.radius + radius);
            return d;
        }

        public DirectionSpeed ExtensionIntersects(Sphere other, float extension)
        {
            float d = Vector2.Distance(other.spherePosition, spherePosition);
            // The first constructor argument is the plain overlap ratio and the second uses this
            // radius grown by extension; radii 2 and 2, extension 2, distance 5 give 1.25 and
            // about 0.83.
            return new DirectionSpeed(d / (other.radius + (radius)), d / (other.radius + (radius + extension)));
        }

        public bool BulletIntersection(BulletState bullet)
        {
            Vector2 toSphere;
            toSphere = spherePosition - bullet.startV;

            float a = toSphere.Length();
            // If the circle's nearest edge lies farther from the start than the bullet's length,
            // no hit is possible.
            if (a - radius > bullet.length) return false;

            // b is the projection of the center onto the bullet's direction, equal to the distance
            // along the ray when directionV has unit length.
            float b = Vector2.Dot(bullet.directionV, toSphere);

            // A sphere behind the start point is missed, unless the bullet starts inside it.
            if (b < 0 && a > radius) return false;

            Vector2 alongRay = bullet.directionV * b;

            Vector2 closestPoint = bullet.startV + alongRay;

            // Compares the squared distance from the center to the closest point on the line with
            // radiusSq, avoiding a square root.
            return ((closestPoint - spherePosition).LengthSquared() <= radiusSq);
        }

        public BulletHit BulletIntersectionLength(BulletState bullet)
        {

            // Starts as a miss whose length is the full bullet length; a hit replaces it with the
            // distance from the start to the entry point.
            BulletHit retVal = default(BulletHit);
            retVal.hit = false;
            retVal.length = bullet.length;

            // co potrebuju
            // vzdalenost sfrery a paprsku pokud stred nebo extense je do 1*1.4 (1.4 pokryje i rohy radiusu)
            // presny vypocet vzdalenosti

            // vypocet vzdalnosti
            Vector2 toSphere;
            toSphere = spherePosition - bullet.startV;

            float a = toSphere.Length();
            if (a - radius > bullet.length) return retVal;

            float b = Vector2.Dot(bullet.directionV, toSphere);

            // Unlike BulletIntersection, a center at or behind the start is a miss here even when
            // the start lies inside the circle.
            if (b <= 0) return retVal;

            Vector2 alongRay = bullet.directionV * b;

            Vector2 closestPoint = bullet.startV + alongRay;

            Vector2 closestOffset = closestPoint - spherePosition;

            float closestDistanceSq = closestOffset.LengthSquared();

            if (closestDistanceSq <= radiusSq)
            {
                // halfChord is the distance back from the closest point to where the ray enters
                // the circle; e.g. b 10, closest distance 0 and radius 3 give an entry length of
                // 7.
                float halfChord = (float)Math.Sqrt((radiusSq - closestDistanceSq));
                retVal.length = (alongRay - bullet.directionV * halfChord).Length();
                retVal.hit = true;
            }

            return retVal;
        }

    }
}
