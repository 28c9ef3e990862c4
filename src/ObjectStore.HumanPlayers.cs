using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;


namespace adrift
{
    public partial class ObjectStore : DrawableGameComponent, IObjectStoreInterface
    {
        /// <summary>
        /// Places one sit-still group per local user index 0 to 3, each offset by Distance from
        /// CentralLocation: user 0 to the left, user 1 to the right, user 2 along +Y and user 3
        /// along -Y. All four groups share the side, faction and vessel mix.
        /// </summary>
        public static void AddHumanPlayers(Mission mission, Boolean Multiplayer, VType vesselType, int Initial, int Extra, Vector2 CentralLocation, float Distance, int side, int faction)
        {
            Command command = new Command(CommandType.sitStill);
            GroupDefinition gd = new GroupDefinition(CentralLocation - Vector2.UnitX * Distance, 30.0f, side, faction, command);
            gd.AddGroupElements(Initial, Extra, vesselType);
            // The first argument ties this group to user slot 0, and each later block uses the
            // next slot. Reordering the blocks swaps which user starts where.
            gd.SetDependOnUser(0, true, Multiplayer);
            mission.AddGroup(gd);

            // A fresh Command is made for each group, so no two groups share one command instance.
            command = new Command(CommandType.sitStill);
            gd = new GroupDefinition(CentralLocation + Vector2.UnitX * Distance, 30.0f, side, faction, command);
            gd.AddGroupElements(Initial, Extra, vesselType);
            gd.SetDependOnUser(1, true, Multiplayer);
            mission.AddGroup(gd);

            command = new Command(CommandType.sitStill);
            gd = new GroupDefinition(CentralLocation + Vector2.UnitY * Distance, 30.0f, side, faction, command);
            gd.AddGroupElements(Initial, Extra, vesselType);
            gd.SetDependOnUser(2, true, Multiplayer);
            mission.AddGroup(gd);

            command = new Command(CommandType.sitStill);
            gd = new GroupDefinition(CentralLocation - Vector2.UnitY * Distance, 30.0f, side, faction, command);
            gd.AddGroupElements(Initial, Extra, vesselType);
            gd.SetDependOnUser(3, true, Multiplayer);
            mission.AddGroup(gd);
        }
    }
}
