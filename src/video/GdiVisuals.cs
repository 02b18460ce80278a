/*
 * A Windows Forms control that shows one visual region of a playback channel: a still image, a web
 * page, a video surface, or now-playing and next-playing artwork. Begin must run first: it sets
 * ParentObject, sizes the two child controls, creates the WebView and may start a web or
 * background-image item. Play stores the item, sets _operatingMode and the children's visibility,
 * and calls Invalidate so the Paint handler draws that mode; End and Stop hide the children and
 * blank the WebView without destroying it. WebView creation and destruction counts are kept on DLP
 * under DLP.WebviewCreationLock, which is shared with other instances. IsPlayerFinished compares a
 * stored end time, in whole seconds, with the clock.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using com.torrino.common;
using com.torrino.dlp;
using com.torrino.player;

using DirectShowLib;
using System.IO.Ports;
using EO.Base;
using EO.WebBrowser;

namespace com.torrino.video
{
    /// <summary>
    /// Relies on GdiBaseObject for ChannelIndex, Initialized, ParentObject, Begin, End and
    /// GdiDrawImage; the Paint handler is attached in InitializeComponent.
    /// </summary>
    public class GdiVisuals : GdiBaseObject
    {
        #region Enums

        /// <summary>
        /// Only stored in _instanceType and used as a prefix on most log lines, so entries from
        /// different instances on one channel can be told apart.
        /// </summary>
        public enum VisualModeType
        {
            Primary, Secondary
        }
        #endregion

        #region Vars
        /// <summary>
        /// Host window for the WebView: its Handle is passed to WebView.Create, and its Location,
        /// Size and Visible decide where the page shows. It stays hidden until LoadCompleted makes
        /// it visible.
        /// </summary>
        readonly System.Windows.Forms.PictureBox _webcontrol1;
        /// <summary>
        /// Chooses what GDIVisuals_Paint draws. The starting value, Video, has no case in the paint
        /// switch, so nothing is painted until Play or Clear changes it.
        /// </summary>
        PlayItemType _operatingMode = PlayItemType.Video;
        /// <summary>
        /// Null until the first Play or Stop; IsPlayerFinished treats null as finished.
        /// </summary>
        PlayItem _currentPlayitem;
        /// <summary>
        /// Draws the now/next artwork; it is re-begun in Paint whenever InitRequired returns true
        /// for the item being shown.
        /// </summary>
        readonly GdiDrawArtwork _drawArtwork;

        /// <summary>
        /// Child control used as the video surface; its window handle is exposed through
        /// VideoHandle.
        /// </summary>
        readonly VisualObject _video1 = new VisualObject();

        readonly VisualModeType _instanceType;

        #endregion

        #region Constructor


        /// <summary>
        /// Errors are logged instead of thrown, so construction always returns; any field assigned
        /// after the failing step keeps its default value.
        /// </summary>
        public GdiVisuals(int channelIndex, VisualModeType modeType)
            : base(channelIndex)
        {
            try
            {
                // Must run first because it creates components and hooks up the Paint handler.
                InitializeComponent();
                _instanceType = modeType;
                _drawArtwork = new GdiDrawArtwork(channelIndex);

                // Add a picture box, that will eventually be the DIV browser.
                _webcontrol1 = new System.Windows.Forms.PictureBox();
                // Both children start with default bounds; Begin and Play later place them at 0,0
                // at the control's full size.
                Controls.Add(_webcontrol1);
                Controls.Add(_video1);

                _video1.Visible = false;
                _webcontrol1.Visible = false;


                // Subscribes to the browser runtime's Exception event so runtime errors are
                // written to this channel's log.
                Runtime.Exception += Runtime_Exception;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, _instanceType + " " + e.Message, LogMode.Error, SourceThread.Playback);
            }
        }

        private void Runtime_Exception(object sender, ExceptionEventArgs e)
        {
            LogWriter.WriteLine(ChannelIndex, _instanceType + " Webview Runtime Exception() " + e.ErrorException, LogMode.Error, SourceThread.Playback);
        }

        /// <summary>
        /// Reading Handle creates the child's window if it does not exist yet, so callers always
        /// get a usable handle.
        /// </summary>
        public IntPtr VideoHandle
        {
            get { return _video1.Handle; }
        }

        #endregion

        /// <summary>
        /// Disposes the WebView and increments the shared destruction count under the same lock
        /// that guards the creation count, so the two counts stay consistent across instances. When
        /// disposal throws, the field is still cleared so the next CreateWebView builds a new one,
        /// but the count is not incremented on that path.
        /// </summary>
        private void DestroyWebView()
        {
            try
            {
                if (_webview1 != null)
                {
                    _webview1.Dispose();
                    _webview1 = null;
                    lock (DLP.WebviewCreationLock)
                    {
                        DLP.WebviewDestructionCount++;
                    }
                }

            }
            catch (Exception e)
            {
                LogWriter.WriteLine(ChannelIndex, _instanceType + " Webview Dispose() " + e.Message, LogMode.Error, SourceThread.Playback);
                if (_webview1 != null)
                {
                    _webview1.Dispose();
                }
                _webview1 = null;
            }
        }
        /// <summary>
        /// Blanks the page and shrinks the host to 0x0 instead of disposing, so the same WebView is
        /// reused by the next web item. If no WebView exists or it is not created yet, nothing
        /// changes.
        /// </summary>
        private void StopWebView()
        {
            try
            {
                if (_webview1 != null)
                {
                    if (_webview1.IsCreated)
                    {
                        _webview1.Url = "";
                        _webcontrol1.Location = new Point(0, 0);
                        _webcontrol1.Size = new Size(0, 0);
                    }
                }

            }
            catch (Exception e)
            {
                LogWriter.WriteLine(ChannelIndex, _instanceType + " Webview Stop() " + e.Message, LogMode.Error, SourceThread.Playback);
            }
        }
        /// <summary>
        /// With force false this does nothing once a WebView exists; with force true it first
        /// destroys the current one so a new one is built. Construction, Create and the count
        /// increment all happen under the shared lock.
        /// </summary>
        private void CreateWebView(bool force)
        {
            try
            {
                if (force)
                {
                    DestroyWebView();
                }
                if (_webview1 == null)
                {
                    lock (DLP.WebviewCreationLock)
                    {
                        // Reading _webcontrol1.Handle here also makes sure the host window exists
                        // before Create receives it.
                        LogWriter.WriteLine(ChannelIndex, _instanceType + " Webview Create() " + _webcontrol1.Handle.ToString(), LogMode.Verbose, SourceThread.Playback);
                        _webview1 = new WebView();
                        _webview1.Create(_webcontrol1.Handle);
                        DLP.WebviewCreationCount++;
                    }

                    // Removing the handlers before adding them keeps each one attached exactly
                    // once; on a freshly built WebView the removals do nothing.
                    _webview1.FileDialog -= WebView_FileDialog;
                    _webview1.JSDialog -= WebView_JSDialog;
                    _webview1.LoadCompleted -= WebView_LoadCompleted;
                    _webview1.LoadFailed -= WebView_LoadFailed;
                    _webview1.CertificateError -= WebView_CertificateError;


                    _webview1.FileDialog += WebView_FileDialog;
                    _webview1.JSDialog += WebView_JSDialog;
                    _webview1.LoadCompleted += WebView_LoadCompleted;
                    _webview1.LoadFailed += WebView_LoadFailed;
                    _webview1.CertificateError += WebView_CertificateError;

                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(ChannelIndex, _instanceType + " " + e.Message, LogMode.Error, SourceThread.Playback);
            }
        }

        #region Public Methods

        /// <summary>
        /// A repeat call is only logged and then runs the full setup again. If a Web visual has a
        /// Url, a BackImage and a nonzero duration, both items play in order. For example, with a
        /// duration of 30, the web item plays first, then the image item replaces _currentPlayitem,
        /// and its StopWebView blanks the page that was just requested.
        /// </summary>
        public void Begin(int channelIndex, int channelId, VisualObject vo)
        {
            try
            {
                if (Initialized)
                {
                    LogWriter.WriteLine(channelIndex, _instanceType + " GDIVisuals Begin() Already Initalised", LogMode.Verbose,
                                        SourceThread.Playback);
                }

                // Runs the base class Begin before ParentObject and the colours are assigned.
                Begin();

                ParentObject = vo;

                // Applies vo's colours through the base class before any child is shown.
                GdiSetColors(vo);


                // set size and positions
                _webcontrol1.Location = new Point(0, 0);
                _video1.Location = new Point(0, 0);
                _webcontrol1.Size = Size;
                _webcontrol1.Visible = false;
                _video1.Size = Size;
                Visible = true;
                BringToFront();
                Show();


                // false reuses an existing WebView instead of recreating it on every Begin.
                CreateWebView(false);


                // A zero DurationInSeconds skips the item, and so does an empty Url.
                if (ParentObject.VisualType == VisualObjectType.Web && !string.IsNullOrEmpty(ParentObject.Url) && ParentObject.DurationInSeconds != 0)
                {
                    // Play then branches on the MediaType that ParseMediaType leaves on p.
                    PlayItem p = new PlayItem(ParentObject.Url, ParentObject.Url, PlayItemType.Web,
                                              ParentObject.DurationInSeconds, false);
                    p.ParseMediaType(DLP.GeneralSettings.MediaPath, DLP.GeneralSettings.LicenceKey,
                                     channelId.ToString(), ParentObject.DurationInSeconds);
                    Play(p);
                }
                if (!string.IsNullOrEmpty(ParentObject.BackImage) && ParentObject.DurationInSeconds != 0)
                {
                    PlayItem p = new PlayItem(ParentObject.BackImage, ParentObject.Url, PlayItemType.Image, ParentObject.DurationInSeconds, false);
                    p.ParseMediaType(DLP.GeneralSettings.MediaPath, DLP.GeneralSettings.LicenceKey, channelId.ToString(), ParentObject.DurationInSeconds);
                    Play(p);
                }

            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, _instanceType + " " + e.Message, LogMode.Error, SourceThread.Playback);
                // The finally block still runs after this return, so Initialized becomes true even
                // when setup failed.
                return;
            }
            finally
            {
                Initialized = true;

                // Both counts are read under the lock so the logged pair is consistent.
                lock (DLP.WebviewCreationLock)
                {
                    LogWriter.WriteLine(channelIndex, _instanceType + " GDIVisuals Finally() C=" + DLP.WebviewCreationCount + " D=" + DLP.WebviewDestructionCount, LogMode.Verbose,
                                        SourceThread.Playback);
                }
            }
        }

        /// <summary>
        /// Hides everything and blanks the WebView but keeps it alive for the next Begin.
        /// Initialized is cleared in finally even if a step throws.
        /// </summary>
        public override void End()
        {

            try
            {
                LogWriter.WriteLine(ChannelIndex, _instanceType + " GDIVisuals End()", LogMode.Verbose, SourceThread.Playback);
                StopWebView();
                _webcontrol1.Visible = false;
                _video1.Visible = false;
                Hide();
                base.End();
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(ChannelIndex, e.Message, LogMode.Error, SourceThread.Playback);
                return;
            }
            finally
            {
                Initialized = false;
            }

        }

        /// <summary>
        /// Replaces the current item with an empty PlayItem and clears the surface at once through
        /// CreateGraphics instead of waiting for a paint. _operatingMode is left unchanged, so the
        /// next Paint still follows the previous mode.
        /// </summary>
        public void Stop()
        {
            try
            {
                LogWriter.WriteLine(ChannelIndex, _instanceType + " GDIVisuals Stop()", LogMode.Verbose, SourceThread.Playback);

                _currentPlayitem = new PlayItem();

                StopWebView();

                _video1.Visible = false;
                _webcontrol1.Visible = false;

                CreateGraphics().Clear(BackColor);
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(ChannelIndex, _instanceType + " " + e.Message, LogMode.Error, SourceThread.Playback);
            }
        }

        /// <summary>
        /// Only switches the mode; the next Paint fills the control with ParentObject.BackColor.
        /// </summary>
        public void Clear()
        {
            try
            {
                _operatingMode = PlayItemType.Clear;
                Invalidate();
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(ChannelIndex, _instanceType + " " + e.Message, LogMode.Error, SourceThread.Playback);
            }
        }

        /// <summary>
        /// ExtraData is normalised to an empty string so the log line and the web branch never get
        /// null. Media types with no case in the switch, such as Clear or Default, leave the mode
        /// and children as they are, but their end time is still set.
        /// </summary>
        public void Play(PlayItem p)
        {
            try
            {
                _currentPlayitem = p;
                if (_currentPlayitem.ExtraData == null)
                {
                    _currentPlayitem.ExtraData = "";
                }
                LogWriter.WriteLine(ChannelIndex, _instanceType + " Visual Playing " + _currentPlayitem.Title + " " + _currentPlayitem.DurationInSeconds + "s " + _currentPlayitem.ExtraData, LogMode.Verbose, SourceThread.Playback);
                // if the media is not a web page then reset the web control for a while
                if (_currentPlayitem.MediaType != PlayItemType.Web)
                {
                    try
                    {
                        // Its own try keeps a failure to blank the page from stopping the new
                        // item.
                        StopWebView();
                    }
                    catch (Exception e)
                    {

                        LogWriter.WriteLine(ChannelIndex, _instanceType + " " + e.Message, LogMode.Error, SourceThread.Playback);
                    }

                }


                switch (_currentPlayitem.MediaType)
                {
                    case PlayItemType.Image:
                        // Both children are hidden so the image painted on this control is not
                        // covered.
                        _video1.Visible = false;
                        _webcontrol1.Visible = false;
                        _operatingMode = PlayItemType.Image;
                        Invalidate();
                        break;
                    case PlayItemType.NowPlaying:
                    case PlayItemType.NextPlaying:
                        _operatingMode = _currentPlayitem.MediaType;
                        if (_video1.Visible)
                        {
                            _video1.Visible = false;
                        }
                        if (_webcontrol1.Visible)
                        {
                            _webcontrol1.Visible = false;
                        }
                        Invalidate();
                        break;
                    case PlayItemType.Web:
                        _operatingMode = PlayItemType.Web;
                        if (_video1.Visible)
                        {
                            _video1.Visible = false;
                        }
                        // The host stays hidden until LoadCompleted, so a page that fails to load
                        // is never shown.
                        _webcontrol1.Visible = false;
                        _webcontrol1.Location = new Point(0, 0);
                        _webcontrol1.Size = Size;
                        try
                        {
                            _webview1.Url = _currentPlayitem.ExtraData;
                           

                        }
                        catch (Exception e)
                        {
                            // A throwing Url assignment forces a new WebView and retries once; if
                            // the retry fails, the outer catch logs it.
                            LogWriter.WriteLine(ChannelIndex, _instanceType + " Webview Error: " + e.Message, LogMode.Error, SourceThread.Playback);
                            CreateWebView(true);
                            _webview1.Url = _currentPlayitem.ExtraData;
                        }

                        _webcontrol1.BringToFront();
                        // Default mode makes Paint draw the default landscape or portrait image
                        // behind the hidden host while the page loads.
                        _operatingMode = PlayItemType.Default;
                        Invalidate();
                        break;
                    // Paint has no Video case, so this control draws nothing and the visible child
                    // carries the picture.
                    case PlayItemType.Video:
                        _operatingMode = PlayItemType.Video;
                        if (_webcontrol1.Visible)
                        {
                            _webcontrol1.Visible = false;
                        }
                        // Position and size are reset only when the child was hidden; an already
                        // visible video child keeps its bounds.
                        if (false == _video1.Visible)
                        {
                            _video1.Visible = true;
                            _video1.Location = new Point(0, 0);
                            _video1.Size = Size;
                            _video1.Visible = true;
                            _video1.BringToFront();
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(ChannelIndex, e.Message, LogMode.Error, SourceThread.Playback);
                return;
            }
            finally
            {
                // Whole seconds since DateTime's epoch, plus the duration. For example, a clock of
                // 1000 s and a duration of 30 give 1030. This also runs when the switch threw.
                _currentPlayitem.EndTimeInSeconds = DateTime.Now.Ticks / TimeSpan.TicksPerSecond + _currentPlayitem.DurationInSeconds;

                LogWriter.WriteLine(ChannelIndex, _instanceType + " Visual EndTime is " + _currentPlayitem.EndTimeInSeconds + " " + _currentPlayitem.DurationInSeconds, LogMode.Verbose, SourceThread.Playback);
            }
        }
        /// <summary>
        /// Checks run in order: no item, a zero end time, or a parent item all count as finished.
        /// Otherwise the item is finished once the clock passes EndTimeInSeconds minus CrossFade.
        /// For example, with an end time of 1030 and CrossFade 5, it returns true from second 1026.
        /// Any exception also counts as finished.
        /// </summary>
        public bool IsPlayerFinished()
        {
            try
            {
                if (_currentPlayitem == null)
                {
                    return true;
                }
                if (_currentPlayitem.EndTimeInSeconds == 0)
                {
                    return true;
                }
                if (_currentPlayitem.IsParent)
                {
                    return true;
                }
                // if end time is more than current time, dont clear, unless message remains
                if ((DateTime.Now.Ticks / TimeSpan.TicksPerSecond) >
                    (_currentPlayitem.EndTimeInSeconds - _currentPlayitem.CrossFade))
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(ChannelIndex, _instanceType + " " + e.Message, LogMode.Error, SourceThread.Playback);
                return true;
            }
        }

        #endregion

        #region Private Methods

        #region Events

        private void GDIVisuals_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                //Paint black if the parent object is null
                if (ParentObject == null)
                {
                    // Before Begin has assigned ParentObject, the control always paints black.
                    e.Graphics.Clear(Color.Black);
                    return;
                }

                switch (_operatingMode)
                {
                    case PlayItemType.Clear:
                        e.Graphics.Clear(ParentObject.BackColor);
                        break;
                    case PlayItemType.Default:
                        string filename;
                        // A square control counts as portrait because the test is strictly
                        // greater.
                        if (Width > Height)
                        {
                            filename = DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR +
                                          GLOBAL.DIRECTORY_MEDIA + GLOBAL.DIRECTORY_SEPERATOR +
                                          GLOBAL.FILE_DEFAULT_IMAGE_LANDSCAPE;
                        }
                        else
                        {
                            filename = DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR +
                                          GLOBAL.DIRECTORY_MEDIA + GLOBAL.DIRECTORY_SEPERATOR +
                                          GLOBAL.FILE_DEFAULT_IMAGE_PORTRAIT;
                        }
                        // If the default image file is missing, nothing is drawn and the previous
                        // pixels remain.
                        if (File.Exists(filename))
                        {
                            GdiDrawImage(filename, new Point(0, 0), Size,   e, 100);
                        }
                        break;
                    case PlayItemType.Image:
                        // The item's file name is resolved against the media directory under the
                        // application path.
                        GdiDrawImage(_currentPlayitem.LongFileName(DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_MEDIA), new Point(0, 0), Size, e, 100);
                        break;
                    case PlayItemType.NowPlaying:
                        // The player for this control's channel supplies the item, so this artwork
                        // follows that channel's playback.
                        PlayItem nowPlaying = DLP.Player[ChannelIndex].NowPlaying;
                        if (nowPlaying != null)
                        {
                            // Adverts and items with no artist draw nothing, so the control keeps
                            // whatever was last painted.
                            if (nowPlaying.IsAdvert)
                            {
                                return;
                            }
                            if (string.IsNullOrEmpty(nowPlaying.Artist))
                            {
                                return;
                            }
                            // Re-begins the artwork with its heading only when InitRequired asks
                            // for it; every paint then calls Update.
                            if (_drawArtwork.InitRequired(nowPlaying))
                            {
                                _drawArtwork.Begin(DLP.GeneralSettings.ArtworkPath, "PLAYING NOW", ParentObject,
                                                   nowPlaying);
                                _drawArtwork.Update(e);
                            }
                            else
                            {
                                _drawArtwork.Update(e);
                            }

                        }
                        break;
                    case PlayItemType.NextPlaying:
                        //render the artwork
                        PlayItem nextPlaying = DLP.Player[ChannelIndex].NextPlaying;
                        if (nextPlaying != null)
                        {
                            if (nextPlaying.IsAdvert)
                            {
                                return;
                            }
                            if (string.IsNullOrEmpty(nextPlaying.Artist))
                            {
                                return;
                            }
                            if (_drawArtwork.InitRequired(nextPlaying))
                            {
                                _drawArtwork.Begin(DLP.GeneralSettings.ArtworkPath, "PLAYING NEXT", ParentObject,
                                                   nextPlaying);
                                _drawArtwork.Update(e);
                            }
                            else
                            {
                                _drawArtwork.Update(e);
                            }

                        }
                        break;
                }
            }
            catch (Exception ee)
            {
                // Paint errors are logged and swallowed so a bad image or artwork cannot break the
                // message loop.
                LogWriter.WriteLine(ChannelIndex, _instanceType + " " + ee.Message, LogMode.Error, SourceThread.Playback);
            }
        }
        #endregion

        #region Web

        /// <summary>
        /// Showing the host only here keeps the page hidden until it has loaded.
        /// </summary>
        void WebView_LoadCompleted(object sender, LoadCompletedEventArgs e)
        {
            try
            {
                //Display the control
                _webcontrol1.Visible = true;
                LogWriter.WriteLine(ChannelIndex, _instanceType + " WebView Loading Complete.", LogMode.Verbose, SourceThread.Playback);
            }
            catch (Exception ee)
            {
                LogWriter.WriteLine(ChannelIndex, _instanceType + " " + ee.Message, LogMode.Error, SourceThread.Playback);
            }
        }

        void WebView_CertificateError(object sender, CertificateErrorEventArgs e)
        {
            try
            {
                //Log the cert error; the request is not continued
                LogWriter.WriteLine(ChannelIndex, String.Format("{0} WebView Certificate Error Handled :: {1}\t{2}\t{3}", _instanceType.ToString(), e.ErrorCode.ToString(), e.ResourceType.ToString(), e.Url), LogMode.Warning, SourceThread.Playback);
            }
            catch (Exception ee)
            {
                LogWriter.WriteLine(ChannelIndex, String.Format("{0} WebView Certificate Error :: {1}", _instanceType.ToString(), ee.Message), LogMode.Error, SourceThread.Playback);
            }
        }

        void WebView_LoadFailed(object sender, LoadFailedEventArgs e)
        {
            try
            {
                // The item's ExtraData is logged because that is the URL Play assigned.
                LogWriter.WriteLine(ChannelIndex, _instanceType + " WebView LoadFailed :: " + e.ErrorCode + "\t" + e.ErrorMessage + "\t" + _currentPlayitem.ExtraData, LogMode.Error, SourceThread.Playback);
            }
            catch (Exception ee)
            {
                LogWriter.WriteLine(ChannelIndex, _instanceType + " " + ee.Message, LogMode.Error, SourceThread.Playback);
            }
        }

        void WebView_FileDialog(object sender, FileDialogEventArgs e)
        {
            try
            {
                //Cancel any File Dialogs
                e.Handled = true;
            }
            catch (Exception ee)
            {
                LogWriter.WriteLine(ChannelIndex, _instanceType + " " + ee.Message, LogMode.Error, SourceThread.Playback);
            }
        }

        void WebView_JSDialog(object sender, JSDialogEventArgs e)
        {
            try
            {
                //Ignore all JS dialogs
                e.OK();
            }
            catch (Exception ee)
            {
                LogWriter.WriteLine(ChannelIndex, _instanceType + " " + ee.Message, LogMode.Error, SourceThread.Playback);
            }
        }

        #endregion

        #endregion

        #region Web Dispose

        /// <summary>
        /// Null until CreateWebView runs, and reset to null by DestroyWebView.
        /// </summary>
        WebView _webview1;



        /// <summary>
        /// Disposes the designer container and then defers to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
       
        #endregion
        #region Component Designer generated code
        /// <summary>
        /// Container created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The White BackColor set here is the colour Stop clears to; ParentObject's colours apply
        /// only through GdiSetColors and the Clear mode.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            // 
            // GdiVisuals
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "GdiVisuals";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.GDIVisuals_Paint);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
