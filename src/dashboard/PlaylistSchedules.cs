/*
 * Defines serializable data contracts for music playlists, their tracks and player grouping
 * lookups. MusicPlaylistDetail extends MusicPlaylist with an Items list of MusicPlaylistItem, so
 * one object carries a playlist's own fields together with its entries. Each class has a
 * parameterless constructor that sets empty strings, zeros or a neutral enum value, and a full
 * constructor that assigns its arguments unchanged, with no validation. Classes and members marked
 * with a bare DataContract or DataMember attribute serialize under their own class and property
 * names.
 */
using com.torrino.common;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract()]
    public class MusicPlaylist
    {
        #region Constructors
        public MusicPlaylist()
        {
            Id = 0;
            ChannelId = 0;
            Name = String.Empty;
            Description = String.Empty;
            // A new playlist starts with Shuffle true, the one default in this file that is not
            // empty, zero or a neutral enum value, so callers wanting a fixed order must clear it.
            Shuffle = true;
        }

        public MusicPlaylist(int id, int channelId, String name, String description, bool shuffle)
        {
            Id = id;
            ChannelId = channelId;
            Name = name;
            Description = description;
            Shuffle = shuffle;
        }
        #endregion

        #region Properties
        [DataMember()]
        public int Id { set; get; }

        [DataMember()]
        public int ChannelId { set; get; }

        [DataMember()]
        public String Name { set; get; }

        [DataMember()]
        public String Description { set; get; }

        [DataMember()]
        public bool Shuffle { set; get; }

        #endregion
    }

    [DataContract()]
    public class MusicPlaylistItem
    {
        #region Constructors
        public MusicPlaylistItem()
        {
            Id = 0;
            // MusicPlaylistId is a plain int, and nothing here checks that it matches the Id of
            // the MusicPlaylistDetail whose Items list holds this item.
            MusicPlaylistId = 0;
            Title = String.Empty;
            Artist = String.Empty;
            // BPM holds a raw beats-per-minute number, and Bpm.ConvertBpm turns such a value into
            // a band name, for example 120 into High.
            BPM = 0;
            Style = String.Empty;
            Licence = String.Empty;
            Era = 0;
            DurationSecs = 0;
            // OrderIndex gives a position among items, but these classes neither sort Items by it
            // nor keep its values unique.
            OrderIndex = 0;
        }

        public MusicPlaylistItem(int id, int musicPlaylistId, String title, String artist, int bpm, String style, String licence, int era, int durationSecs, int orderIndex)
        {
            Id = id;
            MusicPlaylistId = musicPlaylistId;
            Title = title;
            Artist = artist;
            BPM = bpm;
            Style = style;
            Licence = licence;
            Era = era;
            DurationSecs = durationSecs;
            OrderIndex = orderIndex;
        }
        #endregion

        #region Properties
        [DataMember()]
        public int Id { set; get; }

        [DataMember()]
        public int MusicPlaylistId { set; get; }

        [DataMember()]
        public String Title { set; get; }

        [DataMember()]
        public String Artist { set; get; }

        [DataMember()]
        public int BPM { set; get; }

        [DataMember()]
        public String Style { set; get; }

        [DataMember()]
        public String Licence { set; get; }

        [DataMember()]
        public int Era { set; get; }

        [DataMember()]
        public int DurationSecs { set; get; }

        [DataMember()]
        public int OrderIndex { set; get; }
        #endregion
    }

    [DataContract(Name = "PlayerGroupingDetailLookup")]
    public class PlayerGroupingDetailLookup
    {
        #region Constructor
        public PlayerGroupingDetailLookup()
        {
            // Unlike the int Ids of the playlist classes, this Id is a string, and a default
            // lookup has empty strings in both fields.
            PlayerGroupingDetailId = String.Empty;
            PlayerGroupingDetailName = String.Empty;
        }

        public PlayerGroupingDetailLookup(String playerGroupingDetailId, String playerGroupingDetailName)
        {
            PlayerGroupingDetailId = playerGroupingDetailId;
            PlayerGroupingDetailName = playerGroupingDetailName;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Description of an PlayerGroupingDetailId
        /// a player grouping detail id
        /// </summary>
        [DataMember(Name = "PlayerGroupingDetailId")]
        public String PlayerGroupingDetailId { set; get; }

        /// <summary>
        /// Description of an PlayerGroupingDetailName
        /// a player grouping detail name
        /// </summary>
        [DataMember(Name = "PlayerGroupingDetailName")]
        public String PlayerGroupingDetailName { set; get; }
        #endregion
    }

    [DataContract(Name = "PlayerGroupingBase")]
    public class PlayerGroupingBase
    {
        #region Constructor
        public PlayerGroupingBase()
        {
            // The property shares its name with the PlayerGroupingId enum, and C# resolves
            // PlayerGroupingId.NotApplicable to the enum member, so the default is NotApplicable.
            PlayerGroupingId = PlayerGroupingId.NotApplicable;
            PlayerGroupingName = String.Empty;
        }

        public PlayerGroupingBase(PlayerGroupingId playerGroupingId, String playerGroupingName)
        {
            PlayerGroupingId = playerGroupingId;
            PlayerGroupingName = playerGroupingName;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Description of an PlayerGroupingId
        /// a player grouping id
        /// </summary>
        [DataMember(Name = "PlayerGroupingId")]
        public PlayerGroupingId PlayerGroupingId { set; get; }

        /// <summary>
        /// Description of an PlayerGroupingName
        /// a player grouping name
        /// </summary>
        [DataMember(Name = "PlayerGroupingName")]
        public String PlayerGroupingName { set; get; }
        #endregion
    }

    [DataContract()]
    public class MusicPlaylistDetail : MusicPlaylist
    {
        #region Constructors
        public MusicPlaylistDetail() : base()
        {
            // A default detail gets an empty list, so items can be added without a null check.
            Items = new List<MusicPlaylistItem>();
        }

        public MusicPlaylistDetail(int id, int channelId, String name, String description, bool shuffle, List<MusicPlaylistItem> items) : base(id, channelId, name, description, shuffle)
        {
            // The caller's list reference is stored, not copied, so later changes to that list
            // show through Items, and a null argument leaves Items null.
            Items = items;
        }
        #endregion

        #region Properties
        [DataMember()]
        public List<MusicPlaylistItem> Items { set; get; }
        #endregion
    }
}
