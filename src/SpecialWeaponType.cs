/*
 * Holds the tuning data for one kind of special weapon: model, motion, damage, collision sphere,
 * shooting, wake and smoke effects, drop pattern and island behaviour. An instance is built in one
 * of two ways. The long constructor maps its arguments to fields. The parameterless constructor
 * fills defaults and lets XmlSerializer create and populate the object. The Model is left out of
 * serialization and starts null, so only modelFileName travels with the data. AddShootingPosition
 * can change the shooting fields after construction.
 */
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    public class SpecialWeaponType
    {
        public SWType type;

        /// <summary>
        /// Excluded from XML so serialization never touches the graphics object; both constructors
        /// leave it null.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Model model;
        public string modelFileName;
        public float modelScale;

        // moving variables
        public SoundEffectTypes engineNoise;
        public float acceleration;
        public float resistance;
        public float maxSpeed;
        public float maxTime;
        public float twoPiTime;
        public float reloadTime;

        // damage
        public float damage;

        // collision
        public float sphereDistance;
        public float sphereRadius;

        // shoots
        public float shootDistance;
        public float shootHeight;
        public GType shootType;
        /// <summary>
        /// The parameterless constructor sets this to null explicitly; the long constructor never
        /// assigns it, so it keeps its default of null.
        /// </summary>
        public ShootingPosition shoots;

        // other
        public float minFromCG;
        public float maxFromCG;
        public float weight;
        public float waterY;
        public float wakeDistance;
        public float wakeSize;
        public float initialHealth;

        // effects
        public bool refraction;
        public bool draw3d;
        public bool movingWakes;
        public bool staticWakes;
        public bool moveUpAndDown;
        public bool smokeTrail;
        public bool friendlyBounce;

        // command
        public float startOffset;
        public SpecialWeaponCommand swCommand;

        // player loses
        public bool avoidable;
        public bool targetable;

        // splash at the start
        public bool splashAtStart;

        // drop
        public DropType drop;
        public int dropCount;
        public float dropAngle;
        public float dropAngleOffset;

        // IsLand collision
        public bool checkIslandCollision;
        public bool bounceOfIsland;

        /// <summary>
        /// Copies each argument into its field, with a few exceptions: minFromCG and maxFromCG both
        /// take SphereRadius, shootDistance and shootHeight start at 0, and model and shoots stay
        /// null.
        /// </summary>
        public SpecialWeaponType(
            SWType Type, string file, float ModelScale, float Resistance, float Acceleration, float TwoPiTime,
            float WaterLevel, float SphereDistance, float SphereRadius, float WakeDistance, float WakeSize,
            float Damage, float InitialHealth, float Weight, float MaxSpeed, float MaxTime, float ReloadTime,
            GType ShootType, SpecialWeaponCommand SWCommand,

            float StartOffset, SoundEffectTypes engine,
            int DropCount, float DropAngle, float DropAngleOffset, DropType Drop, bool SplashAtStart,

            bool StaticWakes, bool SmokeTrail, bool MovingWakes, bool MoveUpAndDown, bool FriendlyBounce,

            bool Avoidable, bool Targetable, bool Refraction, bool Draw3D,
            bool IslandCollision, bool BounceOfIslands
            )
        {
            type = Type;

            modelFileName = file;
            modelScale = ModelScale;

            acceleration = Acceleration;
            resistance = Resistance;
            maxSpeed = MaxSpeed;

            twoPiTime = TwoPiTime;

            damage = Damage;

            weight = Weight;
            minFromCG = SphereRadius;
            maxFromCG = SphereRadius;

            waterY = WaterLevel;

            wakeDistance = WakeDistance;
            wakeSize = WakeSize;

            initialHealth = InitialHealth;

            model = null;

            maxTime = MaxTime;

            sphereDistance = SphereDistance;
            sphereRadius = SphereRadius;

            // Only AddShootingPosition sets real values for distance and height; ShootType from
            // the arguments takes effect at once.
            shootDistance = 0f;
            shootHeight = 0f;
            shootType = ShootType;

            engineNoise = engine;

            refraction = Refraction;
            draw3d = Draw3D;

            movingWakes = MovingWakes;
            staticWakes = StaticWakes;
            smokeTrail = SmokeTrail;
            moveUpAndDown = MoveUpAndDown;
            friendlyBounce = FriendlyBounce;

            startOffset = StartOffset;

            swCommand = SWCommand;

            avoidable = Avoidable;
            targetable = Targetable;

            splashAtStart = SplashAtStart;

            reloadTime = ReloadTime;

            drop = Drop;
            dropCount = DropCount;
            dropAngle = DropAngle;
            dropAngleOffset = DropAngleOffset;

            checkIslandCollision = IslandCollision;
            bounceOfIsland = BounceOfIslands;
        }

        /// <summary>
        /// Defaults describe a still mine with no damage and no shooting; XmlSerializer needs this
        /// public parameterless constructor. dropCount, dropAngle, dropAngleOffset,
        /// checkIslandCollision and bounceOfIsland are not set here and keep their default zero or
        /// false.
        /// </summary>
        public SpecialWeaponType()
        {
            type = SWType.sw_mine;

            modelFileName = "";
            modelScale = 1;

            acceleration = 1;
            resistance = 1;
            maxSpeed = 1;

            twoPiTime = 10000;

            damage = 0;

            weight = 100;
            minFromCG = 1;
            maxFromCG = 1;

            waterY = 3;

            wakeDistance = 0;
            wakeSize = 1;

            maxTime = 0;

            initialHealth = 1;

            model = null;

            sphereDistance = 0;
            sphereRadius = 1;

            shootDistance = 0;
            shootHeight = 0;
            shootType = GType.none;
            shoots = null;

            engineNoise = SoundEffectTypes.engine_s;

            draw3d = true;
            refraction = false;
            movingWakes = true;
            staticWakes = false;
            smokeTrail = false;
            moveUpAndDown = true;
            friendlyBounce = false;

            startOffset = 0;
            swCommand = SpecialWeaponCommand.sitStill;

            avoidable = false;
            targetable = false;

            splashAtStart = false;

            reloadTime = 60000f;

            drop = DropType.dropWhenShooting;
        }

        /// <summary>
        /// Overwrites distance, height and type together, so a second call replaces the first
        /// values rather than adding to them; shoots is left unchanged.
        /// </summary>
        public void AddShootingPosition(float Distance, float Height, GType Type)
        {
            shootDistance = Distance;
            shootHeight = Height;
            shootType = Type;
        }
    }
}
