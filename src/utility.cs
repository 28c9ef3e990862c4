/*
 * Defines small value types that bundle related results: a docking/docked flag pair, a direction
 * with a speed, and a money-and-health record with fixed-size arrays. Each has a constructor that
 * fills all of its fields.
 */
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;


namespace adrift
{
    public struct DockingDocked
    {
        public bool docking;
        public bool docked;
        public DockingDocked(bool Docking, bool Docked) { docking = Docking; docked = Docked; }
    }

    public struct DirectionSpeed
    {
        public float direction;
        public float speed;
        public DirectionSpeed(float dir, float spe) { direction = dir; speed = spe; }
    }

    /// <summary>
    /// The constructor gives sw eight zeros, orbs four false entries and flag false. A default
    /// SWreturn leaves both arrays null. Copying the struct copies only the array references, so
    /// copies share the same sw and orbs arrays.
    /// </summary>
    public struct SWreturn
    {
        public int money;
        public int health;
        public int[] sw;
        public bool[] orbs;
        public bool flag;
        public SWreturn(int Money, int Health)
        {
            money = Money;
            health = Health;
            sw = new int[8];
            for(int i = 0; i<8; i++)
                sw[i] = 0;
            orbs = new bool[4];
            for (int i = 0; i < orbs.Length; i++)
                orbs[i] = false;

            flag = false;
        }
    }
}
