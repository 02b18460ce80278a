/*
 * Holds one InterruptItem, passed in at construction and settable afterwards.
 */
namespace com.torrino.player {
    public class InterruptItemEventArgs {
        public InterruptItem Item { get; set; }

        public InterruptItemEventArgs(InterruptItem item) {
            Item = item;
        }
    }
}
