/*
 * Dialog that collects playback options for the playlist in DialogData and hands them to the
 * current channel's player. The caller assigns DialogData before showing the form, and Load then
 * puts its name in the title and fills the hour and minute lists. Four button-style check boxes
 * hold the options, and each relabels itself as it toggles, while the Resume toggle shows or hides
 * the time pickers. OK packs the choices into a LoadPlaylist command and closes; Cancel and the
 * close picture close without sending anything.
 */
using System;
using System.Windows.Forms;
using com.torrino.common;
using com.torrino.dlp;
using com.torrino.player;
// ReSharper disable LocalizableElement

namespace net.zendera.windows
{
    public partial class FrmPlayPlaylist : Form
    {
        /// <summary>
        /// Playlist the dialog acts on; it is passed as the first command argument and read for the
        /// title on Load, so it must be assigned before the form is shown.
        /// </summary>
        public ProfileItem DialogData { get; set; } = new ProfileItem();

        public FrmPlayPlaylist()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it restyles controls that method creates.
            SetSkinForView();
        }

        void FrmPlayPlaylist_Load(object sender, EventArgs e)
        {
            // Read here rather than in the constructor so that a DialogData assigned after
            // construction is still shown.
            lblTitle.Text = DialogData.PlaylistName;

            // Two-digit entries keep the time string built on OK at a fixed width, e.g. 7 becomes
            // "07".
            for (var i = 0; i <= 23; i++)
            {
                CboResumeHours.Items.Add(i.ToString("00"));
            }

            for (var i = 0; i <= 59; i++)
            {
                CboResumeMinutes.Items.Add(i.ToString("00"));
            }
        }

        void SetSkinForView()
        {
            // A failure in any skin lookup is logged, and the controls not yet styled keep the
            // designer's look.
            try
            {
                // Labels
                UiHelper.SkinControl(lblTitle,
                                     UiHelper.UiFromSkinColor(DLP.Skin.TextColor1),
                                     DLP.Skin.FontHeading1);

                UiHelper.SkinControl(CboResumeHours,
                                     UiHelper.UiFromSkinColor(DLP.Skin.TextColor1),
                                     UiHelper.UiFromSkinColor(DLP.Skin.ButtonBackgroundColor1),
                                     DLP.Skin.FontHeading1);
                
                UiHelper.SkinControl(CboResumeMinutes,
                                     UiHelper.UiFromSkinColor(DLP.Skin.TextColor1),
                                     UiHelper.UiFromSkinColor(DLP.Skin.ButtonBackgroundColor1),
                                     DLP.Skin.FontHeading1);

                UiHelper.SkinControl(ChkShuffle,
                                     UiHelper.UiFromSkinColor(DLP.Skin.TextColor1),
                                     DLP.Skin.FontHeading1);

                UiHelper.SkinControl(ChkResumeTime,
                                     UiHelper.UiFromSkinColor(DLP.Skin.TextColor1),
                                     DLP.Skin.FontHeading1);


                UiHelper.SkinControl(ChkOnceForever,
                                     UiHelper.UiFromSkinColor(DLP.Skin.TextColor1),
                                     DLP.Skin.FontHeading1);

                UiHelper.SkinControl(ChkNextNow,
                                     UiHelper.UiFromSkinColor(DLP.Skin.TextColor1),
                                     DLP.Skin.FontHeading1);


                UiHelper.SkinButton(btnOK,
                                    UiHelper.UiFromSkinColor(DLP.Skin.ButtonForegroundColor1),
                                    UiHelper.UiFromSkinColor(DLP.Skin.ButtonBackgroundColor1),
                                    DLP.Skin.FontButton1);

                UiHelper.SkinButton(BtnCancel,
                                    UiHelper.UiFromSkinColor(DLP.Skin.ButtonForegroundColor1),
                                    UiHelper.UiFromSkinColor(DLP.Skin.ButtonBackgroundColor1),
                                    DLP.Skin.FontButton1);


                // Replaces the designer's OK and Cancel captions with the skin's language strings.
                btnOK.Text = DLP.Skin.Language.GenericButtonOk;
                BtnCancel.Text = DLP.Skin.Language.GenericButtonCancel;

                PicDivider.BackColor = UiHelper.UiFromSkinColor(DLP.Skin.HighlightColor1);
                BackColor = UiHelper.UiFromSkinColor(DLP.Skin.BackgroundColor1);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("SetSkinForView " + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        void BtnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        void BtnOK_Click(object sender, EventArgs e)
        {
            try
            {
                var shuffle = ChkShuffle.Checked;
                // Checked means Next and Once on these two boxes, so both flags are the inverse of
                // the box state.
                var playNow = !ChkNextNow.Checked;
                var forever = !ChkOnceForever.Checked;
                // With Resume off, the type stays Never and the time stays an empty string.
                var resumeType = ProfileResumeType.Never;
                var resumeTime = "";

                if (ChkResumeTime.Checked)
                {
                    resumeType = ProfileResumeType.Time;
                    // Combo text plus fixed seconds, e.g. "07" and "30" give "07:30:00".
                    resumeTime = CboResumeHours.Text + ":" + CboResumeMinutes.Text + ":00";
                }

                // The argument array is positional: playlist, play now, shuffle, user, resume
                // type, resume time, forever; reordering it changes which value lands in which
                // slot.
                DLP.Player[DLP.ChannelIndex].RequestCommand(
                    PlayerCommands.LoadPlaylist,
                    new object[] { DialogData, playNow, shuffle, PlayerUser.LocalUser, resumeType, resumeTime, forever });

                // Reached only if the command call returns; on an exception the error is logged
                // and the dialog stays open.
                Close();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("Playlist " + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        void ChkShuffle_CheckedChanged(object sender, EventArgs e)
        {
            // The designer sets Checked before attaching this handler, as it does for Next and
            // Once, so the localized captions appear only after the first toggle.
            if (ChkShuffle.Checked)
            {
                ChkShuffle.Text = DLP.Skin.Language.PlaylistPlayShuffle;
            }
            else
            {
                ChkShuffle.Text = DLP.Skin.Language.PlaylistPlayInOrder;
            }
        }

        void ChkOnceForever_CheckedChanged(object sender, EventArgs e)
        {
            if (ChkOnceForever.Checked)
            {
                ChkOnceForever.Text = DLP.Skin.Language.PlaylistPlayOnce;
            }
            else
            {
                ChkOnceForever.Text = DLP.Skin.Language.PlaylistPlayForever;
            }
        }

        void ChkNextNow_CheckedChanged(object sender, EventArgs e)
        {
            if (ChkNextNow.Checked)
            {
                ChkNextNow.Text = DLP.Skin.Language.PlaylistPlayNext;
            }
            else
            {
                ChkNextNow.Text = DLP.Skin.Language.PlaylistPlayNow;
            }
        }

        void ChkResumeTime_CheckedChanged(object sender, EventArgs e)
        {
            // The hour, minute and separator controls start hidden in the designer and are shown
            // only while Resume is on.
            if (ChkResumeTime.Checked)
            {
                CboResumeHours.Visible = true;
                CboResumeMinutes.Visible = true;
                LblTimeSeperator.Visible = true;

            }
            else
            {
                CboResumeHours.Visible = false;
                CboResumeMinutes.Visible = false;
                LblTimeSeperator.Visible = false;
            }
        }

        void PicClose_Click(object sender, EventArgs e)
        {
            // Same as Cancel: closes without sending a command.
            Close();
        }
    }
}
