/*
 * Declares drawing of a Sphere or a ShootingPosition in a given color.
 */
using Microsoft.Xna.Framework;

namespace adrift
{
    public interface ISphereDrawInterface
    {
        void Draw(Sphere bs, Color color);
        void DrawShoot(ShootingPosition shoot, Color color);
    }
}
