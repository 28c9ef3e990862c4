/*
 * Holds the tuning values for one kind of crate: model file and scale, weight, drag resistance,
 * collision sphere, water level and wake size. The Model is marked XmlIgnore and starts null here,
 * so only modelFileName is serialized and the model must be loaded from it later.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace adrift
{
    public class CrateType
    {
        public CType type;
        [System.Xml.Serialization.XmlIgnore]
        public Model model;
        public string modelFileName;
        public float modelScale;
        public float resistance;
        public Sphere sphere;
        public float minFromCG;
        public float maxFromCG;
        public float weight;
        public float waterY;
        public float wakeSize;

        public CrateType(CType Type, string file, float ModelScale, float Weight, float Resistance, float SphereRadius,
            float WaterLevel, float WakeSize)
        {
            type = Type;
            modelFileName = file;
            modelScale = ModelScale;
            weight = Weight;
            resistance = Resistance;
            waterY = WaterLevel;
            wakeSize = WakeSize;
            model = null; //load this each time we change map (could make ench type have several)
            sphere = new Sphere();
            sphere.radius = SphereRadius;
            // The band around the centre of gravity is the sphere radius plus or minus 20%; a
            // radius of 5 gives 4 to 6.
            minFromCG = SphereRadius * 0.8f;
            maxFromCG = SphereRadius * 1.2f;
        }
        /// <summary>
        /// Parameterless constructor, as XmlSerializer needs one to rebuild instances; it leaves
        /// sphere null and sets the band to 0.8–1.2, the values a radius of 1 would give.
        /// </summary>
        public CrateType()
        {
            type = CType.health;
            modelFileName = "";
            modelScale = 1.0f;
            weight = 1.0f;
            resistance = 1.0f;
            waterY = 3.0f;
            wakeSize = 1.0f;
            model = null;
            sphere = null;
            minFromCG = 0.8f;
            maxFromCG = 1.2f;
        }
    }

}
