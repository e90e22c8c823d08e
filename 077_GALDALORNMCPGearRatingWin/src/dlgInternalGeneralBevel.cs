/*
 * Edits the pinion and wheel mass inertias held in the class note data of either the ice class
 * extension or the load case, and marks them as directly input. The constructor picks the source
 * from Data.IsIceClassExtension and fills both boxes with the stored values divided by 1,000,000.
 * The OK handler multiplies the values back and assigns the object to the same source. Cancel has
 * no handler, so nothing is written back on cancel.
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
    public class dlgInternalGeneralBevel : Form
    {
        private LoadData _loaddata;
        private Data _data;
        private bool _isIceExtension;
        /// <summary>
        /// Class note object read from the chosen source. The constructor and btnOK_Click must use
        /// the same source, and _isIceExtension records which one at construction time.
        /// </summary>
        private CommonClassNoteData _commonClassNoteDataBack;

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;
        private NMCPLabel nmcpLabel1;
        private TextBoxNumeric txtWInertia;
        private NMCPLabel nmcpLabel2;
        private NMCPLabel nmcpLabel3;
        private NMCPLabel nmcpLabel4;
        private TextBoxNumeric txtPInertia;
        private Button btnOK;
        private Button btnCancel;
        private NMCPLabel lbUnit;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this.nmcpLabel1 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtWInertia = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.nmcpLabel2 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel3 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel4 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtPInertia = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lbUnit = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.SuspendLayout();
            // 
            // nmcpLabel1
            // 
            this.nmcpLabel1.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.nmcpLabel1.Location = new System.Drawing.Point(12, 12);
            this.nmcpLabel1.Name = "nmcpLabel1";
            this.nmcpLabel1.Size = new System.Drawing.Size(246, 21);
            this.nmcpLabel1.String = "Specify the polar moment of inertia";
            this.nmcpLabel1.TabIndex = 4;
            this.nmcpLabel1.TabStop = false;
            // 
            // txtWInertia
            // 
            this.txtWInertia.Decimals = 2;
            this.txtWInertia.EditWidth = 64;
            this.txtWInertia.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWInertia.ForeColor = System.Drawing.Color.Black;
            this.txtWInertia.Location = new System.Drawing.Point(251, 66);
            this.txtWInertia.LockNumericInput = false;
            this.txtWInertia.Maximum = 0;
            this.txtWInertia.Minimum = 0;
            this.txtWInertia.Name = "txtWInertia";
            this.txtWInertia.Physical = "";
            this.txtWInertia.RangeCheck = false;
            this.txtWInertia.ReadOnly = false;
            this.txtWInertia.ScientificFormat = false;
            this.txtWInertia.ShowToolTip = false;
            this.txtWInertia.ShowUnit = true;
            this.txtWInertia.Size = new System.Drawing.Size(64, 21);
            this.txtWInertia.StorageUnit = "";
            this.txtWInertia.TabIndex = 1;
            this.txtWInertia.Unit = "";
            this.txtWInertia.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtWInertia.UnitOffset = 17;
            this.txtWInertia.Value = 0F;
            // 
            // nmcpLabel2
            // 
            this.nmcpLabel2.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.nmcpLabel2.Location = new System.Drawing.Point(25, 66);
            this.nmcpLabel2.Name = "nmcpLabel2";
            this.nmcpLabel2.Size = new System.Drawing.Size(150, 21);
            this.nmcpLabel2.String = "Mass inertias, I|3p";
            this.nmcpLabel2.TabIndex = 7;
            this.nmcpLabel2.TabStop = false;
            // 
            // nmcpLabel3
            // 
            this.nmcpLabel3.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.nmcpLabel3.Location = new System.Drawing.Point(181, 39);
            this.nmcpLabel3.Name = "nmcpLabel3";
            this.nmcpLabel3.Size = new System.Drawing.Size(68, 21);
            this.nmcpLabel3.String = "Pinion";
            this.nmcpLabel3.TabIndex = 5;
            this.nmcpLabel3.TabStop = false;
            // 
            // nmcpLabel4
            // 
            this.nmcpLabel4.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.nmcpLabel4.Location = new System.Drawing.Point(255, 39);
            this.nmcpLabel4.Name = "nmcpLabel4";
            this.nmcpLabel4.Size = new System.Drawing.Size(68, 21);
            this.nmcpLabel4.String = "Wheel";
            this.nmcpLabel4.TabIndex = 6;
            this.nmcpLabel4.TabStop = false;
            // 
            // txtPInertia
            // 
            this.txtPInertia.Decimals = 2;
            this.txtPInertia.EditWidth = 64;
            this.txtPInertia.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPInertia.ForeColor = System.Drawing.Color.Black;
            this.txtPInertia.Location = new System.Drawing.Point(181, 66);
            this.txtPInertia.LockNumericInput = false;
            this.txtPInertia.Maximum = 0;
            this.txtPInertia.Minimum = 0;
            this.txtPInertia.Name = "txtPInertia";
            this.txtPInertia.Physical = "";
            this.txtPInertia.RangeCheck = false;
            this.txtPInertia.ReadOnly = false;
            this.txtPInertia.ScientificFormat = false;
            this.txtPInertia.ShowToolTip = false;
            this.txtPInertia.ShowUnit = true;
            this.txtPInertia.Size = new System.Drawing.Size(64, 21);
            this.txtPInertia.StorageUnit = "";
            this.txtPInertia.TabIndex = 0;
            this.txtPInertia.Unit = "";
            this.txtPInertia.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtPInertia.UnitOffset = 17;
            this.txtPInertia.Value = 0F;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(174, 106);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(255, 106);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lbUnit
            // 
            this.lbUnit.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lbUnit.Location = new System.Drawing.Point(321, 66);
            this.lbUnit.Name = "lbUnit";
            this.lbUnit.Size = new System.Drawing.Size(57, 21);
            this.lbUnit.String = "kgm|52";
            this.lbUnit.TabIndex = 8;
            this.lbUnit.TabStop = false;
            // 
            // dlgInternalGeneralBevel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 145);
            this.Controls.Add(this.lbUnit);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.nmcpLabel4);
            this.Controls.Add(this.nmcpLabel3);
            this.Controls.Add(this.nmcpLabel2);
            this.Controls.Add(this.nmcpLabel1);
            this.Controls.Add(this.txtPInertia);
            this.Controls.Add(this.txtWInertia);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgInternalGeneralBevel";
            this.Text = "3. General method, bevel gears";
            this.ResumeLayout(false);

        }

        #endregion
        #endregion

        public dlgInternalGeneralBevel(LoadData load, Data data)
        {
            _loaddata = load;
            _data = data;
            _commonClassNoteDataBack = _data.IsIceClassExtension ? _data.IceClassData.CommonClassNoteData : _loaddata.CommonClassNoteData;
            _isIceExtension = _data.IsIceClassExtension;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            CellStyles.FormatDialog(this, true, true);
            BackColor = Color.White;
        
            // Runs after InitializeComponent, which creates the boxes. Stored values are shown
            // divided by 1,000,000, so a stored 2,500,000 appears as 2.5.
            txtPInertia.Value = _commonClassNoteDataBack.PMassInertia / 1000000;
            txtWInertia.Value = _commonClassNoteDataBack.WMassInertia / 1000000;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // DirectInput marks the inertias as typed in by the user here. The values are scaled
            // back up, so 2.5 in the box stores 2,500,000.
            _commonClassNoteDataBack.InertiaMassInfo = MassInfo.DirectInput;
            _commonClassNoteDataBack.PMassInertia = txtPInertia.Value * 1000000;
            _commonClassNoteDataBack.WMassInertia = txtWInertia.Value * 1000000;

            if (_isIceExtension)
            {
                _data.IceClassData.CommonClassNoteData = this._commonClassNoteDataBack;
            }
            else
            {
                _loaddata.CommonClassNoteData = this._commonClassNoteDataBack;
            }
        }
    }
}
