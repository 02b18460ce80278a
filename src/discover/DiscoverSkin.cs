/*
 * Carries the look and limits of a client skin as a data contract. It holds a nested
 * DiscoverLanguage text set, font names, SkinColor values from the drawing namespace, per-user and
 * per-zone track limits, display switches, brand strings and two artwork seeds. It has no logic;
 * every member is optional, and because none sets Order, they are serialized alphabetically by
 * Name.
 */
using System.Runtime.Serialization;
using com.torrino.drawing;

namespace com.torrino.discover
{
    /// <summary>
    /// description of variables for DiscoverSkin information
    /// </summary>
    [DataContract(Name = "DiscoverSkin")]
    public class DiscoverSkin
    {
        /// <summary>
        /// Language is a whole DiscoverLanguage object, so serializing a skin also serializes every
        /// text string it carries. A missing element yields a null Language.
        /// </summary>
        [DataMember(Name = "Language")]
        public DiscoverLanguage Language { get; set; }

        [DataMember(Name = "ImageSeed")]
        public string ImageSeed { get; set; }

        [DataMember(Name = "FontHeading1")]
        public string FontHeading1 { get; set; }

        [DataMember(Name = "FontTitle1")]
        public string FontTitle1 { get; set; }

        [DataMember(Name = "FontBody1")]
        public string FontBody1 { get; set; }

        [DataMember(Name = "FontButton1")]
        public string FontButton1 { get; set; }

        [DataMember(Name = "BackgroundColor1")]
        public SkinColor BackgroundColor1 { get; set; }

        [DataMember(Name = "ButtonBackgroundColor1")]
        public SkinColor ButtonBackgroundColor1 { get; set; }

        [DataMember(Name = "ButtonBackgroundColor2")]
        public SkinColor ButtonBackgroundColor2 { get; set; }

        [DataMember(Name = "ButtonForegroundColor1")]
        public SkinColor ButtonForegroundColor1 { get; set; }

        [DataMember(Name = "ButtonForegroundColor2")]
        public SkinColor ButtonForegroundColor2 { get; set; }

        [DataMember(Name = "HighlightColor1")]
        public SkinColor HighlightColor1 { get; set; }

        [DataMember(Name = "TextColor1")]
        public SkinColor TextColor1 { get; set; }

        [DataMember(Name = "TextColor2")]
        public SkinColor TextColor2 { get; set; }

        [DataMember(Name = "TextColor3")]
        public SkinColor TextColor3 { get; set; }

        [DataMember(Name = "TextColor4")]
        public SkinColor TextColor4 { get; set; }

        [DataMember(Name = "TextColor5")]
        public SkinColor TextColor5 { get; set; }

        [DataMember(Name = "TextShadow1")]
        public SkinColor TextShadow1 { get; set; }

        [DataMember(Name = "OverlayTransparent1")]
        public SkinColor OverlayTransparent1 { get; set; }

        /// <summary>
        /// MaxTrackPerUser and MaxTrackPerZone are plain ints with no bounds enforced here, and an
        /// absent element deserializes as 0.
        /// </summary>
        [DataMember(Name = "MaxTrackPerUser")]
        public int MaxTrackPerUser { get; set; }

        [DataMember(Name = "MaxTrackPerZone")]
        public int MaxTrackPerZone { get; set; }

        [DataMember(Name = "ShowRequestInfoButton")]
        public bool ShowRequestInfoButton { get; set; }

        [DataMember(Name = "ShowRequestPreviewButton")]
        public bool ShowRequestPreviewButton { get; set; }

        [DataMember(Name = "ShowDetailsTextOnNowPlaying")]
        public bool ShowDetailsTextOnNowPlaying { get; set; }

        [DataMember(Name = "BrandUrl1")]
        public string BrandUrl1 { get; set; }

        [DataMember(Name = "BrandHashTag1")]
        public string BrandHashTag1 { get; set; }

        /// <summary>
        /// These initializers give "0" to objects created with new. DataContractSerializer builds
        /// instances without running initializers, so a payload that lacks either seed leaves it
        /// null.
        /// </summary>
        [DataMember(Name = "TrackArtworkSeed")]
        public string TrackArtworkSeed { get; set; } = "0";

        [DataMember(Name = "StyleArtworkSeed")]
        public string StyleArtworkSeed { get; set; } = "0";
    }
}
