/*
 * Platforms the player can identify. Unknown is the zero default.
 */
namespace com.torrino.common
{
    public enum SupportedPlatforms
    {
        Unknown,
        Windows,
        Android,
        Ios,
        Linux,
        Osx,
        Tizen
    }
}
