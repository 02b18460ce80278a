/*
 * Named group of PlayItem entries with a footer. The list starts empty, and the Items setter
 * replaces it outright.
 */
using System.Collections.Generic;

namespace com.torrino.player {
    public class PlayItemTrackGroup {
        protected List<PlayItem> items = new List<PlayItem> { };

        public string Name { get; set; }
        public string Footer { get; set; }

        public List<PlayItem> Items {
            get { return items; }
            set { items = value; }
        }
    }
}
