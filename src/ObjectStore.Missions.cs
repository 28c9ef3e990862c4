/*
 * Builds a Mission from an integer selector. CreateMission switches on the value and constructs a
 * Mission with a map type, win condition, sides and coloured factions, then appends
 * GroupDefinition entries in a fixed order. Each entry pairs a position and a fresh Command with
 * element counts, special weapons and often a wave and creationTime. The Command kinds are sitting
 * still, following an open or circular Path, wandering toward a point, taking over a target, or
 * picking up and dropping off. The locals command, gdef and path are scratch that every case
 * reuses. After most AddHumanPlayers calls the last four entries of mission.groups get extra
 * loadouts, so that index must be read straight after the call.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace adrift {
	public partial class ObjectStore : DrawableGameComponent, IObjectStoreInterface {
        /// <summary>
        /// Returns a newly built Mission for the given selector and caches nothing, so repeated
        /// calls with the same value produce separate Mission, Command, Path and GroupDefinition
        /// objects. The value is matched against case labels, which C# requires to be distinct
        /// compile-time constants. Config.DemoMission must therefore differ from every numeric
        /// label here, or the switch will not compile. The colour locals are recreated on every
        /// call and converted per faction, so changing one of them affects every case that
        /// registers it.
        /// </summary>
        public Mission CreateMission(int type){
            // Faction colours are kept as XNA Color values and passed to AddFaction through
            // ToVector4, which scales each 0–255 channel into 0–1, so Color.Blue arrives as (0, 0,
            // 1, 1). Blue is registered at faction index 0 in every case except the editor and
            // case 55515, which register other colours there.
            Color faction0Color = Color.Blue;
            // Explicit channels give opaque full-intensity green, (0, 255, 0, 255), which
            // ToVector4 turns into (0, 1, 0, 1). XNA's named Color.Green is only (0, 128, 0), so
            // this green is brighter than the one the editor case registers. Only the hard defense
            // case uses this local.
            Color faction1Color = new Color(0, 255, 0, 255);
            // Red goes to index 2 in the demo and the first escort case, and to index 1 in Aden
            // Island, case 5, the Refuse case and case 14.
            Color faction2Color = Color.Red;
            // Yellow becomes (1, 1, 0, 1) once converted. It goes to faction 1 in every case that
            // uses it except case 6, which puts it at index 2. In the demo, three of the four
            // island groups pass 1 as their third constructor argument, the same index yellow is
            // registered under.
            Color factionIslandColor = Color.Yellow;
            // DarkGray is registered in every case that adds the Navy side. It sits at index 1
            // when Navy is the second side, and also in case 15, where Navy is added first. It
            // sits at index 0 in case 55515, which also adds Navy first.
            Color factionNoFireColor = Color.DarkGray;
            Mission currentMission;
            // Scratch references shared by every case. Each group receives its own freshly
            // constructed Command and, where used, Path. Reassigning these locals afterwards only
            // repoints the local, so a group already passed to AddGroup keeps the objects it was
            // given. The locals have no initial value, so C#'s definite-assignment rules require
            // each case to assign them before reading. Cases that never build a Path, such as
            // Adello Island or the Refuse case, leave path unassigned.
            Command command;
            GroupDefinition gdef;
            Path path;
            // Index of the first player group in mission.groups, computed as groups.Count - 4
            // right after AddHumanPlayers. The loops that follow treat firstPlayerIndex through
            // firstPlayerIndex + 3 as the player groups. That holds only if the call appended
            // exactly four groups at the end of the list and no AddGroup ran in between.
            int firstPlayerIndex;
            // Dispatch on the selector. The labels are not contiguous: 0 to 15, 30, 163, 55515,
            // 234324 and Config.DemoMission. Because 0 shares its block with default, any unlisted
            // value, for example 16 or -1, builds the same Adello Island mission as 0. Each block
            // ends in break because C# forbids falling from one non-empty section into the next.
            switch (type)
            {
                // Demo map with three sides, three factions, a drop zone, and human players
                // carrying guided weapons. It adds four faction-2 units, including the only
                // pickUpDropOff group in the method, four island groups, an initial takeover
                // squad, and one path-following group with no wave. Eight wanderVector waves
                // numbered 0 to 7 follow, with creationTime growing by 60000 per wave.
                case Config.DemoMission:    // Default Map
                    {
                        // Mtype.DemoMap appears only here. Its win condition is moreHealth even
                        // though a drop zone is added. The other cases with drop zones are Adello
                        // Island, Revenge and Revenge Wette, which use moreMoney, and Port Knox
                        // case 10, which also uses moreHealth.
                        currentMission = new Mission(Mtype.DemoMap, true);
                        currentMission.winCondition = WinCondition.moreHealth;
                        // Drop zone centred at (500, 500) with arguments 3, 100000 and 5000. Every
                        // drop zone in this method passes 3 as its second argument. The last two
                        // numbers vary per case: 60000/6000 in Adello Island, 50000/20000 in
                        // Revenge, 100000/10000 in case 10 and 30000/8000 in Revenge Wette.
                        currentMission.AddDropZone(new Vector2(500f, 500f), 3, 100000, 5000);
                        // displayHelp is assigned only here (0), in Adello Island (0), Aden Island
                        // (1) and the first escort case (2). Every other case leaves it at
                        // whatever value a new Mission holds.
                        currentMission.displayHelp = 0;
                        // Sides are registered in order. This is the only case that adds both Gode
                        // and Jijigga alongside King Aden. The two other three-side cases, 2 and
                        // 6, pair King Aden and Navy with Jijigga or Gode respectively.
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddSide(Config.SideIdGode);
                        currentMission.AddSide(Config.SideIdJijigga);
                        // Faction indices 0, 1 and 2 each receive one colour here. Only faction 2
                        // passes the optional third argument, 0.8f. Elsewhere only Adello Island
                        // passes one, 0.5f for its faction 1; every other AddFaction call in the
                        // method uses two arguments.
                        currentMission.AddFaction(0, faction0Color.ToVector4());
                        currentMission.AddFaction(1, factionIslandColor.ToVector4());
                        currentMission.AddFaction(2, faction2Color.ToVector4(), 0.8f);
                        command = new Command(CommandType.sitStill);
                        // GroupDefinition takes a position, a float, two integers and the command.
                        // In this method the float is 0 for island groups and the two stationary
                        // targets of case 13, and otherwise 1, 10, 20, 50 or 200. The first
                        // integer is 0, 1 or 2. The second integer is 0 except for a few groups in
                        // cases 1, 3 and 5 that pass 1.
                        gdef = new GroupDefinition(new Vector2(250f, 550f), 10f, 0, 0, command);
                        // AddGroupElements takes a count, an integer and a vehicle type. The
                        // middle integer is usually 0. It is 2 in several initial squads and the
                        // pickUpDropOff group, 5 for the demo's path-following barkas, 6 in three
                        // guppy squads, 3 in case 15's wanderers and 1 in Revenge Wette.
                        gdef.AddGroupElements(1, 0, VType.L6P_pilot);
                        currentMission.AddGroup(gdef);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 25);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 25);
                        // Adds the human player groups with M2P_cabinFive boats at (250, 550), the
                        // same point as the sitStill group above. The second argument is false in
                        // every call in the method. The fourth argument is 1, 2 or 3 across cases.
                        // The fifth is 0 everywhere except here, where it is 5, and case 4, where
                        // it is 2.
                        AddHumanPlayers(currentMission, false, VType.M2P_cabinFive, 2, 5, new Vector2(250f, 550f), 50f, 0, 0);
                        // One group exists before the call, so if AddHumanPlayers appends four,
                        // Count is 5 and firstPlayerIndex is 1, covering groups[1] to groups[4].
                        // If fewer were appended, the four-slot window would reach back to the
                        // sitStill group at index 0, or below it.
                        firstPlayerIndex = currentMission.groups.Count - 4;
                        // Each of the four player groups gets 2 guided RPGs and 2 guided torpedoes
                        // per boat. The loadout is set here rather than passed to AddHumanPlayers,
                        // so each case chooses its own. Adello Island, which has no such loop,
                        // keeps whatever the call assigns.
                        for (int i = 0; i < 4; i++)
                        {
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 2);
                        }
                        command = new Command(CommandType.sitStill);
                        // Three faction-2 units with sitStill commands and float 10 sit between x
                        // 700 and 730: a cargo ship with tube set to 25, a tanker with 25 guided
                        // mines and a destroyer with 5 kawasaki. The cargo ship and tanker start
                        // the list.
                        gdef = new GroupDefinition(new Vector2(700f, 600f), 10f, 2, 0,command);
                        gdef.AddGroupElements(1, 0, VType.L1C_cargo);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_tube, 25);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(730f, 400f), 10f, 2, 0,command);
                        gdef.AddGroupElements(1, 0, VType.L5C_tanker);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 25);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(730f, 500f), 10f, 2, 0,command);
                        gdef.AddGroupElements(1, 0, VType.L4N_destroyer);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_kawasaki, 5);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.pickUpDropOff);
                        // The only pickUpDropOff command in the method. This faction-2 group uses
                        // float 50 and one M2P_cabinFive with middle argument 2, and is added
                        // without special weapons.
                        gdef = new GroupDefinition(new Vector2(680f, 550f), 50f, 2, 0,command);
                        gdef.AddGroupElements(1, 2, VType.M2P_cabinFive);
                        currentMission.AddGroup(gdef);
                        // Islands
                        command = new Command(CommandType.sitStill);
                        // Island groups sit at (0, 0) with float 0 and name their islands through
                        // gdef.islands. Across the demo's four island groups the indices are 3, 5,
                        // 8 / 4 / 2 / 0, 1, 7, 6, so islands 0 to 8 each appear exactly once.
                        gdef = new GroupDefinition(new Vector2(0f, 0f), 0f, 1, 0, command);
                        // Seven elements in total for three island indices: three ID4_hut followed
                        // by four ID1_empty, added in that order.
                        gdef.AddGroupElements(3, 0, VType.ID4_hut);
                        gdef.AddGroupElements(4, 0, VType.ID1_empty);
                        // islandTurrets is set to true on every island group in the method, always
                        // together with an islands array.
                        gdef.islandTurrets = true;
                        // The array length must match the assignments that follow. Too small, and
                        // the extra index throws IndexOutOfRangeException; too large, and the
                        // spare slots keep C#'s default 0, which names island 0. Here three slots
                        // take 3, 5 and 8.
                        gdef.islands = new int[3];
                        gdef.islands[0] = 3;
                        gdef.islands[1] = 5;
                        gdef.islands[2] = 8;
                        // Each demo island group, huts and poles alike, gets 5 plain RPGs.
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 5);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(0f, 0f), 0f, 1, 0, command);
                        // One hut on island 4, with the same faction integer and loadout as the
                        // first island group.
                        gdef.AddGroupElements(1, 0, VType.ID4_hut);
                        gdef.islandTurrets = true;
                        gdef.islands = new int[1];
                        gdef.islands[0] = 4;
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 5);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(0f, 0f), 0f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.ID4_hut);
                        gdef.islandTurrets = true;
                        gdef.islands = new int[1];
                        gdef.islands[0] = 2;
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 5);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        // The fourth island group passes 0 as its first integer, unlike the three
                        // hut groups that pass 1. It spreads five ID2_pole and four ID1_empty over
                        // islands 0, 1, 7 and 6, in that listed order.
                        gdef = new GroupDefinition(new Vector2(0f, 0f), 0f, 0, 0, command);
                        gdef.AddGroupElements(5, 0, VType.ID2_pole);
                        gdef.AddGroupElements(4, 0, VType.ID1_empty);
                        gdef.islandTurrets = true;
                        gdef.islands = new int[4];
                        gdef.islands[0] = 0;
                        gdef.islands[1] = 1;
                        gdef.islands[2] = 7;
                        gdef.islands[3] = 6;
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 5);
                        currentMission.AddGroup(gdef);
                        // Initial units
                        command = new Command(CommandType.takeOver);
                        // takeOver commands fill the first two target slots. In this method
                        // target[1] is always 0, while target[0] is 0, 1 or 2. Here both are 0 for
                        // three guppies with middle argument 2, placed at (300, 550), 50 units
                        // along x from the player start.
                        command.target[0] = 0;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(300f, 550f), 50f, 0, 0, command);
                        gdef.AddGroupElements(3, 2, VType.S1P_guppy);
                        currentMission.AddGroup(gdef);
                        // Wave 0
                        command = new Command(CommandType.followCircularPath);
                        // A two-point Path used with followCircularPath, between (450, 600) and
                        // (550, 400). This group gets multipliers and a tube loadout but no wave
                        // number, so it has no creationTime derived from a wave, unlike the groups
                        // below.
                        path = new Path();
                        path.AddWayPoint(new Vector2(450f, 600f));
                        path.AddWayPoint(new Vector2(550f, 400f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(500f, 850f), 50f, 1, 0, command);
                        // SetMultipliers(1.2f, 1.4f, 1.6f) is the triple most multiplied groups in
                        // the method use. Other cases also use 1.5/1.5/1.6, 1.5/1.5/2, 1.2/1.6/2,
                        // 1.3/1.6/2 and 1.5/1.5/1.9.
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        // Three barkas with middle argument 5, each given 2 tube.
                        gdef.AddGroupElements(3, 5, VType.M1P_barka);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_tube, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        // Wave 0 wanders toward (500, 500) from (500, 850), the spawn point shared
                        // by every demo wave.
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(500f, 850f), 50f, 1, 0, command);
                        gdef.wave = 0;
                        // creationTime reads gdef.wave, so wave must be assigned on the line
                        // above. Swapping the two lines would compute from the wave value the new
                        // definition starts with. With wave 0 the product is 60000 × 0 = 0.
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(20, 0, VType.S1P_guppy);
                        // Twenty guppies start at initialHealthMultiplier 0.2; wave 7 repeats this
                        // composition at 0.255.
                        gdef.initialHealthMultiplier = 0.2f;
                        currentMission.AddGroup(gdef);
                        // Wave 1
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(500f, 850f), 50f, 1, 0, command);
                        // Wave 1 gets creationTime 60000 × 1 = 60000, with three S2P_improvised at
                        // initialHealthMultiplier 0.51.
                        gdef.wave = 1;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(3, 0, VType.S2P_improvised);
                        gdef.initialHealthMultiplier = 0.51f;
                        currentMission.AddGroup(gdef);
                        // Wave 2
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(500f, 850f), 50f, 1, 0, command);
                        gdef.wave = 2;
                        // Wave 2 gets 120000 and three S3N_phalanx, with no health multiplier or
                        // special weapons set.
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(3, 0, VType.S3N_phalanx);
                        currentMission.AddGroup(gdef);
                        // Wave 3
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(500f, 850f), 50f, 1, 0, command);
                        gdef.wave = 3;
                        // Wave 3 gets 180000: three barkas with 5 guided RPGs each.
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(3, 0, VType.M1P_barka);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 5);
                        currentMission.AddGroup(gdef);
                        // Wave 4
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(500f, 850f), 50f, 1, 0, command);
                        gdef.wave = 4;
                        // Wave 4 gets 240000: two M3P_redSpeed at initialHealthMultiplier 0.4,
                        // each with 5 guided torpedoes.
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(2, 0, VType.M3P_redSpeed);
                        gdef.initialHealthMultiplier = 0.4f;
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 5);
                        currentMission.AddGroup(gdef);
                        // Wave 5
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(500f, 850f), 50f, 1, 0, command);
                        gdef.wave = 5;
                        // Wave 5 gets 300000: two M4N_drunner with 5 tube each.
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(2, 0, VType.M4N_drunner);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_tube, 5);
                        currentMission.AddGroup(gdef);
                        // Wave 6
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(500f, 850f), 50f, 1, 0, command);
                        gdef.wave = 6;
                        // Wave 6 gets 360000: two M5N_tank with 5 guided mines each.
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(2, 0, VType.M5N_tank);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 5);
                        currentMission.AddGroup(gdef);
                        // Wave 7
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(500f, 850f), 50f, 1, 0, command);
                        gdef.wave = 7;
                        // Wave 7, the last in the demo, gets 60000 × 7 = 420000.
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(20, 0, VType.S1P_guppy);
                        gdef.initialHealthMultiplier = 0.255f;
                        currentMission.AddGroup(gdef);
                        break;
                    }
                // Adello Island, also reached by default. It uses moreMoney with a drop zone, two
                // sides, one pilot group, human barka players and a takeover squad, then eight
                // wanderVector waves from (700, 550). Wave sizes run 2, 2, 3, 3, 3, 3 improvised
                // and then 2, 2 barkas, and each wave's creationTime is 60000 times its number.
                case 0:    // Adello Island
                default:
                    {
                        // Mtype.Empty with true. The same map type is used by cases 2, 3, 6, 9,
                        // 12, 13 and 234324.
                        currentMission = new Mission(Mtype.Empty, true);
                        currentMission.winCondition = WinCondition.moreMoney;
                        currentMission.AddDropZone(new Vector2(500f, 500f), 3, 60000, 6000);
                        currentMission.displayHelp = 0;
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddSide(Config.SideIdGode);
                        currentMission.AddFaction(0, faction0Color.ToVector4());
                        currentMission.AddFaction(1, factionIslandColor.ToVector4(), 0.5f);
                        command = new Command(CommandType.sitStill);
                        // The pilot group sits at (300, 500), exactly where the next call places
                        // the human players, with float 10 against the players' 50.
                        gdef = new GroupDefinition(new Vector2(300f, 500f), 10f, 0, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L6P_pilot);
                        currentMission.AddGroup(gdef);
                        // No firstPlayerIndex loop follows this call, so the player groups here
                        // get no extra special weapons from this method. Revenge Wette and the
                        // editor never call AddHumanPlayers at all.
                        AddHumanPlayers(currentMission, false, VType.M1P_barka, 2, 0, new Vector2(300f, 500f), 50f, 0, 0);
                        command = new Command(CommandType.takeOver);
                        // Takeover target (0, 0), as in the demo's initial squad: three guppies
                        // with middle argument 2, 50 units along y from the player start.
                        command.target[0] = 0;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(300f, 550f), 50f, 0, 0, command);
                        gdef.AddGroupElements(3, 2, VType.S1P_guppy);
                        currentMission.AddGroup(gdef);
                        // Wave 0
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        // Every Adello wave spawns at (700, 550) with float 50 and faction integer
                        // 1, and wanders toward (500, 500). Only the element count and type change
                        // between waves.
                        gdef = new GroupDefinition(new Vector2(700f, 550f), 50f, 1, 0, command);
                        gdef.wave = 0;
                        // Wave 0 is created at 0. Each following block repeats this pattern with
                        // its own wave number, so wave n gets creationTime 60000 × n.
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(2, 0, VType.S2P_improvised);
                        currentMission.AddGroup(gdef);
                        // Wave 1
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(700f, 550f), 50f, 1, 0, command);
                        gdef.wave = 1;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(2, 0, VType.S2P_improvised);
                        currentMission.AddGroup(gdef);
                        // Wave 2
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(700f, 550f), 50f, 1, 0, command);
                        gdef.wave = 2;
                        // Wave 2 gets 120000, and the group grows from two to three
                        // S2P_improvised.
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(3, 0, VType.S2P_improvised);
                        currentMission.AddGroup(gdef);
                        // Wave 3
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(700f, 550f), 50f, 1, 0, command);
                        gdef.wave = 3;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(3, 0, VType.S2P_improvised);
                        currentMission.AddGroup(gdef);
                        // Wave 4
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(700f, 550f), 50f, 1, 0, command);
                        gdef.wave = 4;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(3, 0, VType.S2P_improvised);
                        currentMission.AddGroup(gdef);
                        // Wave 5
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(700f, 550f), 50f, 1, 0, command);
                        gdef.wave = 5;
                        // Wave 5 gets 300000; it is the last of the improvised waves.
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(3, 0, VType.S2P_improvised);
                        currentMission.AddGroup(gdef);
                        // Wave 6
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(700f, 550f), 50f, 1, 0, command);
                        gdef.wave = 6;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        // Wave 6 switches to two barkas at 360000.
                        gdef.AddGroupElements(2, 0, VType.M1P_barka);
                        currentMission.AddGroup(gdef);
                        // Wave 7
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(700f, 550f), 50f, 1, 0, command);
                        gdef.wave = 7;
                        // Wave 7, at 420000, repeats wave 6's two barkas.
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(2, 0, VType.M1P_barka);
                        currentMission.AddGroup(gdef);
                        break;
                    }
                // Aden Island: two faction-1 ships on open paths, barka players with mines and
                // RPGs, island turrets on islands 0 to 6, and three takeover groups. No group in
                // this case has a wave number or creationTime.
                case 1:    // Aden Island
                    {
                        // Mtype.AdenIsland is paired with false here and in case 4, while cases 7,
                        // 163, 15 and 55515 use the same map type with true.
                        currentMission = new Mission(Mtype.AdenIsland, false);
                        currentMission.winCondition = WinCondition.moreHealth;
                        currentMission.displayHelp = 1;
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddSide(Config.SideIdJijigga);
                        currentMission.AddFaction(0, faction0Color.ToVector4());
                        currentMission.AddFaction(1, faction2Color.ToVector4());
                        currentMission.AddFaction(1, factionIslandColor.ToVector4());
                        command = new Command(CommandType.sitStill);
                        // The faction-0 pilot at (505, 185) carries 50 mines, the largest per-boat
                        // count in this case.
                        gdef = new GroupDefinition(new Vector2(505f, 185f), 10f, 0, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L6P_pilot);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 50);
                        currentMission.AddGroup(gdef);
                        // A four-point open path from (850, 850) through (600, 500) and (250, 220)
                        // to (550, 200), followed by one crane trawler spawning at (950, 950) with
                        // float 1. Case 4's barka pair and the destroyers of cases 7 and 163 reuse
                        // these same four waypoints.
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(850f, 850f));
                        path.AddWayPoint(new Vector2(600f, 500f));
                        path.AddWayPoint(new Vector2(250f, 220f));
                        path.AddWayPoint(new Vector2(550f, 200f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(950f, 950f), 1f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L2P_craneTrawler);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followOpenPath);
                        // A ten-point open path that zigzags: from (100, 850) it runs out to x
                        // 850, back to x 150 and out again at y 800, 700, 600 and 500. It then
                        // heads to (250, 220) and (550, 200), the same end point as the trawler's
                        // path.
                        path = new Path();
                        path.AddWayPoint(new Vector2(100f, 850f));
                        path.AddWayPoint(new Vector2(850f, 800f));
                        path.AddWayPoint(new Vector2(850f, 700f));
                        path.AddWayPoint(new Vector2(150f, 700f));
                        path.AddWayPoint(new Vector2(150f, 600f));
                        path.AddWayPoint(new Vector2(850f, 600f));
                        path.AddWayPoint(new Vector2(850f, 500f));
                        path.AddWayPoint(new Vector2(150f, 500f));
                        path.AddWayPoint(new Vector2(250f, 220f));
                        path.AddWayPoint(new Vector2(550f, 200f));
                        command.pathToFollow = path;
                        // The fishing boat starts at (50, 950) and passes 1 as its second integer.
                        gdef = new GroupDefinition(new Vector2(50f, 950f), 1f, 1, 1, command);
                        gdef.AddGroupElements(1, 0, VType.L3P_fishingBoat);
                        currentMission.AddGroup(gdef);
                        // Barka players gather at (750, 200), with 3 as the fourth argument.
                        AddHumanPlayers(currentMission, false, VType.M1P_barka, 3, 0, new Vector2(750f, 200f), 50f, 0, 0);
                        // Three groups precede the call (pilot, trawler, fishing boat), so with
                        // four player groups appended Count is 7 and firstPlayerIndex is 3.
                        firstPlayerIndex = currentMission.groups.Count - 4;
                        for (int i = 0; i < 4; i++)
                        {
                            // Each player group gets 2 mines and 2 RPGs.
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        }
                        // Islands
                        command = new Command(CommandType.sitStill);
                        // Island 0 alone gets one ID3_shortPier and 30 RPGs, and the next group
                        // spreads fifteen ID2_pole over islands 1 to 6 with no special weapons.
                        // Both pass 0 as the first integer. Cases 4, 7 and 163 repeat this
                        // two-group layout with different pier loadouts.
                        gdef = new GroupDefinition(new Vector2(0f, 0f), 0f, 0, 0, command);
                        gdef.AddGroupElements(1, 0, VType.ID3_shortPier);
                        gdef.islandTurrets = true;
                        gdef.islands = new int[1];
                        gdef.islands[0] = 0;
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 30);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(0f, 0f), 0f, 0, 0, command);
                        gdef.AddGroupElements(15, 0, VType.ID2_pole);
                        gdef.islandTurrets = true;
                        // Six slots, for islands 1 through 6.
                        gdef.islands = new int[6];
                        gdef.islands[0] = 1;
                        gdef.islands[1] = 2;
                        gdef.islands[2] = 3;
                        gdef.islands[3] = 4;
                        gdef.islands[4] = 5;
                        gdef.islands[5] = 6;
                        currentMission.AddGroup(gdef);
                        // Initial units
                        command = new Command(CommandType.takeOver);
                        // Takeover targets here step through (0, 0), (1, 0) and (2, 0). The
                        // faction-0 squad of three guppies with middle argument 6 sits beside the
                        // players at (600, 200). The two faction-1 groups start at (950, 950) and
                        // (200, 850).
                        command.target[0] = 0;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(600f, 200f), 50f, 0, 0, command);
                        gdef.AddGroupElements(3, 6, VType.S1P_guppy);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 950f), 50f, 1, 0, command);
                        // SetMultipliers is applied only to the two faction-1 takeover groups in
                        // this case.
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(3, 0, VType.M1P_barka);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 2;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(200f, 850f), 50f, 1, 1, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(5, 0, VType.S2P_improvised);
                        currentMission.AddGroup(gdef);
                        break;
                    }
                // First escort case, won by owning a target. A lone L1C_cargo with three
                // alternative routes is flagged as the win-condition group. Faction 2 sends an
                // untimed guppy group plus six timed waves from (950, 900), and the human players
                // receive 2 RPGs each.
                case 2:   // Escort mission Single
                    {
                        currentMission = new Mission(Mtype.Empty, true);
                        // ownsTarget is used by this case and cases 6, 12 and 13, and in each of
                        // them exactly one group sets winConditionTarget.
                        currentMission.winCondition = WinCondition.ownsTarget;
                        currentMission.displayHelp = 2;
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddSide(Config.SideIdNavy);
                        currentMission.AddSide(Config.SideIdJijigga);
                        currentMission.AddFaction(0, faction0Color.ToVector4());
                        currentMission.AddFaction(1, factionNoFireColor.ToVector4());
                        currentMission.AddFaction(2, faction2Color.ToVector4());
                        command = new Command(CommandType.sitStill);
                        // A faction-0 pilot at (450, 500) with float 1, carrying 30 RPGs and 30
                        // mines.
                        gdef = new GroupDefinition(new Vector2(450f, 500f), 1f, 0, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L6P_pilot);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 30);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 30);
                        currentMission.AddGroup(gdef);
                        // The cargo's primary route: five waypoints from (200, 850) up to the x =
                        // 500 line, ending at (500, 60) and (500, 50), two points only 10 apart.
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(200f, 850f));
                        path.AddWayPoint(new Vector2(500f, 600f));
                        path.AddWayPoint(new Vector2(500f, 200f));
                        path.AddWayPoint(new Vector2(500f, 60f));
                        path.AddWayPoint(new Vector2(500f, 50f));
                        command.pathToFollow = path;
                        // reachPathPoint equals the waypoint count minus one, 4 for these five
                        // points. Every escort route in the method keeps that relation (5 of 6 in
                        // case 6, 6 of 7 in case 12), so adding or removing a waypoint means
                        // updating it.
                        command.reachPathPoint = 4;
                        // The cargo group spawns at (500, 900) with float 10 and faction integer
                        // 1. It is added to the mission only after both alternative commands and
                        // its flags are attached below.
                        gdef = new GroupDefinition(new Vector2(500f, 900f), 10f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L1C_cargo);
                        // A second route, attached with AddCHCommand under key 0. It shares the
                        // first waypoint (200, 850) but bends west to end at (100, 60) and (100,
                        // 50).
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(200f, 850f));
                        path.AddWayPoint(new Vector2(350f, 600f));
                        path.AddWayPoint(new Vector2(300f, 200f));
                        path.AddWayPoint(new Vector2(100f, 60f));
                        path.AddWayPoint(new Vector2(100f, 50f));
                        command.pathToFollow = path;
                        command.reachPathPoint = 4;
                        gdef.AddCHCommand(0, command);
                        // A third route under key 2 bends east to (900, 60) and (900, 50).
                        // AddCHCommand uses keys 0 and 2 here and in case 6, and keys 0 and 1 in
                        // case 12.
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(200f, 850f));
                        path.AddWayPoint(new Vector2(600f, 600f));
                        path.AddWayPoint(new Vector2(700f, 200f));
                        path.AddWayPoint(new Vector2(900f, 60f));
                        path.AddWayPoint(new Vector2(900f, 50f));
                        command.pathToFollow = path;
                        command.reachPathPoint = 4;
                        gdef.AddCHCommand(2, command);
                        gdef.winConditionTarget = true;
                        // wickedExclamation is set on this cargo, on the targets of cases 6, 12
                        // and 13, and on case 4's VIP group.
                        gdef.wickedExclamation = true;
                        currentMission.AddGroup(gdef);
                        // Cabin players at (200, 500), with fourth argument 2.
                        AddHumanPlayers(currentMission, false, VType.M2P_cabinFive, 2, 0, new Vector2(200f, 500f), 50f, 0, 0);
                        // Pilot and cargo precede the call, so four appended player groups give
                        // Count 6 and firstPlayerIndex 2.
                        firstPlayerIndex = currentMission.groups.Count - 4;
                        for (int i = 0; i < 4; i++)
                        {
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        }
                        // Initial units
                        command = new Command(CommandType.takeOver);
                        // Faction-0 takeover squad of two guppies with middle argument 2 at (100,
                        // 450), target (0, 0).
                        command.target[0] = 0;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(100f, 450f), 50f, 0, 0, command);
                        gdef.AddGroupElements(2, 2, VType.S1P_guppy);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        // Every faction-2 takeover group in this case aims at target (1, 0). This
                        // first one, three guppies at (950, 100), has no wave number; the six
                        // after it spawn at (950, 900).
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 100f), 50f, 2, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(3, 0, VType.S1P_guppy);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 900f), 50f, 2, 0, command);
                        // Waves here start at 1, so creationTime runs 60000, 120000, 180000,
                        // 240000, 300000 and 360000 for waves 1 to 6.
                        gdef.wave = 1;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(4, 0, VType.S2P_improvised);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 900f), 50f, 2, 0, command);
                        gdef.wave = 2;
                        gdef.creationTime = 60000 * gdef.wave;
                        // From wave 2 onward the multipliers change to 1.5, 1.5, 1.6.
                        gdef.SetMultipliers(1.5f, 1.5f, 1.6f);
                        gdef.AddGroupElements(2, 0, VType.M1P_barka);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 900f), 50f, 2, 0, command);
                        gdef.wave = 3;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.5f, 1.5f, 1.6f);
                        gdef.AddGroupElements(2, 0, VType.M1P_barka);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 900f), 50f, 2, 0, command);
                        gdef.wave = 4;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.5f, 1.5f, 1.6f);
                        gdef.AddGroupElements(2, 0, VType.M1P_barka);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 900f), 50f, 2, 0, command);
                        gdef.wave = 5;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.5f, 1.5f, 1.6f);
                        // Wave 5 swaps barkas for two M2P_cabinFive, and wave 6 closes with six
                        // guppies at 360000.
                        gdef.AddGroupElements(2, 0, VType.M2P_cabinFive);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 900f), 50f, 2, 0, command);
                        gdef.wave = 6;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.5f, 1.5f, 1.6f);
                        gdef.AddGroupElements(6, 0, VType.S1P_guppy);
                        currentMission.AddGroup(gdef);
                        break;
                    }
                // Hard defense: twelve faction-1 waves numbered 0 to 11 spaced by 80000. Four more
                // groups carry wave values 190 to 193, with creationTime set directly to 60000 or
                // 200000 instead of derived from the wave. Human players get 2 guided RPGs each.
                case 3: // Hard defense Single
                    {
                        currentMission = new Mission(Mtype.Empty, true);
                        currentMission.winCondition = WinCondition.moreHealth;
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddSide(Config.SideIdGode);
                        currentMission.AddFaction(0, faction0Color.ToVector4());
                        currentMission.AddFaction(0, faction1Color.ToVector4());
                        currentMission.AddFaction(1, factionIslandColor.ToVector4());
                        command = new Command(CommandType.sitStill);
                        // Faction-0 pilot at (500, 200) with 30 guided RPGs and 1 as the second
                        // integer. It carries wave 190 with creationTime 60000; the derived
                        // pattern is not used here, since 60000 × 190 would give 11400000.
                        gdef = new GroupDefinition(new Vector2(500f, 200f), 10f, 0, 1, command);
                        gdef.AddGroupElements(1, 0, VType.L6P_pilot);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 30);
                        gdef.wave = 190;
                        gdef.creationTime = 60000;
                        currentMission.AddGroup(gdef);
                        // Players at (100, 400), with fourth argument 3.
                        AddHumanPlayers(currentMission, false, VType.M2P_cabinFive, 3, 0, new Vector2(100f, 400f), 50f, 0, 0);
                        // Only the pilot group precedes the call, so firstPlayerIndex is 1 once
                        // four player groups are appended.
                        firstPlayerIndex = currentMission.groups.Count - 4;
                        for (int i = 0; i < 4; i++)
                        {
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 2);
                        }
                        command = new Command(CommandType.sitStill);
                        // Faction-1 pilot at (800, 100) with 20 mines and 30 RPGs, with no wave
                        // and no creationTime.
                        gdef = new GroupDefinition(new Vector2(800f, 100f), 10f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L6P_pilot);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 30);
                        currentMission.AddGroup(gdef);
                        // A single-waypoint open path that leads the trawler from (950, 850) to
                        // (600, 600). Its wave 191 and creationTime 200000 match the time of wave
                        // 193 below.
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(600f, 600f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(950f, 850f), 1f, 1, 0, command);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 40);
                        gdef.AddGroupElements(1, 0, VType.L2P_craneTrawler);
                        gdef.wave = 191;
                        gdef.creationTime = 200000;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 0;
                        command.target[1] = 0;
                        // Faction-0 takeover guppies, passing 1 as the second integer like the
                        // pilot, tagged wave 192 with creationTime 60000, the same value as wave
                        // 190.
                        gdef = new GroupDefinition(new Vector2(600f, 200f), 50f, 0, 1, command);
                        gdef.AddGroupElements(4, 0, VType.S1P_guppy);
                        gdef.wave = 192;
                        gdef.creationTime = 60000;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(600f, 600f);
                        // Six improvised from (950, 950) wandering to (600, 600), tagged wave 193
                        // at 200000.
                        gdef = new GroupDefinition(new Vector2(950f, 950f), 50f, 1, 0, command);
                        gdef.AddGroupElements(6, 0, VType.S2P_improvised);
                        gdef.wave = 193;
                        gdef.creationTime = 200000;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(500f, 950f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(10, 0, VType.M1P_barka);
                        // Ten barkas at initialHealthMultiplier 0.24. Across waves 0 to 11 the
                        // health values run 0.24, 0.24, 0.24, 0.3, 0.2, 0.2, 0.24, 0.24, 0.3, 0.3,
                        // 0.2, 0.3.
                        gdef.initialHealthMultiplier = 0.24f;
                        gdef.wave = 0;
                        // From here the waves use gdef.wave * 80000 with the operands reversed;
                        // the product is the same, 0 for wave 0 and 80000 for wave 1.
                        gdef.creationTime = gdef.wave * 80000;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(950f, 950f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(15, 0, VType.S2P_improvised);
                        gdef.initialHealthMultiplier = 0.24f;
                        gdef.wave = 1;
                        gdef.creationTime = gdef.wave * 80000;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        // Spawn points rotate among (500, 950), (950, 950) and (50, 750). From
                        // wave 2 onward all but waves 4 and 10 come from (50, 750).
                        gdef = new GroupDefinition(new Vector2(50f, 750f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(10, 0, VType.M1P_barka);
                        gdef.initialHealthMultiplier = 0.24f;
                        gdef.wave = 2;
                        gdef.creationTime = gdef.wave * 80000;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(50f, 750f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(5, 0, VType.M3P_redSpeed);
                        gdef.initialHealthMultiplier = 0.3f;
                        gdef.wave = 3;
                        // Wave 3 at 240000: five M3P_redSpeed at 0.3.
                        gdef.creationTime = gdef.wave * 80000;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(500f, 950f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(10, 0, VType.M1P_barka);
                        gdef.initialHealthMultiplier = 0.2f;
                        gdef.wave = 4;
                        // Wave 4 at 320000: ten barkas at 0.2, back at (500, 950).
                        gdef.creationTime = gdef.wave * 80000;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(50f, 750f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(5, 0, VType.M1P_barka);
                        gdef.initialHealthMultiplier = 0.2f;
                        gdef.wave = 5;
                        gdef.creationTime = gdef.wave * 80000;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(50f, 750f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(5, 0, VType.M2P_cabinFive);
                        gdef.initialHealthMultiplier = 0.24f;
                        gdef.wave = 6;
                        // Wave 6 at 480000: five cabins at 0.24.
                        gdef.creationTime = gdef.wave * 80000;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(50f, 750f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(5, 0, VType.M1P_barka);
                        gdef.initialHealthMultiplier = 0.24f;
                        gdef.wave = 7;
                        gdef.creationTime = gdef.wave * 80000;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(50f, 750f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(10, 0, VType.M2P_cabinFive);
                        gdef.initialHealthMultiplier = 0.3f;
                        gdef.wave = 8;
                        // Wave 8 at 640000: ten M2P_cabinFive at 0.3, the largest cabin group in
                        // this case.
                        gdef.creationTime = gdef.wave * 80000;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(50f, 750f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(5, 0, VType.M3P_redSpeed);
                        gdef.initialHealthMultiplier = 0.3f;
                        gdef.wave = 9;
                        gdef.creationTime = gdef.wave * 80000;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(500f, 950f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(10, 0, VType.M1P_barka);
                        gdef.initialHealthMultiplier = 0.2f;
                        gdef.wave = 10;
                        // Wave 10 at 800000, the last wave spawning from (500, 950).
                        gdef.creationTime = gdef.wave * 80000;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 500f);
                        gdef = new GroupDefinition(new Vector2(50f, 750f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(5, 0, VType.M2P_cabinFive);
                        gdef.initialHealthMultiplier = 0.3f;
                        gdef.wave = 11;
                        // The final wave, 11, gets 11 × 80000 = 880000. No winningWave is set in
                        // this case.
                        gdef.creationTime = gdef.wave * 80000;
                        currentMission.AddGroup(gdef);
                        break;
                    }
                // Unlabelled case on Mtype.AdenIsland. It has a single faction-0 VIP on a
                // wanderVector, human barka players with five special weapon types, Aden Island's
                // island layout and eight friendly guppies. Faction-1 groups come in waves 0 to 3,
                // plus one untimed guppy group on a long path.
                case 4:
                    {
                        currentMission = new Mission(Mtype.AdenIsland, false);
                        currentMission.winCondition = WinCondition.moreHealth;
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddSide(Config.SideIdGode);
                        currentMission.AddFaction(0, faction0Color.ToVector4());
                        currentMission.AddFaction(1, factionIslandColor.ToVector4());
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 200f);
                        gdef = new GroupDefinition(new Vector2(150f, 950f), 50f, 0, 0, command);
                        // The only group in the method with vip set. Its single element is the
                        // M3P_redSpeed_crazy_russian type; it starts at (150, 950), wanders toward
                        // (500, 200) and has initialHealthMultiplier 0.25.
                        gdef.AddGroupElements(1, 0, VType.M3P_redSpeed_crazy_russian);
                        gdef.vip = true;
                        gdef.initialHealthMultiplier = 0.25f;
                        gdef.wickedExclamation = true;
                        currentMission.AddGroup(gdef);
                        // Players at (550, 200), with fourth argument 3 and fifth argument 2.
                        AddHumanPlayers(currentMission, false, VType.M1P_barka, 3, 2, new Vector2(550f, 200f), 50f, 0, 0);
                        // The VIP is the only group before the call, so firstPlayerIndex is 1.
                        firstPlayerIndex = currentMission.groups.Count - 4;
                        for (int i = 0; i < 4; i++)
                        {
                            // Five special weapon types at 2 each: RPG, guided RPG, guided
                            // torpedo, guided mine and mine.
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        }
                        // Islands
                        command = new Command(CommandType.sitStill);
                        // Same island layout as Aden Island, except that the pier group here
                        // carries no special weapon.
                        gdef = new GroupDefinition(new Vector2(0f, 0f), 0f, 0, 0, command);
                        gdef.AddGroupElements(1, 0, VType.ID3_shortPier);
                        gdef.islandTurrets = true;
                        gdef.islands = new int[1];
                        gdef.islands[0] = 0;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(0f, 0f), 0f, 0, 0, command);
                        gdef.AddGroupElements(15, 0, VType.ID2_pole);
                        gdef.islandTurrets = true;
                        gdef.islands = new int[6];
                        gdef.islands[0] = 1;
                        gdef.islands[1] = 2;
                        gdef.islands[2] = 3;
                        gdef.islands[3] = 4;
                        gdef.islands[4] = 5;
                        gdef.islands[5] = 6;
                        currentMission.AddGroup(gdef);
                        // Initial units
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(530f, 200f);
                        // Eight faction-0 guppies at (400, 200) wander toward (530, 200). This
                        // first squad uses wanderVector where most other cases use takeOver.
                        gdef = new GroupDefinition(new Vector2(400f, 200f), 50f, 0, 0, command);
                        gdef.AddGroupElements(8, 0, VType.S1P_guppy);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 200f);
                        // Wave 0 is set but creationTime is not, so this group keeps whatever
                        // creationTime a new GroupDefinition holds. It uses float 20 and
                        // multipliers 1.5, 1.5, 2.
                        gdef = new GroupDefinition(new Vector2(950f, 950f), 20f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(2, 0, VType.M2P_cabinFive);
                        gdef.wave = 0;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 200f);
                        gdef = new GroupDefinition(new Vector2(950f, 950f), 20f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(2, 0, VType.M2P_cabinFive);
                        // Waves 1, 2 and 3 all take the same fixed creationTime 9999000, not a
                        // multiple of the wave number. Only the cabin count differs: two, three
                        // and three.
                        gdef.creationTime = 9999000f;
                        gdef.wave = 1;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 200f);
                        gdef = new GroupDefinition(new Vector2(950f, 950f), 20f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(3, 0, VType.M2P_cabinFive);
                        gdef.creationTime = 9999000f;
                        gdef.wave = 2;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 200f);
                        gdef = new GroupDefinition(new Vector2(950f, 950f), 20f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(3, 0, VType.M2P_cabinFive);
                        gdef.creationTime = 9999000f;
                        gdef.wave = 3;
                        currentMission.AddGroup(gdef);
                        // Two barkas, also wave 0 without creationTime, follow Aden Island's
                        // four-point trawler route from (950, 950).
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(850f, 850f));
                        path.AddWayPoint(new Vector2(600f, 500f));
                        path.AddWayPoint(new Vector2(250f, 220f));
                        path.AddWayPoint(new Vector2(550f, 200f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(950f, 950f), 20f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(2, 0, VType.M1P_barka);
                        gdef.wave = 0;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followOpenPath);
                        // This guppy route follows the zigzag of Aden Island's fishing boat, but
                        // begins at (850, 850) and ends at (530, 200), the point the friendly
                        // guppies above wander toward.
                        path = new Path();
                        path.AddWayPoint(new Vector2(850f, 850f));
                        path.AddWayPoint(new Vector2(850f, 800f));
                        path.AddWayPoint(new Vector2(850f, 700f));
                        path.AddWayPoint(new Vector2(150f, 700f));
                        path.AddWayPoint(new Vector2(150f, 600f));
                        path.AddWayPoint(new Vector2(850f, 600f));
                        path.AddWayPoint(new Vector2(850f, 500f));
                        path.AddWayPoint(new Vector2(150f, 500f));
                        path.AddWayPoint(new Vector2(250f, 220f));
                        path.AddWayPoint(new Vector2(530f, 200f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(50f, 950f), 20f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(4, 0, VType.S1P_guppy);
                        currentMission.AddGroup(gdef);
                        break;
                    }
                // Case 5 on Mtype.GodePort: a faction-0 fishing boat with torpedoes and tube on an
                // open path, a faction-1 crane trawler, red-speed players and a six-island pole
                // group. Several faction-1 groups gather near (200, 530), and two late waves both
                // get creationTime 600000.
                case 5:
                    {
                        currentMission = new Mission(Mtype.GodePort, false);
                        currentMission.winCondition = WinCondition.moreHealth;
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddSide(Config.SideIdGode);
                        currentMission.AddFaction(0, faction0Color.ToVector4());
                        currentMission.AddFaction(1, factionIslandColor.ToVector4());
                        currentMission.AddFaction(1, faction2Color.ToVector4());
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        // Four waypoints take the fishing boat from near its (950, 950) spawn to
                        // (200, 350). It carries 60 torpedoes and 20 tube.
                        path.AddWayPoint(new Vector2(850f, 850f));
                        path.AddWayPoint(new Vector2(500f, 600f));
                        path.AddWayPoint(new Vector2(220f, 100f));
                        path.AddWayPoint(new Vector2(200f, 350f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(950f, 950f), 1f, 0, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L3P_fishingBoat);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 60);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_tube, 20);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        // Faction-1 crane trawler sitting at (180, 500) with 30 mines and 30
                        // guided mines, tagged wave 0 with no creationTime.
                        gdef = new GroupDefinition(new Vector2(180f, 500f), 10f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L2P_craneTrawler);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 30);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 30);
                        gdef.wave = 0;
                        currentMission.AddGroup(gdef);
                        // Players start at (800, 800), 50 along each axis from the fishing boat's
                        // first waypoint (850, 850).
                        AddHumanPlayers(currentMission, false, VType.M3P_redSpeed, 3, 0, new Vector2(800f, 800f), 50f, 0, 0);
                        // Fishing boat and trawler precede the call, so firstPlayerIndex is 2.
                        firstPlayerIndex = currentMission.groups.Count - 4;
                        for (int i = 0; i < 4; i++)
                        {
                            // 2 torpedoes and 1 guided torpedo per player group.
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 1);
                        }
                        // Islands
                        command = new Command(CommandType.sitStill);
                        // All six island indices, 0 to 5, share one group of fourteen poles with
                        // faction integer 1, carrying 5 guided RPGs and 5 RPGs.
                        gdef = new GroupDefinition(new Vector2(0f, 0f), 0f, 1, 0, command);
                        gdef.AddGroupElements(14, 0, VType.ID2_pole);
                        gdef.islandTurrets = true;
                        gdef.islands = new int[6];
                        gdef.islands[0] = 0;
                        gdef.islands[1] = 1;
                        gdef.islands[2] = 2;
                        gdef.islands[3] = 3;
                        gdef.islands[4] = 4;
                        gdef.islands[5] = 5;
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 5);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 5);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        // Three faction-1 red speeds from (250, 800) wander toward (200, 530), the
                        // same point the barka group below wanders toward. Between them, takeover
                        // guppies at (180, 600) aim at target (1, 0).
                        command.wanderVector = new Vector2(200f, 530f);
                        gdef = new GroupDefinition(new Vector2(250f, 800f), 10f, 1, 0, command);
                        gdef.AddGroupElements(3, 0, VType.M3P_redSpeed);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(180f, 600f), 50f, 1, 0, command);
                        gdef.AddGroupElements(3, 0, VType.S1P_guppy);
                        gdef.wave = 0;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 0;
                        command.target[1] = 0;
                        // The faction-0 takeover squad spawns at (850, 850) with target (0, 0), on
                        // the players' side of the map.
                        gdef = new GroupDefinition(new Vector2(850f, 850f), 50f, 0, 0, command);
                        gdef.AddGroupElements(3, 0, VType.S1P_guppy);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(200f, 530f);
                        gdef = new GroupDefinition(new Vector2(180f, 600f), 10f, 1, 0, command);
                        gdef.AddGroupElements(4, 0, VType.M1P_barka);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 2);
                        gdef.SetMultipliers(1.2f, 1.6f, 2f);
                        gdef.wave = 0;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(200f, 530f);
                        // Waves 1 and 2 both spawn at (180, 100), pass 1 as the second integer and
                        // share creationTime 600000. They differ only in content: two cabins
                        // versus six barkas.
                        gdef = new GroupDefinition(new Vector2(180f, 100f), 10f, 1, 1, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(2, 0, VType.M2P_cabinFive);
                        gdef.creationTime = 600000;
                        gdef.wave = 1;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(200f, 530f);
                        gdef = new GroupDefinition(new Vector2(180f, 100f), 10f, 1, 1, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(6, 0, VType.M1P_barka);
                        gdef.creationTime = 600000;
                        gdef.wave = 2;
                        currentMission.AddGroup(gdef);
                        break;
                    }
                // Second escort case. An L5C_tanker with three six-point routes is the
                // win-condition group, and human cabin players start beside a faction-0 fishing
                // boat. Faction 2 sends timed takeover groups from (950, 500), while two groups
                // with faction integer 0 arrive at waves 3 and 8.
                case 6:
                    {
                        currentMission = new Mission(Mtype.Empty, true);
                        currentMission.winCondition = WinCondition.ownsTarget;
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddSide(Config.SideIdNavy);
                        currentMission.AddSide(Config.SideIdGode);
                        currentMission.AddFaction(0, faction0Color.ToVector4());
                        currentMission.AddFaction(1, factionNoFireColor.ToVector4());
                        currentMission.AddFaction(2, factionIslandColor.ToVector4());
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(450f, 500f), 1f, 0, 0, command);
                        // Faction-0 fishing boat at (450, 500) with 30 mines and 30 guided mines;
                        // the players are placed at the same point.
                        gdef.AddGroupElements(1, 0, VType.L3P_fishingBoat);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 30);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 30);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        // Primary route: (600, 300), (300, 300), (500, 700), (500, 250), then
                        // (500, 60) and (500, 50). The alternates under keys 0 and 2 start at
                        // (700, 300) and share the next two points, then end down the x = 300 and
                        // x = 700 lines instead.
                        path.AddWayPoint(new Vector2(600f, 300f));
                        path.AddWayPoint(new Vector2(300f, 300f));
                        path.AddWayPoint(new Vector2(500f, 700f));
                        path.AddWayPoint(new Vector2(500f, 250f));
                        path.AddWayPoint(new Vector2(500f, 60f));
                        path.AddWayPoint(new Vector2(500f, 50f));
                        command.pathToFollow = path;
                        // reachPathPoint is 5 for six waypoints, keeping the count-minus-one
                        // relation.
                        command.reachPathPoint = 5;
                        // The tanker spawns at (500, 700), the same point as its route's third
                        // waypoint.
                        gdef = new GroupDefinition(new Vector2(500f, 700f), 10f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L5C_tanker);
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(700f, 300f));
                        path.AddWayPoint(new Vector2(300f, 300f));
                        path.AddWayPoint(new Vector2(500f, 700f));
                        path.AddWayPoint(new Vector2(400f, 250f));
                        path.AddWayPoint(new Vector2(300f, 60f));
                        path.AddWayPoint(new Vector2(300f, 50f));
                        command.pathToFollow = path;
                        command.reachPathPoint = 5;
                        gdef.AddCHCommand(0, command);
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(700f, 300f));
                        path.AddWayPoint(new Vector2(300f, 300f));
                        path.AddWayPoint(new Vector2(500f, 700f));
                        path.AddWayPoint(new Vector2(600f, 250f));
                        path.AddWayPoint(new Vector2(700f, 60f));
                        path.AddWayPoint(new Vector2(700f, 50f));
                        command.pathToFollow = path;
                        command.reachPathPoint = 5;
                        gdef.AddCHCommand(2, command);
                        gdef.winConditionTarget = true;
                        gdef.wickedExclamation = true;
                        currentMission.AddGroup(gdef);
                        // Cabin players at (450, 500), with fourth argument 2.
                        AddHumanPlayers(currentMission, false, VType.M2P_cabinFive, 2, 0, new Vector2(450f, 500f), 50f, 0, 0);
                        // Fishing boat and tanker precede the call, giving firstPlayerIndex 2.
                        firstPlayerIndex = currentMission.groups.Count - 4;
                        for (int i = 0; i < 4; i++)
                        {
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        }
                        // Initial units
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 0;
                        command.target[1] = 0;
                        // Faction-0 squad of two guppies at (450, 450), 50 units from the player
                        // start.
                        gdef = new GroupDefinition(new Vector2(450f, 450f), 50f, 0, 0, command);
                        gdef.AddGroupElements(2, 2, VType.S1P_guppy);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        // Untimed faction-2 guppies from (950, 100), like case 2's first faction-2
                        // group.
                        gdef = new GroupDefinition(new Vector2(950f, 100f), 50f, 2, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(3, 0, VType.S1P_guppy);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 500f), 50f, 2, 0, command);
                        // Wave 0 takes a fixed 60000 rather than 60000 × 0, so it shares its
                        // creationTime with wave 1 (60000 × 1).
                        gdef.creationTime = 60000;
                        gdef.wave = 0;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(3, 0, VType.S2P_improvised);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 500f), 50f, 2, 0, command);
                        gdef.wave = 1;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.5f, 1.5f, 1.6f);
                        gdef.AddGroupElements(2, 0, VType.M1P_barka);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 500f), 50f, 2, 0, command);
                        gdef.wave = 2;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.5f, 1.5f, 1.6f);
                        gdef.AddGroupElements(2, 0, VType.M3P_redSpeed);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        // This wave-3 group passes 0 as the first integer, spawns at (50, 500)
                        // opposite the (950, 500) spawn, has no multipliers and still aims at
                        // target (1, 0). A second wave-3 group follows, so both get 180000.
                        gdef = new GroupDefinition(new Vector2(50f, 500f), 50f, 0, 0, command);
                        gdef.wave = 3;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.AddGroupElements(2, 0, VType.M2P_cabinFive);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 500f), 50f, 2, 0, command);
                        gdef.wave = 3;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.5f, 1.5f, 1.6f);
                        // Two AddGroupElements calls give one group mixed content: three guppies,
                        // then two barkas.
                        gdef.AddGroupElements(3, 0, VType.S1P_guppy);
                        gdef.AddGroupElements(2, 0, VType.M1P_barka);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 500f), 50f, 2, 0, command);
                        gdef.wave = 4;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.5f, 1.5f, 1.6f);
                        gdef.AddGroupElements(4, 0, VType.S2P_improvised);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 500f), 50f, 2, 0, command);
                        gdef.wave = 5;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.5f, 1.5f, 1.6f);
                        gdef.AddGroupElements(3, 0, VType.M2P_cabinFive);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 500f), 50f, 2, 0, command);
                        gdef.wave = 6;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.5f, 1.5f, 1.6f);
                        gdef.AddGroupElements(2, 0, VType.M3P_redSpeed);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 500f), 50f, 2, 0, command);
                        gdef.wave = 7;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.5f, 1.5f, 1.6f);
                        gdef.AddGroupElements(2, 0, VType.M1P_barka);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        // Wave 8 again has two groups, both at 480000; the first has faction
                        // integer 0, and the second mixes four improvised, one red speed and one
                        // cabin.
                        gdef = new GroupDefinition(new Vector2(950f, 500f), 50f, 0, 0, command);
                        gdef.wave = 8;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.5f, 1.5f, 1.6f);
                        gdef.AddGroupElements(4, 0, VType.M2P_cabinFive);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 500f), 50f, 2, 0, command);
                        gdef.wave = 8;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.5f, 1.5f, 1.6f);
                        gdef.AddGroupElements(4, 0, VType.S2P_improvised);
                        gdef.AddGroupElements(1, 0, VType.M3P_redSpeed);
                        gdef.AddGroupElements(1, 0, VType.M2P_cabinFive);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 500f), 50f, 2, 0, command);
                        gdef.wave = 9;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.5f, 1.5f, 1.6f);
                        gdef.AddGroupElements(3, 0, VType.M3P_redSpeed);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 500f), 50f, 2, 0, command);
                        // The last wave, 10, gets 600000; no winningWave is set in this case.
                        gdef.wave = 10;
                        gdef.creationTime = 60000 * gdef.wave;
                        gdef.SetMultipliers(1.5f, 1.5f, 1.6f);
                        gdef.AddGroupElements(3, 0, VType.M1P_barka);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        currentMission.AddGroup(gdef);
                        break;
                    }
                // Case 7 has a faction-0 fishing boat and a destroyable tanker, two faction-1
                // destroyers on paths ending at (550, 200), and cabin players with tube. It uses
                // Aden Island's islands with a torpedo-armed pier and adds drunner groups, the
                // last with creationTime 100000000.
                case 7:
                    {
                        currentMission = new Mission(Mtype.AdenIsland, true);
                        currentMission.winCondition = WinCondition.moreHealth;
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddSide(Config.SideIdNavy);
                        currentMission.AddFaction(0, faction0Color.ToVector4());
                        currentMission.AddFaction(1, factionNoFireColor.ToVector4());
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(550f, 200f), 10f, 0, 0, command);
                        // The fishing boat at (550, 200), where both destroyer routes end, carries
                        // 30 tube, 20 mines and 20 guided mines.
                        gdef.AddGroupElements(1, 0, VType.L3P_fishingBoat);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_tube, 30);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 20);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(850f, 850f));
                        path.AddWayPoint(new Vector2(600f, 500f));
                        path.AddWayPoint(new Vector2(250f, 220f));
                        path.AddWayPoint(new Vector2(550f, 200f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(50f, 950f), 1f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L4N_destroyer);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followOpenPath);
                        // The second destroyer route has six points and detours via (850, 700) and
                        // (100, 700) before joining the first route at (600, 500).
                        path = new Path();
                        path.AddWayPoint(new Vector2(850f, 850f));
                        path.AddWayPoint(new Vector2(850f, 700f));
                        path.AddWayPoint(new Vector2(100f, 700f));
                        path.AddWayPoint(new Vector2(600f, 500f));
                        path.AddWayPoint(new Vector2(250f, 220f));
                        path.AddWayPoint(new Vector2(550f, 200f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(50f, 950f), 1f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L4N_destroyer);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(650f, 100f), 10f, 0, 0, command);
                        // L5C_tanker_destroyable at (650, 100) with 40 guided RPGs; case 13 is the
                        // only other case using this type.
                        gdef.AddGroupElements(1, 0, VType.L5C_tanker_destroyable);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 40);
                        currentMission.AddGroup(gdef);
                        // Cabin players at (750, 200), with fourth argument 3.
                        AddHumanPlayers(currentMission, false, VType.M2P_cabinFive, 3, 0, new Vector2(750f, 200f), 50f, 0, 0);
                        // Four groups precede the call (fishing boat, two destroyers, tanker), so
                        // firstPlayerIndex is 4.
                        firstPlayerIndex = currentMission.groups.Count - 4;
                        for (int i = 0; i < 4; i++)
                        {
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_tube, 2);
                        }
                        // Islands
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(0f, 0f), 0f, 0, 0, command);
                        gdef.AddGroupElements(1, 0, VType.ID3_shortPier);
                        gdef.islandTurrets = true;
                        gdef.islands = new int[1];
                        gdef.islands[0] = 0;
                        // This pier carries 40 torpedoes, where Aden Island's pier carries RPGs.
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 40);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(0f, 0f), 0f, 0, 0, command);
                        gdef.AddGroupElements(15, 0, VType.ID2_pole);
                        gdef.islandTurrets = true;
                        gdef.islands = new int[6];
                        gdef.islands[0] = 1;
                        gdef.islands[1] = 2;
                        gdef.islands[2] = 3;
                        gdef.islands[3] = 4;
                        gdef.islands[4] = 5;
                        gdef.islands[5] = 6;
                        currentMission.AddGroup(gdef);
                        // Initial units
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 0;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(600f, 200f), 50f, 0, 0, command);
                        // Six guppies with middle argument 6 sit at (600, 200) with target (0, 0).
                        gdef.AddGroupElements(6, 6, VType.S1P_guppy);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        // Two takeover drunner pairs start from (950, 950), aimed at targets (1,
                        // 0) and (2, 0).
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 950f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(2, 0, VType.M4N_drunner);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 2;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 950f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(2, 0, VType.M4N_drunner);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 200f);
                        gdef = new GroupDefinition(new Vector2(950f, 950f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(4, 0, VType.M4N_drunner);
                        gdef.wave = 0;
                        // Wave 0 has creationTime 60000 × 0 = 0, while wave 1's two tanks get a
                        // fixed 100000000, far larger than any derived value in this case.
                        gdef.creationTime = 60000 * gdef.wave;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 200f);
                        gdef = new GroupDefinition(new Vector2(950f, 950f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(2, 0, VType.M5N_tank);
                        gdef.wave = 1;
                        gdef.creationTime = 100000000f;
                        currentMission.AddGroup(gdef);
                        break;
                    }
                // Attack knox follows case 7 with one destroyer instead of two. It has a faction-0
                // pilot with guided mines and RPGs, a cargo ship at (650, 100) in place of the
                // tanker, barka players, a tube-armed pier, and no waves.
                case 163: // Attack knox Single
                    {
                        currentMission = new Mission(Mtype.AdenIsland, true);
                        currentMission.winCondition = WinCondition.moreHealth;
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddSide(Config.SideIdNavy);
                        currentMission.AddFaction(0, faction0Color.ToVector4());
                        currentMission.AddFaction(1, factionNoFireColor.ToVector4());
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(500f, 200f), 10f, 0, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L6P_pilot);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 40);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 30);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(850f, 850f));
                        path.AddWayPoint(new Vector2(600f, 500f));
                        path.AddWayPoint(new Vector2(250f, 220f));
                        path.AddWayPoint(new Vector2(550f, 200f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(50f, 950f), 1f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L4N_destroyer);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(650f, 100f), 10f, 0, 0, command);
                        // The cargo group at (650, 100) has no special weapons.
                        gdef.AddGroupElements(1, 0, VType.L1C_cargo);
                        currentMission.AddGroup(gdef);
                        // Barka players at (550, 200), with fourth argument 3.
                        AddHumanPlayers(currentMission, false, VType.M1P_barka, 3, 0, new Vector2(550f, 200f), 50f, 0, 0);
                        // Three groups precede the call, so firstPlayerIndex is 3.
                        firstPlayerIndex = currentMission.groups.Count - 4;
                        for (int i = 0; i < 4; i++)
                        {
                            // Only 2 guided mines per player group.
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 2);
                        }
                        // Islands
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(0f, 0f), 0f, 0, 0, command);
                        gdef.AddGroupElements(1, 0, VType.ID3_shortPier);
                        gdef.islandTurrets = true;
                        gdef.islands = new int[1];
                        gdef.islands[0] = 0;
                        // The pier carries 20 tube.
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_tube, 20);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(0f, 0f), 0f, 0, 0, command);
                        gdef.AddGroupElements(15, 0, VType.ID2_pole);
                        gdef.islandTurrets = true;
                        gdef.islands = new int[6];
                        gdef.islands[0] = 1;
                        gdef.islands[1] = 2;
                        gdef.islands[2] = 3;
                        gdef.islands[3] = 4;
                        gdef.islands[4] = 5;
                        gdef.islands[5] = 6;
                        currentMission.AddGroup(gdef);
                        // Initial units
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 0;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(600f, 200f), 50f, 0, 0, command);
                        gdef.AddGroupElements(6, 6, VType.S1P_guppy);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 950f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        // Four takeover drunners target (1, 0), and the four S3N_phalanx after
                        // them wander toward (500, 200) instead.
                        gdef.AddGroupElements(4, 0, VType.M4N_drunner);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 200f);
                        gdef = new GroupDefinition(new Vector2(950f, 950f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(4, 0, VType.S3N_phalanx);
                        currentMission.AddGroup(gdef);
                        break;
                    }
                // Revenge is a moreMoney mission on Mtype.WorldRevenge with a drop zone near (930,
                // 70), and it has no waves. Three destroyers patrol two-point loops and the cabin
                // players start at quarter health. Eight faction-1 pairs circle two eight-point
                // rings from staggered starts, four cabin trios loop on short diagonals, three
                // groups wander, and one island pier carries five weapon types.
                case 8: // Revenge
                    {
                        currentMission = new Mission(Mtype.WorldRevenge, true);
                        currentMission.winCondition = WinCondition.moreMoney;
                        // The drop zone at (930, 70) lies 30 units along each axis from the player
                        // start (900, 100).
                        currentMission.AddDropZone(new Vector2(930f, 70f), 3, 50000, 20000);
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddSide(Config.SideIdNavy);
                        currentMission.AddFaction(0, faction0Color.ToVector4());
                        currentMission.AddFaction(1, factionNoFireColor.ToVector4());
                        // The three destroyer loops are horizontal two-point paths 400 units long
                        // at y 750, 500 and 250, starting at x 400, 300 and 200. Each group spawns
                        // on its line, 100 units in from the first waypoint.
                        command = new Command(CommandType.followCircularPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(400f, 750f));
                        path.AddWayPoint(new Vector2(800f, 750f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(500f, 750f), 10f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L4N_destroyer);
                        // Each destroyer carries 20 torpedoes, 20 mines and 20 RPGs.
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 20);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followCircularPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(300f, 500f));
                        path.AddWayPoint(new Vector2(700f, 500f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(400f, 500f), 10f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L4N_destroyer);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 20);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followCircularPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(200f, 250f));
                        path.AddWayPoint(new Vector2(600f, 250f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(300f, 250f), 10f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L4N_destroyer);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 20);
                        currentMission.AddGroup(gdef);
                        // Cabin players at (900, 100), with fourth argument 1.
                        AddHumanPlayers(currentMission, false, VType.M2P_cabinFive, 1, 0, new Vector2(900f, 100f), 50f, 0, 0);
                        // The three destroyer groups precede the call, so firstPlayerIndex is 3.
                        firstPlayerIndex = currentMission.groups.Count - 4;
                        for (int i = 0; i < 4; i++)
                        {
                            // The player groups get initialHealthMultiplier 0.25 here instead of
                            // special weapons.
                            currentMission.groups[firstPlayerIndex + i].initialHealthMultiplier = 0.25f;
                        }
                        // Inner ring of eight waypoints: (750, 900), (900, 750), (900, 350), (650,
                        // 100), (250, 100), (100, 250), (100, 650), (350, 900). The next three
                        // groups list the same ring rotated by two, four and six points, and each
                        // of the four pairs spawns 50 units from its first waypoint.
                        command = new Command(CommandType.followCircularPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(750f, 900f));
                        path.AddWayPoint(new Vector2(900f, 750f));
                        path.AddWayPoint(new Vector2(900f, 350f));
                        path.AddWayPoint(new Vector2(650f, 100f));
                        path.AddWayPoint(new Vector2(250f, 100f));
                        path.AddWayPoint(new Vector2(100f, 250f));
                        path.AddWayPoint(new Vector2(100f, 650f));
                        path.AddWayPoint(new Vector2(350f, 900f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(700f, 900f), 10f, 1, 0, command);
                        gdef.AddGroupElements(2, 0, VType.M4N_drunner);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followCircularPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(900f, 350f));
                        path.AddWayPoint(new Vector2(650f, 100f));
                        path.AddWayPoint(new Vector2(250f, 100f));
                        path.AddWayPoint(new Vector2(100f, 250f));
                        path.AddWayPoint(new Vector2(100f, 650f));
                        path.AddWayPoint(new Vector2(350f, 900f));
                        path.AddWayPoint(new Vector2(750f, 900f));
                        path.AddWayPoint(new Vector2(900f, 750f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(900f, 400f), 10f, 1, 0, command);
                        gdef.AddGroupElements(2, 0, VType.M3P_redSpeed);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followCircularPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(250f, 100f));
                        path.AddWayPoint(new Vector2(100f, 250f));
                        path.AddWayPoint(new Vector2(100f, 650f));
                        path.AddWayPoint(new Vector2(350f, 900f));
                        path.AddWayPoint(new Vector2(750f, 900f));
                        path.AddWayPoint(new Vector2(900f, 750f));
                        path.AddWayPoint(new Vector2(900f, 350f));
                        path.AddWayPoint(new Vector2(650f, 100f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(300f, 100f), 10f, 1, 0, command);
                        gdef.AddGroupElements(2, 0, VType.M3P_redSpeed);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followCircularPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(100f, 650f));
                        path.AddWayPoint(new Vector2(350f, 900f));
                        path.AddWayPoint(new Vector2(750f, 900f));
                        path.AddWayPoint(new Vector2(900f, 750f));
                        path.AddWayPoint(new Vector2(900f, 350f));
                        path.AddWayPoint(new Vector2(650f, 100f));
                        path.AddWayPoint(new Vector2(250f, 100f));
                        path.AddWayPoint(new Vector2(100f, 250f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(100f, 600f), 10f, 1, 0, command);
                        gdef.AddGroupElements(2, 0, VType.M3P_redSpeed);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        currentMission.AddGroup(gdef);
                        // Outer ring on the lines x = 50, x = 950, y = 50 and y = 950: (950, 350),
                        // (950, 750), (750, 950), (350, 950), (50, 650), (50, 250), (250, 50),
                        // (650, 50). The following three groups rotate it by one, four and six
                        // points.
                        command = new Command(CommandType.followCircularPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(950f, 350f));
                        path.AddWayPoint(new Vector2(950f, 750f));
                        path.AddWayPoint(new Vector2(750f, 950f));
                        path.AddWayPoint(new Vector2(350f, 950f));
                        path.AddWayPoint(new Vector2(50f, 650f));
                        path.AddWayPoint(new Vector2(50f, 250f));
                        path.AddWayPoint(new Vector2(250f, 50f));
                        path.AddWayPoint(new Vector2(650f, 50f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(800f, 50f), 10f, 1, 0, command);
                        gdef.AddGroupElements(2, 0, VType.M4N_drunner);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followCircularPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(950f, 750f));
                        path.AddWayPoint(new Vector2(750f, 950f));
                        path.AddWayPoint(new Vector2(350f, 950f));
                        path.AddWayPoint(new Vector2(50f, 650f));
                        path.AddWayPoint(new Vector2(50f, 250f));
                        path.AddWayPoint(new Vector2(250f, 50f));
                        path.AddWayPoint(new Vector2(650f, 50f));
                        path.AddWayPoint(new Vector2(950f, 350f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(800f, 550f), 10f, 1, 0, command);
                        gdef.AddGroupElements(2, 0, VType.M3P_redSpeed);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followCircularPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(50f, 650f));
                        path.AddWayPoint(new Vector2(50f, 250f));
                        path.AddWayPoint(new Vector2(250f, 50f));
                        path.AddWayPoint(new Vector2(650f, 50f));
                        path.AddWayPoint(new Vector2(950f, 350f));
                        path.AddWayPoint(new Vector2(950f, 750f));
                        path.AddWayPoint(new Vector2(750f, 950f));
                        path.AddWayPoint(new Vector2(350f, 950f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(100f, 650f), 10f, 1, 0, command);
                        gdef.AddGroupElements(2, 0, VType.M3P_redSpeed);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followCircularPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(250f, 50f));
                        path.AddWayPoint(new Vector2(650f, 50f));
                        path.AddWayPoint(new Vector2(950f, 350f));
                        path.AddWayPoint(new Vector2(950f, 750f));
                        path.AddWayPoint(new Vector2(750f, 950f));
                        path.AddWayPoint(new Vector2(350f, 950f));
                        path.AddWayPoint(new Vector2(50f, 650f));
                        path.AddWayPoint(new Vector2(50f, 250f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(200f, 50f), 10f, 1, 0, command);
                        gdef.AddGroupElements(2, 0, VType.M3P_redSpeed);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        currentMission.AddGroup(gdef);
                        // Four cabin trios loop on short diagonals: (400, 800)–(200, 600), (800,
                        // 800)–(600, 600), (800, 400)–(600, 200) and (400, 400)–(200, 200), each
                        // spanning 200 units on both axes.
                        command = new Command(CommandType.followCircularPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(400f, 800f));
                        path.AddWayPoint(new Vector2(200f, 600f));
                        command.pathToFollow = path;
                        // In mixed literals such as new Vector2(250f, 750), the int converts
                        // implicitly to float, so the value is unchanged.
                        gdef = new GroupDefinition(new Vector2(250f, 750), 10f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(3, 0, VType.M2P_cabinFive);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followCircularPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(800f, 800f));
                        path.AddWayPoint(new Vector2(600f, 600f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(750f, 750), 10f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(3, 0, VType.M2P_cabinFive);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followCircularPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(800f, 400f));
                        path.AddWayPoint(new Vector2(600f, 200f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(750f, 250f), 10f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(3, 0, VType.M2P_cabinFive);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followCircularPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(400f, 400f));
                        path.AddWayPoint(new Vector2(200f, 200f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(350f, 350), 10f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(3, 0, VType.M2P_cabinFive);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        currentMission.AddGroup(gdef);
                        // Three wanderVector groups follow. Drunners go from (550, 650) toward
                        // (500, 650), while the cabins at (450, 350) and the drunners at (200,
                        // 750) wander toward their own spawn points.
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 650f);
                        gdef = new GroupDefinition(new Vector2(550f, 650f), 10f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(3, 0, VType.M4N_drunner);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(450f, 350f);
                        gdef = new GroupDefinition(new Vector2(450f, 350), 10f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(3, 0, VType.M2P_cabinFive);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(200f, 750f);
                        gdef = new GroupDefinition(new Vector2(200f, 750f), 10f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(3, 0, VType.M4N_drunner);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        currentMission.AddGroup(gdef);
                        // Islands
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(0f, 0f), 0f, 0, 0, command);
                        gdef.AddGroupElements(1, 0, VType.ID3_shortPier);
                        gdef.islandTurrets = true;
                        gdef.islands = new int[1];
                        gdef.islands[0] = 0;
                        // The single island group covers only island 0 and gets 20 each of RPG,
                        // guided RPG, torpedo, guided torpedo and tube.
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_tube, 20);
                        currentMission.AddGroup(gdef);
                        break;
                    }
                // Refuse uses moreHealth with a timeOutTime of 600000, the only case that sets
                // one. It has a faction-0 crane trawler with guided and tube loadouts, red-speed
                // players, and a grid of faction-1 guppy pairs.
                case 9: // Refuse Single
                    {
                        currentMission = new Mission(Mtype.Empty, true);
                        currentMission.winCondition = WinCondition.moreHealth;
                        currentMission.timeOutTime = 600000;
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddSide(Config.SideIdJijigga);
                        currentMission.AddFaction(0, faction0Color.ToVector4());
                        currentMission.AddFaction(1, faction2Color.ToVector4());
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(500, 500), 10f, 0, 0, command);
                        // 20 each of guided torpedo, guided RPG and guided mine, plus 10 tube.
                        gdef.AddGroupElements(1, 0, VType.L2P_craneTrawler);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_tube, 10);
                        currentMission.AddGroup(gdef);
                        // Players at (600, 500), 100 along x from the trawler, with fourth
                        // argument 1.
                        AddHumanPlayers(currentMission, false, VType.M3P_redSpeed, 1, 0, new Vector2(600, 500), 50f, 0, 0);
                        // Only the trawler precedes the call, so firstPlayerIndex is 1.
                        firstPlayerIndex = currentMission.groups.Count - 4;
                        for (int i = 0; i < 4; i++)
                        {
                            // Each player group gets tube 1, guided mine 2, guided RPG 2 and
                            // guided torpedo 1.
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_tube, 1);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 1);
                        }
                        // xx takes 700, 800 and 900, stopping before 1000, and yy takes nine
                        // values from 100 to 900. That makes 3 × 9 = 27 groups of two guppies, 54
                        // in all, each wandering toward its own spawn point.
                        for (int xx = 700; xx < 1000; xx += 100)
                        {
                            for (int yy = 100; yy < 1000; yy += 100)
                            {
                                // A new Command and GroupDefinition are built for every grid cell,
                                // so no two grid groups share a command object.
                                command = new Command(CommandType.wanderVector);
                                command.wanderVector = new Vector2(xx, yy);
                                gdef = new GroupDefinition(new Vector2(xx, yy), 50f, 1, 0, command);
                                gdef.AddGroupElements(2, 0, VType.S1P_guppy);
                                currentMission.AddGroup(gdef);
                            }
                        }
                        break;
                    }
                // Port Knox (case 10): a faction-0 crane trawler leaves the player start along a
                // three-point path, and faction 0 adds barkas. Thirteen islands (0 to 12) get a
                // faction-1 group, three guppy groups sit around the drop zone at wave 0, and
                // three later waves from x = 50 all get creationTime 600000.
                case 10: // Port Knox Single
                    {
                        currentMission = new Mission(Mtype.PortKnox, false);
                        currentMission.winCondition = WinCondition.moreHealth;
                        currentMission.AddDropZone(new Vector2(500f, 800f), 3, 100000, 10000);
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddSide(Config.SideIdNavy);
                        currentMission.AddFaction(0, faction0Color.ToVector4());
                        currentMission.AddFaction(1, factionNoFireColor.ToVector4());
                        // Motherships
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        // The path runs from near the (900, 100) spawn to (800, 200), (500, 400)
                        // and (500, 700), ending 100 units short of the drop zone at (500, 800).
                        path.AddWayPoint(new Vector2(800f, 200f));
                        path.AddWayPoint(new Vector2(500f, 400f));
                        path.AddWayPoint(new Vector2(500f, 700f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(900f, 100f), 1f, 0, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L2P_craneTrawler);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 60);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_tube, 60);
                        currentMission.AddGroup(gdef);
                        // Cabin players share the trawler's spawn point (900, 100), with fourth
                        // argument 2.
                        AddHumanPlayers(currentMission, false, VType.M2P_cabinFive, 2, 0, new Vector2(900f, 100f), 50f, 0, 0);
                        // Only the trawler precedes the call, so firstPlayerIndex is 1.
                        firstPlayerIndex = currentMission.groups.Count - 4;
                        for (int i = 0; i < 4; i++)
                        {
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_tube, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 2);
                        }
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 0;
                        command.target[1] = 0;
                        // Faction-0 takeover barkas at (850, 150), with 2 RPGs each.
                        gdef = new GroupDefinition(new Vector2(850f, 150f), 50f, 0, 0, command);
                        gdef.AddGroupElements(4, 0, VType.M1P_barka);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(0f, 0f), 0f, 1, 0, command);
                        // Twenty-two ID1_empty elements over islands 0 to 12, with faction integer
                        // 1 and no special weapons.
                        gdef.AddGroupElements(22, 0, VType.ID1_empty);
                        gdef.islandTurrets = true;
                        // Thirteen slots, one for each index from 0 through 12.
                        gdef.islands = new int[13];
                        gdef.islands[0] = 0;
                        gdef.islands[1] = 1;
                        gdef.islands[2] = 2;
                        gdef.islands[3] = 3;
                        gdef.islands[4] = 4;
                        gdef.islands[5] = 5;
                        gdef.islands[6] = 6;
                        gdef.islands[7] = 7;
                        gdef.islands[8] = 8;
                        gdef.islands[9] = 9;
                        gdef.islands[10] = 10;
                        gdef.islands[11] = 11;
                        gdef.islands[12] = 12;
                        currentMission.AddGroup(gdef);
                        // Three wave-0 guppy groups, none with a creationTime, each wandering
                        // toward its own spawn point. One sits on the drop zone at (500, 800), and
                        // two sit 25 to either side along x and 30 along y.
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500,800);
                        gdef = new GroupDefinition(new Vector2(500, 800), 50f, 1, 0, command);
                        gdef.AddGroupElements(4, 0, VType.S1P_guppy);
                        gdef.wave = 0;
                        gdef.SetMultipliers(1.2f,1.6f,2f);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(525, 770);
                        gdef = new GroupDefinition(new Vector2(525, 770), 50f, 1, 0, command);
                        gdef.AddGroupElements(4, 0, VType.S1P_guppy);
                        gdef.wave = 0;
                        gdef.SetMultipliers(1.2f, 1.6f, 2f);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(475, 770);
                        gdef = new GroupDefinition(new Vector2(475, 770), 50f, 1, 0, command);
                        gdef.AddGroupElements(4, 0, VType.S1P_guppy);
                        gdef.wave = 0;
                        gdef.SetMultipliers(1.2f, 1.6f, 2f);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500, 800);
                        // Waves 1 to 3 start on x = 50 with a fixed creationTime of 600000. Wave 1
                        // mixes two drunners and two tanks, the others have two drunners, and
                        // their wander points switch between (500, 800) and (500, 760).
                        gdef = new GroupDefinition(new Vector2(50f, 500f), 10f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(2, 0, VType.M4N_drunner);
                        gdef.AddGroupElements(2, 0, VType.M5N_tank);
                        gdef.creationTime = 600000;
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.wave = 1;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500, 760);
                        gdef = new GroupDefinition(new Vector2(50f, 400f), 10f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(2, 0, VType.M4N_drunner);
                        gdef.creationTime = 600000;
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.wave = 2;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500, 800);
                        gdef = new GroupDefinition(new Vector2(50f, 400f), 10f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(2, 0, VType.M4N_drunner);
                        gdef.creationTime = 600000;
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.wave = 3;
                        currentMission.AddGroup(gdef);
                        break;
                    }
                // Port Knox (case 11): a stationary faction-0 crane trawler with three loadouts of
                // 60, players next to it, faction-0 improvised and five turret islands. Faction-1
                // waves 0 to 6 come from (50, 500); waves 1 to 6 use creationTime 9999999, and
                // winningWave is 7.
                case 11: // Port Knox Single
                    {
                        currentMission = new Mission(Mtype.PortKnox, true);
                        currentMission.winCondition = WinCondition.moreHealth;
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddSide(Config.SideIdNavy);
                        currentMission.AddFaction(0, faction0Color.ToVector4());
                        currentMission.AddFaction(1, factionNoFireColor.ToVector4());
                        // Motherships
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(500f, 860f), 1f, 0, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L2P_craneTrawler);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 60);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_tube, 60);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 60);
                        currentMission.AddGroup(gdef);
                        // Players at (500, 820), 40 units from the trawler, with fourth argument
                        // 2.
                        AddHumanPlayers(currentMission, false, VType.M2P_cabinFive, 2, 0, new Vector2(500f, 820f), 50f, 0, 0);
                        // Only the trawler precedes the call, so firstPlayerIndex is 1.
                        firstPlayerIndex = currentMission.groups.Count - 4;
                        for (int i = 0; i < 4; i++)
                        {
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_tube, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 2);
                        }
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 0;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(500f, 700f), 50f, 0, 0, command);
                        gdef.AddGroupElements(4, 0, VType.S2P_improvised);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(0f, 0f), 0f, 0, 0, command);
                        // Ten ID1_empty over the five islands 2, 5, 6, 9 and 10, with faction
                        // integer 0 and 2 RPGs.
                        gdef.AddGroupElements(10, 0, VType.ID1_empty);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        gdef.islandTurrets = true;
                        gdef.islands = new int[5];
                        gdef.islands[0] = 2;
                        gdef.islands[1] = 5;
                        gdef.islands[2] = 6;
                        gdef.islands[3] = 9;
                        gdef.islands[4] = 10;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500, 800);
                        gdef = new GroupDefinition(new Vector2(50f, 500f), 10f, 1, 0, command);
                        gdef.SetMultipliers(1.3f, 1.6f, 2f);
                        gdef.AddGroupElements(6, 0, VType.M1P_barka);
                        // Wave 0 is six barkas with multipliers 1.3, 1.6, 2 and no creationTime,
                        // so it keeps the definition's starting value.
                        gdef.wave = 0;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500, 750);
                        gdef = new GroupDefinition(new Vector2(50f, 500f), 10f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(4, 0, VType.M2P_cabinFive);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        // Waves 1 to 6 share creationTime 9999999, written with and without the f
                        // suffix. 9999999 is below 2^24 (16777216), so it is exact as a float and
                        // both forms give the same value.
                        gdef.wave = 1;
                        gdef.creationTime = 9999999;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500, 750);
                        gdef = new GroupDefinition(new Vector2(50f, 500f), 10f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(3, 0, VType.M4N_drunner);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.wave = 2;
                        gdef.creationTime = 9999999;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500, 800);
                        gdef = new GroupDefinition(new Vector2(50f, 500f), 10f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(4, 0, VType.M4N_drunner);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_tube, 2);
                        gdef.wave = 3;
                        gdef.creationTime = 9999999;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500, 750);
                        gdef = new GroupDefinition(new Vector2(50f, 500f), 10f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        gdef.AddGroupElements(3, 0, VType.M5N_tank);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.wave = 4;
                        gdef.creationTime = 9999999f;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500, 650);
                        gdef = new GroupDefinition(new Vector2(50f, 500f), 10f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 1.9f);
                        // Wave 5 mixes one destroyer with six improvised and uses 1.9 as its last
                        // multiplier.
                        gdef.AddGroupElements(1, 0, VType.L4N_destroyer);
                        gdef.AddGroupElements(6, 0, VType.S2P_improvised);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        gdef.wave = 5;
                        gdef.creationTime = 9999999f;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500, 750);
                        gdef = new GroupDefinition(new Vector2(50f, 500f), 10f, 1, 0, command);
                        gdef.SetMultipliers(1.5f, 1.5f, 2f);
                        // Wave 6 is ten M5N_tank, the last wave defined here.
                        gdef.AddGroupElements(10, 0, VType.M5N_tank);
                        gdef.wave = 6;
                        gdef.creationTime = 9999999;
                        currentMission.AddGroup(gdef);
                        // winningWave is 7, one past the highest wave index (6) defined here; case
                        // 13 keeps the same relation with 5 after wave 4.
                        currentMission.winningWave = 7;
                        break;
                    }
                // Escort Single 2: a faction-0 crane trawler loops between (450, 450) and (450,
                // 550), and a faction-1 L8C_sturgeon with three seven-point routes is the
                // win-condition group. Faction-1 takeover waves 0 to 5 bring drunners and tanks,
                // most with kawasaki loadouts.
                case 12: //Escort  Single 2
                    {
                        currentMission = new Mission(Mtype.Empty, true);
                        currentMission.winCondition = WinCondition.ownsTarget;
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddSide(Config.SideIdNavy);
                        currentMission.AddFaction(0, faction0Color.ToVector4());
                        currentMission.AddFaction(1, factionNoFireColor.ToVector4());
                        command = new Command(CommandType.followCircularPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(450, 450));
                        path.AddWayPoint(new Vector2(450, 550));
                        command.pathToFollow = path;
                        // The trawler spawns at (50, 500), 400 units along x from its loop.
                        gdef = new GroupDefinition(new Vector2(50f, 500f), 1f, 0, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L2P_craneTrawler);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 30);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 30);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 30);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(750, 300));
                        path.AddWayPoint(new Vector2(250, 300));
                        path.AddWayPoint(new Vector2(500, 800));
                        path.AddWayPoint(new Vector2(750, 300));
                        path.AddWayPoint(new Vector2(500, 300));
                        path.AddWayPoint(new Vector2(940, 50f));
                        path.AddWayPoint(new Vector2(950, 50f));
                        // reachPathPoint is 6 for seven waypoints, count minus one, and is set
                        // before pathToFollow in this case.
                        command.reachPathPoint = 6;
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(500f, 900f), 10f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L8C_sturgeon);
                        // The key-0 alternate ends at (50, 50) and (60, 50) on the opposite side.
                        // The key-1 alternate repeats the primary route exactly, ending at (940,
                        // 50) and (950, 50).
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(750, 300));
                        path.AddWayPoint(new Vector2(250, 300));
                        path.AddWayPoint(new Vector2(500, 800));
                        path.AddWayPoint(new Vector2(750, 300));
                        path.AddWayPoint(new Vector2(500, 300));
                        path.AddWayPoint(new Vector2(50f, 50f));
                        path.AddWayPoint(new Vector2(60f, 50f));
                        command.reachPathPoint = 6;
                        command.pathToFollow = path;
                        gdef.AddCHCommand(0, command);
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(750, 300));
                        path.AddWayPoint(new Vector2(250, 300));
                        path.AddWayPoint(new Vector2(500, 800));
                        path.AddWayPoint(new Vector2(750, 300));
                        path.AddWayPoint(new Vector2(500, 300));
                        path.AddWayPoint(new Vector2(940, 50f));
                        path.AddWayPoint(new Vector2(950, 50f));
                        command.reachPathPoint = 6;
                        command.pathToFollow = path;
                        gdef.AddCHCommand(1, command);
                        gdef.winConditionTarget = true;
                        gdef.wickedExclamation = true;
                        currentMission.AddGroup(gdef);
                        // Players at (200, 500), with fourth argument 2.
                        AddHumanPlayers(currentMission, false, VType.M2P_cabinFive, 2, 0, new Vector2(200, 500f), 50f, 0, 0);
                        // Trawler and sturgeon precede the call, giving firstPlayerIndex 2.
                        firstPlayerIndex = currentMission.groups.Count - 4;
                        for (int i = 0; i < 4; i++)
                        {
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        }
                        // Initial units
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 0;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(100f, 550f), 50f, 0, 0, command);
                        gdef.AddGroupElements(2, 2, VType.S1P_guppy);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        // Wave 0 is five guppies from (500, 950) with no creationTime.
                        gdef = new GroupDefinition(new Vector2(500f, 950f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(5, 0, VType.S1P_guppy);
                        gdef.wave = 0;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(500f, 950f), 50f, 1, 0, command);
                        // Creation times are set by hand here: 60000, 120000, 240000, 360000 and
                        // 360000 for waves 1 to 5. The gaps grow instead of staying at 60000, and
                        // waves 4 and 5 share one time.
                        gdef.creationTime = 60000;
                        gdef.wave = 1;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(2, 0, VType.M5N_tank);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_tube, 2);
                        // Waves 1 to 4 each carry one kawasaki per boat. Wave 5 drops it for RPG,
                        // torpedo and guided RPG.
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_kawasaki, 1);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(950f, 500f), 50f, 1, 0, command);
                        gdef.creationTime = 120000;
                        gdef.wave = 2;
                        gdef.SetMultipliers(1.5f, 1.5f, 1.6f);
                        gdef.AddGroupElements(3, 0, VType.M4N_drunner);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_kawasaki, 1);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(50f, 500f), 50f, 1, 0, command);
                        gdef.creationTime = 240000;
                        gdef.wave = 3;
                        gdef.SetMultipliers(1.5f, 1.5f, 1.6f);
                        gdef.AddGroupElements(4, 0, VType.M4N_drunner);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_kawasaki, 1);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(50f, 500f), 50f, 1, 0, command);
                        gdef.creationTime = 360000;
                        gdef.wave = 4;
                        gdef.SetMultipliers(1.5f, 1.5f, 1.6f);
                        gdef.AddGroupElements(4, 0, VType.M5N_tank);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_kawasaki, 1);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(50f, 500f), 50f, 1, 0, command);
                        gdef.creationTime = 360000;
                        gdef.wave = 5;
                        gdef.SetMultipliers(1.5f, 1.5f, 1.6f);
                        // Wave 5 is the largest group here, with four tanks and four drunners.
                        gdef.AddGroupElements(4, 0, VType.M5N_tank);
                        gdef.AddGroupElements(4, 0, VType.M4N_drunner);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 1);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 2);
                        currentMission.AddGroup(gdef);
                        break;
                    }
                // Escort2 Single 3 has a faction-0 crane trawler and a faction-1 L7N_FFG_capture
                // at (500, 500) as the win target, with a destroyable tanker 15 units from it.
                // Red-speed players face faction-1 takeover waves 0 to 4 spaced by 90000. The case
                // sets extraTimeAfterLastWave and winningWave 5.
                case 13: // Escort2 Single 3
                    {
                        currentMission = new Mission(Mtype.Empty, true);
                        currentMission.winCondition = WinCondition.ownsTarget;
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddSide(Config.SideIdNavy);
                        currentMission.AddFaction(0, faction0Color.ToVector4());
                        currentMission.AddFaction(1, factionNoFireColor.ToVector4());
                        // extraTimeAfterLastWave is set only in this case.
                        currentMission.extraTimeAfterLastWave = true;
                        // Player 
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(300f, 500f), 10f, 0, 0, command);
                        // The trawler carries 20 kawasaki and 40 each of guided torpedo, guided
                        // RPG, guided mine and tube.
                        gdef.AddGroupElements(1, 0, VType.L2P_craneTrawler);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_kawasaki, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 40);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 40);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 40);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_tube, 40);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        // The capture target uses float 0 and faction integer 1, with 40 each of
                        // guided torpedo, RPG, mine and tube.
                        gdef = new GroupDefinition(new Vector2(500f, 500f), 0f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L7N_FFG_capture);
                        gdef.winConditionTarget = true;
                        gdef.wickedExclamation = true;
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 40);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 40);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 40);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_tube, 40);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(500f, 485f), 0f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L5C_tanker_destroyable);
                        currentMission.AddGroup(gdef);
                        // Players at (100, 500), with fourth argument 3.
                        AddHumanPlayers(currentMission, false, VType.M3P_redSpeed, 3, 0, new Vector2(100f, 500f), 50f, 0, 0);
                        // Trawler, target and tanker precede the call, so firstPlayerIndex is 3.
                        firstPlayerIndex = currentMission.groups.Count - 4;
                        for (int i = 0; i < 4; i++)
                        {
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_kawasaki, 1);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_tube, 1);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 1);
                        }
                        //Enemy
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        // Wave 0 is three drunners at (500, 550), 50 units from the target, with
                        // no creationTime.
                        gdef = new GroupDefinition(new Vector2(500f, 550f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(3, 0, VType.M4N_drunner);
                        gdef.wave = 0;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(500f, 950f), 50f, 1, 0, command);
                        // Waves 1 to 4 take 90000, 180000, 270000 and 360000, which equals 90000 ×
                        // wave written out as literals.
                        gdef.creationTime = 90000;
                        gdef.wave = 1;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(3, 0, VType.M5N_tank);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(500f, 950f), 50f, 1, 0, command);
                        gdef.creationTime = 180000;
                        gdef.wave = 2;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        // Waves 2 and 3 are identical five-phalanx groups apart from their time.
                        gdef.AddGroupElements(5, 0, VType.S3N_phalanx);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(500f, 950f), 50f, 1, 0, command);
                        gdef.creationTime = 270000;
                        gdef.wave = 3;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(5, 0, VType.S3N_phalanx);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(500f, 950f), 50f, 1, 0, command);
                        gdef.creationTime = 360000;
                        gdef.wave = 4;
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(3, 0, VType.M5N_tank);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        currentMission.AddGroup(gdef);

                        // winningWave is set after every wave is added; 5 is one past the highest
                        // wave, 4.
                        currentMission.winningWave = 5;
                        break;
                    }

                // Jijiggapart Wette on Mtype.JijiggaPort. A faction-1 group holds a pilot and a
                // crane trawler together at (800, 800), and a faction-0 L7N_FFG follows a
                // six-point route ending at that point. It adds red-speed players, faction-1
                // improvised, nine hut and empty islands, faction-0 phalanxes and a faction-1
                // group of cabins and red speeds.
                case 14: // Jijiggapart Wette
                    {
                        currentMission = new Mission(Mtype.JijiggaPort, false);
                        currentMission.winCondition = WinCondition.moreHealth;
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddSide(Config.SideIdJijigga);
                        currentMission.AddFaction(0, faction0Color.ToVector4());
                        currentMission.AddFaction(1, faction2Color.ToVector4());
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(800, 800), 20f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L6P_pilot);
                        // The group's three loadouts of 20 are set once, on the group that holds
                        // both elements.
                        gdef.AddGroupElements(1, 0, VType.L2P_craneTrawler);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 20);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(850, 640));
                        path.AddWayPoint(new Vector2(200, 200));
                        path.AddWayPoint(new Vector2(710, 710));
                        path.AddWayPoint(new Vector2(100, 710));
                        path.AddWayPoint(new Vector2(700, 900));
                        path.AddWayPoint(new Vector2(800, 800));
                        command.pathToFollow = path;
                        // The FFG starts at (900, 50) with float 1, and its route ends at (800,
                        // 800), where the faction-1 pilot and trawler sit.
                        gdef = new GroupDefinition(new Vector2(900, 50f), 1f, 0, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L7N_FFG);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_kawasaki, 30);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 30);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 30);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_tube, 30);
                        currentMission.AddGroup(gdef);
                        // Players at (800, 200), with fourth argument 3.
                        AddHumanPlayers(currentMission, false, VType.M3P_redSpeed, 3, 0, new Vector2(800, 200), 50f, 0, 0);
                        // Two groups precede the call, so firstPlayerIndex is 2.
                        firstPlayerIndex = currentMission.groups.Count - 4;
                        for (int i = 0; i < 4; i++)
                        {
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_kawasaki, 1);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_tube, 2);
                        }
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 0;
                        command.target[1] = 0;
                        // Ten faction-1 improvised at (850, 850) take over target (0, 0). The
                        // faction-0 phalanxes below take the reverse pairing, with target (1, 0).
                        gdef = new GroupDefinition(new Vector2(850, 850), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(10, 0, VType.S2P_improvised);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        // This gdef becomes the island group, even though the Islands comment sits
                        // below it. It holds twelve ID4_hut then eight ID1_empty over nine
                        // islands, 0 to 8, with faction integer 1.
                        gdef = new GroupDefinition(new Vector2(0f, 0f), 0f, 1, 0, command);
                        // Islands
                        gdef.AddGroupElements(12, 0, VType.ID4_hut);
                        gdef.AddGroupElements(8, 0, VType.ID1_empty);
                        gdef.islandTurrets = true;
                        gdef.islands = new int[9];
                        gdef.islands[0] = 0;
                        gdef.islands[1] = 1;
                        gdef.islands[2] = 2;
                        gdef.islands[3] = 3;
                        gdef.islands[4] = 4;
                        gdef.islands[5] = 5;
                        gdef.islands[6] = 6;
                        gdef.islands[7] = 7;
                        gdef.islands[8] = 8;
                        currentMission.AddGroup(gdef);
                        // Initial units

                        command = new Command(CommandType.takeOver);
                        command.target[0] = 1;
                        command.target[1] = 0;
                        // Five faction-0 phalanxes at the player start (800, 200), with target (1,
                        // 0).
                        gdef = new GroupDefinition(new Vector2(800, 200), 50f, 0, 0, command);
                        gdef.AddGroupElements(5, 0, VType.S3N_phalanx);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(800, 800);
                        // The final faction-1 group at (800, 800) mixes five cabins and five red
                        // speeds, each with 2 guided RPGs and 2 RPGs.
                        gdef = new GroupDefinition(new Vector2(800, 800), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(5, 0, VType.M2P_cabinFive);
                        gdef.AddGroupElements(5, 0, VType.M3P_redSpeed);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        currentMission.AddGroup(gdef);

                        break;
                    }
                // Case 15 adds Navy before King Aden and registers blue at 0 and dark gray at 1.
                // It places a faction-0 FFG on an eight-point route, three faction-1 pilots in a
                // row, drunner players and faction-0 phalanxes. Aden Island's islands go under
                // faction 1, followed by three faction-1 wanderers and waves 1 to 4, all at
                // creationTime 9999999.
                case 15:
                    {
                        currentMission = new Mission(Mtype.AdenIsland, true);
                        currentMission.winCondition = WinCondition.moreHealth;
                        currentMission.AddSide(Config.SideIdNavy);
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddFaction(0, faction0Color.ToVector4());
                        currentMission.AddFaction(1, factionNoFireColor.ToVector4());
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        // Eight waypoints after a spawn at (900, 900): starting at (850, 150), the
                        // route zigzags between x 200 and 800 and ends at (600, 200).
                        path.AddWayPoint(new Vector2(850f, 150f));
                        path.AddWayPoint(new Vector2(700f, 400f));
                        path.AddWayPoint(new Vector2(300f, 420f));
                        path.AddWayPoint(new Vector2(200f, 150f));
                        path.AddWayPoint(new Vector2(300f, 400f));
                        path.AddWayPoint(new Vector2(800f, 420f));
                        path.AddWayPoint(new Vector2(800f, 200f));
                        path.AddWayPoint(new Vector2(600f, 200f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(900f, 900f), 1f, 0, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L7N_FFG);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_kawasaki, 30);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 50);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 50);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_tube, 50);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        // Three faction-1 pilots sit at x 420, 500 and 580 on y = 220, 80 apart;
                        // the first two are tagged wave 0, the third has no wave.
                        gdef = new GroupDefinition(new Vector2(420f, 220f), 1f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L6P_pilot);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 20);
                        gdef.wave = 0;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(500f, 220f), 1f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L6P_pilot);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_tube, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 20);
                        gdef.wave = 0;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(580f, 220f), 1f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L6P_pilot);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 20);
                        currentMission.AddGroup(gdef);
                        // Drunner players at (800, 800), with fourth argument 3.
                        AddHumanPlayers(currentMission, false, VType.M4N_drunner, 3, 0, new Vector2(800f, 800f), 50f, 0, 0);
                        // The FFG and three pilots precede the call, so firstPlayerIndex is 4.
                        firstPlayerIndex = currentMission.groups.Count - 4;
                        for (int i = 0; i < 4; i++)
                        {
                            // One kawasaki and 2 each of guided RPG, guided torpedo and tube; case
                            // 55515 repeats this loadout.
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_kawasaki, 1);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_tube, 2);
                        }
                        command = new Command(CommandType.takeOver);
                        command.target[0] = 0;
                        command.target[1] = 0;
                        gdef = new GroupDefinition(new Vector2(850f, 850f), 50f, 0, 0, command);
                        gdef.AddGroupElements(5, 0, VType.S3N_phalanx);
                        currentMission.AddGroup(gdef);
                        // Islands
                        command = new Command(CommandType.sitStill);
                        // Islands here pass faction integer 1, unlike cases 1, 4, 7 and 163. The
                        // pier gets 5 tube and 20 guided RPGs, and eighteen poles cover islands 1
                        // to 6.
                        gdef = new GroupDefinition(new Vector2(0f, 0f), 0f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.ID3_shortPier);
                        gdef.islandTurrets = true;
                        gdef.islands = new int[1];
                        gdef.islands[0] = 0;
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_tube, 5);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 20);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(0f, 0f), 0f, 1, 0, command);
                        gdef.AddGroupElements(18, 0, VType.ID2_pole);
                        gdef.islandTurrets = true;
                        gdef.islands = new int[6];
                        gdef.islands[0] = 1;
                        gdef.islands[1] = 2;
                        gdef.islands[2] = 3;
                        gdef.islands[3] = 4;
                        gdef.islands[4] = 5;
                        gdef.islands[5] = 6;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(400f, 200f);
                        // Three faction-1 wanderers each spawn on their own wander point along y =
                        // 200, at x 400, 500 and 600, with middle arguments of 3.
                        gdef = new GroupDefinition(new Vector2(400f, 200f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(7, 3, VType.M1P_barka);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 200f);
                        gdef = new GroupDefinition(new Vector2(500f, 200f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(5, 3, VType.M2P_cabinFive);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(600f, 200f);
                        gdef = new GroupDefinition(new Vector2(600f, 200f), 50f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(3, 3, VType.M3P_redSpeed);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 2);
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(500f, 180f));
                        command.pathToFollow = path;
                        // Wave 1 has two single-waypoint groups: a faction-0 pilot going from
                        // (900, 200) to (500, 180), and a faction-1 fishing boat going from (100,
                        // 220) to (550, 190).
                        gdef = new GroupDefinition(new Vector2(900f, 200f), 1f, 0, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L6P_pilot);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_kawasaki, 10);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_tube, 20);
                        gdef.creationTime = 9999999f;
                        gdef.wave = 1;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(550f, 190f));
                        command.pathToFollow = path;
                        gdef = new GroupDefinition(new Vector2(100f, 220f), 1f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L3P_fishingBoat);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 20);
                        gdef.wave = 1;
                        gdef.creationTime = 9999999f;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 200f);
                        gdef = new GroupDefinition(new Vector2(100f, 200f), 1f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(5, 0, VType.M2P_cabinFive);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        gdef.wave = 2;
                        gdef.creationTime = 9999999f;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.followOpenPath);
                        path = new Path();
                        path.AddWayPoint(new Vector2(500f, 190f));
                        command.pathToFollow = path;
                        // Wave 3 is a crane trawler heading from (100, 220) to (500, 190).
                        gdef = new GroupDefinition(new Vector2(100f, 220f), 1f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L2P_craneTrawler);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 20);
                        gdef.wave = 3;
                        gdef.creationTime = 9999999f;
                        currentMission.AddGroup(gdef);
                        command = new Command(CommandType.wanderVector);
                        command.wanderVector = new Vector2(500f, 200f);
                        gdef = new GroupDefinition(new Vector2(100f, 200f), 1f, 1, 0, command);
                        gdef.SetMultipliers(1.2f, 1.4f, 1.6f);
                        gdef.AddGroupElements(3, 0, VType.M5N_tank);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 2);
                        gdef.wave = 4;
                        gdef.creationTime = 9999999f;
                        currentMission.AddGroup(gdef);
                        break;
                    }
                // Case 55515 registers dark gray at faction 0 and blue at faction 1, the reverse
                // of the other Navy cases. It holds only one faction-1 pilot at (600, 220) and
                // drunner players at (800, 200).
                case 55515:
                    {
                        currentMission = new Mission(Mtype.AdenIsland, true);
                        currentMission.winCondition = WinCondition.moreHealth;
                        currentMission.AddSide(Config.SideIdNavy);
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddFaction(0, factionNoFireColor.ToVector4());
                        currentMission.AddFaction(1, faction0Color.ToVector4());

                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(600f, 220f), 1f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.L6P_pilot);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 20);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 20);
                        currentMission.AddGroup(gdef);
                        //Player
                        AddHumanPlayers(currentMission, false, VType.M4N_drunner, 3, 0, new Vector2(800, 200), 50f, 0, 0);
                        // Only the pilot precedes the call, so firstPlayerIndex is 1.
                        firstPlayerIndex = currentMission.groups.Count - 4;
                        for (int i = 0; i < 4; i++)
                        {
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_kawasaki, 1);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 2);
                            currentMission.groups[firstPlayerIndex + i].SetPerBoatSpecialWeapon(SWType.sw_tube, 2);
                        }
                        break;
                    }
                // Revenge Wette uses moreMoney with a drop zone at (500, 400) and one faction-0
                // group. AddHumanPlayers is not called, so no player index is computed.
                case 234324: // Revenge Wette
                    {
                        currentMission = new Mission(Mtype.Empty, true);
                        currentMission.winCondition = WinCondition.moreMoney;
                        currentMission.AddDropZone(new Vector2(500, 400), 3, 30000, 8000);
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddSide(Config.SideIdGode);
                        currentMission.AddFaction(0, faction0Color.ToVector4());
                        currentMission.AddFaction(1, factionIslandColor.ToVector4());
                        // Initial units
                        command = new Command(CommandType.sitStill);
                        gdef = new GroupDefinition(new Vector2(300f, 450f), 50f, 0, 0, command);
                        // One barka and one improvised, each with middle argument 1, at (300,
                        // 450).
                        gdef.AddGroupElements(1, 1, VType.M1P_barka);
                        gdef.AddGroupElements(1, 1, VType.S2P_improvised);
                        // SetDependOnUser is called only here, with 0, true and false.
                        gdef.SetDependOnUser(0, true, false);
                        currentMission.AddGroup(gdef);
                        break;
                    }
                // Editor uses Mtype.Editor with winCondition editor. It is the only case that adds
                // the Qalaafe side and registers Color.Green and Color.Red directly instead of the
                // colour locals.
                case 30: // Editor
                    {
                        currentMission = new Mission(Mtype.Editor, true);
                        currentMission.AddSide(Config.SideIdKingAden);
                        currentMission.AddSide(Config.SideIdQalaafe);
                        // winCondition is assigned after the sides here, while every other case
                        // sets it before them.
                        currentMission.winCondition = WinCondition.editor;
                        currentMission.AddFaction(0, Color.Green.ToVector4());
                        currentMission.AddFaction(1, Color.Red.ToVector4());


                        command = new Command(CommandType.sitStill);
                        // A faction-0 group at (50, 250) with float 200, holding one each of five
                        // boat types.
                        gdef = new GroupDefinition(new Vector2(50, 250), 200f, 0, 0, command);
                        gdef.AddGroupElements(1, 0, VType.S1P_guppy);
                        gdef.AddGroupElements(1, 0, VType.M3P_redSpeed);
                        gdef.AddGroupElements(1, 0, VType.M3P_redSpeed_crazy_russian);
                        gdef.AddGroupElements(1, 0, VType.M1P_barka);
                        gdef.AddGroupElements(1, 0, VType.M2P_cabinFive);

                        // controlledByUserIndex is assigned directly only in this case.
                        gdef.controlledByUserIndex = 0;

                        // Every special weapon type used in the method is set here: 2 each of
                        // guided torpedo, torpedo, RPG and guided RPG, and 1 each of mine, guided
                        // mine, kawasaki and tube.
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo_guided, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_torpedo, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_rpg_guided, 2);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine, 1);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_mine_guided, 1);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_kawasaki, 1);
                        gdef.SetPerBoatSpecialWeapon(SWType.sw_tube, 1);
                        currentMission.AddGroup(gdef);

                        command = new Command(CommandType.sitStill);
                        // Faction-1 group at (150, 450) with one red speed and one L7N_FFG and no
                        // special weapons.
                        gdef = new GroupDefinition(new Vector2(150, 450), 200f, 1, 0, command);
                        gdef.AddGroupElements(1, 0, VType.M3P_redSpeed);
                        gdef.AddGroupElements(1, 0, VType.L7N_FFG);
                        currentMission.AddGroup(gdef);

                        break;
                    }
            }
            // Every case, default included, assigns currentMission before its break, which
            // satisfies C#'s definite-assignment check for this return. A new case that breaks
            // without assigning it will not compile.
            return currentMission;
        }
	}
}
