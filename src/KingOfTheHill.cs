/*
 * Keeps a fixed set of locations for a king-of-the-hill objective and which one is current, along
 * with a take-over count, its limit, a taken flag and a reset timer. Locations are added up to the
 * array size given at construction, PickNextLocation moves to a different one at random, and Reset
 * returns to the first location and clears the counters, timer and flag.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    public class KingOfTheHill
    {
        public Vector2[] locations;
        public int addedLocations;
        public int currentLocation;
        public int takeOverCount;
        public int maxTakeOvers;
        public bool taken;  //true if boat arrives to the current location
        public float resetTimer;
        public int side;    // group side
        public int faction;    // group faction

        public KingOfTheHill(int LocationCount, int MaxTakeOvers, int Side, int Faction)
        {
            maxTakeOvers = MaxTakeOvers;
            locations = new Vector2[LocationCount];
            addedLocations = 0;
            currentLocation = 0;
            takeOverCount = 0;
            taken = false;
            resetTimer = 0;
            side = Side;
            faction = Faction;
        }

        public void AddLocation(Vector2 loc)
        {
            // Locations beyond the LocationCount given to the constructor are dropped without
            // notice.
            if (addedLocations < locations.Length)
            {
                locations[addedLocations] = loc;
                addedLocations++;
            }
        }

        /// <summary>
        /// Picks from the added locations only, never an unfilled slot.
        /// </summary>
        public Vector2 PickNextLocation(Random r)
        {
            // Redraws until the choice differs from the current one; with only one added location
            // that location is returned again.
            int newLoc = r.Next(addedLocations);
            while (newLoc == currentLocation && addedLocations > 1) newLoc = r.Next(addedLocations);
            currentLocation = newLoc;
            return locations[currentLocation];
        }

        public void Reset()
        {
            currentLocation = 0;
            takeOverCount = 0;
            taken = false;
            resetTimer = 0;
        }

    }
}
