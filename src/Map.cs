/*
 * Holds a map's layout: its size, its environment type (which starts as original), its islands and
 * its drop zones. Islands are appended without a limit, while AddDropZone stops accepting entries
 * after seven.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
  public class Map
  {
    public EnvType environment;
		public List<IslandPositionDirection> islands;
		public Vector2 size;
		public List<DropZoneDefinition> dropZones;
		
		public Map(Vector2 Size)
		{ 
			size = Size;
			islands = new List<IslandPositionDirection>();
			dropZones = new List<DropZoneDefinition>(8);
          environment = EnvType.original;
		}

		public void AddIsland(Vector2 Position, float Direction, IType Type, bool RandomPosition)
      {
        islands.Add(new IslandPositionDirection(Position, Direction, Type, RandomPosition));
      }

	 public void AddDropZone(Vector2 Position, DropZoneType Type)
	 {
		// Once seven drop zones are stored, further calls return without adding anything and
		// without reporting it.
		if (dropZones.Count >= 7) return;
		DropZoneDefinition dz;
		dz = default(DropZoneDefinition);
		dz.dzType = Type;
		dz.dzPosition = Position;
		dropZones.Add(dz);
	 }
  }
}
