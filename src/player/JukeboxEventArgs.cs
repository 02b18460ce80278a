/*
 * Event arguments that carry the MusicZoneRequest which ZoneJukebox hands to MusicZoneRequestEvent
 * subscribers.
 */
using System;
using com.torrino.discover;

namespace com.torrino.player
{
    public class JukeboxEventArgs : EventArgs
    {
        public MusicZoneRequest ZoneRequest;

        public JukeboxEventArgs(MusicZoneRequest request)
        {
            ZoneRequest = request;
        }
    }
}
