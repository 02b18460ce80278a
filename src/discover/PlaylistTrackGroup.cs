/*
 * Holds a named group of playlist tracks with a footer; Items starts as an empty list, and its
 * setter replaces the protected backing field that subclasses also reach.
 */
using System.Collections.Generic;

namespace com.torrino.discover
{
    public class PlaylistTrackGroup
    {
        public string Name { get; set; }

        public string Footer { get; set; }

        public List<DiscoverPlaylistTrack> Items { get { return items; } set { items = value; } }

        protected List<DiscoverPlaylistTrack> items = new List<DiscoverPlaylistTrack>();
    }
}
