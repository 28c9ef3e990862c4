/*
 * Declares special-weapon handling: adding one for a vessel and user, reload time and drop type
 * lookups by int index, collision checks against a vessel and crates, and access to the weapons as
 * a LinkedList.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace adrift
{
    public interface ISpecialWeaponInterface
    {
        void SetMissionEnd();

        bool AddSpecialWeapon(Vessel boat, int UserIndex, int shootIndex, GameTime gt);
        void DisconnectPulledBy(int VesselID);
        float GetReloadTime(int sw);
        DropType GetDropType(int sw);
        void CheckSpecialWeaponCollision(Vessel boat, ICrateInterface crates, GameTime gt);

        LinkedList<SpecialWeapon> GetSpecialWeapons();
    }
}
