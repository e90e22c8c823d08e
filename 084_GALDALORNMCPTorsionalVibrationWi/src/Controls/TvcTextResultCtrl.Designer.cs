namespace GALDALOR.NMCP.TorsionalVibration.Win.Controls
{
    public partial class TvcTextResultCtrl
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
            this.rtxResult = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // rtxResult
            // 
            this.rtxResult.BackColor = System.Drawing.Color.White;
            this.rtxResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtxResult.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtxResult.Location = new System.Drawing.Point(0, 25);
            this.rtxResult.Name = "rtxResult";
            this.rtxResult.ReadOnly = true;
            this.rtxResult.Size = new System.Drawing.Size(573, 442);
            this.rtxResult.TabIndex = 2;
            this.rtxResult.Text = "";
            this.rtxResult.WordWrap = false;
            // 
            // TvcTextResultCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rtxResult);
            this.Name = "TvcTextResultCtrl";
            this.Size = new System.Drawing.Size(573, 467);
            this.Controls.SetChildIndex(this.rtxResult, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.RichTextBox rtxResult;
    }
}
