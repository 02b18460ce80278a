/*
 * Marker exception with no message or data; only its type carries meaning.
 */
using System;

namespace com.torrino.downloader
{
    public class RestartNextRoundException : Exception
    {
        public RestartNextRoundException()
        {
            
        }
    }
}
