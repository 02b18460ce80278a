/*
 * Runs one borderless playback window for a channel, built from GDI controls for video, secondary
 * content, background, OSD image, text fields and a scrolling ticker. InitaliseLayout has the
 * scene loader parse a layout file, then places and starts each control that the layout holds and
 * ends the others, and finally raises LayoutChanged and sets Initialized. ChangeLayout, Play,
 * Stop, ShowDisplay, HideDisplay and ResizeDisplay can be called from any thread: each one
 * re-posts itself to the UI thread with BeginInvoke and returns at once, and Initialized, IsHidden
 * and IsResized change around that deferred work. Key presses go to the channel's player and also
 * drive the ticker speed, the window size, the cursor mode, the debug flags and shutdown through
 * shared static flags.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using com.torrino.common;
using com.torrino.config;
using com.torrino.dlp;
using com.torrino.player;
using com.torrino.utilities;

namespace com.torrino.video
{
    /// <summary>
    ///     Primary GDI window
    /// </summary>
    public class PlaybackDisplay : Form
    {
        #region Variables

        /// <summary>
        /// Full-size reference for ToggleVideoWindowSize, set by the constructor and by
        /// ResizeDisplay only when setDisplay is true, so the half-size toggle never overwrites it.
        /// </summary>
        private Size _parentSize;

        /// <summary>
        /// Reference position paired with _parentSize; both window sizes in the toggle open at this
        /// point.
        /// </summary>
        private Point _parentPosition; // parent screen position

        /// <summary>
        /// Channel number used to reach DLP.Player, to build the visual controls and to tag every
        /// log line.
        /// </summary>
        private readonly int _channelIndex;
        /// <summary>
        /// Per-display settings read for the screen index, the topmost option, the zone id and
        /// every ticker parameter passed to the ticker at layout time.
        /// </summary>
        private readonly PlayerSettings _videoPlayerOptions;

        // layout
        public string LoadedScene { private set; get; } = ""; // file location of currently loaded layout display

        /// <summary>
        /// Parses layout files and keeps the path of the last parsed one in Scene, which
        /// InitaliseLayout compares with the requested path to skip a load that is not needed.
        /// </summary>
        private readonly VisualScene _layoutLoader = new VisualScene(); // layout parser

        // visual controls
        private readonly GdiVisuals _windowPrimary;
        /// <summary>
        /// Secondary visual, created hidden; a Web object in the layout makes it visible, and its
        /// visibility decides IsSecondaryEnabled and IsSecondaryFinished.
        /// </summary>
        private readonly GdiVisuals _windowSecondary;
        /// <summary>
        /// The fields from here down to _dateTimeText start hidden and only become visible when
        /// PositionControl places them for a matching layout object.
        /// </summary>
        private readonly GdiImage _background;
        /// <summary>
        /// Scrolling text control whose Speed the k and m keys change and whose content
        /// ReloadTicker refreshes.
        /// </summary>
        private readonly GdiTicker _ticker;
        /// <summary>
        /// Label shown beside the ticker when the layout has a Tickertitle object.
        /// </summary>
        private readonly GdiText _tickerTitle;
        /// <summary>
        /// Image control filled from the layout's Osd object.
        /// </summary>
        private readonly GdiImage _osd;
        /// <summary>
        /// Text control bound to the first Artisttitle object in the layout.
        /// </summary>
        private readonly GdiText _artistTitle;
        /// <summary>
        /// Text control bound to the Artisttitle object named "artisttitle2", so a layout can show
        /// two artist/title fields.
        /// </summary>
        private readonly GdiText _artistTitle2;
        /// <summary>
        /// Text control bound to the layout's Datetime object.
        /// </summary>
        private readonly GdiText _dateTimeText;

        /// <summary>
        /// Designer container; Dispose releases it when it is set.
        /// </summary>
        private System.ComponentModel.IContainer components;

        // events
        public event VideoSizeChangedEventHandler VideoSizeChangedEvent;

        /// <summary>
        /// Raises VideoSizeChangedEvent with the primary video control's size after InitaliseLayout
        /// has placed that control; the null-conditional call does nothing when there are no
        /// subscribers.
        /// </summary>
        protected virtual void OnVideoSizeChanged(VideoSizeEventArgs e)
        {
            VideoSizeChangedEvent?.Invoke(this, e);
        }


        /// <summary>
        /// Raised from the finally block of InitaliseLayout on every path, including early returns
        /// for an empty, missing or unchanged layout, so subscribers learn that a layout request
        /// has ended but not that it succeeded.
        /// </summary>
        public event LayoutChangedEventHandler LayoutChangedEvent;

        /// <summary>
        /// Passes the requested layout path to subscribers; it is virtual so a subclass can change
        /// how the event is raised.
        /// </summary>
        protected virtual void OnLayoutChanged(LayoutChangedEventArgs e)
        {
            LayoutChangedEvent?.Invoke(this, e);
        }


        // flags
        public bool Initialized { get; set; }
        /// <summary>
        /// Set once by the Shown event, after the form has first been displayed.
        /// </summary>
        public bool IsLoaded { get; private set; }
        /// <summary>
        /// False while a ResizeDisplay call is pending or running and true once it ends, whether or
        /// not it succeeded.
        /// </summary>
        public bool IsResized { get; private set; }
        /// <summary>
        /// True only after Hide() has finished on the UI thread; ShowDisplay and any failure set it
        /// back to false.
        /// </summary>
        public bool IsHidden { get; private set; }

        #endregion

        #region Display handling

        /// <summary>
        ///     Toggle window size, main use in fixed modes
        /// </summary>
        private void ToggleVideoWindowSize()
        {
            // Flips between full and half size, using _parentSize as the reference. For example,
            // with a reference of 1920x1080 a full-size window becomes 960x540 at the same
            // position, and any other size, the half size included, goes back to 1920x1080.
            // Integer division drops odd pixels, so 1921 becomes 960.
            try
            {
                // resize window
                if (Width == _parentSize.Width && Height == _parentSize.Height)
                {
                    // Passing setDisplay false keeps _parentSize at the full size, so the next
                    // toggle can still tell the two states apart. The key handler runs on the UI
                    // thread, so the resize happens at once, before InitaliseLayout reads the new
                    // Size.
                    ResizeDisplay(_parentPosition,
                        new Size(_parentSize.Width / 2, _parentSize.Height / 2), false);

                    // reset gui
                    InitaliseLayout(LoadedScene, false, true);

                    // Tells the player the new video rectangle, starting at the window's top-left
                    // corner and matching the halved window.
                    DLP.Player[_channelIndex].RequestCommand(PlayerCommands.VideoResize, 0, 0,
                        _parentSize.Width / 2, _parentSize.Height / 2);
                }
                else
                {
                    // Restores the full reference size at the reference position, then reloads the
                    // layout with reloadScene true. The scene is parsed again even though its path
                    // has not changed, using the restored size.
                    ResizeDisplay(_parentPosition, _parentSize, false);
                    InitaliseLayout(LoadedScene, false, true);
                    // Gives the player the full-size rectangle to match the restored window.
                    DLP.Player[_channelIndex].RequestCommand(PlayerCommands.VideoResize, 0, 0,
                        _parentSize.Width,
                        _parentSize.Height);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the toggle is logged and the window keeps whatever size it had
                // reached.
                LogWriter.WriteLine(_channelIndex, "ToggleVideoWindowSize :: " + ex.Message,
                    LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        ///     Check for key presses on video display
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GDIDisplay_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The key tests below are separate if statements rather than else-if, but the
            // character sets do not overlap, so each key starts at most one action. The matches
            // are case-sensitive: 'm' slows the ticker while 'M' toggles the cursor mode.
            try
            {
                // Every key is forwarded to the player first, whatever else it triggers, as its
                // character turned into a string.
                DLP.Player[_channelIndex].RequestCommand(PlayerCommands.InterruptKeyboard, e.KeyChar.ToString());

                // 'k', or code 61 ('=' in ASCII), or 187 raises the ticker speed by one step.
                if (e.KeyChar == 'k' || e.KeyChar == 187 || e.KeyChar == 61)
                {
                    _ticker.Speed++;
                }

                // 'm', or code 45 ('-' in ASCII), or 189 lowers the ticker speed by one step; the
                // ticker decides what a step or a negative value means.
                if (e.KeyChar == 'm' || e.KeyChar == 189 || e.KeyChar == 45)
                {
                    _ticker.Speed--;
                }

                // toggle window size
                if (e.KeyChar == 13)
                {
                    // Code 13 is a carriage return, the character Enter produces, and it toggles
                    // between full and half window size.
                    ToggleVideoWindowSize();
                }

                // mouse cursor off
                if (e.KeyChar == 'O')
                {
                    // Applies the flag as true and then as false, so MODE_HIDE_CURSOR ends up
                    // false whatever it was before. The change is global and affects the cursor
                    // handling of every display that reads it.
                    GLOBAL.MODE_HIDE_CURSOR = true;
                    NativeMethods.ShowHideCursor(GLOBAL.MODE_HIDE_CURSOR);
                    GLOBAL.MODE_HIDE_CURSOR = false;
                    NativeMethods.ShowHideCursor(GLOBAL.MODE_HIDE_CURSOR);

                    // The foreground and activation calls run only for topmost windows, to pull
                    // this display back in front and give it keyboard focus.
                    if (TopMost)
                    {
                        // http://stackoverflow.com/questions/257587/bring-a-window-to-the-front-in-c
                        NativeMethods.SetForegroundWindow(Handle);
                        BringToFront();
                        Activate();
                    }
                }

                // next track
                if (e.KeyChar == 'N' || e.KeyChar == 'n' || e.KeyChar == 176)
                {
                    // 'N', 'n' or code 176 asks the channel's player to move on to the next item.
                    DLP.Player[_channelIndex].RequestCommand(PlayerCommands.Next, null);
                }

                // quit application
                if (e.KeyChar == 27)
                {
                    // Code 27 is Escape. The shutdown flag is set before Application.Exit, so code
                    // that runs while the forms close already sees it as true.
                    GLOBAL.MODE_SHUTDOWN_APP = true;
                    System.Windows.Forms.Application.Exit();
                }

                // toggle debug mode
                if (e.KeyChar == 'D' || e.KeyChar == 'd')
                {
                    // Flips the global video debug flag; every display that reads it is affected,
                    // not only this one.
                    if (!GLOBAL.MODE_DEBUG_VIDEO)
                    {
                        GLOBAL.MODE_DEBUG_VIDEO = true;
                    }
                    else
                    {
                        GLOBAL.MODE_DEBUG_VIDEO = false;
                    }
                }

                // toggle debug mode
                if (e.KeyChar == 'I' || e.KeyChar == 'i')
                {
                    // Flips the global identity debug flag, which is shared the same way as the
                    // debug flag above.
                    if (!GLOBAL.MODE_DEBUG_VIDEO_IDENTITY)
                    {
                        GLOBAL.MODE_DEBUG_VIDEO_IDENTITY = true;
                    }
                    else
                    {
                        GLOBAL.MODE_DEBUG_VIDEO_IDENTITY = false;
                    }
                }

                // if enabled mouse cursor on
                // mouse cursor off
                if (e.KeyChar == 'M')
                {
                    // Flips MODE_HIDE_CURSOR and applies the new value through ShowHideCursor. The
                    // mouse enter and leave handlers apply the same value again later.
                    if (GLOBAL.MODE_HIDE_CURSOR)
                    {
                        GLOBAL.MODE_HIDE_CURSOR = false;
                        NativeMethods.ShowHideCursor(GLOBAL.MODE_HIDE_CURSOR);
                    }
                    else
                    {
                        GLOBAL.MODE_HIDE_CURSOR = true;
                        NativeMethods.ShowHideCursor(GLOBAL.MODE_HIDE_CURSOR);
                        // When the flag turns true, the cursor is also moved to the centre of the
                        // primary screen, for example to 960,540 on a 1920x1080 screen.
                        NativeMethods.SetCursorPos(Screen.PrimaryScreen.Bounds.Width / 2,
                            Screen.PrimaryScreen.Bounds.Height / 2);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failing action is logged, and any key tests after it in this call are skipped.
                LogWriter.WriteLine(_channelIndex, "GDIDisplay_KeyPress :: " + ex.Message,
                    LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        ///     Set loaded state
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlaybackDisplay_Shown(object sender, EventArgs e)
        {
            // Marks the form as shown; nothing else in this class reads the flag.
            IsLoaded = true;
        }

        /// <summary>
        ///     Startup setup
        /// </summary>
        public PlaybackDisplay()
        {
            // display initialisation
            InitializeComponent();
        }

        /// <summary>
        /// Main constructor for one channel on one screen. It creates every visual control up front
        /// and adds them to the form. The controls stay hidden, apart from the primary video
        /// control, until ChangeLayout applies a layout.
        /// </summary>
        public PlaybackDisplay(int channelIndex, PlayerSettings settings, Point targetPosition, Size targetSize,
            bool topMostForm)
        {
            // A failure here is only logged, so the fields not yet assigned stay null. The null
            // checks in Play, Stop, ReloadTicker and the Is*Finished methods cover that case and
            // the parameterless constructor.
            try
            {
                // initialise flags
                Initialized = false;
                IsHidden = false;

                // display initialisation
                InitializeComponent();

                // settings must not be null: it is dereferenced on the next line, and SetTopMost
                // and InitaliseLayout use it later.
                _videoPlayerOptions = settings;
                // Window title such as "ZONE 3, SCREEN 2", built from the channel index and the
                // settings' screen index.
                Text = "ZONE " + channelIndex + ", SCREEN " + settings.ScreenIndex;
                _channelIndex = channelIndex;

                _parentPosition = targetPosition;
                _parentSize = targetSize;

                // main display
                FormBorderStyle = FormBorderStyle.None; // no borders on display
                // These form settings repeat or override the designer values because
                // InitializeComponent has already run above.
                DoubleBuffered = true;
                TopMost = topMostForm;
                ShowInTaskbar = false;

                // KeyPreview lets the form's KeyPress handler see keys even while a child visual
                // control has focus.
                KeyPreview = true;
                Focus();

                //bass
                _windowPrimary = new GdiVisuals(channelIndex, GdiVisuals.VisualModeType.Primary)
                {
                    Size = targetSize,
                    Visible = true
                };

                // Created hidden; it becomes visible only when a layout holds a Web object.
                _windowSecondary = new GdiVisuals(channelIndex, GdiVisuals.VisualModeType.Secondary)
                {
                    Visible = false
                };

                //ticker
                _ticker = new GdiTicker(channelIndex)
                {
                    Visible = false
                };

                //logo image
                _osd = new GdiImage(channelIndex)
                {
                    Visible = false
                };

                // Background image control; a layout's Background object gives it its bounds and
                // image.
                _background = new GdiImage(channelIndex)
                {
                    Visible = false
                };

                _artistTitle = new GdiText(channelIndex)
                {
                    Visible = false
                };

                _artistTitle2 = new GdiText(channelIndex)
                {
                    Visible = false
                };

                _dateTimeText = new GdiText(channelIndex)
                {
                    Visible = false
                };

                _tickerTitle = new GdiText(channelIndex)
                {
                    Visible = false
                };

                // add to display
                Controls.Add(_background);
                // The order of these Add calls sets the z-order of the controls, so changing it
                // changes which control draws over which where their layout bounds overlap.
                Controls.Add(_ticker);
                Controls.Add(_tickerTitle);
                Controls.Add(_windowSecondary);
                Controls.Add(_windowPrimary);
                Controls.Add(_osd);
                Controls.Add(_artistTitle);
                Controls.Add(_artistTitle2);
                Controls.Add(_dateTimeText);
            }
            catch (Exception ex)
            {
                // Uses the channelIndex parameter rather than the field, because the field may not
                // be set yet when the failure happens.
                LogWriter.WriteLine(channelIndex, "GDIDisplay :: " + ex.Message, LogMode.Error,
                    SourceThread.MediaPlayer);
            }
        }

        #endregion

        /// <summary>
        ///     Initialise objects (after window has been rendered)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GDIDisplay_Load(object sender, EventArgs e)
        {
        }

        #region Object Handling

        /// <summary>
        ///     Reload the ticker content
        /// </summary>
        public void ReloadTicker()
        {
            // Asks the ticker to refresh its content; the null check covers displays whose ticker
            // was never created.
            try
            {
                if (_ticker == null)
                {
                    return;
                }

                _ticker.ReloadTicker();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, "Reload Ticker :: " + ex.Message,
                    LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        ///     Set the topmost property on screen
        /// </summary>
        public void SetTopMost()
        {
            // only apply topmost when display is on the primary screen
            try
            {
                // disabled
                if (!_videoPlayerOptions.VideoWindowsOnTop)
                {
                    // Topmost is refreshed only when the settings enable it, the screen index is 1
                    // or more, and that screen is the primary one.
                    return;
                }

                // ScreenIndex is 1-based here: 0 or less means no screen is chosen, so nothing is
                // changed.
                if (_videoPlayerOptions.ScreenIndex <= 0)
                {
                    return;
                }

                var isPrimaryScreen = false;

                // Converts to a 0-based index. For example, ScreenIndex 2 reads AllScreens[1]; on
                // a single-monitor system that index is out of range, isPrimaryScreen stays false
                // and the method returns.
                if (Screen.AllScreens.Length > _videoPlayerOptions.ScreenIndex - 1)
                {
                    isPrimaryScreen = Screen.AllScreens[_videoPlayerOptions.ScreenIndex - 1].Primary;
                }

                if (!isPrimaryScreen)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // The early returns above leave the method completely. If the check itself throws,
                // the error is logged and the reset below still runs.
                LogWriter.WriteLine(_channelIndex, "SetTopMost :: " + ex.Message,
                    LogMode.Error, SourceThread.MediaPlayer);
            }

            // display on top of working screen
            try
            {
                // Setting TopMost to false and then true re-asserts topmost status even when the
                // property is already true; setting only true would change nothing.
                TopMost = false;
                TopMost = true;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, "SetTopMost :: " + ex.Message,
                    LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        ///     Override layout loading, reformat remote objects
        /// </summary>
        public void ChangeLayout(string layout, bool deleteOnComplete, bool reloadScene)
        {
            // Safe to call from any thread. Off the UI thread the call is re-posted and returns
            // before the layout is applied.
            try
            {
                // Cleared at once on the calling thread, so Initialized reads false from this
                // point until the finally block of InitaliseLayout sets it again.
                Initialized = false;

                if (InvokeRequired)
                {
                    var d = new ChangeLayoutDelegate(ChangeLayout);
                    BeginInvoke(d, layout, deleteOnComplete, reloadScene);
                    return;
                }

                InitaliseLayout(layout, deleteOnComplete, reloadScene);
            }
            catch (Exception ex)
            {
                // Any failure while posting or applying the layout is logged here.
                LogWriter.WriteLine(_channelIndex, "ResizeDisplay :: " + ex.Message, LogMode.Error,
                    SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        ///     Initalise visual layout
        /// </summary>
        private void InitaliseLayout(string layoutFile, bool deleteOnComplete, bool reloadScene)
        {
            // The inner try blocks each cover one layout object, so a failure in one is logged and
            // the next one is still set up.
            try
            {
                // check topmost is allowed, some renderers don't like topmost form
                try
                {
                    // SetTopMost runs first on every call, even when the layout turns out to be
                    // empty, missing or already loaded.
                    SetTopMost();
                    // An empty or null path, or a missing file, ends the load early. The finally
                    // block still raises LayoutChanged and sets Initialized.
                    if (string.IsNullOrEmpty(layoutFile))
                    {
                        return;
                    }
                    if (!File.Exists(layoutFile))
                    {
                        LogWriter.WriteLine(_channelIndex, "Warning LayoutFile does not exist", LogMode.Error,
                            SourceThread.MediaPlayer);
                        return;
                    }
                    // Only an unchanged path with neither flag set skips the load. Either flag
                    // forces a new parse of the same file, which ToggleVideoWindowSize relies on
                    // after it changes the window size.
                    if (!deleteOnComplete && !reloadScene && _layoutLoader.Scene == layoutFile)
                    {
                        return; // layout is already setup
                    }

                    if (_layoutLoader.Scene != layoutFile || deleteOnComplete || reloadScene)
                    {
                        LogWriter.WriteLine(_channelIndex, "Loading Layout " + layoutFile, LogMode.Information,
                            SourceThread.MediaPlayer);

                        // Parses the file for the form's current Size. If the parse throws, the
                        // catch below logs it and the sections that follow read whatever scene the
                        // loader still holds.
                        _layoutLoader.Begin(_videoPlayerOptions.Index, layoutFile, Size, false,
                            VisualSceneTypes.Primary);
                    }
                    else
                    {
                        // nothing has changed, ignore this reload request -some sources just need new buffers etc
                        return;
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(_channelIndex, "InitaliseLayout :: " + ex.Message,
                        LogMode.Error,
                        SourceThread.MediaPlayer);
                }

                // BACKGROUND IMAGE
                try
                {
                    // The pattern below repeats for each object type. Find returns the matching
                    // layout object or null. When there is one, the control is placed and started;
                    // when there is none, the control is ended. The using block disposes the found
                    // object once its section is done.
                    using (var vo = _layoutLoader.Find(VisualObjectType.Background))
                    {
                        if (vo != null)
                        {
                            // Turns the image reference into a full path, using the application
                            // path and the layout file's own location, before the background
                            // control loads it.
                            vo.BackImage = vo.ResolveUri(DLP.GeneralSettings.ApplicationPath, vo.BackImage,
                                layoutFile);
                            PositionControl(_background, vo);

                            // Starts the background with the resolved object; the second argument
                            // is true here only.
                            _background.Begin(vo, true);
                        }
                        else
                        {
                            // A layout without a Background object ends the background control, so
                            // nothing from a previous layout stays on screen.
                            _background.End();
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(_channelIndex, "Init :: Background " + ex.Message,
                        LogMode.Error, SourceThread.MediaPlayer);
                }

                // VIDEO
                try
                {
                    // The Video object sets the bounds of the primary visual, which then starts
                    // with the channel and zone so that playback lands in this window.
                    using (var vo = _layoutLoader.Find(VisualObjectType.Video))
                    {
                        if (vo != null)
                        {
                            PositionControl(_windowPrimary, vo);

                            _windowPrimary.Begin(_channelIndex, _videoPlayerOptions.ZoneId, vo);

                            // Reports the video control's size after placement, so subscribers can
                            // size their output to match.
                            OnVideoSizeChanged(new VideoSizeEventArgs(_windowPrimary.Size));
                        }
                        else
                        {
                            _windowPrimary.End();
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(_channelIndex, "Init :: Video " + ex.Message,
                        LogMode.Error, SourceThread.MediaPlayer);
                }

                // WEB
                try
                {
                    // A Web object turns on the secondary visual and also the player's secondary
                    // playlist; without one, both are turned off.
                    using (var vo = _layoutLoader.Find(VisualObjectType.Web))
                    {
                        if (vo != null)
                        {
                            PositionControl(_windowSecondary, vo);

                            _windowSecondary.Begin(_channelIndex, _videoPlayerOptions.ZoneId, vo);

                            // Writes the player's shared settings, so the secondary playlist
                            // follows whichever layout was applied last.
                            DLP.Player[_channelIndex].Settings.SecondaryPlaylistEnabled = true;
                        }
                        else
                        {
                            _windowSecondary.End();

                            DLP.Player[_channelIndex].Settings.SecondaryPlaylistEnabled = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(_channelIndex, "Init :: Web " + ex.Message,
                        LogMode.Error, SourceThread.MediaPlayer);
                }


                // OSD
                try
                {
                    // OSD image: placed and started when the layout has one, ended otherwise.
                    using (var vo = _layoutLoader.Find(VisualObjectType.Osd))
                    {
                        if (vo != null)
                        {
                            PositionControl(_osd, vo);
                            _osd.Begin(vo);
                        }
                        else
                        {
                            _osd.End();
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(_channelIndex, "Init :: OSD " + ex.Message,
                        LogMode.Error, SourceThread.MediaPlayer);
                }

                // ARTIST TITLE
                try
                {
                    // Find with the type alone picks the Artisttitle entry for the first text
                    // field; the second field looks up its entry by name below.
                    using (var vo = _layoutLoader.Find(VisualObjectType.Artisttitle))
                    {
                        if (vo != null)
                        {
                            PositionControl(_artistTitle, vo);
                            _artistTitle.Begin(vo);
                        }
                        else
                        {
                            _artistTitle.End();
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(_channelIndex, "Init :: ArtistTitle " + ex.Message,
                        LogMode.Error, SourceThread.MediaPlayer);
                }


                // ARTIST TITLE 2
                try
                {
                    // Looks up the Artisttitle object with the name "artisttitle2" for the second
                    // text field.
                    using (var vo = _layoutLoader.Find(VisualObjectType.Artisttitle, "artisttitle2"))
                    {
                        if (vo != null)
                        {
                            PositionControl(_artistTitle2, vo);
                            _artistTitle2.Begin(vo);
                        }
                        else
                        {
                            _artistTitle2.End();
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(_channelIndex, "Init :: ArtistTitle 2 " + ex.Message,
                        LogMode.Error, SourceThread.MediaPlayer);
                }


                // DATE TIME
                try
                {
                    // Date and time text field, bound to the layout's Datetime object.
                    using (var vo = _layoutLoader.Find(VisualObjectType.Datetime))
                    {
                        if (vo != null)
                        {
                            PositionControl(_dateTimeText, vo);
                            _dateTimeText.Begin(vo);
                        }
                        else
                        {
                            _dateTimeText.End();
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(_channelIndex, "Init :: DateTime " + ex.Message,
                        LogMode.Error, SourceThread.MediaPlayer);
                }


                // TICKER
                try
                {
                    // The ticker gets its bounds from the layout and its behaviour from the
                    // settings: zone, refresh rate, default message, override speed, maximum
                    // characters and update interval.
                    using (var vo = _layoutLoader.Find(VisualObjectType.Ticker))
                    {
                        if (vo != null)
                        {
                            PositionControl(_ticker, vo);
                            _ticker.Begin(_videoPlayerOptions.ZoneId, vo, _videoPlayerOptions.RefreshRate,
                                _videoPlayerOptions.DefaultTickerMessage, _videoPlayerOptions.TickerOverrideSpeedInPx,
                                _videoPlayerOptions.TickerMaxCharacters, _videoPlayerOptions.TickerUpdateIntervalInMs);
                        }
                        else
                        {
                            _ticker.End();
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(_channelIndex, "Init :: Ticker " + ex.Message,
                        LogMode.Error, SourceThread.MediaPlayer);
                }

                // TICKER LABEL
                try
                {
                    // Ticker label, bound to the layout's Tickertitle object.
                    using (var vo = _layoutLoader.Find(VisualObjectType.Tickertitle))
                    {
                        if (vo != null)
                        {
                            PositionControl(_tickerTitle, vo);
                            _tickerTitle.Begin(vo);
                        }
                        else
                        {
                            _tickerTitle.End();
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(_channelIndex, "Init :: TickerTitle " + ex.Message,
                        LogMode.Error, SourceThread.MediaPlayer);
                }
                // Recorded even when some sections failed, so ToggleVideoWindowSize reloads this
                // path on the next toggle.
                LoadedScene = layoutFile;
                LogWriter.WriteLine(_channelIndex, "InitaliseLayout :: Loaded OK " + Path.GetFileName(layoutFile),
                    LogMode.Information, SourceThread.MediaPlayer);

                // With deleteOnComplete the layout file is removed after it has been applied. A
                // failed delete is only logged and does not undo the load.
                if (deleteOnComplete)
                {
                    try
                    {
                        File.Delete(layoutFile);
                    }
                    catch (Exception ex)
                    {
                        LogWriter.WriteLine(_channelIndex, "Init :: Delete " + ex.Message,
                            LogMode.Error, SourceThread.MediaPlayer);
                    }
                }
            }
            catch (Exception ex)
            {
                // Anything the per-section catches miss is logged at the Wtf level.
                LogWriter.WriteLine(_channelIndex, "InitaliseLayout :: " + ex.Message,
                    LogMode.Wtf, SourceThread.MediaPlayer);
            }
            finally
            {
                // Runs on every path out of the method, early returns and exceptions included, so
                // Initialized is always true again after a layout request.
                OnLayoutChanged(new LayoutChangedEventArgs(layoutFile));
                Initialized = true;
            }
        }

        /// <summary>
        ///     Position a form control based visual object
        /// </summary>
        private void PositionControl(UserControl uc, VisualObject vo)
        {
            // Places one visual control at the bounds given by its layout object. Off the UI
            // thread the work is re-posted, so the caller can return before the control moves.
            try
            {
                if (InvokeRequired)
                {
                    var d = new PositionControlDelegate(PositionControl);
                    BeginInvoke(d, uc, vo);
                    return;
                }

                // Hiding the control before moving and resizing it means it appears once at its
                // final bounds, instead of being redrawn at the old location or size. Every
                // control placed here ends up visible.
                uc.Visible = false;
                uc.Location = vo.Location;
                uc.Size = vo.Size;
                uc.Visible = true;
            }
            catch (NullReferenceException)
            {
                // A null control or layout object is logged under its own message.
                LogWriter.WriteLine(_channelIndex, "PositionControl :: NullReferenceException", LogMode.Error,
                    SourceThread.MediaPlayer);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, "PositionControl :: " + ex.Message, LogMode.Error,
                    SourceThread.MediaPlayer);
            }
        }

        #endregion

        /// <summary>
        /// Delegate types used with BeginInvoke to re-post PositionControl and ChangeLayout with
        /// their arguments on the UI thread.
        /// </summary>
        private delegate void PositionControlDelegate(UserControl uc, VisualObject vo);

        private delegate void ChangeLayoutDelegate(string layoutFile, bool deleteOnComplete, bool reloadScene);

        private delegate void InitaliseUserControlDelegate(UserControl u, VisualObject v);

        private delegate void SetDisplayModeDelegate(PlayerSettings videoPlayerOptions, PlayItem playItem);

        private delegate void SetTopMostDelegate();

        /// <summary>
        /// Signature of VideoSizeChangedEvent, which carries the primary video control's size.
        /// </summary>
        public delegate void VideoSizeChangedEventHandler(object sender, VideoSizeEventArgs e);

        /// <summary>
        /// Signature of LayoutChangedEvent, which carries the layout path that was requested.
        /// </summary>
        public delegate void LayoutChangedEventHandler(object sender, LayoutChangedEventArgs e);

        #region Form Functions

        /// <summary>
        ///     Set mouse cursor display
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GDIDisplay_MouseLeave(object sender, EventArgs e)
        {
            // Applies the global cursor flag again whenever the pointer leaves the form, so a
            // change made by another display or key also takes effect here.
            try
            {
                NativeMethods.ShowHideCursor(GLOBAL.MODE_HIDE_CURSOR);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, "IMSDisplay_MouseLeave :: " + ex.Message,
                    LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        ///     Set mouse cursor display
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GDIDisplay_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                // Applies the same global cursor flag again when the pointer enters the form.
                NativeMethods.ShowHideCursor(GLOBAL.MODE_HIDE_CURSOR);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, "IMSDisplay_MouseEnter :: " + ex.Message,
                    LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        #endregion

        #region Media Playback - THREADED

        /// <summary>
        /// Delegate types that let Stop and Play re-post themselves to the UI thread.
        /// </summary>
        private delegate void StopMediaItem(VisualObjectType v);
        private delegate void PlayMediaItem(PlayItem p, PlaylistSource v);

        /// <summary>
        /// Stops playback on the control that matches the object type. Only Video and Web are
        /// handled, and any other type is ignored.
        /// </summary>
        public void Stop(VisualObjectType v)
        {
            try
            {
                // Off the UI thread the stop is re-posted, so it may not have happened yet when
                // this call returns.
                if (InvokeRequired)
                {
                    var d = new StopMediaItem(Stop);
                    BeginInvoke(d, v);
                    return;
                }

                switch (v)
                {
                    case VisualObjectType.Video:
                        if (_windowPrimary == null)
                        {
                            return;
                        }
                        _windowPrimary.Stop();
                        break;
                    case VisualObjectType.Web:
                        if (_windowSecondary == null)
                        {
                            return;
                        }
                        _windowSecondary.Stop();
                        break;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, "GDIDisplay :: Stop " + ex.Message, LogMode.Error,
                    SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Starts an item on the primary or secondary visual, chosen by playlist source; any other
        /// source does nothing, apart from the SetTopMost call.
        /// </summary>
        public void Play(PlayItem p, PlaylistSource v)
        {
            try
            {
                if (InvokeRequired)
                {
                    var d = new PlayMediaItem(Play);
                    BeginInvoke(d, p, v);
                    return;
                }

                // Refreshes topmost status before every item, under the same screen and settings
                // rules as at layout time.
                SetTopMost();
                switch (v)
                {
                    case PlaylistSource.VisualPrimary:
                        if (_windowPrimary == null)
                        {
                            return;
                        }
                        _windowPrimary.Play(p);
                        break;
                    case PlaylistSource.VisualSecondary:
                        if (_windowSecondary == null)
                        {
                            return;
                        }
                        _windowSecondary.Play(p);
                        break;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, "GDIDisplay :: Play " + ex.Message, LogMode.Error,
                    SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Reports true when the primary control is missing or the check throws, so an error counts
        /// as finished rather than as still playing.
        /// </summary>
        public bool IsPrimaryFinished()
        {
            try
            {
                if (_windowPrimary == null)
                {
                    return true;
                }

                return _windowPrimary.IsPlayerFinished();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, "GDIDisplay :: IsPrimaryFinished " + ex.Message, LogMode.Error,
                    SourceThread.MediaPlayer);
                return true;
            }
        }

        /// <summary>
        /// A missing control or an error counts as finished, but a hidden secondary visual reports
        /// false.
        /// </summary>
        public bool IsSecondaryFinished()
        {
            try
            {
                if (_windowSecondary == null)
                {
                    return true;
                }

                // When no Web object is in the current layout, the secondary visual is hidden and
                // this returns false without asking the player.
                if (!_windowSecondary.Visible)
                {
                    return false;
                }
                return _windowSecondary.IsPlayerFinished();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, "GDIDisplay :: IsSecondaryFinished " + ex.Message, LogMode.Error,
                    SourceThread.MediaPlayer);
                return true;
            }
        }

        /// <summary>
        /// Returns the secondary visual's visibility, which the Web section of InitaliseLayout
        /// turns on, or false when the control does not exist.
        /// </summary>
        public bool IsSecondaryEnabled()
        {
            if (_windowSecondary == null)
            {
                return false;
            }

            return _windowSecondary.Visible;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Handle reported by the primary video control through its VideoHandle property.
        /// </summary>
        public IntPtr DisplayHandle
        {
            get { return _windowPrimary.VideoHandle; }
        }

        /// <summary>
        /// Size of the primary video control, which follows the Video object of the current layout.
        /// </summary>
        public Size VideoSize
        {
            get { return _windowPrimary.Size; }
        }

        /// <summary>
        /// Always the origin, whatever location the layout gave the video control.
        /// </summary>
        public Point VideoLocation
        {
            get { return new Point(0, 0); }
        }

        #endregion

        #region Form Functions

        /// <summary>
        /// Delegate type for re-posting ShowDisplay to the UI thread.
        /// </summary>
        private delegate void ShowDisplayDelegate();

        /// <summary>
        ///     Show video player on display
        /// </summary>
        public void ShowDisplay()
        {
            // Off the UI thread the call is re-posted, and IsHidden changes only when it runs.
            try
            {
                if (InvokeRequired)
                {
                    var d = new ShowDisplayDelegate(ShowDisplay);
                    BeginInvoke(d);
                    return;
                }

                Show();
                IsHidden = false;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, "ShowDisplay :: " + ex.Message, LogMode.Error,
                    SourceThread.MediaPlayer);
                // IsHidden is false after any failure as well.
                IsHidden = false;
            }
        }

        // hide display delegate
        private delegate void HideDisplayDelegate();


        /// <summary>
        ///     Hide video display
        /// </summary>
        public void HideDisplay()
        {
            try
            {
                // Cleared before the thread check, so while a re-posted hide is pending IsHidden
                // reads false, and it becomes true only after Hide() has run.
                IsHidden = false;

                if (InvokeRequired)
                {
                    var d = new HideDisplayDelegate(HideDisplay);
                    BeginInvoke(d);
                    return;
                }

                Hide();
                IsHidden = true;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, "HideDisplay :: " + ex.Message, LogMode.Error,
                    SourceThread.MediaPlayer);
                // A failed hide leaves IsHidden false.
                IsHidden = false;
            }
        }

        // resize display delegate
        private delegate void ResizeDisplayDelegate(Point p, Size s, bool setDisplay);

        /// <summary>
        ///     Resize video display window
        /// </summary>
        public void ResizeDisplay(Point p, Size s, bool setDisplay)
        {
            // Moves and resizes the window on the UI thread. When setDisplay is true, the new
            // bounds also become the full-size reference that ToggleVideoWindowSize uses.
            try
            {
                // Cleared first, so a caller on another thread can wait for IsResized to turn true
                // once the re-posted call has run.
                IsResized = false;

                if (InvokeRequired)
                {
                    var d = new ResizeDisplayDelegate(ResizeDisplay);
                    BeginInvoke(d, p, s, setDisplay);
                    return;
                }

                Location = p;
                Size = s;

                if (setDisplay)
                {
                    // Only setDisplay true updates the reference bounds; the toggle passes false
                    // so that its half size never becomes the reference.
                    _parentPosition = p;
                    _parentSize = s;
                }

                IsResized = true;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, "ResizeDisplay :: " + ex.Message, LogMode.Error,
                    SourceThread.MediaPlayer);
                // Set to true on failure as well, so IsResized marks that the call has ended, not
                // that it succeeded.
                IsResized = true;
            }
        }

        #endregion

        #region Standard Code
        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container when disposing managed resources, then lets the base
            // form clean up its own handle and child controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaybackDisplay));
            SuspendLayout();
            // 
            // GDIDisplay
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = Color.Black;
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new System.Drawing.Size(1700, 1069);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.None;
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            Margin = new Padding(6, 6, 6, 6);
            Name = "PlaybackDisplay";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += GDIDisplay_Load;
            Shown += PlaybackDisplay_Shown;
            KeyPress += GDIDisplay_KeyPress;
            MouseEnter += GDIDisplay_MouseEnter;
            MouseLeave += GDIDisplay_MouseLeave;
            ResumeLayout(false);
        }
        #endregion
    }
}
