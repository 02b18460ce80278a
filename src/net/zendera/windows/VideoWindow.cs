/*
 * Hosts VLC video output in a borderless form. Init finds a VLC install directory, creates the
 * player bound to this form's window handle and moves the window onto the configured screen; after
 * that, Play loads and starts a file. When called from another thread, each public method reposts
 * itself to the UI thread with BeginInvoke and returns at once, and the posted calls run in order.
 * Errors are logged rather than thrown. Pressing Escape sets a shutdown flag and exits the
 * application.
 */
using System;
using System.IO;
using System.Windows.Forms;
using com.torrino.common;
using com.torrino.config;
using Vlc.DotNet.Core;

namespace net.zendera.windows
{
    public class VideoWindow : Form
    {
        /// <summary>
        /// These directories are checked in order and the first one that exists wins, so an install
        /// under Program Files (x86) is used before one under Program Files.
        /// </summary>
        private readonly string[] _vlcPaths =
        {
            @"C:\Program Files (x86)\VideoLAN\VLC",
            @"C:\Program Files\VideoLAN\VLC",
            @"/Applications/VLC.app/Contents/MacOS"
        };

        private ChannelConfiguration _appSettings;
        private VlcMediaPlayer _vlcPlayer;
        private System.ComponentModel.IContainer components;

        public VideoWindow()
        {
            InitializeComponent();
        }

        private delegate void InitVlcDelegate(ChannelConfiguration settings);

        private delegate void PlayFileNameDelegate(string filename);

        private delegate void PositionSizeDelegate(int screenIndex);

        #region delegates

        public void Init(ChannelConfiguration settings)
        {
            try
            {
                // BeginInvoke queues the call and does not wait for it. Play calls posted
                // afterwards from the same thread run after this one.
                if (InvokeRequired)
                {
                    var d = new InitVlcDelegate(Init);
                    BeginInvoke(d, new object[] { settings });
                    return;
                }

                _appSettings = settings;

                string vlcPath = "";
                foreach (string p in _vlcPaths)
                {
                    if (Directory.Exists(p))
                    {
                        vlcPath = p;
                        break;
                    }
                }

                // The thrown exception is caught by the handler below and only logged. The player
                // field therefore stays null, and a later Play fails inside its own handler.
                if (string.IsNullOrEmpty(vlcPath))
                {
                    LogWriter.WriteLine("Error No VLC Path.", LogMode.Error, SourceThread.MediaPlayer);
                    throw new Exception("No VLC installed.");
                }
                else
                {
                    LogWriter.WriteLine("VLC Path.  " + vlcPath, LogMode.Information, SourceThread.MediaPlayer);
                }

                // Passing Handle ties VLC's video output to this form. Reading Handle creates the
                // window handle if it does not exist yet.
                _vlcPlayer = new VlcMediaPlayer(new DirectoryInfo(vlcPath))
                {
                    VideoHostControlHandle = Handle
                };
                PositionSize(_appSettings.ScreenIndex);

            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("Init " + ex, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        public void Play(string filename)
        {
            try
            {
                if (InvokeRequired)
                {
                    var d = new PlayFileNameDelegate(Play);
                    BeginInvoke(d, new object[] { filename });
                    return;
                }
                 
                // Depends on Init having created the player. new Uri needs an absolute path or
                // URI: for example, C:\videos\a.mp4 works, while a bare relative name throws
                // UriFormatException, which is then logged.
                _vlcPlayer.SetMedia(new Uri(filename));
                _vlcPlayer.Play();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("Play " + ex, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        public void PositionSize(int index)
        {
            try
            {
                if (InvokeRequired)
                {
                    var d = new PositionSizeDelegate(PositionSize);
                    BeginInvoke(d, new object[] { index });
                    return;
                }

                // The index is 1-based, so index 1 selects AllScreens[0]. An index of 0, or one
                // beyond the screen count, throws; the exception is caught and logged and the
                // window stays where it was.
                Screen goodScreen = Screen.AllScreens[index - 1];

                LogWriter.WriteLine("Screen.  " + goodScreen, LogMode.Information, SourceThread.MediaPlayer);
                Location = new System.Drawing.Point(goodScreen.Bounds.X, goodScreen.Bounds.Y);
                Size = new System.Drawing.Size(goodScreen.Bounds.Width, goodScreen.Bounds.Height);
                // Clears the TopMost flag set at construction once the window covers the chosen
                // screen's bounds.
                TopMost = false;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("PositionSize " + ex, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        #region window events

        private void VideoWindow_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 27 is Escape. The shutdown flag is set before Application.Exit is called,
            // so it is already true when the exit begins.
            if (e.KeyChar == (char)27)/* esc key */
            {
                GLOBAL.MODE_SHUTDOWN_APP = true;
                Application.Exit();
            }
        }

        #endregion

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit Dispose, not from the finalizer, and
            // then Form releases the window.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The form starts as an 800 by 600 borderless, topmost window with the Escape handler
        /// attached. PositionSize later resizes it to fill a whole screen.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoWindow));
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(800, 600);
            FormBorderStyle = FormBorderStyle.None;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "VideoWindow";
            Text = "VideoWindow";
            TopMost = true;
            KeyPress += new KeyPressEventHandler(VideoWindow_KeyPress);
            ResumeLayout(false);
        }
    }
}
