/*
 * Data contract for one signage feed item tied to a ZoneId, with title, body, image URL, author
 * credit, duration and a SignageFeedTemplate.
 */
using System.Runtime.Serialization;

namespace com.torrino.player
{
    [DataContract(Name = "ZoneSignageFeed")]
    public class ZoneSignageFeed
    {
        public ZoneSignageFeed()
        {
            ZoneId = 0;
            Title = string.Empty;
            Body = string.Empty;
            ImageUrl = string.Empty;
            AuthorCredit = string.Empty;
            Duration = 0;
            // The parameterless constructor leaves Template null, whereas the full constructor
            // always attaches a new template with fixed placeholder text. Callers reading Template
            // must handle null.
            Template = null;
        }

        public ZoneSignageFeed(int zoneId, string title, string body, string imageUrl, string authorCredit, int duration)
        {
            this.ZoneId = zoneId;
            this.Title = title;
            this.Body = body;
            this.ImageUrl = imageUrl;
            this.AuthorCredit = authorCredit;
            this.Duration = duration;
            this.Template = new SignageFeedTemplate("Tbc - The template in some form will be here...");
        }

        [DataMember(Name = "ZoneId")]
        public int ZoneId { get; set; }

        /// <summary>
        /// These initializers run before the constructor body, which assigns the same fields again.
        /// DataContract deserialization runs neither.
        /// </summary>
        [DataMember(Name = "Title")]
        public string Title { get; set; } = string.Empty;

        [DataMember(Name = "Body")]
        public string Body { get; set; } = string.Empty;


        [DataMember(Name = "ImageUrl")]
        public string ImageUrl { get; set; } = string.Empty;


        [DataMember(Name = "AuthorCredit")]
        public string AuthorCredit { get; set; } = string.Empty;


        [DataMember(Name = "Duration")]
        public int Duration { get; set; }

        [DataMember(Name = "Template")]
        public SignageFeedTemplate Template { get; set; }
    }
}
