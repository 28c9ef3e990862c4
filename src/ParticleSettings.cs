using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    /// <summary>
    /// Preset for one ParticleSystem, built by ObjectStore.CreateParticleSettings. Velocities are
    /// in units per second, sizes in world units, durations in seconds. End sizes are multiples of
    /// the start size.
    /// </summary>
    public class ParticleSettings
    {
        public string textureNameDay;
        public string textureNameNight;

        public float minRotateSpeed, maxRotateSpeed;
        public float minStartSize, maxStartSize;
        public float minHorizontalVelocity, maxHorizontalVelocity;
        public float minVerticalVelocity, maxVerticalVelocity;
        public float minEndSize, maxEndSize;

        /// <summary>
        /// Speed at the end of a particle's life as a fraction of its start speed.
        /// </summary>
        public float endVelocity;
        /// <summary>
        /// How much of the velocity passed to AddParticle the particle keeps.
        /// </summary>
        public float emitterVelocitySensitivity;

        /// <summary>
        /// Longest life of a particle; durationRandomness lets some die up to that fraction sooner.
        /// </summary>
        public float duration;
        public float durationRandomness;

        public int maxParticles;

        /// <summary>
        /// Water spray: particles that fall back below the water surface are not drawn.
        /// </summary>
        public bool clipBelowWater;

        public Blend sourceBlend;
        public Blend destinationBlend;

        public Color minColor;
        public Color maxColor;

        public Vector3 gravity;

        public ParticleSettings(string TextureNameDay, string TextureNameNight,
            float MinRotateSpeed, float MaxRotateSpeed, float MinStartSize, float MaxStartSize,
            float MinHorizontalVelocity, float MaxHorizontalVelocity, float MinVerticalVelocity, float MaxVerticalVelocity,
            float MinEndSize, float MaxEndSize, float EndVelocity, float EmitterVelocitySensitivity,
            float Duration, float DurationRandomness, int MaxParticles, bool ClipBelowWater,
            Blend SourceBlend, Blend DestinationBlend, Color MinColor, Color MaxColor, Vector3 Gravity)
        {
            textureNameDay = TextureNameDay;
            textureNameNight = TextureNameNight;
            minRotateSpeed = MinRotateSpeed;
            maxRotateSpeed = MaxRotateSpeed;
            minStartSize = MinStartSize;
            maxStartSize = MaxStartSize;
            minHorizontalVelocity = MinHorizontalVelocity;
            maxHorizontalVelocity = MaxHorizontalVelocity;
            minVerticalVelocity = MinVerticalVelocity;
            maxVerticalVelocity = MaxVerticalVelocity;
            minEndSize = MinEndSize;
            maxEndSize = MaxEndSize;
            endVelocity = EndVelocity;
            emitterVelocitySensitivity = EmitterVelocitySensitivity;
            duration = Duration;
            durationRandomness = DurationRandomness;
            maxParticles = MaxParticles;
            clipBelowWater = ClipBelowWater;
            sourceBlend = SourceBlend;
            destinationBlend = DestinationBlend;
            minColor = MinColor;
            maxColor = MaxColor;
            gravity = Gravity;
        }
    }
}
