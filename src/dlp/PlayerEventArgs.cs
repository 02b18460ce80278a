using System;

namespace com.torrino.dlp
{
    /// <summary>
    /// A server or remote command for a channel, with its value as text.
    /// </summary>
    public class PlayerEventArgs : EventArgs
    {
        public PlayerEventArgs(int channel, string extraData)
        {
            Channel = channel;
            ExtraData = extraData;
        }

        public int Channel { get; set; }

        public string ExtraData { get; set; }
    }

    /// <summary>
    /// Raised when the management server asks for the operating system to restart.
    /// </summary>
    public class RestartOSEventArgs : EventArgs
    {
    }
}
