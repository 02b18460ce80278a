/*
 * Static helpers for the dashboard that translate logon types against player groupings, the
 * active-status filter to and from its one-letter text form, and player media types to media
 * library types. None of them keeps state, and each wraps its work in a catch that returns a fixed
 * fallback instead of throwing.
 */
using System;
using com.torrino.common;
using com.torrino.player;

namespace com.torrino.dashboard
{
    public static class DashboardHelper
    {
        /// <summary>
        /// Gives true when the grouping is None, or when the grouping is the same level as the
        /// logon type. For example, a Brand logon with Brand grouping gives true, and a Brand logon
        /// with Client grouping gives false.
        /// </summary>
        public static bool LoadAllPlayersRequired(LogonTypeId logonTypeId, PlayerGroupingId playerGrouping)
        {
            bool reply = false;

            try
            {
                if (playerGrouping != PlayerGroupingId.None)
                {
                    switch (logonTypeId)
                    {
                        case LogonTypeId.BrandParentCompany:
                            if (playerGrouping == PlayerGroupingId.BrandParentCompany)
                            {
                                reply = true;
                            }
                            break;
                        case LogonTypeId.Brand:
                            if (playerGrouping == PlayerGroupingId.Brand)
                            {
                                reply = true;
                            }
                            break;
                        case LogonTypeId.Client:
                            if (playerGrouping == PlayerGroupingId.Client)
                            {
                                reply = true;
                            }
                            break;
                        case LogonTypeId.WebUserGroup:
                            if (playerGrouping == PlayerGroupingId.WebUserGroup)
                            {
                                reply = true;
                            }
                            break;
                        case LogonTypeId.ProjectGroup:
                            if (playerGrouping == PlayerGroupingId.ProjectGroup)
                            {
                                reply = true;
                            }
                            break;
                        // Site logons pair with SingleSite, the one match whose enum names differ.
                        case LogonTypeId.Site:
                            if (playerGrouping == PlayerGroupingId.SingleSite)
                            {
                                reply = true;
                            }
                            break;
                        // A logon type not listed here gives false for any grouping other than
                        // None.
                        default:
                            reply = false;
                            break;
                    }
                }
                else
                {
                    // With no grouping the answer is true for every logon type, including those
                    // the switch does not list.
                    reply = true;
                }
                return reply;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Y maps to ActiveOnly and N to InactiveOnly, in either case; any other text, including an
        /// empty string, maps to All. A null string makes ToUpper throw, and the catch turns that
        /// into ActiveOnly rather than All.
        /// </summary>
        public static ActiveStatusSelectId GetEnumActiveStatusFromString(string active)
        {
            try
            {
                switch (active.ToUpper())
                {
                    case "Y":
                        return ActiveStatusSelectId.ActiveOnly;
                    case "N":
                        return ActiveStatusSelectId.InactiveOnly;
                    default:
                        return ActiveStatusSelectId.All;
                }
            }
            catch 
                {
                    return ActiveStatusSelectId.ActiveOnly;
                }
        }

        /// <summary>
        /// Inverse of the parser above for Y and N. All and any other value become the four-letter
        /// text NULL, not a null reference, and the parser reads that text back as All.
        /// </summary>
        public static string GetStringActiveStatusFromEnum(ActiveStatusSelectId active)
        {
            try
            {
                switch (active)
                {
                    case ActiveStatusSelectId.ActiveOnly:
                        return "Y";
                    case ActiveStatusSelectId.InactiveOnly:
                        return "N";
                    default:
                        return "NULL";
                }
            }
            catch
            {
                return "Y";
            }
        }

        /// <summary>
        /// For Advert, Music and Visual the result comes only from the audio and video flags. For
        /// Image, Scene and WebsiteUrl it comes from the type, and WebsiteUrl is further split by
        /// origin. Any other media type stays Unknown.
        /// </summary>
        public static MediaLibraryMediaType MapPlayerMediaTypeToMediaLibraryMediaType(MediaType playerMediaType, bool hasAudio, bool hasVideo, int advertOriginId, int advertTypeId)
        {
            MediaLibraryMediaType retVal = MediaLibraryMediaType.Unknown;

            try
            {
                if (playerMediaType == MediaType.Advert || playerMediaType == MediaType.Music || playerMediaType == MediaType.Visual)
                {
                    // Audio and video give AudioVideo, video alone gives Video, and audio alone
                    // gives Audio. With neither flag set the value stays Unknown.
                    if (hasAudio & hasVideo)
                    {
                        retVal = MediaLibraryMediaType.AudioVideo;
                    }
                    else if (!hasAudio & hasVideo)
                    {
                        retVal = MediaLibraryMediaType.Video;
                    }
                    else if (hasAudio)
                    {
                        retVal = MediaLibraryMediaType.Audio;
                    }
                }
                else
                {
                    switch (playerMediaType)
                    {
                        case MediaType.Image:
                            retVal = MediaLibraryMediaType.Image;
                            break;

                        case MediaType.Scene:
                            retVal = MediaLibraryMediaType.Scene;
                            break;

                        case MediaType.WebsiteUrl:
                            if (advertOriginId == 31) // app
                            {
                                retVal = MediaLibraryMediaType.App;
                            } 
                            else
                            {
                                retVal = MediaLibraryMediaType.WebsiteUrl;
                            }

                            break;
                    }
                }

                return retVal;
            }
            catch
            {
                return MediaLibraryMediaType.Unknown;
            }
        }
    }
}
