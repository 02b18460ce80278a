/*
 * Pairs a ticker's identity and settings with an RssReader that supplies its text.
 */
using System.IO;
using System.Linq;
using com.torrino.common;
using com.torrino.utilities;

namespace com.torrino.video
{
    /// <summary>
    ///     The Rss feed.
    /// </summary>
    public class RssFeed
    {
        public RssFeed()
        {
        }
        public RssFeed(string rssId, string rssName, string rssUrl, bool rssEnabled, RssType rssType)
        {
            Name = rssName;
            Url = rssUrl;
            Enabled = rssEnabled;
            FeedType = rssType;
            TickerId = rssId;
            // The reader is built with append and async off and shuffle on, so each read replaces
            // and shuffles its items.
            TextReader = new RssReader(rssName, rssUrl, false, false, true);
        }

        public RssFeed(string rssId, string rssName, string rssUrl, bool rssEnabled, params string[] userText)
        {
            Name = rssName;
            Url = rssUrl;
            Enabled = rssEnabled;
            FeedType = RssType.User;
            TickerId = rssId;
            TextReader = new RssReader(rssName, rssUrl, false, false, true);
            // These lines stay in the reader as long as its URL does not start with http, because
            // a read of such a URL returns before touching the list.
            TextReader.ItemFeeds.AddRange(userText);
        }
        public string Name { get; set; }
        public string Url { get; set; }
        public string TickerId { get; set; }
        public bool Enabled { get; set; }
        public RssType FeedType { get; set; }
        public RssReader TextReader { get; set; }
    }
}
