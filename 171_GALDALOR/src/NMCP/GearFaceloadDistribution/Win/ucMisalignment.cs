/*
 * Shows one tab page of mesh misalignment inputs and derived values, bound through a BindingSource
 * to a shared Data object. The constructor fills both direction combo boxes with the three
 * MisalignmentDirection values before RefreshBinding attaches the Data instance, so bound Text
 * values can match an item in the drop-down list. Editable numeric boxes carry bearing,
 * manufacturing and clearance misalignment in um through their Tag property. Mean mesh deflection
 * and the two worst-case directions are read-only displays.
 */
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using System.Drawing;
using GALDALOR.NMCP.Common.Core;


namespace GALDALOR.NMCP.GearFaceloadDistribution.Win
{
	public class ucMisalignment : TabPage
	{
		/// <summary>
		/// The Data instance the caller passed in; the bindings write edits back into this object.
		/// </summary>
		private Data _data;

		private System.ComponentModel.IContainer components;
		private Label label1;
		private TextBoxNumeric txtMeanMeshDeflection;
		private ComboBox cboManufacturingMisalignmentDirection;
		private Label label2;
		private Label label3;
		private Label label4;
		private Label label5;
		private Label label6;
		private ComboBox cboClearencesMisalignmentDirection;
		private TextBoxNumeric txtBearingMisalignment;
		private TextBoxNumeric txtManufacturingMisalignment;
		private TextBoxNumeric txtClearenceMisalignment;
		private TextBox txtManufacturingWorstCaseDirection;
		private TextBox txtClearencesWorstCaseDirection;
		private BindingSource dataBindingSource;

		public ucMisalignment(Data data)
        {
			_data = data;
			this.Text = "Mesh misalignment";
			InitializeComponent();
			
			this.cboClearencesMisalignmentDirection.Items.Add(MisalignmentDirection.Negative);
			this.cboClearencesMisalignmentDirection.Items.Add(MisalignmentDirection.Positive);
			this.cboClearencesMisalignmentDirection.Items.Add(MisalignmentDirection.Unknown);
			// Data has no instance source yet, so this default selection is not written into Data.
			this.cboClearencesMisalignmentDirection.SelectedItem = MisalignmentDirection.Unknown;

            this.cboManufacturingMisalignmentDirection.Items.Add(MisalignmentDirection.Negative);
            this.cboManufacturingMisalignmentDirection.Items.Add(MisalignmentDirection.Positive);
            this.cboManufacturingMisalignmentDirection.Items.Add(MisalignmentDirection.Unknown);
            this.cboManufacturingMisalignmentDirection.SelectedItem = MisalignmentDirection.Unknown;

            RefreshBinding();
            this.BackColor = Color.White;
        }

		public void RefreshBinding()
		{
			// Replaces the design-time type source typeof(Data) with the live instance, and
			// ResetBindings(false) re-reads every bound value without rebuilding property
			// metadata.
			this.dataBindingSource.DataSource = this._data;
			this.dataBindingSource.ResetBindings(false);
		}



