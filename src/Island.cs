/*
 * Holds one island's type, placement, per-user water-visibility flags and grouped collision
 * spheres. ReConstruct resets placement and flags while keeping the sphere lists, and
 * UpdateSpheres moves every sphere to match the current position and direction, so it must be
 * called after either one changes.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace adrift
{
    public class Island
    {
        
        public IslandType type;
        public Vector2 position;
        public float direction;

        /// <summary>
        /// One flag per user, four in all, matching the per-user layout crates use.
        /// </summary>
        public bool[] onWater;

        //collision
        public List<List<Sphere>> spheres;

        public Island()
        {
            position = Vector2.Zero;
            direction = 0.0f;
            type = null;
            spheres = new List<List<Sphere>>();
            onWater = new bool[4];
            for (int i = 0; i < 4; i++)
                onWater[i] = false;
        }

        public void ReConstruct(IslandType Type)
        {
            // Position and direction return to zero, so the caller sets placement and then calls
            // UpdateSpheres.
            position = Vector2.Zero;
            direction = 0.0f;
            type = Type;
            for (int i = 0; i < 4; i++)
                onWater[i] = false;
        }

        public void UpdateSpheres()
        {
            for (int i = 0; i < spheres.Count; i++)
            {
                for (int j = 0; j < spheres[i].Count; j++)
                    spheres[i][j].UpdateRelativePosition(position, direction);
            }
        }
    }
}
