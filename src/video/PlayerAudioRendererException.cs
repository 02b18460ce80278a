using System;

namespace com.torrino.video
{
    /// <summary>
    /// The audio renderer of a deck failed; the engine enumerates the sound cards again.
    /// </summary>
    public class PlayerAudioRendererException : Exception
    {
        public PlayerAudioRendererException(string message) : base(message)
        {
        }
    }
}
