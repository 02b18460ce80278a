/*
 * Splash screen that animates a progress bar and echoes log messages until the service reports it
 * is running, then closes itself. Two timers started on Load drive it: one steps the bar each
 * second, and the other polls the last log message and the service every 100 ms.
 */
using System;
using System.Windows.Forms;
using com.torrino.common;
using com.torrino.dlp;

namespace net.zendera.windows
{
    public partial class FrmSplash : Form
    {
        int _progress;
        /// <summary>
        /// Highest leading number seen so far; messages with a lower number are not shown.
        /// </summary>
        int _channel;

        public FrmSplash()
        {
            InitializeComponent();
            SetSkinForView();
        }

        void FrmSplash_Load(object sender, EventArgs e)
        {
            TmrLoading.Interval = 1000;
            TmrLoading.Enabled = true;

            TmrLoadingCaption.Interval = 100;
            TmrLoadingCaption.Enabled = true;
        }

        void SetSkinForView()
        {
            try
            {
                UiHelper.SkinControl(LblProgress,
                                   UiHelper.UiFromSkinColor(DLP.Skin.TextColor1),
                                   DLP.Skin.FontHeading1);

                BackColor = UiHelper.UiFromSkinColor(DLP.Skin.BackgroundColor1);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("SetSkinForView " + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        void TmrLoading_Tick(object sender, EventArgs e)
        {
            // Steps of 10 wrap past the top: 90 gives 100, and on the next tick 110 resets to 0.
            _progress += 10;
            if (_progress > 100)
            {
                _progress = 0;
            }
            PrgProgress.Value = _progress;
        }

        void TmrLoadingCaption_Tick(object sender, EventArgs e)
        {
            var log = LogWriter.LastMessage;

            var words = log.Split(' ');
            try
            {
                // A non-numeric first word throws FormatException and leaves the label unchanged;
                // other failures, such as overflowing Int32, still show the message.
                var number = Convert.ToInt32(words[0]);
                if (number >= _channel)
                {
                    _channel = number;
                    LblProgress.Text = log;
                }
            }
            catch (FormatException) { }
            catch (Exception)
            {
                LblProgress.Text = log;
            }

            if (DLP.Service != null && DLP.Service.IsRunning)
            {
                Close();
            }
        }
    }
}
