namespace net.zendera.windows
{
    partial class VlcStreamer
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.LblQuality = new System.Windows.Forms.Label();
            this.LblFormat = new System.Windows.Forms.Label();
            this.TmrPlayer = new System.Windows.Forms.Timer(this.components);
            this.LblPosition = new System.Windows.Forms.Label();
            this.PicVisual = new System.Windows.Forms.PictureBox();
            this.LblPlayStop = new System.Windows.Forms.Label();
            this.LblForward = new System.Windows.Forms.Label();
            this.LblBackwards = new System.Windows.Forms.Label();
            this.PicEq = new System.Windows.Forms.PictureBox();
            this.LblStatus = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.PicVisual)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicEq)).BeginInit();
            this.SuspendLayout();
            // 
            // LblQuality
            // 
            this.LblQuality.AutoSize = true;
            this.LblQuality.BackColor = System.Drawing.Color.Transparent;
            this.LblQuality.Font = new System.Drawing.Font("Arial", 8.25F);
            this.LblQuality.ForeColor = System.Drawing.Color.DimGray;
            this.LblQuality.Location = new System.Drawing.Point(3, 2);
            this.LblQuality.Name = "LblQuality";
            this.LblQuality.Size = new System.Drawing.Size(33, 14);
            this.LblQuality.TabIndex = 0;
            this.LblQuality.Text = "128m";
            this.LblQuality.Click += new System.EventHandler(this.LblQuality_Click);
            // 
            // LblFormat
            // 
            this.LblFormat.AutoSize = true;
            this.LblFormat.BackColor = System.Drawing.Color.Transparent;
            this.LblFormat.Font = new System.Drawing.Font("Arial", 8.25F);
            this.LblFormat.ForeColor = System.Drawing.Color.DimGray;
            this.LblFormat.Location = new System.Drawing.Point(43, 2);
            this.LblFormat.Name = "LblFormat";
            this.LblFormat.Size = new System.Drawing.Size(57, 14);
            this.LblFormat.TabIndex = 2;
            this.LblFormat.Text = "waveform";
            this.LblFormat.Click += new System.EventHandler(this.LblFormat_Click);
            // 
            // TmrPlayer
            // 
            this.TmrPlayer.Enabled = true;
            this.TmrPlayer.Tick += new System.EventHandler(this.TmrPlayer_Tick);
            // 
            // LblPosition
            // 
            this.LblPosition.AutoSize = true;
            this.LblPosition.BackColor = System.Drawing.Color.Transparent;
            this.LblPosition.Font = new System.Drawing.Font("Arial", 8.25F);
            this.LblPosition.ForeColor = System.Drawing.Color.DimGray;
            this.LblPosition.Location = new System.Drawing.Point(127, 2);
            this.LblPosition.Name = "LblPosition";
            this.LblPosition.Size = new System.Drawing.Size(49, 14);
            this.LblPosition.TabIndex = 4;
            this.LblPosition.Text = "00:00:00";
            // 
            // PicVisual
            // 
            this.PicVisual.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.PicVisual.Location = new System.Drawing.Point(0, 18);
            this.PicVisual.Name = "PicVisual";
            this.PicVisual.Size = new System.Drawing.Size(514, 79);
            this.PicVisual.TabIndex = 5;
            this.PicVisual.TabStop = false;
            this.PicVisual.Click += new System.EventHandler(this.PicVisual_Click);
            // 
            // LblPlayStop
            // 
            this.LblPlayStop.AutoSize = true;
            this.LblPlayStop.BackColor = System.Drawing.Color.Transparent;
            this.LblPlayStop.Font = new System.Drawing.Font("Arial", 8.25F);
            this.LblPlayStop.ForeColor = System.Drawing.Color.DimGray;
            this.LblPlayStop.Location = new System.Drawing.Point(234, 2);
            this.LblPlayStop.Name = "LblPlayStop";
            this.LblPlayStop.Size = new System.Drawing.Size(14, 14);
            this.LblPlayStop.TabIndex = 7;
            this.LblPlayStop.Text = "| |";
            this.LblPlayStop.Click += new System.EventHandler(this.LblPlayStop_Click);
            // 
            // LblForward
            // 
            this.LblForward.AutoSize = true;
            this.LblForward.BackColor = System.Drawing.Color.Transparent;
            this.LblForward.Font = new System.Drawing.Font("Arial", 8.25F);
            this.LblForward.ForeColor = System.Drawing.Color.DimGray;
            this.LblForward.Location = new System.Drawing.Point(267, 2);
            this.LblForward.Name = "LblForward";
            this.LblForward.Size = new System.Drawing.Size(13, 14);
            this.LblForward.TabIndex = 8;
            this.LblForward.Text = ">";
            this.LblForward.Click += new System.EventHandler(this.LblForward_Click);
            // 
            // LblBackwards
            // 
            this.LblBackwards.AutoSize = true;
            this.LblBackwards.BackColor = System.Drawing.Color.Transparent;
            this.LblBackwards.Font = new System.Drawing.Font("Arial", 8.25F);
            this.LblBackwards.ForeColor = System.Drawing.Color.DimGray;
            this.LblBackwards.Location = new System.Drawing.Point(198, 2);
            this.LblBackwards.Name = "LblBackwards";
            this.LblBackwards.Size = new System.Drawing.Size(13, 14);
            this.LblBackwards.TabIndex = 9;
            this.LblBackwards.Text = "<";
            this.LblBackwards.Click += new System.EventHandler(this.LblBackwards_Click);
            // 
            // PicEq
            // 
            this.PicEq.Location = new System.Drawing.Point(286, 0);
            this.PicEq.Name = "PicEq";
            this.PicEq.Size = new System.Drawing.Size(52, 15);
            this.PicEq.TabIndex = 10;
            this.PicEq.TabStop = false;
            // 
            // LblStatus
            // 
            this.LblStatus.BackColor = System.Drawing.Color.Transparent;
            this.LblStatus.Font = new System.Drawing.Font("Arial", 8.25F);
            this.LblStatus.ForeColor = System.Drawing.Color.DimGray;
            this.LblStatus.Location = new System.Drawing.Point(359, 2);
            this.LblStatus.Name = "LblStatus";
            this.LblStatus.Size = new System.Drawing.Size(152, 14);
            this.LblStatus.TabIndex = 11;
            this.LblStatus.Text = "Status";
            this.LblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // VlcStreamer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.LblStatus);
            this.Controls.Add(this.PicEq);
            this.Controls.Add(this.LblBackwards);
            this.Controls.Add(this.LblForward);
            this.Controls.Add(this.LblPlayStop);
            this.Controls.Add(this.LblPosition);
            this.Controls.Add(this.LblFormat);
            this.Controls.Add(this.LblQuality);
            this.Controls.Add(this.PicVisual);
            this.DoubleBuffered = true;
            this.Name = "VlcStreamer";
            this.Size = new System.Drawing.Size(514, 100);
            this.Load += new System.EventHandler(this.VlcStreamer_Load);
            this.Resize += new System.EventHandler(this.VlcStreamer_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.PicVisual)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicEq)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label LblQuality;
        private System.Windows.Forms.Label LblFormat;
        private System.Windows.Forms.Timer TmrPlayer;
        private System.Windows.Forms.Label LblPosition;
        private System.Windows.Forms.PictureBox PicVisual;
        private System.Windows.Forms.Label LblPlayStop;
        private System.Windows.Forms.Label LblForward;
        private System.Windows.Forms.Label LblBackwards;
        private System.Windows.Forms.PictureBox PicEq;
        private System.Windows.Forms.Label LblStatus;
    }
}
