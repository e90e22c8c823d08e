namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    partial class DrawingHotSpot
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.PicDrawingHotSpot = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.PicDrawingHotSpot)).BeginInit();
            this.SuspendLayout();
            // 
            // PicDrawingHotSpot
            // 
            this.PicDrawingHotSpot.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.PicDrawingHotSpot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PicDrawingHotSpot.Location = new System.Drawing.Point(0, 0);
            this.PicDrawingHotSpot.Name = "PicDrawingHotSpot";
            this.PicDrawingHotSpot.Size = new System.Drawing.Size(617, 376);
            this.PicDrawingHotSpot.TabIndex = 0;
            this.PicDrawingHotSpot.TabStop = false;
            this.PicDrawingHotSpot.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PicDrawingHotSpot_MouseDown);
            this.PicDrawingHotSpot.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PicDrawingHotSpot_MouseMove);
            this.PicDrawingHotSpot.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PicDrawingHotSpot_MouseUp);
            // 
            // DrawingHotSpot
            // 
            this.Controls.Add(this.PicDrawingHotSpot);
            this.Name = "DrawingHotSpot";
            this.Size = new System.Drawing.Size(617, 376);
            ((System.ComponentModel.ISupportInitialize)(this.PicDrawingHotSpot)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.PictureBox PicDrawingHotSpot;

    }
}
