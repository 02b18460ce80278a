/*
 * Holds a colour with one byte per channel as a data contract. With no Order set,
 * DataContractSerializer writes the members alphabetically: Alpha, Blue, Green, Red.
 */
using System.Runtime;
using System.Runtime.Serialization;

namespace com.torrino.drawing
{
    [DataContract(Name = "SkinColor")]
    public class SkinColor
    {
        /// <summary>
        /// Arguments come in red, green, blue, alpha order, which differs from the alphabetical
        /// order of the serialized members.
        /// </summary>
        public SkinColor(byte r, byte g, byte b, byte a)
        {
            Alpha = a;
            Red = r;
            Green = g;
            Blue = b;
        }

        [DataMember(Name = "Alpha")]
        public byte Alpha { get; set; }

        [DataMember(Name = "Red")]
        public byte Red { get; set; }

        [DataMember(Name = "Green")]
        public byte Green { get; set; }

        [DataMember(Name = "Blue")]
        public byte Blue { get; set; }
    }
}
