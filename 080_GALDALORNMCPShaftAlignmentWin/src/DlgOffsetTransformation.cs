/*
 * Asks whether offsets are to be transformed or kept and, for a transform, how far to shift the
 * reference line. The caller reads TransformOffsets and AdjustOffset once the OK button has closed
 * the dialog. The "Length (very small)" unit setting drives both the box's display format and the
 * conversion back to a Length.
 */
using System;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    public partial class DlgOffsetTransformation : Form
    {
        private const string UnitName = "Length (very small)";

        public DlgOffsetTransformation()
        {
            InitializeComponent();
            CellStyles.FormatDialog(this, true, true);
            
            LoadSettings();
        }

        private void LoadSettings()
        {
            txtAdjustOffset.ScientificFormat = UnitSettingMgr.FindUnitSetting(UnitName).Scientific;
            // Shows one decimal more than the setting, but never fewer than 3: a setting of 1
            // gives 3, a setting of 4 gives 5.
            txtAdjustOffset.Decimals = Math.Max(3, UnitSettingMgr.FindUnitSetting(UnitName).Decimals + 1);
            txtAdjustOffset.Unit = UnitSettingMgr.FindUnitSetting(UnitName).Units;
        }

        #region Properties

        public bool TransformOffsets
        {
            get { return this.rdoTransformOffsets.Checked; }
        }

        public Length AdjustOffset
        {
            get
            {
                Length unit = (Length)UnitSettingMgr.FindUnitSetting(UnitName).CurrentQuantity;
                // The typed value is in the display unit, so 2.5 shown in millimetres returns 2.5
                // mm.
                return this.txtAdjustOffset.Value * unit;
            }
        }

        #endregion

        private void rdoTransformOffsets_Click(object sender, EventArgs e)
        {
            this.lblAdjustOffset.Enabled =
                this.txtAdjustOffset.Enabled =
                this.lblNote.Enabled = true;
        }

        private void rdoKeepOffsets_Click(object sender, EventArgs e)
        {
            // This only disables the controls and does not clear the box, so AdjustOffset still
            // returns the typed value when offsets are kept.
            this.lblAdjustOffset.Enabled =
                this.txtAdjustOffset.Enabled =
                this.lblNote.Enabled = false;
        }
    }
}
