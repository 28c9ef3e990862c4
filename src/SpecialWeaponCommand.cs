/*
 * Five commands, numbered from zero in declaration order, starting with sitStill.
 */
namespace adrift
{
    public enum SpecialWeaponCommand
    {
        sitStill,
        goStraight,
        seekEnemy,
        stickToEnemy,
        pulledByFriendly
    }
}
