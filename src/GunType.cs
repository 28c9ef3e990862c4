/*
 * Holds one gun's settings: model file and scale, heights, muzzle offsets, fire rate, range,
 * bullet speed, damage, sound and bullet image index. The model field is marked XmlIgnore, so XML
 * serialization covers only the plain settings, and the public parameterless constructor gives
 * XmlSerializer the defaults it starts from.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace adrift
{
    public class GunType
    {
        [XmlIgnore] public Model model;
        public string modelFileName;
        public float modelScale;
        public float gunHeight;
        public float muzzleHeight;
        public float muzzleLength;
        public List<Vector2> muzzles;
        public float RPM;
        public float twoPiTime;
        public float maxDistance;
        public float bulletVelocity;
        public float initialHealth;
        public SoundEffectTypes gunSound;
        public int bulletImageIndex;
        public float bulletDamage;

        /// <summary>
        /// Parameter order differs from field order: eRPM fills RPM, ImageIndex fills
        /// bulletImageIndex, and GunHeight comes last. muzzles starts as an empty list that
        /// AddMuzzle fills.
        /// </summary>
        public GunType(String ModelFileName, float ModelScale, float MuzzleHeight, SoundEffectTypes GunSound,
            float MaxDistance, float BulletVelocity, float MuzzleLength, float InitialHealth, float eRPM, int ImageIndex,
            float BulletDamage, float TwoPiTime, float GunHeight)
        {
            modelFileName = ModelFileName;
            modelScale = ModelScale;
            gunHeight = GunHeight;
            muzzleHeight = MuzzleHeight;
            muzzleLength = MuzzleLength;
            RPM = eRPM;
            bulletVelocity = BulletVelocity;
            maxDistance = MaxDistance;
            twoPiTime = TwoPiTime;
            initialHealth = InitialHealth;
            gunSound = GunSound;
            bulletImageIndex = ImageIndex;
            bulletDamage = BulletDamage;
            muzzles = new List<Vector2>();
        }
        public void AddMuzzle(Vector2 newMuzzle)
        {
            muzzles.Add(newMuzzle);
        }
        public GunType()
        {
            modelFileName = "";
            modelScale = 1.0f;
            gunHeight = 0;
            muzzleHeight = 0.0f;
            muzzleLength = 0.0f;
            RPM = 1.0f;
            bulletVelocity = 1.0f;
            maxDistance = 1.0f;
            twoPiTime = 1.0f;
            initialHealth = 1.0f;
            gunSound = SoundEffectTypes.gun_s;
            // This constructor leaves muzzles null, so muzzles must be assigned before AddMuzzle
            // is called on an object built this way.
            muzzles = null;
            bulletImageIndex = 1;
            bulletDamage = 1.0f;
        }
    }
}
