/*
 * Lets the user view and change the shaft interval held in the given data model. The constructor
 * formats the numeric box from the "Length (small)" unit setting and shows the model's current
 * interval converted into that unit. Only OK writes back to the model; "Set default" just refills
 * the box, and Cancel closes without touching the model.
 */
using System;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftAlignment.Model;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    using CellStyles = GALDALOR.NMCP.Common.Win.CellStyles;

    public partial class DlgInterval : Form
    {
        private DataModel _dataModel;

        public DlgInterval(DataModel dataModel)
        {
            this.InitializeComponent();
            CellStyles.FormatDialog(this, true, true);
            _dataModel = dataModel;
            textBoxNumeric1.ScientificFormat = UnitSettingMgr.FindUnitSetting("Length (small)").Scientific;
            textBoxNumeric1.Decimals = UnitSettingMgr.FindUnitSetting("Length (small)").Decimals;
            textBoxNumeric1.Unit = UnitSettingMgr.FindUnitSetting("Length (small)").Units;
            textBoxNumeric1.Value = _dataModel.ShaftIneteval.ConvertTo(UnitSettingMgr.FindUnitSetting("Length (small)").CurrentQuantity);
        }

        private void btnDefault_Click(object sender, EventArgs e)
        {
            // The default is fixed at 0.05 m, shown in the current display unit, e.g. 50 if that
            // unit is millimetres.
            Length defLength = 0.05 * Length.Meter;
            textBoxNumeric1.Value = defLength.ConvertTo(UnitSettingMgr.FindUnitSetting("Length (small)").CurrentQuantity);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // The typed number counts in the display unit, so 50 in millimetres becomes 0.05
                // m. If this throws, the message is shown and the dialog stays open with its
                // result unset.
                _dataModel.ShaftIneteval = textBoxNumeric1.Value * (Length)UnitSettingMgr.FindUnitSetting("Length (small)").CurrentQuantity;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Warning");
            }
        }
    }
}
