/*
 * Checks Sphere hit tests: a sphere read from XML must hit by its read radius, and a bullet must
 * miss spheres behind its start unless it starts inside one.
 */
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Xunit;

namespace adrift.Tests
{
    public class SphereTests
    {
        [Fact]
        public void SphereReadFromXmlHitsByItsOwnRadius()
        {
            var read = (Sphere)new XmlSerializer(typeof(Sphere)).Deserialize(new StringReader(
                "<Sphere><angle>0</angle><distance>0</distance><radius>3</radius></Sphere>"));

            // A point 2 from the centre lies inside a radius of 3.
            Assert.True(read.IntersectsDot(new Vector3(0, 0, 2)));
        }

        [Fact]
        public void BulletMissesSpheresBehindItsStartUnlessItStartsInside()
        {
            var bullet = new BulletState { startV = Vector2.Zero, directionV = Vector2.UnitX, length = 10 };
            var sphere = new Sphere(0, 0, 1);

            // With a radius of 1, at -3 the sphere lies wholly behind the start; at -0.5 it covers
            // the start; at (5, 0.5) it sits 0.5 off the path, inside the length of 10.
            sphere.spherePosition = new Vector2(-3, 0);
            Assert.False(sphere.BulletIntersection(bullet));
            sphere.spherePosition = new Vector2(-0.5f, 0);
            Assert.True(sphere.BulletIntersection(bullet));
            sphere.spherePosition = new Vector2(5, 0.5f);
            Assert.True(sphere.BulletIntersection(bullet));
        }
    }
}
