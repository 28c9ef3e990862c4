/*
 * Island type keys, numbered from zero in declaration order, so reordering them shifts the later
 * values.
 */
namespace adrift
{
    public enum IType
    {
        island_concrete_block,
        island01,
        island02,
        island03,
        island04_rock,
        island05_rock,
        island07,
        island08_rock,
        island08_rock_no_dock,
        island09_rock,
        island10,
        island11_rock
    }
}
