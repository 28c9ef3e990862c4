using System.Linq;
using Microsoft.Xna.Framework;

namespace adrift
{
    static public class Config
    {
        public const int ScreenResX = 1280;
        public const int ScreenResY = 720;

        public const int TargetResX = 1280; //logical resolution in pixels
        /// <summary>
        /// Keep this equal to (TargetResX / 1280) * 720 so the 16:9 ratio holds.
        /// </summary>
        public const int TargetResY = 720; //logical resolution in pixels. =(TargetResX / 1280) * 720

        //map
        public const float MapRadiusInPixels = 71; //map is drawn in 720p but real map resolution is 1280 x 720
        public const float MapZoom2 = 0.4f; //zoom factor of the map

        //AI Config
        //Waypoint AI

        public const float MinWanderRadius = 20; //3X ships distance
        public const float NextWanderDeltaSec = 3000;

        //Player Boat AI
        public const float WanderSpeed = 0.5f;
        public const float SpinReduction = 30; //in MS
        public const float MaxSpin = 10; //deg
        public const float FollowPathDistanceDivider = 5;

        public const float FindMothershipDistanceSqrd = 120 * 120;
        public const float PanicDistanceSqrd = 30 * 30;
        public const float PanicDistance = 30;
        public const float PulleySpeedReduction = 0.9f;

        public const float ObstacleAvoidanceRadiusCorrection = 1.45f;
        public const float IslandAvoidanceCorrection = 2f;

        public const float BiggestIslandSphere = 45;

        public const float SphereRadiusToExplosionSize = 0.7f;
        public const float SphereRadiusToWakeImpactSize = 0.2f;

        public const float BoatSmoke = 0.5f;

        public const float BoatDamageInterject = 0.2f;

        public const float CameraMoveSpeed = 1;

        public const float BoatRepairHealth = 0.3f;

        public const float DayAmbientLight = 1f;

        public const float SphereHeight = 8;

        public const bool RenderSpheres = true;

        public const float TriggerTolerance = 0.5f;
        /// <summary>
        /// This is the distance from the mothership at which a mine starts when the crew
        /// disembarks.
        /// </summary>
        public const float MineOffset = 9; //distance to mine start from mothership when disembaked

        public const float BoardTime = 5000; //ms

        /// <summary>
        /// This is compared against each of the four onWater samples in SpecialWeaponControl.
        /// </summary>
        public const float OnWater = 1.2f; //objects greater than this height are considered off water

        /// <summary>
        /// This is compared against the lowest onWater sample. Below this value an engine sound may
        /// play.
        /// </summary>
        public const float EngineOnWater = 0.6f; //heights less hear the water than this play engine sound

        public const float IslandOnWater = 1.9f; //height of umishima tower in OM is greater than this height 

        public const float BuoyOnWater = 1.02f; //max thetown buoy floats above water

        //Drop Zone config
        public const int DropZoneMoneyEmptyTime = 2000; //time to drop all zone money from empty
        public const int DropZoneMoneyFullTime = 4000; //time to drop all zone money from full

        public const int DropZoneRandomCrateInterval = 130000; //markers usually drop other crates, but occasionally we
        //have a random drop within the zone, this is the time to this happening using the spawner function

        public const int DropZoneSize = 10; //size of the drop zone marker

        //Buoy Rotation
        public const float BuoyRotationMultiplier = 2.5f;
        public const float MaxBuoyRotation = 0.4f;

        //crates may make a wake as they bob about
        public const float CrateWakeTime = 1000;

        //Crate orb and health config
        public const float DropOrbChance = 0.5f;
        public const float DropCrateChance = 0.2f;
        public const float DropCrateSize = 80; //basic drops fall within this square radius
        public const float DropCrateDistance = 8; //crate drop distance from object
        public const int DropCrateMaxLoopCount = 8; //i.e only try 8 times to drop in each direction
        /// <summary>
        /// Positive values delay health; negative values restore health faster.
        /// </summary>
        public const int ChangeSideHealthBump = 5000; //ms of no health after change of side, +ve allows angry users to beat the last side
        //-ve replenishes health faster so helps with the use the switch offence.

