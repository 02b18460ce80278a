namespace com.torrino.video
{
    partial class GdiText
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer tmrDraw;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tmrDraw = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // tmrDraw
            // 
            this.tmrDraw.Interval = 40;
            this.tmrDraw.Tick += new System.EventHandler(this.tmrDraw_Tick);
            // 
            // GdiText
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.GDIText_Paint);
            this.Name = "GDIArtistTitle";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
