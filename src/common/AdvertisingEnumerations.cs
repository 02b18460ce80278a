/*
 * Advertising enumerations, each with exactly one member (Advert, NotApplicable, Unknown or
 * NoActionTaken), which is also its zero value, so an unset field of any of these types holds that
 * member.
 */
namespace com.torrino.common
{
    public enum AdvertGroupTypeId
    {
        Advert
    }

    public enum AdvertisingCategoryId
    {
        NotApplicable
    }

    public enum AdvertisingMessageTypeId
    {
        NotApplicable
    }

    public enum AdvertisingRequestPriorityId
    {
        NotApplicable
    }

    public enum AdvertisingRequestStatusId
    {
        Unknown
    }

    public enum AdvertisingRequestTypeId
    {
        NotApplicable
    }

    public enum PlaylistOptionId
    {
        NotApplicable
    }

    public enum SubscriptionCalculationStatusId
    {
        NoActionTaken
    }
}
