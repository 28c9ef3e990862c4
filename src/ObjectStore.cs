/*
 * Builds and keeps the game's catalogue of vessel, gun, island, special-weapon and crate types,
 * plus maps and missions, and lends out pooled Sphere and ShootingPosition objects. The
 * constructor registers the instance both as a game component and as the IObjectStoreInterface
 * service, and other code reaches it through that service. LoadContent fills each table by calling
 * a Create factory for every index from 0 up to its count and then loads models through the
 * content manager. The getters index the tables by the enum's integer value. The two pools are
 * linked lists that lend from the tail and take returns at the head.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using System.IO;
using System.Xml.Serialization;

namespace adrift
{
    public partial class ObjectStore : DrawableGameComponent, IObjectStoreInterface
    {
        public const int EnvTypeCount = 3;
        /// <summary>
        /// Each count sets how many enum values LoadContent turns into table entries, as (X)i for i
        /// from 0 to count - 1. It must match the number of enum members meant to be built.
        /// CreateCrate, CreateGun, CreateSW and CreateIsland send an index with no case of its own
        /// to their default branch. An enum value at or past its count has no entry, and its getter
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public const int VTypeCount = 24;
        public const int GTypeCount = 6;
        public const int ITypeCount = 12;
        public const int SWTypeCount = 8;
        /// <summary>
        /// MapCount sizes the maps table, and MissionCount both sizes the missions list and sets
        /// the range check in GetMission. A mission number outside 0 to 15 that is neither Config
        /// special value therefore comes back as null.
        /// </summary>
        public const int MapCount = 12;
        public const int MissionCount = 16;
        public const int CTypeCount = 9;


        /// <summary>
        /// Fixed pool sizes. Both pools are filled once in LoadContent and never grow, so at most
        /// 600 spheres and 150 shooting positions can be out at once. Past that, GetSphere and
        /// GetShoots return null.
        /// </summary>
        const int inactiveSpheresCount = 600;
        const int inactiveShootsCount = 150;

        /// <summary>
        /// Type tables, each indexed by the integer value of its enum. Entry i holds whatever the
        /// factory built for (X)i during LoadContent.
        /// </summary>
        List<VesselType> vesselTypes;

        List<GunType> gunTypes;

        List<IslandType> islandTypes;
        List<Map> maps;
        List<Mission> missions;
        /// <summary>
        /// These two are kept apart from the missions list. GetMission checks for the multiplayer
        /// and demo identifiers before it looks at the list, and SetMultiplayerMission can swap the
        /// multiplayer one at run time.
        /// </summary>
        Mission multiplayerMission;
        Mission demoMission;

        List<CrateType> crateTypes;
        List<SpecialWeaponType> specialWeaponTypes;

        //---------------
        LinkedList<Sphere> inactiveSpheres;
        /// <summary>
        /// Free-object pools. Each pooled object keeps its own LinkedListNode in llnode, so
        /// returning it re-links that same node and allocates no new one.
        /// </summary>
        LinkedList<ShootingPosition> inactiveShoots;

        /// <summary>
        /// Snapshots of the two pool sizes, taken in Update once per frame. Between updates they
        /// can lag behind InactiveSphereCount and InactiveShootsCount, which read the lists
        /// directly.
        /// </summary>
        public float freeSphereCount;
        public float freeShootsCount;



        /// <summary>
        /// The lists are created empty here and filled only in LoadContent. A getter called before
        /// content is loaded indexes an empty list and throws ArgumentOutOfRangeException, and the
        /// pools stay null until then.
        /// </summary>
        public ObjectStore(Game game)
            : base(game)
        {
            vesselTypes = new List<VesselType>();
            gunTypes = new List<GunType>();
            islandTypes = new List<IslandType>();
            specialWeaponTypes = new List<SpecialWeaponType>();
            crateTypes = new List<CrateType>();
            maps = new List<Map>();
            missions = new List<Mission>();

            // Adding itself to Components means the game drives Initialize, LoadContent and Update
            // for this store. Registering the service lets other components fetch it by the
            // IObjectStoreInterface type without holding a direct reference.
            game.Components.Add(this);
            game.Services.AddService(typeof(IObjectStoreInterface), this);
        }


        public override void Initialize()
        {
            // For a DrawableGameComponent, base.Initialize leads to LoadContent, so all tables and
            // pools are built during this call.
            base.Initialize();
        }


        /// <summary>
        /// Order matters here. Every type list is filled before the model loops, because those
        /// loops index the lists by position and would throw on an empty list. The pools and the
        /// loading report come last.
        /// </summary>
        protected override void LoadContent()
        {
            // Each loop turns an index into an enum value and stores the factory result at that
            // same index, which is why the getters can index by (int)type. For example, i = 3
            // builds the entry later returned for the enum value whose integer is 3.
            for (int i = 0; i < VTypeCount; i++)
            {
                vesselTypes.Add(CreateVessel((VType)i));
            }
            for (int i = 0; i < GTypeCount; i++)
            {
                gunTypes.Add(CreateGun((GType)i));
            }
            for (int i = 0; i < ITypeCount; i++)
            {
                islandTypes.Add(CreateIsland((IType)i));
            }
            for (int i = 0; i < SWTypeCount; i++ )
            {
                specialWeaponTypes.Add(CreateSW((SWType)i));
            }
            for (int i = 0; i < CTypeCount; i++ )
            {
                crateTypes.Add(CreateCrate((CType)i));
            }
            // Maps follow the same index-to-value pattern. Missions are built from their plain
            // integer index, not from an enum.
            for (int i = 0; i < MapCount; i++) maps.Add(CreateMap((Mtype)i));
            for (int i = 0; i < MissionCount; i++) missions.Add(CreateMission(i));
            // The multiplayer mission is not part of the missions list. It starts as a fresh
            // Mission on AdenIsland and can later be replaced through SetMultiplayerMission.
            multiplayerMission = new Mission(Mtype.AdenIsland, true);
            // The demo mission comes from a separate CreateMission call, so it is a different
            // object from the list entry at Config.DemoMission even when that index lies inside
            // the list.
            demoMission = CreateMission(Config.DemoMission);



            //model loading
            for (int i = 0; i < VTypeCount; i++ ) 
                if(vesselTypes[i].modelDraw)
                   vesselTypes[i].model = Game.Content.Load<Model>(vesselTypes[i].modelFileName);
            // Guns, islands, crates and special weapons all get a model, while vessels load one
            // only when modelDraw is set, so the other vessels keep no model. ContentManager
            // caches by asset name, so types that share a file name get the same Model instance.
            // Examples are the four special weapons on SW2_long_torpedo, the two island08 islands
            // and the two gun_rock guns.
            for (int i = 0; i < GTypeCount; i++) gunTypes[i].model = Game.Content.Load<Model>(gunTypes[i].modelFileName);
            for (int i = 0; i < ITypeCount; i++) islandTypes[i].model = Game.Content.Load<Model>(islandTypes[i].modelFileName);
            for (int i = 0; i < CTypeCount; i++) crateTypes[i].model = Game.Content.Load<Model>(crateTypes[i].modelFileName);
            for (int i = 0; i < SWTypeCount; i++ ) specialWeaponTypes[i].model = Game.Content.Load<Model>(specialWeaponTypes[i].modelFileName);


            // The pools are filled once with 600 and 150 fresh objects. AddLast creates the
            // initial nodes, which GetSphere and GetShoots later record in each object's llnode.
            inactiveSpheres = new LinkedList<Sphere>();
            for (int i = 0; i < inactiveSpheresCount; i++) inactiveSpheres.AddLast(new Sphere());
            inactiveShoots = new LinkedList<ShootingPosition>();
            for (int i = 0; i < inactiveShootsCount; i++) inactiveShoots.AddLast(new ShootingPosition());





            // An ILoadingMessage service must already be registered, or this cast result is null
            // and the call throws.
            ((ILoadingMessage)Game.Services.GetService(typeof(ILoadingMessage))).ReportLoadComplete(Config.LMObjectStore);
            // The report goes out only after every table, model and pool above is in place.
            base.LoadContent();
        }

        /// <summary>
        /// Count is an int but the public fields are float, so a full sphere pool is stored as
        /// 600f. Callers that need an exact, current int can use InactiveSphereCount and
        /// InactiveShootsCount instead.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Refreshed every frame so freeSphereCount and freeShootsCount always reflect the current
            // free counts of the two pools.
            freeShootsCount = inactiveShoots.Count;
            freeSphereCount = inactiveSpheres.Count;
            base.Update(gameTime);
        }


        #region GETTERS

        /// <summary>
        /// Each getter indexes its list by the enum's integer value and returns the stored instance
        /// itself, not a copy, so a change made through it is seen by every other user of that
        /// type. A value at or beyond the type's count throws ArgumentOutOfRangeException.
        /// </summary>
        public VesselType GetVesselType(VType type)
        {
            return vesselTypes[(int)type];
        }
        public CrateType GetCrateType(CType type)
        {
            return crateTypes[(int)type];
        }
        public GunType GetGunType(GType type)
        {
            return gunTypes[(int)type];
        }
        /// <summary>
        /// Returns the live list itself. A caller that adds, removes or reorders entries changes
        /// the table whose positions line up with SWType values.
        /// </summary>
        public List<SpecialWeaponType> GetAllSpecialWeaponTypes()
        {
            return specialWeaponTypes;
        }
        public IslandType GetIslandType(IType type)
        {
            return islandTypes[(int)type];
        }
        #endregion

        #region SPHERE
        /// <summary>
        /// Live counts read straight from the pools. Unlike the fields refreshed in Update, they
        /// never lag by a frame.
        /// </summary>
        public int InactiveSphereCount()
        {
            return inactiveSpheres.Count;
        }

        public int InactiveShootsCount()
        {
            return inactiveShoots.Count;
        }

        /// <summary>
        /// Lends the sphere at the tail of the free list, or null when all 600 are out. Because
        /// lending takes from the tail and ReturnSphere adds at the head, the pool behaves as a
        /// queue. With 599 spheres free, a sphere returned now is lent again only after those 599.
        /// </summary>
        public Sphere GetSphere()
        {

            LinkedListNode<Sphere> node;
            Sphere sp;
            node = inactiveSpheres.Last;
            if (node == null)//blad BRAK WOLNYCH Sphere
                return null;
                

            sp = node.Value;
            // The node is recorded on a sphere's first checkout. Later checkouts find llnode
            // already holding that same node, because ReturnSphere re-links it and never builds a
            // new one.
            if (sp.llnode == null)
                sp.llnode = node;
            // RemoveLast detaches the node from the list, but the sphere still reaches it through
            // llnode, so it can be put back later without allocating.
            inactiveSpheres.RemoveLast();
            return sp;
        }
        /// <summary>
        /// Re-links the sphere's own node at the head of the pool. The sphere must have passed
        /// through GetSphere, which fills llnode, and must not already be in the pool.
        /// LinkedList.AddFirst throws InvalidOperationException for a node that already belongs to
        /// a list and ArgumentNullException for a null node.
        /// </summary>
        public void ReturnSphere(Sphere sp)
        {
            inactiveSpheres.AddFirst(sp.llnode);
        }

        /// <summary>
        /// Uses the same lending scheme as GetSphere for the 150 ShootingPosition objects: take
        /// from the tail, record the node in llnode on first use, and return null when none are
        /// free.
        /// </summary>
        public ShootingPosition GetShoots()
        {

            LinkedListNode<ShootingPosition> node;
            ShootingPosition sp;
            node = inactiveShoots.Last;
            if (node == null)//blad BRAK WOLNYCH ShootingPosition
                return null;


            sp = node.Value;
            if (sp.llnode == null)
                sp.llnode = node;
            inactiveShoots.RemoveLast();
            return sp;
        }
        /// <summary>
        /// Returns a position to the head of its pool under the same rules as ReturnSphere. A
        /// position returned twice without being lent in between makes AddFirst throw.
        /// </summary>
        public void ReturnShoots(ShootingPosition sp)
        {
            inactiveShoots.AddFirst(sp.llnode);
        }
        #endregion

        /// <summary>
        /// Indexes maps by the Mtype value. A value of MapCount or more throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Map GetMap(Mtype type)
        {
            return maps[(int)type];
        }

        /// <summary>
        /// Resolves a mission number in a fixed order: the multiplayer and demo identifiers from
        /// Config first, then the range 0 to MissionCount - 1. A number that is neither special
        /// value and lies outside the range returns null instead of throwing, so callers must
        /// handle null. If a Config identifier falls inside the range, the special mission shadows
        /// the list entry at that index.
        /// </summary>
        public Mission GetMission(int type)
        {
            if (type == Config.MultiplayerMission) return multiplayerMission;
            else if (type == Config.DemoMission) return demoMission;
            else if (type < 0 || type >= MissionCount) return null;
            else return missions[type];
        }

        /// <summary>
        /// Replaces the mission GetMission returns for Config.MultiplayerMission. The missions list
        /// is untouched, and passing null makes later lookups of that identifier return null.
        /// </summary>
        public void SetMultiplayerMission(Mission m)
        {
            multiplayerMission = m;
        }


        #region XMLS

        /// <summary>
        /// Writes the special weapon as XML to a file named after its type, such as sw_mine.xml, in
        /// the process's working directory. Any existing file of that name is replaced.
        /// DeserializeObject reads from Content\models\xmls instead, so a written file has to be
        /// placed there before it can be read back.
        /// </summary>
        public void SerializeSpecialWeaponType(SpecialWeaponType specialWeapon)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SpecialWeaponType));
            TextWriter textWriter = new StreamWriter(specialWeapon.type.ToString() + ".xml");
            serializer.Serialize(textWriter, specialWeapon);
            textWriter.Close();
        }

        /// <summary>
        /// Vessels use the same scheme. The file name comes from boat.type, so two vessels of one
        /// type write to the same file and the later call wins.
        /// </summary>
        public void SerializeVesselType(VesselType boat)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(VesselType));
            TextWriter textWriter = new StreamWriter(boat.type.ToString() + ".xml");
            serializer.Serialize(textWriter, boat);
            textWriter.Close();
        }
        /// <summary>
        /// Takes the file name from the type argument, since an island is tied to its type only by
        /// its position in islandTypes.
        /// </summary>
        public void SerializeIslandType(IslandType island, IType type)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(IslandType));
            TextWriter textWriter = new StreamWriter(type.ToString() + ".xml");
            serializer.Serialize(textWriter, island);
            textWriter.Close();
        }
        /// <summary>
        /// Finds the island's type by matching its model file name against every table entry, then
        /// names the file after that type. The loop runs to the end, so the last match wins.
        /// island08_rock_no_dock and island08_rock share models\islands\island08, so either one is
        /// written under whichever of the two has the higher enum value.
        /// </summary>
        public void SerializeIslandType(IslandType island)
        {
            // Fallback name when no entry in the table has the same model file name.
            IType type = IType.island01;
            for(int i = 0;i<islandTypes.Count;i++)
                if (islandTypes[i].modelFileName == island.modelFileName)
                    type = (IType)i;


            XmlSerializer serializer = new XmlSerializer(typeof(IslandType));
            TextWriter textWriter = new StreamWriter(type.ToString() + ".xml");
            serializer.Serialize(textWriter, island);
            textWriter.Close();
        }
        /// <summary>
        /// A gun's file name comes from the caller's enum value, since this method reads no type
        /// field from the gun.
        /// </summary>
        public void SerializeGunType(GunType gun, GType type)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(GunType));
            TextWriter textWriter = new StreamWriter(type.ToString() + ".xml");
            serializer.Serialize(textWriter, gun);
            textWriter.Close();
        }
        /// <summary>
        /// Names the file from crate.type, for example flag.xml for the flag crate.
        /// </summary>
        public void SerializeCrateType(CrateType crate)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(CrateType));
            TextWriter textWriter = new StreamWriter(crate.type.ToString() + ".xml");
            serializer.Serialize(textWriter, crate);
            textWriter.Close();
        }


        /// <summary>
        /// Reads Content\models\xmls\&lt;name&gt;.xml and returns the result as object, which the
        /// caller casts to the requested type. A missing file or folder makes the StreamReader
        /// constructor throw. The using block closes the reader even when deserializing fails.
        /// </summary>
        public object DeserializeObject(string name, Type type)
        {
            XmlSerializer serializer = new XmlSerializer(type); 
            using (TextReader tr = new StreamReader("Content\\models\\xmls\\" + name + ".xml"))
                return serializer.Deserialize(tr);
        }

        #endregion



        #region TYPES_CREATORS

        /// <summary>
        /// Returns a new CrateType on each call, and LoadContent keeps one per CType. Every branch
        /// passes the requested type through, so a value with no case of its own gets the health
        /// crate model while still carrying its own type.
        /// </summary>
        public CrateType CreateCrate(CType type)
        {
            switch (type)
            {
                case CType.bullet:
                    return new CrateType(type, "models\\crates\\crate_bullet", 1.5f, 70f, 40f, 2f, 2f, 0.2f);
                // Flag and money crates are the only ones with their own numeric settings. Every
                // other crate shares 1.5, 70, 40, 2, 2 and 0.2.
                case CType.flag:
                    return new CrateType(type, "models\\crates\\crate_flag", 0.5f, 100f, 40f, 3f, 2.5f, 0.25f);
                case CType.health:
                default:
                    return new CrateType(type, "models\\crates\\crate_health", 1.5f, 70f, 40f, 2f, 2f, 0.2f);
                case CType.money_small:
                    return new CrateType(type, "models\\crates\\crate_smallmoney", 1.5f, 70f, 40f, 2f, 2f, 0.2f);
                case CType.money:
                    return new CrateType(type, "models\\crates\\crate_money", 2f, 100f, 40f, 3f, 2f, 0.25f);
                case CType.nitro:
                    return new CrateType(type, "models\\crates\\crate_nitro", 1.5f, 70f, 40f, 2f, 2f, 0.2f);
                case CType.ram:
                    return new CrateType(type, "models\\crates\\crate_ram", 1.5f, 70f, 40f, 2f, 2f, 0.2f);
                case CType.shield:
                    return new CrateType(type, "models\\crates\\crate_shield", 1.5f, 70f, 40f, 2f, 2f, 0.2f);
                case CType.special_weapon:
                    return new CrateType(type, "models\\crates\\crate_special_weapon", 1.5f, 70f, 40f, 2f, 2f, 0.2f);
            }
        }

        /// <summary>
        /// Builds one GunType per call from the model path, twelve further values and one or more
        /// muzzle offsets. The m249 case doubles as default, so any GType without a case,
        /// GType.none included, gets an m249 gun.
        /// </summary>
        public GunType CreateGun(GType type)
        {
            switch (type)
            {
                // gunrock_pier and gunrock share the gun_rock model and most values. In the
                // positions the m249 case labels, they differ in gun_height (0.3 against 0.7),
                // sphere.radius (4.3 against 4.75) and reloading (500 against 30).
                case GType.gunrock_pier:
                    {

                        GunType res = new GunType("models\\turrets\\gun_rock",
                            0.9f,  
                            0.3f,  
                            SoundEffectTypes.gun_xl, 
                            50f,   
                            100f,  
                            4.3f, 
                            500f,  
                            170f,  
                            1,     
                            1.2f,  
                            1500f, 
                            -0.5f);
                        // Each gun gets at least one muzzle offset, and every gun but
                        // rusty_triangle uses a single zero offset.
                        res.AddMuzzle(new Vector2(0f, 0f));
                        return res;
                    }
                case GType.gunrock:
                    {

                        GunType res = new GunType("models\\turrets\\gun_rock",
                            0.9f,
                            0.7f,
                            SoundEffectTypes.gun_xl,
                            50f,
                            100f,
                            4.75f,
                            30f,
                            170f,
                            1,
                            1.2f,
                            1500f,
                            -0.5f);
                        res.AddMuzzle(new Vector2(0f, 0f));
                        return res;
                    }
                // Placing default on the m249 case gives every unlisted value a return path.
                // Without it, those values would fall out of the switch, which C# rejects for a
                // method with a return value.
                default:
                case GType.m249:
                    {

                        GunType res = new GunType("models\\turrets\\turret_m249",
                            0.5f, //rotation speed
                            0.1f,//gun_height
                            SoundEffectTypes.gun_s, //sound
                            50f, //bullet_speed
                            80f, //sphereMass
                            3f,//sphere.radius;
                            30f, //reloading
                            75f, 
                            0,
                            0.7f, //rozrzut przy ostrzale
                            1000f, // garb - dystans wystrzalu
                            0.2f);//sc
                        res.AddMuzzle(new Vector2(0f, 0f));
                        return res;
                    }
                // The only gun with two muzzle offsets, mirrored at 0.25 and -0.25 in the second
                // component.
                case GType.rusty_triangle:
                    {

                        GunType res = new GunType("models\\turrets\\rusty_triangle",
                            1.1f, //rotation speed
                            0.3f,//gun_height
                            SoundEffectTypes.gun_l, //sound
                            50f, //bullet_speed
                            100f, //sphereMass
                            2.9f,//sphere.radius;
                            30f, //reloading
                            90f,
                            1,
                            1.2f, //rozrzut przy ostrzale
                            1500f, // garb - dystans wystrzalu
                            -0.5f);//sc
                        res.AddMuzzle(new Vector2(0f, 0.25f));
                        res.AddMuzzle(new Vector2(0f, -0.25f));
                        return res;
                    }
                // This gun's rotation speed of 9 sits far above the 0.5 to 1.1 of every other gun
                // here.
                case GType.slim_military_turret:
                    {

                        GunType res = new GunType("models\\turrets\\slim_turret",
                            9f, //rotation speed
                            0.1f,//gun_height
                            SoundEffectTypes.gun_m, //sound
                            50f, //bullet_speed
                            80f, //sphereMass
                            4f,//sphere.radius;
                            30f, //reloading
                            120f,
                            1,
                            1f, //rozrzut przy ostrzale
                            1000f, // garb - dystans wystrzalu
                            0f);//sc
                        res.AddMuzzle(new Vector2(0f, 0f));
                        return res;
                    }
                case GType.stick_turret:
                    {

                        GunType res = new GunType("models\\turrets\\stick_turret",
                            0.6f, //rotation speed
                            0.25f,//gun_height
                            SoundEffectTypes.gun_m, //sound
                            50f, //bullet_speed
                            100f, //sphereMass
                            3.5f,//sphere.radius;
                            30f, //reloading
                            145f,
                            1,
                            0.9f, //rozrzut przy ostrzale
                            1500f, // garb - dystans wystrzalu
                            -0.5f);//sc
                        res.AddMuzzle(new Vector2(0f, 0f));
                        return res;
                    }
            }
        }

        /// <summary>
        /// Builds one SpecialWeaponType from a long positional list, with labels beside most
        /// values. Unlike CreateCrate, each branch passes a fixed SWType rather than the argument,
        /// so an unlisted value comes back as a full sw_kawasaki definition whose type is
        /// sw_kawasaki. Every guided variant waits 5000 between shootings and its plain twin waits
        /// 2500.
        /// </summary>
        public SpecialWeaponType CreateSW(SWType type)
        {
            switch (type)
            {
                // The jet ski is the default. Its hitcount of 6 is the only one above 1, and its
                // second unlabelled value, PI/3, is the only non-zero one.
                default:
                case SWType.sw_kawasaki:
                    return new SpecialWeaponType(SWType.sw_kawasaki,
                        "models\\specialweapons\\SW3_jetski",
                        0.6f,
                        10f,
                        20f,
                       10000f,
                        4f,
                        0f,
                        2f,
                        2f,
                        0.2f,
                        100f,//maxHealth
                        100f,//maxFuel
                        100f,//maxBulletcount
                        20f,//bullet mass
                        10000f,//bulletspeed
                        9000f, //betweenshootings
                        GType.m249, //gun
                        SpecialWeaponCommand.goStraight,//command
                       1f,//fuel swaste
                        SoundEffectTypes.engine_s,//engine_type
                        6,//hitcount
                        0f,//?
                        (float)(Math.PI /3),//?
                        DropType.dropWhenShooting,//dc
                        false,//floatable
                        false,//sinkable
                        false,//isBullet
                        true,//isBoat
                        true,//damageOnSpecialWeaponShooting
                        true,//damageOnGunShooting
                        true,//fixedForward
                        true,//fixedSink
                        false,//fixedBack
                        true,//isRelativeToParentVelocity
                        true,//isRelativeToParentWeapon
                        true);//respawnable
                // The guided and plain mines share model and most values. The guided one has 10
                // instead of 10000 as its fourth value and uses stickToEnemy instead of sitStill.
                case SWType.sw_mine_guided:
                    return new SpecialWeaponType(SWType.sw_mine_guided,
                        "models\\specialweapons\\SW4_watermine",
                        2f,
                        10f,
                        20f,
                        10f,
                        1.2f,
                        0f,
                        3f,
                        0f,///?
                        0.2f,
                        40f,//maxHealth
                        20f,//maxFuel
                        5f,//maxBulletcount
                        20f,//bullet mass
                        0f,//bulletspeed
                        5000f, //betweenshootings
                        GType.none, //gun
                        SpecialWeaponCommand.stickToEnemy,//command
                        -1f,//fuel swaste
                        SoundEffectTypes.none,//engine_type
                        1,//hitcount
                        0f,//?
                        0f,//?
                        DropType.dropWhenShootingBack,//dc
                        true,//floatable
                        true,//sinkable
                        false,//isBullet
                        true,//isBoat
                        true,//damageOnSpecialWeaponShooting
                        true,//damageOnGunShooting
                        true,//fixedForward
                        true,//fixedSink
                        true,//fixedBack
                        true,//isRelativeToParentVelocity
                        true,//isRelativeToParentWeapon
                        true);//respawnable
                case SWType.sw_mine:
                    return new SpecialWeaponType(SWType.sw_mine,
                        "models\\specialweapons\\SW4_watermine",
                      2f,
                      10f,
                      20f,
                      10000f,
                        1.2f,
                        0f,
                        3f,
                        0f,///?
                        0.2f,
                        40f,//maxHealth
                        20f,//maxFuel
                        5f,//maxBulletcount
                        20f,//bullet mass
                        0f,//bulletspeed
                        2500f, //betweenshootings
                        GType.none, //gun
                        SpecialWeaponCommand.sitStill,//command
                        -1f,//fuel swaste
                        SoundEffectTypes.none,//engine_type
                        1,//hitcount
                        0f,//?
                        0f,//?
                        DropType.dropWhenShootingBack,//dc
                        true,//floatable
                        true,//sinkable
                        false,//isBullet
                        true,//isBoat
                        true,//damageOnSpecialWeaponShooting
                        true,//damageOnGunShooting
                        true,//fixedForward
                        true,//fixedSink
                        true,//fixedBack
                        true,//isRelativeToParentVelocity
                        true,//isRelativeToParentWeapon
                        true);//respawnable
                // The two rpg variants differ in the fifth value (7 against 8), betweenshootings
                // and command (seekEnemy against goStraight). They are the only entries flagged
                // isBullet and not isBoat.
                case SWType.sw_rpg_guided:
                    return new SpecialWeaponType(SWType.sw_rpg_guided,
                        "models\\specialweapons\\SW2_long_torpedo",
                        0.2f,
                        10f,
                        40f,
                        1000f,
                        7f,
                        0f,
                       1f,
                        -2f,
                        0.2f,
                        30f,//maxHealth
                        20f,//maxFuel
                        0f,//maxBulletcount
                        70f,//bullet mass
                       5000f,//bulletspeed
                        5000f, //betweenshootings
                        GType.none, //gun
                        SpecialWeaponCommand.seekEnemy,//command
                        0f,//fuel swaste
                         SoundEffectTypes.rpg,
                        1,//hitcount
                        0f,//?
                        0f,//?
                        DropType.dropWhenShooting,//dc
                        false,//floatable
                        false,//sinkable
                        true,//isBullet
                        false,//isBoat
                        false,//damageOnSpecialWeaponShooting
                        false,//damageOnGunShooting
                        false,//fixedForward
                        false,//fixedSink
                        false,//fixedBack
                        true,//isRelativeToParentVelocity
                        false,//isRelativeToParentWeapon
                        true);//respawnable
                case SWType.sw_rpg:
                    return new SpecialWeaponType(SWType.sw_rpg,
                        "models\\specialweapons\\SW2_long_torpedo",
                        0.2f,
                        10f,
                        40f,
                        1000f,
                        8f,
                        0f,
                       1f,
                        -2f,
                        0.2f,
                        30f,//maxHealth
                        20f,//maxFuel
                        0f,//maxBulletcount
                        70f,//bullet mass
                        5000f,//bulletspeed
                        2500f, //betweenshootings
                        GType.none, //gun
                        SpecialWeaponCommand.goStraight,//command
                        0f,//fuel swaste
                        SoundEffectTypes.rpg,
                        1,//hitcount
                        0f,//?
                        0f,//?
                        DropType.dropWhenShooting,//dc
                        false,//floatable
                        false,//sinkable
                        true,//isBullet
                        false,//isBoat
                        false,//damageOnSpecialWeaponShooting
                        false,//damageOnGunShooting
                        false,//fixedForward
                        false,//fixedSink
                        false,//fixedBack
                         true,//isRelativeToParentVelocity
                        false,//isRelativeToParentWeapon
                        true);//respawnable
                // The guided and plain torpedoes differ in the fourth value (5000 against 10000),
                // betweenshootings and command. They are the only special weapons here that are
                // not respawnable.
                case SWType.sw_torpedo_guided:
                    return new SpecialWeaponType(SWType.sw_torpedo_guided,
                        "models\\specialweapons\\SW2_long_torpedo",
                        0.6f,
                        10f,
                        40f,
                        5000f,
                        0f,
                        0f,
                       1f,
                        5f,
                        0.2f,
                        50f,//maxHealth
                        20f,//maxFuel
                        0f,//maxBulletcount
                        60f,//bullet mass
                       5000f,//bulletspeed
                         5000f, //betweenshootings
                        GType.none, //gun
                        SpecialWeaponCommand.seekEnemy,//command
                        0f,//fuel swaste
                        SoundEffectTypes.torpedo,
                        1,//hitcount
                        0f,//?
                        0f,//?
                        DropType.dropWhenShootingAhead,//dc
                        false,//floatable
                        false,//sinkable
                        false,//isBullet
                        true,//isBoat
                        false,//damageOnSpecialWeaponShooting
                        false,//damageOnGunShooting
                        true,//fixedForward
                        false,//fixedSink
                        true,//fixedBack
                        false,//isRelativeToParentVelocity
                        true,//isRelativeToParentWeapon
                        false);//respawnable
                case SWType.sw_torpedo:
                    return new SpecialWeaponType(SWType.sw_torpedo,
                        "models\\specialweapons\\SW2_long_torpedo",
                        0.6f,
                        10f,
                        40f,
                        10000f,
                        0f,
                        0f,
                       1f,
                        5f,
                        0.2f,
                        50f,//maxHealth
                        20f,//maxFuel
                        0f,//maxBulletcount
                        60f,//bullet mass
                       5000f,//bulletspeed
                         2500f, //betweenshootings
                        GType.none, //gun
                        SpecialWeaponCommand.goStraight,//command
                        0f,//fuel swaste
                        SoundEffectTypes.torpedo,
                        1,//hitcount
                        0f,//?
                        0f,//?
                        DropType.dropWhenShootingAhead,//dc
                        false,//floatable
                        false,//sinkable
                        false,//isBullet
                        true,//isBoat
                        false,//damageOnSpecialWeaponShooting
                        false,//damageOnGunShooting
                        true,//fixedForward
                        false,//fixedSink
                        true,//fixedBack
                        false,//isRelativeToParentVelocity
                        true,//isRelativeToParentWeapon
                        false);//respawnable
                // The inner tube is the only entry with the pulledByFriendly command. Like the jet
                // ski, it carries the m249 gun, and these two are the only special weapons with a
                // gun.
                case SWType.sw_tube:
                    return new SpecialWeaponType(SWType.sw_tube,
                        "models\\specialweapons\\SW1_innerTube",
                        1.5f,
                        7f,
                        20f,
                        10f,
                        3.7f,
                        0f,
                        1f,
                        0f,///?
                        0.2f,
                        50f,//maxHealth
                        20f,//maxFuel
                        5f,//maxBulletcount
                        50f,//bullet mass
                        0f,//bulletspeed
                        6000f, //betweenshootings
                        GType.m249, //gun
                        SpecialWeaponCommand.pulledByFriendly,//command
                        -1f,//fuel swaste
                        SoundEffectTypes.none,//engine_type
                        1,//hitcount
                        0f,//?
                        0f,//?
                        DropType.dropWhenShootingBack,//dc
                        true,//floatable
                        false,//sinkable
                        false,//isBullet
                        true,//isBoat
                        true,//damageOnSpecialWeaponShooting
                        true,//damageOnGunShooting
                        true,//fixedForward
                        true,//fixedSink
                        false,//fixedBack
                        true,//isRelativeToParentVelocity
                        true,//isRelativeToParentWeapon
                        true);//respawnable
            }
        }

        /// <summary>
        /// Each island is built from a model path, the two values labelled radius and posy, spheres
        /// added with AddSphere, and shooting positions that each name the gun placed there. The
        /// island01 case doubles as default, so an unlisted IType gets island01's layout.
        /// </summary>
        public IslandType CreateIsland(IType type)
        {
            switch (type)
            {
                // The concrete block has one large first sphere of 17, then nine of size 3 whose
                // first value is -1.57, 0 or 1.57 and whose second value steps by roughly 2.6 to
                // 2.8.
                case IType.island_concrete_block:
                    {
                        IslandType island = new IslandType("models\\islands\\port_knox",//modelfilename
                            2.5f, //radius
                            -8f);//posy
                        island.AddSphere(0f, 0f, 17f, false, -1, -1);
                        island.AddSphere(-1.57f, 10.9f, 3f, false, -1, -1);
                        island.AddSphere(-1.57f, 8.1f, 3f, false, -1, -1);
                        island.AddSphere(-1.57f, 5.3f, 3f, false, -1, -1);
                        island.AddSphere(-1.57f, 2.6f, 3f, false, -1, -1);
                        island.AddSphere(0f, 0f, 3f, false, -1, -1);
                        island.AddSphere(1.57f, 2.7f, 3f, false, -1, -1);
                        island.AddSphere(1.57f, 5.3f, 3f, false, -1, -1);
                        island.AddSphere(1.57f, 7.9f, 3f, false, -1, -1);
                        island.AddSphere(1.57f, 10.5f, 3f, false, -1, -1);

                        island.AddShootingPosition(1.57f, 10.9f, -1f, 0f, 0f, GType.m249);
                        island.AddShootingPosition(-1.57f, 10.9f, -1f, 0f, 0f, GType.m249);
                       
                       return island;
                    }
                // Four smaller spheres follow a first sphere of 30. island10 below repeats this
                // layout with small changes.
                case IType.island01:
                default:
                    {
                        IslandType island = new IslandType("models\\islands\\island01",//modelfilename
                            5.8f, //radius
                            -4.1f);//posy
                        island.AddSphere(0f, 0f, 30f, false,-1,-1);
                        island.AddSphere(0.5f, 8.7f, 13f, false, -1, -1);
                        island.AddSphere(2.77f, 0.9f, 10.4f, false, -1, -1);
                        island.AddSphere(-2.52f, 13.1f, 12.6f, false, -1, -1);
                        island.AddSphere(1.1f, 12.7f, 8f, false, -1, -1);
                        island.AddShootingPosition(.66f, 15.6f, -2f, 0f, 0f, GType.m249);
                        island.AddShootingPosition(-2.52f, 18.6f, -2f, 0f, 0f, GType.m249);
                        return island;
                    }
                case IType.island02:
                    {
                        IslandType island = new IslandType("models\\islands\\island02",//modelfilename
                            5.2999783f, //radius
                            3.9000006f);//posy
                        island.AddSphere(0f, 0f, 29f, false, -1, -1);
                        island.AddSphere(0.52f, 7.2f, 15.5f, false, -1, -1);
                        island.AddSphere(1.91f, 14.5f, 10f, false, -1, -1);
                        island.AddSphere(-1.79f, 10.3f, 14.5f, false, -1, -1);
                        island.AddSphere(-2.65f, 15.7f, 10.1f, false, -1, -1);
                        island.AddSphere(1.43f, 14.7f, 8f, false, -1, -1);
                        island.AddSphere(-2.28f, 17.7f, 8f, false, -1, -1);
                        island.AddShootingPosition(-2.81f, 18.8f, -2f, 0f, 0f, GType.m249);
                        island.AddShootingPosition(0.25f, 16.9f, -2f, 0f, 0f, GType.m249);
                        return island;
                    }
                case IType.island03:
                    {
                        IslandType island = new IslandType("models\\islands\\island03",//modelfilename
                            5.8f, //radius
                            4.0000005f);//posy
                        island.AddSphere(0f, 0f, 30f, false, -1, -1);
                        island.AddSphere(0.55f, 11.2f, 13.9f, false, -1, -1);
                        island.AddSphere(-0.45f, 7.5f, 8.3f, false, -1, -1);
                        island.AddSphere(-2.4f, 12.6f, 12.9f, false, -1, -1);
                        island.AddSphere(2.47f, 12.9f, 14f, false, -1, -1);
                        island.AddShootingPosition(0.57f, 20.6f, -2f, 0f, 0f, GType.m249);
                        island.AddShootingPosition(2.27f, 21.2f, -2f, 0f, 0f, GType.m249);
                        island.AddShootingPosition(-2.25f, 20.1f, -2f, 0f, 0f, GType.m249);
                        return island;
                    }
                case IType.island04_rock:
                    {
                        IslandType island = new IslandType("models\\islands\\island04",//modelfilename
                            5.8f, //radius
                            4.4f);//posy
                        island.AddSphere(0.89f, 2.3f, 28f, false, -1, -1);
                        island.AddSphere(-1.89f, 9.9f, 10.900002f, false, -1, -1);
                        island.AddSphere(-0.521f, 0.8f, 15.700003f, false, -1, -1);
                        island.AddSphere(1.87f, 6.3f, 13.000002f, false, -1, -1);
                        island.AddSphere(2.08f, 16.3f, 7.2f, false, -1, -1);
                        island.AddSphere(0.88f, 17.1f, 9.700002f, false, -1, -1);
                        island.AddSphere(0.8f, 8.7f, 12.800001f, false, -1, -1);
                        island.AddShootingPosition(-1.831f, 14.5f, -2f, 0f, 0f, GType.m249);
                        island.AddShootingPosition(2.05f, 18.4f, -2f, 0f, 0f, GType.m249);
                        island.AddShootingPosition(.92f, 21.2f, -2f, 0f, 0f, GType.m249);
                        return island;
                    }
                // With nine spheres, this has more than any island except the concrete block's
                // ten.
                case IType.island05_rock:
                    {
                        IslandType island = new IslandType("models\\islands\\island05",//modelfilename
                            5.8f, //radius
                            -12.800011f);//posy
                        island.AddSphere(-3.1415f, 2.3f, 27f, false, -1, -1);
                        island.AddSphere(2.89f, 15.1f, 10.500001f, false, -1, -1);
                        island.AddSphere(-2.3400002f, 9.100002f, 12.700001f, false, -1, -1);
                        island.AddSphere(-2.8600001f, 11.599998f, 12.4000025f, false, -1, -1);
                        island.AddSphere(-0.12f, 10.6f, 9.400002f, false, -1, -1);
                        island.AddSphere(0.348f,16.2f, 4.3999996f, false, -1, -1);
                        island.AddSphere(-1.85f, 9.1f, 11.200001f, false, -1, -1);
                        island.AddSphere(-0.51f, 10.4f,10.300001f, false, -1, -1);
                        island.AddSphere(-1.2f, 10.6f, 8.700002f, false, -1, -1);
                        island.AddShootingPosition(2.96f, 19.5f, -2f, 0f, 0f, GType.m249);
                        island.AddShootingPosition(0.33f, 15.8f, -2f, 0f, 0f, GType.m249);
                        return island;
                    }
                case IType.island07:
                    {
                        IslandType island = new IslandType("models\\islands\\island07",//modelfilename
                            4.1f, //radius
                            0.99999976f);//posy
                        island.AddSphere(3.1415f, 1.3f, 34f, false, -1, -1);
                        island.AddSphere(0f, 17.6f, 9.6f, false,-1,-1);
                        island.AddSphere(0.031f,10.5f, 8f, false, -1, -1);
                        island.AddSphere(0.38f, 4.4f, 7.6f, false, -1, -1);
                        island.AddSphere(2.82f,3.4f, 7.7f, false, -1, -1);
                        island.AddSphere(-3.021f, 12.3f, 11f, false, -1, -1);
                        island.AddSphere(-3.101f, 21f, 9.9f, false, -1, -1);
                        island.AddShootingPosition(0f, 19.9f, -2f, 0f, 0f, GType.m249);
                        island.AddShootingPosition(3.1f, 23.1f, -2f, 0f, 0f, GType.m249);
                        return island;
                    }
                // island08_rock_no_dock and island08_rock are identical except for posy, 1.8
                // against 2.5. Both use the island08 model, so both get the same loaded Model
                // instance.
                case IType.island08_rock_no_dock:
                    {
                        IslandType island = new IslandType("models\\islands\\island08",//modelfilename
                            3.1f, //radius
                            1.8000004f);//posy
                        island.AddSphere(0f, 0f, 28f, false, -1, -1);
                        island.AddSphere(-0.7599994f, 11.200009f, 10.39999f, false, -1, -1);
                        island.AddSphere(0.15840453f, 10.000002f, 10.900002f, false, -1, -1);
                        island.AddSphere(2.1099963f, 5.199984f, 14.5f, false, -1, -1);
                        island.AddSphere(2.891593f, 17.300016f, 8.400002f, false, -1, -1);
                        island.AddSphere(-2.781593f, 16.300026f, 8.999992f, false, -1, -1);
                        // Each of the two island08 variants has a single shooting position, and
                        // these are the only ones whose fourth value, 10, is non-zero without a
                        // non-zero fifth value.
                        island.AddShootingPosition(1.3699999f, 12.6999855f, -1f, 10f, 0f, GType.m249);
                        return island;
                    }
                case IType.island08_rock:
                    {
                        IslandType island = new IslandType("models\\islands\\island08",//modelfilename
                            3.1f, //radius
                            2.5f);//posy
                        island.AddSphere(0f, 0f, 28f, false, -1, -1);
                        island.AddSphere(-0.7599994f, 11.200009f, 10.39999f, false, -1, -1);
                        island.AddSphere(0.15840453f, 10.000002f, 10.900002f, false, -1, -1);
                        island.AddSphere(2.1099963f, 5.199984f, 14.5f, false, -1, -1);
                        island.AddSphere(2.891593f, 17.300016f, 8.400002f, false, -1, -1);
                        island.AddSphere(-2.781593f, 16.300026f, 8.999992f, false, -1, -1);
                        island.AddShootingPosition(1.3699999f, 12.6999855f, -1f, 10f, 0f, GType.m249);
                        return island;
                    }
                // island09_rock has the most shooting positions, four, and the largest first
                // sphere, 38.
                case IType.island09_rock:
                    {
                        IslandType island = new IslandType("models\\islands\\island09",//modelfilename
                            4.8f, //radius
                            0.7f);//posy
                        island.AddSphere(0f, 0f, 38f, false, -1, -1);
                        island.AddSphere(0.07999962f, 7.299995f, 28.300005f, false, -1, -1);
                        island.AddSphere(2.0900002f, 20.499998f, 13.800001f, false, -1, -1);
                        island.AddSphere(-2.3f, 17.999989f, 13.100002f, false, -1, -1);
                        island.AddSphere(-2.84f, 12.199984f, 14f, false, -1, -1);
                        island.AddSphere(2.3500004f, 9.09999f, 19.000004f, false, -1, -1);
                        island.AddShootingPosition(0.75f, 22.400003f, -1.9f, 0f, 0f, GType.m249);
                        island.AddShootingPosition(2.0800002f, 29.5f, -2f, 0f, 0f, GType.m249);
                        island.AddShootingPosition(-2.27f, 23.799982f, -1.9999999f, 0f, 0f, GType.m249);
                        island.AddShootingPosition(-0.878f, 24.3f, -1.5f, 0f, 0f, GType.m249);
                        return island;
                    }
                // island10 copies island01's spheres except for a first sphere of 28 instead of 30
                // and 12.5 instead of 12.6 for the fourth. It also has a radius of 5.5 against
                // 5.8, and one shooting position whose fourth and fifth values, 2.15 and -2.9, are
                // both non-zero.
                case IType.island10:
                    {
                        IslandType island = new IslandType("models\\islands\\island10",//modelfilename
                            5.5000005f, //radius
                            -3.7000003f);//posy
                        island.AddSphere(0f, 0f, 28f, false, -1, -1);
                        island.AddSphere(0.5f, 8.7f, 13f, false, -1, -1);
                        island.AddSphere(2.77f, 0.9f, 10.4f, false, -1, -1);
                        island.AddSphere(-2.52f, 13.1f, 12.5f, false, -1, -1);
                        island.AddSphere(1.1f, 12.7f, 8f, false, -1, -1);
                        island.AddShootingPosition(.75f, 12.5f, -1f, 2.15f, -2.9f, GType.m249);
                        return island;
                    }
                // island11_rock shares posy -12.8 with island05_rock, the lowest value among all
                // islands.
                case IType.island11_rock:
                    {
                        IslandType island = new IslandType("models\\islands\\island11",//modelfilename
                            5.8f, //radius
                            -12.800011f);//posy
                        island.AddSphere(1.94f, 3.6f, 28f, false, -1, -1);
                        island.AddSphere(-3.08f, 8.6f, 16.700003f, false, -1, -1);
                        island.AddSphere(-1.1315f, 0f, 19.900002f, false, -1, -1);
                        island.AddSphere(1.25f, 11.8f, 15.300003f, false, -1, -1);
                        island.AddShootingPosition(-3.081f, 19f, -2f, 0f, 0f, GType.m249);
                        island.AddShootingPosition(-0.78f, 14.3f, -2f, 0f, 0f, GType.m249);
                        island.AddShootingPosition(1.17f, 21.5f, -2f, 0f, 0f, GType.m249);
                        return island;
                    }
            }
        }

        #endregion
    }
}
