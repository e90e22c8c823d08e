/*
 * A modal dialog that edits one external-load value for either the pinion or the wheel, chosen by
 * the driving member and the load description stored in the shared note data. For idler/planet
 * unequal load the single numeric box holds a stress ratio. For periodic full load it holds a
 * count of direction changes. On OK, btnOK_Click writes the box back into the same note data
 * object. Cancel has no handler, so nothing is written.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.GearRating.Model;

namespace GALDALOR.NMCP.GearRating.Win
{
	public class dlgExternalLoad : System.Windows.Forms.Form
	{
		/// <summary>
		/// Selects whether the P-prefixed or W-prefixed fields of the note data are read and
		/// written.
		/// </summary>
		private DrivingMember _unit;
		private CommonClassNoteData _commonClassNoteData;
		private System.ComponentModel.Container components = null;
		private GALDALOR.NMCP.Common.Win.NMCPLabel lbStressRatio;
		private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtStressRatio;
		private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel2;
		private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel3;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public dlgExternalLoad( CommonClassNoteData commonClassNoteData, DrivingMember unit, CalculationStandard standard)
		{
			_commonClassNoteData = commonClassNoteData;
			_unit = unit;
			InitializeComponent();
			CellStyles.FormatDialog( this, true, true);
			this.BackColor = Color.White;
			if ( standard == CalculationStandard.Iso) nmcpLabel3.String = "usually negative, see ISO 6336-3";
			LoadDescription Load = unit == DrivingMember.Pinion ? _commonClassNoteData.PLoadDescription : _commonClassNoteData.WLoadDescription;
			if ( Load == LoadDescription.IdlerPlanetUnequal)
			{
				this.Text = "Idler/planet, unequal load both directions";
				this.txtStressRatio.Value = unit == DrivingMember.Pinion ? _commonClassNoteData.PStressRatio : _commonClassNoteData.WStressRatio;
			}
			else if ( Load == LoadDescription.OccasionalFullLoad)
			{
				this.Text = "Full load periodically both directions";
				// The box now holds a count, not a ratio, so the two stress-ratio note labels are
				// hidden.
				nmcpLabel2.Visible = false;
				nmcpLabel3.Visible = false;
				lbStressRatio.String = "Number of changes of direction";
				this.txtStressRatio.Value = unit == DrivingMember.Pinion ? _commonClassNoteData.PDirectionChanges : _commonClassNoteData.WDirectionChanges;
			}
			else this.Text = "Unknown load description!";
		}

		public sealed override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// With no note data, OK closes the dialog without storing anything.
			if (_commonClassNoteData != null)
			{
				LoadDescription Load = this._unit == DrivingMember.Pinion ? _commonClassNoteData.PLoadDescription : _commonClassNoteData.WLoadDescription;
				if (Load == LoadDescription.IdlerPlanetUnequal)
				{ 
					// Clamps the ratio to the range -1.2 to 0.5. For example, 0.8 is stored as 0.5
					// and -2 is stored as -1.2.
					double value = Math.Max(-1.2, Math.Min(0.5, this.txtStressRatio.Value));
					if (_unit == DrivingMember.Pinion ) _commonClassNoteData.PStressRatio = value;
					else if (_unit == DrivingMember.Wheel) _commonClassNoteData.WStressRatio = value;
				}
				else if (Load == LoadDescription.OccasionalFullLoad)
				{
					// This is only a warning: the count is still stored below, even when it is
					// under 100.
					if (this.txtStressRatio.Value < 100) MessageBox.Show("For less than 100 changes of direction:\r\nPlease change load description to 'Occasional full load in reversed direction'", "Gear Rating", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					if (_unit == DrivingMember.Pinion) _commonClassNoteData.PDirectionChanges = this.txtStressRatio.Value;
					else if( _unit == DrivingMember.Wheel) _commonClassNoteData.WDirectionChanges = this.txtStressRatio.Value;
				}
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.lbStressRatio = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.txtStressRatio = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.nmcpLabel2 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.nmcpLabel3 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lbStressRatio
			// 
			this.lbStressRatio.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
			this.lbStressRatio.Location = new System.Drawing.Point(12, 12);
			this.lbStressRatio.Name = "lbStressRatio";
			this.lbStressRatio.Size = new System.Drawing.Size(226, 21);
			this.lbStressRatio.String = "Stress ratio, R";
			this.lbStressRatio.TabIndex = 3;
			this.lbStressRatio.TabStop = false;
			// 
			// txtStressRatio
			// 
			this.txtStressRatio.Decimals = 2;
			this.txtStressRatio.EditWidth = 64;
			this.txtStressRatio.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtStressRatio.ForeColor = System.Drawing.Color.Black;
			this.txtStressRatio.Location = new System.Drawing.Point(244, 12);
			this.txtStressRatio.LockNumericInput = false;
			this.txtStressRatio.Maximum = 0;
			this.txtStressRatio.Minimum = 0;
			this.txtStressRatio.Name = "txtStressRatio";
			this.txtStressRatio.Physical = "";
			this.txtStressRatio.RangeCheck = false;
			this.txtStressRatio.ReadOnly = false;
			this.txtStressRatio.ScientificFormat = false;
			this.txtStressRatio.ShowToolTip = false;
			this.txtStressRatio.ShowUnit = true;
			this.txtStressRatio.Size = new System.Drawing.Size(68, 21);
			this.txtStressRatio.StorageUnit = "";
			this.txtStressRatio.TabIndex = 0;
			this.txtStressRatio.Unit = "";
			this.txtStressRatio.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
			this.txtStressRatio.UnitOffset = 17;
			this.txtStressRatio.Value = 0;
			// 
			// nmcpLabel2
			// 
			this.nmcpLabel2.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
			this.nmcpLabel2.Location = new System.Drawing.Point(88, 39);
			this.nmcpLabel2.Name = "nmcpLabel2";
			this.nmcpLabel2.Size = new System.Drawing.Size(150, 21);
			this.nmcpLabel2.String = "Stress ratio: s|3min|1/s|3max";
			this.nmcpLabel2.TabIndex = 4;
			this.nmcpLabel2.TabStop = false;
			// 
			// nmcpLabel3
			// 
			this.nmcpLabel3.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
			this.nmcpLabel3.Location = new System.Drawing.Point(36, 66);
			this.nmcpLabel3.Name = "nmcpLabel3";
			this.nmcpLabel3.Size = new System.Drawing.Size(261, 21);
			this.nmcpLabel3.String = "usually negative, see MELVENIX CG-0036";
			this.nmcpLabel3.TabIndex = 5;
			this.nmcpLabel3.TabStop = false;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(55, 93);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(176, 93);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// dlgExternalLoad
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(319, 129);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.nmcpLabel3);
			this.Controls.Add(this.nmcpLabel2);
			this.Controls.Add(this.lbStressRatio);
			this.Controls.Add(this.txtStressRatio);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgExternalLoad";
			this.Text = "External Load";
			this.ResumeLayout(false);

		}
	}
}
