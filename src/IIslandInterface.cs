/*
 * Declares island collision queries: the vessel check returns nothing, while the crate,
 * special-weapon and bullet-position checks each return a bool.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace adrift
{
    public interface IIslandInterface
    {
        void CheckVesselCollision(Vessel boat, GameTime gm);
        List<Island> GetIslands();
        bool CheckCrateCollision(Crate crate);
        bool CheckSWCollision(SpecialWeapon sw, GameTime gm);
        bool CheckBulletCollision(Vector3 bulletPosition);
    }
}
