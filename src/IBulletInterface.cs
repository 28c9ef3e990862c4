/*
 * Declares the bullet service. BulletState gives a shot's start, direction and length, BulletHit
 * holds a hit result, and AddBulletNew takes a state plus heights, image index, side, faction and
 * time.
 */
using System;
using Microsoft.Xna.Framework;

namespace adrift
{
    public struct BulletHit
    {
        public float length;
        public Boolean hit;
        public Boolean hitFlash;
        public int sphereI;
        public int sphereJ;
        public float damage;
    }
    public struct BulletState
    {
        public Vector2 startV;
        public Vector2 directionV;
        public float directionF;
        public float length;
    }
    public interface IBulletInterface
    {
        void AddBulletNew(BulletState bullet, Boolean HitFlash, float height, float endHeight, int BulletImageIndex,
            int Side, int Faction, GameTime gt);
    }
}
