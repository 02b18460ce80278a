namespace net.zendera.windows
{
    partial class FrmPlayPlaylist
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPlayPlaylist));
            this.lblTitle = new System.Windows.Forms.Label();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.LblResumeCaption = new System.Windows.Forms.Label();
            this.ChkShuffle = new System.Windows.Forms.CheckBox();
            this.ChkNextNow = new System.Windows.Forms.CheckBox();
            this.ChkOnceForever = new System.Windows.Forms.CheckBox();
            this.ChkResumeTime = new System.Windows.Forms.CheckBox();
            this.CboResumeHours = new System.Windows.Forms.ComboBox();
            this.LblTimeSeperator = new System.Windows.Forms.Label();
            this.CboResumeMinutes = new System.Windows.Forms.ComboBox();
            this.PicClose = new System.Windows.Forms.PictureBox();
            this.PicDivider = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.PicClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicDivider)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblTitle.Location = new System.Drawing.Point(11, 11);
            this.lblTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(88, 27);
            this.lblTitle.TabIndex = 117;
            this.lblTitle.Text = "system";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BtnCancel
            // 
            this.BtnCancel.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.BtnCancel.Location = new System.Drawing.Point(118, 252);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(75, 23);
            this.BtnCancel.TabIndex = 120;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.btnOK.Location = new System.Drawing.Point(199, 252);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 119;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // LblResumeCaption
            // 
            this.LblResumeCaption.AutoSize = true;
            this.LblResumeCaption.BackColor = System.Drawing.Color.Transparent;
            this.LblResumeCaption.Font = new System.Drawing.Font("Arial", 7.875F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblResumeCaption.ForeColor = System.Drawing.Color.White;
            this.LblResumeCaption.Location = new System.Drawing.Point(13, 84);
            this.LblResumeCaption.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.LblResumeCaption.Name = "LblResumeCaption";
            this.LblResumeCaption.Size = new System.Drawing.Size(80, 14);
            this.LblResumeCaption.TabIndex = 121;
            this.LblResumeCaption.Text = "Playlist Options";
            this.LblResumeCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ChkShuffle
            // 
            this.ChkShuffle.Appearance = System.Windows.Forms.Appearance.Button;
            this.ChkShuffle.Checked = true;
            this.ChkShuffle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkShuffle.Location = new System.Drawing.Point(16, 101);
            this.ChkShuffle.Name = "ChkShuffle";
            this.ChkShuffle.Size = new System.Drawing.Size(60, 30);
            this.ChkShuffle.TabIndex = 122;
            this.ChkShuffle.Text = "Shuffle";
            this.ChkShuffle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ChkShuffle.UseVisualStyleBackColor = true;
            this.ChkShuffle.CheckedChanged += new System.EventHandler(this.ChkShuffle_CheckedChanged);
            // 
            // ChkNextNow
            // 
            this.ChkNextNow.Appearance = System.Windows.Forms.Appearance.Button;
            this.ChkNextNow.Checked = true;
            this.ChkNextNow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkNextNow.Location = new System.Drawing.Point(82, 101);
            this.ChkNextNow.Name = "ChkNextNow";
            this.ChkNextNow.Size = new System.Drawing.Size(60, 30);
            this.ChkNextNow.TabIndex = 123;
            this.ChkNextNow.Text = "Next";
            this.ChkNextNow.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ChkNextNow.UseVisualStyleBackColor = true;
            this.ChkNextNow.CheckedChanged += new System.EventHandler(this.ChkNextNow_CheckedChanged);
            // 
            // ChkOnceForever
            // 
            this.ChkOnceForever.Appearance = System.Windows.Forms.Appearance.Button;
            this.ChkOnceForever.Checked = true;
            this.ChkOnceForever.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkOnceForever.Location = new System.Drawing.Point(148, 101);
            this.ChkOnceForever.Name = "ChkOnceForever";
            this.ChkOnceForever.Size = new System.Drawing.Size(60, 30);
            this.ChkOnceForever.TabIndex = 124;
            this.ChkOnceForever.Text = "Once";
            this.ChkOnceForever.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ChkOnceForever.UseVisualStyleBackColor = true;
            this.ChkOnceForever.CheckedChanged += new System.EventHandler(this.ChkOnceForever_CheckedChanged);
            // 
            // ChkResumeTime
            // 
            this.ChkResumeTime.Appearance = System.Windows.Forms.Appearance.Button;
            this.ChkResumeTime.Location = new System.Drawing.Point(214, 101);
            this.ChkResumeTime.Name = "ChkResumeTime";
            this.ChkResumeTime.Size = new System.Drawing.Size(60, 30);
            this.ChkResumeTime.TabIndex = 125;
            this.ChkResumeTime.Text = "Resume";
            this.ChkResumeTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ChkResumeTime.UseVisualStyleBackColor = true;
            this.ChkResumeTime.CheckedChanged += new System.EventHandler(this.ChkResumeTime_CheckedChanged);
            // 
            // CboResumeHours
            // 
            this.CboResumeHours.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CboResumeHours.FormattingEnabled = true;
            this.CboResumeHours.Location = new System.Drawing.Point(82, 153);
            this.CboResumeHours.Name = "CboResumeHours";
            this.CboResumeHours.Size = new System.Drawing.Size(60, 45);
            this.CboResumeHours.TabIndex = 126;
            this.CboResumeHours.Text = "00";
            this.CboResumeHours.Visible = false;
            // 
            // LblTimeSeperator
            // 
            this.LblTimeSeperator.AutoSize = true;
            this.LblTimeSeperator.BackColor = System.Drawing.Color.Transparent;
            this.LblTimeSeperator.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblTimeSeperator.ForeColor = System.Drawing.Color.White;
            this.LblTimeSeperator.Location = new System.Drawing.Point(133, 155);
            this.LblTimeSeperator.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.LblTimeSeperator.Name = "LblTimeSeperator";
            this.LblTimeSeperator.Size = new System.Drawing.Size(27, 37);
            this.LblTimeSeperator.TabIndex = 127;
            this.LblTimeSeperator.Text = ":";
            this.LblTimeSeperator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LblTimeSeperator.Visible = false;
            // 
            // CboResumeMinutes
            // 
            this.CboResumeMinutes.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CboResumeMinutes.FormattingEnabled = true;
            this.CboResumeMinutes.Location = new System.Drawing.Point(148, 153);
            this.CboResumeMinutes.Name = "CboResumeMinutes";
            this.CboResumeMinutes.Size = new System.Drawing.Size(60, 45);
            this.CboResumeMinutes.TabIndex = 128;
            this.CboResumeMinutes.Text = "00";
            this.CboResumeMinutes.Visible = false;
            // 
            // PicClose
            // 
            this.PicClose.BackColor = System.Drawing.Color.Transparent;
            this.PicClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("PicClose.BackgroundImage")));
            this.PicClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.PicClose.InitialImage = null;
            this.PicClose.Location = new System.Drawing.Point(254, 9);
            this.PicClose.Margin = new System.Windows.Forms.Padding(2);
            this.PicClose.Name = "PicClose";
            this.PicClose.Size = new System.Drawing.Size(25, 28);
            this.PicClose.TabIndex = 118;
            this.PicClose.TabStop = false;
            this.PicClose.Click += new System.EventHandler(this.PicClose_Click);
            // 
            // PicDivider
            // 
            this.PicDivider.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(211)))), ((int)(((byte)(250)))));
            this.PicDivider.Location = new System.Drawing.Point(0, 61);
            this.PicDivider.Name = "PicDivider";
            this.PicDivider.Size = new System.Drawing.Size(320, 2);
            this.PicDivider.TabIndex = 116;
            this.PicDivider.TabStop = false;
            // 
            // FrmPlayPlaylist
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(43)))), ((int)(((byte)(56)))));
            this.ClientSize = new System.Drawing.Size(290, 287);
            this.Controls.Add(this.CboResumeHours);
            this.Controls.Add(this.CboResumeMinutes);
            this.Controls.Add(this.LblTimeSeperator);
            this.Controls.Add(this.ChkResumeTime);
            this.Controls.Add(this.ChkOnceForever);
            this.Controls.Add(this.ChkNextNow);
            this.Controls.Add(this.ChkShuffle);
            this.Controls.Add(this.LblResumeCaption);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.PicClose);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.PicDivider);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmPlayPlaylist";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FrmSettingsPlaylist";
            this.Load += new System.EventHandler(this.FrmPlayPlaylist_Load);
            ((System.ComponentModel.ISupportInitialize)(this.PicClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicDivider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox PicClose;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox PicDivider;
        private System.Windows.Forms.Button BtnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label LblResumeCaption;
        private System.Windows.Forms.CheckBox ChkShuffle;
        private System.Windows.Forms.CheckBox ChkNextNow;
        private System.Windows.Forms.CheckBox ChkOnceForever;
        private System.Windows.Forms.CheckBox ChkResumeTime;
        private System.Windows.Forms.ComboBox CboResumeHours;
        private System.Windows.Forms.Label LblTimeSeperator;
        private System.Windows.Forms.ComboBox CboResumeMinutes;
    }
}
