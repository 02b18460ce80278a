/*
 * Plain property bag that pairs a player command and its argument string with direction, type,
 * asset and interrupt values.
 */
namespace com.torrino.player
{
    public class InterruptItem
    {
        public int DirectionId { get; set; }
        public int InterruptType { get; set; }
        public PlayerCommands CommandId { get; set; }
        public string CommandArgs { get; set; }
        public string AssetId { get; set; }
        public string Interrupt { get; set; }
    }
}
