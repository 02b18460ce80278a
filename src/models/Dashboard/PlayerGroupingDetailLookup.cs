/*
 * Declares an internal dashboard model class that has no members.
 */
using com.torrino.advertising;

namespace com.torrino.models.Dashboard
{
    class PlayerGroupingDetailLookup
    {
    }
}
