/*
 * Vessel type keys passed to GetVesselType. The blank lines only group members, and numbering runs
 * on from zero without a break, so M1P_barka is 3, L1C_cargo is 9 and ID1_empty is 20.
 */
namespace adrift
{
    public enum VType
    {
        S1P_guppy,
        S2P_improvised,
        S3N_phalanx,

        M1P_barka,
        M2P_cabinFive,
        M3P_redSpeed,
        M3P_redSpeed_crazy_russian,
        M4N_drunner,
        M5N_tank,

        L1C_cargo,
        L2P_craneTrawler,
        L3P_fishingBoat,
        L4N_destroyer,
        L5C_tanker,
        L5C_tanker_koth,
        L5C_tanker_destroyable,
        L6P_pilot,
        L7N_FFG,
        L7N_FFG_capture,
        L8C_sturgeon,

        ID1_empty,
        ID2_pole,
        ID3_shortPier,
        ID4_hut
    }
}
