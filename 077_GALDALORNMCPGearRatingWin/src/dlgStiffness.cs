/*
 * Shows a dialog where the user picks a gear with or without a central web, enters the wheel's rim
 * and web sizes, and sees the resulting max single pair stiffness and mean mesh stiffness. The
 * constructor clones the class note data from either the ice class data or the load case, so edits
 * work on a copy. Every field change reruns CalculateStiffness. That method first writes the
 * control values into the copy, then swaps it into its holder while the class note routines run,
 * then restores the stored data. OK writes the copy back for good.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.GearRating.Model;
using GALDALOR.NMCP.Common.Win;


namespace GALDALOR.NMCP.GearRating.Win
{
	public class dlgStiffness : System.Windows.Forms.Form
	{
		/// <summary>
		/// _data and _load are the caller's objects; _commonClassNoteData is the working copy that
		/// all edits go to.
		/// </summary>
		private GALDALOR.NMCP.GearRating.Model.Data _data;
		private GALDALOR.NMCP.GearRating.Model.LoadData _load;
		private GALDALOR.NMCP.GearRating.Model.CommonClassNoteData _commonClassNoteData;

		private System.Windows.Forms.RadioButton rbNoCentralWeb;
		private System.Windows.Forms.RadioButton rbCentralWeb;
		private System.Windows.Forms.PictureBox picCentralWeb;
		private System.Windows.Forms.PictureBox picNoCentralWeb;
		private GALDALOR.NMCP.Common.Win.NMCPLabel lbInsideDiameter;
		private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtInsideDiameter;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label2;
		private GALDALOR.NMCP.Common.Win.NMCPLabel lbAvgInsideRimDiameter;
		private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtAvgInsideRimDiameter;
		private GALDALOR.NMCP.Common.Win.NMCPLabel lbWebThickness;
		private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtWebThickness;
		private GALDALOR.NMCP.Common.Win.NMCPLabel lbAvgRimThickness;
		private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtAvgRimThickness;
		private GALDALOR.NMCP.Common.Win.NMCPLabel lbMeanStiffness;
		private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtMeanStiffness;
		private GALDALOR.NMCP.Common.Win.NMCPLabel lbMaxStiffness;
		private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtMaxStiffness;
		private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel7;
		private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel8;
		private System.Windows.Forms.Label lbSplitter1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lbValidRange;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>For the ice extension, whose class note data stands in _data (no load case).</summary>
		public dlgStiffness(GALDALOR.NMCP.GearRating.Model.Data data) : this(data, null) { }

		public dlgStiffness(GALDALOR.NMCP.GearRating.Model.Data data, GALDALOR.NMCP.GearRating.Model.LoadData load)
		{
			_data = data;
			_load = load;

			// The clone keeps edits out of the stored class note data until btnOK_Click assigns
			// the copy back.
			_commonClassNoteData = _data.IsIceClassExtension ? (GALDALOR.NMCP.GearRating.Model.CommonClassNoteData)_data.IceClassData.CommonClassNoteData.Clone() :
				(GALDALOR.NMCP.GearRating.Model.CommonClassNoteData)_load.CommonClassNoteData.Clone();

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			CellStyles.FormatDialog(this,true,true);
			this.BackColor = Color.White;

			// Unless the stored data already says Web, the web geometry and the web choice are
			// replaced by the per-project defaults held on _data. The rim thickness keeps its
			// stored value.
			if (_commonClassNoteData.MeshGearWithWeb != GALDALOR.NMCP.GearRating.Model.GearWeb.Web)
			{
				_commonClassNoteData.WMeshInsideDiameter = _data.WDefaultInsideDiameter;
				_commonClassNoteData.WMeshRimDiameter = _data.WDefaultRimDiameter;
				_commonClassNoteData.WMeshWebThickness = _data.WDefaultWebThickness;
				_commonClassNoteData.MeshGearWithWeb = _data.WDefaultGearWithWeb;
			}

			txtInsideDiameter.Value = _commonClassNoteData.WMeshInsideDiameter;
			txtAvgInsideRimDiameter.Value = _commonClassNoteData.WMeshRimDiameter;
			txtAvgRimThickness.Value = _commonClassNoteData.WMeshRimThickness;
			txtWebThickness.Value = _commonClassNoteData.WMeshWebThickness;
			

			// Setting Checked from false to true raises CheckedChanged, so a handler may already
			// run here, before every text box is filled.
			rbNoCentralWeb.Checked = ( _commonClassNoteData.MeshGearWithWeb == GALDALOR.NMCP.GearRating.Model.GearWeb.NoWeb );
			rbCentralWeb.Checked = ( _commonClassNoteData.MeshGearWithWeb == GALDALOR.NMCP.GearRating.Model.GearWeb.Web );

            CalculateStiffness();

            // The explicit call makes sure SetEditFields runs even if no CheckedChanged event
            // fired above. The handlers ignore their arguments, so passing null is fine.
            if (rbCentralWeb.Checked)
            {
                rbCentralWeb_CheckedChanged(null, null);
            }
            else
            {
                rbNoCentralWeb_CheckedChanged(null, null);
            }
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.rbNoCentralWeb = new System.Windows.Forms.RadioButton();
			this.rbCentralWeb = new System.Windows.Forms.RadioButton();
			this.picCentralWeb = new System.Windows.Forms.PictureBox();
			this.picNoCentralWeb = new System.Windows.Forms.PictureBox();
			this.lbInsideDiameter = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.txtInsideDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.label1 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.lbAvgInsideRimDiameter = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.txtAvgInsideRimDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.lbWebThickness = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.txtWebThickness = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.lbAvgRimThickness = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.txtAvgRimThickness = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.lbMeanStiffness = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.txtMeanStiffness = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.lbMaxStiffness = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.txtMaxStiffness = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.nmcpLabel7 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.nmcpLabel8 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.lbSplitter1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.lbValidRange = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.picCentralWeb)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picNoCentralWeb)).BeginInit();
			this.SuspendLayout();
			// 
			// rbNoCentralWeb
			// 
			this.rbNoCentralWeb.AutoSize = true;
			this.rbNoCentralWeb.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.rbNoCentralWeb.Location = new System.Drawing.Point(12, 12);
			this.rbNoCentralWeb.Name = "rbNoCentralWeb";
			this.rbNoCentralWeb.Size = new System.Drawing.Size(143, 17);
			this.rbNoCentralWeb.TabIndex = 0;
			this.rbNoCentralWeb.TabStop = true;
			this.rbNoCentralWeb.Text = "Gear without central web";
			this.rbNoCentralWeb.UseVisualStyleBackColor = true;
			this.rbNoCentralWeb.CheckedChanged += new System.EventHandler(this.rbNoCentralWeb_CheckedChanged);
			// 
			// rbCentralWeb
			// 
			this.rbCentralWeb.AutoSize = true;
			this.rbCentralWeb.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.rbCentralWeb.Location = new System.Drawing.Point(12, 168);
			this.rbCentralWeb.Name = "rbCentralWeb";
			this.rbCentralWeb.Size = new System.Drawing.Size(128, 17);
			this.rbCentralWeb.TabIndex = 2;
			this.rbCentralWeb.TabStop = true;
			this.rbCentralWeb.Text = "Gear with central web";
			this.rbCentralWeb.UseVisualStyleBackColor = true;
			this.rbCentralWeb.CheckedChanged += new System.EventHandler(this.rbCentralWeb_CheckedChanged);
			// 
			// picCentralWeb
			// 
			this.picCentralWeb.Image = global::GALDALOR.NMCP.GearRating.Win.Properties.Resources.NoWeb;
			this.picCentralWeb.Location = new System.Drawing.Point(401, 12);
			this.picCentralWeb.Name = "picCentralWeb";
			this.picCentralWeb.Size = new System.Drawing.Size(115, 112);
			this.picCentralWeb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picCentralWeb.TabIndex = 2;
			this.picCentralWeb.TabStop = false;
			// 
			// picNoCentralWeb
			// 
			this.picNoCentralWeb.Image = global::GALDALOR.NMCP.GearRating.Win.Properties.Resources.Web;
			this.picNoCentralWeb.Location = new System.Drawing.Point(401, 168);
			this.picNoCentralWeb.Name = "picNoCentralWeb";
			this.picNoCentralWeb.Size = new System.Drawing.Size(115, 112);
			this.picNoCentralWeb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picNoCentralWeb.TabIndex = 3;
			this.picNoCentralWeb.TabStop = false;
			// 
			// lbInsideDiameter
			// 
			this.lbInsideDiameter.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
			this.lbInsideDiameter.Location = new System.Drawing.Point(28, 66);
			this.lbInsideDiameter.Name = "lbInsideDiameter";
			this.lbInsideDiameter.Size = new System.Drawing.Size(236, 21);
			this.lbInsideDiameter.String = "Inside diameter, d|3i";
			this.lbInsideDiameter.TabIndex = 10;
			this.lbInsideDiameter.TabStop = false;
			// 
			// txtInsideDiameter
			// 
			this.txtInsideDiameter.Decimals = 2;
			this.txtInsideDiameter.EditWidth = 64;
			this.txtInsideDiameter.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtInsideDiameter.ForeColor = System.Drawing.Color.Black;
			this.txtInsideDiameter.Location = new System.Drawing.Point(270, 66);
			this.txtInsideDiameter.LockNumericInput = false;
			this.txtInsideDiameter.Maximum = 0;
			this.txtInsideDiameter.Minimum = 0;
			this.txtInsideDiameter.Name = "txtInsideDiameter";
			this.txtInsideDiameter.Physical = "Length";
			this.txtInsideDiameter.RangeCheck = false;
			this.txtInsideDiameter.ReadOnly = false;
			this.txtInsideDiameter.ScientificFormat = false;
			this.txtInsideDiameter.ShowToolTip = false;
			this.txtInsideDiameter.ShowUnit = true;
			this.txtInsideDiameter.Size = new System.Drawing.Size(124, 21);
			this.txtInsideDiameter.StorageUnit = "mm";
			this.txtInsideDiameter.TabIndex = 1;
			this.txtInsideDiameter.Unit = "mm";
			this.txtInsideDiameter.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtInsideDiameter.UnitOffset = 17;
			this.txtInsideDiameter.Value = 0;
			this.txtInsideDiameter.Leave += new System.EventHandler(this.txtInsideDiameter_Leave);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(283, 50);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(38, 13);
			this.label1.TabIndex = 11;
			this.label1.Text = "Wheel";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(270, 387);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 8;
			this.btnOK.Text = "&OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(357, 387);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(283, 186);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(38, 13);
			this.label2.TabIndex = 13;
			this.label2.Text = "Wheel";
			// 
			// lbAvgInsideRimDiameter
			// 
			this.lbAvgInsideRimDiameter.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
			this.lbAvgInsideRimDiameter.Location = new System.Drawing.Point(28, 202);
			this.lbAvgInsideRimDiameter.Name = "lbAvgInsideRimDiameter";
			this.lbAvgInsideRimDiameter.Size = new System.Drawing.Size(236, 21);
			this.lbAvgInsideRimDiameter.String = "Average inside diameter of rim, d|3irim";
			this.lbAvgInsideRimDiameter.TabIndex = 14;
			this.lbAvgInsideRimDiameter.TabStop = false;
			// 
			// txtAvgInsideRimDiameter
			// 
			this.txtAvgInsideRimDiameter.Decimals = 2;
			this.txtAvgInsideRimDiameter.EditWidth = 64;
			this.txtAvgInsideRimDiameter.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtAvgInsideRimDiameter.ForeColor = System.Drawing.Color.Black;
			this.txtAvgInsideRimDiameter.Location = new System.Drawing.Point(270, 202);
			this.txtAvgInsideRimDiameter.LockNumericInput = false;
			this.txtAvgInsideRimDiameter.Maximum = 0;
			this.txtAvgInsideRimDiameter.Minimum = 0;
			this.txtAvgInsideRimDiameter.Name = "txtAvgInsideRimDiameter";
			this.txtAvgInsideRimDiameter.Physical = "Length";
			this.txtAvgInsideRimDiameter.RangeCheck = false;
			this.txtAvgInsideRimDiameter.ReadOnly = false;
			this.txtAvgInsideRimDiameter.ScientificFormat = false;
			this.txtAvgInsideRimDiameter.ShowToolTip = false;
			this.txtAvgInsideRimDiameter.ShowUnit = true;
			this.txtAvgInsideRimDiameter.Size = new System.Drawing.Size(124, 21);
			this.txtAvgInsideRimDiameter.StorageUnit = "mm";
			this.txtAvgInsideRimDiameter.TabIndex = 3;
			this.txtAvgInsideRimDiameter.Unit = "mm";
			this.txtAvgInsideRimDiameter.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtAvgInsideRimDiameter.UnitOffset = 17;
			this.txtAvgInsideRimDiameter.Value = 0;
			this.txtAvgInsideRimDiameter.Leave += new System.EventHandler(this.txtAvgInsideRimDiameter_Leave);
			// 
			// lbWebThickness
			// 
			this.lbWebThickness.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
			this.lbWebThickness.Location = new System.Drawing.Point(28, 229);
			this.lbWebThickness.Name = "lbWebThickness";
			this.lbWebThickness.Size = new System.Drawing.Size(236, 27);
			this.lbWebThickness.String = "Web thickness, b|3s";
			this.lbWebThickness.TabIndex = 15;
			this.lbWebThickness.TabStop = false;
			// 
			// txtWebThickness
			// 
			this.txtWebThickness.Decimals = 2;
			this.txtWebThickness.EditWidth = 64;
			this.txtWebThickness.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtWebThickness.ForeColor = System.Drawing.Color.Black;
			this.txtWebThickness.Location = new System.Drawing.Point(270, 229);
			this.txtWebThickness.LockNumericInput = false;
			this.txtWebThickness.Maximum = 0;
			this.txtWebThickness.Minimum = 0;
			this.txtWebThickness.Name = "txtWebThickness";
			this.txtWebThickness.Physical = "Length";
			this.txtWebThickness.RangeCheck = false;
			this.txtWebThickness.ReadOnly = false;
			this.txtWebThickness.ScientificFormat = false;
			this.txtWebThickness.ShowToolTip = false;
			this.txtWebThickness.ShowUnit = true;
			this.txtWebThickness.Size = new System.Drawing.Size(124, 21);
			this.txtWebThickness.StorageUnit = "mm";
			this.txtWebThickness.TabIndex = 4;
			this.txtWebThickness.Unit = "mm";
			this.txtWebThickness.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtWebThickness.UnitOffset = 17;
			this.txtWebThickness.Value = 0;
			this.txtWebThickness.Leave += new System.EventHandler(this.txtWebThickness_Leave);
			// 
			// lbAvgRimThickness
			// 
			this.lbAvgRimThickness.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
			this.lbAvgRimThickness.Location = new System.Drawing.Point(28, 256);
			this.lbAvgRimThickness.Name = "lbAvgRimThickness";
			this.lbAvgRimThickness.Size = new System.Drawing.Size(236, 21);
			this.lbAvgRimThickness.String = "Average rim thickness, S|3R";
			this.lbAvgRimThickness.TabIndex = 16;
			this.lbAvgRimThickness.TabStop = false;
			// 
			// txtAvgRimThickness
			// 
			this.txtAvgRimThickness.Decimals = 2;
			this.txtAvgRimThickness.EditWidth = 64;
			this.txtAvgRimThickness.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtAvgRimThickness.ForeColor = System.Drawing.Color.Black;
			this.txtAvgRimThickness.Location = new System.Drawing.Point(270, 256);
			this.txtAvgRimThickness.LockNumericInput = false;
			this.txtAvgRimThickness.Maximum = 0;
			this.txtAvgRimThickness.Minimum = 0;
			this.txtAvgRimThickness.Name = "txtAvgRimThickness";
			this.txtAvgRimThickness.Physical = "Length";
			this.txtAvgRimThickness.RangeCheck = false;
			this.txtAvgRimThickness.ReadOnly = false;
			this.txtAvgRimThickness.ScientificFormat = false;
			this.txtAvgRimThickness.ShowToolTip = false;
			this.txtAvgRimThickness.ShowUnit = true;
			this.txtAvgRimThickness.Size = new System.Drawing.Size(124, 21);
			this.txtAvgRimThickness.StorageUnit = "mm";
			this.txtAvgRimThickness.TabIndex = 5;
			this.txtAvgRimThickness.Unit = "mm";
			this.txtAvgRimThickness.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtAvgRimThickness.UnitOffset = 17;
			this.txtAvgRimThickness.Value = 0;
			this.txtAvgRimThickness.Leave += new System.EventHandler(this.txtAvgRimThickness_Leave);
			// 
			// lbMeanStiffness
			// 
			this.lbMeanStiffness.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
			this.lbMeanStiffness.Location = new System.Drawing.Point(28, 345);
			this.lbMeanStiffness.Name = "lbMeanStiffness";
			this.lbMeanStiffness.Size = new System.Drawing.Size(236, 21);
			this.lbMeanStiffness.String = "Mean mesh stiffness, c|3y";
			this.lbMeanStiffness.TabIndex = 20;
			this.lbMeanStiffness.TabStop = false;
			// 
			// txtMeanStiffness
			// 
			this.txtMeanStiffness.Decimals = 2;
			this.txtMeanStiffness.EditWidth = 64;
			this.txtMeanStiffness.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtMeanStiffness.ForeColor = System.Drawing.Color.Black;
			this.txtMeanStiffness.Location = new System.Drawing.Point(270, 345);
			this.txtMeanStiffness.LockNumericInput = false;
			this.txtMeanStiffness.Maximum = 0;
			this.txtMeanStiffness.Minimum = 0;
			this.txtMeanStiffness.Name = "txtMeanStiffness";
			this.txtMeanStiffness.Physical = "";
			this.txtMeanStiffness.RangeCheck = false;
			this.txtMeanStiffness.ReadOnly = true;
			this.txtMeanStiffness.ScientificFormat = false;
			this.txtMeanStiffness.ShowToolTip = false;
			this.txtMeanStiffness.ShowUnit = true;
			this.txtMeanStiffness.Size = new System.Drawing.Size(64, 21);
			this.txtMeanStiffness.StorageUnit = "";
			this.txtMeanStiffness.TabIndex = 7;
			this.txtMeanStiffness.Unit = "";
			this.txtMeanStiffness.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtMeanStiffness.UnitOffset = 17;
			this.txtMeanStiffness.Value = 0;
			// 
			// lbMaxStiffness
			// 
			this.lbMaxStiffness.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
			this.lbMaxStiffness.Location = new System.Drawing.Point(28, 318);
			this.lbMaxStiffness.Name = "lbMaxStiffness";
			this.lbMaxStiffness.Size = new System.Drawing.Size(236, 27);
			this.lbMaxStiffness.String = "Max single pair stiffness, c\'";
			this.lbMaxStiffness.TabIndex = 18;
			this.lbMaxStiffness.TabStop = false;
			// 
			// txtMaxStiffness
			// 
			this.txtMaxStiffness.Decimals = 2;
			this.txtMaxStiffness.EditWidth = 64;
			this.txtMaxStiffness.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtMaxStiffness.ForeColor = System.Drawing.Color.Black;
			this.txtMaxStiffness.Location = new System.Drawing.Point(270, 318);
			this.txtMaxStiffness.LockNumericInput = false;
			this.txtMaxStiffness.Maximum = 0;
			this.txtMaxStiffness.Minimum = 0;
			this.txtMaxStiffness.Name = "txtMaxStiffness";
			this.txtMaxStiffness.Physical = "";
			this.txtMaxStiffness.RangeCheck = false;
			this.txtMaxStiffness.ReadOnly = true;
			this.txtMaxStiffness.ScientificFormat = false;
			this.txtMaxStiffness.ShowToolTip = false;
			this.txtMaxStiffness.ShowUnit = true;
			this.txtMaxStiffness.Size = new System.Drawing.Size(64, 21);
			this.txtMaxStiffness.StorageUnit = "";
			this.txtMaxStiffness.TabIndex = 6;
			this.txtMaxStiffness.Unit = "";
			this.txtMaxStiffness.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtMaxStiffness.UnitOffset = 17;
			this.txtMaxStiffness.Value = 0;
			// 
			// nmcpLabel7
			// 
			this.nmcpLabel7.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
			this.nmcpLabel7.Location = new System.Drawing.Point(352, 345);
			this.nmcpLabel7.Name = "nmcpLabel7";
			this.nmcpLabel7.Size = new System.Drawing.Size(80, 21);
			this.nmcpLabel7.String = "N/(mm|2m|1m)";
			this.nmcpLabel7.TabIndex = 21;
			this.nmcpLabel7.TabStop = false;
			// 
			// nmcpLabel8
			// 
			this.nmcpLabel8.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
			this.nmcpLabel8.Location = new System.Drawing.Point(352, 318);
			this.nmcpLabel8.Name = "nmcpLabel8";
			this.nmcpLabel8.Size = new System.Drawing.Size(80, 27);
			this.nmcpLabel8.String = "N/(mm|2m|1m)";
			this.nmcpLabel8.TabIndex = 19;
			this.nmcpLabel8.TabStop = false;
			// 
			// lbSplitter1
			// 
			this.lbSplitter1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbSplitter1.Location = new System.Drawing.Point(-5, 141);
			this.lbSplitter1.Name = "lbSplitter1";
			this.lbSplitter1.Size = new System.Drawing.Size(634, 2);
			this.lbSplitter1.TabIndex = 12;
			this.lbSplitter1.Text = "label3";
			// 
			// label3
			// 
			this.label3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label3.Location = new System.Drawing.Point(-5, 292);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(634, 2);
			this.label3.TabIndex = 17;
			this.label3.Text = "label3";
			// 
			// lbValidRange
			// 
			this.lbValidRange.Location = new System.Drawing.Point(81, 382);
			this.lbValidRange.Name = "lbValidRange";
			this.lbValidRange.Size = new System.Drawing.Size(167, 35);
			this.lbValidRange.TabIndex = 22;
			this.lbValidRange.Text = "Geometry outside valid range! Stiffness values not applicable!";
			// 
			// dlgStiffness
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(522, 424);
			this.Controls.Add(this.lbValidRange);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.lbSplitter1);
			this.Controls.Add(this.nmcpLabel7);
			this.Controls.Add(this.nmcpLabel8);
			this.Controls.Add(this.lbMeanStiffness);
			this.Controls.Add(this.lbMaxStiffness);
			this.Controls.Add(this.lbAvgRimThickness);
			this.Controls.Add(this.lbWebThickness);
			this.Controls.Add(this.lbAvgInsideRimDiameter);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lbInsideDiameter);
			this.Controls.Add(this.picNoCentralWeb);
			this.Controls.Add(this.picCentralWeb);
			this.Controls.Add(this.rbCentralWeb);
			this.Controls.Add(this.rbNoCentralWeb);
			this.Controls.Add(this.txtMaxStiffness);
			this.Controls.Add(this.txtMeanStiffness);
			this.Controls.Add(this.txtWebThickness);
			this.Controls.Add(this.txtAvgRimThickness);
			this.Controls.Add(this.txtAvgInsideRimDiameter);
			this.Controls.Add(this.txtInsideDiameter);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgStiffness";
			this.Text = "Calculation of mesh stiffness";
			((System.ComponentModel.ISupportInitialize)(this.picCentralWeb)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picNoCentralWeb)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// The OK button's DialogResult closes the form after this handler has run.
			UpdateDataClass();
			if(_data.IsIceClassExtension)
				_data.IceClassData.CommonClassNoteData = _commonClassNoteData;
			else
				_load.CommonClassNoteData = _commonClassNoteData;
			
		}

		/// <summary>
		/// Each chained assignment also copies the value into the matching default on _data.
		/// Because CalculateStiffness calls this method, those defaults change as soon as the user
		/// edits a field, even if the dialog is later cancelled. The rim thickness has no default
		/// counterpart.
		/// </summary>
		private void UpdateDataClass()
		{
			_data.WDefaultGearWithWeb = _commonClassNoteData.MeshGearWithWeb = rbCentralWeb.Checked ? GALDALOR.NMCP.GearRating.Model.GearWeb.Web
				: GALDALOR.NMCP.GearRating.Model.GearWeb.NoWeb;

			_data.WDefaultInsideDiameter = _commonClassNoteData.WMeshInsideDiameter = txtInsideDiameter.Value;
			_data.WDefaultRimDiameter = _commonClassNoteData.WMeshRimDiameter = txtAvgInsideRimDiameter.Value;
			_commonClassNoteData.WMeshRimThickness = txtAvgRimThickness.Value;
			_data.WDefaultWebThickness = _commonClassNoteData.WMeshWebThickness = txtWebThickness.Value;
		}

		private void CalculateStiffness()
		{
			// The copy must reflect the current controls before the class note routines read it
			// through its holder.
			UpdateDataClass();
			ClassNote_41_2 classNote = new ClassNote_41_2(_data);
			// C_prim and c_gamma read the class note data from its holder: the edited copy stands in
			// there while they run, and the stored data is put back after.
			var stored = _data.IsIceClassExtension ? _data.IceClassData.CommonClassNoteData : _load.CommonClassNoteData;
			if(_data.IsIceClassExtension)
				_data.IceClassData.CommonClassNoteData = _commonClassNoteData;
			else
				_load.CommonClassNoteData = _commonClassNoteData;

			//Max single pair stiffness calculation doesn't depend on gear standard
			txtMaxStiffness.Value = classNote.C_prim(_load, 0, 1.0, 14.0);
			// The computed value is also stored in the working copy, so it is saved with it when
			// OK is pressed.
			_commonClassNoteData.MaxSinglePairStiffness = txtMaxStiffness.Value;

            bool isLess17BDelta;
            bool isLess05BDelta;

            // Only the validity flag is used. The two out values are discarded.
            bool isValidC_R = classNote.IsC_RValid(_commonClassNoteData, out isLess17BDelta, out isLess05BDelta);

            // The warning is shown only for a gear with a web, because the rim and web geometry is
            // checked only in that case.
            lbValidRange.Visible = !isValidC_R && !rbNoCentralWeb.Checked;

            //Mean mesh stiffness is always calculated the same way (not depending on the gear standard)
            txtMeanStiffness.Value = classNote.c_gamma(_load, 0, 1, 20);
			if(_data.IsIceClassExtension)
				_data.IceClassData.CommonClassNoteData = stored;
			else
				_load.CommonClassNoteData = stored;
		}

		/// <summary>
		/// Returns whatever the read-only box last showed, which is the result of the latest
		/// CalculateStiffness run.
		/// </summary>
		public double SinglePairStiffness
		{
			get
			{
				return txtMaxStiffness.Value;
			}
		}

		public double MeanMeshStiffness
		{
			get
			{
				return txtMeanStiffness.Value;
			}
		}

		private void rbNoCentralWeb_CheckedChanged(object sender, System.EventArgs e)
		{
			SetEditFields();
			CalculateStiffness();
            if (rbNoCentralWeb.Checked)
            {
                txtInsideDiameter.Focus();
            }
		}

		private void rbCentralWeb_CheckedChanged(object sender, System.EventArgs e)
		{
			SetEditFields();
			CalculateStiffness();
            if (rbCentralWeb.Checked)
            {
                txtAvgInsideRimDiameter.Focus();
            }
        }

		private void SetEditFields()
		{
			// With a web, the inside diameter is locked and the rim and web fields are editable.
			// Without a web, it is the other way round.
			bool value = rbCentralWeb.Checked ? true : false;
			txtInsideDiameter.ReadOnly = value;
			txtAvgInsideRimDiameter.ReadOnly = !value;
			txtWebThickness.ReadOnly = !value;
			txtAvgRimThickness.ReadOnly = !value;
		}

		private void txtAvgInsideRimDiameter_Leave(object sender, System.EventArgs e)
		{
			// The value is only warned about, never rejected, and no warning appears while the
			// field is read-only.
			if(txtAvgInsideRimDiameter.Value < 0.0 && !txtAvgInsideRimDiameter.ReadOnly)
			{
				MessageBox.Show("NB! Normal range: value > 0.0!", "Nauticus Gear Rating");
			}

			//The diameter is the same to all gears
			//It is assumed that this function is not called when the pinion is the wheel to be calculated
			
			double ref_dia = new GALDALOR.NMCP.GearRating.Model.ClassNote_41_2(_data).GetReferenceDia_d(GALDALOR.NMCP.GearRating.Model.DrivingMember.Wheel);

			// This is the wheel's inside diameter at the tooth root. For example, a reference
			// diameter of 200, module 5, tool addendum 1.25 and coefficient 0.25 give 200 -
			// 2*5*1.0 = 190.
			double d_i = ref_dia - 2 * _data.Module * (_data.WToolAddendum - _data.WAddendumModificationCoefficient);
			
			// The rim thickness is half the gap between the two diameters; with d_i 190 and a rim
			// diameter of 170 it is 10. This overwrites any value typed into the rim thickness
			// box.
			txtAvgRimThickness.Value = (d_i - txtAvgInsideRimDiameter.Value) / 2;

			CalculateStiffness();
		}

		/// <summary>
		/// The stiffness is recalculated when focus leaves a field, not on each keystroke.
		/// </summary>
		private void txtInsideDiameter_Leave(object sender, System.EventArgs e)
		{
			CalculateStiffness();
		}

		private void txtWebThickness_Leave(object sender, System.EventArgs e)
		{
			CalculateStiffness();		
		}

		private void txtAvgRimThickness_Leave(object sender, System.EventArgs e)
		{
			CalculateStiffness();		
		}
	}
}
