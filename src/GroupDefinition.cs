/*
 * Describes a group of vessels to spawn: its center and radius, side and faction, counts per
 * vessel type in GroupElement entries, and the command it follows. Per-side overrides in
 * changeHandsCommands replace that command through GetCHCommand. SetDependOnUser marks a group
 * created for a user, giving it very large creation time and wave values and, on the user's side,
 * a controlling user index. Multipliers, per-boat special weapon amounts and flags such as vip and
 * winConditionTarget are held here for other code to read.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace adrift
{
    public class GroupDefinition
    {
        public List<GroupElement> elements;
        public Vector2 spawnCenter;
        public int controlledByUserIndex; //hraci dokaze kontrolovat lod (-1 pokud automaticky)
        public bool dependsOnUser;  //pokud true tak je skupina vytvorena hracem
        public float spawnRadius;
        public int side;    // side on which the groupdefionition is used, not spawned
        public int faction;
        public int wave;
        public float initialHealthMultiplier;
        public bool islandTurrets;
        public int[] islands;
        public int[] perBoatSpecialWeapons;
        public float[] multipliers;
        public float creationTime; //kdy je skupina vytvorena/spawnuta
        public bool wickedExclamation;
        public Command command;    //prikazy skupine
        public KingOfTheHill kingOfTheHill;
        public Dictionary<int, Command> changeHandsCommands;
        public bool winConditionTarget;
        public bool vip;

        public GroupDefinition(Vector2 SpawnCenter, float SpawnRadius, int Side, int Faction, Command Comm)
        {
            spawnCenter = SpawnCenter;
            spawnRadius = SpawnRadius;
            side = Side;
            faction = Faction;
            elements = new List<GroupElement>();
            creationTime = 0;
            command = Comm;
            changeHandsCommands = new Dictionary<int, Command>(5);
            controlledByUserIndex = -1;
            winConditionTarget = false;
            dependsOnUser = false;
            // Eight slots indexed by SWType cast to int, so SetPerBoatSpecialWeapon accepts only
            // types whose value is below 8.
            perBoatSpecialWeapons = new int[8];
            for (int i = 0; i < 8; i++)
                perBoatSpecialWeapons[i] = 0;
            wave = -1;
            // Index 0 stays 1; SetMultipliers writes only indices 1 to 3.
            multipliers = new float[4];
            for (int i = 0; i < 4; i++)
                multipliers[i] = 1;
            initialHealthMultiplier = 1;
            wickedExclamation = false;
            vip = false;
        }

        public void AddGroupElements(int Initial, int Extra, VType Type)
        {
            elements.Add(new GroupElement(Initial, Extra, Type));
        }

        public void SetDependOnUser(int UserIndex, bool UserOrOtherSide,
            bool Multiplayer)
        {
            dependsOnUser = true;
            // creationTime and wave are set to very large values in place of their defaults of 0
            // and -1.
            creationTime = 9.999e6f;
            wave = 9999000;
            if (UserOrOtherSide)
            {
                // vip is set only for a user-side group in single player; controlledByUserIndex is
                // set for a user-side group in either mode, and other-side groups keep -1.
                if (Multiplayer == false) vip = true;
                controlledByUserIndex = UserIndex;
            }
        }

        public void SetMultipliers(float m1, float m2, float m3)
        {
            multipliers[1] = m1;
            multipliers[2] = m2;
            multipliers[3] = m3;
        }

        public void AddCHCommand(int Side, Command comm)
        {
            // Dictionary.Add throws ArgumentException if the side already has a command, so each
            // side may be added once.
            changeHandsCommands.Add(Side, comm);
        }

        public Command GetCHCommand(int Side)
        {
            // Falls back to the group's own command when no override exists for the side; the loop
            // scans every entry instead of a key lookup, with the same result since keys are
            // unique.
            Command returnComm = command;
            foreach (KeyValuePair<int, Command> kvp in changeHandsCommands)
                if (kvp.Key == Side)
                    returnComm = kvp.Value;

            return returnComm;
        }

        public void SetPerBoatSpecialWeapon(SWType type, int amount)
        {
            perBoatSpecialWeapons[(int)type] = amount;
        }
    }

    public class GroupElement
    {
        public int initialFinal;    // number of boats spawned in initial spawn time
        public int extraFinal;  // number of boats spawned in additional waves
        public int initial;  // current number in initial spawn time
        public int extra;   // current number in additional waves
        public VType type;
        public int currentExtra;

        /// <summary>
        /// Sets initial and extra but leaves initialFinal and extraFinal at their default of 0.
        /// </summary>
        public GroupElement(int Initial, int Extra, VType Type)
        {
            initial = Initial;
            extra = Extra;
            type = Type;
            currentExtra = 0;
        }
    }
}
