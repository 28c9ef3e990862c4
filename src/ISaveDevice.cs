/*
 * Declares a delegate that works on a stream, and prompt event arguments whose ShowDeviceSelector
 * flag only this assembly can set.
 */
using System;
using System.IO;

namespace adrift
{
    public delegate void FileAction(Stream stream);
    
    public sealed class SaveDevicePromptEventArgs : EventArgs
    {
        bool showDeviceSelector = false;

        public bool ShowDeviceSelector
        {
            get { return showDeviceSelector; }
            internal set { showDeviceSelector = value; }
        }
    }

}
