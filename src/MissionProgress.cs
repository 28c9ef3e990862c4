namespace adrift
{
    /// <summary>
    /// The player's story progress, which MenuManager saves and loads with XmlSerializer (public
    /// fields, parameterless constructor). New progress starts on mission 0 with none beaten, no
    /// money and every upgrade at 1.
    /// </summary>
    public class MissionProgress
    {
        /// <summary>
        /// Selected story mission, 0 to 15; the multiplayer progress uses -100.
        /// </summary>
        public int currentMission;

        /// <summary>
        /// Last story mission beaten, -1 before the first.
        /// </summary>
        public int lastBeatMission = -1;

        /// <summary>
        /// Money left to spend on upgrades.
        /// </summary>
        public int currentMoney;

        /// <summary>
        /// All the money earned, shown at the end of the story.
        /// </summary>
        public int totalMoney;

        /// <summary>
        /// Upgrades bought for the player's vessel. A field, not a property, so that SetX and the
        /// upgrade menu's writes change the stored struct itself.
        /// </summary>
        public UpgradeMultipliers multipliers;

        public MissionProgress()
        {
            multipliers.One();
        }
    }
}
