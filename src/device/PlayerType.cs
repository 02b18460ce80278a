/*
 * Two player types with default numbering: Map2 0, Map3 1.
 */
namespace com.torrino.device
{
    public enum PlayerType
    {
        Map2,
        Map3
    }
}
