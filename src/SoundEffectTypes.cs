/*
 * Effect keys for PlayEffect; values follow declaration order, so none is 10, not 0.
 */
namespace adrift
{
    public enum SoundEffectTypes
    {
        explosion1,
        gun_s,
        gun_m,
        gun_l,
        gun_xl,
        engine_jetski,
        engine_s,
        engine_m,
        engine_l,
        engine_xl,
        none,
        torpedo,
        rpg
    }
}
