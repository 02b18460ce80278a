/*
 * Data contract for a ticker entry with id, type id, title and text. The parameterless constructor
 * sets zeros and empty strings, and the other copies its arguments.
 */
using System.Runtime.Serialization;

namespace com.torrino.player
{
    [DataContract(Name = "Ticker")]
    public class Ticker
    {
        public Ticker()
        {
            TickerId = 0;
            TypeId = 0;
            Title = string.Empty;
            Text = string.Empty;
        }

        public Ticker(int tickerId, int typeId ,string title, string text)
        {
            this.TickerId = tickerId;
            this.TypeId = typeId;
            this.Title = title;
            this.Text = text;
        }

        /// <summary>
        /// The Order values fix the serialized element order as TickerId, TypeId, Title, Text.
        /// </summary>
        [DataMember(Name = "TickerId", Order = 1)]
        public int TickerId { get; set; }

        [DataMember(Name = "TypeId", Order = 2)]
        public int TypeId { get; set; }

        [DataMember(Name = "Title", Order = 3)]
        public string Title { get; set; }

        [DataMember(Name = "Text", Order = 4)]
        public string Text { get; set; }
    }
}
