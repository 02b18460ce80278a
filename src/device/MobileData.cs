/*
 * Holds one reading of a mobile or Wi-Fi link as five optional strings, and renders them as a
 * single line of text for logs or status output.
 */
namespace com.torrino.device
{
    public class MobileData
    {
        public string Sim { get; set; }

        public string Network { get; set; }

        public string Signal { get; set; }

        public string Quality { get; set; }

        public string Details { get; set; }

        public override string ToString()
        {
            // Each non-null field is appended with one trailing space, in the fixed order Sim,
            // Network, Signal, Quality, Details. The result always ends in a space unless every
            // field is null, in which case it is empty.
            string message = "";
            if (Sim != null)
            {
                message += Sim + " ";
            }

            if (Network != null)
            {
                message += Network + " ";
            }

            if (Signal != null)
            {
                message += Signal + " ";
            }

            if (Quality != null)
            {
                message += Quality + " ";
            }

            if (Details != null)
            {
                message += Details + " ";
            }

            return message;
        }
    }
}
