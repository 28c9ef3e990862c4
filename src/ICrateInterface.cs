/*
 * Declares the crate service: vessel pickup collisions, crates dropped by dead boats or at
 * positions, finding money crates, and counts of money and flags left to pick up.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
namespace adrift
{
    public interface ICrateInterface
    {
        Boolean IsEmpty();
        Boolean CheckVesselCollision(Vessel boat, List<Vessel> MotherShips, GameTime gt);
        void DeadBoatDropCrates(Vessel boat);
        void TrialModeDropCrate(Vector2 position);
        void LooseBigMoneyCrate(Vector2 position, int Amount);
        void LooseFlagCrate(Vector2 position);
        Crate FindMoneyCrate(Vector2 position);
        void FlagCaptured();
        int GetMoneyLeftToPickup();
        int GetFlagsLeftToPickup();
    }
}
