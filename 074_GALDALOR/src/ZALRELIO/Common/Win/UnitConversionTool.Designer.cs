using System.ComponentModel;
using System.Windows.Forms;

namespace GALDALOR.ZALRELIO.Common.Win
{
    partial class UnitConversionTool 
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        private Label lbQuantity;
        private Label lbFrom;
        private Label lbTo;
        private ListBox listQuantity;
        private ListBox listFrom;
        private ListBox listTo;
        private Label lbSIUnit;
        private Label lbFrom2;
        private Label lbTo2;
        private TextBox txtSIUnit;
        private TextBox txtFrom;
        private TextBox txtTo;
        private TextBox txtDecimals;
        private Label lbDecimals;
        private TextBox txtConvertFrom;
        private Label lbConvertFrom;
        private TextBox txtConvertedTo;
        private Label lbConvertedTo;
        private Button btnConvert;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lbQuantity = new System.Windows.Forms.Label();
            this.lbFrom = new System.Windows.Forms.Label();
            this.lbTo = new System.Windows.Forms.Label();
            this.listQuantity = new System.Windows.Forms.ListBox();
            this.listFrom = new System.Windows.Forms.ListBox();
            this.listTo = new System.Windows.Forms.ListBox();
            this.lbSIUnit = new System.Windows.Forms.Label();
            this.lbFrom2 = new System.Windows.Forms.Label();
            this.lbTo2 = new System.Windows.Forms.Label();
            this.txtSIUnit = new System.Windows.Forms.TextBox();
            this.txtFrom = new System.Windows.Forms.TextBox();
            this.txtTo = new System.Windows.Forms.TextBox();
            this.txtDecimals = new System.Windows.Forms.TextBox();
            this.lbDecimals = new System.Windows.Forms.Label();
            this.txtConvertFrom = new System.Windows.Forms.TextBox();
            this.lbConvertFrom = new System.Windows.Forms.Label();
            this.txtConvertedTo = new System.Windows.Forms.TextBox();
            this.lbConvertedTo = new System.Windows.Forms.Label();
            this.btnConvert = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbQuantity
            // 
            this.lbQuantity.AutoSize = true;
            this.lbQuantity.Location = new System.Drawing.Point(16, 16);
            this.lbQuantity.Name = "lbQuantity";
            this.lbQuantity.Size = new System.Drawing.Size(49, 13);
            this.lbQuantity.TabIndex = 0;
            this.lbQuantity.Text = "Quantity:";
            // 
            // lbFrom
            // 
            this.lbFrom.AutoSize = true;
            this.lbFrom.Location = new System.Drawing.Point(209, 16);
            this.lbFrom.Name = "lbFrom";
            this.lbFrom.Size = new System.Drawing.Size(33, 13);
            this.lbFrom.TabIndex = 1;
            this.lbFrom.Text = "From:";
            // 
            // lbTo
            // 
            this.lbTo.AutoSize = true;
            this.lbTo.Location = new System.Drawing.Point(405, 16);
            this.lbTo.Name = "lbTo";
            this.lbTo.Size = new System.Drawing.Size(23, 13);
            this.lbTo.TabIndex = 2;
            this.lbTo.Text = "To:";
            // 
            // listQuantity
            // 
            this.listQuantity.FormattingEnabled = true;
            this.listQuantity.Location = new System.Drawing.Point(16, 35);
            this.listQuantity.Name = "listQuantity";
            this.listQuantity.Size = new System.Drawing.Size(180, 251);
            this.listQuantity.TabIndex = 0;
            this.listQuantity.SelectedIndexChanged += new System.EventHandler(this.listQuantity_SelectedIndexChanged);
            // 
            // listFrom
            // 
            this.listFrom.FormattingEnabled = true;
            this.listFrom.Location = new System.Drawing.Point(212, 35);
            this.listFrom.Name = "listFrom";
            this.listFrom.Size = new System.Drawing.Size(180, 251);
            this.listFrom.TabIndex = 1;
            this.listFrom.SelectedIndexChanged += new System.EventHandler(this.listFrom_SelectedIndexChanged);
            // 
            // listTo
            // 
            this.listTo.FormattingEnabled = true;
            this.listTo.Location = new System.Drawing.Point(408, 35);
            this.listTo.Name = "listTo";
            this.listTo.Size = new System.Drawing.Size(180, 251);
            this.listTo.TabIndex = 2;
            this.listTo.SelectedIndexChanged += new System.EventHandler(this.listTo_SelectedIndexChanged);
            // 
            // lbSIUnit
            // 
            this.lbSIUnit.AutoSize = true;
            this.lbSIUnit.Location = new System.Drawing.Point(16, 311);
            this.lbSIUnit.Name = "lbSIUnit";
            this.lbSIUnit.Size = new System.Drawing.Size(40, 13);
            this.lbSIUnit.TabIndex = 6;
            this.lbSIUnit.Text = "SI-unit:";

