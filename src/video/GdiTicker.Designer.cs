namespace com.torrino.video
{
    partial class GdiTicker
    {
        private System.ComponentModel.IContainer components = null;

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
            this.SuspendLayout();
            // 
            // GdiTicker
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.GDITicker_Paint);
            this.Name = "GdiTicker";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
