/*
 * Map keys passed to the object store's GetMap; values run from zero in declaration order.
 */
namespace adrift
{
    public enum Mtype
    {
        AdenIsland,
        AdenIslandMulitplayer,
        PortKnox,
        PortKnoxMulitplayer,
        GodePort,
        GodePortMulitplayer,
        JijiggaPort,
        JijiggaPortMultiplayer,
        Editor,
        Empty,
        WorldRevenge,
        DemoMap
    }
}
