namespace adrift
{
    /// <summary>
    /// Pairs a vessel with values used for its nearby engine sound.
    /// </summary>
    public struct NearEngineSounds
    {
        public Vessel boat;
        public float owv;
        public int wonv;

        public NearEngineSounds(Vessel Boat, float OnWaterValue, int Wonv)
        {
            boat = Boat;
            owv = OnWaterValue;
            wonv = Wonv;
        }
    }
}
