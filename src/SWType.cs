/*
 * Eight weapon kinds, numbered from zero in declaration order, so sw_mine is 0.
 */
namespace adrift
{
    public enum SWType
    {
        sw_mine,
        sw_mine_guided,
        sw_rpg,
        sw_rpg_guided,
        sw_torpedo,
        sw_torpedo_guided,
        sw_tube,
        sw_kawasaki
    }
}