		 protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.txtMeanMeshDeflection = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.dataBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.cboManufacturingMisalignmentDirection = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.cboClearencesMisalignmentDirection = new System.Windows.Forms.ComboBox();
			this.txtBearingMisalignment = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtManufacturingMisalignment = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtClearenceMisalignment = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtManufacturingWorstCaseDirection = new System.Windows.Forms.TextBox();
			this.txtClearencesWorstCaseDirection = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.dataBindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(6));
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(159), ControlHelper.GetScaledValue(17));
			this.label1.TabIndex = 8;
			this.label1.Text = "Mean mesh deflection";
			// 
			// txtMeanMeshDeflection
			// 
			this.txtMeanMeshDeflection.BackColor = System.Drawing.Color.White;
			this.txtMeanMeshDeflection.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "MMDeflection", true));
			this.txtMeanMeshDeflection.Decimals = 2;
			this.txtMeanMeshDeflection.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtMeanMeshDeflection.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtMeanMeshDeflection.ForceNumeric = true;
			this.txtMeanMeshDeflection.ForeColor = System.Drawing.Color.Black;
			this.txtMeanMeshDeflection.FormatType = "";
			this.txtMeanMeshDeflection.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(385), ControlHelper.GetScaledValue(3));
			this.txtMeanMeshDeflection.LockNumericInput = false;
			this.txtMeanMeshDeflection.Maximum = 0;
			this.txtMeanMeshDeflection.Minimum = 0;
			this.txtMeanMeshDeflection.Name = "txtMeanMeshDeflection";
			this.txtMeanMeshDeflection.Physical = "Length";
			this.txtMeanMeshDeflection.RangeCheck = false;
			this.txtMeanMeshDeflection.RangeCheckWarningText = null;
			this.txtMeanMeshDeflection.ReadOnly = true;
			this.txtMeanMeshDeflection.ScientificFormat = false;
			this.txtMeanMeshDeflection.ShowToolTip = false;
			this.txtMeanMeshDeflection.ShowUnit = true;
			this.txtMeanMeshDeflection.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(116), ControlHelper.GetScaledValue(24));
			this.txtMeanMeshDeflection.StorageUnit = "um";
			this.txtMeanMeshDeflection.TabIndex = 0;
			this.txtMeanMeshDeflection.Unit = "um";
			this.txtMeanMeshDeflection.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtMeanMeshDeflection.UnitOffset = 8;
			this.txtMeanMeshDeflection.Value = 0;
			this.txtMeanMeshDeflection.ValueDouble = ((double)(0));
			// 
			// dataBindingSource
			// 
			this.dataBindingSource.DataSource = typeof(GALDALOR.NMCP.GearFaceloadDistribution.Win.Data);
			// 
			// cboManufacturingMisalignmentDirection
			// 
			this.cboManufacturingMisalignmentDirection.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataBindingSource, "MisManufactDir", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.cboManufacturingMisalignmentDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboManufacturingMisalignmentDirection.FormattingEnabled = true;
			this.cboManufacturingMisalignmentDirection.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(545), ControlHelper.GetScaledValue(55));
			this.cboManufacturingMisalignmentDirection.Name = "cboManufacturingMisalignmentDirection";
			this.cboManufacturingMisalignmentDirection.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(129), ControlHelper.GetScaledValue(25));
			this.cboManufacturingMisalignmentDirection.TabIndex = 3;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(25));
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(371), ControlHelper.GetScaledValue(39));
			this.label2.TabIndex = 9;
			this.label2.Text = "Mesh misalignment due to bearing deflections (value at pinion torque input end)";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(64));
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(346), ControlHelper.GetScaledValue(17));
			this.label3.TabIndex = 12;
			this.label3.Text = "Mesh misalignment due to manufacturing errors";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(90));
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(326), ControlHelper.GetScaledValue(17));
			this.label4.TabIndex = 13;
			this.label4.Text = "Mesh misalignment due to bearing clearances";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(538), ControlHelper.GetScaledValue(32));
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(186), ControlHelper.GetScaledValue(17));
			this.label5.TabIndex = 10;
			this.label5.Text = "Direction of misalignment";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(743), ControlHelper.GetScaledValue(32));
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(154), ControlHelper.GetScaledValue(17));
			this.label6.TabIndex = 11;
			this.label6.Text = "Worst-case direction";
			// 
			// cboClearencesMisalignmentDirection
			// 
			this.cboClearencesMisalignmentDirection.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataBindingSource, "MisClearancesDir", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.cboClearencesMisalignmentDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboClearencesMisalignmentDirection.FormattingEnabled = true;
			this.cboClearencesMisalignmentDirection.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(545), ControlHelper.GetScaledValue(81));
			this.cboClearencesMisalignmentDirection.Name = "cboClearencesMisalignmentDirection";
			this.cboClearencesMisalignmentDirection.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(129), ControlHelper.GetScaledValue(25));
			this.cboClearencesMisalignmentDirection.TabIndex = 6;
			// 
			// txtBearingMisalignment
			// 
			this.txtBearingMisalignment.BackColor = System.Drawing.Color.White;
			this.txtBearingMisalignment.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "MisDeflect", true));
			this.txtBearingMisalignment.Decimals = 0;
			this.txtBearingMisalignment.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtBearingMisalignment.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtBearingMisalignment.ForceNumeric = true;
			this.txtBearingMisalignment.ForeColor = System.Drawing.Color.Black;
			this.txtBearingMisalignment.FormatType = "";
			this.txtBearingMisalignment.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(385), ControlHelper.GetScaledValue(29));
			this.txtBearingMisalignment.LockNumericInput = false;
			this.txtBearingMisalignment.Maximum = 0;
			this.txtBearingMisalignment.Minimum = 0;
			this.txtBearingMisalignment.Name = "txtBearingMisalignment";
			this.txtBearingMisalignment.Physical = "Length";
			this.txtBearingMisalignment.RangeCheck = false;
			this.txtBearingMisalignment.RangeCheckWarningText = null;
			this.txtBearingMisalignment.ReadOnly = false;
			this.txtBearingMisalignment.ScientificFormat = false;
			this.txtBearingMisalignment.ShowToolTip = false;
			this.txtBearingMisalignment.ShowUnit = true;
			this.txtBearingMisalignment.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(116), ControlHelper.GetScaledValue(24));
			this.txtBearingMisalignment.StorageUnit = "um";
			this.txtBearingMisalignment.TabIndex = 1;
			this.txtBearingMisalignment.Unit = "um";
			this.txtBearingMisalignment.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtBearingMisalignment.UnitOffset = 8;
			this.txtBearingMisalignment.Value = 0;
			this.txtBearingMisalignment.ValueDouble = ((double)(0));
			// 
			// txtManufacturingMisalignment
			// 
			this.txtManufacturingMisalignment.BackColor = System.Drawing.Color.White;
			this.txtManufacturingMisalignment.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "MisManufact", true));
			this.txtManufacturingMisalignment.Decimals = 0;
			this.txtManufacturingMisalignment.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtManufacturingMisalignment.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtManufacturingMisalignment.ForceNumeric = true;
			this.txtManufacturingMisalignment.ForeColor = System.Drawing.Color.Black;
			this.txtManufacturingMisalignment.FormatType = "";
			this.txtManufacturingMisalignment.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(385), ControlHelper.GetScaledValue(55));
			this.txtManufacturingMisalignment.LockNumericInput = false;
			this.txtManufacturingMisalignment.Maximum = 0;
			this.txtManufacturingMisalignment.Minimum = 0;
			this.txtManufacturingMisalignment.Name = "txtManufacturingMisalignment";
			this.txtManufacturingMisalignment.Physical = "Length";
			this.txtManufacturingMisalignment.RangeCheck = false;
			this.txtManufacturingMisalignment.RangeCheckWarningText = null;
			this.txtManufacturingMisalignment.ReadOnly = false;
			this.txtManufacturingMisalignment.ScientificFormat = false;
			this.txtManufacturingMisalignment.ShowToolTip = false;
			this.txtManufacturingMisalignment.ShowUnit = true;
			this.txtManufacturingMisalignment.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(116), ControlHelper.GetScaledValue(24));
			this.txtManufacturingMisalignment.StorageUnit = "um";
			this.txtManufacturingMisalignment.TabIndex = 2;
			this.txtManufacturingMisalignment.Unit = "um";
			this.txtManufacturingMisalignment.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtManufacturingMisalignment.UnitOffset = 8;
			this.txtManufacturingMisalignment.Value = 0;
			this.txtManufacturingMisalignment.ValueDouble = ((double)(0));
			// 
			// txtClearenceMisalignment
			// 
			this.txtClearenceMisalignment.BackColor = System.Drawing.Color.White;
			this.txtClearenceMisalignment.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "MisClearances", true));
			this.txtClearenceMisalignment.Decimals = 0;
			this.txtClearenceMisalignment.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtClearenceMisalignment.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtClearenceMisalignment.ForceNumeric = true;
			this.txtClearenceMisalignment.ForeColor = System.Drawing.Color.Black;
			this.txtClearenceMisalignment.FormatType = "";
			this.txtClearenceMisalignment.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(385), ControlHelper.GetScaledValue(81));
			this.txtClearenceMisalignment.LockNumericInput = false;
			this.txtClearenceMisalignment.Maximum = 0;
			this.txtClearenceMisalignment.Minimum = 0;
			this.txtClearenceMisalignment.Name = "txtClearenceMisalignment";
			this.txtClearenceMisalignment.Physical = "Length";
			this.txtClearenceMisalignment.RangeCheck = false;
			this.txtClearenceMisalignment.RangeCheckWarningText = null;
			this.txtClearenceMisalignment.ReadOnly = false;
			this.txtClearenceMisalignment.ScientificFormat = false;
			this.txtClearenceMisalignment.ShowToolTip = false;
			this.txtClearenceMisalignment.ShowUnit = true;
			this.txtClearenceMisalignment.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(116), ControlHelper.GetScaledValue(24));
			this.txtClearenceMisalignment.StorageUnit = "um";
			this.txtClearenceMisalignment.TabIndex = 5;
			this.txtClearenceMisalignment.Unit = "um";
			this.txtClearenceMisalignment.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtClearenceMisalignment.UnitOffset = 8;
			this.txtClearenceMisalignment.Value = 0;
			this.txtClearenceMisalignment.ValueDouble = ((double)(0));
			// 
			// txtManufacturingWorstCaseDirection
			// 
			this.txtManufacturingWorstCaseDirection.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataBindingSource, "MisManufactWC", true));
			this.txtManufacturingWorstCaseDirection.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(749), ControlHelper.GetScaledValue(55));
			this.txtManufacturingWorstCaseDirection.Name = "txtManufacturingWorstCaseDirection";
			this.txtManufacturingWorstCaseDirection.ReadOnly = true;
			this.txtManufacturingWorstCaseDirection.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(129), ControlHelper.GetScaledValue(24));
			this.txtManufacturingWorstCaseDirection.TabIndex = 4;
			// 
			// txtClearencesWorstCaseDirection
			// 
			this.txtClearencesWorstCaseDirection.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataBindingSource, "MisClearancesWC", true));
			this.txtClearencesWorstCaseDirection.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(749), ControlHelper.GetScaledValue(81));
			this.txtClearencesWorstCaseDirection.Name = "txtClearencesWorstCaseDirection";
			this.txtClearencesWorstCaseDirection.ReadOnly = true;
			this.txtClearencesWorstCaseDirection.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(129), ControlHelper.GetScaledValue(24));
			this.txtClearencesWorstCaseDirection.TabIndex = 7;
			// 
			// ucMisalignment
			// 
			this.Controls.Add(this.cboManufacturingMisalignmentDirection);
			this.Controls.Add(this.txtClearencesWorstCaseDirection);
			this.Controls.Add(this.txtManufacturingWorstCaseDirection);
			this.Controls.Add(this.cboClearencesMisalignmentDirection);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtMeanMeshDeflection);
			this.Controls.Add(this.txtBearingMisalignment);
			this.Controls.Add(this.txtManufacturingMisalignment);
			this.Controls.Add(this.txtClearenceMisalignment);
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.ForeColor = System.Drawing.Color.Black;
			this.Name = "ucMisalignment";
			this.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(938), ControlHelper.GetScaledValue(392));
			((System.ComponentModel.ISupportInitialize)(this.dataBindingSource)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

    }
}
