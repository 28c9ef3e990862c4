/*
 * Builds a fresh VesselType for a requested VType, choosing one hard-coded table in a single
 * switch. Each case first calls the VesselType constructor with the type, a content path, fifteen
 * numeric settings, an engine sound effect and three flags. It then fills the instance through
 * AddSphere, AddShootingPosition, AddBoard and AddFireLocation calls. The method reads and writes
 * no ObjectStore fields, so callers need no call order, and each call allocates its own object.
 * Any VType without a case of its own falls through the default label into the S1P_guppy table.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace adrift
{
    public partial class ObjectStore : DrawableGameComponent, IObjectStoreInterface
    {
        /// <summary>
        /// Every call runs the matching case and returns a new VesselType, so two calls for the
        /// same VType give two separate instances built from the same literals. All figures are
        /// literals inside the cases. Several cases repeat another case's numbers: the three L5C
        /// tanker cases, the two L7N cases, the two M3P cases, and S2P with S3N. Editing one of
        /// those cases does not change its twin, so a change meant for all of them has to be copied
        /// by hand.
        /// </summary>
        public VesselType CreateVessel(VType type)
        {
            // The local starts unassigned. The final return compiles only because every switch
            // section assigns it before its break, and that includes the section carrying the
            // default label. Without that default, some VType values would reach the return with
            // the variable never set, and the compiler would reject the method.
            VesselType returnType;
            // C# picks a section by exact VType value, so the order of the cases below does not
            // change which one runs. The one exception is the default label, which shares the
            // S1P_guppy section further down.
            switch (type)
            {
                    
                    // ID1_empty passes an empty model path and zero for its first four numeric
                    // settings. Its fifth setting is 1 and its sixth is 0. Of the three flags it
                    // sets only the first.
                    case VType.ID1_empty:
                        //VH          name                              ms      Hh      Ho      Hl        Dw      Aw          As       Gw      Gs        Display Name  MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect     Door Button Radar      
                        returnType = new VesselType(VType.ID1_empty,    "",                             	
                                                                         0.0f,   0.0f,   0.0f,   0.0f,    1f,         0f,         1f,         5f,    50f,            -1f,           1,           0f,      2f,        0,       0,           SoundEffectTypes.engine_s,   true, false, false);
                        // In every table the first AddSphere argument is either -1 or a group
                        // number starting at 0. Each run of numbered entries is introduced by its
                        // own -1 entry, and groups appear in increasing order. Here the -1 entry
                        // and the group-0 entry share all other values, with a fourth argument of
                        // 3.
                        returnType.AddSphere(-1, 0, 0, 3, false, -1, -1);
                        returnType.AddSphere(0, 0, 0, 3, false, -1, -1);
                        // This shooting position has zero for both its fourth and fifth arguments.
                        // The single guns of ID2, ID3, ID4, M1P and S1P do the same. So do the
                        // second guns of M2P, M3P_redSpeed, M4N and L8C. Paired side guns
                        // elsewhere use non-zero, opposite-signed values instead.
                        returnType.AddShootingPosition(0, 0, 8, 0, 0, GType.m249);
                        returnType.AddFireLocation(new Vector3(0, 1, 1));
                        break;
                    // ID2_pole reuses ID1_empty's sphere, gun and fire-location values exactly, so
                    // the two differ only in the constructor call. The differences are a real
                    // model path, a first setting of 120 instead of 0, a fifth of 100 instead of
                    // 1, a sixth of 0.5 instead of 0, and the second flag switched on.
                    case VType.ID2_pole:
                        //VH          name                              ms      Hh      Ho      Hl        Dw      Aw          As         Gw      Gs        Display Name  MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect     Door Button   Radar       
                        returnType = new VesselType(VType.ID2_pole,    "models\\boats\\ID2_pole",                             	
                                                                         120f,   0f,     0f,     0.0f,    100f,    0.5f,       1f,         5f,    50f,            -1f,           1,           0f,      2f,        0,       0,           SoundEffectTypes.engine_s,    true,   true, false);
                        returnType.AddSphere(-1, 0, 0, 3, false, -1 ,-1);
                        returnType.AddSphere(0, 0, 0, 3, false, -1 ,-1);
                        returnType.AddShootingPosition(0, 0, 8, 0, 0, GType.m249);
                        returnType.AddFireLocation(new Vector3(0, 1, 1));
                        break;

                    // ID3_shortPier is the only ID-prefixed table with a positive tenth numeric
                    // setting (500) and with the third flag on. Its flags are false, true, true,
                    // the same as every L-prefixed table rather than its ID neighbours. It also
                    // has the largest ninth setting of the ID entries, 400.
                    case VType.ID3_shortPier:
                    //VH            name                              ms      Hh      Ho      Hl        Dw      Aw          As       Gw      Gs        Display Name  MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect     Door Button Radar      
                        returnType = new VesselType(VType.ID3_shortPier,    "models\\boats\\ID3_shortPier",	
                                                                         5f,   0f,     0f,      0.0f,    
                                                                         100f, 0.5f,   1f,      5f,    400f,            500f,           1,           0f,      2f,        0,       0,   SoundEffectTypes.engine_s,     false,   true, true);
                        // Across every table, a -1 entry's fourth argument is at least as large as
                        // that of each numbered entry after it, up to the next -1. Here 4.5 is
                        // followed by 4. In ID1, ID2 and ID4 the -1 and group-0 values are equal
                        // at 3.
                        returnType.AddSphere(-1, 0, 0, 4.5f, false, -1, -1);
                        // This is the only sphere in the ID tables with a non-negative sixth
                        // argument, 0, and the table has exactly one shooting position. The same
                        // pairing of non-negative sphere values with the count of
                        // AddShootingPosition calls shows up in the larger tables below.
                        returnType.AddSphere(0, 0, 0, 4f, false, 0, -1);
                        returnType.AddShootingPosition(0, 0, 8, 0, 0, GType.gunrock_pier);
                        // The two boarding entries here differ in all three arguments: 1.8/35/12
                        // and -1.5/15/8. In the L tables each boarding pair differs only in the
                        // sign of the first argument.
                        returnType.AddBoard(1.8f, 35, 12);
                        returnType.AddBoard(-1.5f, 15, 8);
                        returnType.AddFireLocation(new Vector3(0, 1, 1));

                        break;

                    // ID4_hut uses a sixth numeric setting of 6, against 0.5 for ID2 and ID3, and
                    // a ninth of 250. Its gun type is plain gunrock, where ID3 uses gunrock_pier.
                    case VType.ID4_hut:
                        //VH          name                              ms      Hh      Ho      Hl        Dw        Aw       As           Gw      Gs        Display Name  MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect     Door Button  Radar      
                        returnType = new VesselType(VType.ID4_hut,    "models\\boats\\ID4_hut",                	
                                                                         0.4f,   0f,     0f,     0.0f,    
                                                                         100f,    6f,       1f,        5f,    250f,            -1f,           1,           0f,      2f,        0,       0,   SoundEffectTypes.engine_s,     true,   true, false);
                        returnType.AddSphere(-1, 0, 0, 3, false, -1 ,-1);
                        returnType.AddSphere(0, 0, 0, 3, false, -1 ,-1);
                        // The gun's third argument is 0.1, where ID1, ID2 and ID3 use 8. All other
                        // arguments except the gun type match theirs.
                        returnType.AddShootingPosition(0, 0, 0.1f, 0, 0, GType.gunrock);
                        returnType.AddFireLocation(new Vector3(0, 1, 1));

                        break;
                    

                    

                    // L1C_cargo has six sphere groups numbered 0 to 5, more than any other table.
                    // Every one of its spheres passes true as the fifth argument. Its fifteenth
                    // numeric setting of -40 is the lowest value that setting takes anywhere. Its
                    // first setting, 500, is the largest first setting in the file.
                    case VType.L1C_cargo:
                            //VH          name                              ms      Hh      Ho      Hl        Dw     Aw       As        Gw      Gs         Display Name  MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect     Door Button   Radar      
                        returnType = new VesselType(VType.L1C_cargo,    "models\\bigboats\\L1C_cargo",                          500f,   20f,    30f,    4f,      200000f,   2f,      7.5f,       40f,    2000f,            500f,           30000f,           60f,      1.3f,        14,       -40,  SoundEffectTypes.engine_xl,    false,   true, true);
                        // collision aproximation:
                        returnType.AddSphere(-1,    MathHelper.Pi,   21.5f, 12f, true,     -1, -1);
                        // Within group 0 the third argument steps down 30, 25, 20, 15 while the
                        // fourth grows 3, 5, 7, 7.5. All four sit beside the -1 entry at 21.5,
                        // whose fourth argument of 12 exceeds each of theirs.
                        returnType.AddSphere(0,     MathHelper.Pi,   30f,   3f, true,      -1, -1);
                        returnType.AddSphere(0,     MathHelper.Pi,   25f,   5f, true,      -1, -1);
                        // Both this sphere and the next carry 0 and 1 as their last two arguments.
                        // Further down, 2/3 and 4/5 appear in groups 2 and 5. The non-negative
                        // values therefore run 0 to 5, the same count as the six
                        // AddShootingPosition calls below.
                        returnType.AddSphere(0,     MathHelper.Pi,   20f,   7f, true,      0, 1);
                        returnType.AddSphere(0,     MathHelper.Pi,   15f,   7.5f, true,      0, 1);
                        returnType.AddSphere(-1,    MathHelper.Pi,    5f, 10, true,        -1, -1);
                        //
                        returnType.AddSphere(1,     MathHelper.Pi,   10f, 7.5f, true,     -1, -1);
                        returnType.AddSphere(1,     MathHelper.Pi,    5f, 7.5f, true,     -1, -1);
                        // The second argument switches from MathHelper.Pi to 0 inside group 1, so
                        // a group is not tied to one value of it. From here to the end of this
                        // table every sphere uses 0.
                        returnType.AddSphere(1,     0,                0f, 7.5f, true,     -1, -1);
                        returnType.AddSphere(-1,    0,                8f,  10, true,       -1, -1);
                        //
                        returnType.AddSphere(2,     0f,               5f,  7.5f, true,     -1, -1);
                        // Group 2's second sphere carries the 2/3 values. Like the 0/1 and 4/5
                        // spheres, it is one of the numbered spheres rather than a -1 entry.
                        returnType.AddSphere(2,     0f,              10f,  7.5f, true,      2, 3);
                        returnType.AddSphere(-1,    0f,              20f,   10f, true,      -1, -1);
                        //
                        returnType.AddSphere(3,     0f,              15f,  7.5f, true,     -1, -1);
                        returnType.AddSphere(3,     0f,              20f,  7.5f, true,      -1, -1);
                        returnType.AddSphere(3,     0f,              25f,  7.5f, true,     -1, -1);
                        returnType.AddSphere(-1,    0f,              33f,   10f, true,     -1, -1);
                        //
                        returnType.AddSphere(4,     0f,              30f,  7.5f, true,     -1, -1);
                        returnType.AddSphere(4,     0f,              35f,  7.5f, true,     -1, -1);
                        returnType.AddSphere(-1,    0f,              50f, 12.5f, true,      -1, -1);
                        //
                        returnType.AddSphere(5,     0f,              40f,  7.5f, true,      -1, -1);
                        // Group 5 is the longest group here, at five spheres. Its third argument
                        // climbs from 40 to 60 while the fourth shrinks from 7.5 to 3.2. The 4/5
                        // values sit on its second sphere.
                        returnType.AddSphere(5,     0f,              45f,  7.5f, true,      4, 5);
                        returnType.AddSphere(5,     0f,              50f,  7f, true,      -1, -1);
                        returnType.AddSphere(5,     0f,              55f,  6f, true,      -1, -1);
                        returnType.AddSphere(5,     0f,              60f,  3.2f, true,      -1, -1);
                        // shooting positions
                        returnType.AddShootingPosition(2.83f, 20, 6, 2.8f, 0.65f, GType.rusty_triangle);
                        // This gun mirrors the one above. The first argument is negated, and the
                        // fourth and fifth are swapped and negated, so (2.8, 0.65) becomes (-0.65,
                        // -2.8). The pairs at second arguments 12.9 and 45 follow the same rule.
                        returnType.AddShootingPosition(-2.83f, 20, 6, -0.65f, -2.8f, GType.rusty_triangle);
                        returnType.AddShootingPosition(0.55f, 12.9f, 6, 2.85f, 0.4f, GType.rusty_triangle);
                        returnType.AddShootingPosition(-0.55f, 12.9f, 6, -0.4f, -2.85f, GType.rusty_triangle);
                        returnType.AddShootingPosition(0.14f, 45, 6, 2.9f, 0.25f, GType.rusty_triangle);
                        returnType.AddShootingPosition(-0.14f, 45, 6, -0.25f, -2.9f, GType.rusty_triangle);
                        //boarding:
                        returnType.AddBoard(2, 22 , 10);
                        // Boarding points on this table come as a pair that differ only in the
                        // sign of the first argument, 2 and -2.
                        returnType.AddBoard(-2, 22 , 10);
                        // fire locations:
                        returnType.AddFireLocation(new Vector3(-15, 15, 4));
                        // Fire locations are plain Vector3 values with no index tying them to the
                        // spheres or guns. This table adds two of them.
                        returnType.AddFireLocation(new Vector3(30, 9, 3));
                        break;
                        
                    // L2P_craneTrawler passes false as every sphere's fifth argument, the opposite
                    // of L1C_cargo. Its constructor has a first setting of 12, a sixth of 4.3, an
                    // eleventh of 25000 and a fourteenth of 15.
                    case VType.L2P_craneTrawler:

                        //VH           name                              ms      Hh      Ho      Hl        Dw     Aw       As       Gw      Gs          Display Name  MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect     Door Button  Radar      
                        returnType = new VesselType(VType.L2P_craneTrawler,    "models\\bigboats\\L2P_craneTrawler", 
                                                                         12f,   20f,    30f,    7f,      120000f,   4.3f,      7.5f,       40f,    1000f,            500f,           25000f,           23f,      0.7f,        15,       -19,  SoundEffectTypes.engine_xl,      false,   true, true);
                        // for collision approximation:
                        returnType.AddSphere(-1,     MathHelper.Pi,       14.799995f, 5.100001f, false,     -1, -1);
                        // Non-negative last-argument values in this table run 0 to 4. They are 3/4
                        // on this sphere, 1/2 on the group-2 sphere at 5, and a lone 0 on the last
                        // sphere. That matches the five AddShootingPosition calls below.
                        returnType.AddSphere(0,      MathHelper.Pi,       14.399998f, 4.6000004f, false,      3, 4);
                        returnType.AddSphere(-1,     MathHelper.Pi,       8f,  8f, false,         -1, -1);
                        returnType.AddSphere(1,      MathHelper.Pi,       10f, 5f, false,         -1, -1);
                        returnType.AddSphere(1,      MathHelper.Pi,        5f, 5f, false,         -1, -1);
                        returnType.AddSphere(-1,     0,                    2f, 8f, false,         -1, -1);
                        //
                        returnType.AddSphere(2,      0,                    0f, 5.5f, false,       -1, -1);
                        returnType.AddSphere(2,      0,                    5f, 5.5f, false,        1, 2);
                        returnType.AddSphere(-1,     0,                   12f, 8f, false,        -1, -1);
                        //
                        returnType.AddSphere(3,      0,                   10f, 5f, false,        -1, -1);
                        returnType.AddSphere(3,      0,                   15f, 4.5f, false,      -1, -1);
                        returnType.AddSphere(3,      0,                 17.5f, 4f, false,        -1, -1);
                        returnType.AddSphere(-1,     0,                   21f, 5f, false,       -1, -1);
                        //
                        returnType.AddSphere(4,      0,                   20f, 3f, false,     -1, -1);
                        returnType.AddSphere(4,      0,                   23f, 2f, false,      0, -1);

                        // shooting positions
                        returnType.AddShootingPosition(0, 24, 5.5f, 2.35f, -2.35f, GType.m249);
                        // The ±0.6 side guns share second argument 7 and third argument 2, and
                        // follow the mirror rule: (2.8, 0.5) becomes (-0.5, -2.8). The centre m249
                        // at second argument 24 uses the symmetric pair 2.35 and -2.35.
                        returnType.AddShootingPosition(0.6f, 7, 2, 2.8f, 0.5f, GType.gunrock);
                        returnType.AddShootingPosition(-0.6f, 7, 2, -0.5f, -2.8f, GType.gunrock);
                        returnType.AddShootingPosition(2.98f, 15.4f, 2.4f, -2.6f, -5.5f, GType.gunrock);
                        returnType.AddShootingPosition(-2.98f, 15.4f, 2.4f, -0.55f, -3.3f, GType.gunrock);
                        //boarding:
                        returnType.AddBoard(2, 16 , 10);
                        returnType.AddBoard(-2, 16 , 10);
                        // fire locations:
                        returnType.AddFireLocation(new Vector3(-8, 3, 3));
                        returnType.AddFireLocation(new Vector3(17, 5, 3));
                        break;
                        
                    // L3P_fishingBoat shares most constructor figures with L2P_craneTrawler. It
                    // differs in the first setting (5.5 against 12), the sixth (4 against 4.3),
                    // the eleventh (20000 against 25000) and the fourteenth (13 against 15).
                    case VType.L3P_fishingBoat:

                        //VH             name                              ms      Hh      Ho      Hl        Dw     Aw       As        Gw      Gs        Display Name  MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect     Door Button   Radar      
                        returnType = new VesselType(VType.L3P_fishingBoat,    "models\\bigboats\\L3P_fishingBoat",	     
                                                                         5.5f,   20f,    30f,    7f,      120000f,   4f,      7.5f,       40f,    1000f,            500f,           20000f,           23f,      0.7f,         13,       -19,        SoundEffectTypes.engine_xl,      false,   true, true);
                        // for collision aproximation
                        returnType.AddSphere(-1,     MathHelper.Pi,       8f,  7f, false,       -1, -1);
                        // Group 0 continues past the empty comment marker with two more spheres at
                        // 9 and 5, so the markers in these lists do not separate groups. Only the
                        // first numeric argument does.
                        returnType.AddSphere(0,      MathHelper.Pi,      12f,  3f, false,        1, -1);
                        //
                        returnType.AddSphere(0,      MathHelper.Pi,       9f,  4f, false,       -1, -1);
                        returnType.AddSphere(0,      MathHelper.Pi,       5f,  5f, false,       -1, -1);
                        returnType.AddSphere(-1,     0,                   2f,  8f, false,       -1, -1);
                        //
                        returnType.AddSphere(1,      0,                   0f,  5.5f, false,      -1, -1);
                        // The 2/3 values here, the lone 1 above and the lone 0 on the last sphere
                        // give values 0 to 3. That matches the four guns added below.
                        returnType.AddSphere(1,      0,                   5f,  5.5f, false,      2,  3);
                        returnType.AddSphere(-1,     0,                  12f,  8f, false,       -1, -1);
                        //
                        returnType.AddSphere(2,      0,                  10f,  5.5f, false,      -1, -1);
                        returnType.AddSphere(2,      0,                  15f,  4.5f, false,      -1, -1);
                        returnType.AddSphere(2,      0,                 17.5f,  4f, false,       -1, -1);
                        returnType.AddSphere(-1,     0,                  21f,  5f, false,        -1, -1);
                        //
                        returnType.AddSphere(3,      0,                  20f,  3f, false,        -1, -1);
                        returnType.AddSphere(3,      0,                  23f,  2f, false,         0, -1);

                        // shooting positions
                        returnType.AddShootingPosition(0, 24, 4.100001f, 2.35f, -2.35f, GType.m249);
                        // A second centre m249 sits at second argument -13. Its fourth and fifth
                        // values, -1.15 and -5.25, are both negative, while the gun at 24 uses the
                        // symmetric 2.35 and -2.35.
                        returnType.AddShootingPosition(0, -13, 3.3000016f, -1.15f, -5.25f, GType.m249);
                        returnType.AddShootingPosition(0.6f, 7, 3, 2.8f, 0.5f, GType.gunrock);
                        returnType.AddShootingPosition(-0.6f, 7, 3, -0.5f, -2.8f, GType.gunrock);
                        //boarding:
                        returnType.AddBoard(1.5f, 16 , 10);
                        returnType.AddBoard(-1.5f, 16 , 10);
                        // fire locations:
                        returnType.AddFireLocation(new Vector3(-3, 7.5f, 3));
                        returnType.AddFireLocation(new Vector3(17, 5, 3));
                        break;
                        
                    // L4N_destroyer has five sphere groups of exactly three spheres each. Every
                    // one of its seven guns uses slim_military_turret.
                    case VType.L4N_destroyer:

                        //VH           name                              ms      Hh      Ho      Hl        Dw     Aw       As        Gw      Gs          Display Name    MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect     Door Button   Radar      
                        returnType = new VesselType(VType.L4N_destroyer,    "models\\bigboats\\L4N_destroyer",	                
                                                                        0.07f,   20f,    30f,    9f,      200000f,   4.9f,      5.5f,       50f,    2000f,            1500f,           15000f,           36f,      0.7f,            13, -19,        SoundEffectTypes.engine_xl,      false,   true, true);
                        // for collision aproximation
                        returnType.AddSphere(-1,     MathHelper.Pi,       8.6f,  7f, false,       -1, -1);
                        // Non-negative last-argument values run 0 to 6 here. They are 5/6 on this
                        // sphere, 3/4 and 4/3 on two group-1 spheres, 1/2 in group 3, and a lone 0
                        // on the last sphere. That is the same count as the seven guns below.
                        returnType.AddSphere(0,      MathHelper.Pi,      11.6f,  3.9f, false,      5, 6);
                        returnType.AddSphere(0,      MathHelper.Pi,      9f,  4.1f, false,       -1, -1);
                        returnType.AddSphere(0,      MathHelper.Pi,       5f,  4.5f, false,       -1, -1);
                        returnType.AddSphere(-1,     0,                   2f,  8f, false,       -1, -1);
                        //
                        returnType.AddSphere(1,     -MathHelper.Pi,       2f, 4.7f, false,      -1, -1);
                        returnType.AddSphere(1,      0,                   2.1f, 4.9f, false,       3, 4);
                        returnType.AddSphere(1,      0,                   6f,  5f, false,          4, 3);
                        returnType.AddSphere(-1,     0,                  13.1f,  8f, false,      -1, -1);
                        returnType.AddSphere(2,      0,                   9.3f,  5.1f, false,     -1, -1);
                        returnType.AddSphere(2,      0,                  13.5f,    5.1f, false,  -1, -1);
                        returnType.AddSphere(2,      0,                  17.4f, 5.1f, false,     -1, -1);
                        returnType.AddSphere(-1,     0,                    23f,  7.3f, false,    -1, -1);
                        returnType.AddSphere(3,      0,                  20f,  5.1f, false,      -1, -1);
                        returnType.AddSphere(3,      0,                  23.3f, 5f, false,      1, 2);
                        returnType.AddSphere(3,      0,                  26.5f, 4.6f, false,     -1, -1);
                        returnType.AddSphere(-1,     0,                  32.6f,  5.8f, false,   -1, -1);
                        returnType.AddSphere(4,      0,                  29.6f,  3.9f, false,   -1, -1);
                        returnType.AddSphere(4,      0,                   32.9f, 3f, false,     -1, -1);
                        returnType.AddSphere(4,      0,                   36f,      1.9f, false, 0, -1);

                        // shooting positions
                        returnType.AddShootingPosition(0, 35.4f, 2.7f, 2.35f, -2.35f, GType.slim_military_turret);
                        // The guns pair by the sign of the first argument and follow the mirror
                        // rule. At 23.2, (2.7, 0.3) becomes (-0.3, -2.7). The widest pair, at
                        // ±2.95, uses (4.1, 0.45) and (-0.45, -4.1).
                        returnType.AddShootingPosition(0.15f, 23.2f, 2, 2.7f, 0.3f, GType.slim_military_turret);
                        returnType.AddShootingPosition(-0.15f, 23.2f, 2, -0.3f, -2.7f, GType.slim_military_turret);
                        returnType.AddShootingPosition(0.9f, 4.2f, 2, 2.7f, 0.5f, GType.slim_military_turret);
                        returnType.AddShootingPosition(-0.9f, 4.2f, 2, -0.5f, -2.7f, GType.slim_military_turret);
                        returnType.AddShootingPosition(2.95f, 14.5f, 1.3f, 4.1f, 0.45f, GType.slim_military_turret);
                        returnType.AddShootingPosition(-2.95f, 14.5f, 1.3f, -0.45f, -4.1f, GType.slim_military_turret);
                        //boarding:
                        returnType.AddBoard(1.5f, 16 , 10);
                        returnType.AddBoard(-1.5f, 16 , 10);
                        // fire locations:
                        returnType.AddFireLocation(new Vector3(-3, 3, 4));
                        returnType.AddFireLocation(new Vector3(17, 5, 3));

                        break;
                        
                    // Three cases load the same L5C_tanker model path and pass identical
                    // constructor figures except the tenth numeric setting. That setting is 1100
                    // here, 300 for L5C_tanker_koth and 500 for L5C_tanker. This case is also the
                    // only one of the three passing false as every sphere's fifth argument.
                    case VType.L5C_tanker_destroyable:

                        //VH           name                              ms          Hh      Ho      Hl        Dw     Aw       As        Gw         Gs      Display Name    MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect     Door Button   Radar      
                        returnType = new VesselType(VType.L5C_tanker_destroyable,    "models\\bigboats\\L5C_tanker",				
                                                                         255.9851f,   20f,    30f,    4f,      200000f,   6.9f,      7.5f,       40f,    1000f,          1100f,           30000f,           40f,      0.9f,            25, -20,        SoundEffectTypes.engine_xl,      false,   true, true);
                        // for collision aproximation
                        returnType.AddSphere(-1,     -MathHelper.Pi,       17.8f,  8f, false,       -1, -1);
                        // The sphere list matches L5C_tanker's entry for entry apart from the
                        // false flags. That includes the 0/1, 2/3 and 4/5 values, which cover the
                        // six guns below.
                        returnType.AddSphere(0,      -MathHelper.Pi,      15.7f,  6.8f, false,          0, 1);
                        returnType.AddSphere(0,      -MathHelper.Pi,       21f,  4.7f, false,       -1, -1);
                        returnType.AddSphere(-1,     MathHelper.Pi,       6.4f,  10, false,       -1, -1);
                        //
                        returnType.AddSphere(1,      MathHelper.Pi,       10.1f,  7.3f, false,      -1, -1);
                        returnType.AddSphere(1,     -MathHelper.Pi,         3.3f, 7.3f, false,      -1, -1);
                        returnType.AddSphere(-1,     0,                   6.1f,  10, false,         -1, -1);
                        //
                        returnType.AddSphere(2,      0,                   3.2f,  7.3f, false,       -1, -1);
                        returnType.AddSphere(2,      0,                   8.8f,  7.3f, false,        2, 3);
                        returnType.AddSphere(-1,     0,                  20f,  10, false,           -1, -1);
                        //
                        returnType.AddSphere(3,      0,                  16.6f,  7.3f, false,      -1, -1);
                        returnType.AddSphere(3,      0,                   22.9f,  7.3f, false,      -1, -1);
                        returnType.AddSphere(-1,     0,                  30f,  10, false,          -1, -1);
                        //
                        returnType.AddSphere(4,      0,                  27.2f,  7.3f, false,      -1, -1);
                        returnType.AddSphere(4,      0,                   32.8f,    7.3f, false,  4, 5);

                        // shooting positions
                        returnType.AddShootingPosition(2.88f, 18.9f, 2.7f, 3.1f, 0.5f, GType.stick_turret);
                        // The six guns, two boarding entries and three fire locations are the same
                        // values L5C_tanker uses.
                        returnType.AddShootingPosition(-2.88f, 18.9f, 2.7f, -0.5f, -3.1f, GType.stick_turret);
                        returnType.AddShootingPosition(0.6f, 12.5f, 2.7f, 3f, 0.1f, GType.stick_turret);
                        returnType.AddShootingPosition(-0.6f, 12.5f, 2.7f, -0.1f, -3f, GType.stick_turret);
                        returnType.AddShootingPosition(0.21f, 32.8f, 2.7f, 3f, -0.35f, GType.stick_turret);
                        returnType.AddShootingPosition(-0.21f, 32.8f, 2.7f, 0.35f, -3f, GType.stick_turret);
                        //boarding:
                        returnType.AddBoard(2, 21 , 10);
                        returnType.AddBoard(-2, 21 , 10);
                        // fire locations:
                        returnType.AddFireLocation(new Vector3(-4, 4, 4));
                        returnType.AddFireLocation(new Vector3(8, 4, 4));
                        returnType.AddFireLocation(new Vector3(22, 4, 4));


                        break;

                        // L5C_tanker_koth keeps the tanker's sphere positions and true flags. It
                        // spreads the last-argument values over 0 to 9 so that they match ten guns
                        // instead of six.
                        case VType.L5C_tanker_koth:

                        //VH           name                              ms     Hh      Ho      Hl      Dw     Aw       As        Gw      Gs        Display Name    MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect     Door Button   Radar      
                        returnType = new VesselType(VType.L5C_tanker_koth,    "models\\bigboats\\L5C_tanker",				
                                   255.9851f,   20f,    30f,    4f,      200000f,   6.9f,      7.5f,       40f,    1000f,          300f,           30000f,           40f,      0.9f,            25, -20,        SoundEffectTypes.engine_xl,      false,   true, true);
                        // for collision aproximation
                        returnType.AddSphere(-1,     -MathHelper.Pi,       17.8f,  8f, true,       -1, -1);
                        returnType.AddSphere(0,      -MathHelper.Pi,      15.7f,  6.8f, true,          0, 1);
                        returnType.AddSphere(0,      -MathHelper.Pi,       21f,  4.7f, true,       -1, -1);
                        returnType.AddSphere(-1,     MathHelper.Pi,       6.4f,  10, true,       -1, -1);
                        //
                        returnType.AddSphere(1,      MathHelper.Pi,       10.1f,  7.3f, true,      -1, -1);
                        // Every group in this table has exactly one sphere with non-negative
                        // values. The pairs are 0/1 in group 0, 4/5 here in group 1, 6/7 in group
                        // 2, 2/3 in group 3 and 8/9 in group 4.
                        returnType.AddSphere(1,     -MathHelper.Pi,         3.3f, 7.3f, true,        4, 5);
                        returnType.AddSphere(-1,     0,                   6.1f,  10, true,         -1, -1);
                        //
                        returnType.AddSphere(2,      0,                   3.2f,  7.3f, true,       -1, -1);
                        returnType.AddSphere(2,      0,                   8.8f,  7.3f, true,        6, 7);
                        returnType.AddSphere(-1,     0,                  20f,  10, true,           -1, -1);
                        //
                        returnType.AddSphere(3,      0,                  16.6f,  7.3f, true,      -1, -1);
                        returnType.AddSphere(3,      0,                   22.9f,  7.3f, true,       2, 3);
                        returnType.AddSphere(-1,     0,                  30f,  10, true,           -1, -1);
                        //
                        returnType.AddSphere(4,      0,                  27.2f,  7.3f, true,      -1, -1);
                        returnType.AddSphere(4,      0,                   32.8f,    7.3f, true,     8, 9);

                        // shooting positions
                        returnType.AddShootingPosition(2.88f, 18.9f, 2.7f, 3.1f, 0.5f, GType.stick_turret);
                        returnType.AddShootingPosition(-2.88f, 18.9f, 2.7f, -0.5f, -3.1f, GType.stick_turret);

                        // Two pairs of guns appear only in this tanker table: ±0.3 at second
                        // argument 23.1 and ±2.05 at 7.9. In order of addition, the ten guns form
                        // pairs at 18.9, 23.1, 7.9, 12.5 and 32.8.
                        returnType.AddShootingPosition(0.29999995f, 23.100033f, 2.7f, 3f, 0.1f, GType.stick_turret);
                        returnType.AddShootingPosition(-0.29999995f, 23.100033f, 2.7f, -0.1f, -3f, GType.stick_turret);

                        returnType.AddShootingPosition(2.0499992f, 7.8999796f, 2.7f, 3f, 0.1f, GType.stick_turret);
                        returnType.AddShootingPosition(-2.0499992f, 7.8999796f, 2.8f, -0.1f, -3f, GType.stick_turret);

                        // The ±0.6 pair at 12.5 reuses the other tankers' values except for the
                        // third argument, which is 2.8 rather than 2.7.
                        returnType.AddShootingPosition(0.6f, 12.5f, 2.8f, 3f, 0.1f, GType.stick_turret);
                        returnType.AddShootingPosition(-0.6f, 12.5f, 2.8f, -0.1f, -3f, GType.stick_turret);

                        returnType.AddShootingPosition(0.21f, 32.8f, 2.7f, 3f, -0.35f, GType.stick_turret);
                        returnType.AddShootingPosition(-0.21f, 32.8f, 2.7f, 0.35f, -3f, GType.stick_turret);
                        //boarding:
                        returnType.AddBoard(2, 21 , 10);
                        returnType.AddBoard(-2, 21 , 10);
                        // fire locations:
                        returnType.AddFireLocation(new Vector3(-4, 4, 4));
                        returnType.AddFireLocation(new Vector3(8, 4, 4));
                        returnType.AddFireLocation(new Vector3(22, 4, 4));


                        break;

                        // L5C_tanker combines parts of the other two tanker tables. It takes the
                        // true sphere flags of the koth table, the six guns and 0–5 sphere values
                        // of the destroyable table, and 500 as its tenth numeric setting.
                        case VType.L5C_tanker:

                        //VH           name                              ms          Hh      Ho      Hl        Dw     Aw       As        Gw         Gs      Display Name    MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect     Door Button   Radar      
                        returnType = new VesselType(VType.L5C_tanker,    "models\\bigboats\\L5C_tanker",				
                                                                         255.9851f,   20f,    30f,    4f,      200000f,   6.9f,      7.5f,       40f,    1000f,          500f,           30000f,           40f,      0.9f,            25, -20,        SoundEffectTypes.engine_xl,      false,   true, true);
                        // for collision aproximation
                        returnType.AddSphere(-1,     -MathHelper.Pi,       17.8f,  8f, true,       -1, -1);
                        returnType.AddSphere(0,      -MathHelper.Pi,      15.7f,  6.8f, true,          0, 1);
                        returnType.AddSphere(0,      -MathHelper.Pi,       21f,  4.7f, true,       -1, -1);
                        returnType.AddSphere(-1,     MathHelper.Pi,       6.4f,  10, true,       -1, -1);
                        //
                        returnType.AddSphere(1,      MathHelper.Pi,       10.1f,  7.3f, true,      -1, -1);
                        returnType.AddSphere(1,     -MathHelper.Pi,         3.3f, 7.3f, true,      -1, -1);
                        returnType.AddSphere(-1,     0,                   6.1f,  10, true,         -1, -1);
                        //
                        returnType.AddSphere(2,      0,                   3.2f,  7.3f, true,       -1, -1);
                        returnType.AddSphere(2,      0,                   8.8f,  7.3f, true,        2, 3);
                        returnType.AddSphere(-1,     0,                  20f,  10, true,           -1, -1);
                        //
                        returnType.AddSphere(3,      0,                  16.6f,  7.3f, true,      -1, -1);
                        returnType.AddSphere(3,      0,                   22.9f,  7.3f, true,      -1, -1);
                        returnType.AddSphere(-1,     0,                  30f,  10, true,          -1, -1);
                        //
                        returnType.AddSphere(4,      0,                  27.2f,  7.3f, true,      -1, -1);
                        returnType.AddSphere(4,      0,                   32.8f,    7.3f, true,  4, 5);

                        // shooting positions
                        returnType.AddShootingPosition(2.88f, 18.9f, 2.7f, 3.1f, 0.5f, GType.stick_turret);
                        returnType.AddShootingPosition(-2.88f, 18.9f, 2.7f, -0.5f, -3.1f, GType.stick_turret);
                        returnType.AddShootingPosition(0.6f, 12.5f, 2.7f, 3f, 0.1f, GType.stick_turret);
                        returnType.AddShootingPosition(-0.6f, 12.5f, 2.7f, -0.1f, -3f, GType.stick_turret);
                        returnType.AddShootingPosition(0.21f, 32.8f, 2.7f, 3f, -0.35f, GType.stick_turret);
                        returnType.AddShootingPosition(-0.21f, 32.8f, 2.7f, 0.35f, -3f, GType.stick_turret);
                        //boarding:
                        returnType.AddBoard(2, 21 , 10);
                        returnType.AddBoard(-2, 21 , 10);
                        // fire locations:
                        returnType.AddFireLocation(new Vector3(-4, 4, 4));
                        returnType.AddFireLocation(new Vector3(8, 4, 4));
                        returnType.AddFireLocation(new Vector3(22, 4, 4));


                        break;

                        // L6P_pilot uses engine_l rather than the engine_xl of most L tables. It
                        // has three sphere groups, and its ninth setting is 1000 with a fourteenth
                        // of 3.
                        case VType.L6P_pilot:

                        //VH           name                              ms      Hh      Ho      Hl        Dw     Aw       As        Gw      Gs        Display Name  MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect     Door Button   Radar      
                        returnType = new VesselType(VType.L6P_pilot,    "models\\bigboats\\L6P_pilot",	
                                                                         7.1f,   20f,    30f,    6f,      120000f,   4f,      5f,         20f,    1000f,            500f,           20000f,           25f,      0.7f,      3,      -19,        SoundEffectTypes.engine_l,      false,   true, true);
                        // for collision approximation
                        returnType.AddSphere(-1,      0,       2.6f,  7.5f, false,     -1, -1);
                        // This sphere is the only one in the table passing true as the fifth
                        // argument; every other sphere here passes false.
                        returnType.AddSphere(0,       0,       0.5f,   5f, true,       -1, -1);
                        // Values 1/2 here and a lone 0 on the last sphere give 0 to 2, which
                        // matches the three guns below.
                        returnType.AddSphere(0,      0,        5,  5, false,            1, 2);
                        //
                        returnType.AddSphere(-1,     0,        12.5f,  7.5f, false,    -1, -1);
                        returnType.AddSphere(1,      0,         9.8f,  5, false,       -1, -1);
                        returnType.AddSphere(1,      0,        15,  5, false,          -1, -1);
                        //
                        returnType.AddSphere(-1,     0,        19.9f,  5.3f, false,    -1, -1);
                        returnType.AddSphere(2,      0,        18.6f, 4.4f, false,     -1, -1);
                        returnType.AddSphere(2,      0,        21.7f,   3.3f, false,   0, -1);
                        

                        // shooting positions
                        returnType.AddShootingPosition(0, 24, 4.1f, 1.85f, -1.85f, GType.m249);
                        // The ±0.6 side guns at second argument 7 follow the mirror rule: (2.85,
                        // 0.3) becomes (-0.3, -2.85).
                        returnType.AddShootingPosition(0.6f, 7, 3, 2.85f, 0.3f, GType.stick_turret);
                        returnType.AddShootingPosition(-0.6f, 7, 3, -0.3f, -2.85f, GType.stick_turret);
                        //boarding:
                        returnType.AddBoard(0.9f, 22 , 10);
                        returnType.AddBoard(-0.9f, 22 , 10);
                        // fire locations:
                        returnType.AddFireLocation(new Vector3(13, 6, 3));
                        returnType.AddFireLocation(new Vector3(22, 3, 3));
                        break;
                        

                    // L7N_FFG_capture and L7N_FFG share the model path, sphere positions, guns,
                    // boards and fire locations. This case passes true sphere flags. Its
                    // constructor differs in the seventh, eighth and tenth settings: 5.5, 50 and
                    // 1500 against 7.5, 40 and 2500.
                    case VType.L7N_FFG_capture:
                        //VH           name                              ms      Hh      Ho      Hl        Dw     Aw       As        Gw      Gs        Display Name    MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect     Door Button   Radar      
                        returnType = new VesselType(VType.L7N_FFG_capture,    "models\\bigboats\\L7N_FFG",				
                                                                          4f,   20f,    30f,    9f,      200000f,   1f,      5.5f,         50f,    2000f,            1500f,         15000f,           36f,      0.7f,            13,  -19,     SoundEffectTypes.engine_xl, false,   true, true);
                        // for collision aproximation
                        returnType.AddSphere(-1,      MathHelper.Pi,     12.3f, 10.3f, true,       -1, -1);
                        // These two spheres use ±2.905 as the second argument instead of 0 or Pi.
                        // The pair at the far end of group 3 uses ±0.12. Those four spheres carry
                        // 6, 7, 0 and 1 as the sixth argument with -1 as the seventh.
                        returnType.AddSphere(0,       2.905f,          19.2f, 2.4f, true,         6, -1);
                        returnType.AddSphere(0,      -2.905f,         19.2f, 2.4f, true,          7, -1);
                        returnType.AddSphere(0,       MathHelper.Pi,     13.9f, 7f, true,         -1, -1);
                        returnType.AddSphere(0,       MathHelper.Pi,      7.8f, 7f, true,         -1, -1);
                        returnType.AddSphere(-1,      0,             2.9f, 10.3f, true,        -1, -1);
                        //
                        returnType.AddSphere(1,     -MathHelper.Pi,           1f, 7f, true,      4, 5);
                        returnType.AddSphere(1,      0,            6.8f, 7f,   true,         -1, -1);
                        returnType.AddSphere(-1,     0,           17.1f,  10.3f, true,       -1, -1);

                        returnType.AddSphere(2,      0,            12.9f, 7f,   true,        -1, -1);
                        returnType.AddSphere(2,      0,            20.3f, 7f,   true,         2, 3);

                        returnType.AddSphere(-1,     0,            31.1f, 10.3f, true,      -1, -1);
                        returnType.AddSphere(3,      0,            27.2f, 7f,     true,     -1, -1);
                        returnType.AddSphere(3,      0,            31.700003f, 7f,     true,     -1, -1);
                        returnType.AddSphere(3,     0.12f,        37.19999f, 2.7999997f,   true,      0, -1);
                        returnType.AddSphere(3,    -0.12f,        37.19999f, 2.7999997f,   true,      1, -1);


                            // shooting positions
                        returnType.AddShootingPosition(0.15f, 39.2f, 4, 2.2f, -0.95f, GType.slim_military_turret);
                        // The slim_military_turret pair at 39.2 follows the mirror rule with (2.2,
                        // -0.95) and (0.95, -2.2). The six guns after it use rusty_triangle.
                        returnType.AddShootingPosition(-0.15f, 39.2f, 4, 0.95f, -2.2f, GType.slim_military_turret);

                        returnType.AddShootingPosition(0.32f, 21.4f, 4.3f, 2.7f, 0.3f,GType.rusty_triangle);
                        returnType.AddShootingPosition(-0.32f, 21.4f, 4.3f, -0.3f, -2.7f, GType.rusty_triangle);

                        returnType.AddShootingPosition(1.6f, 6.7f, 4.3f, 2.7f, 0.5f, GType.rusty_triangle);
                        returnType.AddShootingPosition(-1.6f, 6.7f, 4.3f, -0.5f, -2.7f, GType.rusty_triangle);

                        returnType.AddShootingPosition(2.85f, 21.1f, 4.3f, 4.1f, 0.45f, GType.rusty_triangle);
                        returnType.AddShootingPosition(-2.85f, 21.1f, 4.3f, -0.45f, -4.1f, GType.rusty_triangle);
                        //boarding:
                        returnType.AddBoard(1.5f, 20 , 10);
                        returnType.AddBoard(-1.5f, 20 , 10);
                        // fire locations:
                        returnType.AddFireLocation(new Vector3(-3, 9, 3));
                        returnType.AddFireLocation(new Vector3(17, 9, 3));
                        break;
                        
                    case VType.L7N_FFG:
                        //VH           name                              ms      Hh      Ho      Hl        Dw     Aw       As        Gw      Gs        Display Name    MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect     Door Button   Radar      
                        returnType = new VesselType(VType.L7N_FFG,    "models\\bigboats\\L7N_FFG",				
                                                                          4f,   20f,    30f,    9f,      200000f,   1f,      7.5f,         40f,    2000f,           2500f,           15000f,           36f,      0.7f,            13,  -19,     SoundEffectTypes.engine_xl,      false,   true, true);
                        // for collision aproximation
                        returnType.AddSphere(-1,      MathHelper.Pi,     12.3f, 10.3f, false,       -1, -1);
                        // Apart from the false flags, every sphere argument in this list equals
                        // the capture table's, including the 6, 7, 0 and 1 tags and the ±2.905 and
                        // ±0.12 second arguments.
                        returnType.AddSphere(0,       2.905f,          19.2f, 2.4f, false,         6, -1);
                        returnType.AddSphere(0,      -2.905f,         19.2f, 2.4f, false,          7, -1);
                        returnType.AddSphere(0,       MathHelper.Pi,     13.9f, 7f, false,         -1, -1);
                        returnType.AddSphere(0,       MathHelper.Pi,      7.8f, 7f, false,         -1, -1);
                        returnType.AddSphere(-1,      0,             2.9f, 10.3f, false,        -1, -1);
                        //
                        returnType.AddSphere(1,     -MathHelper.Pi,           1f, 7f, false,      4, 5);
                        returnType.AddSphere(1,      0,            6.8f, 7f,   false,         -1, -1);
                        returnType.AddSphere(-1,     0,           17.1f,  10.3f, false,       -1, -1);

                        returnType.AddSphere(2,      0,            12.9f, 7f,   false,        -1, -1);
                        returnType.AddSphere(2,      0,            20.3f, 7f,   false,         2, 3);

                        returnType.AddSphere(-1,     0,            31.1f, 10.3f, false,      -1, -1);
                        returnType.AddSphere(3,      0,            27.2f, 7f,     false,     -1, -1);
                        returnType.AddSphere(3,      0,            31.700003f, 7f,     false,     -1, -1);
                        returnType.AddSphere(3,     0.12f,        37.19999f, 2.7999997f,   false,      0, -1);
                        returnType.AddSphere(3,    -0.12f,        37.19999f, 2.7999997f,   false,      1, -1);


                        // shooting positions
                        returnType.AddShootingPosition(0.15f, 39.2f, 4, 2.2f, -0.95f, GType.slim_military_turret);
                        returnType.AddShootingPosition(-0.15f, 39.2f, 4, 0.95f, -2.2f, GType.slim_military_turret);

                        returnType.AddShootingPosition(0.32f, 21.4f, 4.3f, 2.7f, 0.3f,GType.rusty_triangle);
                        returnType.AddShootingPosition(-0.32f, 21.4f, 4.3f, -0.3f, -2.7f, GType.rusty_triangle);

                        returnType.AddShootingPosition(1.6f, 6.7f, 4.3f, 2.7f, 0.5f, GType.rusty_triangle);
                        returnType.AddShootingPosition(-1.6f, 6.7f, 4.3f, -0.5f, -2.7f, GType.rusty_triangle);

                        returnType.AddShootingPosition(2.85f, 21.1f, 4.3f, 4.1f, 0.45f, GType.rusty_triangle);
                        returnType.AddShootingPosition(-2.85f, 21.1f, 4.3f, -0.45f, -4.1f, GType.rusty_triangle);
                        //boarding:
                        returnType.AddBoard(1.5f, 20 , 10);
                        returnType.AddBoard(-1.5f, 20 , 10);
                        // fire locations:
                        returnType.AddFireLocation(new Vector3(-3, 9, 3));
                        returnType.AddFireLocation(new Vector3(17, 9, 3));
                        break;

                    // L8C_sturgeon uses engine_l and has four sphere groups of two spheres. Its
                    // fifteenth numeric setting is -5, against -19 or lower for the other L
                    // tables.
                    case VType.L8C_sturgeon:
                        //VH           name                              ms      Hh      Ho      Hl        Dw     Aw       As        Gw      Gs        Display Name    MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect     Door Button   Radar      
                        returnType = new VesselType(VType.L8C_sturgeon,    "models\\bigboats\\L8C_sturgeon",				
                                                                        3.8f,   20f,    30f,    11f,     120000f,   5.3f,      3.5f,         15f,    1000f,           500f,          20000f,            25f,      0.7f,            15,  -5,    SoundEffectTypes.engine_l, false,   true, true);
                        // for collision aproximation
                        returnType.AddSphere(-1,    MathHelper.Pi,    3.5f, 5, true,     -1, -1);
                        returnType.AddSphere(0,     MathHelper.Pi,   5.1f, 3.3f, true,     -1, -1);
                        returnType.AddSphere(0,     MathHelper.Pi,   1.9f, 3.3f, true,     -1, -1);
                        returnType.AddSphere(-1,    0,              4, 5.5f,     true,     -1, -1);
                        // This sphere and the one at 10.2 pass false as the fifth argument while
                        // the rest of the table passes true. L8C_sturgeon and L6P_pilot are the
                        // only tables that mix the two values.
                        returnType.AddSphere(1,      0,             2.1f, 3.4f,  false,      -1, -1);
                        //
                        returnType.AddSphere(1,      0,             5.8f, 3.5f,  true,      -1, -1);
                        returnType.AddSphere(-1,     0,            12f,  5.4f,  true,      -1, -1);
                        // The lone 1 here and the lone 0 on the last sphere, both with -1 as the
                        // seventh argument, match the two guns below.
                        returnType.AddSphere(2,      0,            10.2f, 3.5f,  false,     1, -1);
                        //
                        returnType.AddSphere(2,      0,            13.8f, 3.5f,  true,    -1, -1);
                        returnType.AddSphere(-1,     0,            19.4f, 5f,  true,      -1, -1);
                        returnType.AddSphere(3,      0,            18f, 3.5f,  true,     -1, -1);
                        returnType.AddSphere(3,      0,            20.8f, 3.3f,  true,    0, -1);

                        // shooting positions
                        returnType.AddShootingPosition(0, 23, 1.5f, 2.85f, -2.85f, GType.m249);
                        // The second gun is a stick_turret on the centre line with zero fourth and
                        // fifth values. This table adds only one fire location.
                        returnType.AddShootingPosition(0, 9.8f, 3, 0, 0, GType.stick_turret);
                        //boarding:
                        returnType.AddBoard(0.9f, 22 , 10);
                        returnType.AddBoard(-0.9f, 22 , 10);
                        // fire locations:
                        returnType.AddFireLocation(new Vector3(17, 3, 2));

                        break;

                        // M1P_barka uses a first numeric setting of 0.035, the smallest non-zero
                        // first setting in the file. Its single gun has MathHelper.Pi as its first
                        // argument. None of its spheres carries a non-negative sixth or seventh
                        // argument.
                        case VType.M1P_barka:
                        //VH           name                              ms      Hh      Ho      Hl        Dw     Aw       As        Gw      Gs        Display Name    MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect     Door Button   Radar      
                        returnType = new VesselType(VType.M1P_barka,    "models\\boats\\M1P_barka",		                
                            0.035f,  30f,    80f,    30f,      250f,   3.3f,      1.7f,       2.2f,    100f,             -1f,            1850f,         3.2f,      0.35f,          4, 0, SoundEffectTypes.engine_s,                 true,   true, false);

                      // reference point:
                        returnType.AddSphere(-1, 0, 0, 4.5f, false, -1, -1);
                      // cockpit:
                        returnType.AddSphere(0, MathHelper.Pi, 3f, 1.3f, false, -1, -1);
                        // All spheres after the -1 entry belong to group 0. The second argument
                        // switches from Pi to 0 partway through, as in the larger tables.
                        returnType.AddSphere(0, MathHelper.Pi, 2f, 1.5f, false, -1, -1);
                      // hull:
                        returnType.AddSphere(0, 0, 0f, 1.8f, false, -1, -1);
                        returnType.AddSphere(0, 0, 1.5f, 1.5f, false, -1, -1);
                        returnType.AddSphere(0, 0, 2.5f, 1.2f, false, -1, -1);
                        returnType.AddSphere(0, 0, 3.5f, 0.6f, false, -1, -1);

                        // shooting positions
                        returnType.AddShootingPosition(MathHelper.Pi, 2.55f, 2, 0, 0, GType.m249);
                        // fire locations:
                        returnType.AddFireLocation(new Vector3(0, 2.5f, 1));

                        break;

                        // M2P_cabinFive uses engine_m, an eleventh setting of 3000 and a tenth of
                        // -1 like the other M and S tables. Its two guns are an m249 with the
                        // symmetric 2.5/-2.5 pair and a stick_turret with zeros.
                        case VType.M2P_cabinFive:
                        //VH           name                              ms      Hh      Ho      Hl        Dw     Aw       As        Gw      Gs        Display Name    MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect     Door Button   Radar      
                        returnType = new VesselType(VType.M2P_cabinFive,    "models\\boats\\M2P_cabinFive",                        
                            1.4f,  35f,    50f,    32f,     1000f,   3f,      2f,         2.5f,    250f,             -1f,            3000f,         3.5f,     0.45f,          4, 0, SoundEffectTypes.engine_m,              true,   true, false);

                        // reference point:
                        returnType.AddSphere(-1, 0, 0.4f, 5, false, -1, -1);
                        // cockpit:
                        returnType.AddSphere(0, MathHelper.Pi, 2.5f, 2f, false, -1, -1);
                        returnType.AddSphere(0, MathHelper.Pi, 0.5f, 2f, false, 1, -1);
                        returnType.AddSphere(0, 0, 1, 2f, false, -1, 1);
                        // hull:
                        returnType.AddSphere(0, 0, 3f, 1.4f, false, -1, -1);
                        returnType.AddSphere(0, 0, 4f, 1f, false, -1, -1);
                        

                        // shooting positions
                        returnType.AddShootingPosition(0, 3, 2, 2.5f, -2.5f, GType.m249);
                        returnType.AddShootingPosition(0, 0, 3.5f, 0, 0, GType.stick_turret);
                        

                        // fire locations:
                        returnType.AddFireLocation(new Vector3(0, 3, 2));

                        break;

                        // This variant of M3P_redSpeed uses the same model path. It differs in the
                        // second numeric setting (35 against 30), the ninth (300 against 200) and
                        // the first flag (false against true). It adds no shooting positions and
                        // has the same fire location.
                        case VType.M3P_redSpeed_crazy_russian:
                        //VH            name                              ms      Hh      Ho      Hl        Dw     Aw       As        Gw      Gs       Display Name     MaxServers    WspeedClass   CrashInv  HnetSize  HitTime   Ramming    SoundEffect        Door Button   Radar      
                        returnType = new VesselType(VType.M3P_redSpeed_crazy_russian,    "models\\boats\\M3P_redSpeed",	                            
                                        0.3f,   35f,    80f,    35f,      800f,   4f,      2.1f,         6f,    300f,         -1f,              3500f,           7.5f,      0.6f,             6,  0, SoundEffectTypes.engine_m,                false,   true, false);
                        // for collision aproximation
                        returnType.AddSphere(-1,     0,        0.7f, 8, false,    -1, -1);
                        returnType.AddSphere(0,      MathHelper.Pi,      5.5f, 1.6f, false,    -1, -1);
                        returnType.AddSphere(0,      MathHelper.Pi,        4f, 1.8f, false,    -1, -1);
                        returnType.AddSphere(0,      MathHelper.Pi,        2f, 2f, false,    -1, -1);
                        returnType.AddSphere(0,      0,        0f, 2.1f, false,    1, -1);
                        returnType.AddSphere(0,      0,        2f, 2.3f, false,    -1, -1);
                        returnType.AddSphere(0,      0,        4f, 2.3f, false,    -1, -1);
                        returnType.AddSphere(0,      0,        6f, 1.9f, false,    -1, -1);
                        returnType.AddSphere(0,      0,      7.5f, 1.1f, false,    -1, -1);
                        returnType.AddFireLocation(new Vector3(-1, 2.3f, 2));
                        break;

                        // M3P_redSpeed has two guns: an m249 at second argument 5 with the
                        // symmetric 2.8/-2.8 pair, and a stick_turret whose first argument is
                        // MathHelper.Pi and whose last two values are zero.
                        case VType.M3P_redSpeed:
                        //VH           name                              ms      Hh      Ho      Hl        Dw     Aw       As        Gw      Gs       Display Name     MaxServers    WspeedClass   CrashInv  HnetSize  HitTime   Ramming    SoundEffect        Door Button   Radar      
                        returnType = new VesselType(VType.M3P_redSpeed,    "models\\boats\\M3P_redSpeed",	                            
                                        0.3f,   30f,    80f,    35f,      800f,   4f,      2.1f,         6f,    200f,         -1f,              3500f,           7.5f,      0.6f,             6,  0, SoundEffectTypes.engine_m,                true,   true, false);
                        // for collision aproximation
                        returnType.AddSphere(-1,     0,        0.7f, 8, false,    -1, -1);
                        returnType.AddSphere(0,      MathHelper.Pi,      5.5f, 1.6f, false,    -1, -1);
                        returnType.AddSphere(0,      MathHelper.Pi,        4f, 1.8f, false,    -1, -1);
                        returnType.AddSphere(0,      MathHelper.Pi,        2f, 2f, false,      1, -1);
                        returnType.AddSphere(0,      0,        0f, 2.1f, false,    1, -1);
                        returnType.AddSphere(0,      0,        2f, 2.3f, false,    -1, -1);
                        returnType.AddSphere(0,      0,        4f, 2.3f, false,    -1, -1);
                        returnType.AddSphere(0,      0,        6f, 1.9f, false,    -1, -1);
                        returnType.AddSphere(0,      0,      7.5f, 1.1f, false,    -1, -1);

                        // shooting positions
                        returnType.AddShootingPosition(0, 5, 1.5f, 2.8f, -2.8f, GType.m249);
                        returnType.AddShootingPosition(MathHelper.Pi, 0.9f, 2, 0, 0, GType.stick_turret);
                        returnType.AddFireLocation(new Vector3(-1, 2.3f, 2));
                        break; 

                        // M4N_drunner shares M3P's fifth to eighth settings (800, 4, 2.1, 6) and
                        // twelfth to fourteenth (7.5, 0.6, 6). Its first setting is 3.6999986, its
                        // third 100 and its ninth 250.
                        case VType.M4N_drunner:
                        //VH           name                              ms     Hh      Ho      Hl         Dw    Aw       As        Gw      Gs        Display Name    MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect     Door Button   Radar      
                        returnType = new VesselType(VType.M4N_drunner,    "models\\boats\\M4N_drunner",	                            
                                        3.6999986f,   30f,    100f,    37f,      800f,   4f,      2.1f,         6f,    250f,          -1f,            3000f,           7.5f,      0.6f,             6,  0, SoundEffectTypes.engine_m,                true,   true, false);
                        // for collision aproximation
                        returnType.AddSphere(-1,      0,        0.7f, 8, false,    -1, -1);
                        returnType.AddSphere(0,      MathHelper.Pi,      4.9f, 1.5f, false,    -1, -1);
                        returnType.AddSphere(0,      MathHelper.Pi,        3.1f, 1.7f, false,    1, -1);
                        returnType.AddSphere(0,      MathHelper.Pi,        1.4f, 1.8f, false,    -1, -1);
                        returnType.AddSphere(0,      0,        0.3f, 1.8f, false,    -1, -1);
                        returnType.AddSphere(0,      0,        2.1f, 1.7f, false,    -1, -1);
                        returnType.AddSphere(0,      0,        3.7f, 1.3f, false,    -1, -1);
                        returnType.AddSphere(0,      0,        5.2f, 0.9f, false,    -1, -1);
                        returnType.AddSphere(0,      0,      6.3f, 0.6f, false,      -1, -1);

                        // shooting positions
                        returnType.AddShootingPosition(0, 4.8f, 1.5f, 2.8f, -2.8f, GType.m249);
                        // As in M3P_redSpeed, the second gun takes MathHelper.Pi as its first
                        // argument with zero fourth and fifth values, here using
                        // slim_military_turret.
                        returnType.AddShootingPosition(MathHelper.Pi, 2.7f, 2, 0, 0, GType.slim_military_turret);
                        returnType.AddFireLocation(new Vector3(-1, 2.3f, 2));
                        break; 

                        // M5N_tank uses engine_l. Its fifth numeric setting, 1800, is the largest
                        // among the M and S tables, and its eleventh, 4500, is the largest among
                        // the M tables. It has one -1 entry and four group-0 spheres.
                        case VType.M5N_tank:
                        //VH           name                              ms        Hh      Ho      Hl      Dw     Aw       As        Gw      Gs       Display Name     MaxServers    WspeedClass     CrashInv  HnetSize  HitTime   Ramming    SoundEffect     Door Button   Radar      
                        returnType = new VesselType(VType.M5N_tank,    "models\\boats\\M5N_tank",	                            
                                        1.3f,   30f,    45f,    22f,     1800f,   2.7f,      2.1f,         6f,    250f,        -1f,              4500f,           8f,          0.6f,             3,  0,    SoundEffectTypes.engine_l,                true,   true, false);
                        // for collision aproximation
                        returnType.AddSphere(-1,      0,        2.1f, 7, false,    -1, -1);
                        returnType.AddSphere(0,      MathHelper.Pi,      1.4f, 2.3f, false,    1, -1);
                        returnType.AddSphere(0,      0,      0.9f, 2.3f, false,    -1, -1);
                        returnType.AddSphere(0,      0,      3.7f, 2.3f, false,     -1, -1);
                        returnType.AddSphere(0,      0,        6.3f, 1.5f, false,  -1, -1);
                        

                        // shooting positions
                        returnType.AddShootingPosition(0, 6.5f, 2.2f, 2.3f, -2.3f, GType.slim_military_turret);
                        // This gun's first argument is MathHelper.Pi, but its fourth and fifth
                        // values are 4.7131 and 1.57. The other guns starting with MathHelper.Pi,
                        // in M1P, M3P_redSpeed and M4N, use zero for both.
                        returnType.AddShootingPosition(MathHelper.Pi, 1.8f, 2.2f, 4.713100f, 1.57f, GType.rusty_triangle);
                        returnType.AddFireLocation(new Vector3(-1, 2.3f, 2));
                        break; 

                    // The default label shares its section with S1P_guppy. Any value with no case
                    // of its own therefore builds the guppy table, including an integer cast to
                    // VType that names no member. The result is constructed with VType.S1P_guppy,
                    // not with the value that was passed in.
                    default:
                    case VType.S1P_guppy:
                        //VH          name                              ms      Hh      Ho      Hl        Dw      Aw          As       Gw      Gs        Display Name  MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect      Door Button     Radar      
                        returnType = new VesselType(VType.S1P_guppy,    "models\\boats\\S1P_guppy",                             	
                                                                         2.0f,   40f,     140f,    25f,     150f,      3.5f,        1.7f,      0.9f,   50f,            -1f,           1000,           2.0f,      0.2f,         1,     0,   SoundEffectTypes.engine_jetski,         false, true,  false);
                        // The constructor above makes S1P_guppy the only table using
                        // engine_jetski. It also has the largest third numeric setting in the
                        // file, 140. The two spheres after this one carry 0 as the sixth argument,
                        // matching the single gun below.
                        returnType.AddSphere(-1, 0, 0.7f, 2.8f, false, -1, -1);
                        returnType.AddSphere(0, MathHelper.Pi, 0.8f, 1, false, 0, -1);
                        returnType.AddSphere(0, 0, 0.4f, 1, false, 0, -1);
                        returnType.AddSphere(0, 0, 1.6f, 1, false, -1, -1);
                        returnType.AddSphere(0, 0, 2.7f, 0.5f, false, -1, -1);
                        // The single m249 sits on the centre line with third argument 1.8 and zero
                        // fourth and fifth values.
                        returnType.AddShootingPosition(0, 0, 1.8f, 0, 0, GType.m249);
                        returnType.AddFireLocation(new Vector3(0, 2, 1));
                        break;

                    // S2P_improvised uses the same constructor figures as S3N_phalanx below. It
                    // passes 1 as the first setting, 1850 as the eleventh and false, true, false
                    // as the flags.
                    case VType.S2P_improvised:
                        //VH          name                              ms      Hh      Ho      Hl        Dw      Aw          As       Gw      Gs        Display Name  MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect      Door Button   Radar      
                        returnType = new VesselType(VType.S2P_improvised,    "models\\boats\\S2P_improvised",	                            
                            1f,  30f,    80f,    30f,      200f,   3.3f,      1.5f,       2f,    100f,             -1f,             1850f,         3f,      0.35f,          4, 0,  SoundEffectTypes.engine_s,              false,   true, false);

                        // reference point:
                        returnType.AddSphere(-1, 0, 0, 4, false, -1, -1);

                        // hull:
                        returnType.AddSphere(0, 0, 3f, 0.6f, false, 0, -1);
                        // The three group-0 spheres with sixth argument 0 match the table's single
                        // m249. The two spheres with MathHelper.Pi as the second argument carry -1
                        // in both tag positions.
                        returnType.AddSphere(0, 0, 2f, 1f, false, 0, -1);
                        returnType.AddSphere(0, 0, 1f, 1.2f, false, 0, -1);
                        
                        // cockpit:
                        returnType.AddSphere(0, MathHelper.Pi, 0.5f, 1.5f, false, -1, -1);
                        returnType.AddSphere(0, MathHelper.Pi, 2f, 1.5f, false, -1, -1);
                        

                        // shooting positions
                        returnType.AddShootingPosition(0, 2, 1.5f, 2.6f, -2.6f, GType.m249);
                        // fire locations:
                        returnType.AddFireLocation(new Vector3(0, 2.2f, 1));

                        break;

                    // S3N_phalanx repeats S2P_improvised's constructor figures, spheres, gun and
                    // fire location value for value. Only the VType and model path differ. The
                    // labels over its two sphere blocks name them the other way round from S2P's,
                    // even though the values are the same.
                    case VType.S3N_phalanx:
                        //VH          name                              ms      Hh      Ho      Hl        Dw      Aw          As       Gw      Gs        Display Name  MaxServers    WspeedClass    CrashInv  HnetSize  HitTime   Ramming    SoundEffect     Door Button      Radar      
                        returnType = new VesselType(VType.S3N_phalanx,    "models\\boats\\S3N_Phalanx",                        
                            1.0f,  30f,    80f,    30f,      200f,   3.3f,      1.5f,       2f,    100f,             -1f,            1850f,         3f,      0.35f,          4, 0, SoundEffectTypes.engine_s,              false,   true, false);

                        // reference point: 
                        returnType.AddSphere(-1, 0, 0, 4, false, -1, -1);

                        // cockpit:
                        returnType.AddSphere(0, 0, 3f, 0.6f, false, 0, -1);
                        returnType.AddSphere(0, 0, 2f, 1f, false, 0, -1);
                        returnType.AddSphere(0, 0, 1f, 1.2f, false, 0, -1);
                        
                        // hull:
                        returnType.AddSphere(0, MathHelper.Pi, 0.5f, 1.5f, false, -1, -1);
                        returnType.AddSphere(0, MathHelper.Pi, 2f, 1.5f, false, -1, -1);
                        

                        // shooting positions
                        returnType.AddShootingPosition(0, 2, 1.5f, 2.6f, -2.6f, GType.m249);

                        // fire locations
                        returnType.AddFireLocation(new Vector3(0, 2.2f, 1));
                        break;
            }

            // Every path reaching this return has assigned a newly constructed VesselType in its
            // switch section, so the result is never a leftover from an earlier call.
            return returnType;
        }
    }
}
