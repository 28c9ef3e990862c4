/*
 * Holds a faction's colour and two sets of four stat multipliers: the faction's own, chosen by the
 * constructor, and a user set that every constructor starts at 1 and only SetUser changes.
 */
#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace adrift {
    /// <summary>
    /// A mutable struct whose methods change the instance they are called on; this updates
    /// Faction's values because multipliers and userMultipliers are fields, not properties.
    /// </summary>
    public struct UpgradeMultipliers {
        public float health, speed, bulletDamage, rateOfFire;

        public void SetX(float x) {
            health = x;
            speed = x;
            bulletDamage = x;
            rateOfFire = x;
        }

        public void One() {
            health = 1;
            speed = 1; 
            bulletDamage = 1;
            rateOfFire = 1;
        }

        public void Each(float Health, float Speed, float BulletDamage, float RateOfFire) {
            health = Health;
            speed = Speed;
            bulletDamage = BulletDamage;
            rateOfFire = RateOfFire;
        }
    }

    public class Faction {
        public Vector4 color;
        public UpgradeMultipliers multipliers;
        public UpgradeMultipliers userMultipliers;

        public Faction(Vector4 FactionColor) {
            color = FactionColor;
            multipliers.One();
            userMultipliers.One();
        }

        public Faction(Vector4 FactionColor, float X) {
            color = FactionColor;
            // Applies one value to all four stats: X = 1.5 gives 1.5 for health, speed, bullet
            // damage and rate of fire.
            multipliers.SetX(X);
            userMultipliers.One();
        }

        public Faction(Vector4 FactionColor, float Health, float Speed, float BulletDamage, float RateOfFire) {
            color = FactionColor;
            multipliers.Each(Health, Speed, BulletDamage, RateOfFire);
            userMultipliers.One();
        }

        public void SetUser(float Health, float Speed, float BulletDamage, float RateOfFire) {
            userMultipliers.Each(Health, Speed, BulletDamage, RateOfFire);
        }
    }
}
