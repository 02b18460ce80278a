namespace net.zendera.windows
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using com.torrino.common;
    using com.torrino.dlp;

    /// <summary>
    /// The playlist generation settings of the channel DLP.ChannelIndex: the generation mode
    /// (0 uses the artist and track collision depths, 1 works them out itself) and the two depths.
    /// OK writes them to the channel's settings file.
    /// </summary>
    public class FrmSettingsPlaylist : Form
    {
        private const int ModeAutomatic = 1;

        private Label LblTitle;
        private Label LblMode;
        private ComboBox CboMode;
        private Label LblArtistCollision;
        private NumericUpDown NumArtistCollision;
        private Label LblTrackCollision;
        private NumericUpDown NumTrackCollision;
        private Label LblTip;
        private Button BtnOK;
        private Button BtnCancel;

        public FrmSettingsPlaylist()
        {
            InitializeComponent();
            SetSkinForView();
        }

        private void FrmSettingsPlaylist_Load(object sender, EventArgs e)
        {
            try
            {
                CboMode.Items.Clear();
                CboMode.Items.Add("Standard");
                CboMode.Items.Add("Automatic");
                var settings = DLP.Player[DLP.ChannelIndex].Settings;
                LblTitle.Text = DLP.Skin.Language.SettingsPlaylistTitle + " " + settings.ZoneName.ToLower();
                NumArtistCollision.Value = Math.Min(settings.ArtistCollisionDepth, (int)NumArtistCollision.Maximum);
                NumTrackCollision.Value = Math.Min(settings.TrackCollisionDepth, (int)NumTrackCollision.Maximum);
                CboMode.SelectedIndex = settings.PlaylistGenerationMode == ModeAutomatic ? 1 : 0;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("LoadSettings " + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        private void SetSkinForView()
        {
            try
            {
                UiHelper.SkinControl(LblTitle, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1), DLP.Skin.FontHeading1);
                UiHelper.SkinControl(LblMode, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1), DLP.Skin.FontHeading1);
                LblMode.Text = DLP.Skin.Language.SettingsPlaylistMode;
                UiHelper.SkinControl(LblArtistCollision, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1), DLP.Skin.FontHeading1);
                LblArtistCollision.Text = DLP.Skin.Language.SettingsPlaylistArtistCollision;
                UiHelper.SkinControl(LblTrackCollision, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1), DLP.Skin.FontHeading1);
                LblTrackCollision.Text = DLP.Skin.Language.SettingsPlaylistTrackCollision;
                UiHelper.SkinControl(LblTip, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1), DLP.Skin.FontBody1);
                BtnOK.Text = DLP.Skin.Language.GenericButtonOk;
                BtnCancel.Text = DLP.Skin.Language.GenericButtonCancel;
                UiHelper.SkinButton(BtnOK, UiHelper.UiFromSkinColor(DLP.Skin.ButtonForegroundColor1), UiHelper.UiFromSkinColor(DLP.Skin.ButtonBackgroundColor1), DLP.Skin.FontButton1);
                UiHelper.SkinButton(BtnCancel, UiHelper.UiFromSkinColor(DLP.Skin.ButtonForegroundColor1), UiHelper.UiFromSkinColor(DLP.Skin.ButtonBackgroundColor1), DLP.Skin.FontButton1);
                BackColor = UiHelper.UiFromSkinColor(DLP.Skin.BackgroundColor1);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("SetSkinForView " + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        /// <summary>
        /// The depths are used only by the standard mode, so they are disabled in automatic mode.
        /// </summary>
        private void CboMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool automatic = CboMode.SelectedIndex == ModeAutomatic;
            NumArtistCollision.Enabled = !automatic;
            NumTrackCollision.Enabled = !automatic;
            LblTip.Text = automatic ? DLP.Skin.Language.SettingsPlaylistCollisionTipAuto : DLP.Skin.Language.SettingsPlaylistCollisionTipDefault;
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            try
            {
                var settings = DLP.Player[DLP.ChannelIndex].Settings;
                settings.PlaylistGenerationMode = CboMode.SelectedIndex == ModeAutomatic ? ModeAutomatic : 0;
                settings.ArtistCollisionDepth = (int)NumArtistCollision.Value;
                settings.TrackCollisionDepth = (int)NumTrackCollision.Value;
                settings.Write(settings.Index);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("SaveSettings " + ex.Message, LogMode.Error, SourceThread.Ui);
                DialogResult = DialogResult.Cancel;
            }
            Close();
        }

        private void InitializeComponent()
        {
            LblTitle = new Label();
            LblMode = new Label();
            CboMode = new ComboBox();
            LblArtistCollision = new Label();
            NumArtistCollision = new NumericUpDown();
            LblTrackCollision = new Label();
            NumTrackCollision = new NumericUpDown();
            LblTip = new Label();
            BtnOK = new Button();
            BtnCancel = new Button();
            SuspendLayout();
            LblTitle.Font = new Font("Arial", 18F);
            LblTitle.ForeColor = Color.WhiteSmoke;
            LblTitle.Location = new Point(11, 11);
            LblTitle.Size = new Size(400, 30);
            LblMode.ForeColor = Color.White;
            LblMode.Location = new Point(14, 55);
            LblMode.Size = new Size(250, 16);
            CboMode.DropDownStyle = ComboBoxStyle.DropDownList;
            CboMode.Location = new Point(14, 74);
            CboMode.Size = new Size(200, 21);
            CboMode.SelectedIndexChanged += new EventHandler(CboMode_SelectedIndexChanged);
            LblArtistCollision.ForeColor = Color.White;
            LblArtistCollision.Location = new Point(14, 105);
            LblArtistCollision.Size = new Size(150, 16);
            NumArtistCollision.Location = new Point(14, 124);
            NumArtistCollision.Size = new Size(80, 20);
            NumArtistCollision.Maximum = 500;
            LblTrackCollision.ForeColor = Color.White;
            LblTrackCollision.Location = new Point(180, 105);
            LblTrackCollision.Size = new Size(150, 16);
            NumTrackCollision.Location = new Point(180, 124);
            NumTrackCollision.Size = new Size(80, 20);
            NumTrackCollision.Maximum = 500;
            LblTip.ForeColor = Color.White;
            LblTip.Location = new Point(14, 155);
            LblTip.Size = new Size(396, 40);
            BtnOK.ForeColor = Color.WhiteSmoke;
            BtnOK.Location = new Point(254, 205);
            BtnOK.Size = new Size(75, 23);
            BtnOK.Text = "OK";
            BtnOK.Click += new EventHandler(BtnOK_Click);
            BtnCancel.ForeColor = Color.WhiteSmoke;
            BtnCancel.Location = new Point(335, 205);
            BtnCancel.Size = new Size(75, 23);
            BtnCancel.Text = "Cancel";
            BtnCancel.DialogResult = DialogResult.Cancel;
            CancelButton = BtnCancel;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(38, 43, 56);
            ClientSize = new Size(422, 240);
            Controls.Add(LblTitle);
            Controls.Add(LblMode);
            Controls.Add(CboMode);
            Controls.Add(LblArtistCollision);
            Controls.Add(NumArtistCollision);
            Controls.Add(LblTrackCollision);
            Controls.Add(NumTrackCollision);
            Controls.Add(LblTip);
            Controls.Add(BtnOK);
            Controls.Add(BtnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "FrmSettingsPlaylist";
            Load += new EventHandler(FrmSettingsPlaylist_Load);
            ResumeLayout(false);
        }
    }
}
