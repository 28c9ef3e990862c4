/*
 * Defines the data that sets up a mission and its ships. VesselType holds one ship kind's tuning
 * values, while its collision spheres, boarding spheres, shooting positions and fire points are
 * appended through its Add methods after construction. VesselGroup holds a group's live vessels
 * and is re-initialised from a GroupDefinition through Recreate. Mission collects sides, factions,
 * group definitions and one money drop zone. A side must be added with AddSide before any
 * AddFaction call that uses its list index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace adrift
{
    #region VesselGroup

    /// <summary>
    /// Starts empty, with a sitStill command and controlledByUserIndex -1, until Recreate copies
    /// settings from a GroupDefinition.
    /// </summary>
    public class VesselGroup
    {
        public List<Vessel> vessels;
        public GroupDefinition type;
        public bool created;
        public Command command;
        public int controlledByUserIndex;

        public VesselGroup()
        {
            vessels = new List<Vessel>();
            type = null;
            created = false;
            command = new Command(CommandType.sitStill);
            controlledByUserIndex = -1;
        }

        /// <summary>
        /// Reuses the existing Command object through command.Recreate instead of allocating a new
        /// one. Type must not be null, because its command and controlledByUserIndex are read
        /// straight away. The vessels list is left as it is, and created goes back to false.
        /// </summary>
        public void Recreate(GroupDefinition Type)
        {
            type = Type;
            created = false;
            command.Recreate(type.command);
            controlledByUserIndex = type.controlledByUserIndex;
        }

    }
    #endregion

    #region VesselType

    /// <summary>
    /// Per-kind ship settings. The model field is marked XmlIgnore, so only modelFileName takes
    /// part in XML serialization and the Model itself stays null until it is assigned elsewhere.
    /// </summary>
    public class VesselType
    {
        public VType type;
        [XmlIgnore]
        public Model model;
        public String modelFileName;
        public float modelScale;
        public bool modelDraw; //draw the model of the ship

        public bool canCarryMoneyCrates;

        public SoundEffectTypes engineNoise;
        public float acceleration;
        public float resistance;
        public float maxSpeed;
        //Turning
        public float twoPiTime; //time in milliseconds for a full turn
        //for the overall size of the ship
        public float length;

        public bool bigOrSmall; //for firing of side cannons

        public List<Vector3> fireLocations; //For firing flares and lightning storm

        //for collisions
        public List<List<Sphere>> spheres;
        public List<ShootingPosition> shoots;
        public List<Sphere> boards;
        //minFromCG << maxfromCG
        public float minFromCG;
        public float maxFromCG;
        public float weight;
        //for bob and water effect
        public float waterY;

        public float wakeDistance1;
        public float wakeDistance2;
        public float wakeSize;

        //for ability to take damage
        public float initialHealth;
        public float initialCaptainHealth; // zero or negative => no captain needed

        /// <summary>
        /// globalScale multiplies the distance and speed values: model scale, acceleration,
        /// resistance, max speed, CG distances, wake distances and length. Weight, water level,
        /// wake size, health and turn time are stored unscaled. With globalScale at 1.0, every
        /// value passes through unchanged.
        /// </summary>
        public VesselType(VType Type, string file, float ModelScale, float Resistance, float Acceleration, float MaxSpeed, float Weight, float WaterLevel, float MinCG, float MaxCG, float InitialHealth, float InitialCaptainHealth, float TwoPiTime, float Length, float WakeSize, float WakeDistance1, float WakeDistance2, SoundEffectTypes engine, bool CanCarryMoneyCrates, bool ModelDraw, bool BigOrSmall)
        {
            type = Type;
            modelFileName = file;
            float globalScale = 1.0f;
            modelScale = ModelScale * globalScale;
            modelDraw = ModelDraw;
            acceleration = Acceleration * globalScale;
            resistance = Resistance * globalScale;
            maxSpeed = MaxSpeed * globalScale;
            twoPiTime = TwoPiTime;

            //CG
            weight = Weight;
            minFromCG = MinCG * globalScale;
            maxFromCG = MaxCG * globalScale;
            //bob and water effect
            waterY = WaterLevel;
            //wake
            wakeDistance1 = WakeDistance1 * globalScale;
            wakeDistance2 = WakeDistance2 * globalScale;
            bigOrSmall = BigOrSmall;
            length = Length * globalScale;
            canCarryMoneyCrates = CanCarryMoneyCrates;
            wakeSize = WakeSize;
            initialHealth = InitialHealth;
            initialCaptainHealth = InitialCaptainHealth;
            model = null;

            spheres = new List<List<Sphere>>();
            shoots = new List<ShootingPosition>();
            boards = new List<Sphere>();
            fireLocations = new List<Vector3>();
            
            engineNoise = engine;
        }

        /// <summary>
        /// Gives XmlSerializer the public parameterless constructor it needs. Every list starts
        /// empty, so geometry must be added afterwards.
        /// </summary>
        public VesselType()
        {
            type = VType.M1P_barka;
            modelFileName = "";
            modelScale = 1.0f;
            modelDraw = false;
            acceleration = 1.0f;
            resistance = 1.0f;
            maxSpeed = 1.0f;
            twoPiTime = 10000.0f;
            weight = 10000.0f;
            minFromCG = 1.0f;
            maxFromCG = 1.0f;
            waterY = 3.00f;
            wakeDistance1 = 0.0f;
            wakeDistance2 = 0.0f;
            bigOrSmall = false;
            length = 1.0f;
            canCarryMoneyCrates = false;
            wakeSize = 1.0f;
            initialHealth = 1.0f;
            initialCaptainHealth = 0.0f;
            model = null;

            spheres = new List<List<Sphere>>();
            shoots = new List<ShootingPosition>();
            boards = new List<Sphere>();
            fireLocations = new List<Vector3>();

            engineNoise = SoundEffectTypes.engine_s;
        }

        //level -1 if none defined yet
        public void AddSphere(int level, float angle, float distance, float radius, bool captain, int Shoot1, int Shoot2)
        {

            // Passing -1 opens a new level and puts the sphere in it. An existing index appends to
            // that level, and any other value is silently ignored. For example, with no levels
            // yet, AddSphere(0, ...) adds nothing, because 0 < Count (0) is false, so the first
            // sphere of each level must be added with -1.
            if (level == -1)
            {
                spheres.Add(new List<Sphere>());
                spheres[spheres.Count - 1].Add(new Sphere(angle, distance, radius, Shoot1, Shoot2, captain));
            }
            else if (level >= 0 && level < spheres.Count)
                spheres[level].Add(new Sphere(angle, distance, radius, Shoot1, Shoot2, captain));
        }

        /// <summary>
        /// Appended in call order, so each position's index is the number of positions added before
        /// it.
        /// </summary>
        public void AddShootingPosition(float Angle, float Distance, float Height, float Left, float Right, GType Type)
        {
            shoots.Add(new ShootingPosition(Angle, Distance, Height, Left, Right, Type));
        }

        /// <summary>
        /// Boarding spheres use the three-argument Sphere constructor, without shoot indices or a
        /// captain flag.
        /// </summary>
        public void AddBoard(float angle, float distance, float radius)
        {
            boards.Add(new Sphere(angle, distance, radius));
        }

        public void AddFireLocation(Vector3 fireLocation)
        {
            fireLocations.Add(fireLocation);
        }
        
    }
    
    #endregion

    #region IslandPositionDirection
    /// <summary>
    /// Placement of one island: a 2D position, a heading and a kind, with a flag for whether the
    /// position is to be chosen at random.
    /// </summary>
    public struct IslandPositionDirection
    {
        public Vector2 position;
        public float direction;
        public IType type;
        public bool randomPosition;

        public IslandPositionDirection(Vector2 Position, float Direction, IType Type, bool RandomPosition)
        {
            position = Position;
            direction = Direction;
            type = Type;
            randomPosition = RandomPosition;
        }
    }
    #endregion

    /// <summary>
    /// Describes one mission: its sides and factions, the groups to spawn, the money drop zone, the
    /// time limit and the win condition.
    /// </summary>
    public class Mission
    {
        //Multiplayer
        public bool multiplayer; //server needed if false <=> singleplayer
        public int minActivePlayers; //minActivePlayers-1 extra bots...

        public List<Side> sides;
        
        //CaptureTerritory and DestroyCommandBase
        public int winningSide;

        //DestroyAllWaves
        public int winningWave;
        public bool extraTimeAfterLastWave;
        //DestroyAndGetHelp
        public int displayHelp;

        public bool dayOrNight;

        //groups of boats and where to put them, pos2d
        public List<GroupDefinition> groups;

        //the money box which the user will get money from... 
        public DropZoneDefinition moneyDropZone;

        public Mtype mapType;

        //time out for the mission... add an extreme winning condition
        public float missionStartTime;
        public float timeOutTime;
        public WinCondition winCondition;

        public Mission(Mtype MapType, bool DayOrNight)
        {
            mapType = MapType;
            
            groups = new List<GroupDefinition>();

            //Time
            dayOrNight = DayOrNight;
            timeOutTime = 0.0f;
            missionStartTime = 0.0f;

            // Five is only the initial capacity. List<T> grows past it if more sides are added.
            sides = new List<Side>(5);
            //max 5 sides, 4 players and a winningTeam if battle inbetween players

            winCondition = WinCondition.moreHealth;
            // -1 in winningSide and winningWave means neither value has been set.
            winningSide = -1; //if final winning condition?
            winningWave = -1; //if final winning condition?
            multiplayer = false;
            // Size 0 is the same state RemoveDropZone leaves, so a new mission matches one whose
            // drop zone was removed.
            moneyDropZone.dzSize = 0;
            extraTimeAfterLastWave = false;
            displayHelp = -1;
        }

        /// <summary>
        /// A mission holds one money drop zone, so each call overwrites the previous one, and the
        /// type is always set to bigMoney.
        /// </summary>
        public void AddDropZone(Vector2 Position, int Size, int Value, int SingleCrateValue)
        {
            moneyDropZone.dzPosition = Position;
            moneyDropZone.dzSize = Size;
            moneyDropZone.dzValue = Value;
            moneyDropZone.dzSingleCrateValue = SingleCrateValue;
            moneyDropZone.dzType = DropZoneType.bigMoney;
        }

        /// <summary>
        /// Only size and values are cleared. Position and type keep their last values.
        /// </summary>
        public void RemoveDropZone()
        {
            moneyDropZone.dzSize = 0;
            moneyDropZone.dzValue = 0;
            moneyDropZone.dzSingleCrateValue = 0;
        }

        public void AddGroup(GroupDefinition gd)
        {
            groups.Add(gd);
        }
        
        public void AddSide(int Id)
        {
            sides.Add(new Side(Id));
        }

        /// <summary>
        /// Side is an index into the sides list, not the Id given to AddSide. After a single
        /// AddSide(7), faction calls must use 0, and AddFaction(7, ...) throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void AddFaction(int Side, Vector4 FC)
        {
            sides[Side].factions.Add(new Faction(FC));
        }

        public void AddFaction(int Side, Vector4 FC, float X)
        {
            sides[Side].factions.Add(new Faction(FC, X));
        }

        public void AddFaction(int Side, Vector4 FC, float Health, float Speed, float BulletDamage, float RateOfFire)
        {
            sides[Side].factions.Add(new Faction(FC, Health, Speed, BulletDamage, RateOfFire));
        }

        /// <summary>
        /// First calls One() on every faction's userMultipliers, then puts the players object into
        /// the first faction of the first side. That faction's old object is reset but no longer
        /// referenced. With no sides or no factions on side 0, only the reset happens.
        /// </summary>
        public void ResetUserMultipliers(UpgradeMultipliers players)
        {
            for (int a = 0; a < sides.Count; ++a)
                for (int b = 0; b < sides[a].factions.Count; ++b)
                    sides[a].factions[b].userMultipliers.One();
            if (sides.Count>0 && sides[0].factions.Count>0)
                sides[0].factions[0].userMultipliers = players;
        }
    }
}
