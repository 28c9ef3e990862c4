using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace adrift
{
    /// <summary>
    /// A pooled XACT cue placed at a fixed map position. listenerIndex is the user index whose camera
    /// the position is heard against (the one with the smallest onWater value).
    /// </summary>
    public class Cue2D
    {
        public Cue Cue;
        public Vector2 position;
        public int listenerIndex;
    }
}
