/*
 * Shows a visual object's back image as a control. Begin links the control to a VisualObject,
 * applies its colours, sets the z-order and forces a paint. From then on, the Paint handler wired
 * in the designer draws that object's BackImage on each repaint. End hides the control. Until
 * Begin stores a parent, the Paint handler draws nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using com.torrino.common;
using com.torrino.dlp;

namespace com.torrino.video
{
    public partial class GdiImage : GdiBaseObject
    {
        public GdiImage(Int32 channelIndex)
            : base(channelIndex)
        {
            InitializeComponent();
        }

        /// <summary>
        /// When background is true the control is sent behind its siblings; when false it is
        /// brought to the front. Errors are logged rather than thrown, and the finally block marks
        /// the control as initialised even when a step failed.
        /// </summary>
        public void Begin(VisualObject vo, Boolean background)
        {
            try
            {
                #region Initialize Tasks

                // A repeated call is only logged; the full setup still runs again.
                if (Initialized)
                    LogWriter.WriteLine(ChannelIndex, "GDIImage Begin() Already Initalised", LogMode.Verbose, SourceThread.Ticker);

                LogWriter.WriteLine(ChannelIndex, "GDIImage Begin()", LogMode.Verbose, SourceThread.Playback);

                base.Begin();
                this.ParentObject = vo;

                this.GdiSetColors(vo);

                this.Visible = true;
                if (!background)
                    this.BringToFront();
                else
                    this.SendToBack();

                this.Show();
                // Invalidate queues a Paint so the image appears without waiting for another
                // redraw.
                this.Invalidate();

                #endregion
            }
            catch (Exception excep)
            {
                LogWriter.WriteLine(ChannelIndex, excep.Message, LogMode.Error, SourceThread.Playback);
            }
            finally
            {
                Initialized = true;
            }
        }

        public override void End()
        {
            try
            {
                LogWriter.WriteLine(ChannelIndex, "GDIImage End()", LogMode.Verbose, SourceThread.Playback);
                this.Hide();

                base.End();
            }
            catch (Exception excep)
            {
                LogWriter.WriteLine(ChannelIndex, excep.Message, LogMode.Error, SourceThread.Playback);
            }
        }

        new public void Dispose()
        {
            base.Dispose();
        }

        private void GDIOSD_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                if (this.ParentObject != null)
                {
                    // The image is drawn from the top-left corner and is given the control's
                    // current size on every repaint.
                    this.GdiDrawImage(this.ParentObject.BackImage, new Point(0, 0), this.Size, e, 100);
                }
            }
            catch (Exception excep)
            {
                LogWriter.WriteLine(ChannelIndex, excep.Message, LogMode.Error, SourceThread.Playback);
            }
        }
    }
}
