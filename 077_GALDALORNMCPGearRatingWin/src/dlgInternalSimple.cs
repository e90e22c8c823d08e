/*
 * Shows the simplified factor K_v for slow-speed gears, computed by ClassNote_41_2.K_v_Simple, and
 * warns when that method reports that it does not apply. Nothing is written back to the model.
 * Callers read the result through CalculatedKv after the dialog closes.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;
using WM = GALDALOR.NMCP.WorkflowManager.Models;

#endregion

namespace GALDALOR.NMCP.GearRating.Win
{
    public class dlgInternalSimple : Form
    {
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;
        private NMCPLabel lbComment1;
        private NMCPLabel lbComment2;
        private NMCPLabel lbCalculated;
        private TextBoxNumeric txtCalculatedKv;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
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
            this.lbComment1 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbComment2 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbCalculated = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtCalculatedKv = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbComment1
            // 
            this.lbComment1.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lbComment1.Location = new System.Drawing.Point( 77, 12 );
            this.lbComment1.Name = "lbComment1";
            this.lbComment1.Size = new System.Drawing.Size( 250, 21 );
            this.lbComment1.String = "v>10 m/s or z|31|1*v>500";
            this.lbComment1.TabIndex = 3;
            this.lbComment1.TabStop = false;
            // 
            // lbComment2
            // 
            this.lbComment2.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lbComment2.Location = new System.Drawing.Point( 77, 39 );
            this.lbComment2.Name = "lbComment2";
            this.lbComment2.Size = new System.Drawing.Size( 250, 21 );
            this.lbComment2.String = "The method is not considered usable";
            this.lbComment2.TabIndex = 4;
            this.lbComment2.TabStop = false;
            // 
            // lbCalculated
            // 
            this.lbCalculated.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lbCalculated.Location = new System.Drawing.Point( 12, 66 );
            this.lbCalculated.Name = "lbCalculated";
            this.lbCalculated.Size = new System.Drawing.Size( 256, 21 );
            this.lbCalculated.String = "Simplified factor for slow speed gears K|3v";
            this.lbCalculated.TabIndex = 5;
            this.lbCalculated.TabStop = false;
            // 
            // txtCalculatedKv
            // 
            this.txtCalculatedKv.Decimals = 2;
            this.txtCalculatedKv.EditWidth = 64;
            this.txtCalculatedKv.Font = new System.Drawing.Font( "Verdana", 8.25F );
            this.txtCalculatedKv.ForeColor = System.Drawing.Color.Black;
            this.txtCalculatedKv.Location = new System.Drawing.Point( 297, 66 );
            this.txtCalculatedKv.LockNumericInput = false;
            this.txtCalculatedKv.Maximum = 0;
            this.txtCalculatedKv.Minimum = 0;
            this.txtCalculatedKv.Name = "txtCalculatedKv";
            this.txtCalculatedKv.Physical = "";
            this.txtCalculatedKv.RangeCheck = false;
            this.txtCalculatedKv.ReadOnly = true;
            this.txtCalculatedKv.ScientificFormat = false;
            this.txtCalculatedKv.ShowToolTip = false;
            this.txtCalculatedKv.ShowUnit = true;
            this.txtCalculatedKv.Size = new System.Drawing.Size( 64, 21 );
            this.txtCalculatedKv.StorageUnit = "";
            this.txtCalculatedKv.TabIndex = 0;
            this.txtCalculatedKv.Unit = "";
            this.txtCalculatedKv.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtCalculatedKv.UnitOffset = 17;
            this.txtCalculatedKv.Value = 0F;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point( 205, 93 );
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size( 75, 23 );
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point( 286, 93 );
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size( 75, 23 );
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // dlgInternalSimple
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 375, 128 );
            this.Controls.Add( this.btnCancel );
            this.Controls.Add( this.btnOK );
            this.Controls.Add( this.lbCalculated );
            this.Controls.Add( this.lbComment2 );
            this.Controls.Add( this.lbComment1 );
            this.Controls.Add( this.txtCalculatedKv );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgInternalSimple";
            this.Text = "2. Simple approximation for slow speed gears";
            this.ResumeLayout( false );

        }

        #endregion
        #endregion

        /// <summary>For the ice extension, whose class note data stands in data (no load case).</summary>
        public dlgInternalSimple(Data data) : this(data, null) { }

        /// <summary>
        /// load is passed unchanged to K_v_Simple and is null when the one-argument constructor is
        /// used.
        /// </summary>
        public dlgInternalSimple( Data data,LoadData load )
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            CellStyles.FormatDialog( this, true, true);
            BackColor = Color.White;

            // These texts replace the designer's warning texts. They are shown only when
            // K_v_Simple returns false.
            this.lbComment1.String = "v * z|31|1 > 300";
            this.lbComment2.String = "This value is |bnot|b applicable!";

            ClassNote_41_2 cn_41_2 = new ClassNote_41_2( data );
            double temp = 0.0;
            if( !cn_41_2.K_v_Simple( load, out temp ) )
            {
                this.lbComment1.Visible = true;
                this.lbComment2.Visible = true;
            }
            else
            {
                this.lbComment1.Visible = false;
                this.lbComment2.Visible = false;
            }
            // temp is shown whether or not the method applies. The box therefore holds whatever
            // K_v_Simple wrote to its out parameter, even when the warnings are visible.
            this.txtCalculatedKv.Value = temp;
        }

        /// <summary>
        /// Read-only. It returns the box value, so it reflects the value set in the constructor.
        /// </summary>
        public double CalculatedKv
        {
            get
            {
                return this.txtCalculatedKv.Value;
            }
        }
    }
}
