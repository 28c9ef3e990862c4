using Microsoft.Xna.Framework.Audio;

namespace adrift
{
    /// <summary>
    /// A pooled engine cue that follows its vessel. listenerIndex is the user index whose camera the vessel
    /// is heard against, refreshed each frame from the vessel's onWater values.
    /// </summary>
    public class Cue2DVessel
    {
        public Cue Cue;
        public Vessel emitter;
        public int listenerIndex;
    }
}
