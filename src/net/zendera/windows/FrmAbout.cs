/*
 * A fixed-size dialog with the application name, the version and an OK button. InitializeComponent
 * sets default colours and layout, then the constructor applies the skin's colours, fonts and
 * button text, and Load fills in the two labels.
 */
namespace net.zendera.windows
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using com.torrino.common;
    using com.torrino.dlp;

    /// <summary>
    /// Shows the application name and the version of this platform.
    /// </summary>
    public class FrmAbout : Form
    {
        private Label LblTitle;
        private Label LblVersion;
        private Button BtnOK;

        public FrmAbout()
        {
            InitializeComponent();
            // Skinning runs after InitializeComponent, which creates the controls it styles; if it
            // throws, the error is logged and the defaults stay.
            SetSkinForView();
        }

        private void FrmAbout_Load(object sender, EventArgs e)
        {
            LblTitle.Text = GLOBAL.APPLICATION_NAME;
            LblVersion.Text = "v" + DLP.CurrentVersion;
        }

        private void SetSkinForView()
        {
            try
            {
                UiHelper.SkinControl(LblTitle, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1), DLP.Skin.FontHeading1);
                UiHelper.SkinControl(LblVersion, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1), DLP.Skin.FontBody1);
                BtnOK.Text = DLP.Skin.Language.GenericButtonOk;
                UiHelper.SkinButton(BtnOK, UiHelper.UiFromSkinColor(DLP.Skin.ButtonForegroundColor1), UiHelper.UiFromSkinColor(DLP.Skin.ButtonBackgroundColor1), DLP.Skin.FontButton1);
                BackColor = UiHelper.UiFromSkinColor(DLP.Skin.BackgroundColor1);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("SetSkinForView " + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        /// <summary>
        /// BtnOK closes the dialog with DialogResult.OK, either on a click or, as the AcceptButton,
        /// on Enter.
        /// </summary>
        private void InitializeComponent()
        {
            LblTitle = new Label();
            LblVersion = new Label();
            BtnOK = new Button();
            SuspendLayout();
            LblTitle.Font = new Font("Arial", 18F);
            LblTitle.ForeColor = Color.WhiteSmoke;
            LblTitle.Location = new Point(11, 11);
            LblTitle.Size = new Size(320, 30);
            LblVersion.ForeColor = Color.WhiteSmoke;
            LblVersion.Location = new Point(14, 50);
            LblVersion.Size = new Size(316, 20);
            BtnOK.ForeColor = Color.WhiteSmoke;
            BtnOK.Location = new Point(255, 85);
            BtnOK.Size = new Size(75, 23);
            BtnOK.Text = "OK";
            BtnOK.DialogResult = DialogResult.OK;
            AcceptButton = BtnOK;
            BackColor = Color.FromArgb(38, 43, 56);
            ClientSize = new Size(342, 120);
            Controls.Add(LblTitle);
            Controls.Add(LblVersion);
            Controls.Add(BtnOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Name = "FrmAbout";
            Load += new EventHandler(FrmAbout_Load);
            ResumeLayout(false);
        }
    }
}
