/*
 * A base dialog for notch calculations, laid out top to bottom as a drawing, an input group, a
 * read-only group of calculated factors, a warning box and Ok/Cancel buttons. Derived dialogs
 * override InitialForm and btnCalculate_Click to fill the input group and run their own
 * calculation. They then call CalculateFactors, which checks the load case through the solver. If
 * the check reports errors, it shows them in a message box and stops. Otherwise it copies the
 * factors from _tempDm into the output boxes and lists the notch warnings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using GALDALOR.NMCP.ShaftFatigue.Solver;

namespace GALDALOR.NMCP.ShaftFatigue.Win
{
	/// <summary>
	/// Summary description for DlgBase.
	/// </summary>
	public class DlgBase : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The load case that LocalTransferFactors and Logwarning read. It must be assigned before
		/// CalculateFactors passes its error check, because those two steps use this field rather
		/// than the argument.
		/// </summary>
		public GALDALOR.NMCP.ShaftFatigue.Data.LoadCase _tempDm;

		public System.Windows.Forms.TableLayoutPanel tableLayoutPanelBase;
		private System.Windows.Forms.Panel panelInputData;
		public System.Windows.Forms.PictureBox pictureBoxDrawing;
		public System.Windows.Forms.RichTextBox rtbWarning;
		private System.Windows.Forms.Panel panelWarning;
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.GroupBox groupBoxOutput;
		public System.Windows.Forms.GroupBox groupBoxInput;
		public System.Windows.Forms.Button btnCalculate;
		private System.Windows.Forms.Panel panelOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		public GALDALOR.NMCP.Common.Win.NMCPLabel lblCIFhb;
		public GALDALOR.NMCP.Common.Win.NMCPLabel lblCIFht;
		public GALDALOR.NMCP.Common.Win.NMCPLabel lblSCFt;
		public GALDALOR.NMCP.Common.Win.NMCPLabel lblSCFb;
		public GALDALOR.NMCP.Common.Win.NMCPLabel lblCIFl;
		public GALDALOR.NMCP.Common.Win.TextBoxNumeric txtSCFt;
		public GALDALOR.NMCP.Common.Win.TextBoxNumeric txtCIFhb;
		public GALDALOR.NMCP.Common.Win.TextBoxNumeric txtCIFht;
		public GALDALOR.NMCP.Common.Win.TextBoxNumeric txtCIFl;
		public GALDALOR.NMCP.Common.Win.TextBoxNumeric txtSCFb;
		public GALDALOR.NMCP.Common.Win.NMCPLabel unitSCFt;
		public GALDALOR.NMCP.Common.Win.NMCPLabel unitCIFht;
		public GALDALOR.NMCP.Common.Win.NMCPLabel unitCIFhb;
		public GALDALOR.NMCP.Common.Win.NMCPLabel unitCIFl;
		public GALDALOR.NMCP.Common.Win.NMCPLabel unitSCFb;

		/// <summary>
		/// Initialize the dialog.
		/// </summary>
		public DlgBase()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Format the dialog
			//
			GALDALOR.NMCP.Common.Win.CellStyles.FormatDialog(this, true, false);

			//Setup the mouse click for each buttom.
			btnCalculate.Click += new System.EventHandler(this.btnCalculate_Click);
			// Ok carries DialogResult.OK from the designer, so a modal caller sees OK. Cancel only
			// closes, which a modal caller sees as Cancel.
			btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			btnOk.Click += new System.EventHandler(this.btnOk_Click);

			//Tooltips for stress concentration factors and influence factors.
            lblSCFt.ShowToolTip = lblSCFb.ShowToolTip = lblCIFl.ShowToolTip = lblCIFht.ShowToolTip = lblCIFhb.ShowToolTip = true;

			lblSCFt.Tooltip = "Geometrical stress concentration factor, torsion";
			lblSCFb.Tooltip = "Geometrical stress concentration factor, bending";
			lblCIFl.Tooltip = "Component influence factor for low cycle fatigue";
			lblCIFht.Tooltip = "Component influence factor for high cycle torsional fatigue";
			lblCIFhb.Tooltip = "Component influence factor for high cycle bending fatigue";
		}

        /// <summary>
        /// Initial form, let child form to inplement it.
        /// </summary>
        public virtual void InitialForm()
        {

        }

        #region ButtonClicks
		/// <summary>
		/// Events when click calculate button.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Events.</param>
		public virtual void btnCalculate_Click(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Events when click cancel button.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Events.</param>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Events when click ok button.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Events.</param>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		#endregion

		#region Calculate Method

		/// <summary>
		/// Calculate stress concentration factors and influence factors.
		/// </summary>
		/// <param name="tempDm">Temp data model.</param>
		public void CalculateFactors(GALDALOR.NMCP.ShaftFatigue.Data.LoadCase tempDm)
		{
			//Data check.
			GALDALOR.NMCP.ShaftFatigue.Solver.CalculateSolver calSolver = new GALDALOR.NMCP.ShaftFatigue.Solver.CalculateSolver(tempDm);
			// The check reports its outcome through tempDm's ShowErrorMessage flag and
			// ListErrorMessage, which are read below.
			calSolver.CommomDataCheckforDetailedMethod();

			if (tempDm.ShowErrorMessage)
			{
				StringBuilder sb = new StringBuilder();

				// Messages are joined with no separator added, so any line breaks must already be
				// inside the strings.
				foreach (string str in tempDm.ListErrorMessage)
				{
					sb.Append(str);
				}

				// An empty list, or one holding only empty strings, shows no box and falls through
				// to the transfer as if there were no errors.
				if (sb.ToString()!=string.Empty)
				{
					MessageBox.Show("Notch type input is not completed:\n\n" + sb,
						"Notch type",
						MessageBoxButtons.OK,
						MessageBoxIcon.Information);
					// On error, the output boxes and warning text keep whatever the previous run
					// left in them.
					return;
				}
			}

			// Factors are shown first, then warnings, and both read _tempDm rather than tempDm.
			LocalTransferFactors();
			Logwarning();
		}

		/// <summary>
		/// Local calculate stress concentration factors and influence factors, and show relative results.
		/// </summary>
		private void LocalTransferFactors()
		{
			// The five output boxes are read-only with RangeCheck off, so these values are shown
			// as they are and are not clamped.
			this.txtSCFt.Value = this._tempDm.Alphat;
			this.txtSCFb.Value = this._tempDm.Alphab;
			this.txtCIFl.Value = this._tempDm.KL;
			this.txtCIFht.Value = this._tempDm.KHtau;
			this.txtCIFhb.Value = this._tempDm.KHsigma;
		}


		/// <summary>
		/// Show warning information.
		/// </summary>
		private void Logwarning()
		{
			// The box is cleared first so repeated calculations do not pile up old warnings.
			rtbWarning.Clear();

			// ShowNotchWarning is expected to fill _tempDm.ListNotchWarning, which the loop then
			// prints one warning per line.
			GALDALOR.NMCP.ShaftFatigue.Solver.CN41_4_Feb2007_Criteria solver = new GALDALOR.NMCP.ShaftFatigue.Solver.CN41_4_Feb2007_Criteria(_tempDm);
			solver.ShowNotchWarning();

			foreach (string str in _tempDm.ListNotchWarning)
			{
				rtbWarning.AppendText(str);
				rtbWarning.AppendText("\n");
			}
		}
		#endregion

        /// <summary>
        /// Adjust size
        /// 4 controls with unit, the y size should adit by 8f.
        /// 2 calue controls with warning, the y size should adit by 2 * txtSCFb.Height.
        /// </summary>
        public void AdjustSize()
        {
            // Grows the warning box by two text-box heights. For example, a height of 21 makes it
            // 42 pixels taller. Each call repeats the growth.
            int i = this.txtSCFb.Height * 2;
            rtbWarning.Height += i;

            // Moves 8 percentage points from the input row to the warning row, so 47/14 becomes
            // 39/22 and the four rows still sum to 100.
            tableLayoutPanelBase.RowStyles[1].Height -= 8f;
            tableLayoutPanelBase.RowStyles[2].Height += 8f;
        }

        /// <summary>
        /// Has the EventHandler signature so it can be attached directly to a TextBoxNumeric event.
        /// </summary>
        public void SetDefaultValue(object sender, System.EventArgs e)
        {
            GALDALOR.NMCP.Common.Win.TextBoxNumeric ctrl = sender as GALDALOR.NMCP.Common.Win.TextBoxNumeric;
            // Senders that are not TextBoxNumeric are ignored.
            if (ctrl != null)
            {
                // Clamps only from below. With Minimum 0, a Value of -3 becomes 0 while 5 stays 5.
                // Maximum is not applied.
                ctrl.Value = ctrl.Value < ctrl.Minimum ? ctrl.Minimum : ctrl.Value;
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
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
			this.tableLayoutPanelBase = new System.Windows.Forms.TableLayoutPanel();
			this.panelInputData = new System.Windows.Forms.Panel();
			this.groupBoxOutput = new System.Windows.Forms.GroupBox();
			this.unitCIFht = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.unitCIFhb = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.txtCIFhb = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtCIFht = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtCIFl = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtSCFb = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtSCFt = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.lblCIFhb = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.lblCIFht = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.unitCIFl = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.unitSCFb = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.unitSCFt = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.lblSCFt = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.lblSCFb = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.lblCIFl = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.groupBoxInput = new System.Windows.Forms.GroupBox();
			this.btnCalculate = new System.Windows.Forms.Button();
			this.pictureBoxDrawing = new System.Windows.Forms.PictureBox();
			this.panelWarning = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.rtbWarning = new System.Windows.Forms.RichTextBox();
			this.panelOK = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.tableLayoutPanelBase.SuspendLayout();
			this.panelInputData.SuspendLayout();
			this.groupBoxOutput.SuspendLayout();
			this.groupBoxInput.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxDrawing)).BeginInit();
			this.panelWarning.SuspendLayout();
			this.panelOK.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanelBase
			// 
			this.tableLayoutPanelBase.ColumnCount = 1;
			this.tableLayoutPanelBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelBase.Controls.Add(this.panelInputData, 0, 1);
			this.tableLayoutPanelBase.Controls.Add(this.pictureBoxDrawing, 0, 0);
			this.tableLayoutPanelBase.Controls.Add(this.panelWarning, 0, 2);
			this.tableLayoutPanelBase.Controls.Add(this.panelOK, 0, 3);
			this.tableLayoutPanelBase.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelBase.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelBase.Name = "tableLayoutPanelBase";
			this.tableLayoutPanelBase.RowCount = 4;
			this.tableLayoutPanelBase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 34F));
			this.tableLayoutPanelBase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 47F));
			this.tableLayoutPanelBase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14F));
			this.tableLayoutPanelBase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5F));
			this.tableLayoutPanelBase.Size = new System.Drawing.Size(409, 633);
			this.tableLayoutPanelBase.TabIndex = 0;
			// 
			// panelInputData
			// 
			this.panelInputData.Controls.Add(this.groupBoxOutput);
			this.panelInputData.Controls.Add(this.groupBoxInput);
			this.panelInputData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelInputData.Location = new System.Drawing.Point(3, 218);
			this.panelInputData.Name = "panelInputData";
			this.panelInputData.Size = new System.Drawing.Size(403, 291);
			this.panelInputData.TabIndex = 0;
			// 
			// groupBoxOutput
			// 
			this.groupBoxOutput.Controls.Add(this.unitCIFht);
			this.groupBoxOutput.Controls.Add(this.unitCIFhb);
			this.groupBoxOutput.Controls.Add(this.txtCIFhb);
			this.groupBoxOutput.Controls.Add(this.txtCIFht);
			this.groupBoxOutput.Controls.Add(this.txtCIFl);
			this.groupBoxOutput.Controls.Add(this.txtSCFb);
			this.groupBoxOutput.Controls.Add(this.txtSCFt);
			this.groupBoxOutput.Controls.Add(this.lblCIFhb);
			this.groupBoxOutput.Controls.Add(this.lblCIFht);
			this.groupBoxOutput.Controls.Add(this.unitCIFl);
			this.groupBoxOutput.Controls.Add(this.unitSCFb);
			this.groupBoxOutput.Controls.Add(this.unitSCFt);
			this.groupBoxOutput.Controls.Add(this.lblSCFt);
			this.groupBoxOutput.Controls.Add(this.lblSCFb);
			this.groupBoxOutput.Controls.Add(this.lblCIFl);
			this.groupBoxOutput.Location = new System.Drawing.Point(2, 139);
			this.groupBoxOutput.Name = "groupBoxOutput";
			this.groupBoxOutput.Size = new System.Drawing.Size(397, 145);
			this.groupBoxOutput.TabIndex = 1;
			this.groupBoxOutput.TabStop = false;
			this.groupBoxOutput.Text = "Calculated stress concentrated factors and influence factors";
			// 
			// unitCIFht
			// 
			this.unitCIFht.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
			this.unitCIFht.Location = new System.Drawing.Point(187, 91);
			this.unitCIFht.Name = "unitCIFht";
			this.unitCIFht.Size = new System.Drawing.Size(48, 20);
			this.unitCIFht.String = "K|3H|4t|1 =";
			this.unitCIFht.TabIndex = 7;
			this.unitCIFht.TabStop = false;
			// 
			// unitCIFhb
			// 
			this.unitCIFhb.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
			this.unitCIFhb.Location = new System.Drawing.Point(187, 117);
			this.unitCIFhb.Name = "unitCIFhb";
			this.unitCIFhb.Size = new System.Drawing.Size(48, 20);
			this.unitCIFhb.String = "K|3H|4s|1 =";
			this.unitCIFhb.TabIndex = 7;
			this.unitCIFhb.TabStop = false;
			// 
			// txtCIFhb
			// 
			this.txtCIFhb.Decimals = 2;
			this.txtCIFhb.EditWidth = 49;
			this.txtCIFhb.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtCIFhb.ForceNumeric = true;
			this.txtCIFhb.ForeColor = System.Drawing.Color.Black;
			this.txtCIFhb.FormatType = "";
			this.txtCIFhb.Location = new System.Drawing.Point(241, 118);
			this.txtCIFhb.LockNumericInput = false;
			this.txtCIFhb.Maximum = 0D;
			this.txtCIFhb.Minimum = 0D;
			this.txtCIFhb.Name = "txtCIFhb";
			this.txtCIFhb.Physical = "";
			this.txtCIFhb.RangeCheck = false;
			this.txtCIFhb.RangeCheckWarningText = null;
			this.txtCIFhb.ReadOnly = true;
			this.txtCIFhb.ScientificFormat = false;
			this.txtCIFhb.ShowToolTip = false;
			this.txtCIFhb.ShowUnit = true;
			this.txtCIFhb.Size = new System.Drawing.Size(99, 21);
			this.txtCIFhb.StorageUnit = "";
			this.txtCIFhb.TabIndex = 4;
			this.txtCIFhb.TabStop = false;
			this.txtCIFhb.Unit = "[-]";
			this.txtCIFhb.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtCIFhb.UnitOffset = 5;
			this.txtCIFhb.Value = 0D;
			// 
			// txtCIFht
			// 
			this.txtCIFht.Decimals = 2;
			this.txtCIFht.EditWidth = 49;
			this.txtCIFht.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtCIFht.ForceNumeric = true;
			this.txtCIFht.ForeColor = System.Drawing.Color.Black;
			this.txtCIFht.FormatType = "";
			this.txtCIFht.Location = new System.Drawing.Point(241, 91);
			this.txtCIFht.LockNumericInput = false;
			this.txtCIFht.Maximum = 0D;
			this.txtCIFht.Minimum = 0D;
			this.txtCIFht.Name = "txtCIFht";
			this.txtCIFht.Physical = "";
			this.txtCIFht.RangeCheck = false;
			this.txtCIFht.RangeCheckWarningText = null;
			this.txtCIFht.ReadOnly = true;
			this.txtCIFht.ScientificFormat = false;
			this.txtCIFht.ShowToolTip = false;
			this.txtCIFht.ShowUnit = true;
			this.txtCIFht.Size = new System.Drawing.Size(99, 21);
			this.txtCIFht.StorageUnit = "";
			this.txtCIFht.TabIndex = 3;
			this.txtCIFht.TabStop = false;
			this.txtCIFht.Unit = "[-]";
			this.txtCIFht.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtCIFht.UnitOffset = 5;
			this.txtCIFht.Value = 0D;
			// 
			// txtCIFl
			// 
			this.txtCIFl.Decimals = 2;
			this.txtCIFl.EditWidth = 49;
			this.txtCIFl.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtCIFl.ForceNumeric = true;
			this.txtCIFl.ForeColor = System.Drawing.Color.Black;
			this.txtCIFl.FormatType = "";
			this.txtCIFl.Location = new System.Drawing.Point(241, 67);
			this.txtCIFl.LockNumericInput = false;
			this.txtCIFl.Maximum = 0D;
			this.txtCIFl.Minimum = 0D;
			this.txtCIFl.Name = "txtCIFl";
			this.txtCIFl.Physical = "";
			this.txtCIFl.RangeCheck = false;
			this.txtCIFl.RangeCheckWarningText = null;
			this.txtCIFl.ReadOnly = true;
			this.txtCIFl.ScientificFormat = false;
			this.txtCIFl.ShowToolTip = false;
			this.txtCIFl.ShowUnit = true;
			this.txtCIFl.Size = new System.Drawing.Size(99, 21);
			this.txtCIFl.StorageUnit = "";
			this.txtCIFl.TabIndex = 2;
			this.txtCIFl.TabStop = false;
			this.txtCIFl.Unit = "[-]";
			this.txtCIFl.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtCIFl.UnitOffset = 5;
			this.txtCIFl.Value = 0D;
			// 
			// txtSCFb
			// 
			this.txtSCFb.Decimals = 2;
			this.txtSCFb.EditWidth = 49;
			this.txtSCFb.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtSCFb.ForceNumeric = true;
			this.txtSCFb.ForeColor = System.Drawing.Color.Black;
			this.txtSCFb.FormatType = "";
			this.txtSCFb.Location = new System.Drawing.Point(241, 43);
			this.txtSCFb.LockNumericInput = false;
			this.txtSCFb.Maximum = 0D;
			this.txtSCFb.Minimum = 0D;
			this.txtSCFb.Name = "txtSCFb";
			this.txtSCFb.Physical = "";
			this.txtSCFb.RangeCheck = false;
			this.txtSCFb.RangeCheckWarningText = null;
			this.txtSCFb.ReadOnly = true;
			this.txtSCFb.ScientificFormat = false;
			this.txtSCFb.ShowToolTip = false;
			this.txtSCFb.ShowUnit = true;
			this.txtSCFb.Size = new System.Drawing.Size(99, 21);
			this.txtSCFb.StorageUnit = "";
			this.txtSCFb.TabIndex = 1;
			this.txtSCFb.TabStop = false;
			this.txtSCFb.Unit = "[-]";
			this.txtSCFb.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtSCFb.UnitOffset = 5;
			this.txtSCFb.Value = 0D;
			// 
			// txtSCFt
			// 
			this.txtSCFt.Decimals = 2;
			this.txtSCFt.EditWidth = 49;
			this.txtSCFt.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtSCFt.ForceNumeric = true;
			this.txtSCFt.ForeColor = System.Drawing.Color.Black;
			this.txtSCFt.FormatType = "";
			this.txtSCFt.Location = new System.Drawing.Point(241, 18);
			this.txtSCFt.LockNumericInput = false;
			this.txtSCFt.Maximum = 0D;
			this.txtSCFt.Minimum = 0D;
			this.txtSCFt.Name = "txtSCFt";
			this.txtSCFt.Physical = "";
			this.txtSCFt.RangeCheck = false;
			this.txtSCFt.RangeCheckWarningText = null;
			this.txtSCFt.ReadOnly = true;
			this.txtSCFt.ScientificFormat = false;
			this.txtSCFt.ShowToolTip = false;
			this.txtSCFt.ShowUnit = true;
			this.txtSCFt.Size = new System.Drawing.Size(99, 21);
			this.txtSCFt.StorageUnit = "";
			this.txtSCFt.TabIndex = 0;
			this.txtSCFt.TabStop = false;
			this.txtSCFt.Unit = "[-]";
			this.txtSCFt.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtSCFt.UnitOffset = 5;
			this.txtSCFt.Value = 0D;
			// 
			// lblCIFhb
			// 
			this.lblCIFhb.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
			this.lblCIFhb.Location = new System.Drawing.Point(17, 117);
			this.lblCIFhb.Name = "lblCIFhb";
			this.lblCIFhb.Size = new System.Drawing.Size(189, 20);
			this.lblCIFhb.String = "CIF,high cycle,bending:";
			this.lblCIFhb.TabIndex = 6;
			this.lblCIFhb.TabStop = false;
			// 
			// lblCIFht
			// 
			this.lblCIFht.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
			this.lblCIFht.Location = new System.Drawing.Point(17, 91);
			this.lblCIFht.Name = "lblCIFht";
			this.lblCIFht.Size = new System.Drawing.Size(189, 20);
			this.lblCIFht.String = "CIF,high cycle,torsion:";
			this.lblCIFht.TabIndex = 3;
			this.lblCIFht.TabStop = false;
			// 
			// unitCIFl
			// 
			this.unitCIFl.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
			this.unitCIFl.Location = new System.Drawing.Point(187, 65);
			this.unitCIFl.Name = "unitCIFl";
			this.unitCIFl.Size = new System.Drawing.Size(48, 20);
			this.unitCIFl.String = "K|3L|1=";
			this.unitCIFl.TabIndex = 7;
			this.unitCIFl.TabStop = false;
			// 
			// unitSCFb
			// 
			this.unitSCFb.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
			this.unitSCFb.Location = new System.Drawing.Point(187, 42);
			this.unitSCFb.Name = "unitSCFb";
			this.unitSCFb.Size = new System.Drawing.Size(48, 20);
			this.unitSCFb.String = "|2a|3b|1=";
			this.unitSCFb.TabIndex = 7;
			this.unitSCFb.TabStop = false;
			// 
			// unitSCFt
			// 
			this.unitSCFt.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
			this.unitSCFt.Location = new System.Drawing.Point(187, 16);
			this.unitSCFt.Name = "unitSCFt";
			this.unitSCFt.Size = new System.Drawing.Size(48, 20);
			this.unitSCFt.String = "|2a|3t|1=";
			this.unitSCFt.TabIndex = 7;
			this.unitSCFt.TabStop = false;
			// 
			// lblSCFt
			// 
			this.lblSCFt.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
			this.lblSCFt.Location = new System.Drawing.Point(16, 16);
			this.lblSCFt.Name = "lblSCFt";
			this.lblSCFt.Size = new System.Drawing.Size(190, 20);
			this.lblSCFt.String = "SCF,torsion:";
			this.lblSCFt.TabIndex = 7;
			this.lblSCFt.TabStop = false;
			// 
			// lblSCFb
			// 
			this.lblSCFb.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
			this.lblSCFb.Location = new System.Drawing.Point(16, 42);
			this.lblSCFb.Name = "lblSCFb";
			this.lblSCFb.Size = new System.Drawing.Size(190, 20);
			this.lblSCFb.String = "SCF,bending:";
			this.lblSCFb.TabIndex = 5;
			this.lblSCFb.TabStop = false;
			// 
			// lblCIFl
			// 
			this.lblCIFl.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
			this.lblCIFl.Location = new System.Drawing.Point(16, 65);
			this.lblCIFl.Name = "lblCIFl";
			this.lblCIFl.Size = new System.Drawing.Size(189, 20);
			this.lblCIFl.String = "CIF,low cycle fatigue:";
			this.lblCIFl.TabIndex = 4;
			this.lblCIFl.TabStop = false;
			// 
			// groupBoxInput
			// 
			this.groupBoxInput.Controls.Add(this.btnCalculate);
			this.groupBoxInput.Location = new System.Drawing.Point(3, -2);
			this.groupBoxInput.Name = "groupBoxInput";
			this.groupBoxInput.Size = new System.Drawing.Size(397, 141);
			this.groupBoxInput.TabIndex = 0;
			this.groupBoxInput.TabStop = false;
			this.groupBoxInput.Text = "Input data";
			// 
			// btnCalculate
			// 
			this.btnCalculate.Location = new System.Drawing.Point(320, 109);
			this.btnCalculate.Name = "btnCalculate";
			this.btnCalculate.Size = new System.Drawing.Size(70, 22);
			this.btnCalculate.TabIndex = 0;
			this.btnCalculate.Text = "Calculate";
			this.btnCalculate.UseVisualStyleBackColor = true;
			// 
			// pictureBoxDrawing
			// 
			this.pictureBoxDrawing.BackColor = System.Drawing.Color.Transparent;
			this.pictureBoxDrawing.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBoxDrawing.Location = new System.Drawing.Point(3, 3);
			this.pictureBoxDrawing.Name = "pictureBoxDrawing";
			this.pictureBoxDrawing.Size = new System.Drawing.Size(403, 209);
			this.pictureBoxDrawing.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBoxDrawing.TabIndex = 1;
			this.pictureBoxDrawing.TabStop = false;
			// 
			// panelWarning
			// 
			this.panelWarning.BackColor = System.Drawing.Color.Transparent;
			this.panelWarning.Controls.Add(this.label1);
			this.panelWarning.Controls.Add(this.rtbWarning);
			this.panelWarning.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelWarning.Location = new System.Drawing.Point(3, 515);
			this.panelWarning.Name = "panelWarning";
			this.panelWarning.Size = new System.Drawing.Size(403, 82);
			this.panelWarning.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(5, -1);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(47, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "Warning";
			// 
			// rtbWarning
			// 
			this.rtbWarning.Location = new System.Drawing.Point(0, 16);
			this.rtbWarning.Name = "rtbWarning";
			this.rtbWarning.ReadOnly = true;
			this.rtbWarning.Size = new System.Drawing.Size(400, 62);
			this.rtbWarning.TabIndex = 2;
			this.rtbWarning.Text = "";
			// 
			// panelOK
			// 
			this.panelOK.Controls.Add(this.btnCancel);
			this.panelOK.Controls.Add(this.btnOk);
			this.panelOK.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelOK.Location = new System.Drawing.Point(3, 603);
			this.panelOK.Name = "panelOK";
			this.panelOK.Size = new System.Drawing.Size(403, 27);
			this.panelOK.TabIndex = 0;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(328, 3);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(70, 22);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(252, 3);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(70, 22);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "Ok";
			this.btnOk.UseVisualStyleBackColor = true;
			// 
			// DlgBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(409, 633);
			this.Controls.Add(this.tableLayoutPanelBase);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "DlgBase";
			this.Text = "DlgBase";
			this.tableLayoutPanelBase.ResumeLayout(false);
			this.panelInputData.ResumeLayout(false);
			this.groupBoxOutput.ResumeLayout(false);
			this.groupBoxInput.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxDrawing)).EndInit();
			this.panelWarning.ResumeLayout(false);
			this.panelWarning.PerformLayout();
			this.panelOK.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
