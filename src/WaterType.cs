/*
 * Water kinds numbered from zero in declaration order, with menu at zero.
 */
namespace adrift
{
    public enum WaterType
    {
        menu,
        n0,
        n1,
        s0,
        s1,
        s2,
        s3
    }
}
