/*
 * Event data carrying a SaveDeviceEventResponse and the PlayerIndex of the player to prompt; both
 * properties are settable, so a handler can change them.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace adrift {
    public sealed class SaveDeviceEventArgs : EventArgs {
        public SaveDeviceEventResponse Response {
            get;
            set;
        }

        public PlayerIndex PlayerToPrompt {
            get;
            set;
        }
    }
}
