/*
 * Edits shrink-fit notch input on the result of dm.Clone(), kept in _tempDm and filled from the
 * form before CalculateFactors is called. The constructor builds the controls, stores the clone,
 * hooks Leave handlers and calls InitialForm. InitialForm lists the shrink-fit types, restores the
 * saved type, d1 and radius, and hides the SCF output rows by moving the CIF rows into their
 * places. Picking a type swaps the drawing and locks or unlocks d1 and radius. btnCalculate_Click
 * writes every field back into the clone.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using GALDALOR.NMCP.ShaftFatigue.Data;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    public class DlgShrinkfit : DlgBase
    {
        public DlgShrinkfit(LoadCase dm)
        {
            InitializeComponent();

            // InitialForm reads _tempDm, so the clone must be stored before that call.
            _tempDm = ( dm ).Clone();
            txtD1.Leave += new EventHandler(SetDefaultValue);
            txtFilletRadius.Leave += new EventHandler(SetDefaultValue);
            InitialForm();
            lblMinorDiameter.ShowToolTip = lblFilletRadius.ShowToolTip = lblMinorDiameter1.ShowToolTip = true;

            lblMinorDiameter1.Tooltip = "Minor diameter";
            lblMinorDiameter.Tooltip = "Minimum shaft diameter at notch";
            lblFilletRadius.Tooltip = "Notch radius";
        }

        #region Windows Form Designer generated code
        private IContainer components = null;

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
            this.cboShrinkFitType = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.txtFilletRadius = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtD1 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtMinorDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblFilletRadius = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblShrinkFitType = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblMinorDiameter = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblMinorDiameter1 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblR = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblD0 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblD1 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.groupBoxOutput.SuspendLayout();
            this.groupBoxInput.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxOutput
            // 
            this.groupBoxOutput.Size = new System.Drawing.Size( 397, 91 );
            // 
            // groupBoxInput
            // 
            this.groupBoxInput.Controls.Add( this.lblD1 );
            this.groupBoxInput.Controls.Add( this.lblD0 );
            this.groupBoxInput.Controls.Add( this.lblR );
            this.groupBoxInput.Controls.Add( this.cboShrinkFitType );
            this.groupBoxInput.Controls.Add( this.txtFilletRadius );
            this.groupBoxInput.Controls.Add( this.lblShrinkFitType );
            this.groupBoxInput.Controls.Add( this.lblMinorDiameter1 );
            this.groupBoxInput.Controls.Add( this.txtD1 );
            this.groupBoxInput.Controls.Add( this.txtMinorDiameter );
            this.groupBoxInput.Controls.Add( this.lblMinorDiameter );
            this.groupBoxInput.Controls.Add( this.lblFilletRadius );
            this.groupBoxInput.Controls.SetChildIndex( this.btnCalculate, 0 );
            this.groupBoxInput.Controls.SetChildIndex( this.lblFilletRadius, 0 );
            this.groupBoxInput.Controls.SetChildIndex( this.lblMinorDiameter, 0 );
            this.groupBoxInput.Controls.SetChildIndex( this.txtMinorDiameter, 0 );
            this.groupBoxInput.Controls.SetChildIndex( this.txtD1, 0 );
            this.groupBoxInput.Controls.SetChildIndex( this.lblMinorDiameter1, 0 );
            this.groupBoxInput.Controls.SetChildIndex( this.lblShrinkFitType, 0 );
            this.groupBoxInput.Controls.SetChildIndex( this.txtFilletRadius, 0 );
            this.groupBoxInput.Controls.SetChildIndex( this.cboShrinkFitType, 0 );
            this.groupBoxInput.Controls.SetChildIndex( this.lblR, 0 );
            this.groupBoxInput.Controls.SetChildIndex( this.lblD0, 0 );
            this.groupBoxInput.Controls.SetChildIndex( this.lblD1, 0 );
            this.btnCalculate.TabIndex = 4;
            this.txtSCFt.ShowUnit = true;
            this.txtCIFhb.ShowUnit = true;
            this.txtCIFht.ShowUnit = true;
            this.txtCIFl.ShowUnit = true;
            this.txtSCFb.ShowUnit = true;
            // 
            // cboShrinkFitType
            // 
            this.cboShrinkFitType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboShrinkFitType.FormattingEnabled = true;
            this.cboShrinkFitType.Location = new System.Drawing.Point( 165, 16 );
            this.cboShrinkFitType.Name = "cboShrinkFitType";
            this.cboShrinkFitType.Size = new System.Drawing.Size( 137, 21 );
            this.cboShrinkFitType.TabIndex = 0;
            this.cboShrinkFitType.SelectedIndexChanged += new System.EventHandler( this.cboShrinkFitType_SelectedIndexChanged );
            // 
            // txtFilletRadius
            // 
            this.txtFilletRadius.Decimals = 1;
            this.txtFilletRadius.EditWidth = 49;
            this.txtFilletRadius.Font = new System.Drawing.Font( "Verdana", 8.25F );
            this.txtFilletRadius.ForceNumeric = true;
            this.txtFilletRadius.ForeColor = System.Drawing.Color.Black;
            this.txtFilletRadius.FormatType = "";
            this.txtFilletRadius.Location = new System.Drawing.Point( 203, 97 );
            this.txtFilletRadius.LockNumericInput = false;
            this.txtFilletRadius.Maximum = 1000000000D;
            this.txtFilletRadius.Minimum = 0D;
            this.txtFilletRadius.Name = "txtFilletRadius";
            this.txtFilletRadius.Physical = "";
            this.txtFilletRadius.RangeCheck = false;
            this.txtFilletRadius.RangeCheckWarningText = "";
            this.txtFilletRadius.ReadOnly = false;
            this.txtFilletRadius.ScientificFormat = false;
            this.txtFilletRadius.ShowToolTip = false;
            this.txtFilletRadius.ShowUnit = true;
            this.txtFilletRadius.Size = new System.Drawing.Size( 99, 21 );
            this.txtFilletRadius.StorageUnit = "";
            this.txtFilletRadius.TabIndex = 3;
            this.txtFilletRadius.Unit = "[mm]";
            this.txtFilletRadius.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtFilletRadius.UnitOffset = 5;
            this.txtFilletRadius.Value = 0D;
            // 
            // txtD1
            // 
            this.txtD1.Decimals = 1;
            this.txtD1.EditWidth = 49;
            this.txtD1.Font = new System.Drawing.Font( "Verdana", 8.25F );
            this.txtD1.ForceNumeric = true;
            this.txtD1.ForeColor = System.Drawing.Color.Black;
            this.txtD1.FormatType = "";
            this.txtD1.Location = new System.Drawing.Point( 203, 70 );
            this.txtD1.LockNumericInput = false;
            this.txtD1.Maximum = 1000000000D;
            this.txtD1.Minimum = 0D;
            this.txtD1.Name = "txtD1";
            this.txtD1.Physical = "";
            this.txtD1.RangeCheck = false;
            this.txtD1.RangeCheckWarningText = "";
            this.txtD1.ReadOnly = false;
            this.txtD1.ScientificFormat = false;
            this.txtD1.ShowToolTip = false;
            this.txtD1.ShowUnit = true;
            this.txtD1.Size = new System.Drawing.Size( 99, 21 );
            this.txtD1.StorageUnit = "";
            this.txtD1.TabIndex = 2;
            this.txtD1.Unit = "[mm]";
            this.txtD1.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtD1.UnitOffset = 5;
            this.txtD1.Value = 0D;
            // 
            // txtMinorDiameter
            // 
            this.txtMinorDiameter.Decimals = 1;
            this.txtMinorDiameter.EditWidth = 49;
            this.txtMinorDiameter.Font = new System.Drawing.Font( "Verdana", 8.25F );
            this.txtMinorDiameter.ForceNumeric = true;
            this.txtMinorDiameter.ForeColor = System.Drawing.Color.Black;
            this.txtMinorDiameter.FormatType = "";
            this.txtMinorDiameter.Location = new System.Drawing.Point( 203, 43 );
            this.txtMinorDiameter.LockNumericInput = false;
            this.txtMinorDiameter.Maximum = 1000000000D;
            this.txtMinorDiameter.Minimum = 0D;
            this.txtMinorDiameter.Name = "txtMinorDiameter";
            this.txtMinorDiameter.Physical = "";
            this.txtMinorDiameter.RangeCheck = false;
            this.txtMinorDiameter.RangeCheckWarningText = "";
            this.txtMinorDiameter.ReadOnly = true;
            this.txtMinorDiameter.ScientificFormat = false;
            this.txtMinorDiameter.ShowToolTip = false;
            this.txtMinorDiameter.ShowUnit = true;
            this.txtMinorDiameter.Size = new System.Drawing.Size( 99, 21 );
            this.txtMinorDiameter.StorageUnit = "";
            this.txtMinorDiameter.TabIndex = 1;
            this.txtMinorDiameter.Unit = "[mm]";
            this.txtMinorDiameter.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtMinorDiameter.UnitOffset = 5;
            this.txtMinorDiameter.Value = 0D;
            // 
            // lblFilletRadius
            // 
            this.lblFilletRadius.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Middle;
            this.lblFilletRadius.Location = new System.Drawing.Point( 16, 97 );
            this.lblFilletRadius.Name = "lblFilletRadius";
            this.lblFilletRadius.ShowToolTip = false;
            this.lblFilletRadius.Size = new System.Drawing.Size( 113, 20 );
            this.lblFilletRadius.String = "Fillet radius:";
            this.lblFilletRadius.TabIndex = 11;
            this.lblFilletRadius.TabStop = false;
            this.lblFilletRadius.Tooltip = "";
            // 
            // lblShrinkFitType
            // 
            this.lblShrinkFitType.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Middle;
            this.lblShrinkFitType.Font = new System.Drawing.Font( "Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
            this.lblShrinkFitType.Location = new System.Drawing.Point( 16, 16 );
            this.lblShrinkFitType.Name = "lblShrinkFitType";
            this.lblShrinkFitType.ShowToolTip = false;
            this.lblShrinkFitType.Size = new System.Drawing.Size( 113, 20 );
            this.lblShrinkFitType.String = "Shrink fit type:";
            this.lblShrinkFitType.TabIndex = 7;
            this.lblShrinkFitType.TabStop = false;
            this.lblShrinkFitType.Tooltip = "";
            // 
            // lblMinorDiameter
            // 
            this.lblMinorDiameter.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Middle;
            this.lblMinorDiameter.Location = new System.Drawing.Point( 16, 43 );
            this.lblMinorDiameter.Name = "lblMinorDiameter";
            this.lblMinorDiameter.ShowToolTip = false;
            this.lblMinorDiameter.Size = new System.Drawing.Size( 113, 20 );
            this.lblMinorDiameter.String = "Minor diameter:";
            this.lblMinorDiameter.TabIndex = 8;
            this.lblMinorDiameter.TabStop = false;
            this.lblMinorDiameter.Tooltip = "";
            // 
            // lblMinorDiameter1
            // 
            this.lblMinorDiameter1.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Middle;
            this.lblMinorDiameter1.Location = new System.Drawing.Point( 16, 70 );
            this.lblMinorDiameter1.Name = "lblMinorDiameter1";
            this.lblMinorDiameter1.ShowToolTip = false;
            this.lblMinorDiameter1.Size = new System.Drawing.Size( 113, 20 );
            this.lblMinorDiameter1.String = "Minor diameter:";
            this.lblMinorDiameter1.TabIndex = 10;
            this.lblMinorDiameter1.TabStop = false;
            this.lblMinorDiameter1.Tooltip = "";
            // 
            // lblR
            // 
            this.lblR.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Middle;
            this.lblR.Location = new System.Drawing.Point( 165, 97 );
            this.lblR.Name = "lblR";
            this.lblR.ShowToolTip = false;
            this.lblR.Size = new System.Drawing.Size( 32, 20 );
            this.lblR.String = "r = ";
            this.lblR.TabIndex = 14;
            this.lblR.TabStop = false;
            this.lblR.Tooltip = "";
            // 
            // lblD0
            // 
            this.lblD0.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Middle;
            this.lblD0.Location = new System.Drawing.Point( 165, 43 );
            this.lblD0.Name = "lblD0";
            this.lblD0.ShowToolTip = false;
            this.lblD0.Size = new System.Drawing.Size( 32, 20 );
            this.lblD0.String = "d = ";
            this.lblD0.TabIndex = 15;
            this.lblD0.TabStop = false;
            this.lblD0.Tooltip = "";
            // 
            // lblD1
            // 
            this.lblD1.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Middle;
            this.lblD1.Location = new System.Drawing.Point( 165, 70 );
            this.lblD1.Name = "lblD1";
            this.lblD1.ShowToolTip = false;
            this.lblD1.Size = new System.Drawing.Size( 32, 20 );
            this.lblD1.String = "d1 = ";
            this.lblD1.TabIndex = 16;
            this.lblD1.TabStop = false;
            this.lblD1.Tooltip = "";
            // 
            // DlgShrinkfit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.ClientSize = new System.Drawing.Size( 409, 625 );
            this.Name = "DlgShrinkfit";
            this.Text = "Shrink fits";
            this.groupBoxOutput.ResumeLayout( false );
            this.groupBoxInput.ResumeLayout( false );
            this.ResumeLayout( false );

        }

        private EnumComboBox cboShrinkFitType;
        private TextBoxNumeric txtFilletRadius;
        private TextBoxNumeric txtD1;
        private TextBoxNumeric txtMinorDiameter;
        private NMCPLabel lblFilletRadius;
        private NMCPLabel lblShrinkFitType;
        private NMCPLabel lblMinorDiameter;
        private NMCPLabel lblMinorDiameter1;
        private NMCPLabel lblR;
        private NMCPLabel lblD1;
        private NMCPLabel lblD0;

        #endregion

        public override void InitialForm()
        {
            pictureBoxDrawing.Image = Properties.Resources.NotchShrinkFitKeyway;
            txtMinorDiameter.Value = _tempDm.Dout;
            
            cboShrinkFitType.Items.Clear();
            cboShrinkFitType.Items.Add("With one keyway");
            cboShrinkFitType.Items.Add("With two keyway");
            cboShrinkFitType.Items.Add("Keyless");
            cboShrinkFitType.Items.Add("With relief");


            // A null type maps to item 0, and a type text not in the list gives -1. For example, a
            // saved "Keyless" gives 2 and restores d1 and r. An unknown text leaves the first item
            // selected and the boxes unchanged.
            int index = _tempDm.NotchTypeInformation ==null?0:cboShrinkFitType.Items.IndexOf(_tempDm.NotchTypeInformation);
            // Setting SelectedIndex runs cboShrinkFitType_SelectedIndexChanged, and for keyway or
            // keyless types that handler zeroes d1 and r. The saved values are written after the
            // selection, so the handler does not wipe them.
            cboShrinkFitType.SelectedIndex = 0;
            if (index != -1)
            {
                cboShrinkFitType.SelectedIndex = index;
                txtD1.Value = _tempDm.D1;
                txtFilletRadius.Value = _tempDm.R;
            }

            // The CIF rows move up one slot each. CIFhb takes CIFl's place, CIFht takes SCFb's and
            // CIFl takes SCFt's. CIFl's location is read before it is overwritten, so this order
            // must be kept.
            lblSCFt.Visible = lblSCFb.Visible = unitSCFt.Visible = unitSCFb.Visible = txtSCFt.Visible = txtSCFb.Visible = false;
            lblCIFhb.Location = lblCIFl.Location;
            unitCIFhb.Location = unitCIFl.Location;
            txtCIFhb.Location = txtCIFl.Location;
            lblCIFht.Location = lblSCFb.Location;
            unitCIFht.Location = unitSCFb.Location;
            txtCIFht.Location = txtSCFb.Location;
            lblCIFl.Location = lblSCFt.Location;
            unitCIFl.Location = unitSCFt.Location;
            txtCIFl.Location = txtSCFt.Location;

            AdjustSize();
        }

        public override void btnCalculate_Click( object sender, System.EventArgs e )
        {
            _tempDm.Dout = txtMinorDiameter.Value;
            _tempDm.R = txtFilletRadius.Value;
            _tempDm.D1 = txtD1.Value;
            // The type is stored as the displayed text. InitialForm finds it again with IndexOf,
            // so the strings added to the list and the ones compared in the handler must stay
            // identical.
            _tempDm.NotchTypeInformation = cboShrinkFitType.Text;
            CalculateFactors( _tempDm );
        }

        private void cboShrinkFitType_SelectedIndexChanged( object sender, EventArgs e )
        {
            // Both keyway types and the keyless type lock d1 and r and reset them to 0. Only "With
            // relief" makes them editable, and it keeps whatever values they already hold.
            if ( cboShrinkFitType.Text == "With one keyway" || cboShrinkFitType.Text == "With two keyway" ) 
            {
                pictureBoxDrawing.Image = Properties.Resources.NotchShrinkFitKeyway;
                txtFilletRadius.ReadOnly = true;
                txtFilletRadius.Value = 0;
                txtD1.ReadOnly = true;
                txtD1.Value = 0;
            }

            if ( cboShrinkFitType.Text == "Keyless" )
            {
                pictureBoxDrawing.Image = Properties.Resources.NotchShrinkFitKeyless;
                txtFilletRadius.ReadOnly = true;
                txtFilletRadius.Value = 0;
                txtD1.ReadOnly = true;
                txtD1.Value = 0;
            }

            if ( cboShrinkFitType.Text == "With relief" )
            {
                pictureBoxDrawing.Image = Properties.Resources.NotchShrinkFitWithRelief;
                txtFilletRadius.ReadOnly = false;
                txtD1.ReadOnly = false;
            }
        }
    }
}
