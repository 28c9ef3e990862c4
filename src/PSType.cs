/*
 * Twelve effect kinds, numbered from zero in declaration order, so their numeric values change if
 * members are reordered.
 */
namespace adrift
{
    public enum PSType
    {
        explosion,
        explosionSmoke,
        waterMist,
        waterSplash,
        waterExplosion,
        projectileTrail,
        smokePlume,
        fire,
        gunFlash,
        chip,
        waterChip,
        islandChip
    }
}
