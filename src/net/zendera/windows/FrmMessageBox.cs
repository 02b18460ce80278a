namespace net.zendera.windows
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using com.torrino.common;
    using com.torrino.dlp;

    /// <summary>
    /// The skinned message box: a title, a caption and OK / Cancel, which set DialogResult.
    /// </summary>
    public class FrmMessageBox : Form
    {
        private Label LblTitle;
        private Label LblCaption;
        private Button BtnOK;
        private Button BtnCancel;

        public FrmMessageBox()
        {
            InitializeComponent();
            SetSkinForView();
        }

        public string DialogTitle
        {
            get { return LblTitle.Text; }
            set { LblTitle.Text = value; }
        }

        public string DialogCaption
        {
            get { return LblCaption.Text; }
            set { LblCaption.Text = value; }
        }

        private void SetSkinForView()
        {
            try
            {
                UiHelper.SkinControl(LblTitle, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1), DLP.Skin.FontHeading1);
                UiHelper.SkinControl(LblCaption, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1), DLP.Skin.FontBody1);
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

        private void InitializeComponent()
        {
            LblTitle = new Label();
            LblCaption = new Label();
            BtnOK = new Button();
            BtnCancel = new Button();
            SuspendLayout();
            LblTitle.Font = new Font("Arial", 18F);
            LblTitle.ForeColor = Color.WhiteSmoke;
            LblTitle.Location = new Point(11, 11);
            LblTitle.Size = new Size(420, 30);
            LblCaption.ForeColor = Color.WhiteSmoke;
            LblCaption.Location = new Point(14, 50);
            LblCaption.Size = new Size(416, 80);
            BtnOK.ForeColor = Color.WhiteSmoke;
            BtnOK.Location = new Point(274, 140);
            BtnOK.Size = new Size(75, 23);
            BtnOK.Text = "OK";
            BtnOK.DialogResult = DialogResult.OK;
            BtnCancel.ForeColor = Color.WhiteSmoke;
            BtnCancel.Location = new Point(355, 140);
            BtnCancel.Size = new Size(75, 23);
            BtnCancel.Text = "Cancel";
            BtnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = BtnOK;
            CancelButton = BtnCancel;
            BackColor = Color.FromArgb(38, 43, 56);
            ClientSize = new Size(442, 175);
            Controls.Add(LblTitle);
            Controls.Add(LblCaption);
            Controls.Add(BtnOK);
            Controls.Add(BtnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "FrmMessageBox";
            ResumeLayout(false);
        }
    }
}
