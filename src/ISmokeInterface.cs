/*
 * Declares effect spawners and color settings: explosions and splashes take a size and a 2D
 * position, while fire, smoke, trails, gun flashes and chips take a 3D position. The water color
 * setter also takes a day-or-night flag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    public interface ISmokeInterface
    {
        void ChangeSmokeColor(Color minColor, Color maxColor);
        void ChangeWaterColor(Color minColor, Color maxColor, bool dayOrNight);
        void AddExplosion(float size, Vector2 position);
        void AddWaterExplosion(float size, Vector2 position);

        void AddWaterSplash(float size, Vector2 position);

        void AddFire(Vector3 position);
        void AddSmoke(Vector3 position);
        void AddSmokeTrail(Vector3 position);
        void AddGunFlash(Vector3 position);

        void AddChip(Vector3 position);
        void AddWaterChip(Vector3 position);
        void AddIslandChip(Vector3 position);
    }
}
