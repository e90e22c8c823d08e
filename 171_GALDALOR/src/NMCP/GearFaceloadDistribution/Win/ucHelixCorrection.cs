/*
 * Provides a tab page for editing the lead modifications of a gear pair (crowning, pinion and
 * wheel end relief, and helix correction), all kept on one shared Data object. Each modification
 * has its own ucHelixImage preview given the same Data and a ModificationType, plus one preview
 * for the combined result. Checkbox and combo handlers write their value to Data themselves and
 * then invalidate the matching preview and the result. The numeric boxes write nothing in code;
 * their values reach Data only through the Tag bindings, and their Leave handlers just repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.ZALRELIO.GearFaceloadDistribution.Win;

namespace GALDALOR.NMCP.GearFaceloadDistribution.Win
{
    public partial class ucHelixCorrection : TabPage
    {
        /// <summary>
        /// Shared with all five previews. Only the combo handler checks it for null; the checkbox
        /// handlers assume it is set.
        /// </summary>
        private Data _data = null;

        public ucHelixCorrection(Data data)
        {
            _data = data;
            Text = "Lead modifications";

            // Must come first, because the previews and the combo are created here; touching them
            // earlier would throw NullReferenceException.
            InitializeComponent();

            ucHICrowning.Data = _data;
            ucHICrowning.ModificationType = ModificationType.Crowning;

            ucHIPRelief.Data = _data;
            ucHIPRelief.ModificationType = ModificationType.PinionEndRelief;

            ucHIWRelief.Data = _data;
            ucHIWRelief.ModificationType = ModificationType.WheelEndRelief;

            ucHICorrection.Data = _data;
            ucHICorrection.ModificationType = ModificationType.Correction;

            ucHIResult.Data = _data;
            ucHIResult.ModificationType = ModificationType.Result;

            // The items are Direction values, not strings, so the selection handler can cast
            // SelectedItem straight back.
            cboCorrectionSide.Items.Add(Direction.Left);
            cboCorrectionSide.Items.Add(Direction.Right);

            // This raises SelectedIndexChanged, which writes back the side already stored in
            // _data.CorrSide before the binding is attached; a side not yet set (None) becomes Left.
            cboCorrectionSide.SelectedItem = _data != null && _data.CorrSide == Direction.Right ? Direction.Right : Direction.Left;

            // Attached last, so bound controls are filled from _data only after the previews and
            // combo are ready. Calling it again re-reads every bound control from _data.
            RefreshBinding();

            this.BackColor = Color.White;
        }

        public void RefreshBinding()
        {
            dataBindingSource.DataSource = _data;
        }

        private void chkCrowning_CheckedChanged(object sender, EventArgs e)
        {
            _data.Crowning = chkCrowning.Checked;

            ucHICrowning.Invalidate();
            ucHIResult.Invalidate();
        }

        /// <summary>
        /// Checking chkPLinear false first matters: if it was checked, its handler runs and sets
        /// PCurvedLine false, which this method then overrides with true. PCurvedLine also becomes
        /// true when curved is unchecked.
        /// </summary>
        private void chkPCurved_CheckedChanged(object sender, EventArgs e)
        {
            chkPLinear.Checked = false;
            _data.PCurved = chkPCurved.Checked;
            _data.PCurvedLine = true;

            ucHIPRelief.Invalidate();
            ucHIResult.Invalidate();
        }

        /// <summary>
        /// Leaves chkPCurved unchanged; PCurvedLine goes false on both check and uncheck.
        /// </summary>
        private void chkPLinear_CheckedChanged(object sender, EventArgs e)
        {
            _data.PLinear = chkPLinear.Checked;
            _data.PCurvedLine = false;

            ucHIPRelief.Invalidate();
            ucHIResult.Invalidate();
        }

        private void chkCorrection_CheckedChanged(object sender, EventArgs e)
        {
            _data.Correction = chkCorrection.Checked;

            ucHICorrection.Invalidate();
            ucHIResult.Invalidate();
        }

        /// <summary>
        /// The same order of steps as the pinion curved handler, applied to the wheel fields.
        /// </summary>
        private void chkWCurved_CheckedChanged(object sender, System.EventArgs e)
        {
            chkWLinear.Checked = false;
            _data.WCurved = chkWCurved.Checked;
            _data.WCurvedLine = true;

            ucHIWRelief.Invalidate();
            ucHIResult.Invalidate();
        }

        private void chkWLinear_CheckedChanged(object sender, System.EventArgs e)
        {
            _data.WLinear = chkWLinear.Checked;
            _data.WCurvedLine = false;

            ucHIWRelief.Invalidate();
            ucHIResult.Invalidate();
        }

        /// <summary>
        /// Focus leaving the box is the point where the previews are redrawn with the bound value.
        /// </summary>
        private void txtCrowningLeft_Leave(object sender, EventArgs e)
        {
            ucHICrowning.Invalidate();
            ucHIResult.Invalidate();
        }

        private void txtCrowningRight_Leave(object sender, EventArgs e)
        {
            ucHICrowning.Invalidate();
            ucHIResult.Invalidate();
        }

        private void txtPExtensionLeft_Leave(object sender, EventArgs e)
        {
            ucHIPRelief.Invalidate();
            ucHIResult.Invalidate();
        }

        private void txtPAmountLeft_Leave(object sender, EventArgs e)
        {
            ucHIPRelief.Invalidate();
            ucHIResult.Invalidate();
        }

        private void txtPExtensionRight_Leave(object sender, EventArgs e)
        {
            ucHIPRelief.Invalidate();
            ucHIResult.Invalidate();
        }

        private void txtPAmountRight_Leave(object sender, EventArgs e)
        {
            ucHIPRelief.Invalidate();
            ucHIResult.Invalidate();
        }

        private void txtCorrectionAmount_Leave(object sender, EventArgs e)
        {
            ucHICorrection.Invalidate();
            ucHIResult.Invalidate();
        }

        /// <summary>
        /// The constructor's selection also lands here before the binding exists; the null checks
        /// skip the early calls where _data or the selection is missing.
        /// </summary>
        private void cboCorrectionSide_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_data != null && cboCorrectionSide.SelectedItem != null)
            {
                _data.CorrSide = (Direction)cboCorrectionSide.SelectedItem;

                ucHICorrection.Invalidate();
                ucHIResult.Invalidate();
            }
        }

        /// <summary>
        /// The wheel relief boxes repaint the wheel preview and the result, as the pinion boxes do
        /// for theirs.
        /// </summary>
        private void txtWExtensionLeft_Leave(object sender, EventArgs e)
        {
            ucHIWRelief.Invalidate();
            ucHIResult.Invalidate();
        }

        private void txtWAmountLeft_Leave(object sender, EventArgs e)
        {
            ucHIWRelief.Invalidate();
            ucHIResult.Invalidate();
        }

        private void txtWExtensionRight_Leave(object sender, EventArgs e)
        {
            ucHIWRelief.Invalidate();
            ucHIResult.Invalidate();
        }

        private void txtWAmountRight_Leave(object sender, EventArgs e)
        {
            ucHIWRelief.Invalidate();
            ucHIResult.Invalidate();
        }
    }
}
