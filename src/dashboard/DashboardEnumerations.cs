/*
 * Enumerations for dashboard logons, player grouping, media types and status values. Each takes
 * default numbering, so the first member listed has the value 0 and is what an unset field of that
 * type holds.
 */
namespace com.torrino.dashboard
{
    public enum AdvertGroupPlayOrderId
    {
        NotApplicable
    }

    public enum ClientTypeId
    {
        NA
    }

    public enum ConnectivityStatusFilter
    {
    }

    public enum LoginPermission
    {
    }

    public enum LogonTypeId
    {
        NA,
        BrandParentCompany,
        Brand,
        Client,
        WebUserGroup,
        ProjectGroup,
        Site
    }

    public enum MediaLibraryFileTypeId
    {
        Unknown
    }

    public enum MediaLibraryMediaType
    {
        Unknown,
        AudioVideo,
        Video,
        Audio,
        Image,
        Scene,
        App,
        WebsiteUrl
    }

    public enum MediaStatusId
    {
        Unknown
    }

    public enum OrientationId
    {
        Unknown
    }

    /// <summary>
    /// The member names match LogonTypeId, but the values are shifted by the extra None, for
    /// example Brand is 2 in LogonTypeId and 3 here, so convert between the two by name, not by
    /// number.
    /// </summary>
    public enum PlayerGroupingId
    {
        NotApplicable,
        None,
        BrandParentCompany,
        Brand,
        Client,
        WebUserGroup,
        ProjectGroup,
        SingleSite
    }

    public enum SignageScheduleStatusId
    {
        Open
    }

    public enum SignageStatusCategory
    {
        Black
    }

    public enum StatusHighlight
    {
        Normal
    }

    public enum TrackPlaybackStatusId
    {
        NotApplicable
    }
}
