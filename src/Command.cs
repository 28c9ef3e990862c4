/*
 * Holds one order: a command type plus the data its variants use, namely a path for patrol, a
 * wander vector and radius, and a two-element target, with Recreate copying another command into
 * an existing instance.
 */
using System;
using Microsoft.Xna.Framework;

namespace adrift
{
    public class Command
    {

        public CommandType commandType;

        //data for patrol
        public Path pathToFollow;

        //data for wander
        public Vector2 wanderVector;
        public float wanderRadius;

        //data for attack and defend
        public int[] target;

        public int reachPathPoint;

        public Command(CommandType Type)
        {
            commandType = Type;
            // target always has two slots, which Recreate relies on when it copies element by
            // element.
            target = new int[2];
            reachPathPoint = -1;
        }

        /// <summary>
        /// Writes into the existing target array rather than replacing it, so like.target needs at
        /// least two elements; the path is shared by reference, not copied.
        /// </summary>
        public void Recreate(Command like)
        {
            commandType = like.commandType;
            for (int i = 0; i < 2; i++)
                target[i] = like.target[i];
            wanderVector = like.wanderVector;
            pathToFollow = like.pathToFollow;
            reachPathPoint = like.reachPathPoint;
        }

    }
}
