/*
 * Shared model constants: an unset-date sentinel, NOW and NEXT tags, and a status interval in
 * seconds.
 */
namespace com.torrino.common
{
    using System;

    public static class MODEL
    {
        public static readonly DateTime DefaultDateTime = new DateTime(1900, 1, 1);
        public const string PlayingNowTag = "NOW";
        public const string PlayingNextTag = "NEXT";
        public const int UpdateStatusinSeconds = 60;
    }
}
