/*
 * Declares wall collision for a vessel and a push lookup around a point within a radius.
 */
using Microsoft.Xna.Framework;

namespace adrift
{
    public interface IWallInterface
    {
        void CheckVesselCollision(Vessel boat, GameTime gm);

        PositionHeight FindWallPush(Vessel boat, Vector2 point, float radius);
    }
}
