namespace net.zendera.windows
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using com.torrino.common;
    using com.torrino.dlp;

    /// <summary>
    /// The general settings window: site name, the licence key (shown only), the remote-control
    /// server, logging, and the install-code activation. OK writes DLP.GeneralSettings to its file.
    /// </summary>
    public class FrmSettingsGeneral : Form
    {
        private SharedPinActivation _activation;

        private Label LblTitle;
        private TextBox TxtSiteName;
        private TextBox TxtLicenceKey;
        private TextBox TxtHttpPort;
        private TextBox TxtHttpCode;
        private CheckBox ChkHttpEnabled;
        private CheckBox ChkLogging;
        private CheckBox ChkVerbose;
        private TextBox TxtInstallCode;
        private Button BtnActivate;
        private Label LblActivation;
        private Button BtnOK;
        private Button BtnCancel;

        public FrmSettingsGeneral()
        {
            InitializeComponent();
            SetSkinForView();
        }

        private void FrmSettingsGeneral_Load(object sender, EventArgs e)
        {
            LoadSettings();
        }

        private void SetSkinForView()
        {
            try
            {
                UiHelper.SkinControl(LblTitle, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1), DLP.Skin.FontHeading1);
                LblTitle.Text = DLP.Skin.Language.MainMenuPlayerSettingSystem.ToLower();
                ChkHttpEnabled.Text = DLP.Skin.Language.SettingsSystemRemote;
                LblActivation.Text = DLP.Skin.Language.RegistrationEnterInstallCode;
                BtnOK.Text = DLP.Skin.Language.GenericButtonOk;
                BtnCancel.Text = DLP.Skin.Language.GenericButtonCancel;
                foreach (Control control in Controls)
                {
                    if (control is Label || control is CheckBox)
                    {
                        control.ForeColor = UiHelper.UiFromSkinColor(DLP.Skin.TextColor1);
                    }
                    else if (control is Button button)
                    {
                        UiHelper.SkinButton(button, UiHelper.UiFromSkinColor(DLP.Skin.ButtonForegroundColor1), UiHelper.UiFromSkinColor(DLP.Skin.ButtonBackgroundColor1), DLP.Skin.FontButton1);
                    }
                }
                BackColor = UiHelper.UiFromSkinColor(DLP.Skin.BackgroundColor1);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("SetSkinForView " + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        private void LoadSettings()
        {
            try
            {
                TxtSiteName.Text = DLP.GeneralSettings.SiteName;
                TxtLicenceKey.Text = DLP.GeneralSettings.LicenceKey;
                TxtHttpPort.Text = DLP.GeneralSettings.HttpPort;
                TxtHttpCode.Text = DLP.GeneralSettings.HttpdAuthorisationNumber;
                ChkHttpEnabled.Checked = DLP.GeneralSettings.HttpdAutoStart;
                ChkLogging.Checked = DLP.GeneralSettings.LoggingEnabled;
                ChkVerbose.Checked = DLP.GeneralSettings.VerboseLogging;
                TxtInstallCode.Text = DLP.GeneralSettings.InstallationCode;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("LoadSettings " + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        private void SaveSettings()
        {
            try
            {
                DLP.GeneralSettings.SiteName = TxtSiteName.Text;
                DLP.GeneralSettings.LicenceKey = TxtLicenceKey.Text;
                DLP.GeneralSettings.HttpPort = TxtHttpPort.Text;
                DLP.GeneralSettings.HttpdAuthorisationNumber = TxtHttpCode.Text;
                DLP.GeneralSettings.HttpdAutoStart = ChkHttpEnabled.Checked;
                DLP.GeneralSettings.LoggingEnabled = ChkLogging.Checked;
                DLP.GeneralSettings.VerboseLogging = ChkVerbose.Checked;
                DLP.GeneralSettings.InstallationCode = TxtInstallCode.Text;
                GLOBAL.MODE_LOGGING_VERBOSE = DLP.GeneralSettings.VerboseLogging;
                DLP.GeneralSettings.Write(DLP.GeneralSettings.ApplicationPath);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("SaveSettings " + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            SaveSettings();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void BtnActivate_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(TxtInstallCode.Text))
            {
                UiHelper.ShowMessageBox(this, DLP.Skin.Language.RegistrationHeading, DLP.Skin.Language.RegistrationEnterInstallCode);
                return;
            }
            BtnActivate.Enabled = false;
            _activation?.Dispose();
            _activation = new SharedPinActivation();
            _activation.ProgressUpdatedEvent += (s, args) => OnUi(() => LblActivation.Text = args.Message);
            _activation.ProgressErrorEvent += (s, args) => OnUi(() => ActivationFinished(args.Message));
            _activation.ProgressCompletedEvent += (s, args) => OnUi(ActivationCompleted);
            // The hardware id is this machine's key, the one the server check-in sends.
            _activation.AsyncProcessPinCode(TxtInstallCode.Text, DLP.GeneralSettings.MachineKey);
        }

        /// <summary>
        /// The provider accepted the install code: its site and key fill the fields, which OK saves.
        /// </summary>
        private void ActivationCompleted()
        {
            TxtSiteName.Text = _activation.SiteName;
            TxtLicenceKey.Text = _activation.SiteLicenceKey;
            DLP.GeneralSettings.SiteAddress = _activation.SiteAddress;
            DLP.GeneralSettings.MachineKey = _activation.HardwareId;
            ActivationFinished(_activation.SiteName);
        }

        private void ActivationFinished(string message)
        {
            LblActivation.Text = message;
            BtnActivate.Enabled = true;
            UiHelper.ShowMessageBox(this, DLP.Skin.Language.RegistrationHeading, message);
        }

        /// <summary>
        /// Activation events come from the worker thread.
        /// </summary>
        private void OnUi(Action action)
        {
            try
            {
                if (IsHandleCreated && !IsDisposed)
                {
                    BeginInvoke(action);
                }
            }
            catch (InvalidOperationException)
            {
                // The window closed while the check was still running.
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _activation?.Dispose();
            _activation = null;
            base.OnFormClosed(e);
        }

        private Label AddLabel(string text, int x, int y)
        {
            var label = new Label { Text = text, Location = new Point(x, y), AutoSize = true, ForeColor = Color.White, BackColor = Color.Transparent };
            Controls.Add(label);
            return label;
        }

        private TextBox AddTextBox(int x, int y, int width)
        {
            var textBox = new TextBox { Location = new Point(x, y), Size = new Size(width, 20) };
            Controls.Add(textBox);
            return textBox;
        }

        private CheckBox AddCheckBox(string text, int x, int y)
        {
            var checkBox = new CheckBox { Text = text, Location = new Point(x, y), AutoSize = true, ForeColor = Color.White, BackColor = Color.Transparent };
            Controls.Add(checkBox);
            return checkBox;
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            LblTitle = AddLabel("system", 11, 11);
            LblTitle.Font = new Font("Arial", 18F);
            AddLabel("Site Name", 14, 55);
            TxtSiteName = AddTextBox(14, 72, 300);
            AddLabel("Licence Key", 14, 100);
            TxtLicenceKey = AddTextBox(14, 117, 300);
            TxtLicenceKey.ReadOnly = true;
            AddLabel("Remote Control Port", 14, 145);
            TxtHttpPort = AddTextBox(14, 162, 100);
            AddLabel("Remote Control Code", 130, 145);
            TxtHttpCode = AddTextBox(130, 162, 184);
            ChkHttpEnabled = AddCheckBox("Allow remote control app connections", 14, 190);
            ChkLogging = AddCheckBox("Logging", 14, 215);
            ChkVerbose = AddCheckBox("Verbose Logging", 130, 215);
            AddLabel("Install Code", 340, 55);
            TxtInstallCode = AddTextBox(340, 72, 200);
            BtnActivate = new Button { Text = "Activate", Location = new Point(546, 70), Size = new Size(75, 23), ForeColor = Color.WhiteSmoke };
            BtnActivate.Click += new EventHandler(BtnActivate_Click);
            Controls.Add(BtnActivate);
            LblActivation = AddLabel("", 340, 100);
            LblActivation.AutoSize = false;
            LblActivation.Size = new Size(281, 80);
            BtnOK = new Button { Text = "OK", Location = new Point(465, 250), Size = new Size(75, 23), ForeColor = Color.WhiteSmoke };
            BtnOK.Click += new EventHandler(BtnOK_Click);
            Controls.Add(BtnOK);
            BtnCancel = new Button { Text = "Cancel", Location = new Point(546, 250), Size = new Size(75, 23), ForeColor = Color.WhiteSmoke, DialogResult = DialogResult.Cancel };
            Controls.Add(BtnCancel);
            CancelButton = BtnCancel;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(38, 43, 56);
            ClientSize = new Size(634, 285);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "FrmSettingsGeneral";
            Load += new EventHandler(FrmSettingsGeneral_Load);
            ResumeLayout(false);
        }
    }
}
