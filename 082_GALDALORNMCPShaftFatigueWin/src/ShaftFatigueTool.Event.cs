using GALDALOR.NMCP.Common.Win;
using System.Windows.Forms;

namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    public partial class ShaftFatigueTool
    {
        private void tabCtrlIcedata_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The ice data tab headers are drawn by ReDrawTabPage.
            ReDrawTabPage(sender, e);
        }
        private void txtBendMomentIce_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            // Edits made before a case is loaded are not stored.
            if (_currentCase != null)
            {
                _currentCase.CommonData.IceClassDataShaft.IceBendingMomentOnPropellerShaft = txtBendMomentIce.Value;
                // Refreshes the current wizard step so it shows the new bending moment.
                wizardBaseInputData.UpdateUI(wizardBaseInputData.GetCurrentStep());
            }
        }
        private void tabCtrlMain_SelectedIndexChanged(object sender, System.EventArgs e)
        {

            StepMethod currentWizard = wizardBaseInputData.GetCurrentStep() as StepMethod;
          
           
            // If user clicks on the tabpage for ice step then tab page in wizard will remove that time we have 
            // make drawing is false. and again show tab calling with parameter.
            if (tabCtrlMain.SelectedIndex == 1)
            {
                if (_dataModel != null && currentWizard != null)
                {
                    // Passing false rereads the bound values only, without treating the binding
                    // schema as changed.
                    dataModelBindingSource.ResetBindings(false);
                }
                //If we click InTab then again drawing has to be referesed and updated for ddu and also for performances. 
                _drawingUpdatedByInTab = false;
                _drawingUpdated = false;
               // This toggles rather than sets, so each selection of tab index 1 flips the drawing
               // area state.
               _showDrawingArea = !_showDrawingArea;
               
               
            }
            // The wizard step is refreshed only when ice class data exists.
            if (_dataModel != null && _dataModel.CommonData.IceClassDataShaft != null)
            {
                wizardBaseInputData.UpdateUI(wizardBaseInputData.GetCurrentStep());
            }
        }
        private void txtPowerBollard_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            if (_dataModel.CommonData.IceClassDataShaft != null )
            {
                _dataModel.CommonData.IceClassDataShaft.PowerBollardCondition = txtPowerBollard.Value;
                if (_dataModel.CommonData.IceClassDataShaft.PowerBollardCondition <= 0)
                {
                    // Zero or negative bollard power counts as missing and falls back to nominal
                    // power, written to both the model and the field. For example, an entry of 0
                    // with Power 5000 makes the field show 5000.
                    txtPowerBollard.Value= _dataModel.CommonData.IceClassDataShaft.PowerBollardCondition = _dataModel.CommonData.Power;
                }
            }
        }
        private void txtSpeedBollard_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            if (_dataModel.CommonData.IceClassDataShaft != null)
            {
                _dataModel.CommonData.IceClassDataShaft.ReferenceSpeedBollardCondition = txtSpeedBollard.Value;
                if (_dataModel.CommonData.IceClassDataShaft.ReferenceSpeedBollardCondition <= 0)
                {
                    // Zero or negative bollard speed counts as missing and falls back to nominal
                    // speed, written to both the model and the field.
                    txtSpeedBollard.Value= _dataModel.CommonData.IceClassDataShaft.ReferenceSpeedBollardCondition = _dataModel.CommonData.Speed;
                }
            }
        }
        private void txtTorqueBollard_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            ResetIceResult();
        }

        private void txtLoadCycles_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            ResetIceResult();
        }
        private void txtTamax_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            ResetIceResult();
        }

        /// <summary>
        /// Clears the chart series, chart data and report text so no ice result remains on screen
        /// after an ice input changes.
        /// </summary>
        private void ResetIceResult()
        {

            IceChartResult.Series.Clear();
            IceChartResult.Data.Clear();

            fdReportIceClassResult.FlowDocumentControl.Blocks.Clear();
        }
        private void cmbShaftTypeIceE_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cmbShaftTypeIceE.SelectedIndex >= 0 && _dataModel != null)
            {
                // The value is assigned only when the text differs, so the setter does not run for
                // an unchanged selection.
                if (_dataModel.CommonData.IceClassDataShaft.ShaftTypeIceE != cmbShaftTypeIceE.Text)
                    _dataModel.CommonData.IceClassDataShaft.ShaftTypeIceE = cmbShaftTypeIceE.Text;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the chkIsDuctedPropeller control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void chkIsDuctedPropeller_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_dataModel != null)
            {
                _dataModel.CommonData.IceClassDataShaft.IsDuctedIceE = chkIsDuctedPropeller.Checked;
            }
        }
        /// <summary>
        /// Handles the CheckedChanged event of the chkIceBreaker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void chkIceBreaker_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_dataModel != null)
            {
                _dataModel.CommonData.IceClassDataShaft.IsIceBreaker = chkIceBreaker.Checked;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
