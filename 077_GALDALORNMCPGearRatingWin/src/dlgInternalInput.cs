/*
 * Edits the first three critical speeds in the class note data of either the ice class extension
 * or the load case. The constructor clones the chosen object and shows its speeds in rpm boxes.
 * The OK handler writes the boxes into the clone, then replaces the source's object with it.
 * Because edits go only to the clone, cancelling or closing the dialog leaves the source object
 * unchanged.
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
    public class dlgInternalInput : Form
    {
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;
        private NMCPLabel lbFirst;
        private NMCPLabel lbSecond;
        private NMCPLabel lbThird;
        private TextBoxNumeric txtFirst;
        private TextBoxNumeric txtSecond;
        private TextBoxNumeric txtThird;
        private Button btnOK;
        private Button btnCancel;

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
            this.lbFirst = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbSecond = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbThird = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtFirst = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtSecond = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtThird = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbFirst
            // 
            this.lbFirst.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lbFirst.Location = new System.Drawing.Point(12, 12);
            this.lbFirst.Name = "lbFirst";
            this.lbFirst.Size = new System.Drawing.Size(201, 21);
            this.lbFirst.String = "1st mode critical speed, n|3E1";
            this.lbFirst.TabIndex = 5;
            this.lbFirst.TabStop = false;
            // 
            // lbSecond
            // 
            this.lbSecond.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lbSecond.Location = new System.Drawing.Point(12, 39);
            this.lbSecond.Name = "lbSecond";
            this.lbSecond.Size = new System.Drawing.Size(201, 21);
            this.lbSecond.String = "2nd mode critical speed, n|3E2";
            this.lbSecond.TabIndex = 6;
            this.lbSecond.TabStop = false;
            // 
            // lbThird
            // 
            this.lbThird.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lbThird.Location = new System.Drawing.Point(12, 66);
            this.lbThird.Name = "lbThird";
            this.lbThird.Size = new System.Drawing.Size(201, 21);
            this.lbThird.String = "3rd mode critical speed, n|3E3";
            this.lbThird.TabIndex = 7;
            this.lbThird.TabStop = false;
            // 
            // txtFirst
            // 
            this.txtFirst.Decimals = 2;
            this.txtFirst.EditWidth = 64;
            this.txtFirst.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtFirst.ForeColor = System.Drawing.Color.Black;
            this.txtFirst.Location = new System.Drawing.Point(219, 12);
            this.txtFirst.LockNumericInput = false;
            this.txtFirst.Maximum = 0;
            this.txtFirst.Minimum = 0;
            this.txtFirst.Name = "txtFirst";
            this.txtFirst.Physical = "Rotational speed";
            this.txtFirst.RangeCheck = false;
            this.txtFirst.ReadOnly = false;
            this.txtFirst.ScientificFormat = false;
            this.txtFirst.ShowToolTip = false;
            this.txtFirst.ShowUnit = true;
            this.txtFirst.Size = new System.Drawing.Size(150, 21);
            this.txtFirst.StorageUnit = "rpm";
            this.txtFirst.TabIndex = 0;
            this.txtFirst.Unit = "rpm";
            this.txtFirst.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtFirst.UnitOffset = 17;
            this.txtFirst.Value = 0F;
            // 
            // txtSecond
            // 
            this.txtSecond.Decimals = 2;
            this.txtSecond.EditWidth = 64;
            this.txtSecond.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtSecond.ForeColor = System.Drawing.Color.Black;
            this.txtSecond.Location = new System.Drawing.Point(219, 39);
            this.txtSecond.LockNumericInput = false;
            this.txtSecond.Maximum = 0;
            this.txtSecond.Minimum = 0;
            this.txtSecond.Name = "txtSecond";
            this.txtSecond.Physical = "Rotational speed";
            this.txtSecond.RangeCheck = false;
            this.txtSecond.ReadOnly = false;
            this.txtSecond.ScientificFormat = false;
            this.txtSecond.ShowToolTip = false;
            this.txtSecond.ShowUnit = true;
            this.txtSecond.Size = new System.Drawing.Size(150, 21);
            this.txtSecond.StorageUnit = "rpm";
            this.txtSecond.TabIndex = 1;
            this.txtSecond.Unit = "rpm";
            this.txtSecond.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtSecond.UnitOffset = 17;
            this.txtSecond.Value = 0F;
            // 
            // txtThird
            // 
            this.txtThird.Decimals = 2;
            this.txtThird.EditWidth = 64;
            this.txtThird.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtThird.ForeColor = System.Drawing.Color.Black;
            this.txtThird.Location = new System.Drawing.Point(219, 66);
            this.txtThird.LockNumericInput = false;
            this.txtThird.Maximum = 0;
            this.txtThird.Minimum = 0;
            this.txtThird.Name = "txtThird";
            this.txtThird.Physical = "Rotational speed";
            this.txtThird.RangeCheck = false;
            this.txtThird.ReadOnly = false;
            this.txtThird.ScientificFormat = false;
            this.txtThird.ShowToolTip = false;
            this.txtThird.ShowUnit = true;
            this.txtThird.Size = new System.Drawing.Size(150, 21);
            this.txtThird.StorageUnit = "rpm";
            this.txtThird.TabIndex = 2;
            this.txtThird.Unit = "rpm";
            this.txtThird.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtThird.UnitOffset = 17;
            this.txtThird.Value = 0F;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(173, 93);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(254, 93);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // dlgInternalInput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(341, 128);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtThird);
            this.Controls.Add(this.txtSecond);
            this.Controls.Add(this.lbThird);
            this.Controls.Add(this.lbSecond);
            this.Controls.Add(this.lbFirst);
            this.Controls.Add(this.txtFirst);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgInternalInput";
            this.Text = "4. Input of critical speeds";
            this.ResumeLayout(false);

        }

        #endregion
        #endregion

        private LoadData _loaddata;
        private Data _data;
        private bool _isIceExtension;
        /// <summary>
        /// Private clone of the source class note data. Only btnOK_Click makes it visible outside,
        /// by assigning it back to the source that _isIceExtension selects.
        /// </summary>
        private CommonClassNoteData _commonClassNoteDataBack;
        public dlgInternalInput(LoadData load, Data data)
        {
            _loaddata = load;
            _data = data;
            _isIceExtension = _data.IsIceClassExtension;
            // The clone is taken before any edit, so the boxes show a snapshot of the values as
            // they were when the dialog opened.
            _commonClassNoteDataBack = _data.IsIceClassExtension ? (CommonClassNoteData)this._data.IceClassData.CommonClassNoteData.Clone() : (CommonClassNoteData)this._loaddata.CommonClassNoteData.Clone();
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            CellStyles.FormatDialog(this, true, true);
            BackColor = Color.White;

            txtFirst.Value = _commonClassNoteDataBack.FirstOrderCS;
            txtSecond.Value = _commonClassNoteDataBack.SecondOrderCS;
            txtThird.Value = _commonClassNoteDataBack.ThirdOrderCS;
        }


        private void btnOK_Click(object sender, EventArgs e)
        {
            // Box values are stored without scaling, unlike the factor of 1,000,000 used by the
            // inertia dialog.
            _commonClassNoteDataBack.FirstOrderCS = txtFirst.Value;
            _commonClassNoteDataBack.SecondOrderCS = txtSecond.Value;
            _commonClassNoteDataBack.ThirdOrderCS = txtThird.Value;

            // The whole clone replaces the source object, so its other fields, as they were at
            // clone time, are written back as well.
            if (_isIceExtension)
            {
                _data.IceClassData.CommonClassNoteData = this._commonClassNoteDataBack;
            }
            else
            {
                _loaddata.CommonClassNoteData = _commonClassNoteDataBack;
            }
        }
    }
}
