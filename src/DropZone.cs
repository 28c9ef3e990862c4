/*
 * Drops pickup crates into the water around a drop zone's position, and also tracks a four-slot
 * fading orb display. A DropZone shares the inactive and live crate lists, the random source and
 * the island, object store and smoke services given to its constructor. Each drop first looks for
 * a spot that overlaps no island and no live crate, then moves the inactive list's last node onto
 * the end of the live list. ReConstruct with a definition arms a zone, and Update, called with the
 * game time, decides for each zone type when to drop; the parameterless ReConstruct disarms it.
 * DisplaySpecialOrb places four slots relative to a base point and fades each active slot out over
 * Config.OrbLength.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;  



namespace adrift
{
    public class DropZone
    {
        public DropZoneType dzType;
        public Vector2 dzPosition;
        public int dzSize;
        /// <summary>
        /// Number of money crates this zone has dropped since it was armed. This class only ever
        /// raises it, and Update stops refilling a money zone once it reaches dzSize.
        /// </summary>
        public int dzCurrentSize;
        /// <summary>
        /// Set equal to dzValue on every reset; nothing in this class changes it afterwards.
        /// </summary>
        public int dzCurrentTotalValue;
        public int dzValue;
        public int dzSingleCrateValue;
        /// <summary>
        /// A TotalGameTime value in milliseconds; a drop is tried only after the current time
        /// passes it, so 0 means the first drop happens at once.
        /// </summary>
        public float dzNextDrop;
        /// <summary>
        /// Running sum of the values put into money crates; it can reach dzValue but never exceed
        /// it, because of the cap in DropMoneyCrate.
        /// </summary>
        public int dzDroppedValue;
        public bool active;
        /// <summary>
        /// Lets a flag zone try its single drop only once per ReConstruct.
        /// </summary>
        public bool flagDropped;
        

        /// <summary>
        /// Both lists are owned by the caller; crates are never created here, only moved from
        /// inactiveCrates to crates by relinking nodes.
        /// </summary>
        private  LinkedList<Crate> inactiveCrates;
        private  LinkedList<Crate> crates;
        private  Random r;
        private  IObjectStoreInterface objectStore;
        private  IIslandInterface islands;
        private  ISmokeInterface smoke;

        /// <summary>
        /// Leaves the zone inactive with placeholder values, so Update does nothing until
        /// ReConstruct(dzDef, multiplier) is called.
        /// </summary>
        public DropZone(IIslandInterface Islands, IObjectStoreInterface os, ISmokeInterface Smoke, 
            LinkedList<Crate> InactiveCrates, LinkedList<Crate> Crates, Random R)
        {
            
            dzType = DropZoneType.bigMoney;
            dzPosition = new Vector2(500, 500);
            dzSize = 0;
            dzCurrentSize = 0;
            dzValue = 0;
            dzCurrentTotalValue = dzValue;
            dzSingleCrateValue = 0;
            dzNextDrop = 0;
            dzDroppedValue = 0;

            objectStore = os;
            islands = Islands;
            inactiveCrates = InactiveCrates;
            smoke = Smoke;
            crates = Crates;
            r = R;

            active = false;
        }

        /// <summary>
        /// Arms the zone from a definition. The multiplier scales only bigMoney zones, and the cast
        /// truncates: a dzValue of 1000 with a multiplier of 1.25 becomes 1250, and 999 × 1.5
        /// becomes 1498.
        /// </summary>
        public void ReConstruct(DropZoneDefinition dzDef, float multiplier)
        {
            dzPosition = dzDef.dzPosition;
            dzSize = dzDef.dzSize;
            dzCurrentSize = 0;
            dzSingleCrateValue = dzDef.dzSingleCrateValue;
            dzType = dzDef.dzType;
            dzNextDrop = 0;
            dzDroppedValue = 0;

            
            active = true;
            dzValue = dzDef.dzValue;

            if (dzType == DropZoneType.bigMoney)
                dzValue = (int)(dzValue * multiplier);

            dzCurrentTotalValue = dzValue;
            flagDropped = false;
        }

        /// <summary>
        /// Puts the zone back into the same inactive state the constructor sets up.
        /// </summary>
        public void ReConstruct()
        {
            dzType = DropZoneType.bigMoney;
            dzPosition = new Vector2(500, 500);
            dzSize = 0;
            dzCurrentSize = 0;
            dzValue = 0;
            dzCurrentTotalValue = dzValue;
            dzSingleCrateValue = 0;
            dzNextDrop = 0;
            dzDroppedValue = 0;
            active = false;
            flagDropped = false;
        }

        public void Update(GameTime gt)
        {
            if (!active)
                return;

            // Milliseconds, so the Config drop times used below are compared in milliseconds too.
            float currenttime = (float)gt.TotalGameTime.TotalMilliseconds;

            if (dzType == DropZoneType.bigMoney)
            {
                // A money zone drops only while value remains. It uses EmptyTime for the wait
                // after a drop made while no crate had been counted yet, and FullTime for drops
                // while the count is below dzSize.
                if (dzDroppedValue < dzValue)
                {
                    if (dzCurrentSize == 0)
                    {
                        if (dzNextDrop < currenttime)
                            DropMoneyCrate(currenttime, Config.DropZoneMoneyEmptyTime);
                    }
                    else if (dzCurrentSize < dzSize && dzNextDrop < currenttime)
                        DropMoneyCrate(currenttime, Config.DropZoneMoneyFullTime);
                }
            }
            else if (dzType == DropZoneType.flag)
            {
                // The flag is set even if DropRandomCrate found no crate or no free spot.
                if (!flagDropped)
                {
                    DropRandomCrate(currenttime);
                    flagDropped = true;
                }
            }
            else
            {
                // Other zone types have no value limit; they drop whenever the timer passes, for
                // as long as the pool has crates.
                if (dzNextDrop < currenttime)
                {
                    DropRandomCrate(currenttime);
                }
            }
        }

        /// <summary>
        /// True once the remaining value is below 1 and no crate is counted; for example dzValue
        /// 500, dzDroppedValue 500 and dzCurrentSize 0 gives true.
        /// </summary>
        public bool IsEmpty()
        {
            return (dzValue - dzDroppedValue < 1 && dzCurrentSize < 1);
        }
        public void DropRandomCrate(float currentTime)
        {
            // The delay varies from 0.8 to 1.2 times the interval; an interval of 1000 gives 800
            // to 1200 ms.
            float nextDropDelay = Config.DropZoneRandomCrateInterval * (0.8f + ((float)r.NextDouble() * 0.4f));
            LinkedListNode<Crate> temp = inactiveCrates.Last;

            // The pool is empty: wait one delay, then try again.
            if (temp == null)
            {
                dzNextDrop = currentTime + nextDropDelay; 
                return;
            }

            CrateType ct = objectStore.GetCrateType(GetCrateType());
            temp.Value.ReConstruct(ct);
            temp.Value.direction = (float)r.NextDouble() * MathHelper.TwoPi;
            int tries = 0;
            // The first try lands 5 to 13 units from the centre, and each retry widens that band
            // by 5.
            float offsetIncrease = 8;
            do
            {
                float angle1 = (float)r.NextDouble() * MathHelper.TwoPi;
                float rad = ((float)r.NextDouble() * offsetIncrease) + 5;
                temp.Value.position = dzPosition + (new Vector2((float)Math.Cos(angle1),
                    (float)Math.Sin(angle1)) * rad);
                temp.Value.UpdateSpheres();
                offsetIncrease += 5;
                tries++;
            }
            while ((islands.CheckCrateCollision(temp.Value) || CheckCrateCollision(temp.Value)) && tries < Config.DropCrateMaxLoopCount);
            
            // Placement failed, so the crate stays in the inactive list, although ReConstruct has
            // already been applied to it.
            if (tries >= Config.DropCrateMaxLoopCount)
            {
                
                dzNextDrop = currentTime + nextDropDelay;
                return;
            }
                                   
            // Money and health crates carry 300, special weapons carry two random values from 0 to
            // 7, and every other type carries 1.
            switch (ct.type)
            {
                case CType.money:
                case CType.money_small:                
                case CType.health:
                    temp.Value.value = 300;
                    temp.Value.value2 = 0;
                    break;
                case CType.nitro:
                case CType.shield:
                case CType.ram:
                case CType.bullet:
                default:
                    temp.Value.value = 1;
                    temp.Value.value2 = 0;
                    break;
                case CType.special_weapon:
                    temp.Value.value = r.Next(8);
                    temp.Value.value2 = r.Next(8);
                    break;
            }

            smoke.AddWaterSplash(ct.sphere.radius, temp.Value.position);
            // The node has to leave inactiveCrates before AddLast, because LinkedList rejects a
            // node that still belongs to another list.
            inactiveCrates.RemoveLast();
            crates.AddLast(temp);

            dzNextDrop = currentTime + nextDropDelay;
        }

        /// <summary>
        /// Chooses the crate type from the zone type; bigMoney and any type not listed fall back to
        /// money.
        /// </summary>
        public CType GetCrateType()
        {
            CType possibletype = CType.money;
            switch (dzType)
            {
                case DropZoneType.moneyAndHealth: 
                    switch (r.Next(2))
                    {
                        case 0: possibletype = CType.money_small; break;
                        case 1: possibletype = CType.health; break;
                    }
                    break;
                case DropZoneType.orbs:
                    // Truncated results from 0 to 3 pick an orb type, and any larger result keeps
                    // money. If OrbTypeDropChance were 5, a result of 4 would give money.
                    switch ((int)(r.NextDouble() * Config.OrbTypeDropChance))
                    {
                        case 0: possibletype = CType.bullet; break;
                        case 1: possibletype = CType.nitro; break;
                        case 2: possibletype = CType.shield; break;
                        case 3: possibletype = CType.ram; break;
                    }
                    break;
                case DropZoneType.specialWeapons:
                    possibletype = CType.special_weapon;
                    break;
                case DropZoneType.moneyAndHealthAndOrbs:
                    switch (r.Next(5))
                    {
                        case 0: possibletype = CType.health; break;
                        case 1: possibletype = CType.money_small; break;
                        case 2: possibletype = CType.bullet; break;
                        case 3: possibletype = CType.nitro; break;
                        case 4: possibletype = CType.shield; break;
                    }
                    break;
                case DropZoneType.moneyAndHealthAndOrbsAndSW:
                    switch (r.Next(6))
                    {
                        case 0: possibletype = CType.health; break;
                        case 1: possibletype = CType.money_small; break;
                        case 2: possibletype = CType.bullet; break;
                        case 3: possibletype = CType.nitro; break;
                        case 4: possibletype = CType.shield; break;
                        case 5: possibletype = CType.special_weapon; break;
                    }
                    break;
                case DropZoneType.flag:
                    possibletype = CType.flag;
                    break;
            }


            return possibletype;
        }
        /// <summary>
        /// Works like DropRandomCrate, but always drops money, uses the caller's delay, and takes a
        /// share of the zone's remaining value.
        /// </summary>
        private void DropMoneyCrate(float currentTime, float timeToNext)
        {
            LinkedListNode<Crate> temp = inactiveCrates.Last;

            if (temp == null)
            {
                dzNextDrop = currentTime + timeToNext;
                return;
            }

            CrateType ct = objectStore.GetCrateType(CType.money);

            temp.Value.ReConstruct(ct);
            temp.Value.direction = (float)r.NextDouble() * MathHelper.TwoPi;
            int tries = 0;
            // The radius scales with 10 × currentSize, and currentSize grows by 5 on each retry.
            // With dzSize 4, the first ring uses a factor of 40 and the second 90.
            int currentSize = dzSize;
            
            do
            {
                
                float angle1 = (float)r.NextDouble() * MathHelper.TwoPi;
                float rad = (0.5f + MyMath.ClampMin((float)r.NextDouble(), 0.4f)) * 10 * currentSize;
                temp.Value.position = dzPosition + (new Vector2((float)Math.Cos(angle1),
                    (float)Math.Sin(angle1)) * rad);
                temp.Value.UpdateSpheres();
                currentSize += 5;
                tries++;
            }
            while ((islands.CheckCrateCollision(temp.Value) || CheckCrateCollision(temp.Value)) && tries < Config.DropCrateMaxLoopCount);

            if (tries >= Config.DropCrateMaxLoopCount)
            {

                dzNextDrop = currentTime + timeToNext;
                return;
            }

            // The crate value is 0.8 to 1.2 times the single-crate value, capped at what remains.
            // With 100 per crate, 50 left and a roll of 1.1, the crate gets 50.
            float valueIncreaseMultiplier = 0.8f + ((float)r.NextDouble() * 0.4f);
            int valueIncrease = (int)(valueIncreaseMultiplier * dzSingleCrateValue);
            if (dzValue - dzDroppedValue < valueIncrease)
                valueIncrease = dzValue - dzDroppedValue;

            dzDroppedValue += valueIncrease;
            temp.Value.value = valueIncrease;
            smoke.AddWaterSplash(ct.sphere.radius, temp.Value.position);
            inactiveCrates.RemoveLast();
            crates.AddLast(temp);
            dzNextDrop = currentTime + timeToNext;
            dzCurrentSize++;
        }

        /// <summary>
        /// Returns true as soon as any live crate's sphere gives an Intersects result of 1 or less
        /// against the new crate's sphere.
        /// </summary>
        private bool CheckCrateCollision(Crate crate)
        {
                        
            LinkedListNode<Crate> current = crates.First;
            while (current != null)
            {
                if (current.Value.sphere.Intersects(crate.sphere) <= 1)
                   return true;
                current = current.Next;
            }
            return false;
        }

    }
    /// <summary>
    /// Four display slots, each with an active flag, a start time, a fade alpha and a screen
    /// position.
    /// </summary>
    public class DisplaySpecialOrb
    {
        public bool[] active;
        public float[] startTime;
        public float[] alpha;
        public Vector2[] position;
        public Vector2 conversionRate;
        public Vector2 size;
        public Vector2 currentSize;
                
        public DisplaySpecialOrb(Vector2 ConversionRate, Vector2 Size)
        {
            conversionRate = ConversionRate;
            size = Size;
            position = new Vector2[4];
            startTime = new float[4];
            alpha = new float[4];
            active = new bool[4];
            Reset();
        }
        public void Reset()
        {
            for (int i = 0; i < active.Length; i++)
            {
                startTime[0] = 0;
                alpha[i] = 0;
                active[i] = false;
            }
        }
        /// <summary>
        /// Alpha is 1 minus the elapsed share of Config.OrbLength, capped at 1. With an OrbLength
        /// of 1000 and 250 elapsed, alpha is 0.75. Once past the full length, the slot turns
        /// inactive and keeps its last alpha.
        /// </summary>
        public void Update(float currentTime)
        {
            for(int i = 0; i < active.Length; i++)
                if (active[i])
                {
                    float f = currentTime - startTime[i];
                    f /= Config.OrbLength;
                    f = 1 - f;
                    if (f > 1)
                        f = 1;
                    if (f < 0)
                        active[i] = false;
                    else
                        alpha[i] = f;

                }
        }
        /// <summary>
        /// The offsets are scaled by the multiplier, and then the whole position, base point
        /// included, is multiplied by conversionRate component by component. A Position of
        /// (100,100), a multiplier of 1 and a rate of (0.5,0.5) put slot 0 at (140,62.5).
        /// </summary>
        public void SetPositionSize(Vector2 Position, float multiplier)
        {
            position[2] = Position + new Vector2 (150,160) * multiplier;
            position[3] = Position + new Vector2(180, 120) * multiplier;
            position[1] = Position + new Vector2(190, 70) * multiplier;
            position[0] = Position + new Vector2(180, 25) * multiplier;
            position[0] *= conversionRate;
            position[1] *= conversionRate;
            position[2] *= conversionRate;
            position[3] *= conversionRate;
            currentSize = size;
            currentSize *= multiplier;
            currentSize *= conversionRate;
        }
    }

    

}
