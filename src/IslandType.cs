/*
 * Describes an island kind: its model file and scale, a water level, collision spheres grouped
 * into levels, and shooting positions. UpdateShoots moves every shooting position to a given
 * position and heading and recentres its aim.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace adrift {
    public class IslandType {
        /// <summary>
        /// XmlSerializer skips the Model, so only the file name and numeric data are serialized;
        /// both constructors leave model null.
        /// </summary>
        [XmlIgnore]
        public Model model;

        public String modelFileName;
        public float modelScale, waterY;
        public List<List<Sphere>> spheres;
        public List<ShootingPosition> shoots;

        public IslandType(String file, float ModelScale, float WaterLevel) {
            modelFileName = file;
            // A factor of 1.0 leaves ModelScale as given.
            float modelScaleFix = 1.0f;
            modelScale = ModelScale * modelScaleFix;
            model = null;

            spheres = new List<List<Sphere>>();
            shoots = new List<ShootingPosition>();

            waterY = WaterLevel;
        }

        /// <summary>
        /// Parameterless constructor, which XmlSerializer needs in order to create instances.
        /// </summary>
        public IslandType() {
            modelFileName = "";
            modelScale = 1f;
            model = null;

            spheres = new List<List<Sphere>>();
            shoots = new List<ShootingPosition>();

            waterY = 0;
        }

        public void AddSphere(int level, float angle, float distance, float radius) {
            // Level -1 starts a new level holding this sphere, an existing index appends to that
            // level, and any other value is ignored without error.
            if (level == -1) {
                spheres.Add(new List<Sphere>());
                spheres[spheres.Count - 1].Add(new Sphere(angle, distance, radius));
            } else if (level >= 0 && level < spheres.Count)
                spheres[level].Add(new Sphere(angle, distance, radius));
        }

        public void AddSphere(float angle, float distance, float radius, bool Captain, int shoot1, int shoot2) {
            // Every sphere from this overload goes to level 0, which is created first when there
            // are no levels.
            if (spheres.Count == 0) {
                spheres.Add(new List<Sphere>());
                spheres[spheres.Count - 1].Add(new Sphere(angle, distance, radius));
            } else
                spheres[0].Add(new Sphere(angle, distance, radius));
        }

        public void AddShootingPosition(float Angle, float Distance, float Height, float Left, float Right, GType Type) {
            shoots.Add(new ShootingPosition(Angle, Distance, Height, Left, Right, Type));
        }

        public void UpdateShoots(Vector2 Position, float Direction) { 
            for (int i = 0; i < shoots.Count; i++) {
                shoots[i].UpdateRelativePosition(Position, Direction);
                // Resets each aim to the middle of its arc, so left 0.2 and right 0.8 give 0.5.
                shoots[i].currentDirection = MathHelper.Lerp(shoots[i].left, shoots[i].right, 0.5f);
            }
        }
    }
}
