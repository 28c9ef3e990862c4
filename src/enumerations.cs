/*
 * Holds the enumerations and one struct shared across the game: menu actions and the crate,
 * command, d-pad, drop, drop zone, environment, gun and HUD zoom kinds.
 */
using Microsoft.Xna.Framework;


namespace adrift
{
    /// <summary>
    /// this tells game (GameRui.cs -> ExecuteAction(ActionType action)) what to do.
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// nothing is the first member, so it is also the default value of an unset ActionType
        /// field.
        /// </summary>
        nothing,
        exitGame,
        toSplashScreen1,
        toSplashScreen2,
        goToMainMenu,
        goToOptions,
        goToStoryMode,
        goToEndStoryMode,
        reloadStoryMode,
        goToPartyMode,
        /// <summary>
        /// EndStoryMode executes this when A or B is pressed.
        /// </summary>
        goToPreviousMenu,
        goToNextMenu,
        goBackToGame,
        goToPause,
        goToMissionEnd,
        goToUpgrade,
        startStoryMission,
        startMultiplayerMission,
        restartMission,
        reconnectScreen
    }
    public enum CType
    {
        money,
        money_small,
        health,
        special_weapon,
        bullet,
        nitro,
        shield,
        ram,
        flag
    }
    /// <summary>
    /// ObjectStore.AddHumanPlayers gives every human group sitStill.
    /// </summary>
    public enum CommandType
    {
        sitStill,
        followOpenPath,
        followCircularPath,
        wanderVector,
        wanderTarget,
        pickUpDropOff,
        takeOver
    }
    public enum DpadState
    {
        none,
        up,
        down,
        left,
        right,
        fading,
        off
    }
    public enum DropType
    {
        dropWhenShootingAhead,
        dropWhenShootingBack,
        dropWhenShooting
    }
    /// <summary>
    /// Like any struct, an unset DropZoneDefinition has zero position and values and dzType
    /// bigMoney, the first DropZoneType member.
    /// </summary>
    public struct DropZoneDefinition
    {
        public Vector2 dzPosition;
        public int dzSize;
        public int dzValue;
        public int dzSingleCrateValue;
        public DropZoneType dzType;
    }
    public enum DropZoneType
    {
        bigMoney,
        moneyAndHealth,
        orbs,
        specialWeapons,
        moneyAndHealthAndOrbs,
        moneyAndHealthAndOrbsAndSW,
        flag
    }
    public enum EnvType
    {
        original,
        rocky,
        lava
    }
    public enum GType
    {
        gunrock,
        gunrock_pier,
        rusty_triangle,
        m249,
        stick_turret,
        slim_military_turret,
        /// <summary>
        /// none is the last member and so has the highest value, 6.
        /// </summary>
        none
    }
    public enum HudZoomLevel
    {
        noHud,
        zoom1,
        zoom2
    }
}
