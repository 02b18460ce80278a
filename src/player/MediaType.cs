/*
 * Declares MediaType, the serialized kind of media item in the player namespace.
 */
using System.IO.Compression;
using System.Windows.Forms;
using System.Drawing;
using System.Web;
using System.Media;
using System.ServiceProcess;
using System.Data.SQLite;
using System.Runtime.Serialization;

using EO.WebEngine;

using com.torrino.discover;
using com.torrino.shared;
using com.torrino.utilities;
using com.torrino.server;
using com.torrino.ui;
using com.torrino.downloader;
using com.torrino.drawing;

namespace com.torrino.player
{
    /// <summary>
    /// Music through Image (1 to 5) have the same numbers as the PlayItemType members of those
    /// names. Value 6 is TrackPlayingInfo here but Audio in PlayItemType, and 7 is WebsiteUrl here
    /// but Video there, so casts between the two agree only up to 5.
    /// </summary>
    [DataContract(Name = "MediaType")]
    public enum MediaType
    {
        [EnumMember]
        Music = 1,
        [EnumMember]
        Advert = 2,
        [EnumMember]
        Visual = 3,
        [EnumMember]
        Scene = 4,
        [EnumMember]
        Image = 5,
        [EnumMember]
        TrackPlayingInfo = 6,
        [EnumMember]
        WebsiteUrl = 7
    }
}
