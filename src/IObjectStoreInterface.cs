/*
 * Declares a store that hands out and takes back Sphere and ShootingPosition objects, counts the
 * inactive ones, and looks up vessel, crate, gun, island and map types by enum key.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace adrift
{
    public interface IObjectStoreInterface
    {

        int InactiveSphereCount();
        int InactiveShootsCount();
        Sphere GetSphere();
        ShootingPosition GetShoots();
        VesselType GetVesselType(VType type);
        CrateType GetCrateType(CType type);
        GunType GetGunType(GType type);
        List<SpecialWeaponType> GetAllSpecialWeaponTypes();
        void ReturnSphere(Sphere sp);
        void ReturnShoots(ShootingPosition sp);
        IslandType GetIslandType(IType type);

        Map GetMap(Mtype type);
        /// <summary>
        /// Missions are looked up by a plain int, while the other lookups use enum keys.
        /// </summary>
        Mission GetMission(int type);

        void SetMultiplayerMission(Mission m);
        void SerializeVesselType(VesselType boat);
        void SerializeIslandType(IslandType island);
    }
}
