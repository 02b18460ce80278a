using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Vlc.DotNet.Core;

namespace net.zendera.windows
{
    // On-screen playback controls for a player that streams music files from a cloud hosted server.
    public partial class VlcStreamer : UserControl
    {
        #region Constants

        // defines the path to the media folder
        private const string ContentUrl = "https://www.media-content.example/content";

        // high-res mp3 - the default
        private const string MusicHigh = "256074a9-31bb-439a-9fa5-2ef6b65c5dd4";
        // medium-res mp3
        private const string MusicMedium = "1282632e-9296-4a17-9315-fd24fa615876";
        // fallback mp3 used when loading high-res fails
        private const string MusicFallback = "ee26ad74-693e-4484-85fd-0aa9bf8afce2";
        // low-res mp3
        private const string MusicLow = "";

        // all music is encoded as .mp3
        private const string MusicExtension = ".mp3";

        // human readable quality bitrates
        private const string BitrateHigh = "256";
        private const string BitrateMedium = "128";
        private const string BitrateLow = "128m";

        // vlc player default installation and expected sub-folder names
        private const string VlcFolder = "vlc";

        // amend this if content hosting has changed
        private const string ImageWaveForms = "stills/waveforms";

        // vpn share folder location mapping
        private const string NetworkWaveforms = @"\\media-share.example\dfs\media\stills\waveforms\";

        // all images are encoded as .png
        private const string ImageExtension = ".png";

        // folder names
        private const string ImageSpectrogram = "spectrogram";
        private const string ImageWaveform = "waveform";

        // caching folder
        private const string DirectoryImages = "cache";

        private const string LabelButtonPause = "| |";
        private const string LabelButtonPlay = "|>";
        private const string LabelLoading = "Loading...";
        private const string LabelPlaying = "Playing...";
        private const string LabelPaused = "Paused...";
        private const string LabelStopped = "Stopped.";
        private const string LabelError = "Error!";
        private const string LabelWarning = "Warning!";
        private const string LabelTrackNotFound = "Track Not Found!";
        private const string LabelVlcMissing = "Install Vlc";
        private const string ImageFont = "Calibri";

        // 2.5 seconds - image will use fallback if it can't download in time
        private const int DownloadTimeOut = 2500;

        #endregion

        #region Fields

        // this is where we assume VLC will be installed
        private readonly string[] _vlcPaths = new[]
        {
            @"C:\Program Files (x86)\VideoLAN\VLC",
            @"C:\Program Files\VideoLAN\VLC",
            @"/Applications/VLC.app/Contents/MacOS"
        };

        private VlcMediaPlayer _mediaPlayer;

        private Thread _audioLoadingThread;
        private Thread _imageLoadingThread;
        private Thread _videoLoadingThread;

        // vlc installation dir
        private string _vlcDirectory = "";

        // selected quality folder, empty for low-res
        private string _audioQuality = "";
        // selected image type
        private string _audioVisual = "waveform";
        // last cloud reference played
        private string _lastReference = "";

        // position of visual playback indicator
        private float _lastPosX;
        // colour of visual playback indicator
        private readonly Pen _lastPosition = new Pen(Color.WhiteSmoke, 1);

        // used while downloading, to be replaced when downloaded
        private Bitmap _fallbackSpec;
        private Bitmap _fallbackWave;

        private string _localCache;

        private bool _paused;
        private bool _startingNewTrack;

        private int _timeSkipSeconds = 20;

        #endregion

        #region Properties

        // when set, the status reports stopped once the track reaches its end
        public bool SingleTrack { get; set; }

        // throw-away exception messages, kept for logging later
        public List<string> ErrorMessages { get; set; }
        #endregion Properties

        public event ErrorGeneratedHandler ErrorGenerated = (sender, args) => { };

        #region Class Methods

        public VlcStreamer()
        {
            InitializeComponent();

            ErrorMessages = new List<string>();
        }

