using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using com.torrino.utilities;

namespace com.torrino.video
{
    /// <summary>
    ///     Reads items from an RSS feed.
    /// </summary>
    public class RssReader
    {
        #region Declarations
        private bool Rssappend;
        private bool Rssrandom = true;
        private string Rssurl;

        #endregion

        public List<string> ItemFeeds = new List<string>();
        /// <summary>
        /// Starting at -1 makes the first Next move to index 0.
        /// </summary>
        int ItemIndex = -1;

        /// <summary>
        /// </summary>
        /// <param name="name"></param>
        /// <param name="url"></param>
        /// <param name="append"></param>
        /// <param name="async"></param>
        /// <param name="shuffle"></param>
        public RssReader(string name, string url, bool append, bool async, bool shuffle)
        {
            Rssurl = url;
            Title = name;
            Rssappend = append;
            Rssrandom = shuffle;
        }

        #region Declarations

        #region Properties

        public bool FeedReady { get; private set; }

        /// <summary>
        ///     Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; private set; }

        /// <summary>
        ///     Gets the feed.
        /// </summary>
        /// <value>The feed.</value>
        public string Feed
        {
            get
            {
                var items = string.Empty;
                foreach (var item in ItemFeeds)
                {
                    // Each item is prefixed with a space, so a non-empty result starts with a
                    // space.
                    items = items + " " + item;
                }
                return items;
            }
        }

        /// <summary>
        ///     Gets or sets the url.
        /// </summary>
        /// <value>The url.</value>
        public string Url
        {
            get
            {
                return Rssurl;
            }
            set
            {
                Rssurl = value;
                // Setting this does not clear or reload the items; it only resets the cursor.
                ItemIndex = 0;
            }
        }


        /// <summary>
        ///     Gets the next item in the RSS feed.
        /// </summary>
        /// <value>The next.</value>
        public string Next
        {
            get
            {
                try
                {
                    string item = string.Empty;
                    ItemIndex++;
                    if ((ItemIndex >= ItemFeeds.Count) || (ItemFeeds.Count <= 0))
                    {
                        // When the list is exhausted or empty, the feed is reloaded synchronously
                        // on the caller's thread, with append off and shuffle on, and replays from
                        // the start. These fixed arguments overwrite the reader's own settings.
                        Read(Rssurl, false, false, true);
                        ItemIndex = 0;
                    }
                    // The feed can still be empty after a reload, so this returns an empty string
                    // rather than indexing.
                    var feeds = ItemFeeds;
                    if ((ItemIndex >= 0) && (ItemIndex < feeds.Count))
                    {
                        // get the item from the current index
                        item = feeds[ItemIndex];
                    }
                    return item;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    // If reading an item throws, the ticker text becomes the literal ERROR.
                    return "ERROR";
                }
            }
        }

        #endregion

        /// <summary>
        ///     Clears this instance.
        /// </summary>
        public void Clear()
        {
            lock (this)
            {
                // The list is replaced, not cleared. Other writers to ItemFeeds do not take this
                // lock.
                ItemFeeds = new List<string>();
            }
        }

        /// <summary>
        ///     Reads the RSS feed.
        /// </summary>
        void ReadRssFeed()
        {
            List<string> items = null;
            try
            {
                // initialise the flag to indicate the RSS data is freshly changed
                FeedReady = false;

                // must be HTTP protocol; otherwise exit
                if (!Rssurl.ToLower().StartsWith("http"))
                {
                    // If the URL is not http or https, the current list is kept untouched. The
                    // finally block still sets FeedReady from that list. A null URL throws here
                    // and is caught below.
                    return;
                }

                if (Rssurl != string.Empty)
                {
                    // Initialize the internal variables...
                    XmlNode masterNode = null;
                    XmlNode channelNode = null;
                    XmlNode itemNode = null;

                    // clear the list unless Rssappend is true
                    if (!Rssappend)
                    {
                        ItemFeeds = new List<string>();
                    }

                    // get the data at RSSURL...
                    var reader = new XmlTextReader(Rssurl);
                    reader.DtdProcessing = DtdProcessing.Ignore;

                    // create a document surface
                    var doc = new XmlDocument();

                    // Load the XML data into the document...
                    doc.Load(reader);

                    // Items are collected into a separate list, keeping the current items when
                    // appending, and published when the read ends.
                    items = Rssappend ? new List<string>(ItemFeeds) : new List<string>();

                    for (int childNodeIndex = 0; childNodeIndex < doc.ChildNodes.Count; childNodeIndex++)
                    {
                        // Find the handle to the RSS data...
                        if (doc.ChildNodes[childNodeIndex].Name == "rss")
                        {
                            // its found, assign this internal variable...
                            masterNode = doc.ChildNodes[childNodeIndex];
                        }
                    }
                    if (masterNode != null)
                    {
                        for (int rssChildNodeIndex = 0; rssChildNodeIndex < masterNode.ChildNodes.Count; rssChildNodeIndex++)
                        {
                            // Find the starting point of the RSS data...
                            if (masterNode.ChildNodes[rssChildNodeIndex].Name == "channel")
                            {
                                // Assign this internal variable to the starting node of the RSS data...
                                channelNode = masterNode.ChildNodes[rssChildNodeIndex];
                                // If the channel has no title element this throws, and the partly
                                // built list is left as it is.
                                Title = channelNode["title"].InnerText;
                            }
                        }
                    }
                    if (channelNode != null)
                    {
                        for (int itemChildIndex = 0; itemChildIndex < channelNode.ChildNodes.Count; itemChildIndex++)
                        {
                            if (channelNode.ChildNodes[itemChildIndex].Name == "item")
                            {
                                itemNode = channelNode.ChildNodes[itemChildIndex];

                                // Each item needs a title; the description is optional. A missing
                                // title throws and ends the read, keeping only the items before
                                // it.
                                var descriptionNode = itemNode["description"];
                                var text = descriptionNode != null
                                    ? itemNode["title"].InnerText + ": " + descriptionNode.InnerText
                                    : itemNode["title"].InnerText;
                                items.Add(text);
                                Console.WriteLine(text);
                            }
                        }
                    }
                    masterNode = null;
                    channelNode = null;
                    itemNode = null;
                    reader.Close();
                    reader = null;
                    doc = null;
                }

                if (Rssrandom && items != null)
                {
                    // Shuffling runs after every successful read, including reloads from Next, so
                    // the order changes on each pass.
                    items = ListManipulation.Randomise(items, items.Count);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            finally
            {
                if (items != null)
                {
                    ItemFeeds = items;
                }

                // FeedReady becomes true only when at least one item exists, even if the read
                // failed partway.
                if (ItemFeeds == null)
                {
                    FeedReady = false;
                }
                else if (ItemFeeds.Count >= 1)
                {
                    FeedReady = true;
                }
                else
                {
                    FeedReady = false;
                }
            }
        }

        /// <summary>
        ///     Reads the specified URL.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <param name="append">if set to <c>true</c> [append].</param>
        /// <param name="async">if set to <c>true</c> [async].</param>
        /// <param name="shuffle">if set to <c>true</c> [shuffle].</param>
        public void Read(string url, bool append, bool async, bool shuffle)
        {
            try
            {
                Rssurl = url;
                Rssappend = append;
                Rssrandom = shuffle;
                if (async)
                {
                    // An asynchronous read runs ReadRssFeed on a new thread. That thread replaces
                    // ItemFeeds while Next may be reading it from another thread.
                    new Thread(ReadRssFeed) { Name = "RSSReader: " + url }.Start();
                    Thread.Sleep(0);
                }
                else
                {
                    ReadRssFeed();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        #endregion
    }
}
