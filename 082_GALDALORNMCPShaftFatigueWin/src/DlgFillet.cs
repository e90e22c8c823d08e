/*
 * Dialog for entering shoulder-fillet, flange-fillet or multiradii-transition notch geometry for a
 * load case. The constructor copies the load case into _tempDm, and InitialForm fills the
 * fillet-type list and the D, d, r and t fields from that copy. Changing the fillet type switches
 * which fields are editable and zeroes the ones that do not apply. Calculate writes D, r, t and
 * the type text back to _tempDm and passes it to CalculateFactors.
 */
using System;
using System.Windows.Forms;
using GALDALOR.NMCP.ShaftFatigue.Data;
using GALDALOR.NMCP.ShaftFatigue.Solver;

namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    public class DlgFillet : DlgBase
   {
       #region Construction

       private System.ComponentModel.IContainer components;
       private GALDALOR.NMCP.Common.Win.NMCPLabel lblMinorDiameter;
       private GALDALOR.NMCP.Common.Win.NMCPLabel lblFilletRadius;
       private GALDALOR.NMCP.Common.Win.NMCPLabel lblFilletType;
       private GALDALOR.NMCP.Common.Win.NMCPLabel lblGreatDiameter;
       private GALDALOR.NMCP.Common.Win.NMCPLabel lblFlangeThickness;
       private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtGreatDiameter;
       private GALDALOR.NMCP.Common.Win.EnumComboBox cboFilletType;
       private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtFilletRadius;
       private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtFlangeThickness;
       private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtMinorDiameter;
       GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel4;
       GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel3;
       GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel2;
       GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel1;
       /// <summary>
       /// Disposes the designer container only on an explicit dispose, then lets the base dialog
       /// release its own controls.
       /// </summary>
       protected override void Dispose(bool disposing)
       {
           if (disposing && (components != null))
           {
               components.Dispose();
           }
           base.Dispose(disposing);
       }

       /// <summary>
       /// Required method for Designer support - do not modify
       /// the contents of this method with the code editor.
       /// </summary>
       private void InitializeComponent()
      {
          this.lblMinorDiameter = new GALDALOR.NMCP.Common.Win.NMCPLabel();
          this.lblFlangeThickness = new GALDALOR.NMCP.Common.Win.NMCPLabel();
          this.lblFilletRadius = new GALDALOR.NMCP.Common.Win.NMCPLabel();
          this.lblGreatDiameter = new GALDALOR.NMCP.Common.Win.NMCPLabel();
          this.lblFilletType = new GALDALOR.NMCP.Common.Win.NMCPLabel();
          this.txtGreatDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
          this.cboFilletType = new GALDALOR.NMCP.Common.Win.EnumComboBox();
          this.txtMinorDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
          this.txtFlangeThickness = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
          this.txtFilletRadius = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
          this.nmcpLabel1 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
          this.nmcpLabel2 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
          this.nmcpLabel3 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
          this.nmcpLabel4 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
          this.groupBoxOutput.SuspendLayout();
          this.groupBoxInput.SuspendLayout();
          this.SuspendLayout();
          // 
          // groupBoxInput
          // 
          this.groupBoxInput.Controls.Add(this.cboFilletType);
          this.groupBoxInput.Controls.Add(this.txtFilletRadius);
          this.groupBoxInput.Controls.Add(this.txtFlangeThickness);
          this.groupBoxInput.Controls.Add(this.txtMinorDiameter);
          this.groupBoxInput.Controls.Add(this.txtGreatDiameter);
          this.groupBoxInput.Controls.Add(this.lblFilletRadius);
          this.groupBoxInput.Controls.Add(this.lblFilletType);
          this.groupBoxInput.Controls.Add(this.nmcpLabel4);
          this.groupBoxInput.Controls.Add(this.nmcpLabel3);
          this.groupBoxInput.Controls.Add(this.nmcpLabel2);
          this.groupBoxInput.Controls.Add(this.nmcpLabel1);
          this.groupBoxInput.Controls.Add(this.lblGreatDiameter);
          this.groupBoxInput.Controls.Add(this.lblFlangeThickness);
          this.groupBoxInput.Controls.Add(this.lblMinorDiameter);
          this.groupBoxInput.Controls.SetChildIndex(this.btnCalculate, 0);
          this.groupBoxInput.Controls.SetChildIndex(this.lblMinorDiameter, 0);
          this.groupBoxInput.Controls.SetChildIndex(this.lblFlangeThickness, 0);
          this.groupBoxInput.Controls.SetChildIndex(this.lblGreatDiameter, 0);
          this.groupBoxInput.Controls.SetChildIndex(this.nmcpLabel1, 0);
          this.groupBoxInput.Controls.SetChildIndex(this.nmcpLabel2, 0);
          this.groupBoxInput.Controls.SetChildIndex(this.nmcpLabel3, 0);
          this.groupBoxInput.Controls.SetChildIndex(this.nmcpLabel4, 0);
          this.groupBoxInput.Controls.SetChildIndex(this.lblFilletType, 0);
          this.groupBoxInput.Controls.SetChildIndex(this.lblFilletRadius, 0);
          this.groupBoxInput.Controls.SetChildIndex(this.txtGreatDiameter, 0);
          this.groupBoxInput.Controls.SetChildIndex(this.txtMinorDiameter, 0);
          this.groupBoxInput.Controls.SetChildIndex(this.txtFlangeThickness, 0);
          this.groupBoxInput.Controls.SetChildIndex(this.txtFilletRadius, 0);
          this.groupBoxInput.Controls.SetChildIndex(this.cboFilletType, 0);
          // 
          // btnCalculate
          // 
          this.btnCalculate.TabIndex = 5;
          // 
          // txtSCFt
          // 
          this.txtSCFt.ShowUnit = true;
          // 
          // txtCIFhb
          // 
          this.txtCIFhb.ShowUnit = true;
          // 
          // txtCIFht
          // 
          this.txtCIFht.ShowUnit = true;
          // 
          // txtCIFl
          // 
          this.txtCIFl.ShowUnit = true;
          // 
          // txtSCFb
          // 
          this.txtSCFb.ShowUnit = true;
          // 
          // lblMinorDiameter
          // 
          this.lblMinorDiameter.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
          this.lblMinorDiameter.Location = new System.Drawing.Point(16, 63);
          this.lblMinorDiameter.Name = "lblMinorDiameter";
          this.lblMinorDiameter.ShowToolTip = false;
          this.lblMinorDiameter.Size = new System.Drawing.Size(113, 20);
          this.lblMinorDiameter.String = "Minor diameter:";
          this.lblMinorDiameter.TabIndex = 2;
          this.lblMinorDiameter.TabStop = false;
          this.lblMinorDiameter.Tooltip = "";
          // 
          // lblFlangeThickness
          // 
          this.lblFlangeThickness.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
          this.lblFlangeThickness.Location = new System.Drawing.Point(16, 114);
          this.lblFlangeThickness.Name = "lblFlangeThickness";
          this.lblFlangeThickness.ShowToolTip = false;
          this.lblFlangeThickness.Size = new System.Drawing.Size(113, 20);
          this.lblFlangeThickness.String = "Flange thickness:";
          this.lblFlangeThickness.TabIndex = 2;
          this.lblFlangeThickness.TabStop = false;
          this.lblFlangeThickness.Tooltip = "";
          // 
          // lblFilletRadius
          // 
          this.lblFilletRadius.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
          this.lblFilletRadius.Location = new System.Drawing.Point(16, 89);
          this.lblFilletRadius.Name = "lblFilletRadius";
          this.lblFilletRadius.ShowToolTip = false;
          this.lblFilletRadius.Size = new System.Drawing.Size(113, 20);
          this.lblFilletRadius.String = "Fillet radius:";
          this.lblFilletRadius.TabIndex = 2;
          this.lblFilletRadius.TabStop = false;
          this.lblFilletRadius.Tooltip = "";
          // 
          // lblGreatDiameter
          // 
          this.lblGreatDiameter.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
          this.lblGreatDiameter.Location = new System.Drawing.Point(16, 40);
          this.lblGreatDiameter.Name = "lblGreatDiameter";
          this.lblGreatDiameter.ShowToolTip = false;
          this.lblGreatDiameter.Size = new System.Drawing.Size(113, 20);
          this.lblGreatDiameter.String = "Great diameter:";
          this.lblGreatDiameter.TabIndex = 2;
          this.lblGreatDiameter.TabStop = false;
          this.lblGreatDiameter.Tooltip = "";
          // 
          // lblFilletType
          // 
          this.lblFilletType.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
          this.lblFilletType.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.lblFilletType.Location = new System.Drawing.Point(16, 16);
          this.lblFilletType.Name = "lblFilletType";
          this.lblFilletType.ShowToolTip = false;
          this.lblFilletType.Size = new System.Drawing.Size(113, 20);
          this.lblFilletType.String = "Fillet type:";
          this.lblFilletType.TabIndex = 2;
          this.lblFilletType.TabStop = false;
          this.lblFilletType.Tooltip = "";
          // 
          // txtGreatDiameter
          // 
          this.txtGreatDiameter.Decimals = 1;
          this.txtGreatDiameter.EditWidth = 49;
          this.txtGreatDiameter.Font = new System.Drawing.Font("Verdana", 8.25F);
          this.txtGreatDiameter.ForceNumeric = true;
          this.txtGreatDiameter.ForeColor = System.Drawing.Color.Black;
          this.txtGreatDiameter.FormatType = "";
          this.txtGreatDiameter.Location = new System.Drawing.Point(203, 40);
          this.txtGreatDiameter.LockNumericInput = false;
          this.txtGreatDiameter.Maximum = 1000000000;
          this.txtGreatDiameter.Minimum = 0;
          this.txtGreatDiameter.Name = "txtGreatDiameter";
          this.txtGreatDiameter.Physical = "";
          this.txtGreatDiameter.RangeCheck = false;
          this.txtGreatDiameter.RangeCheckWarningText = "";
          this.txtGreatDiameter.ReadOnly = false;
          this.txtGreatDiameter.ScientificFormat = false;
          this.txtGreatDiameter.ShowToolTip = false;
          this.txtGreatDiameter.ShowUnit = true;
          this.txtGreatDiameter.Size = new System.Drawing.Size(99, 21);
          this.txtGreatDiameter.StorageUnit = "";
          this.txtGreatDiameter.TabIndex = 1;
          this.txtGreatDiameter.Unit = "[mm]";
          this.txtGreatDiameter.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
          this.txtGreatDiameter.UnitOffset = 5;
          this.txtGreatDiameter.Value = 0;
          // 
          // cboFilletType
          // 
          this.cboFilletType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          this.cboFilletType.FormattingEnabled = true;
          this.cboFilletType.Location = new System.Drawing.Point(154, 16);
          this.cboFilletType.Name = "cboFilletType";
          this.cboFilletType.Size = new System.Drawing.Size(137, 21);
          this.cboFilletType.TabIndex = 0;
          this.cboFilletType.SelectedIndexChanged += new System.EventHandler(this.cboFilletType_SelectedIndexChanged);
          // 
          // txtMinorDiameter
          // 
          this.txtMinorDiameter.Decimals = 1;
          this.txtMinorDiameter.EditWidth = 49;
          this.txtMinorDiameter.Font = new System.Drawing.Font("Verdana", 8.25F);
          this.txtMinorDiameter.ForceNumeric = true;
          this.txtMinorDiameter.ForeColor = System.Drawing.Color.Black;
          this.txtMinorDiameter.FormatType = "";
          this.txtMinorDiameter.Location = new System.Drawing.Point(203, 64);
          this.txtMinorDiameter.LockNumericInput = false;
          this.txtMinorDiameter.Maximum = 1000000000;
          this.txtMinorDiameter.Minimum = 0;
          this.txtMinorDiameter.Name = "txtMinorDiameter";
          this.txtMinorDiameter.Physical = "";
          this.txtMinorDiameter.RangeCheck = false;
          this.txtMinorDiameter.RangeCheckWarningText = "";
          this.txtMinorDiameter.ReadOnly = true;
          this.txtMinorDiameter.ScientificFormat = false;
          this.txtMinorDiameter.ShowToolTip = false;
          this.txtMinorDiameter.ShowUnit = true;
          this.txtMinorDiameter.Size = new System.Drawing.Size(99, 21);
          this.txtMinorDiameter.StorageUnit = "";
          this.txtMinorDiameter.TabIndex = 2;
          this.txtMinorDiameter.Unit = "[mm]";
          this.txtMinorDiameter.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
          this.txtMinorDiameter.UnitOffset = 5;
          this.txtMinorDiameter.Value = 0;
          // 
          // txtFlangeThickness
          // 
          this.txtFlangeThickness.Decimals = 1;
          this.txtFlangeThickness.EditWidth = 49;
          this.txtFlangeThickness.Font = new System.Drawing.Font("Verdana", 8.25F);
          this.txtFlangeThickness.ForceNumeric = true;
          this.txtFlangeThickness.ForeColor = System.Drawing.Color.Black;
          this.txtFlangeThickness.FormatType = "";
          this.txtFlangeThickness.Location = new System.Drawing.Point(203, 115);
          this.txtFlangeThickness.LockNumericInput = false;
          this.txtFlangeThickness.Maximum = 1000000000;
          this.txtFlangeThickness.Minimum = 0;
          this.txtFlangeThickness.Name = "txtFlangeThickness";
          this.txtFlangeThickness.Physical = "";
          this.txtFlangeThickness.RangeCheck = false;
          this.txtFlangeThickness.RangeCheckWarningText = "";
          this.txtFlangeThickness.ReadOnly = false;
          this.txtFlangeThickness.ScientificFormat = false;
          this.txtFlangeThickness.ShowToolTip = false;
          this.txtFlangeThickness.ShowUnit = true;
          this.txtFlangeThickness.Size = new System.Drawing.Size(99, 21);
          this.txtFlangeThickness.StorageUnit = "";
          this.txtFlangeThickness.TabIndex = 4;
          this.txtFlangeThickness.Unit = "[mm]";
          this.txtFlangeThickness.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
          this.txtFlangeThickness.UnitOffset = 5;
          this.txtFlangeThickness.Value = 0;
          // 
          // txtFilletRadius
          // 
          this.txtFilletRadius.Decimals = 1;
          this.txtFilletRadius.EditWidth = 49;
          this.txtFilletRadius.Font = new System.Drawing.Font("Verdana", 8.25F);
          this.txtFilletRadius.ForceNumeric = true;
          this.txtFilletRadius.ForeColor = System.Drawing.Color.Black;
          this.txtFilletRadius.FormatType = "";
          this.txtFilletRadius.Location = new System.Drawing.Point(203, 89);
          this.txtFilletRadius.LockNumericInput = false;
          this.txtFilletRadius.Maximum = 1000000000;
          this.txtFilletRadius.Minimum = 0;
          this.txtFilletRadius.Name = "txtFilletRadius";
          this.txtFilletRadius.Physical = "";
          this.txtFilletRadius.RangeCheck = false;
          this.txtFilletRadius.RangeCheckWarningText = "";
          this.txtFilletRadius.ReadOnly = false;
          this.txtFilletRadius.ScientificFormat = false;
          this.txtFilletRadius.ShowToolTip = false;
          this.txtFilletRadius.ShowUnit = true;
          this.txtFilletRadius.Size = new System.Drawing.Size(99, 21);
          this.txtFilletRadius.StorageUnit = "";
          this.txtFilletRadius.TabIndex = 3;
          this.txtFilletRadius.Unit = "[mm]";
          this.txtFilletRadius.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
          this.txtFilletRadius.UnitOffset = 5;
          this.txtFilletRadius.Value = 0;
          // 
          // nmcpLabel1
          // 
          this.nmcpLabel1.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
          this.nmcpLabel1.Location = new System.Drawing.Point(165, 41);
          this.nmcpLabel1.Name = "nmcpLabel1";
          this.nmcpLabel1.ShowToolTip = false;
          this.nmcpLabel1.Size = new System.Drawing.Size(32, 20);
          this.nmcpLabel1.String = "D = ";
          this.nmcpLabel1.TabIndex = 2;
          this.nmcpLabel1.TabStop = false;
          this.nmcpLabel1.Tooltip = "";
          // 
          // nmcpLabel2
          // 
          this.nmcpLabel2.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
          this.nmcpLabel2.Location = new System.Drawing.Point(165, 64);
          this.nmcpLabel2.Name = "nmcpLabel2";
          this.nmcpLabel2.ShowToolTip = false;
          this.nmcpLabel2.Size = new System.Drawing.Size(32, 20);
          this.nmcpLabel2.String = "d = ";
          this.nmcpLabel2.TabIndex = 2;
          this.nmcpLabel2.TabStop = false;
          this.nmcpLabel2.Tooltip = "";
          // 
          // nmcpLabel3
          // 
          this.nmcpLabel3.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
          this.nmcpLabel3.Location = new System.Drawing.Point(165, 89);
          this.nmcpLabel3.Name = "nmcpLabel3";
          this.nmcpLabel3.ShowToolTip = false;
          this.nmcpLabel3.Size = new System.Drawing.Size(32, 20);
          this.nmcpLabel3.String = "r = ";
          this.nmcpLabel3.TabIndex = 2;
          this.nmcpLabel3.TabStop = false;
          this.nmcpLabel3.Tooltip = "";
          // 
          // nmcpLabel4
          // 
          this.nmcpLabel4.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
          this.nmcpLabel4.Location = new System.Drawing.Point(165, 114);
          this.nmcpLabel4.Name = "nmcpLabel4";
          this.nmcpLabel4.ShowToolTip = false;
          this.nmcpLabel4.Size = new System.Drawing.Size(32, 20);
          this.nmcpLabel4.String = "t = ";
          this.nmcpLabel4.TabIndex = 2;
          this.nmcpLabel4.TabStop = false;
          this.nmcpLabel4.Tooltip = "";
          // 
          // DlgFillet
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.ClientSize = new System.Drawing.Size(409, 625);
          this.Name = "DlgFillet";
          this.Text = "Shoulder fillets or flange fillets";
          this.groupBoxOutput.ResumeLayout(false);
          this.groupBoxInput.ResumeLayout(false);
          this.ResumeLayout(false);

        }

      #endregion

        #region Construction
     
       public DlgFillet(LoadCase dm)
       {
           InitializeComponent();
           // Every edit and calculation below goes to this clone, not to dm itself.
           _tempDm = dm.Clone();

           this.txtGreatDiameter.Leave += new EventHandler(SetDefaultValue);
           this.txtFilletRadius.Leave += new EventHandler(SetDefaultValue);
           this.txtFlangeThickness.Leave += new EventHandler(SetDefaultValue);

           // Runs after the Leave handlers are attached, so the fields filled here already have
           // them.
           InitialForm();
           this.lblGreatDiameter.ShowToolTip = this.lblMinorDiameter.ShowToolTip
                = this.lblFilletRadius.ShowToolTip = this.lblFlangeThickness.ShowToolTip = true;
           this.lblGreatDiameter.Tooltip = "Bigger diameter in way of notch";
           this.lblMinorDiameter.Tooltip = "Minimum shaft diameter at notch";
           this.lblFilletRadius.Tooltip = "Notch radius";
           this.lblFlangeThickness.Tooltip = "Thickness"; 
       }
     
       public override void InitialForm()
       {
           this.pictureBoxDrawing.Image = Properties.Resources.NotchFillet;
           
           // Minor diameter is read-only and always shows the load case's Dout, and it is never
           // written back.
           this.txtMinorDiameter.Value = _tempDm.Dout;

           this.cboFilletType.Items.Clear();
           this.cboFilletType.Items.Add("Flange Fillet");
           this.cboFilletType.Items.Add("Shoulder Fillet");
           this.cboFilletType.Items.Add("Multiradii Transition");  

           // A null type counts as the first item; a stored text matching none of the three items
           // gives -1.
           int index = (_tempDm.NotchTypeInformation == null) ? 0 : this.cboFilletType.Items.IndexOf(_tempDm.NotchTypeInformation);
           // Selecting item 0 first guarantees a valid selection and a type-change handler run,
           // even when index is -1. For a stored "Shoulder Fillet", index is 1, so the handler
           // runs for Flange Fillet and then for Shoulder Fillet.
           this.cboFilletType.SelectedIndex = 0;
           
           // Stored D, r and t are loaded only when the stored type is recognised, and after the
           // selection, so the handler's zeroing does not replace them.
           if (index != -1)
           {
               this.cboFilletType.SelectedIndex = index;

               this.txtGreatDiameter.Value = _tempDm.Df;
               this.txtFilletRadius.Value = _tempDm.R;
               this.txtFlangeThickness.Value = _tempDm.T;
           }
       }

       #endregion

        #region Events

        public override void btnCalculate_Click(object sender, EventArgs e)
        {
            _tempDm.Df = txtGreatDiameter.Value;
            _tempDm.R = txtFilletRadius.Value;
            _tempDm.T = txtFlangeThickness.Value;

            // The type is saved as the combo text, the same form that InitialForm looks up by
            // IndexOf.
            _tempDm.NotchTypeInformation = this.cboFilletType.Text;
            this.CalculateFactors(_tempDm);
        }

        /// <summary>
        /// Item texts must match the strings added in InitialForm exactly, or no branch applies and
        /// the editable state stays as it was.
        /// </summary>
        private void cboFilletType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cboFilletType.Text == "Shoulder Fillet")
            {
                this.txtFlangeThickness.ReadOnly = true;
                // Zeroed so a thickness left over from a flange fillet is not sent to the
                // calculation.
                this.txtFlangeThickness.Value = 0;
                this.txtGreatDiameter.ReadOnly = false;
                this.txtFilletRadius.ReadOnly = false;
            }

            if (this.cboFilletType.Text == "Flange Fillet")
            {
                this.txtFlangeThickness.ReadOnly = false;
                this.txtGreatDiameter.ReadOnly = false;
                this.txtFilletRadius.ReadOnly = false;
            }

            // Only thickness stays editable. D and r are cleared to 0, so Calculate stores 0 for
            // both.
            if (this.cboFilletType.Text == "Multiradii Transition")
            {
                this.txtFlangeThickness.ReadOnly = false;
                this.txtGreatDiameter.ReadOnly = true;
                this.txtGreatDiameter.Value = 0;
                this.txtFilletRadius.ReadOnly = true;
                this.txtFilletRadius.Value = 0;
            }
        }

        #endregion
   }
}
