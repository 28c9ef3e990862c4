/*
 * Holds tunable settings for the water surface and for scene lighting and waves, and declares the
 * vertex layouts used by custom draw calls. WaterOptions is a plain bag of grid, wave-map and
 * asset defaults. EnvironmentOptions can be built from explicit values, copied from another
 * instance with Reconstruct, and then varied with Randomize. Each vertex struct pairs its fields
 * with a VertexElement table whose byte offsets follow the field order and add up to SizeInBytes.
 * Each also exposes that table through IVertexType so the graphics device can get the layout from
 * the type.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace adrift
{
    public class WaterOptions
    {
        public int Width = 50;
        public int Height = 75;
        public float CellSpacing = 3f;
        /// <summary>
        /// Stored separately rather than derived, so changing CellSpacing leaves this at 1.5 unless
        /// it is set as well.
        /// </summary>
        public float halfCellSpacing = 1.5f;
        public float WaveMapScale = 1.5f;
        public float WaveMinVelocity = .004f;
        public float WaveMaxVelocity = .009f;
        public string WaveMapAsset0 = @"water\textures\wave0";
        public string WaveMapAsset1 = @"water\textures\wave1";
        /// <summary>
        /// The default places the water 2.5 units up the Y axis.
        /// </summary>
        public Vector3 worldPosition = Vector3.UnitY * 2.5f;
        public string waterEffectAsset = @"shaders\water";
    }

    public class EnvironmentOptions
    {
        public Vector4 waterColor = new Vector4(.5f, .79f, .75f, 1.0f);
        public Vector3 sunColor = new Vector3(1, .5f, .25f);
        public Vector3 sunDirection = new Vector3(.75f, .95f, -.5f);
        /// <summary>
        /// Randomize can push components past 1, e.g. this Z of 1.0 can reach up to 1.1.
        /// </summary>
        public Vector4 skyColor = new Vector4(.7f, .9f, 1.0f, 1.0f);
        public float sunPower = 300f;

        public Vector3 waveFreqs = new Vector3(1f, 2f, .5f);
        public Vector3 waveHeights = new Vector3(.9f, .4f, .2f);
        public Vector3 waveLengths = new Vector3(10f, 5, 10f);
        public Vector2 waveDirs0 = new Vector2(-1, 0);
        public Vector2 waveDirs1 = new Vector2(-1, .5f);
        /// <summary>
        /// Only waveDirs0 starts at unit length ((-1, .5) has length about 1.118); Randomize
        /// normalises all three.
        /// </summary>
        public Vector2 waveDirs2 = new Vector2(-1, .7f);

        public bool dayOrNight = true;

        /// <summary>
        /// Assigns all twelve fields, replacing every initializer default above.
        /// </summary>
        public EnvironmentOptions(Vector3 SunColor, Vector4 WaterColor,
            float SunPower, Vector3 SunDirection, Vector4 SkyColor,
            Vector3 WaveFreqs, Vector3 WaveHeights, Vector3 WaveLengths,
            Vector2 WaveDirs0, Vector2 WaveDirs1, Vector2 WaveDirs2, bool DayOrNight)
        {
            sunColor = SunColor;
            waterColor = WaterColor;
            sunPower = SunPower;
            sunDirection = SunDirection;
            skyColor = SkyColor;
            waveFreqs = WaveFreqs;
            waveHeights = WaveHeights;
            waveLengths = WaveLengths;
            waveDirs0 = WaveDirs0;
            waveDirs1 = WaveDirs1;
            waveDirs2 = WaveDirs2;
            dayOrNight = DayOrNight;
        }

        /// <summary>
        /// Keeps the field initializer defaults.
        /// </summary>
        public EnvironmentOptions()
        {
        }

        /// <summary>
        /// Copies all twelve fields from eo; the vector fields are XNA structs, so later edits
        /// here, such as Randomize, leave eo unchanged.
        /// </summary>
        public void Reconstruct(EnvironmentOptions eo)
        {
            waterColor = eo.waterColor;
            sunColor = eo.sunColor;
            sunDirection = eo.sunDirection;
            skyColor = eo.skyColor;
            sunPower = eo.sunPower;
            waveFreqs = eo.waveFreqs;
            waveHeights = eo.waveHeights;
            waveLengths = eo.waveLengths;
            waveDirs0 = eo.waveDirs0;
            waveDirs1 = eo.waveDirs1;
            waveDirs2 = eo.waveDirs2;
            dayOrNight = eo.dayOrNight;
        }

        /// <summary>
        /// Scales each RGB or XYZ component by its own factor 1 + u·0.2 − 0.1, with u in [0, 1), so
        /// within [0.9, 1.1); e.g. u = 0.75 gives 1.05. The W of waterColor and skyColor, sunPower
        /// and dayOrNight are not touched. Because it scales the current values, repeated calls
        /// compound the changes.
        /// </summary>
        public void Randomize(Random r)
        {
            float var = .1f;
            waterColor.X *= (1 + (float)r.NextDouble() * (2 * var) - var);
            waterColor.Y *= (1 + (float)r.NextDouble() * (2 * var) - var);
            waterColor.Z *= (1 + (float)r.NextDouble() * (2 * var) - var);
            sunColor.X *= (1 + (float)r.NextDouble() * (2 * var) - var);
            sunColor.Y *= (1 + (float)r.NextDouble() * (2 * var) - var);
            sunColor.Z *= (1 + (float)r.NextDouble() * (2 * var) - var);
            sunDirection.X *= (1 + (float)r.NextDouble() * (2 * var) - var);
            sunDirection.Y *= (1 + (float)r.NextDouble() * (2 * var) - var);
            sunDirection.Z *= (1 + (float)r.NextDouble() * (2 * var) - var);
            skyColor.X *= (1 + (float)r.NextDouble() * (2 * var) - var);
            skyColor.Y *= (1 + (float)r.NextDouble() * (2 * var) - var);
            skyColor.Z *= (1 + (float)r.NextDouble() * (2 * var) - var);
            waveFreqs.X *= (1 + (float)r.NextDouble() * (2 * var) - var);
            waveFreqs.Y *= (1 + (float)r.NextDouble() * (2 * var) - var);
            waveFreqs.Z *= (1 + (float)r.NextDouble() * (2 * var) - var);
            waveHeights.X *= (1 + (float)r.NextDouble() * (2 * var) - var);
            waveHeights.Y *= (1 + (float)r.NextDouble() * (2 * var) - var);
            waveHeights.Z *= (1 + (float)r.NextDouble() * (2 * var) - var);
            waveLengths.X *= (1 + (float)r.NextDouble() * (2 * var) - var);
            waveLengths.Y *= (1 + (float)r.NextDouble() * (2 * var) - var);
            waveLengths.Z *= (1 + (float)r.NextDouble() * (2 * var) - var);
            // Directions get an additive nudge of up to ±0.1 per axis and are renormalised: (-1,
            // 0) + (0.1, -0.05) becomes about (-0.998, -0.055).
            float newX = (float)r.NextDouble() * (2 * var) - var;
            float newY = (float)r.NextDouble() * (2 * var) - var;
            waveDirs0 = Vector2.Normalize(waveDirs0 + new Vector2(newX, newY));
            newX = (float)r.NextDouble() * (2 * var) - var;
            newY = (float)r.NextDouble() * (2 * var) - var;
            waveDirs1 = Vector2.Normalize(waveDirs1 + new Vector2(newX, newY));
            newX = (float)r.NextDouble() * (2 * var) - var;
            newY = (float)r.NextDouble() * (2 * var) - var;
            waveDirs2 = Vector2.Normalize(waveDirs2 + new Vector2(newX, newY));
        }
    }

    /// <summary>
    /// Position (8 bytes) plus Data (16 bytes) gives the 24-byte SizeInBytes; Data is tagged with
    /// Normal usage, so the shader receives it under that semantic.
    /// </summary>
    struct WakeVertex : IVertexType
    {
        public Vector2 Position;
        public Vector4 Data;

        public const int SizeInBytes = 24;

        /// <summary>
        /// Offsets must track field order and sizes; adding or reordering a field means updating
        /// this table and SizeInBytes together, here and in each struct below.
        /// </summary>
        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, VertexElementFormat.Vector2, VertexElementUsage.Position, 0),
            new VertexElement(8, VertexElementFormat.Vector4, VertexElementUsage.Normal, 0)
        };

        /// <summary>
        /// A new VertexDeclaration is built on every access; each struct below repeats this
        /// pattern.
        /// </summary>
        VertexDeclaration IVertexType.VertexDeclaration { get { return new VertexDeclaration(VertexElements); } }
    }

    /// <summary>
    /// Start, End and Data all use Position usage, told apart by usage indices 0, 1 and 2; offsets
    /// 0, 12, 24, 36 and 44 plus the 16-byte colour total 60.
    /// </summary>
    struct BulletVertex : IVertexType
    {
        public Vector3 Start;
        public Vector3 End;
        public Vector3 Data;
        public Vector2 TexCoord;
        public Vector4 Color;

        public const int SizeInBytes = 60;

        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
            new VertexElement(12, VertexElementFormat.Vector3, VertexElementUsage.Position, 1),
            new VertexElement(24, VertexElementFormat.Vector3, VertexElementUsage.Position, 2),
            new VertexElement(36, VertexElementFormat.Vector2, VertexElementUsage.TextureCoordinate, 0),
            new VertexElement(44, VertexElementFormat.Vector4, VertexElementUsage.Color, 0)
        };

        VertexDeclaration IVertexType.VertexDeclaration { get { return new VertexDeclaration(VertexElements); } }
    }

    /// <summary>
    /// Direction is a Vector4 sent with Normal usage; offsets 0, 12, 28 and 36 plus 16 bytes of
    /// colour make 52.
    /// </summary>
    struct ArrowVertex : IVertexType
    {
        public Vector3 Position;
        public Vector4 Direction;
        public Vector2 TexCoord;
        public Vector4 Color;

        public const int SizeInBytes = 52;

        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
            new VertexElement(12, VertexElementFormat.Vector4, VertexElementUsage.Normal, 0),
            new VertexElement(28, VertexElementFormat.Vector2, VertexElementUsage.TextureCoordinate, 0),
            new VertexElement(36, VertexElementFormat.Vector4, VertexElementUsage.Color, 0)
        };

        VertexDeclaration IVertexType.VertexDeclaration { get { return new VertexDeclaration(VertexElements); } }
    }

    /// <summary>
    /// 12 + 8 + 16 = 36 bytes.
    /// </summary>
    struct DockVertex : IVertexType
    {
        public Vector3 Position;
        public Vector2 TexCoord;
        public Vector4 Color;

        public const int SizeInBytes = 36;

        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
            new VertexElement(12, VertexElementFormat.Vector2, VertexElementUsage.TextureCoordinate, 0),
            new VertexElement(20, VertexElementFormat.Vector4, VertexElementUsage.Color, 0)
        };

        VertexDeclaration IVertexType.VertexDeclaration { get { return new VertexDeclaration(VertexElements); } }
    }

    /// <summary>
    /// Percentage uses Color usage index 1 with a Vector2 format, so the shader reads it as a
    /// second colour input; 8 + 8 + 16 + 8 = 40 bytes.
    /// </summary>
    struct WinBarVertex : IVertexType
    {
        public Vector2 Position;
        public Vector2 TexCoord;
        public Vector4 Color;
        public Vector2 Percentage;

        public const int SizeInBytes = 40;

        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, VertexElementFormat.Vector2, VertexElementUsage.Position, 0),
            new VertexElement(8, VertexElementFormat.Vector2, VertexElementUsage.TextureCoordinate, 0),
            new VertexElement(16, VertexElementFormat.Vector4, VertexElementUsage.Color, 0),
            new VertexElement(32, VertexElementFormat.Vector2, VertexElementUsage.Color, 1)
        };

        VertexDeclaration IVertexType.VertexDeclaration { get { return new VertexDeclaration(VertexElements); } }
    }

    /// <summary>
    /// Data is a second Position element at index 1; 12 + 12 + 16 = 40 bytes.
    /// </summary>
    struct ProgressVertex : IVertexType
    {
        public Vector3 Position;
        public Vector3 Data;
        public Vector4 Color;

        public const int SizeInBytes = 40;

        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
            new VertexElement(12, VertexElementFormat.Vector3, VertexElementUsage.Position, 1),
            new VertexElement(24, VertexElementFormat.Vector4, VertexElementUsage.Color, 0)
        };

        VertexDeclaration IVertexType.VertexDeclaration { get { return new VertexDeclaration(VertexElements); } }
    }

    /// <summary>
    /// Position is a full Vector4, so 16 + 16 = 32 bytes.
    /// </summary>
    struct MapDotVertex : IVertexType
    {
        public Vector4 Position;
        public Vector4 Color;

        public const int SizeInBytes = 32;

        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, VertexElementFormat.Vector4, VertexElementUsage.Position, 0),
            new VertexElement(16, VertexElementFormat.Vector4, VertexElementUsage.Color, 0)
        };

        VertexDeclaration IVertexType.VertexDeclaration { get { return new VertexDeclaration(VertexElements); } }
    }
}
