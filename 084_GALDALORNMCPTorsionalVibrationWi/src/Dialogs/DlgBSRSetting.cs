/*
 * Dialog for editing a load case's barred speed range settings. The constructor copies the load
 * case's stored values into the controls. Two combo boxes then decide which panels are shown: the
 * method combo picks among none, a single margin, or manual ranges, and in manual mode the count
 * combo shows the first one, two or three range panels. The model's first diesel engine supplies
 * the note text and the rpm ratio. The public getters read the controls live, and
 * BSRSettingDescription builds a one-line summary from them.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using System;
using System.Linq;
using System.Windows.Forms;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    public partial class DlgBSRSetting : Form
    {
        /// <summary>
        /// Load case whose BSRSetting fills the controls; the dialog only reads it and never writes
        /// back.
        /// </summary>
        private readonly LoadCase _lc;
        /// <summary>
        /// Model searched for a diesel engine each time DieselEngine, DieselEngineInfo or RpmRatio
        /// is read.
        /// </summary>
        private readonly ITvcModel _model;

        public DlgBSRSetting(ITvcModel model, LoadCase lc)
        {
            this._model = model;
            this._lc = lc;

            // Must run before UpdateUI, because the designer code creates the controls and wires
            // the SelectedIndexChanged handlers that UpdateUI relies on.
            this.InitializeComponent();
            Common.Win.CellStyles.FormatDialog(this, true, true);

            this.UpdateUI();
        }

        private void UpdateUI()
        {
            // The combo items are added before the Text assignments below, because a DropDownList
            // combo can only select text that matches an existing item. Assigning Text also raises
            // SelectedIndexChanged, which starts the panel refresh early.
            this.InitializeSpeedInfoContent();
            this.InitializeComboBoxItems();

            this.cmbBSRMethod.Text = this._lc.BSRSetting.BSRMethod;
            this.txtMargin1.Value = this._lc.BSRSetting.BSRMargin;
            this.cmbNumOfBSR.Text = this._lc.BSRSetting.NumOfBSR;
            // A null stored speed is shown as 0. The fields of all three ranges are filled
            // whatever the stored count is, so hidden panels keep their values.
            this.txtMinBarredSpeed1.Value = this._lc.BSRSetting.BSR1.MinBarredSpeed == null ? 0 : this._lc.BSRSetting.BSR1.MinBarredSpeed.Amount;
            this.txtMaxBarredSpeed1.Value = this._lc.BSRSetting.BSR1.MaxBarredSpeed == null ? 0 : this._lc.BSRSetting.BSR1.MaxBarredSpeed.Amount;
            this.txtMinBarredSpeed2.Value = this._lc.BSRSetting.BSR2.MinBarredSpeed == null ? 0 : this._lc.BSRSetting.BSR2.MinBarredSpeed.Amount;
            this.txtMaxBarredSpeed2.Value = this._lc.BSRSetting.BSR2.MaxBarredSpeed == null ? 0 : this._lc.BSRSetting.BSR2.MaxBarredSpeed.Amount;
            this.txtMinBarredSpeed3.Value = this._lc.BSRSetting.BSR3.MinBarredSpeed == null ? 0 : this._lc.BSRSetting.BSR3.MinBarredSpeed.Amount;
            this.txtMaxBarredSpeed3.Value = this._lc.BSRSetting.BSR3.MaxBarredSpeed == null ? 0 : this._lc.BSRSetting.BSR3.MaxBarredSpeed.Amount;
            // Called explicitly because a stored method that matches no item leaves SelectedItem
            // null and raises no event. Without this call the panels would keep their designer
            // visibility.
            this.RefreshUIForCmbBSRMethod();
        }

        private void cmbBSRMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.RefreshUIForCmbBSRMethod();
        }

        private void cmbNumOfBSR_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.RefreshUIForCmbNumOfBSR();
        }

        private void InitializeSpeedInfoContent()
        {
            // Yields "Note: " followed by an empty string when the model has no diesel engine; the
            // refresh methods hide the label in that case.
            this.lblDieselInfo.Text = $"Note: {this.DieselEngineInfo}";
        }

        private void InitializeComboBoxItems()
        {
            // Items are the enum descriptions, and every later check compares the selected text
            // against these same strings.
            this.cmbBSRMethod.Items.Add(EnumHelper.Description<BarredSpeedMethodEnum>(BarredSpeedMethodEnum.None));
            this.cmbBSRMethod.Items.Add(EnumHelper.Description<BarredSpeedMethodEnum>(BarredSpeedMethodEnum.Recommended));
            this.cmbBSRMethod.Items.Add(EnumHelper.Description<BarredSpeedMethodEnum>(BarredSpeedMethodEnum.Manual));

            this.cmbNumOfBSR.Items.Add(EnumHelper.Description<NumOfSpeedRangesEnum>(NumOfSpeedRangesEnum.One));
            this.cmbNumOfBSR.Items.Add(EnumHelper.Description<NumOfSpeedRangesEnum>(NumOfSpeedRangesEnum.Two));
            this.cmbNumOfBSR.Items.Add(EnumHelper.Description<NumOfSpeedRangesEnum>(NumOfSpeedRangesEnum.Three));
        }

        private void RefreshUIForCmbBSRMethod()
        {
            // A missing selection is treated like None: every panel and the note are hidden and
            // disabled.
            if (this.cmbBSRMethod.SelectedItem == null ||
                cmbBSRMethod.SelectedItem.ToString() == EnumHelper.Description<BarredSpeedMethodEnum>(BarredSpeedMethodEnum.None))
            {
                this.panelRecommended.Visible = false;
                this.panelNumOfBSR.Visible = false;
                this.panelBSR1.Visible = false;
                this.panelBSR2.Visible = false;
                this.panelBSR3.Visible = false;

                this.panelRecommended.Enabled = false;
                this.panelNumOfBSR.Enabled = false;
                this.panelBSR1.Enabled = false;
                this.panelBSR2.Enabled = false;
                this.panelBSR3.Enabled = false;
                this.lblDieselInfo.Visible = false;
            }
            else if (cmbBSRMethod.SelectedItem.ToString() == EnumHelper.Description<BarredSpeedMethodEnum>(BarredSpeedMethodEnum.Recommended))
            {
                this.panelRecommended.Visible = true;
                this.panelNumOfBSR.Visible = false;
                this.panelBSR1.Visible = false;
                this.panelBSR2.Visible = false;
                this.panelBSR3.Visible = false;

                this.panelRecommended.Enabled = true;
                this.panelNumOfBSR.Enabled = false;
                this.panelBSR1.Enabled = false;
                this.panelBSR2.Enabled = false;
                this.panelBSR3.Enabled = false;
                
                // In Recommended mode the note sits below the margin panel, at scaled y 80.
                this.lblDieselInfo.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(9), ControlHelper.GetScaledValue(80));
                this.lblDieselInfo.Visible = !string.IsNullOrEmpty(this.DieselEngineInfo);
            }
            else if (cmbBSRMethod.SelectedItem.ToString() == EnumHelper.Description<BarredSpeedMethodEnum>(BarredSpeedMethodEnum.Manual))
            {
                // In Manual mode the margin panel stays visible only when there is no engine note,
                // and it is always disabled. When a note exists, it takes the margin panel's slot
                // at scaled y 46 instead.
                this.panelRecommended.Visible = string.IsNullOrEmpty(this.DieselEngineInfo);
                this.panelNumOfBSR.Visible = true;

                this.panelRecommended.Enabled = false;
                this.panelNumOfBSR.Enabled = true;

                this.lblDieselInfo.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(9), ControlHelper.GetScaledValue(46));
                this.lblDieselInfo.Visible = !panelRecommended.Visible;

                // Manual mode leaves the range panels to the count combo, so they follow its
                // current selection.
                this.RefreshUIForCmbNumOfBSR();
            }
        }

        private void RefreshUIForCmbNumOfBSR()
        {
            // With no count selected, all three range panels are hidden.
            if (cmbNumOfBSR.SelectedItem == null)
            {
                this.panelBSR1.Visible = false;
                this.panelBSR2.Visible = false;
                this.panelBSR3.Visible = false;
            }
            else if (cmbNumOfBSR.SelectedItem.ToString() == EnumHelper.Description<NumOfSpeedRangesEnum>(NumOfSpeedRangesEnum.One))
            {
                // Panels are shown in order: a count of two shows panels 1 and 2, for example.
                // Panels beyond the count are hidden but not disabled here.
                this.panelBSR1.Visible = true;
                this.panelBSR2.Visible = false;
                this.panelBSR3.Visible = false;

                this.panelBSR1.Enabled = true;
            }
            else if (cmbNumOfBSR.SelectedItem.ToString() == EnumHelper.Description<NumOfSpeedRangesEnum>(NumOfSpeedRangesEnum.Two))
            {
                panelBSR1.Visible = true;
                panelBSR2.Visible = true;
                panelBSR3.Visible = false;

                this.panelBSR1.Enabled = true;
                this.panelBSR2.Enabled = true;
            }
            else if (cmbNumOfBSR.SelectedItem.ToString() == EnumHelper.Description<NumOfSpeedRangesEnum>(NumOfSpeedRangesEnum.Three))
            {
                panelBSR1.Visible = true;
                panelBSR2.Visible = true;
                panelBSR3.Visible = true;

                this.panelBSR1.Enabled = true;
                this.panelBSR2.Enabled = true;
                this.panelBSR3.Enabled = true;
            }
        }

        public DieselEngine DieselEngine {
            get
            {
                // The first DieselEngine among the model elements, or null if there is none. Each
                // read runs the query again.
                return this._model.Data.Elements.OfType<DieselEngine>().FirstOrDefault();
            }
        }

        public string DieselEngineInfo {
            get
            {
                // Description and Index of the engine found above; an empty string when there is
                // none.
                if (this.DieselEngine != null)
                {
                    return
                        $"Speed refers to {this.DieselEngine.Description} Index = {this.DieselEngine.Index}";
                }

                return string.Empty;
            }
        }

        public double RpmRatio
        {
            get
            {
                // Falls back to 1 when the model has no diesel engine.
                if (this.DieselEngine != null)
                {
                    return this.DieselEngine.RpmRatio;
                }

                return 1;
            }
        }

        /// <summary>
        /// This and the getters below read the controls at call time, so they reflect the user's
        /// edits, including those in hidden panels.
        /// </summary>
        public string BSRMethod
        {
            get
            {
                return this.cmbBSRMethod.Text;
            }
        }
        public double BSRMargin
        {
            get
            {
               return this.txtMargin1.Value;
            }
        }
        public string NumOfBSR
        {
            get
            {
                return this.cmbNumOfBSR.Text;
            }
        }
        public double MinBarredSpeed1
        {
            get
            {
                return this.txtMinBarredSpeed1.Value;
            }
        }
        public double MaxBarredSpeed1
        {
            get
            {
                return this.txtMaxBarredSpeed1.Value;
            }
        }
        public double MinBarredSpeed2
        {
            get
            {
                return this.txtMinBarredSpeed2.Value;
            }
        }
        public double MaxBarredSpeed2
        {
            get
            {
                return  this.txtMaxBarredSpeed2.Value;
            }
        }
        public double MinBarredSpeed3
        {
            get
            {
               return  this.txtMinBarredSpeed3.Value;
            }
        }
        public double MaxBarredSpeed3
        {
            get
            {
                return this.txtMaxBarredSpeed3.Value;
            }
        }

        public string BSRSettingDescription {
            get
            {
                // Starts as the None description, which is also the result for a Manual method
                // whose count matches no item.
                string summary = EnumHelper.Description<BarredSpeedMethodEnum>(BarredSpeedMethodEnum.None);

                if (this.BSRMethod == EnumHelper.Description<BarredSpeedMethodEnum>(BarredSpeedMethodEnum.Recommended))
                {
                    summary = EnumHelper.Description<BarredSpeedMethodEnum>(BarredSpeedMethodEnum.Recommended);
                }
                else if (this.BSRMethod == EnumHelper.Description<BarredSpeedMethodEnum>(BarredSpeedMethodEnum.Manual))
                {
                    // Only the ranges within the selected count are listed. For example, Two with
                    // speeds 100, 200, 300 and 400 gives "[100, 200], [300, 400] rpm", with each
                    // double formatted by its default ToString.
                    if (this.NumOfBSR == EnumHelper.Description<NumOfSpeedRangesEnum>(NumOfSpeedRangesEnum.One))
                    {
                        summary = $"[{this.MinBarredSpeed1}, {this.MaxBarredSpeed1}] rpm";
                    }
                    else if (this.NumOfBSR == EnumHelper.Description<NumOfSpeedRangesEnum>(NumOfSpeedRangesEnum.Two))
                    {
                        summary = $"[{this.MinBarredSpeed1}, {this.MaxBarredSpeed1}], [{this.MinBarredSpeed2}, {this.MaxBarredSpeed2}] rpm";
                    }
                    else if (this.NumOfBSR == EnumHelper.Description<NumOfSpeedRangesEnum>(NumOfSpeedRangesEnum.Three))
                    {
                        summary = $"[{this.MinBarredSpeed1}, {this.MaxBarredSpeed1}], [{this.MinBarredSpeed2}, {this.MaxBarredSpeed2}], [{this.MinBarredSpeed3}, {this.MaxBarredSpeed3}] rpm";
                    }
                }

                return summary;
            }
        }
    }
}
