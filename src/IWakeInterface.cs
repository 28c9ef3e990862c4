/*
 * Declares wake and splash spawners that each take an on-water array, a size and a GameTime. The
 * big wake spans two positions instead of one.
 */
using Microsoft.Xna.Framework;

namespace adrift
{
    public interface IWakeInterface
    {
        void AddWake(float[] onWater, float Size, Vector2 Position, float relSpeed, GameTime gm);
        void AddBigWake(float[] onWater, float Size, Vector2 Pos1, Vector2 Pos2, float relSpeed, GameTime gm);
        void AddExplosion(float[] onWater, float Size, Vector2 Position, GameTime gm);
        void AddImpact(float[] onWater, float Size, Vector2 Position, GameTime gm);
    }
}
