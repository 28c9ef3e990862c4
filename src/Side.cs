/*
 * Tracks one side's factions, win and lose flags and match counters.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
#endregion

namespace adrift {
    public class Side {
        public int sideId;
        public List<Faction> factions;
        public bool win, lose;
        public float totalHealth;
        public int totalMoney, groupsStillAlive, captures, kills;

        public Side(int Id) {
            sideId = Id;
            // Initial capacity of 5; AddFaction can still add more.
            factions = new List<Faction>(5);
            win = false;
            lose = false;
            groupsStillAlive = 0;
            captures = 0;
            kills = 0;
        }

        /// <summary>
        /// Clears the flags and counters but keeps the factions, totalHealth and totalMoney.
        /// </summary>
        public void Reset() { 
            win = false;
            lose = false;
            groupsStillAlive = 0;
            captures = 0;
            kills = 0;
        }

        public void AddFaction(Faction F) {
            factions.Add(F);
        }
    }
}
