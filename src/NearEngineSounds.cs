/*
 * Bundles a vessel with a float on-water value and a listener index, all set together by the
 * constructor.
 */
namespace adrift
{
    public struct NearEngineSounds
    {
        public Vessel boat;
        public float onWaterValue;
        public int listenerIndex;

        public NearEngineSounds(Vessel Boat, float OnWaterValue, int ListenerIndex)
        {
            boat = Boat;
            onWaterValue = OnWaterValue;
            listenerIndex = ListenerIndex;
        }
    }
}
