/*
 * Enumerations for an active state and for filtering records by activity.
 */
namespace com.torrino.common
{
    public enum ActiveStatusId
    {
        Active
    }

    public enum ActiveStatusSelectId
    {
        ActiveOnly,
        InactiveOnly,
        All
    }
}
