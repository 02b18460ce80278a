/*
 * Displays one line of text for a visual object and refreshes the string from a designer timer.
 * Begin links the VisualObject, resets the x anchor, applies font and colours, and starts the
 * timer. Each tick rebuilds the string according to the object's VisualType, reapplies size and
 * location, and invalidates. Paint then takes the x anchor and alignment from the object's Justify
 * setting and draws the string. End stops the timer and hides the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using com.torrino.common;
using com.torrino.dlp;
using com.torrino.player;

namespace com.torrino.video
{
    public partial class GdiText : GdiBaseObject
    {
        /// <summary>
        /// Horizontal anchor of the drawn string; whether it marks the left edge, centre or right
        /// edge depends on the alignment chosen in Paint.
        /// </summary>
        private Single _textX;

        private String _textString = "";
        /// <summary>
        /// Fixed top offset of one pixel for the drawn text.
        /// </summary>
        private readonly Single _textY = 1;

        public GdiText(Int32 channelIndex)
            : base(channelIndex)
        {
            InitializeComponent();
        }

        public override String Text
        {
            get
            {
                return _textString;
            }
            set
            {
                // Setting the text queues a repaint, but the next timer tick overwrites it for
                // Text, Artisttitle and Datetime objects.
                _textString = value;
                Invalidate();
            }
        }

        public void Begin(VisualObject vo)
        {
            try
            {
                #region Initialize Tasks

                if (Initialized)
                    LogWriter.WriteLine(ChannelIndex, "GDIText Begin() Already Initalised", LogMode.Verbose, SourceThread.Ticker);

                LogWriter.WriteLine(ChannelIndex, "GDIText Begin()", LogMode.Verbose, SourceThread.DigitalSignage);

                base.Begin();
                ParentObject = vo;
                _textX = 0;

                GdiSetBaseFont(vo);

                GdiSetColors(vo);

                tmrDraw.Enabled = true;
                // The interval is set to one second after the timer is enabled, replacing the 40
                // ms interval from InitializeComponent.
                tmrDraw.Interval = 1000;

                Visible = true;
                BringToFront();
                Show();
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

        public void End()
        {
            try
            {
                LogWriter.WriteLine(ChannelIndex, "GDIText End()", LogMode.Verbose, SourceThread.DigitalSignage);
                tmrDraw.Enabled = false;
                Hide();
                base.End();
            }
            catch (Exception excep)
            {
                LogWriter.WriteLine(ChannelIndex, excep.Message, LogMode.Error, SourceThread.Playback);
            }
        }

        private void GDIText_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                if (ParentObject == null)
                {
                    // Without a parent object there is nothing to format, so the control is only
                    // cleared to black.
                    e.Graphics.Clear(Color.Black);
                    return;
                }

                var sa = StringAlignment.Near;

                // Example with a width of 400. Centre gives x 200 with centred alignment. Right
                // gives x 400 with far alignment, so the string ends at the right edge. Left gives
                // x 0. Any other Justify value keeps the previous x and near alignment.
                switch (ParentObject.Justify)
                {
                    case JustifyText.Centre:
                        _textX = Width/2f;
                        sa = StringAlignment.Center;
                        break;
                    case JustifyText.Left:
                        _textX = 0;
                        break;
                    case JustifyText.Right:
                        _textX = Width;
                        sa = StringAlignment.Far;
                        break;
                }

                GdiDrawTextString(ParentObject, _textString, e, new Point((Int32) _textX, (Int32) _textY), Font, sa);
            }
            catch (Exception excep)
            {
                LogWriter.WriteLine(ChannelIndex, excep.Message, LogMode.Error, SourceThread.Playback);
            }
        }

        private void tmrDraw_Tick(object sender, EventArgs e)
        {
            try
            {
                if (ParentObject != null)
                {
                    // Artisttitle fills the object's text template from the item now playing on
                    // this channel's player, and Datetime fills it from the current date and time.
                    // Tickertitle and any other type leave the current string unchanged.
                    switch (ParentObject.VisualType)
                    {
                        case VisualObjectType.Tickertitle:
                            break;
                        case VisualObjectType.Text:
                            _textString = ParentObject.Text;
                            break;
                        case VisualObjectType.Artisttitle:
                            _textString = VisualTextFormatting.FormatTextWithPlayItemDetails(DLP.Player[ChannelIndex].NowPlaying, ParentObject.Text);
                            break;
                        case VisualObjectType.Datetime:
                            _textString = VisualTextFormatting.FormatTextWithDateTime(ParentObject.Text);
                            break;
                    }
                }

                // Size and location are reapplied on every tick, so changes to the parent object's
                // geometry show within a second.
                GdiSetSizeAndLocation(ParentObject);

                Invalidate();
            }
            catch (Exception excep)
            {
                LogWriter.WriteLine(ChannelIndex, excep.Message, LogMode.Error, SourceThread.Playback);
            }
        }
    }
}
