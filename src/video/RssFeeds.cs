/*
 * Keeps a channel's list of ticker feeds and a cursor into it, filled from a web API call that
 * returns the channel's live tickers. LoadOnline fills the list on the caller's thread, while
 * LoadOnlineAsync stores its arguments and starts LoadTickersProcess on a worker thread. That
 * worker falls back to a single default feed when the call fails or yields nothing. Callers poll
 * IsAsyncLoading and AsyncTickerLoaded, then step through the list with Next or RequestNext, which
 * share Index and wrap it back to zero. The editing methods change entries by position and log
 * errors instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using com.torrino.common;
using com.torrino.dlp;
using com.torrino.utilities;
using com.torrino.web;

namespace com.torrino.video
{
    public class RssFeeds
    {
        #region Fields (12)

        public const string NoRss = "<none>";
        private const string RssFile = "feeds.txt";
        /// <summary>
        /// Seconds. IsAsyncLoading adds this to AsyncLoadingTime to decide when to stop reporting a
        /// load as running.
        /// </summary>
        private const int AsyncLoadingTimeOut = 30;
        private Thread _asyncTickerThread;
        /// <summary>
        /// Log channel for methods that take no channel index. It stays 0 until LoadOnlineAsync
        /// sets it.
        /// </summary>
        private int _channelIndex;
        private WebClientMode _webMode;
        private string _alternateUrl = "";
        /// <summary>
        /// Text or address that LoadTickersProcess hands to LoadDefaults when the online load gives
        /// no feeds.
        /// </summary>
        private string _defaultMessage = "";
        private string _licenceKey = "";
        private string _proxyPassword = "";
        private string _proxyServer = "";
        private string _proxyUser = "";

        #endregion Fields

        #region Constructors (1)

        public RssFeeds(int channelid)
        {
            ChannelId = channelid;
        }

        #endregion Constructors

        #region Properties (9)

        /// <summary>
        ///     Index of current RSS Feed
        /// </summary>
        public int Index { get; set; } = -1;
        /// <summary>
        ///     List of available RSS Feeds
        /// </summary>
        public List<RssFeed> Feeds { get; private set; } = new List<RssFeed>();
        /// <summary>
        ///     Title of current RSS Feed
        /// </summary>
        public string Title
        {
            get
            {
                // Index starts at -1, so Title is empty until Next or RequestNext has moved the
                // cursor.
                if (Index < 0 || Index >= Feeds.Count)
                {
                    return string.Empty;
                }

                return Feeds[Index].Name ?? string.Empty;
            }
        }

        public string TickerId
        {
            get
            {
                if (Index < 0 || Index >= Feeds.Count)
                {
                    return string.Empty;
                }

                return Feeds[Index].TickerId ?? string.Empty;
            }
        }

        /// <summary>
        ///     Next line of text on the current RSS feed
        /// </summary>
        public string Next
        {
            get
            {
                if (Feeds.Count == 0)
                {
                    return string.Empty;
                }

                // The cursor moves before the read and wraps to 0. With 3 feeds, Index goes -1→0,
                // 1, 2, then 3 resets to 0. A caller-set value such as -5 becomes -4 and is reset
                // to 0.
                Index++;
                if (Index <= -1 || Index >= Feeds.Count)
                {
                    Index = 0;
                }

                // User and Rss entries both read from TextReader.Next. Any other feed type gives
                // an empty line, but Index still moves past it.
                switch (Feeds[Index].FeedType)
                {
                    case RssType.User:
                    {
                        return Feeds[Index].TextReader.Next;
                    }
                    case RssType.Rss:
                    {
                        return Feeds[Index].TextReader.Next;
                    }
                    default:
                    {
                        return string.Empty;
                    }
                }
            }
        }

        /// <summary>
        ///     Id of channel using this object
        /// </summary>
        public int ChannelId { get; set; }
        /// <summary>
        ///     Flag to track when live tickers are loaded via async
        /// </summary>
        public bool AsyncTickerLoaded { get; set; } = false;
        /// <summary>
        ///     Flag to track when live tickers are loading via async
        /// </summary>
        public bool AsyncTickerLoading { get; set; } = false;
        /// <summary>
        ///     Time that last async process was started on Tickers
        /// </summary>
        private int AsyncLoadingTime { get; set; } = 0;
        #endregion Properties

        #region Methods (13)

        public RssFeed RequestNext()
        {
            try
            {
                if (Feeds.Count == 0)
                {
                    return null;
                }

                Index++;
                // Only the upper end wraps. A negative Index other than -1 makes the indexer
                // throw, and the catch turns that into null.
                if (Index >= Feeds.Count)
                {
                    Index = 0;
                }

                return Feeds[Index];
            }
            catch
            {
                return null;
            }
        }

        public bool LoadOnline(int channelIndex, int channelId, string proxyUser, string proxyPassword,
            string proxyServer, string alternateUrl, WebClientMode webMode, string licenceKey)
        {
            try
            {
                // The list is replaced before the call, so a failed or empty download leaves Feeds
                // empty, not holding the previous entries.
                Feeds = new List<RssFeed>();
                var webApiClientPlayer = new WebApiClientPlayer(DLP.DownloaderSettings.Clone(), SourceThread.Player);
                var ticker = webApiClientPlayer.GetLiveTickers(DLP.GeneralSettings.LicenceKey, channelId, DateTime.UtcNow);
                if (ticker == null)
                {
                    return false;
                }
                foreach (var t in ticker)
                {
                    // TypeId 1 becomes a feed whose single display line is the ticker text. TypeId
                    // 2 becomes an Rss-type feed. Any other TypeId is skipped.
                    if (t.TypeId == 1)
                    {
                        Feeds.Add(new RssFeed(t.TickerId.ToString(), t.Title, t.Text, true, new[] { t.Text }));
                    }
                    else
                    {
                        if (t.TypeId == 2)
                        {
                            Feeds.Add(new RssFeed(t.TickerId.ToString(), t.Title, t.Text, true, RssType.Rss));
                        }
                    }
                }

                // No defaults are loaded on this path, unlike LoadTickersProcess, so an empty
                // result leaves the list empty and returns false.
                if (Feeds.Count < 1)
                {
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "Downloading Tickers: " + e.Message, LogMode.Error, SourceThread.Ticker);
                return false;
            }
        }

        public void LoadOnlineAsync(int channelIndex, int channelId, string proxyUser, string proxyPassword,
            string proxyServer, string alternateUrl, WebClientMode webMode, string licenceKey, string defaultMessage)
        {
            try
            {
                // Only one load runs per instance. A load still in progress is aborted, and
                // waited for, before the flags and list are reset and the new thread starts.
                _asyncTickerThread?.Abort();
                _asyncTickerThread?.Join();
                AsyncTickerLoaded = false;
                AsyncTickerLoading = true;
                Feeds = new List<RssFeed>();
                _channelIndex = channelIndex;
                ChannelId = channelId;
                _proxyUser = proxyUser;
                _proxyPassword = proxyPassword;
                _proxyServer = proxyServer;
                _alternateUrl = alternateUrl;
                _webMode = webMode;
                _licenceKey = licenceKey;
                _defaultMessage = defaultMessage;
                // Start time recorded as FormatToSeconds of the current clock time. IsAsyncLoading
                // compares against this value.
                AsyncLoadingTime = TimeUtils.FormatToSeconds(DateTime.Now.ToString("HH:mm:ss"));
                _asyncTickerThread = new Thread(LoadTickersProcess);
                _asyncTickerThread.Start();
                // Yields the rest of the current time slice, giving the new thread a chance to
                // start running.
                Thread.Sleep(0);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(channelIndex, @"Downloading Tickers: " + ex.Message, LogMode.Error,
                    SourceThread.Ticker);
            }
        }

        public bool IsAsyncLoading()
        {
            try
            {
                // Example: a load started when the stored value was 36000 is reported as running
                // only while the current value is at most 36030. After that this returns false
                // even if the thread has not finished.
                if (AsyncLoadingTime + AsyncLoadingTimeOut < TimeUtils.FormatToSeconds(DateTime.Now.ToString("HH:mm:ss")))
                {
                    return false;
                }

                if (AsyncTickerLoading)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, @"Tickers: " + ex.Message, LogMode.Error, SourceThread.Ticker);
                return false;
            }
        }


        private void LoadTickersProcess()
        {
            try
            {
                // Runs on the worker thread. Feeds and both flags are written here while other
                // threads may be reading them.
                Feeds = new List<RssFeed>();
                var webApiClientPlayer = new WebApiClientPlayer(DLP.DownloaderSettings.Clone(), SourceThread.Player);
                var tickers = webApiClientPlayer.GetLiveTickers(DLP.GeneralSettings.LicenceKey, ChannelId, DateTime.UtcNow);
                // A null result makes the foreach throw, and the catch below then loads the
                // defaults.
                foreach (var t in tickers)
                {
                    switch (t.TypeId)
                    {
                        case 1:
                            Feeds.Add(new RssFeed(t.TickerId.ToString(), t.Title, t.Text, true, new[] { t.Text }));
                            break;
                        case 2:
                            Feeds.Add(new RssFeed(t.TickerId.ToString(), t.Title, t.Text, true, RssType.Rss));
                            break;
                    }
                }

                // An empty list here means no entry had TypeId 1 or 2.
                if (Feeds.Count <= 0)
                {
                    LoadDefaults(_defaultMessage);
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(_channelIndex, @"Downloading Tickers: " + e.Message, LogMode.Error,
                    SourceThread.Ticker);
                LoadDefaults(_defaultMessage);
            }
            finally
            {
                // These flags are set on success and on failure alike, so AsyncTickerLoaded means
                // the load finished, not that tickers arrived.
                AsyncTickerLoading = false;
                AsyncTickerLoaded = true;
            }
        }


        /// <summary>
        ///     Add new RSS Feed
        /// </summary>
        /// <param name="rssFeed"></param>
        /// <param name="rssDirectory"></param>
        public void Add(RssFeed rssFeed, string rssDirectory)
        {
            try
            {
                // The feed is appended as given, with no check for null or duplicates.
                Feeds.Add(rssFeed);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, @"Add RSSFeed " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        public void Edit(int index, string newName, string url, bool enabled, string rssDirectory)
        {
            try
            {
                // An index out of range throws at the first assignment, which the catch logs, so
                // no fields change.
                Feeds[index].Name = newName;
                Feeds[index].Url = url;
                Feeds[index].Enabled = enabled;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, @"Add RSSFeed " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        public void Edit(int index, string newName, string rssDirectory)
        {
            try
            {
                Feeds[index].Name = newName;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, @"Add RSSFeed " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        public void Enable(int index, bool enabled, string rssDirectory)
        {
            try
            {
                Feeds[index].Enabled = enabled;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, @"Add RSSFeed " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        public void Remove(int index, string rssDirectory)
        {
            try
            {
                // An out-of-range index is ignored without logging. Removal is by the object found
                // at that position.
                if (index >= 0 && index < Feeds.Count)
                {
                    var feed = Feeds[index];
                    Feeds.Remove(feed);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, @"Add RSSFeed " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        public void LoadDefaults(string defaultMessage)
        {
            // Clear empties the current list object in place instead of replacing it as the load
            // methods do.
            Feeds.Clear();
            // The comparison is case-insensitive. A message beginning "Http" is passed as the
            // feed's third argument with one empty line. Any other message becomes the feed's
            // single display line.
            if (defaultMessage.ToLower().StartsWith("http"))
            {
                Feeds.Add(new RssFeed("0", "Network", defaultMessage, true, new[] { string.Empty }));
            }
            else
            {
                Feeds.Add(new RssFeed("0", "Network", string.Empty, true, new[] { defaultMessage }));
            }
        }

        public void LoadDefaults()
        {
            Feeds.Clear();
            // Fixed fallback feed with the same "0"/"Network" shape as the overload above.
            Feeds.Add(new RssFeed("0", "Network", string.Empty, true, new[] { "Login to www.signage-portal.example to change this message" }));
        }

        public RssFeed Select(int index)
        {
            try
            {
                return Feeds[index];
            }
            catch
            {
                // An out-of-range index yields a new, empty RssFeed rather than null, unlike
                // RequestNext.
                return new RssFeed();
            }
        }
        #endregion Methods
    }
}