        public const float LooseCrateChance = (1.0f / 100f); //basic drops will not always be close to defended structures

        /// <summary>
        /// This is 10000 ms and not a full minute. Change it with care, because timers depend on
        /// its value.
        /// </summary>
        public const float OneMinute = 10000;
        public const float TwoMinute = 60000;

        public const int EventsPerMission = 15;
        public const int EventOneMinuteCountdown = 8;
        public const int EventTwoMinuteCountdown = 9;
        public const int EventEOMVipDead = 10;
        public const int EventEOMTimerExpired = 11;
        public const int EventEOMReachedPathPoint = 12;
        public const int EventEOMUserDead = 13;
        public const int EventEOMArrivedAtLocation = 14;

        public const float MissionPostEndTimeInterval = 3000; //multiplayer

        /// <summary>
        /// This is the xBlendFactor used when a weapon or model is tinted with its team colour.
        /// </summary>
        public const float SideBlendFactor = 0.2f;

        //health colors
        public const int SideIdKingAden = 0;
        public const int SideIdJijigga = 1;
        public const int SideIdGode = 2;
        public const int SideIdQalaafe = 3;
        public const int SideIdItaCargo = 4;
        public const int SideIdNavy = 5;

        //local multiplayer
        public const int SpecialWeaponMaxSimple = 2;
        public const int SpecialWeaponMaxSuper = 1;
        public const int SpecialWeaponCost = 1000;
        public const int SpecialWeaponSuperStart = 7;
        public const float SpecialWeaponAttachedTime = 5000;

        //orb stats
        public const float OrbLength = 30000;
        public const float OrbSpeedInc = 1.5f;
        public const float OrbBulletInc =  3; //increase in number of bullets
        public const float OrbRamDamage = 20; //ram damage
        public const float OrbTypeDropChance = 3.2f;
        public const float OrbShieldRed = 0.2f;

        public static Vector2 MenuWaterPosition = new Vector2(100, 100);

        //docking config
        public const float DockDistanceShow = 1000; //radius
        public const float DockSizeMultiplier = 2.8f; //max zoom in on background when at dock

        public const int RenderTargetSize = 360; //size of a faction's render target image for emblem in texture3d render

        public const int MultiplayerMission = -100; //bots have lower intelligence in multiplayer

        //interjections
        public const float InterjectShortTimer = 1000 * 60; 
        public const float InterjectTypeTimer = 1000 * 60 * 2;
        public const float InterjectWaveTimer = 5 * 1000; //afte a successful interject botlead goes into guarded mode

        public const float MinimumCaptureTargetHealth = 10; //minumum target health allowed when capturing a target for the final blow

        //MP
        public const float UserInactiveAfterDeath = 5 * 1000; //5 seconds
        public const float KOTHResetTimer = 1000 * 10;

        //MiniMap
        public const int APTDollar = 1;
        public const int APTExclamation = 2;
        public const int APTAnchor = 3;
        public const int APTPlayer = 4;
        public const int APTFlag = 8; //for other user's arrow

        //Arrow
        public const float ArrowTimer = 6 * 1000;

        //Deathmatch
        public const int DeathmatchKills = 15;

        //Bullet
        public const float BulletDistance = 50;
        public const float BulletDistanceSq = 50 * 50;
        public const float BulletShowTime = 160; //ms

        //Loader messages
        public const int LMObjectStore = 0;
        public const int LMMenuManager = 1;
        public const int LMWaterControl = 2;
        public const int LMSoundControl = 3;
        
        //General Switches
        public const bool EditorMode = false;
        public const bool DebugMode = false;
        public const int DemoMission = 6380;
    }
}
