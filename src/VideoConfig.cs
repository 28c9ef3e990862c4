/*
 * Holds video settings as public fields: an integer resolution setting and a full-screen flag,
 * defaulting to 3 and windowed mode.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace adrift
{
    public class VideoConfig
    {
        public int resolution;
        public bool fullScreen;

        public VideoConfig()
        {
            resolution = 3;
            fullScreen = false;
        }
    }
}
