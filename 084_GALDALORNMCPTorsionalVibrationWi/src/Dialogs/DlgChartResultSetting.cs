/*
 * Dialog for editing chart result display options: legend box, nominal speed limit, barred speed
 * range (BSR) and tuning mode information. The constructor first works out from the model whether
 * any BSR results exist, then builds the controls and loads each value from the given
 * DisplaySetting. The check boxes and the format combo box drive handlers that enable or hide the
 * dependent controls. When sections are hidden, the form is shrunk and the controls below them are
 * moved up. The read-only properties return the live control values; nothing is written back to
 * the DisplaySetting.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using GALDALOR.NMCP.Common.Core;
    using GALDALOR.NMCP.Common.Win;
    using GALDALOR.NMCP.TorsionalVibration.Model;
    using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

    /// <summary>
    /// Form of dialog used to change chart result setting.
    /// </summary>
    public class DlgChartResultSetting : Form
    {
        /// <summary>
        /// Read only by IsBSRRelevant; a null model means the BSR section is treated as not
        /// relevant.
        /// </summary>
        private readonly ITvcModel _model;

        /// <summary>
        /// Source of the initial control values; UpdateUI only reads it.
        /// </summary>
        private readonly DisplaySetting _chartResultSetting;

        /// <summary>
        /// Computed once at construction and never refreshed, so the BSR section's visibility and
        /// the form height are fixed for the dialog's lifetime.
        /// </summary>
        private readonly bool _isBSRRelevant;

        /// <summary>
        /// Initializes a new instance of the <see cref="DlgChartResultSetting"/> class.
        /// </summary>
        /// <param name="model">Reference of <see cref="ITvcModel"/></param>
        /// <param name="chartResultSetting">Reference of <see cref="DisplaySetting"/></param>
        public DlgChartResultSetting(ITvcModel model, DisplaySetting chartResultSetting)
        {
            this._model = model;
            this._chartResultSetting = chartResultSetting;
            // Runs before InitializeComponent because it reads only the model and no controls.
            this._isBSRRelevant = this.IsBSRRelevant();

            this.InitializeComponent();
            CellStyles.FormatDialog(this, true, true);
            // Must follow InitializeComponent, since every step writes to controls created there.
            this.UpdateUI();
        }

        /// <summary>
        /// Combo box items are added before their Text is set, because on a DropDownList combo box
        /// assigning Text only selects an item whose string matches one already in the list.
        /// </summary>
        private void UpdateUI()
        {
            this.InitializeLegendBoxComboBoxItems();
            this.chkShowLegendBox.Checked = this._chartResultSetting.ShowLegendBox;
            this.cmbDockArea.Text = this._chartResultSetting.DockArea;
            this.cmbLegendBoxFormat.Text = this._chartResultSetting.LegendBoxFormat;
            // Both numeric boxes are limited to 5..30 in InitializeComponent; a stored length
            // outside that range makes the Value assignment throw ArgumentOutOfRangeException.
            this.numCutOffLength.Value = this._chartResultSetting.CutOffLength;
            this.numWordWrapLength.Value = this._chartResultSetting.WordWrapLength;
            this.chkShowNominalSpeedLimit.Checked = this._chartResultSetting.ShowNominalSpeedLimit;

            this.InitializeBSRComboBoxItems();
            this.chkShowBSR.Checked = this._chartResultSetting.ShowBSR;
            this.cmbResultsRelatedBSR.Text = this._chartResultSetting.ResultsRelatedBSR;

            this.chkShowTuningModeInfo.Checked = this._chartResultSetting.ShowTuningModeInfo;

            // Called explicitly because the CheckedChanged and SelectedIndexChanged handlers fire
            // only when a value actually changes. A default that matches the designer state would
            // otherwise leave the dependent controls unrefreshed.
            this.RefreshLegendBoxSettingUI();
            this.RefreshBSRSettingUI();
            // Run last and only once: it subtracts panel heights from the current size and
            // positions, so a second call would shift everything again.
            this.RefreshShowTuningModeSettingUI();
        }

        private void InitializeLegendBoxComboBoxItems()
        {
            this.InitializeComboBoxItems<DockAreaEnum>(this.cmbDockArea);
            this.InitializeComboBoxItems<LegendBoxFormatEnum>(this.cmbLegendBoxFormat);
        }

        private void InitializeBSRComboBoxItems()
        {
            this.InitializeComboBoxItems<BSRRelevantResultsEnum>(this.cmbResultsRelatedBSR);
        }

        /// <summary>
        /// Adds each description returned by EnumHelper.GetDescriptions in the order returned; for
        /// a non-enum T it adds nothing, leaving the combo box empty.
        /// </summary>
        private void InitializeComboBoxItems<T>(ComboBox comboBox)
           where T : struct
        {
            if (!typeof(T).IsEnum)
            {
                return;
            }

            foreach (string unit in EnumHelper.GetDescriptions<T>())
            {
                comboBox.Items.Add(unit);
            }
        }

        /// <summary>
        /// Gets a value indicating whether to show legend box.
        /// </summary>
        public bool ShowLegendBox
        {
            get
            {
                return this.chkShowLegendBox.Checked;
            }
        }

        /// <summary>
        /// Gets the position where the legend box is docked in the chart.
        /// </summary>
        public string DockArea
        {
            get
            {
                return this.cmbDockArea.Text;
            }
        }

        /// <summary>
        /// Gets the legend items' format.
        /// </summary>
        public string LegendBoxFormat
        {
            get
            {
                return this.cmbLegendBoxFormat.Text;
            }
        }

        /// <summary>
        /// Gets the cut off length of legend items title.
        /// </summary>
        public int CutOffLength
        {
            get
            {
                return Convert.ToInt32(this.numCutOffLength.Value);
            }
        }

        /// <summary>
        /// Gets the word wrap length of legend items title.
        /// </summary>
        public int WordWrapLength
        {
            get
            {
                return Convert.ToInt32(this.numWordWrapLength.Value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether to show nominal speed limit line or not.
        /// </summary>
        public bool ShowNominalSpeedLimit
        {
            get
            {
                return this.chkShowNominalSpeedLimit.Checked;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to show BSR or not.
        /// </summary>
        public bool ShowBSR
        {
            get
            {
                return this.chkShowBSR.Checked;
            }
        }

        /// <summary>
        /// Gets results to show BSR.
        /// </summary>
        public string ResultsRelatedBSR
        {
            get
            {
                return this.cmbResultsRelatedBSR.Text;
            }
        }

        /// <summary>
        /// Gets a value indicating whether show tuning mode information or not
        /// </summary>
        public bool ShowTuningModeInfo
        {
            get
            {
                return this.chkShowTuningModeInfo.Checked;
            }
        }

        /// <summary>
        /// Returns true when at least one enabled load case of an enabled operating mode has a BSR
        /// summary with one or more entries. The break leaves only the inner loop, but the flag
        /// cannot return to false, so the result is the same.
        /// </summary>
        private bool IsBSRRelevant()
        {
            if (this._model is null)
            {
                return false;
            }

            bool isBSRRelevant = false;
            foreach (OperatingMode operatingMode in this._model.Data.EnabledOperatingModes)
            {
                foreach (LoadCase loadCase in operatingMode.EnabledLoadCaseList)
                {
                    // Either level may be null; an empty summary counts as having no BSR result.
                    if (loadCase.BSRResult != null && loadCase.BSRResult.BSRSummary != null && loadCase.BSRResult.BSRSummary.Count > 0)
                    {
                        isBSRRelevant = true;
                        break;
                    }
                }
            }

            return isBSRRelevant;
        }

        private void chkShowLegendBox_CheckedChanged(object sender, EventArgs e)
        {
            this.RefreshLegendBoxSettingUI();
        }

        private void chkShowBSR_CheckedChanged(object sender, EventArgs e)
        {
            this.RefreshBSRSettingUI();
        }

        private void cmbLegendBoxFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.RefreshLegendBoxSettingUI();
        }

        /// <summary>
        /// Disabling panelLegendBoxFormat also disables every control inside it, so with the legend
        /// box unchecked the row-level states below have no visible effect. For example, choosing
        /// the WordWrap description enables only the word-wrap row; any other format disables both
        /// rows.
        /// </summary>
        private void RefreshLegendBoxSettingUI()
        {
            this.panelLegendBoxFormat.Enabled = this.chkShowLegendBox.Checked;

            // Compares against the enum's description text, so the combo box must have been filled
            // from the same EnumHelper descriptions.
            this.lblCutOffLength.Enabled = this.numCutOffLength.Enabled = this.lblCutOffUnit.Enabled =
                 this.cmbLegendBoxFormat.Text == EnumHelper.Description(LegendBoxFormatEnum.CutOff);

            this.lblWordWrapLength.Enabled = this.numWordWrapLength.Enabled = this.lblWordWrapUnit.Enabled =
                 this.cmbLegendBoxFormat.Text == EnumHelper.Description(LegendBoxFormatEnum.WordWrap);
        }

        private void RefreshBSRSettingUI()
        {
            this.panelBSRSetting.Visible = this._isBSRRelevant;
            // The results label and combo box appear only when BSR is relevant and "Show BSR" is
            // checked.
            this.lblBSRResults.Visible = this.cmbResultsRelatedBSR.Visible = this._isBSRRelevant ? this.chkShowBSR.Checked : false;
        }

        /// <summary>
        /// The method is used to show tuning mode information setting
        /// </summary>
        private void RefreshShowTuningModeSettingUI()
        {
            // The tuning mode panel is shown only when Utility.ContainDualFuelEngine returns true.
            bool hasDualFuelEngine = Utility.ContainDualFuelEngine();
            panelTuningModeInfo.Visible = hasDualFuelEngine;

            // With the designer layout (BSR panel height 100 at y 283, tuning panel height 66 at y
            // 388, buttons at y 458, client height 492), four layouts result. If both panels are
            // shown, nothing moves. Heights are read at run time, so the offsets follow any
            // autoscaling.
            int tuningModeInfoPanelHeight = panelTuningModeInfo.Height;
            if (this._isBSRRelevant && !hasDualFuelEngine)
            {
                // BSR shown, no dual-fuel engine: the 66-pixel gap at the bottom is removed,
                // giving a client height of 426 with the buttons at y 392.
                this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height - tuningModeInfoPanelHeight);
                this.btnOK.Location = new Point(this.btnOK.Location.X, this.btnOK.Location.Y - tuningModeInfoPanelHeight);
                this.btnCancel.Location = new Point(this.btnCancel.Location.X, this.btnCancel.Location.Y - tuningModeInfoPanelHeight);
                return;
            }

            if (!this._isBSRRelevant)
            {
                int bsrSettingPanelHeight = this.panelBSRSetting.Height;
                if (hasDualFuelEngine)
                {
                    // BSR hidden, dual-fuel engine: the tuning panel moves up by 100 into the BSR
                    // slot (y 288), the buttons move to y 358, and the client height becomes 392.
                    this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height - bsrSettingPanelHeight);
                    panelTuningModeInfo.Location = new Point(panelTuningModeInfo.Location.X, panelTuningModeInfo.Location.Y - bsrSettingPanelHeight);
                    this.btnOK.Location = new Point(this.btnOK.Location.X, this.btnOK.Location.Y - bsrSettingPanelHeight);
                    this.btnCancel.Location = new Point(this.btnCancel.Location.X, this.btnCancel.Location.Y - bsrSettingPanelHeight);
                }
                else
                {
                    // Both hidden: the form loses 166 pixels (client height 326) and the buttons
                    // move up to y 292.
                    this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height - bsrSettingPanelHeight - tuningModeInfoPanelHeight);
                    this.btnOK.Location = new Point(this.btnOK.Location.X, this.btnOK.Location.Y - bsrSettingPanelHeight - tuningModeInfoPanelHeight);
                    this.btnCancel.Location = new Point(this.btnCancel.Location.X, this.btnCancel.Location.Y - bsrSettingPanelHeight - tuningModeInfoPanelHeight);
                }
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose, not during finalization.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the full layout with every section present; RefreshShowTuningModeSettingUI
        /// offsets these positions afterwards. The three event handlers are attached here, before
        /// UpdateUI sets the initial values.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.lblLegendBoxSetting = new Label();
            this.panelBSRSetting = new Panel();
            this.chkShowBSR = new CheckBox();
            this.cmbResultsRelatedBSR = new ComboBox();
            this.lblBSRResults = new Label();
            this.lblBSRViewSetting = new Label();
            this.lblDockArea = new Label();
            this.cmbDockArea = new ComboBox();
            this.lblCutOffLength = new Label();
            this.cmbLegendBoxFormat = new ComboBox();
            this.lblLegendBoxFormat = new Label();
            this.lblWordWrapLength = new Label();
            this.panelLegendBoxSetting = new Panel();
            this.panelLegendBoxFormat = new Panel();
            this.chkShowLegendBox = new CheckBox();
            this.numCutOffLength = new NumericUpDown();
            this.numWordWrapLength = new NumericUpDown();
            this.lblCutOffUnit = new Label();
            this.lblWordWrapUnit = new Label();
            this.panelShowNominalSpeedLimit = new Panel();
            this.lblNominalSpeedLimitSetting = new Label();
            this.chkShowNominalSpeedLimit = new CheckBox();
            this.panelTuningModeInfo = new Panel();
            this.lblTuningModeInfo = new Label();
            this.chkShowTuningModeInfo = new CheckBox();
            this.panelShowNominalSpeedLimit.SuspendLayout();
            this.panelBSRSetting.SuspendLayout();
            this.panelLegendBoxSetting.SuspendLayout();
            this.panelLegendBoxFormat.SuspendLayout();
            this.panelTuningModeInfo.SuspendLayout();
            ((ISupportInitialize)this.numCutOffLength).BeginInit();
            ((ISupportInitialize)this.numWordWrapLength).BeginInit();
            this.SuspendLayout();

            // btnOK
            this.btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(267, 458);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 24);
            this.btnOK.TabIndex = 31;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;

            // btnCancel
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(352, 458);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 24);
            this.btnCancel.TabIndex = 32;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;

            // lblLegendBoxSetting
            this.lblLegendBoxSetting.AutoSize = true;
            this.lblLegendBoxSetting.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblLegendBoxSetting.Location = new Point(9, 5);
            this.lblLegendBoxSetting.Name = "lblLegendBoxSetting";
            this.lblLegendBoxSetting.Size = new Size(146, 17);
            this.lblLegendBoxSetting.TabIndex = 6;
            this.lblLegendBoxSetting.Text = "Legend box setting";

            // panelBSRSetting
            this.panelBSRSetting.Controls.Add(this.chkShowBSR);
            this.panelBSRSetting.Controls.Add(this.cmbResultsRelatedBSR);
            this.panelBSRSetting.Controls.Add(this.lblBSRResults);
            this.panelBSRSetting.Controls.Add(this.lblBSRViewSetting);
            this.panelBSRSetting.Location = new Point(8, 283);
            this.panelBSRSetting.Name = "panelBSRSetting";
            this.panelBSRSetting.Size = new Size(437, 100);
            this.panelBSRSetting.TabIndex = 18;

            // chkShowBSR
            this.chkShowBSR.AutoSize = true;
            this.chkShowBSR.Location = new Point(12, 34);
            this.chkShowBSR.Name = "chkShowBSR";
            this.chkShowBSR.Text = "Show barred speed range (BSR)";
            this.chkShowBSR.Size = new Size(18, 17);
            this.chkShowBSR.TabIndex = 21;
            this.chkShowBSR.UseVisualStyleBackColor = true;
            this.chkShowBSR.CheckedChanged += new EventHandler(this.chkShowBSR_CheckedChanged);

            // cmbResultsRelatedBSR
            this.cmbResultsRelatedBSR.FormattingEnabled = true;
            this.cmbResultsRelatedBSR.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbResultsRelatedBSR.Location = new Point(211, 61);
            this.cmbResultsRelatedBSR.Name = "cmbResultsRelatedBSR";
            this.cmbResultsRelatedBSR.Size = new Size(216, 24);
            this.cmbResultsRelatedBSR.TabIndex = 23;

            // lblBSRResults
            this.lblBSRResults.AutoSize = true;
            this.lblBSRResults.Location = new Point(9, 65);
            this.lblBSRResults.Name = "lblBSRResults";
            this.lblBSRResults.Size = new Size(196, 17);
            this.lblBSRResults.TabIndex = 22;
            this.lblBSRResults.Text = "Show BSR for relevant results";

            // lblBSRViewSetting
            this.lblBSRViewSetting.AutoSize = true;
            this.lblBSRViewSetting.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblBSRViewSetting.Location = new Point(9, 9);
            this.lblBSRViewSetting.Name = "lblBSRViewSetting";
            this.lblBSRViewSetting.Size = new Size(93, 17);
            this.lblBSRViewSetting.TabIndex = 19;
            this.lblBSRViewSetting.Text = "BSR view setting";

            // lblDockArea
            this.lblDockArea.AutoSize = true;
            this.lblDockArea.Location = new Point(9, 8);
            this.lblDockArea.Name = "lblDockArea";
            this.lblDockArea.Size = new Size(73, 17);
            this.lblDockArea.TabIndex = 10;
            this.lblDockArea.Text = "Dock area";

            // cmbDockArea
            this.cmbDockArea.FormattingEnabled = true;
            this.cmbDockArea.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbDockArea.Location = new Point(210, 4);
            this.cmbDockArea.Name = "cmbDockArea";
            this.cmbDockArea.Size = new Size(217, 24);
            this.cmbDockArea.TabIndex = 11;

            // lblCutOffLength
            this.lblCutOffLength.AutoSize = true;
            this.lblCutOffLength.Location = new Point(9, 70);
            this.lblCutOffLength.Name = "lblCutOffLength";
            this.lblCutOffLength.Size = new Size(92, 17);
            this.lblCutOffLength.TabIndex = 14;
            this.lblCutOffLength.Text = "Cut off length";

            // cmbLegendBoxFormat
            this.cmbLegendBoxFormat.FormattingEnabled = true;
            this.cmbLegendBoxFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbLegendBoxFormat.Location = new Point(210, 35);
            this.cmbLegendBoxFormat.Name = "cmbLegendBoxFormat";
            this.cmbLegendBoxFormat.Size = new Size(217, 24);
            this.cmbLegendBoxFormat.TabIndex = 13;
            this.cmbLegendBoxFormat.SelectedIndexChanged += new EventHandler(this.cmbLegendBoxFormat_SelectedIndexChanged);

            // lblLegendBoxFormat
            this.lblLegendBoxFormat.AutoSize = true;
            this.lblLegendBoxFormat.Location = new Point(9, 39);
            this.lblLegendBoxFormat.Name = "lblLegendBoxFormat";
            this.lblLegendBoxFormat.Size = new Size(163, 17);
            this.lblLegendBoxFormat.TabIndex = 12;
            this.lblLegendBoxFormat.Text = "Legend box items format";

            // lblWordWrapLength
            this.lblWordWrapLength.AutoSize = true;
            this.lblWordWrapLength.Location = new Point(9, 101);
            this.lblWordWrapLength.Name = "lblWordWrapLength";
            this.lblWordWrapLength.Size = new Size(119, 17);
            this.lblWordWrapLength.TabIndex = 16;
            this.lblWordWrapLength.Text = "Word wrap length";

            // panelLegendBoxSetting
            this.panelLegendBoxSetting.Controls.Add(this.panelLegendBoxFormat);
            this.panelLegendBoxSetting.Controls.Add(this.chkShowLegendBox);
            this.panelLegendBoxSetting.Controls.Add(this.lblLegendBoxSetting);
            this.panelLegendBoxSetting.Location = new Point(8, 85);
            this.panelLegendBoxSetting.Name = "panelLegendBoxSetting";
            this.panelLegendBoxSetting.Size = new Size(437, 192);
            this.panelLegendBoxSetting.TabIndex = 5;

            // panelLegendBoxFormat
            this.panelLegendBoxFormat.Controls.Add(this.lblWordWrapUnit);
            this.panelLegendBoxFormat.Controls.Add(this.lblCutOffUnit);
            this.panelLegendBoxFormat.Controls.Add(this.numWordWrapLength);
            this.panelLegendBoxFormat.Controls.Add(this.numCutOffLength);
            this.panelLegendBoxFormat.Controls.Add(this.lblDockArea);
            this.panelLegendBoxFormat.Controls.Add(this.cmbDockArea);
            this.panelLegendBoxFormat.Controls.Add(this.cmbLegendBoxFormat);
            this.panelLegendBoxFormat.Controls.Add(this.lblLegendBoxFormat);
            this.panelLegendBoxFormat.Controls.Add(this.lblWordWrapLength);
            this.panelLegendBoxFormat.Controls.Add(this.lblCutOffLength);
            this.panelLegendBoxFormat.Location = new Point(0, 56);
            this.panelLegendBoxFormat.Name = "panelLegendBoxFormat";
            this.panelLegendBoxFormat.Size = new Size(437, 130);
            this.panelLegendBoxFormat.TabIndex = 9;

            // chkShowLegendBox
            this.chkShowLegendBox.AutoSize = true;
            this.chkShowLegendBox.Location = new Point(12, 32);
            this.chkShowLegendBox.Name = "chkShowLegendBox";
            this.chkShowLegendBox.Text = "Show legend box";
            this.chkShowLegendBox.Size = new Size(18, 17);
            this.chkShowLegendBox.TabIndex = 8;
            this.chkShowLegendBox.UseVisualStyleBackColor = true;
            this.chkShowLegendBox.CheckedChanged += new EventHandler(this.chkShowLegendBox_CheckedChanged);

            // numCutOffLength
            this.numCutOffLength.Location = new Point(211, 67);
            this.numCutOffLength.Maximum = new Decimal(new int[] { 30, 0, 0, 0 });
            this.numCutOffLength.Minimum = new Decimal(new int[] { 5, 0, 0, 0 });
            this.numCutOffLength.Name = "numCutOffLength";
            this.numCutOffLength.Size = new Size(120, 22);
            this.numCutOffLength.TabIndex = 15;
            this.numCutOffLength.Value = new Decimal(new int[] { 15, 0, 0, 0 });

            // numWordWrapLength
            this.numWordWrapLength.Location = new Point(211, 98);
            this.numWordWrapLength.Maximum = new Decimal(new int[] { 30, 0, 0, 0 });
            this.numWordWrapLength.Minimum = new Decimal(new int[] { 5, 0, 0, 0 });
            this.numWordWrapLength.Name = "numWordWrapLength";
            this.numWordWrapLength.Size = new Size(120, 22);
            this.numWordWrapLength.TabIndex = 17;
            this.numWordWrapLength.Value = new Decimal(new int[] { 15, 0, 0, 0 });

            // lblCutOffUnit
            this.lblCutOffUnit.AutoSize = true;
            this.lblCutOffUnit.Location = new Point(345, 70);
            this.lblCutOffUnit.Name = "lblCutOffUnit";
            this.lblCutOffUnit.Size = new Size(85, 17);
            this.lblCutOffUnit.TabIndex = 12;
            this.lblCutOffUnit.Text = "character(s)";

            // lblWordWrapUnit
            this.lblWordWrapUnit.AutoSize = true;
            this.lblWordWrapUnit.Location = new Point(345, 101);
            this.lblWordWrapUnit.Name = "lblWordWrapUnit";
            this.lblWordWrapUnit.Size = new Size(85, 17);
            this.lblWordWrapUnit.TabIndex = 13;
            this.lblWordWrapUnit.Text = "character(s)";

            // panelShowNominalSpeedLimit
            this.panelShowNominalSpeedLimit.Controls.Add(this.lblNominalSpeedLimitSetting);
            this.panelShowNominalSpeedLimit.Controls.Add(this.chkShowNominalSpeedLimit);
            this.panelShowNominalSpeedLimit.Location = new Point(8, 12);
            this.panelShowNominalSpeedLimit.Name = "panelShowNominalSpeedLimit";
            this.panelShowNominalSpeedLimit.Size = new Size(437, 66);
            this.panelShowNominalSpeedLimit.TabIndex = 1;

            // lblNominalSpeedLimitSetting
            this.lblNominalSpeedLimitSetting.AutoSize = true;
            this.lblNominalSpeedLimitSetting.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblNominalSpeedLimitSetting.Location = new Point(9, 5);
            this.lblNominalSpeedLimitSetting.Name = "lblNominalSpeedLimitSetting";
            this.lblNominalSpeedLimitSetting.Size = new Size(146, 17);
            this.lblNominalSpeedLimitSetting.TabIndex = 2;
            this.lblNominalSpeedLimitSetting.Text = "Nominal speed limit setting";

            // chkShowNominalSpeedLimit
            this.chkShowNominalSpeedLimit.AutoSize = true;
            this.chkShowNominalSpeedLimit.Location = new Point(12, 30);
            this.chkShowNominalSpeedLimit.Name = "chkShowNominalSpeedLimit";
            this.chkShowNominalSpeedLimit.Text = "Show nominal speed limit";
            this.chkShowNominalSpeedLimit.Size = new Size(18, 17);
            this.chkShowNominalSpeedLimit.TabIndex = 4;
            this.chkShowNominalSpeedLimit.UseVisualStyleBackColor = true;

            // panelTuningModeInfo
            this.panelTuningModeInfo.Controls.Add(this.lblTuningModeInfo);
            this.panelTuningModeInfo.Controls.Add(this.chkShowTuningModeInfo);
            this.panelTuningModeInfo.Location = new Point(8, 388);
            this.panelTuningModeInfo.Name = "panelTuningModeInfo";
            this.panelTuningModeInfo.Size = new Size(437, 66);
            this.panelTuningModeInfo.TabIndex = 5;

            // lblTuningModeInfo
            this.lblTuningModeInfo.AutoSize = true;
            this.lblTuningModeInfo.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblTuningModeInfo.Location = new Point(9, 5);
            this.lblTuningModeInfo.Name = "lblTuningModeInfo";
            this.lblTuningModeInfo.Size = new Size(146, 17);
            this.lblTuningModeInfo.TabIndex = 2;
            this.lblTuningModeInfo.Text = "Tuning mode information setting";

            // chkShowTuningModeInfo
            this.chkShowTuningModeInfo.AutoSize = true;
            this.chkShowTuningModeInfo.Location = new Point(12, 30);
            this.chkShowTuningModeInfo.Name = "chkShowTuningModeInfo";
            this.chkShowTuningModeInfo.Text = "Show tuning mode information";
            this.chkShowTuningModeInfo.Size = new Size(18, 17);
            this.chkShowTuningModeInfo.TabIndex = 4;
            this.chkShowTuningModeInfo.UseVisualStyleBackColor = true;

            // DlgChartResultSetting
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(458, 492);
            this.Controls.Add(this.panelBSRSetting);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.panelLegendBoxSetting);
            this.Controls.Add(this.panelShowNominalSpeedLimit);
            this.Controls.Add(this.panelTuningModeInfo);
            this.Name = "DlgChartResultSetting";
            this.Text = "Chart result setting";
            this.panelShowNominalSpeedLimit.ResumeLayout(false);
            this.panelShowNominalSpeedLimit.PerformLayout();
            this.panelBSRSetting.ResumeLayout(false);
            this.panelBSRSetting.PerformLayout();
            this.panelLegendBoxSetting.ResumeLayout(false);
            this.panelLegendBoxSetting.PerformLayout();
            this.panelLegendBoxFormat.ResumeLayout(false);
            this.panelLegendBoxFormat.PerformLayout();
            this.panelTuningModeInfo.ResumeLayout(false);
            this.panelTuningModeInfo.PerformLayout();
            ((ISupportInitialize)this.numCutOffLength).EndInit();
            ((ISupportInitialize)this.numWordWrapLength).EndInit();
            this.ResumeLayout(false);
        }

        private IContainer components;
        private Button btnOK;
        private Button btnCancel;
        private Label lblLegendBoxSetting;
        private Panel panelBSRSetting;
        private Label lblBSRResults;
        private Label lblBSRViewSetting;
        private ComboBox cmbResultsRelatedBSR;
        private Label lblDockArea;
        private ComboBox cmbDockArea;
        private Label lblCutOffLength;
        private ComboBox cmbLegendBoxFormat;
        private Label lblLegendBoxFormat;
        private Label lblWordWrapLength;
        private Panel panelLegendBoxSetting;
        private CheckBox chkShowBSR;
        private CheckBox chkShowLegendBox;
        private Panel panelLegendBoxFormat;
        private Label lblWordWrapUnit;
        private Label lblCutOffUnit;
        private NumericUpDown numWordWrapLength;
        private NumericUpDown numCutOffLength;
        private Panel panelShowNominalSpeedLimit;
        private Label lblNominalSpeedLimitSetting;
        private CheckBox chkShowNominalSpeedLimit;
        private Panel panelTuningModeInfo;
        private Label lblTuningModeInfo;
        private CheckBox chkShowTuningModeInfo;
    }
}