        /// <summary>INIT, and draw playback indicator</summary>
        private void VlcStreamer_Load(object sender, EventArgs e)
        {
            try
            {
                // draw the playback indicator (white vertical line)
                PicVisual.Paint += PicVisualOnPaint;
                PicVisual.BackgroundImageLayout = ImageLayout.Stretch;

                // Cache folders sit beside the executable, one per image type, matching the
                // _audioVisual names.
                _localCache = Path.Combine(Application.StartupPath, DirectoryImages);

                if (!Directory.Exists(_localCache))
                    Directory.CreateDirectory(_localCache);

                // delete stale images

                var spectrogram = Path.Combine(_localCache, ImageSpectrogram);
                if (!Directory.Exists(spectrogram))
                    Directory.CreateDirectory(spectrogram);
                else
                    ClearCache(spectrogram);

                var waveform = Path.Combine(_localCache, ImageWaveform);
                if (!Directory.Exists(waveform))
                    Directory.CreateDirectory(waveform);
                else
                    ClearCache(waveform);
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        /// <summary>Track throw-away exceptions for logging later, and raise ErrorGenerated to the caller</summary>
        private void LogError(string exceptionMessage)
        {
            ErrorMessages.Add(exceptionMessage);
            // The handler starts as an empty delegate, so raising it never needs a null check.
            ErrorGenerated(this, new EventArgs());
        }

        /// <summary>Delete images in cache that haven't been accessed for over a day</summary>
        private void ClearCache(string folder)
        {
            try
            {
                // Files last accessed over a day ago are deleted; a failure stops the remaining
                // deletions and is logged.
                Directory.GetFiles(folder).Select(f => new FileInfo(f))
                    .Where(f => f.LastAccessTime < DateTime.Now.AddDays(-1))
                    .ToList().ForEach(f => f.Delete());
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        /// <summary>Setup form position and initial player state </summary>
        /// <param name="fallbackSpectro">If image was corrupt or unavailable, this is substituted</param>
        /// <param name="fallbackWave">If image was corrupt or unavailable, this is substituted</param>
        /// <param name="showEQ">Ad hoc equalization through vlc</param>
        public void Init(Bitmap fallbackSpectro, Bitmap fallbackWave, bool showEQ)
        {
            // prepare the player for first time use
            try
            {
                _fallbackSpec = fallbackSpectro;
                _fallbackWave = fallbackWave;

                PicEq.Visible = showEQ;
                // locate the vlc installation
                VlcPath();
                // prepare for starting playback
                _paused = false;
                _startingNewTrack = false;
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        public void UpdateSkipTime(int timeSkipSeconds)
        {
            try
            {
                // Skip time is limited to 1 to 60 seconds; other values keep the previous setting,
                // 20 by default.
                if (timeSkipSeconds > 0 && timeSkipSeconds < 61)
                    _timeSkipSeconds = timeSkipSeconds;
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }
        /// <summary>Search all likely install directories for vlc</summary>
        private void VlcPath()
        {
            try
            {
                // The first existing install path wins; if none exists the vlc folder next to the
                // executable is used.
                _vlcDirectory = "";
                // add any further library install paths here
                foreach (var path in _vlcPaths)
                {
                    if (!Directory.Exists(path))
                        continue;

                    _vlcDirectory = path;
                    break;
                }

                if (string.IsNullOrEmpty(_vlcDirectory))
                    _vlcDirectory = Path.Combine(Application.StartupPath, VlcFolder);

                // A missing vlc only changes the status text; playback later fails when the player
                // is created.
                if (!Directory.Exists(_vlcDirectory))
                    SetStatus(LabelVlcMissing);
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        /// <summary>Resize the image to match the control</summary>
        private void VlcStreamer_Resize(object sender, EventArgs e)
        {
            try
            {
                // The image fills the control below the label row, whose height is PicVisual's Y
                // offset.
                PicVisual.Width = this.Width;
                PicVisual.Height = this.Height - PicVisual.Location.Y;
                // The text fallbacks are redrawn at the new size so they are not stretched.
                UpdateFallbackImages();
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        private void PicVisualOnPaint(object sender, PaintEventArgs e)
        {
            try
            {
                e.Graphics.DrawLine(_lastPosition, _lastPosX, 0, _lastPosX, PicVisual.Height);
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        /// <summary>Initialise player or media, connect to cloud server and prepare first track for playback</summary>
        /// <param name="reference">Uniqeue identifier for audio content</param>
        private void PlayReference(string reference)
        {
            SetStatus(LabelLoading);

            _lastReference = reference;

            try
            {
                // install could be anywhere, the first available path is used

                if (_mediaPlayer == null)
                {
                    // The vlc folder is searched again only when Init has not already found it.
                    if (string.IsNullOrEmpty(_vlcDirectory))
                        VlcPath();

                    InitialiseVlcPlayer();
                }

                // A running track is stopped and the marker reset to the left edge before the new
                // media is set.
                if (_mediaPlayer.IsPlaying())
                {
                    _mediaPlayer.Stop();
                    _lastPosX = 0;
                }

                // Audio renders its visual into the small PicEq box, leaving PicVisual free for
                // the waveform image.
                SetVideoHandle(false);

                // An empty quality selects the low-res file at the content root; otherwise the
                // quality id becomes a sub-folder, e.g. ContentUrl/<quality>/<reference>.mp3.
                var trackUri = new Uri(ContentUrl + "/" + (_audioQuality == "" ? string.Empty : _audioQuality + "/") + reference + MusicExtension);

                // 256kbps mp3 file does not always exist - in the event of exceptions the reference is updated to a safe bet
                try
                {
                    // A timed request only checks that the file exists before vlc is handed the
                    // URI; the response body is not read.
                    var request = WebRequest.Create(trackUri);
                    request.Timeout = DownloadTimeOut;
                    using (request.GetResponse())
                    {
                    }
                }
                catch (WebException)
                {
                    trackUri = new Uri(ContentUrl + "/" + MusicFallback + "/" + reference + MusicExtension);
                }

                _mediaPlayer.SetMedia(trackUri);

                _mediaPlayer.Play();
                _paused = false;

                SetPlayStop(LabelButtonPause);
                SetStatus(LabelPlaying);
            }
            catch (Exception ex)
            {
                // The player may still be null here if initialisation failed or the handle was not
                // yet created.
                _mediaPlayer?.Stop();

                // A 404 in the message means the reference itself was not found, which is shown
                // separately from other errors.
                SetStatus(ex.Message.Contains("404") ? LabelTrackNotFound : LabelError);

                SetPlayerImage(ConvertTextToImage(LabelLoading, ImageFont, 12, BackColor, ForeColor, PicVisual.Width, PicVisual.Height));
            }
        }

        /// <summary>Initialise player or media, use local file and prepare for playback</summary>
        /// <param name="fileName">Full path to local file</param>
        private void PlayVideoFile(string fileName)
        {
            SetStatus(LabelLoading);

            _lastReference = null;

            try
            {
                // install could be anywhere, the first available path is used

                if (_mediaPlayer == null)
                {
                    if (string.IsNullOrEmpty(_vlcDirectory))
                        VlcPath();

                    InitialiseVlcPlayer();
                }

                if (_mediaPlayer.IsPlaying())
                {
                    _mediaPlayer.Stop();
                    _lastPosX = 0;
                }

                // Video is drawn into the large PicVisual area, and the quality and format labels
                // are hidden.
                SetVideoHandle(true);
                // The stream is handed to vlc and not disposed here, since vlc reads from it
                // during playback.
                var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);

                _mediaPlayer.SetMedia(stream);

                _mediaPlayer.Play();
                _paused = false;

                SetPlayStop(LabelButtonPause);
                SetStatus(LabelPlaying);
            }
            catch (Exception ex)
            {
                _mediaPlayer?.Stop();

                SetStatus(ex.Message.Contains("404") ? LabelTrackNotFound : LabelError);

                SetPlayerImage(ConvertTextToImage(LabelLoading, ImageFont, 12, BackColor, ForeColor, PicVisual.Width, PicVisual.Height));
            }
        }

        /// <summary>
        /// vlc's output handle must be set on the UI thread, because it reads control handles.
        /// </summary>
        private void SetVideoHandle(bool isVideo)
        {
            if (!IsHandleCreated)
                return;

            try
            {
                Invoke(new Action(() =>
                                  {
                                      if (_mediaPlayer == null)
                                          return;

                                      // Video goes to PicVisual, audio visuals to PicEq.
                                      _mediaPlayer.VideoHostControlHandle = isVideo ? PicVisual.Handle : PicEq.Handle;

                                      LblFormat.Visible = !isVideo;
                                      LblQuality.Visible = !isVideo;
                                  }));
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        /// <summary>Manages the initial setup of vlcMediaPlayer (requires access to control's Handle)</summary>
        private void InitialiseVlcPlayer()
        {
            // Without a created handle no player is built, and callers relying on _mediaPlayer
            // afterwards will fail into their own catch blocks.
            if (!IsHandleCreated)
                return;

            try
            {
                Invoke(new Action(() =>
                {
                    string[] parameters =
                    {
                        "--audio-visual=" + (PicEq.Visible ? "visual" : "none"),
                        "--aspect-ratio=16:9"
                    };

                    // Built on the UI thread because PicEq.Handle is read here; vlc is pointed at
                    // PicEq by default so it never draws over the whole control.
                    _mediaPlayer = new VlcMediaPlayer(new DirectoryInfo(_vlcDirectory), parameters)
                    {
                        VideoHostControlHandle = PicEq.Handle   // when vlc draws to entire control, we need to override the default drawers
                    };
                }));
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        /// <summary>Manages the ui change to image</summary>
        private void SetPlayerImage(Image image)
        {
            if (!IsHandleCreated)
                return;

            try
            {
                Invoke(new Action(() => PicVisual.BackgroundImage = image));
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        /// <summary>Manages the ui change</summary>
        private void SetPlayStop(string playStopLabelText)
        {
            if (!IsHandleCreated)
                return;

            try
            {
                Invoke(new Action(() => LblPlayStop.Text = playStopLabelText));
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        /// <summary>Manages the ui change, update the selection text only !</summary>
        private void SetQuality(string qualityLabelText)
        {
            if (!IsHandleCreated)
                return;

            try
            {
                Invoke(new Action(() => LblQuality.Text = qualityLabelText));
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        /// <summary>Manages the ui change, update the selection text only !</summary>
        private void SetFormat(string formatLabelText)
        {
            if (!IsHandleCreated)
                return;

            try
            {
                Invoke(new Action(() => LblFormat.Text = formatLabelText));
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        /// <summary>Manages the ui change</summary>
        private void SetStatus(string statusLabelText)
        {
            if (!IsHandleCreated)
                return;

            try
            {
                Invoke(new Action(() => LblStatus.Text = statusLabelText));
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        /// <summary>Manages the ui change, update each timer tick with the play time</summary>
        private void SetPosition(string positionLabelText)
        {
            if (!IsHandleCreated)
                return;

            try
            {
                Invoke(new Action(() => LblPosition.Text = positionLabelText));
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        /// <summary>Attempt to cache / download related waveform or spectrogram</summary>
        /// <param name="reference">Image and track reference</param>
        private void DownloadImage(string reference)
        {
            // prepare for fallback
            Image currentImage = LblFormat.Text == ImageSpectrogram ? _fallbackSpec : _fallbackWave;

            try
            {
                // A video or an unplayed control has no reference, and then no image is loaded.
                if (string.IsNullOrEmpty(reference))
                    return;

                var localImage = Path.Combine(_localCache, _audioVisual, reference + ImageExtension);

                // A cached file is used as is; ClearCache removes copies not read for a day at
                // load.
                if (File.Exists(localImage))
                {
                    // the local cache is up to date
                    currentImage = Image.FromFile(localImage);
                }
                else
                {
                    try
                    {
                        var url = new Uri(ContentUrl + "/" + ImageWaveForms + "/" + _audioVisual + "/" + reference + ImageExtension);

                        using (var client = new WebDownload(DownloadTimeOut))
                        {
                            var data = client.DownloadData(url);
                            // An empty response keeps the current image and returns without
                            // updating the display.
                            if (data.Length == 0)
                                return;

                            currentImage = Image.FromStream(new MemoryStream(data));

                            // still able to use loaded image if this fails - but will have to download every time
                            using (var fs = new FileStream(localImage, FileMode.OpenOrCreate))
                                fs.Write(data, 0, data.Length);
                        }
                    }
                    catch (WebException)
                    {
                        var networkImage = NetworkWaveforms + _audioVisual + @"\" + reference + ImageExtension;

                        if (File.Exists(networkImage))
                        {
                            File.Copy(networkImage, localImage);
                            currentImage = Image.FromFile(localImage);
                        }
                    }
                }
            }
            catch (Exception)
            {
                SetStatus(LabelWarning);
            }

            // The image is set on every path that gets here, fallback included.
            SetPlayerImage(currentImage);
        }

        public void TogglePlayPause()
        {
            if (_mediaPlayer == null)
                return;

            try
            {
                if (_mediaPlayer.IsPlaying())
                {
                    SetPlayStop(LabelButtonPlay);
                    _mediaPlayer.Pause();
                    _paused = true;
                    SetStatus(LabelPaused);
                }
                else
                {
                    SetPlayStop(LabelButtonPause);
                    _mediaPlayer.Play();
                    _paused = false;
                    SetStatus(LabelPlaying);
                }
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }


        #endregion Class Methods

        #region Threading

        private void PlayThread(object reference)
        {
            PlayReference((string)reference);
        }

        private void ImageThread(object reference)
        {
            DownloadImage((string)reference);
        }

        private void VideoThread(object fileName)
        {
            PlayVideoFile((string) fileName);
        }

        #endregion threading

        #region UI Updates

        public void ControlForeColor(Color color)
        {
            try
            {
                // update all text controls on the form
                LblStatus.ForeColor = color;
                LblBackwards.ForeColor = color;
                LblFormat.ForeColor = color;
                LblForward.ForeColor = color;
                LblPlayStop.ForeColor = color;
                LblPosition.ForeColor = color;
                LblQuality.ForeColor = color;
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        public void ControlBackColor(Color color)
        {
            try
            {
                // update all background controls which aren't the image (black bg required for transparency)
                PicVisual.BackColor = color;
                PicEq.BackColor = color;
                BackColor = color;

                // text needs to be updated to match backcolor
                UpdateFallbackImages();
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        private void UpdateFallbackImages()
        {
            try
            {
                // Larger text once the image is taller than 100 px.
                var fontSize = PicVisual.Height > 100 ? 20 : 12;

                _fallbackSpec = ConvertTextToImage("No Spectrogram available for this track.", ImageFont, fontSize, this.BackColor, Color.Red, PicVisual.Width, PicVisual.Height);
                _fallbackWave = ConvertTextToImage("No Waveform available for this track.", ImageFont, fontSize, this.BackColor, Color.Red, PicVisual.Width, PicVisual.Height);
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }
        #endregion UI Updates

        #region External Methods

        /// <summary>Prepare for playback, spawn threads that actually do it - to avoid blocking</summary>
        /// <param name="reference">The cloud hosted id reference for playback</param>
        public void Play(string reference)
        {
            try
            {
                // The loading text is shown straight away, before the worker threads start.
                SetPlayerImage(ConvertTextToImage(LabelLoading, ImageFont, 12, BackColor, ForeColor, PicVisual.Width, PicVisual.Height));

                SetPosition(new TimeSpan().ToString());

                _startingNewTrack = true;

                // Any earlier loading thread is aborted so an older track or image cannot finish
                // after the new one.
                _videoLoadingThread?.Abort();
                _audioLoadingThread?.Abort();

                // Track loading and image download run on separate threads so a slow image never
                // delays playback.
                _audioLoadingThread = new Thread(PlayThread);
                _audioLoadingThread.Start(reference);

                _imageLoadingThread?.Abort();

                _imageLoadingThread = new Thread(ImageThread);
                _imageLoadingThread.Start(reference);
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        /// <summary>Prepare for playback, spawn threads that actually do it - to avoid blocking</summary>
        /// <param name="fileName">The full path of the video file to be played</param>
        public void PlayVideo(string fileName)
        {
            try
            {
                // Set before the thread starts so IsPlaying is already true when this call
                // returns.
                _startingNewTrack = true;

                _audioLoadingThread?.Abort();
                _imageLoadingThread?.Abort();
                _videoLoadingThread?.Abort();

                _videoLoadingThread = new Thread(VideoThread);
                _videoLoadingThread.Start(fileName);
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        public void Stop()
        {
            try
            {
                SetStatus(LabelStopped);
                SetPlayStop(LabelButtonPlay);

                // Labels are updated even when there is no active or paused player.
                if (!PlayerValid() && !_paused)
                    return;

                _mediaPlayer.Stop();
                _paused = false;
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        public void ForceStop()
        {
            // Stops without touching the labels.
            _mediaPlayer?.Stop();
        }

        /// <summary>Skip a small amount</summary>
        public void SeekForward(int seconds)
        {
            try
            {
                if (!PlayerValid())
                    return;

                // Times are in ms; a forward skip that would pass the end of the track is ignored
                // rather than clamped.
                var timeTarget = _mediaPlayer.Time + (seconds * 1000);
                if (timeTarget < _mediaPlayer.Length)  // ms
                    _mediaPlayer.Time = timeTarget;
            }
            catch (Exception)
            {
                SetStatus(LabelError);
            }
        }

        /// <summary>Skip a small amount</summary>
        public void SeekBackwards(int seconds)
        {
            try
            {
                if (!PlayerValid())
                    return;

                // A backward skip that would go before the start is ignored rather than clamped to
                // zero.
                var timeTarget = _mediaPlayer.Time - (seconds * 1000);
                if (timeTarget > 0)     // ms
                    _mediaPlayer.Time = timeTarget;
            }
            catch (Exception)
            {
                SetStatus(LabelError);
            }
        }

        /// <summary>
        /// Reports true while paused and while a new track is starting, so callers treat those
        /// states as busy even when vlc itself is not playing.
        /// </summary>
        public bool IsPlaying => _paused || _startingNewTrack || _mediaPlayer != null && _mediaPlayer.IsPlaying();

        public bool IsInitialising
        {
            get
            {
                if (_mediaPlayer == null)
                    return true;

                // Length stays 0 until vlc has opened the media, so a zero length means the track
                // is still loading.
                return _mediaPlayer.Length == 0;
            }
        }

        #endregion External Methods
        
        #region UI Controls

        /// <summary>
        /// Action user hovering/clicking on text
        /// </summary>
        private void LblQuality_Click(object sender, EventArgs e)
        {
            try
            {
                // Clicks cycle high, medium, low and back to high; any unrecognised label text
                // goes to high. The designer starts the label at 128m, so the first click selects
                // high.
                if (LblQuality.Text == BitrateHigh)
                {
                    SetQuality(BitrateMedium); // medium
                    _audioQuality = MusicMedium;
                }
                else if (LblQuality.Text == BitrateMedium)

                {
                    SetQuality(BitrateLow); // low
                    _audioQuality = MusicLow;
                }
                else
                {
                    SetQuality(BitrateHigh); // high
                    _audioQuality = MusicHigh;
                }
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        /// <summary>
        /// Action user hovering/clicking on text
        /// </summary>
        private void LblFormat_Click(object sender, EventArgs e)
        {
            try
            {
                // Switching format reloads the image for the last cloud reference on the UI
                // thread.
                if (LblFormat.Text == ImageSpectrogram)
                {
                    SetFormat(ImageWaveform); // waveform
                    _audioVisual = ImageWaveform;
                    DownloadImage(_lastReference);
                }
                else
                {
                    SetFormat(ImageSpectrogram); // spectrogram
                    _audioVisual = ImageSpectrogram;
                    DownloadImage(_lastReference);
                }
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        /// <summary>Manage player state, move playback indicator</summary>
        private void TmrPlayer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!PlayerValid())
                    return;

                // Position is the 0..1 fraction of the track, so at 0.25 on a 514 px wide image
                // the marker is drawn at x = 128.5.
                _lastPosX = _mediaPlayer.Position * PicVisual.Width;

                // Length is divided down to whole seconds before scaling by Position, so a 185,900
                // ms track at Position 0.5 shows 92 s, not 92.95 s; the fraction of a second is
                // always dropped.
                var timeCurrent = (_mediaPlayer.Length / 1000L) * _mediaPlayer.Position;    // ms to s
                var ts = new TimeSpan(0, 0, (int)timeCurrent);
                SetPosition(ts.ToString());

                // The starting flag stays set until the clock shows more than two seconds, keeping
                // IsPlaying true while vlc is still buffering the new media. ts.Seconds is the
                // seconds component only, so it resets at each minute boundary.
                if (_startingNewTrack && ts.Seconds > 2)
                    _startingNewTrack = false;

                // Status and button text are only rewritten on each tick for single-track use;
                // otherwise they are left as set by the play, pause and stop actions.
                if (SingleTrack)
                {
                    // The end of the track is taken as anything past 99% of its length, because
                    // the timer may not tick at the exact last position.
                    if (_mediaPlayer.Position > 0.99)
                    {
                        SetStatus(LabelStopped);
                        SetPlayStop(LabelButtonPlay);
                    }
                    else
                    {
                        SetStatus(LabelPlaying);
                        SetPlayStop(LabelButtonPause);
                    }
                }

                // Repaint so PicVisualOnPaint draws the marker at the new _lastPosX.
                PicVisual.Invalidate();
            }
            catch (Exception)
            {
                SetStatus(LabelError);
            }
        }

        /// <summary>On click - resume playback or assume the user wants to play the last selection</summary>
        private void PicVisual_Click(object sender, EventArgs e)
        {
            try
            {
                // When nothing is playing, a paused track resumes or the last cloud reference is
                // restarted before the seek below is applied; with neither available the click is
                // ignored.
                if (!PlayerValid())
                {
                    if (_paused)
                        TogglePlayPause();
                    else if (!string.IsNullOrEmpty(_lastReference))
                        PlayReference(_lastReference);
                    else
                        return;
                }

                // The click X is turned into a percentage of the image width: a click at x = 257
                // on a 514 px image gives 50.
                double relativePosX = (((MouseEventArgs)e).X / (double)PicVisual.Width) * 100; // percentage out of 100

                long timeCurrent = _mediaPlayer.Length / 1000;   // ms => s
                // Percentage times one hundredth of the length in seconds: 50 * (240 / 100) = 120
                // s for a four minute track; the result is truncated to whole seconds before
                // converting back to ms.
                double seekAmount = relativePosX * (timeCurrent / 100.0f);
                _mediaPlayer.Time = ((long)seekAmount) * 1000;    // s to ms
            }
            catch (Exception)
            {
                SetStatus(LabelError);
            }
        }

        /// <summary>Is the player created and playing</summary>
        private bool PlayerValid()
        {
            return _mediaPlayer != null && _mediaPlayer.IsPlaying();
        }

        private void LblPlayStop_Click(object sender, EventArgs e)
        {
            TogglePlayPause();
        }

        private void LblForward_Click(object sender, EventArgs e)
        {
            SeekForward(_timeSkipSeconds);
        }

        private void LblBackwards_Click(object sender, EventArgs e)
        {
            SeekBackwards(_timeSkipSeconds);
        }

        #endregion UI Controls

        /// <summary>Convert a string to an image - a fallback should the image fail to load</summary>
        /// <returns>Selectable bitmap / image</returns>
        private static Bitmap ConvertTextToImage(string text, string fontName, int fontSize, Color backColor, Color textColor, int width, int height)
        {
            // Width or height of zero makes the Bitmap constructor throw, so callers need a sized
            // PicVisual.
            var bmp = new Bitmap(width, height);

            using (var g = Graphics.FromImage(bmp))
            using (var font = new Font(fontName, fontSize))
            using (var brush = new SolidBrush(textColor))
            using (var format = new StringFormat
                                {
                                    Alignment = StringAlignment.Center, 
                                    LineAlignment = StringAlignment.Center
                                })
            {
                // The background is filled first so the text is anti-aliased against the chosen
                // colour.
                g.FillRectangle(new SolidBrush(backColor), 0, 0, bmp.Width, bmp.Height);
                g.TextRenderingHint = TextRenderingHint.AntiAlias;

                g.DrawString(text, font, brush, new Rectangle(0, 0, bmp.Width, bmp.Height), format);
                g.Flush();
            }

            return bmp;
        }

        /// <summary>Destruct the control and ALL of it's resources</summary>
        protected override void Dispose(bool disposing)
        {
            // Thread and player cleanup only runs with the designer container present, which
            // InitializeComponent always creates.
            if (disposing && (components != null))
            {
                // Loading threads are aborted before the player is stopped so none of them can
                // start it again.
                _audioLoadingThread?.Abort();
                _imageLoadingThread?.Abort();
                _videoLoadingThread?.Abort();

                _audioLoadingThread = null;
                _imageLoadingThread = null;
                _videoLoadingThread = null;

                _mediaPlayer?.Stop();
                _mediaPlayer = null;

                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region User Timeouts

        /// <summary>Uncooperative images force-close of the download - it takes too long</summary>
        private class WebDownload : WebClient
        {
            public int Timeout { get; set; }

            /// <summary>
            /// Without an argument the timeout is 60000 ms.
            /// </summary>
            public WebDownload() : this(60000) { }

            public WebDownload(int timeout)
            {
                Timeout = timeout;
            }

            protected override WebRequest GetWebRequest(Uri address)
            {
                var request = base.GetWebRequest(address);
                if (request != null)
                    request.Timeout = Timeout;

                return request;
            }
        }
        #endregion User Timeouts
    }
}
