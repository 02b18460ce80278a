/*
 * Scrolls feed text from right to left across a control: a background thread advances the position
 * and the Paint handler draws it. Begin stores the VisualObject, speed, character limit, default
 * message and tick interval, creates the feed source, and starts the worker thread once. The
 * worker first waits 30 seconds. After that, each interval it moves x left by Speed. When the item
 * has fully left the control, it resets x to the right edge and takes the next feed item,
 * reloading feeds when they run dry or a reload was requested. It then measures and logs the new
 * text. End only pauses the worker, which runs until application shutdown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using com.torrino.dlp;
using com.torrino.common;
using com.torrino.player;

#pragma warning disable CS0168

namespace com.torrino.video
{
    public partial class GdiTicker : GdiBaseObject
    {
        private String _defaultTickerMessage = "";
        private int _channelId;
        /// <summary>
        /// Default limit, kept when Begin receives a maxChars below 1.
        /// </summary>
        private Int32 _maxTickerChars = 255;

        /// <summary>
        /// Set by ReloadTicker and cleared by the worker when it starts a reload at the next item
        /// change.
        /// </summary>
        private Boolean _reloadTickerData;
        /// <summary>
        /// Measured size of the current message; its width decides when the item has scrolled fully
        /// off the control.
        /// </summary>
        private SizeF _textsize = new Size();

        private RssFeeds _textFeeds;

        private String _tickerMessage = "";
        private Boolean _tickerPaused;

        private Thread _tickerThread;
        /// <summary>
        /// Left edge of the text in pixels; it starts at the control width and decreases by Speed
        /// on each worker tick.
        /// </summary>
        private float _tickerX;
        private readonly float _tickerY = 1;

        private int _timerIntervalMilliseconds = 40;

        public GdiTicker(Int32 channelIndex)
            : base(channelIndex)
        {
            InitializeComponent();
        }

        public Single Speed { get; set; } = 1.5f;

        private String TickerString
        {
            get
            {
                // Truncates at the limit and adds an ellipsis. With a limit of 255, a
                // 300-character message becomes its first 255 characters plus "...", 258
                // characters in all. A message of exactly 255 characters also gets the ellipsis.
                if (_tickerMessage.Length >= _maxTickerChars)
                {
                    return _tickerMessage.Substring(0, _maxTickerChars) + "...";
                }
                else
                {
                    return _tickerMessage;
                }
            }
            set
            {
                _tickerMessage = value;
            }
        }

        public String Title
        {
            get
            {
                if (_textFeeds == null)
                {
                    return String.Empty;
                }

                // Uses the feed title first, else the parent object's RssName; the title is empty
                // before Begin has created the feeds.
                if (!String.IsNullOrEmpty(_textFeeds.Title))
                {
                    return _textFeeds.Title;
                }

                return ParentObject.RssName;
            }
        }

        public void ReloadTicker()
        {
            _reloadTickerData = true;
        }

        public void Begin(Int32 channelid, VisualObject vo, Int32 refreshRate, String defaultMessage,
                          Int32 overrideTickerSpeed, Int32 maxChars, Int32 timerInterval)
        {
            try
            {
                if (Initialized)
                    LogWriter.WriteLine(ChannelIndex, "GDITicker Begin() Already Initalised", LogMode.Verbose, SourceThread.Ticker);

                LogWriter.WriteLine(ChannelIndex, "GDITicker Begin()", LogMode.Verbose, SourceThread.Ticker);

                #region Initialize Tasks

                base.Begin();

                ParentObject = vo;
                _channelId = channelid;

                // Starts the text at the right edge so it scrolls in.
                _tickerX = Width;

                if (!String.IsNullOrEmpty(defaultMessage))
                {
                    _defaultTickerMessage = defaultMessage;
                }

                if (maxChars >= 1)
                {
                    _maxTickerChars = maxChars;
                }

                // The object's text becomes both the first message and the fallback default. A
                // reload is flagged so the worker fetches online data at the first item change.
                if (!String.IsNullOrEmpty(vo.Text))
                {
                    TickerString = vo.Text;
                    _defaultTickerMessage = vo.Text;
                    ReloadTicker();
                    using (Graphics g = CreateGraphics())
                    {
                        _textsize = g.MeasureString(TickerString, Font);
                    }
                }

                // An override of 1 or more takes precedence over the object's RssSpeed; 0 or a
                // negative value falls back to the object.
                if (overrideTickerSpeed >= 1)
                {
                    Speed = overrideTickerSpeed;
                }
                else
                {
                    Speed = vo.RssSpeed;
                }

                if (_textFeeds == null)
                {
                    _textFeeds = new RssFeeds(this._channelId);
                }
                _textFeeds.ChannelId = channelid;

                GdiSetBaseFont(vo);

                GdiSetColors(vo);

                _timerIntervalMilliseconds = timerInterval;

                // The worker is created only on the first Begin. Later calls reuse it and only
                // update the fields it reads, such as the interval and speed.
                if (_tickerThread == null)
                {
                    _tickerThread = new Thread(TickerProcess)
                    {
                        Priority = ThreadPriority.AboveNormal,
                        Name = "Ticker"+ChannelIndex
                    };
                    _tickerThread.Start();
                }

                Visible = true;
                BringToFront();
                Show();

                #endregion
            }
            catch (Exception excep)
            {
                LogWriter.WriteLine(ChannelIndex, excep.Message, LogMode.Error, SourceThread.Ticker);
            }
            finally
            {
                Initialized = true;
                // Unpausing in finally lets the worker resume scrolling even if setup threw part
                // way through.
                _tickerPaused = false;
            }
        }

        public override void End()
        {
            try
            {
                LogWriter.WriteLine(ChannelIndex, "GDITicker End()", LogMode.Verbose, SourceThread.Ticker);

                _tickerPaused = true;
                Hide();

                base.End();
            }
            catch (Exception excep)
            {
                LogWriter.WriteLine(ChannelIndex, excep.Message, LogMode.Error, SourceThread.Ticker);
            }
        }

        private void TickerProcess()
        {
            // Initial 30-second delay, taken in one-second steps so the shutdown flag is checked
            // each second.
            for (int i = 0; i < 30; i++)
            {
                if (GLOBAL.MODE_SHUTDOWN_APP) return;
                Thread.Sleep(1000);
            }
            while (true)
            {
                if (GLOBAL.MODE_SHUTDOWN_APP) return;
                try
                {
                    Thread.Sleep(_timerIntervalMilliseconds);

                    // While paused, or before feeds exist, the worker keeps sleeping without
                    // moving the text.
                    if (_textFeeds == null) continue;

                    if (_tickerPaused) continue;

                    _tickerX -= Speed;

                    // The cast applies before the negation, so a width of 300.7 gives -300; once x
                    // reaches -300, the whole string is off the left side. With Speed 1.5 and a 40
                    // ms interval the text moves about 37.5 pixels per second. A 600-pixel control
                    // plus 300-pixel text therefore takes about 24 seconds.
                    Int32 textWidth = (Int32) _textsize.Width*-1;

                    // An empty message or a zero width also forces an immediate item change, so an
                    // empty ticker looks for new content on every tick.
                    if (_tickerX <= textWidth || String.IsNullOrEmpty(TickerString) || _textsize.Width <= 0)
                    {
                        _tickerX = Width;

                        TickerString = _textFeeds.Next;

                        if (String.IsNullOrEmpty(TickerString) || _reloadTickerData)
                        {
                            _reloadTickerData = false;
                            //do a slower wait if online fails
                            if (!_textFeeds.LoadOnline(1,
                                                       _channelId,
                                                       DLP.DownloaderSettings.ProxyUser,
                                                       DLP.DownloaderSettings.ProxyPassword,
                                                       DLP.DownloaderSettings.ProxyServer,
                                                       DLP.DownloaderSettings.AlternateUrl,
                                                       DLP.DownloaderSettings.WebServiceMode,
                                                       DLP.GeneralSettings.LicenceKey))
                            {
                                LogWriter.WriteLine(ChannelIndex,
                                                    "Ticker failed to load from webservice, loading defaults.",
                                                    LogMode.Warning, SourceThread.Ticker);
                                // Without a default message, the worker waits a further 60 seconds
                                // before loading defaults.
                                if (String.IsNullOrEmpty(_defaultTickerMessage))
                                {
                                    for (Int32 ii = 0; ii < 60; ii++)
                                    {
                                        Thread.Sleep(1000);
                                    }
                                }
                                _textFeeds.LoadDefaults(_defaultTickerMessage);

                                TickerString = _textFeeds.Next;
                            }
                            else
                            {
                                TickerString = _textFeeds.Next;
                            }
                        }

                        // Measurement and logging happen only when an item changes, not on every
                        // tick.
                        if (!String.IsNullOrEmpty(TickerString))
                        {
                            using (Graphics g = CreateGraphics())
                            {
                                _textsize = GdiMeasureString(TickerString, Font, g);
                            }
                            LogWriter.WriteLine(ChannelIndex,
                                                "Playing: " + TickerString,
                                                LogMode.Information, SourceThread.Ticker);

                            // The play log entry records the feed's TickerId and the seconds since
                            // midnight, formatted with the invariant culture.
                            PlayLog.WriteToFile(DLP.GeneralSettings.ApplicationPath, _channelId,
                                                PlaylistSource.Ticker, Convert.ToString(_textFeeds.TickerId),
                                                DateTime.Now.TimeOfDay.TotalSeconds.ToString(CultureInfo.InvariantCulture));
                        }
                    }

                    // Requests a repaint at the new position after each tick.
                    Invalidate();
                    Application.DoEvents();
                }
                catch (ThreadAbortException excep)
                {
                }
                catch (Exception excep)
                {
                    LogWriter.WriteLine(ChannelIndex, excep.Message, LogMode.Error, SourceThread.Ticker);
                }
            }
        }

        private void GDITicker_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // An empty message draws nothing.
                if (String.IsNullOrEmpty(TickerString)) return;

                GdiSetSizeAndLocation(ParentObject);

                // The position is truncated to whole pixels, so a speed of 1.5 moves the drawn
                // text by 1 or 2 pixels on alternate ticks while x itself moves evenly.
                GdiDrawTextString(ParentObject, TickerString, e, new Point((Int32) _tickerX,
                                                                            (Int32) _tickerY), Font,
                                  StringAlignment.Near);
            }
            catch (Exception excep)
            {
                LogWriter.WriteLine(ChannelIndex, excep.Message, LogMode.Error, SourceThread.Ticker);
            }
        }
    }
}
