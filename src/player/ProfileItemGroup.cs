/*
 * Two container levels: a ProfileItemSection holds ProfileItemGroup entries, and each group holds
 * ProfileItem entries, with a name and footer at both levels.
 */
using System;
using System.Collections.Generic;
using com.torrino.common;

namespace com.torrino.player {
    public class ProfileItemGroup {
        public List<ProfileItem> Items { get; set; }
        public String Name { get; set; }
        public String Footer { get; set; }

        /// <summary>
        /// Leaves Items, Name and Footer null; only the two-argument constructor creates the list.
        /// </summary>
        public ProfileItemGroup() {}

        public ProfileItemGroup(String name, String footer) {
            Name = name;
            Footer = footer;
            Items = new List<ProfileItem>();
        }
    }

    public class ProfileItemSection {
        public List<ProfileItemGroup> Items { get; set; }
        public String Name { get; set; }
        public String Footer { get; set; }
        public PlaylistType PlaylistMode { get; set; }

        /// <summary>
        /// Starts with empty strings and an empty list; PlaylistMode keeps its enum default.
        /// </summary>
        public ProfileItemSection() {
            Name = "";
            Footer = "";
            Items = new List<ProfileItemGroup>();
        }
    }
}
