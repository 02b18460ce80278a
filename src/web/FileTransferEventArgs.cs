using System;

namespace com.torrino.web
{
    /// <summary>
    /// Progress of a file transfer in whole percent.
    /// </summary>
    public class FileTransferEventArgs : EventArgs
    {
        public FileTransferEventArgs(int percent)
        {
            Percent = percent;
        }

        public int Percent { get; }
    }
}
