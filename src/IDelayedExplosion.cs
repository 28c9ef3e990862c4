using Microsoft.Xna.Framework;

namespace adrift
{
    public interface IDelayedExplosion
    {
        /// <summary>
        /// OnWater takes an array, and TriggerTime is a float time rather than a GameTime.
        /// </summary>
        void AddDelayedExplosion(float Radius, Vector2 Position, float[] OnWater, float TriggerTime);
    }
}
