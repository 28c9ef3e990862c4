using Microsoft.Xna.Framework.Audio;

namespace adrift
{
    /// <summary>
    /// A pooled special weapon loop that follows its weapon. listenerIndex is the user index whose camera
    /// the weapon is heard against, refreshed each frame from the weapon's onWater values.
    /// </summary>
    public class Cue2DSW
    {
        public Cue Cue;
        public SpecialWeapon emitter;
        public int listenerIndex;
    }
}
