/*
 * Lets the user choose a spline type for the result of dm.Clone() and passes it to
 * CalculateFactors. InitialForm lists three type strings and selects the saved one. The selection
 * handler shows the drawing for that type. The calculate handler stores the chosen text back into
 * NotchTypeInformation.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using GALDALOR.NMCP.ShaftFatigue.Data;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    public class DlgSplines : DlgBase
    {
        public DlgSplines(LoadCase dm)
        {
            InitializeComponent();

            _tempDm = (dm).Clone();
            InitialForm();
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
            this.cboSplineType = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.lblSplineType = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.groupBoxOutput.SuspendLayout();
            this.groupBoxInput.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxInput
            // 
            this.groupBoxInput.Controls.Add( this.cboSplineType );
            this.groupBoxInput.Controls.Add( this.lblSplineType );
            this.groupBoxInput.Controls.SetChildIndex( this.btnCalculate, 0 );
            this.groupBoxInput.Controls.SetChildIndex( this.lblSplineType, 0 );
            this.groupBoxInput.Controls.SetChildIndex( this.cboSplineType, 0 );
            this.btnCalculate.TabIndex = 1;
            this.txtSCFt.ShowUnit = true;
            this.txtCIFhb.ShowUnit = true;
            this.txtCIFht.ShowUnit = true;
            this.txtCIFl.ShowUnit = true;
            this.txtSCFb.ShowUnit = true;
            // 
            // cboSplineType
            // 
            this.cboSplineType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSplineType.FormattingEnabled = true;
            this.cboSplineType.Location = new System.Drawing.Point( 124, 19 );
            this.cboSplineType.Name = "cboSplineType";
            this.cboSplineType.Size = new System.Drawing.Size( 168, 21 );
            this.cboSplineType.TabIndex = 0;
            this.cboSplineType.SelectedIndexChanged += new System.EventHandler( this.cboSplineType_SelectedIndexChanged );
            // 
            // lblSplineType
            // 
            this.lblSplineType.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Middle;
            this.lblSplineType.Font = new System.Drawing.Font( "Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
            this.lblSplineType.Location = new System.Drawing.Point( 16, 19 );
            this.lblSplineType.Name = "lblSplineType";
            this.lblSplineType.Size = new System.Drawing.Size( 113, 20 );
            this.lblSplineType.String = "Spline type:";
            this.lblSplineType.TabIndex = 4;
            this.lblSplineType.TabStop = false;
            // 
            // DlgSplines
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.ClientSize = new System.Drawing.Size( 409, 625 );
            this.Name = "DlgSplines";
            this.Text = "Splines";
            this.groupBoxOutput.ResumeLayout( false );
            this.groupBoxInput.ResumeLayout( false );
            this.ResumeLayout( false );

        }

        private EnumComboBox cboSplineType;
        private NMCPLabel lblSplineType;

        #endregion

        public override void InitialForm()
        {

            pictureBoxDrawing.Image = Properties.Resources.NotchSplineInvolute;
            
            cboSplineType.Items.Clear();
            cboSplineType.Items.Add("Involute spline");
            cboSplineType.Items.Add("Non-involute spline");
            cboSplineType.Items.Add("Non-involute trapezodial spline");

            // A null type selects the first item. A saved text missing from the list gives -1, so
            // the first item stays selected.
            int index = _tempDm.NotchTypeInformation == null ? 0 : cboSplineType.Items.IndexOf(_tempDm.NotchTypeInformation);
            cboSplineType.SelectedIndex = 0;
            if (index != -1)
            {
                cboSplineType.SelectedIndex = index;
            }
        }

        public override void btnCalculate_Click( object sender, System.EventArgs e )
        {
            // The stored text is matched against the list when the dialog reopens, so it must stay
            // equal to the strings added in InitialForm.
            _tempDm.NotchTypeInformation = cboSplineType.Text;
            CalculateFactors( _tempDm );
        }

        /// <summary>
        /// Each listed text maps to exactly one drawing. Any other text leaves the current image
        /// unchanged.
        /// </summary>
        private void cboSplineType_SelectedIndexChanged( object sender, EventArgs e )
        {
            if ( cboSplineType.Text == "Involute spline" )
                pictureBoxDrawing.Image = Properties.Resources.NotchSplineInvolute;

            if ( cboSplineType.Text == "Non-involute spline") 
                pictureBoxDrawing.Image = Properties.Resources.NotchSplineParallell;

            if ( cboSplineType.Text == "Non-involute trapezodial spline")
                pictureBoxDrawing.Image = Properties.Resources.NotchSplineTrapezodial;
        }
    }
}
