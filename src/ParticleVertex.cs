using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace adrift
{
    internal struct ParticleVertex
    {
        public Vector3 Position;
        public Vector3 Velocity;
        public Color Random;
        public float Time;

        /// <summary>
        /// 3 + 3 floats make 24 bytes, plus 4 bytes of packed Color and 4 of Time, for 32 bytes in
        /// all. Keep this in step with the element offsets below.
        /// </summary>
        public const int SizeInBytes = 8 * 4;   // sizeof(ParticleVertex)
        
        /// <summary>
        /// array of vertices created
        /// </summary>
        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 12, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Normal, 0),
            new VertexElement(0, 24, VertexElementFormat.Color, VertexElementMethod.Default, VertexElementUsage.Color, 0),
            new VertexElement(0, 28, VertexElementFormat.Single, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0),
        };
    }
}
