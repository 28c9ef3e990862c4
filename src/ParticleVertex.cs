/*
 * Describes one particle vertex to the graphics device: a position, a velocity, a packed random
 * color and a time, laid out in 32 bytes by the element table below.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace adrift
{
    internal struct ParticleVertex : IVertexType
    {
        public Vector3 Position;
        /// <summary>
        /// Shaders receive this under the Normal usage, at byte offset 12.
        /// </summary>
        public Vector3 Velocity;
        public Color Random;
        public float Time;

        /// <summary>
        /// Position and Velocity take three floats each, Color takes four bytes and Time takes one
        /// float, making 8 × 4 = 32 bytes; the offsets in VertexElements must stay in step with
        /// this.
        /// </summary>
        public const int SizeInBytes = 8 * 4;   // sizeof(ParticleVertex)
        
        /// <summary>
        /// array of vertices created
        /// </summary>
        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
            new VertexElement(12, VertexElementFormat.Vector3, VertexElementUsage.Normal, 0),
            new VertexElement(24, VertexElementFormat.Color, VertexElementUsage.Color, 0),
            new VertexElement(28, VertexElementFormat.Single, VertexElementUsage.TextureCoordinate, 0),
        };

        VertexDeclaration IVertexType.VertexDeclaration { get { return new VertexDeclaration(VertexElements); } }
    }
}