            // 
            // lbFrom2
            // 
            this.lbFrom2.AutoSize = true;
            this.lbFrom2.Location = new System.Drawing.Point(16, 337);
            this.lbFrom2.Name = "lbFrom2";
            this.lbFrom2.Size = new System.Drawing.Size(33, 13);
            this.lbFrom2.TabIndex = 7;
            this.lbFrom2.Text = "From:";
            // 
            // lbTo2
            // 
            this.lbTo2.AutoSize = true;
            this.lbTo2.Location = new System.Drawing.Point(16, 363);
            this.lbTo2.Name = "lbTo2";
            this.lbTo2.Size = new System.Drawing.Size(23, 13);
            this.lbTo2.TabIndex = 8;
            this.lbTo2.Text = "To:";
            // 
            // txtSIUnit
            // 
            this.txtSIUnit.Location = new System.Drawing.Point(75, 308);
            this.txtSIUnit.Name = "txtSIUnit";
            this.txtSIUnit.ReadOnly = true;
            this.txtSIUnit.Size = new System.Drawing.Size(100, 20);
            this.txtSIUnit.TabIndex = 9;

            // 
            // txtFrom
            // 
            this.txtFrom.Location = new System.Drawing.Point(75, 334);
            this.txtFrom.Name = "txtFrom";
            this.txtFrom.ReadOnly = true;
            this.txtFrom.Size = new System.Drawing.Size(100, 20);
            this.txtFrom.TabIndex = 10;
            // 
            // txtTo
            // 
            this.txtTo.Location = new System.Drawing.Point(75, 360);
            this.txtTo.Name = "txtTo";
            this.txtTo.ReadOnly = true;
            this.txtTo.Size = new System.Drawing.Size(100, 20);
            this.txtTo.TabIndex = 11;
            // 
            // txtDecimals
            // 
            this.txtDecimals.Location = new System.Drawing.Point(342, 308);
            this.txtDecimals.Name = "txtDecimals";
            this.txtDecimals.Size = new System.Drawing.Size(50, 20);
            this.txtDecimals.TabIndex = 3;
            this.txtDecimals.Text = "2";
            // 
            // lbDecimals
            // 
            this.lbDecimals.AutoSize = true;
            this.lbDecimals.Location = new System.Drawing.Point(209, 311);
            this.lbDecimals.Name = "lbDecimals";
            this.lbDecimals.Size = new System.Drawing.Size(103, 13);
            this.lbDecimals.TabIndex = 12;
            this.lbDecimals.Text = "Number of decimals:";
            // 
            // txtConvertFrom
            // 
            this.txtConvertFrom.Location = new System.Drawing.Point(212, 361);
            this.txtConvertFrom.Name = "txtConvertFrom";
            this.txtConvertFrom.Size = new System.Drawing.Size(100, 20);
            this.txtConvertFrom.TabIndex = 4;
            // 
            // lbConvertFrom
            // 
            this.lbConvertFrom.AutoSize = true;
            this.lbConvertFrom.Location = new System.Drawing.Point(209, 337);
            this.lbConvertFrom.Name = "lbConvertFrom";
            this.lbConvertFrom.Size = new System.Drawing.Size(70, 13);
            this.lbConvertFrom.TabIndex = 14;
            this.lbConvertFrom.Text = "Convert from:";
            // 
            // txtConvertedTo
            // 
            this.txtConvertedTo.Location = new System.Drawing.Point(408, 360);
            this.txtConvertedTo.Name = "txtConvertedTo";
            this.txtConvertedTo.ReadOnly = true;
            this.txtConvertedTo.Size = new System.Drawing.Size(100, 20);
            this.txtConvertedTo.TabIndex = 17;
            // 
            // lbConvertedTo
            // 
            this.lbConvertedTo.AutoSize = true;
            this.lbConvertedTo.Location = new System.Drawing.Point(405, 337);
            this.lbConvertedTo.Name = "lbConvertedTo";
            this.lbConvertedTo.Size = new System.Drawing.Size(71, 13);
            this.lbConvertedTo.TabIndex = 16;
            this.lbConvertedTo.Text = "Converted to:";
            // 
            // btnConvert
            // 
            this.btnConvert.Location = new System.Drawing.Point(323, 358);
            this.btnConvert.Name = "btnConvert";
            this.btnConvert.Size = new System.Drawing.Size(75, 23);
            this.btnConvert.TabIndex = 5;
            this.btnConvert.Text = "&Convert";
            this.btnConvert.UseVisualStyleBackColor = true;
            this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
            // 
            // UnitConversionTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnConvert);
            this.Controls.Add(this.txtConvertedTo);
            this.Controls.Add(this.lbConvertedTo);
            this.Controls.Add(this.txtConvertFrom);
            this.Controls.Add(this.lbConvertFrom);
            this.Controls.Add(this.txtDecimals);
            this.Controls.Add(this.lbDecimals);
            this.Controls.Add(this.txtTo);
            this.Controls.Add(this.txtFrom);
            this.Controls.Add(this.txtSIUnit);
            this.Controls.Add(this.lbTo2);
            this.Controls.Add(this.lbFrom2);
            this.Controls.Add(this.lbSIUnit);
            this.Controls.Add(this.listTo);
            this.Controls.Add(this.listFrom);
            this.Controls.Add(this.listQuantity);
            this.Controls.Add(this.lbTo);
            this.Controls.Add(this.lbFrom);
            this.Controls.Add(this.lbQuantity);
            this.Name = "UnitConversionTool";
            this.Size = new System.Drawing.Size(647, 509);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
