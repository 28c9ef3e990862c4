/*
 * Builds a new map for a requested level type by constructing a Map, sometimes setting its
 * environment, then placing islands and drop zones on it. Most layouts place islands as offsets
 * from a shared origin vector, so a layout can be moved by changing one line. Several levels come
 * as a single-player and a multiplayer pair that reuse the same island offsets under a different
 * origin and change the drop zones. Each call returns a freshly built map, and any type without
 * its own case gets a bare map with nothing placed on it.
 */
using Microsoft.Xna.Framework;

namespace adrift
{
    public partial class ObjectStore : DrawableGameComponent, IObjectStoreInterface
    {
        /// <summary>
        /// Maps an Mtype to a populated Map through one switch; every case returns a separate new
        /// instance, so callers can change the result without touching other maps.
        /// </summary>
        public Map CreateMap(adrift.Mtype type)
        {
            // The compiler accepts the return at the end only because every switch section, the
            // default included, assigns this variable before breaking.
            Map map;
            switch (type)
            {
                case Mtype.AdenIsland:
                    // The local map is declared before the switch, so each case, this one too,
                    // must create a new Map before adding islands to it.
                    map = new Map(new Vector2(1000, 1000));
                    map.environment = EnvType.rocky;

                    // All switch sections share one scope, so this is the only declaration of
                    // origin; the later cases reassign it. Moving or deleting this case would
                    // leave those cases with an undeclared variable. Each of them must still
                    // assign origin before reading it.
                    Vector2 origin = new Vector2(500, 200);

                    // Positions are origin plus an offset, e.g. (500, 200) + (-45, 70) = (455,
                    // 270), so changing origin moves all seven islands together.
                    map.AddIsland(origin + new Vector2(-45.0f, 70.0f), 3.14f, IType.island08_rock, false);
                    map.AddIsland(origin + new Vector2(-130.0f, 40.0f), 0.0f, IType.island04_rock, false);
                    map.AddIsland(origin + new Vector2(55.0f, 60.0f), 0.0f, IType.island05_rock, false);
                    map.AddIsland(origin + new Vector2(130.0f, 30.0f), 0.0f, IType.island11_rock, false);
                    map.AddIsland(origin + new Vector2(-100.0f, -60.0f), 3.14f, IType.island11_rock, false);
                    map.AddIsland(origin + new Vector2(100.0f, -90.0f), 3.14f, IType.island04_rock, false);
                    map.AddIsland(origin + new Vector2(0.0f, -60.0f), 0.0f, IType.island09_rock, false);

                    // Drop zone positions are absolute rather than origin-relative, so moving the
                    // islands by changing origin leaves these two points where they are.
                    map.AddDropZone(new Vector2(480, 50), DropZoneType.specialWeapons);
                    map.AddDropZone(new Vector2(520, 50), DropZoneType.orbs);
                    break;
                // Uses the same island offsets as AdenIsland under a centred origin, with two
                // exceptions: the first island uses the no_dock type, and one island sits at (120,
                // 40) instead of (130, 30).
                case Mtype.AdenIslandMulitplayer:
                    map = new Map(new Vector2(1000, 1000));
                    map.environment = EnvType.rocky;

                    origin = new Vector2(500, 500);

                    map.AddIsland(origin + new Vector2(-45.0f, 70.0f), 3.14f, IType.island08_rock_no_dock, false);
                    map.AddIsland(origin + new Vector2(-130.0f, 40.0f), 0.0f, IType.island04_rock, false);
                    map.AddIsland(origin + new Vector2(55.0f, 60.0f), 0.0f, IType.island05_rock, false);
                    map.AddIsland(origin + new Vector2(120.0f, 40.0f), 0.0f, IType.island11_rock, false);
                    map.AddIsland(origin + new Vector2(-100.0f, -60.0f), 3.14f, IType.island11_rock, false);
                    map.AddIsland(origin + new Vector2(0.0f, -60.0f), 0.0f, IType.island09_rock, false);
                    map.AddIsland(origin + new Vector2(100.0f, -90.0f), 3.14f, IType.island04_rock, false);

                    // The four orb zones sit 350 units from (500, 500) along each axis, one near
                    // each corner, so the layout is symmetric about the centre.
                    map.AddDropZone(new Vector2(150, 150), DropZoneType.orbs);
                    map.AddDropZone(new Vector2(150, 850), DropZoneType.orbs);
                    map.AddDropZone(new Vector2(850, 150), DropZoneType.orbs);
                    map.AddDropZone(new Vector2(850, 850), DropZoneType.orbs);
                    break;
                // Places ten different island types in two rows, at y = 50 and y = 150, spaced 100
                // apart in x, with no origin, environment or drop zones.
                case Mtype.Editor:        
                    map = new Map(new Vector2(1000, 1000));
                    
                    map.AddIsland(new Vector2(100, 50), 0.0f, IType.island08_rock, false);
                    map.AddIsland(new Vector2(100, 150), 0.0f, IType.island09_rock, false);
                    map.AddIsland(new Vector2(200, 150), 0.0f, IType.island04_rock, false);
                    map.AddIsland(new Vector2(300, 150), 0.0f, IType.island05_rock, false);
                    map.AddIsland(new Vector2(400, 150), 0.0f, IType.island11_rock, false);
                    map.AddIsland(new Vector2(200, 50), 0.0f, IType.island07, false);
                    map.AddIsland(new Vector2(300, 50), 0.0f, IType.island10, false);
                    map.AddIsland(new Vector2(400, 50), 0.0f, IType.island03, false);
                    map.AddIsland(new Vector2(500, 50), 0.0f, IType.island01, false);
                    map.AddIsland(new Vector2(600, 50), 0.0f, IType.island02, false);
                    break;
                // Sets no environment, so the map keeps whatever the Map constructor gives it. The
                // origin sits at the left side of the map.
                case Mtype.GodePort:
                    map = new Map(new Vector2(1000, 1000));
                    // Reassigned here instead of declared; see the declaration in the AdenIsland
                    // case.
                    origin = new Vector2(200, 500);

                    map.AddIsland(origin + new Vector2(-80.0f, 0.0f), 0.0f, IType.island02, false);
                    map.AddIsland(origin + new Vector2(0.0f, 80.0f), 0.0f, IType.island03, false);
                    map.AddIsland(origin + new Vector2(90.0f, 40.0f), -1.0f, IType.island07, false);
                    map.AddIsland(origin + new Vector2(100.0f, -60.0f), 0.0f, IType.island01, false);
                    map.AddIsland(origin + new Vector2(-100.0f, 130.0f), 1.5f, IType.island01, false);
                    map.AddIsland(origin + new Vector2(-30.0f, -100.0f), 3.14f, IType.island03, false);

                    // The two orb zones sit at x = 50, 220 units above and below the origin's y of
                    // 500, between the islands and the left edge.
                    map.AddDropZone(new Vector2(50, 720), DropZoneType.orbs);
                    map.AddDropZone(new Vector2(50, 280), DropZoneType.orbs);
                    break;
                // Repeats the six GodePort offsets with the origin moved to (500, 500), which
                // shifts every island 300 units right, e.g. (-80, 0) lands at (420, 500) instead
                // of (120, 500). No drop zones are added.
                case Mtype.GodePortMulitplayer:
                    map = new Map(new Vector2(1000, 1000));
                    origin = new Vector2(500, 500);

                    map.AddIsland(origin + new Vector2(-80.0f, 0.0f), 0.0f, IType.island02, false);
                    map.AddIsland(origin + new Vector2(0.0f, 80.0f), 0.0f, IType.island03, false);
                    map.AddIsland(origin + new Vector2(90.0f, 40.0f), -1.0f, IType.island07, false);
                    map.AddIsland(origin + new Vector2(100.0f, -60.0f), 0.0f, IType.island01, false);
                    map.AddIsland(origin + new Vector2(-100.0f, 130.0f), 1.5f, IType.island01, false);
                    map.AddIsland(origin + new Vector2(-30.0f, -100.0f), 3.14f, IType.island03, false);
                    break;
                // Holds one island and no drop zones.
                case Mtype.WorldRevenge:
                    map = new Map(new Vector2(1000, 1000));
                    map.AddIsland(new Vector2(100, 900), 1.5f, IType.island08_rock, false);
                    break;
                // Uses absolute coordinates mirrored about x = 500: 465 pairs with 535, 400 with
                // 600 and 435 with 565. The block at (500, 760) lies on the mirror line.
                case Mtype.PortKnox:
                    map = new Map(new Vector2(1000, 1000));

                    map.AddIsland(new Vector2(465, 900), -1.57f, IType.island_concrete_block, false);
                    map.AddIsland(new Vector2(535, 900), 1.57f, IType.island_concrete_block, false);

                    map.AddIsland(new Vector2(400, 870), 0.0f, IType.island_concrete_block, false);
                    map.AddIsland(new Vector2(435, 840), 0.0f, IType.island_concrete_block, false);
                    map.AddIsland(new Vector2(400, 810), 0.0f, IType.island_concrete_block, false);
                    map.AddIsland(new Vector2(435, 770), 0.0f, IType.island_concrete_block, false);
                     
                    map.AddIsland(new Vector2(600, 870), 0.0f, IType.island_concrete_block, false);
                    map.AddIsland(new Vector2(565, 840), 0.0f, IType.island_concrete_block, false);
                    map.AddIsland(new Vector2(600, 810), 0.0f, IType.island_concrete_block, false);
                    map.AddIsland(new Vector2(565, 770), 0.0f, IType.island_concrete_block, false);
                     
                    map.AddIsland(new Vector2(500, 760), 1.57f, IType.island_concrete_block, false);

                    // The two zones are mirrored about x = 500 at y = 960, but they are of
                    // different types.
                    map.AddDropZone(new Vector2(580, 960), DropZoneType.orbs);
                    map.AddDropZone(new Vector2(420, 960), DropZoneType.specialWeapons);
                    break;
                case Mtype.PortKnoxMulitplayer:
                    // Repeats the PortKnox block layout moved up by 330 in y, e.g. 900 becomes 570
                    // and 760 becomes 430; the x values are unchanged.
                    map = new Map(new Vector2(1000, 1000));

                    map.AddIsland(new Vector2(465, 570), -1.57f, IType.island_concrete_block, false);
                    map.AddIsland(new Vector2(535, 570), 1.57f, IType.island_concrete_block, false);

                    map.AddIsland(new Vector2(400, 540), 0.0f, IType.island_concrete_block, false);
                    map.AddIsland(new Vector2(435, 510), 0.0f, IType.island_concrete_block, false);
                    map.AddIsland(new Vector2(400, 480), 0.0f, IType.island_concrete_block, false);
                    map.AddIsland(new Vector2(435, 440), 0.0f, IType.island_concrete_block, false);

                    map.AddIsland(new Vector2(600, 540), 0.0f, IType.island_concrete_block, false);
                    map.AddIsland(new Vector2(565, 510), 0.0f, IType.island_concrete_block, false);
                    map.AddIsland(new Vector2(600, 480), 0.0f, IType.island_concrete_block, false);
                    map.AddIsland(new Vector2(565, 440), 0.0f, IType.island_concrete_block, false);

                    map.AddIsland(new Vector2(500, 430), 1.57f, IType.island_concrete_block, false);

                    // Instead of two mixed zones near one edge, four orb zones are placed,
                    // mirrored about both x = 500 and y = 500 (630 and 370 are each 130 from the
                    // centre).
                    map.AddDropZone(new Vector2(580, 630), DropZoneType.orbs);
                    map.AddDropZone(new Vector2(420, 630), DropZoneType.orbs);

                    map.AddDropZone(new Vector2(580, 370), DropZoneType.orbs);
                    map.AddDropZone(new Vector2(420, 370), DropZoneType.orbs);
                    break;
                // Sets the lava environment and puts the origin near the bottom-right corner.
                case Mtype.JijiggaPort:
                    map = new Map(new Vector2(1000, 1000));
                    map.environment = EnvType.lava;

                    origin = new Vector2(800, 800);

                    // With origin (800, 800), this island lands at (720, 800), and the block at
                    // offset (100, -60) lands at (900, 740).
                    map.AddIsland(origin + new Vector2(-80.0f, 0.0f), 0.0f, IType.island09_rock, false);
                    map.AddIsland(origin + new Vector2(-40.0f, -90.0f), 0.0f, IType.island10, false);
                    map.AddIsland(origin + new Vector2(50.0f, -100.0f), -1.0f, IType.island02, false);
                    map.AddIsland(origin + new Vector2(60.0f, 0.0f), 0.0f, IType.island03, false);
                    map.AddIsland(origin + new Vector2(-10.0f, 100.0f), 2.0f, IType.island01, false);

                    map.AddIsland(origin + new Vector2(50.0f, 70.0f), 1.1f, IType.island_concrete_block, false);
                    map.AddIsland(origin + new Vector2(-140.0f, 40.0f), 0.0f, IType.island_concrete_block, false);
                    map.AddIsland(origin + new Vector2(-110.0f, -80.0f), 0.8f, IType.island_concrete_block, false);
                    map.AddIsland(origin + new Vector2(100.0f, -60.0f), 0.0f, IType.island_concrete_block, false);

                    // Both orb zones lie in the corner beyond the origin, mirrored across the
                    // diagonal where x equals y.
                    map.AddDropZone(new Vector2(900, 950), DropZoneType.orbs);
                    map.AddDropZone(new Vector2(950, 900), DropZoneType.orbs);
                    break;
                // Uses the JijiggaPort offsets around the centre, except one concrete block sits
                // at (-100, 80) instead of (-140, 40). No drop zones are added.
                case Mtype.JijiggaPortMultiplayer:
                    map = new Map(new Vector2(1000, 1000));
                    map.environment = EnvType.lava;

                    origin = new Vector2(500, 500);

                    map.AddIsland(origin + new Vector2(-80.0f, 0.0f), 0.0f, IType.island09_rock, false);
                    map.AddIsland(origin + new Vector2(-40.0f, -90.0f), 0.0f, IType.island10, false);
                    map.AddIsland(origin + new Vector2(50.0f, -100.0f), -1.0f, IType.island02, false);
                    map.AddIsland(origin + new Vector2(60.0f, 0.0f), 0.0f, IType.island03, false);
                    map.AddIsland(origin + new Vector2(-10.0f, 100.0f), 2.0f, IType.island01, false);

                    map.AddIsland(origin + new Vector2(50.0f, 70.0f), 1.1f, IType.island_concrete_block, false);
                    map.AddIsland(origin + new Vector2(-100.0f, 80.0f), 0.0f, IType.island_concrete_block, false);
                    map.AddIsland(origin + new Vector2(-110.0f, -80.0f), 0.8f, IType.island_concrete_block, false);
                    map.AddIsland(origin + new Vector2(100.0f, -60.0f), 0.0f, IType.island_concrete_block, false);

                    break;

                // The offsets follow the JijiggaPortMultiplayer layout with most x offsets
                // doubled, e.g. -80 becomes -160 and 50 becomes 100, which spreads the islands
                // wider around the centre.
                case Mtype.DemoMap:
                    map = new Map(new Vector2(1000, 1000));
                    map.environment = EnvType.rocky;

                    origin = new Vector2(500, 500);

                    map.AddIsland(origin + new Vector2(-160.0f, 0.0f), 0.0f, IType.island09_rock, false);
                    map.AddIsland(origin + new Vector2(-80.0f, -90.0f), 0.0f, IType.island10, false);
                    map.AddIsland(origin + new Vector2(100.0f, -100.0f), -1.0f, IType.island02, false);
                    map.AddIsland(origin + new Vector2(120.0f, 0.0f), 0.0f, IType.island03, false);
                    map.AddIsland(origin + new Vector2(-20.0f, 100.0f), 2.0f, IType.island01, false);

                    map.AddIsland(origin + new Vector2(100.0f, 70.0f), 1.1f, IType.island_concrete_block, false);
                    map.AddIsland(origin + new Vector2(-200.0f, 80.0f), 0.0f, IType.island_concrete_block, false);
                    map.AddIsland(origin + new Vector2(-210.0f, -80.0f), 0.8f, IType.island_concrete_block, false);
                    map.AddIsland(origin + new Vector2(200.0f, -60.0f), 0.0f, IType.island_concrete_block, false);

                    // Drop zones come in pairs 40 apart in x. The orb pair sits 60 units above the
                    // centre's y and the special weapons pair 60 below it, both near x = 300.
                    map.AddDropZone(new Vector2(320, 440), DropZoneType.orbs);
                    map.AddDropZone(new Vector2(280, 440), DropZoneType.orbs);

                    map.AddDropZone(new Vector2(320, 560), DropZoneType.specialWeapons);
                    map.AddDropZone(new Vector2(280, 560), DropZoneType.specialWeapons);
                    break;
                // Any other Mtype value, including one added later without a case, gets an empty
                // map instead of an exception.
                default:
                    map = new Map(new Vector2(1000, 1000));
                    break;
            }
            // Never null, because each branch above constructs a new Map.
            return map;
        }
    }
}
