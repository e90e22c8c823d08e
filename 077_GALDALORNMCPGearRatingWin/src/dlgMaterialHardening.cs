/*
 * Shows a dialog for editing the hardening specification of one gear, the pinion or the wheel,
 * held in a shared Data model. The constructor fills the shot-peening combo box and calls
 * InitMaterialType, which reads that gear's MaterialType, picks one of five field layouts, records
 * it in _set, relabels or hides rows and loads the stored values. On OK or Apply, InputIsOk checks
 * the fields against the same material type. Only when it passes do CopyValuesToPinion and
 * CopyValuesToWheel write the fields back through the mapping that _set selects. Apply writes both
 * gears and clears the other gear's endurance limits and life factors before closing with
 * DialogResult.Yes.
 */
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.NMCP.GearRating.Win
{
    /// <summary>
    /// Form that reuses seven generic label/field rows for every material type; what each row means
    /// depends on _set, so the load, copy and check code must all agree on the same row-to-property
    /// mapping.
    /// </summary>
    public class dlgMaterialHardening : Form
    {
        /// <summary>
        /// Shared model that is both read when the dialog opens and written on OK or Apply; the
        /// caller sees the changes in place.
        /// </summary>
        private Data _data;
        /// <summary>
        /// Selects the P-prefixed or W-prefixed members of _data; Unknown makes InitMaterialType
        /// return before any layout is chosen.
        /// </summary>
        private DrivingMember _unit;

        /// <summary>
        /// Layout number 1 to 5 chosen by InitMaterialType from the material type; it stays 0 when
        /// no layout applies, and then both copy methods write nothing.
        /// </summary>
        private int _set;

        /// <summary>
        /// Receives the blocking message text built by the last InputIsOk call, empty when the
        /// input passed.
        /// </summary>
        private string _sError = "";

        private IContainer components;
        private NMCPLabel lbLine1;
        private TextBoxNumeric txtLine1a;
        private Button btnOK;
        private Button btnCancel;
        private Button btnApply;
        private TextBoxNumeric txtLine1b;
        private Label lbMinSpec;
        private Label lbMaxSpec;
        private TextBoxNumeric txtLine2b;
        private NMCPLabel lbLine2;
        private TextBoxNumeric txtLine2a;
        private TextBoxNumeric txtLine3b;
        private NMCPLabel lbLine3;
        private TextBoxNumeric txtLine3a;
        private NMCPLabel lbLine5;
        private TextBoxNumeric txtLine5;
        private NMCPLabel lbLine4;
        private TextBoxNumeric txtLine4;
        private NMCPLabel lbLine7;
        private TextBoxNumeric txtLine7;
        private NMCPLabel lbLine6;
        private TextBoxNumeric txtLine6;
        private ComboBox cboShotPeened;

        /// <summary>
        /// Items must be added before InitMaterialType runs, because it selects by index: index 0
        /// is "No" and index 1 is "Yes", which the copy methods map back to false and true.
        /// </summary>
        public dlgMaterialHardening(Data data, DrivingMember unit)
        {
            _data = data;
            _unit = unit;

            InitializeComponent();
            CellStyles.FormatDialog(this, true, true);

            // Assigned after FormatDialog so this white background is the value left in place.
            BackColor = Color.White;

            cboShotPeened.Items.Add("No");
            cboShotPeened.Items.Add("Yes");

            InitMaterialType();
        }

        /// <summary>
        /// Configures rows for the gear's material type and loads its current values; the row
        /// meanings set here must match CopyValuesToPinion, CopyValuesToWheel and InputIsOk for the
        /// same _set.
        /// </summary>
        private void InitMaterialType()
        {
            // A null model or an Unknown unit returns before the title is changed, leaving the
            // designer title, _set at 0 and every row unconfigured.
            if ((_data == null) | (_unit == DrivingMember.Unknown)) return;
                        
            MaterialType type = (_unit == DrivingMember.Pinion) ? _data.PMaterialType : _data.WMaterialType;
            // Stays as the title only when the type is MaterialType.Unknown or matches no case,
            // because every case sets its own title.
            Text = "No material selected!";
            // Gap between the min and max columns: with the designer layout this is 436 - 366 - 64
            // = 6 pixels.
            int nUnitOffsetLen = txtLine1b.Location.X - txtLine1a.Location.X - txtLine1a.EditWidth;
            // Offset that puts a min field's unit past the max column: 64 + 6 * 3 = 82 with the
            // designer layout; single-column layouts use 6 * 2 = 12 instead.
            int nUnitOffsetLen2 = txtLine1b.EditWidth + nUnitOffsetLen * 3;
            switch (type)
            {
                case MaterialType.Unknown:
                    break;
                case MaterialType.CaseHardenedHighGrade:
                case MaterialType.CaseHardenedApprovedProcess:
                case MaterialType.CaseHardenedCrNiGenerally:
                case MaterialType.CaseHardenedMnCrGenerally:
                    // Layout 1, case hardening: rows 1 to 3 are depth ranges with min in the a
                    // column and max in the b column, rows 4 to 6 are hardness values and row 7 is
                    // the shot-peening choice.
                    _set = 1;
                    Text = "Case hardening (1-4)";
                    lbLine1.String = "Depth to 550 HV, t|3550";
                    lbLine2.String = "Depth to 400 HV, t|3400";
                    lbLine3.String = "Depth to 300 HV, t|3300";
                    lbLine4.String = "Minimum core hardness";
                    lbLine5.String = "Minimum flank surface hardness";
                    lbLine6.String = "Minimum fillet surface hardness";
                    lbLine7.String = "Approved shot peening";
                    lbMinSpec.Text = "Min. spec.";
                    lbMaxSpec.Text = "Max. spec.";

                    txtLine1a.Physical = "Length";
                    txtLine1a.Unit = txtLine1a.StorageUnit = "mm";
                    txtLine2a.Physical = "Length";
                    txtLine2a.Unit = txtLine2a.StorageUnit = "mm";
                    txtLine3a.Physical = "Length";
                    txtLine3a.Unit = txtLine3a.StorageUnit = "mm";
                    txtLine4.Physical = "Hardening";
                    txtLine4.Unit = txtLine4.StorageUnit = "HV";
                    txtLine5.Physical = "Hardening";
                    txtLine5.Unit = txtLine5.StorageUnit = "HRC";
                    txtLine6.Physical = "Hardening";
                    txtLine6.Unit = txtLine6.StorageUnit = "HRC";
                    // The combo box sits at the same location as txtLine7, so hiding the numeric
                    // field leaves the combo box in row 7.
                    txtLine7.Visible = false;

                    // Only the min fields get the wide offset; the max fields keep their designer
                    // offset of 17.
                    txtLine1a.UnitOffset = nUnitOffsetLen2;
                    txtLine2a.UnitOffset = nUnitOffsetLen2;
                    txtLine3a.UnitOffset = nUnitOffsetLen2;
                    txtLine4.UnitOffset = nUnitOffsetLen2;
                    txtLine5.UnitOffset = nUnitOffsetLen2;
                    txtLine6.UnitOffset = nUnitOffsetLen2;

                    if (_unit == DrivingMember.Pinion)
                    {
                        txtLine1a.Value = _data.PDepthTo550HVmin;
                        txtLine1b.Value = _data.PDepthTo550HVmax;
                        txtLine2a.Value = _data.PDepthTo400HVmin;
                        txtLine2b.Value = _data.PDepthTo400HVmax;
                        txtLine3a.Value = _data.PDepthTo300HVmin;
                        txtLine3b.Value = _data.PDepthTo300HVmax;
                        txtLine4.Value = _data.PCoreHardness;
                        txtLine5.Value = _data.PMinFlankSurfaceHardness;
                        txtLine6.Value = _data.PFilletSurfaceHardness;
                        // A stored zero is shown as 58 so the flank and fillet fields open with a
                        // value rather than zero; the 58 is written back on OK unless the user
                        // changes it.
                        if (txtLine5.Value == 0) txtLine5.Value = 58;
                        if (txtLine6.Value == 0) txtLine6.Value = 58;
                        // Any stored true selects "Yes" (index 1) and false selects "No" (index
                        // 0).
                        cboShotPeened.SelectedIndex = _data.PShotPeened ? 1 : 0;

                    }
                    else if (_unit == DrivingMember.Wheel)
                    {
                        txtLine1a.Value = _data.WDepthTo550HVmin;
                        txtLine1b.Value = _data.WDepthTo550HVmax;
                        txtLine2a.Value = _data.WDepthTo400HVmin;
                        txtLine2b.Value = _data.WDepthTo400HVmax;
                        txtLine3a.Value = _data.WDepthTo300HVmin;
                        txtLine3b.Value = _data.WDepthTo300HVmax;
                        txtLine4.Value = _data.WCoreHardness;
                        txtLine5.Value = _data.WMinFlankSurfaceHardness;
                        txtLine6.Value = _data.WFilletSurfaceHardness;
                        if (txtLine5.Value == 0) txtLine5.Value = 58;
                        if (txtLine6.Value == 0) txtLine6.Value = 58;
                        cboShotPeened.SelectedIndex = _data.WShotPeened ? 1 : 0;
                    }
                    break;

                case MaterialType.GasNitridedApprovedGrade:
                case MaterialType.BathOrGasNitrided:
                    // Layout 2, nitriding: three single-value rows (surface hardness, depth, core
                    // hardness); the max column, rows 4 to 7 and the combo box are hidden.
                    _set = 2;
                    Text = "Nitriding (5-6)";
                    lbLine1.String = "Surface hardness";
                    lbLine2.String = "Depth to 400 HV, t|3400";
                    lbLine3.String = "Minimum core hardness";
                    lbLine4.Visible = false;
                    lbLine5.Visible = false;
                    lbLine6.Visible = false;
                    lbLine7.Visible = false;
                    lbMinSpec.Visible = false;
                    lbMaxSpec.Visible = false;

                    txtLine2a.Physical = "Length";
                    txtLine2a.Unit = txtLine2a.StorageUnit = "mm";
                    txtLine3a.Physical = "Hardening";
                    txtLine3a.Unit = txtLine3a.StorageUnit = "HV";
                    txtLine1a.Physical = "Hardening";
                    txtLine1a.Unit = txtLine1a.StorageUnit = "HV";

                    txtLine1b.Visible = false;
                    txtLine2b.Visible = false;
                    txtLine3b.Visible = false;
                    txtLine4.Visible = false;
                    txtLine5.Visible = false;
                    txtLine6.Visible = false;
                    txtLine7.Visible = false;
                    cboShotPeened.Visible = false;

                    // The max column is hidden, so the unit only needs to clear the two-gap
                    // distance, 12 pixels with the designer layout.
                    txtLine1a.UnitOffset = nUnitOffsetLen * 2;
                    txtLine2a.UnitOffset = nUnitOffsetLen * 2;
                    txtLine3a.UnitOffset = nUnitOffsetLen * 2;

                    if (_unit == DrivingMember.Pinion)
                    {
                        txtLine1a.Value = _data.PSurfaceHardness;
                        txtLine2a.Value = _data.PDepthTo400HV;
                        txtLine3a.Value = _data.PCoreHardness;
                    }
                    else if (_unit == DrivingMember.Wheel)
                    {
                        txtLine1a.Value = _data.WSurfaceHardness;
                        txtLine2a.Value = _data.WDepthTo400HV;
                        txtLine3a.Value = _data.WCoreHardness;
                    }
                    break;

                case MaterialType.InductionHardenedRoot:
                    // Layout 3: five single-value rows; row 4 here is a root depth in mm, while in
                    // layout 4 the same row holds core hardness.
                    _set = 3;
                    Text = "Induction hardened (incl. root fillet) (7)";
                    lbLine1.String = "Surface hardness";
                    lbLine2.String = "Min. hardness of transition zone, HVmin";
                    lbLine3.String = "Min. depth to transition zone, flank, t|3HVmin";
                    lbLine4.String = "Min. depth to transition zone, root";
                    lbLine5.String = "Minimum core hardness";
                    lbLine6.Visible = false;
                    lbLine7.Visible = false;
                    lbMinSpec.Visible = false;
                    lbMaxSpec.Visible = false;

                    txtLine1a.Physical = "Hardening";
                    txtLine1a.Unit = txtLine1a.StorageUnit = "HV";
                    txtLine2a.Physical = "Hardening";
                    txtLine2a.Unit = txtLine2a.StorageUnit = "HV";
                    txtLine3a.Physical = "Length";
                    txtLine3a.Unit = txtLine3a.StorageUnit = "mm";
                    txtLine4.Physical = "Length";
                    txtLine4.Unit = txtLine4.StorageUnit = "mm";
                    txtLine5.Physical = "Hardening";
                    txtLine5.Unit = txtLine5.StorageUnit = "HV";

                    txtLine1b.Visible = false;
                    txtLine2b.Visible = false;
                    txtLine3b.Visible = false;
                    txtLine6.Visible = false;
                    txtLine7.Visible = false;
                    cboShotPeened.Visible = false;

                    txtLine1a.UnitOffset = nUnitOffsetLen * 2;
                    txtLine2a.UnitOffset = nUnitOffsetLen * 2;
                    txtLine3a.UnitOffset = nUnitOffsetLen * 2;
                    txtLine4.UnitOffset = nUnitOffsetLen * 2;
                    txtLine5.UnitOffset = nUnitOffsetLen * 2;

                    if (_unit == DrivingMember.Pinion)
                    {
                        txtLine1a.Value = _data.PSurfaceHardness;
                        txtLine2a.Value = _data.PMinTZHardness;
                        txtLine3a.Value = _data.PDepthToHVminFlank;
                        txtLine4.Value = _data.PDepthToHVminRoot;
                        txtLine5.Value = _data.PCoreHardness;
                    }
                    else if (_unit == DrivingMember.Wheel)
                    {
                        txtLine1a.Value = _data.WSurfaceHardness;
                        txtLine2a.Value = _data.WMinTZHardness;
                        txtLine3a.Value = _data.WDepthToHVminFlank;
                        txtLine4.Value = _data.WDepthToHVminRoot;
                        txtLine5.Value = _data.WCoreHardness;
                    }
                    break;

                case MaterialType.InductionHardenedFlank:
                    // Layout 4: six single-value rows, with rows 5 and 6 holding tensile and yield
                    // strength in N/mm^2.
                    _set = 4;
                    Text = "Induction hardened (flank only) (8)";
                    lbLine1.String = "Surface hardness";
                    lbLine2.String = "Min. hardness of transition zone, HVmin";
                    lbLine3.String = "Min. depth to transition zone, flank, t|3HVmin";
                    lbLine4.String = "Minimum core hardness";
                    lbLine5.String = "Tensile strength, base, |2s|3B";
                    lbLine6.String = "Yield strength, base, |2s|3y";
                    lbLine7.Visible = false;
                    lbMinSpec.Visible = false;
                    lbMaxSpec.Visible = false;


                    txtLine1a.Physical = "Hardening";
                    txtLine1a.Unit = txtLine1a.StorageUnit = "HV";
                    txtLine2a.Physical = "Hardening";
                    txtLine2a.Unit = txtLine2a.StorageUnit = "HV";
                    txtLine3a.Physical = "Length";
                    txtLine3a.Unit = txtLine3a.StorageUnit = "mm";
                    txtLine4.Physical = "Hardening";
                    txtLine4.Unit = txtLine4.StorageUnit = "HV";
                    txtLine5.Physical = "Pressure/Stress";
                    txtLine5.Unit = txtLine5.StorageUnit = "N/mm^2";
                    txtLine6.Physical = "Pressure/Stress";
                    txtLine6.Unit = txtLine6.StorageUnit = "N/mm^2";

                    txtLine1b.Visible = false;
                    txtLine2b.Visible = false;
                    txtLine3b.Visible = false;
                    txtLine7.Visible = false;
                    cboShotPeened.Visible = false;

                    txtLine1a.UnitOffset = nUnitOffsetLen * 2;
                    txtLine2a.UnitOffset = nUnitOffsetLen * 2;
                    txtLine3a.UnitOffset = nUnitOffsetLen * 2;
                    txtLine4.UnitOffset = nUnitOffsetLen * 2;
                    txtLine5.UnitOffset = nUnitOffsetLen * 2;
                    txtLine6.UnitOffset = nUnitOffsetLen * 2;

                    if (_unit == DrivingMember.Pinion)
                    {
                        txtLine1a.Value = _data.PSurfaceHardness;
                        txtLine2a.Value = _data.PMinTZHardness;
                        txtLine3a.Value = _data.PDepthToHVminFlank;
                        txtLine4.Value = _data.PCoreHardness;
                        txtLine5.Value = _data.PBaseMaterialTensileStrength;
                        txtLine6.Value = _data.PBaseMaterialYieldStrength;
                    }
                    else if (_unit == DrivingMember.Wheel)
                    {
                        txtLine1a.Value = _data.WSurfaceHardness;
                        txtLine2a.Value = _data.WMinTZHardness;
                        txtLine3a.Value = _data.WDepthToHVminFlank;
                        txtLine4.Value = _data.WCoreHardness;
                        txtLine5.Value = _data.WBaseMaterialTensileStrength;
                        txtLine6.Value = _data.WBaseMaterialYieldStrength;
                    }
                    break;

                case MaterialType.CarbonSteel:
                case MaterialType.QuenchedAndTempered:
                    // Layout 5: row 1 is hidden completely, so data starts at row 2 (surface
                    // hardness); the copy methods and InputIsOk therefore read txtLine2a,
                    // txtLine3a and txtLine4 for this layout.
                    _set = 5;
                    Text = "Quenched and tempered/Carbon steel (9-10)";
                    lbLine1.Visible = false;
                    lbLine2.String = "Surface hardness";
                    lbLine3.String = "Tensile strength, base, |2s|3B";
                    lbLine4.String = "Yield strength, base, |2s|3y";
                    lbLine5.Visible = false;
                    lbLine6.Visible = false;
                    lbLine7.Visible = false;
                    lbMinSpec.Visible = false;
                    lbMaxSpec.Visible = false;

                    txtLine2a.Physical = "Hardening";
                    txtLine2a.Unit = txtLine2a.StorageUnit = "HV";
                    txtLine3a.Physical = "Pressure/Stress";
                    txtLine3a.Unit = txtLine3a.StorageUnit = "N/mm^2";
                    txtLine4.Physical = "Pressure/Stress";
                    txtLine4.Unit = txtLine4.StorageUnit = "N/mm^2";

                    // Chained assignment hides both the min and max fields of row 1.
                    txtLine1a.Visible = txtLine1b.Visible = false;
                    txtLine2b.Visible = false;
                    txtLine3b.Visible = false;
                    txtLine5.Visible = false;
                    txtLine6.Visible = false;
                    txtLine7.Visible = false;
                    cboShotPeened.Visible = false;

                    txtLine2a.UnitOffset = nUnitOffsetLen * 2;
                    txtLine3a.UnitOffset = nUnitOffsetLen * 2;
                    txtLine4.UnitOffset = nUnitOffsetLen * 2;

                    if (_unit == DrivingMember.Pinion)
                    {
                        txtLine2a.Value = _data.PSurfaceHardness;
                        txtLine3a.Value = _data.PBaseMaterialTensileStrength;
                        txtLine4.Value = _data.PBaseMaterialYieldStrength;
                    }
                    else if (_unit == DrivingMember.Wheel)
                    {
                        txtLine2a.Value = _data.WSurfaceHardness;
                        txtLine3a.Value = _data.WBaseMaterialTensileStrength;
                        txtLine4.Value = _data.WBaseMaterialYieldStrength;
                    }
                    break;
            }
        }

        #region Control events

        /// <summary>
        /// Writes only the gear this dialog was opened for, and closes with DialogResult.OK; when
        /// validation fails the dialog stays open with the messages already shown.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (InputIsOk())
            {
                if (_unit == DrivingMember.Pinion)
                {
                    CopyValuesToPinion();
                }
                else if (_unit == DrivingMember.Wheel)
                {
                    CopyValuesToWheel();
                }

                // Set in code rather than on the button so that the dialog closes only after
                // InputIsOk passes.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Writes the same values to both gears and returns DialogResult.Yes, so the caller can
        /// tell this apart from OK.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            if (InputIsOk())
            {
                // Both copies use this gear's _set, so the other gear gets the properties of this
                // layout whatever its own material type is.
                CopyValuesToPinion();
                CopyValuesToWheel();

                if (_unit == DrivingMember.Pinion)
                {
                    // With the pinion as the source, the wheel's endurance limits and life factors
                    // are reset to 0; the else branch does the same for the pinion when any other
                    // unit is the source.
                    _data.WToothRootFatigueEnduranceLimit = 0;
                    _data.WContactStressEnduranceLimit = 0;
                    _data.WToothRootStressesLifeFactor = 0;
                    _data.WContactStressesLifeFactor = 0;
                }
                else
                {
                    _data.PToothRootFatigueEnduranceLimit = 0;
                    _data.PContactStressEnduranceLimit = 0;
                    _data.PToothRootStressesLifeFactor = 0;
                    _data.PContactStressesLifeFactor = 0;
                }

                DialogResult = DialogResult.Yes;
                Close();
            }
        }
        #endregion

        #region support

        /// <summary>
        /// Maps the visible fields of the current layout onto the P-prefixed properties; layouts
        /// write different property sets, and properties outside the layout are left untouched.
        /// </summary>
        private void CopyValuesToPinion()
        {
            if (_set == 1)
            {
                _data.PDepthTo550HVmin = txtLine1a.Value;
                _data.PDepthTo550HVmax = txtLine1b.Value;
                _data.PDepthTo400HVmin = txtLine2a.Value;
                _data.PDepthTo400HVmax = txtLine2b.Value;
                _data.PDepthTo300HVmin = txtLine3a.Value;
                _data.PDepthTo300HVmax = txtLine3b.Value;
                _data.PCoreHardness = txtLine4.Value;
                _data.PMinFlankSurfaceHardness = txtLine5.Value;
                _data.PFilletSurfaceHardness = txtLine6.Value;
                // Only index 1 ("Yes") counts as shot peened; index 0 gives false.
                _data.PShotPeened = (cboShotPeened.SelectedIndex == 1);
            }
            else if (_set == 2)
            {
                _data.PSurfaceHardness = txtLine1a.Value;
                _data.PDepthTo400HV = txtLine2a.Value;
                _data.PCoreHardness = txtLine3a.Value;
            }
            else if (_set == 3)
            {
                _data.PSurfaceHardness = txtLine1a.Value;
                _data.PMinTZHardness = txtLine2a.Value;
                _data.PDepthToHVminFlank = txtLine3a.Value;
                _data.PDepthToHVminRoot = txtLine4.Value;
                _data.PCoreHardness = txtLine5.Value;
            }
            else if (_set == 4)
            {
                _data.PSurfaceHardness = txtLine1a.Value;
                _data.PMinTZHardness = txtLine2a.Value;
                _data.PDepthToHVminFlank = txtLine3a.Value;
                _data.PCoreHardness = txtLine4.Value;
                _data.PBaseMaterialTensileStrength = txtLine5.Value;
                _data.PBaseMaterialYieldStrength = txtLine6.Value;
            }
            else if (_set == 5)
            {
                // Layout 5 starts at row 2 because row 1 is hidden.
                _data.PSurfaceHardness = txtLine2a.Value;
                _data.PBaseMaterialTensileStrength = txtLine3a.Value;
                _data.PBaseMaterialYieldStrength = txtLine4.Value;
            }
        }

        /// <summary>
        /// Mirror of CopyValuesToPinion for the W-prefixed properties; the two must be changed
        /// together to keep the row mapping consistent.
        /// </summary>
        private void CopyValuesToWheel()
        {
            if (_set == 1)
            {
                _data.WDepthTo550HVmin = txtLine1a.Value;
                _data.WDepthTo550HVmax = txtLine1b.Value;
                _data.WDepthTo400HVmin = txtLine2a.Value;
                _data.WDepthTo400HVmax = txtLine2b.Value;
                _data.WDepthTo300HVmin = txtLine3a.Value;
                _data.WDepthTo300HVmax = txtLine3b.Value;
                _data.WCoreHardness = txtLine4.Value;
                _data.WMinFlankSurfaceHardness = txtLine5.Value;
                _data.WFilletSurfaceHardness = txtLine6.Value;
                _data.WShotPeened = (cboShotPeened.SelectedIndex == 1);
            }
            else if (_set == 2)
            {
                _data.WSurfaceHardness = txtLine1a.Value;
                _data.WDepthTo400HV = txtLine2a.Value;
                _data.WCoreHardness = txtLine3a.Value;
            }
            else if (_set == 3)
            {
                _data.WSurfaceHardness = txtLine1a.Value;
                _data.WMinTZHardness = txtLine2a.Value;
                _data.WDepthToHVminFlank = txtLine3a.Value;
                _data.WDepthToHVminRoot = txtLine4.Value;
                _data.WCoreHardness = txtLine5.Value;
            }
            else if (_set == 4)
            {
                _data.WSurfaceHardness = txtLine1a.Value;
                _data.WMinTZHardness = txtLine2a.Value;
                _data.WDepthToHVminFlank = txtLine3a.Value;
                _data.WCoreHardness = txtLine4.Value;
                _data.WBaseMaterialTensileStrength = txtLine5.Value;
                _data.WBaseMaterialYieldStrength = txtLine6.Value;
            }
            else if (_set == 5)
            {
                _data.WSurfaceHardness = txtLine2a.Value;
                _data.WBaseMaterialTensileStrength = txtLine3a.Value;
                _data.WBaseMaterialYieldStrength = txtLine4.Value;
            }
        }

        /// <summary>
        /// Builds two message strings: mess holds blocking errors and mess2 holds range and
        /// consistency warnings. Both are shown, but only mess decides the result, so in the shown
        /// branches only the case-hardening checks can keep the dialog open.
        /// </summary>
        private bool InputIsOk()
        {
            string mess = "";
            string mess2 = "";

            // Uses the same type selection as InitMaterialType, so the checks follow the layout
            // shown on screen.
            MaterialType type = (_unit == DrivingMember.Pinion) ? _data.PMaterialType : _data.WMaterialType;
            // The locals are named after the layout 1 meaning of each row; in the other branches
            // they hold whatever that layout puts in the row.
            double depthTo550min = txtLine1a.Value;
            double depthTo550max = txtLine1b.Value;
            double depthTo400min = txtLine2a.Value;
            double depthTo400max = txtLine2b.Value;
            double depthTo300min = txtLine3a.Value;
            double depthTo300max = txtLine3b.Value;
            double coreHardness = txtLine4.Value;
            double surfaceHardness1 = txtLine5.Value;
            double surfaceHardness2 = txtLine6.Value;
            _ = txtLine7.Value;
            // Marks that the case-hardening branch has already run its own Contact and Bending
            // range checks, so the common check below is skipped.
            bool THH_ok = false;
            double surfaceHard = 0;
            switch (type)
            {
                case MaterialType.CaseHardenedHighGrade:
                case MaterialType.CaseHardenedApprovedProcess:
                case MaterialType.CaseHardenedCrNiGenerally:
                case MaterialType.CaseHardenedMnCrGenerally:

                    THH_ok = true;
                    // A zero or negative value in either the min or max depth to 550 HV is a
                    // blocking error.
                    if (depthTo550min <= 0.0 || depthTo550max <= 0.0)
                    {
                        mess += "Value for depth to 550 HV outside normal range." + "\r\n";
                    }
                    // Depth to 550 HV greater than depth to 400 HV blocks only when core hardness
                    // is below 400; for example, with core 420 the ordering is not reported.
                    if ((depthTo550max > depthTo400max) || (depthTo550min > depthTo400min))
                    {
                        if (coreHardness < 400.0) mess += "Depth to 550 HV > depth to 400 HV!" + "\r\n";
                    }
                    // With core hardness at most 299 the ordering is a blocking error; otherwise
                    // both 300 HV depths are set to 0 locally, which also keeps them from tripping
                    // the max-below-min check that follows.
                    if ((depthTo400max > depthTo300max) || (depthTo400min > depthTo300min))
                    {
                        if (coreHardness <= 299.0) mess += "Depth to 400 HV > depth to 300 HV!" + "\r\n";
                        else depthTo300min = depthTo300max = 0.0;
                    }
                    // Blocks when any max is smaller than its min, for example a 550 HV min of 1.2
                    // mm and max of 1.0 mm.
                    if ((depthTo550max < depthTo550min) || (depthTo400max < depthTo400min) || (depthTo300max < depthTo300min))
                    {
                        mess += "Max specified smaller then Min specified!" + "\r\n";
                    }
                    double dSurHard1 = txtLine5.Value;
                    double dSurHard2 = txtLine6.Value;

                    // Flank surface hardness is checked with StressType.Contact and fillet surface
                    // hardness with StressType.Bending; any messages returned for out-of-range
                    // values go to the non-blocking list.
                    bool bOutOfRange_dSurHard1 = SurfaceHardnessRangesObbebex.IsOutOfRange(type, dSurHard1, StressType.Contact, out var surHardnessMess1);
                    bool bOutOfRange_dSurHard2 = SurfaceHardnessRangesObbebex.IsOutOfRange(type, dSurHard2, StressType.Bending, out var surHardnessMess2);

                    if (bOutOfRange_dSurHard1)
                    {
                        mess2 += surHardnessMess1;
                    }
                    if (bOutOfRange_dSurHard2)
                    {
                        mess2 += surHardnessMess2;
                    }
                    break;
                case MaterialType.InductionHardenedRoot:
                    // Passes the row 2 value and the row 5 value to TransitionZoneOk; a false
                    // result appends Common.HvMinOutRange as a warning.
                    if (!ConversionUtility.TransitionZoneOk(depthTo400min, surfaceHardness1)) mess2 += Common.HvMinOutRange;
                    surfaceHard = txtLine1a.Value;
                    break;

                case MaterialType.InductionHardenedFlank:
                    // Passes the row 2 value and the row 4 value to TransitionZoneOk, so the
                    // comparison uses the core hardness row of layout 4.
                    if (!ConversionUtility.TransitionZoneOk(depthTo400min, coreHardness)) mess2 += Common.HvMinOutRange;
                    // The core-to-tensile check runs only when row 4 is non-zero, and it receives
                    // row 4 and the row 5 tensile strength.
                    if (coreHardness != 0 && !ConversionUtility.CoreAndTensileOk(coreHardness, surfaceHardness1)) mess2 += Common.MismatchCoreHardness2TensileStrength;
                    // Receives the row 6 value first and the row 5 value second.
                    if (!ConversionUtility.YieldAndTensileOk(surfaceHardness2, surfaceHardness1)) mess2 += Common.YieldStrengthOutRange;
                    surfaceHard = txtLine1a.Value;
                    break;

                case MaterialType.CarbonSteel:
                case MaterialType.QuenchedAndTempered:
                    // When row 4 is non-zero, CoreAndTensileOk receives the row 2 surface hardness
                    // and the row 3 tensile strength; a false result appends
                    // Common.MismatchSurHardness2TensileStrength.
                    if (coreHardness != 0 && !ConversionUtility.CoreAndTensileOk(depthTo400min, depthTo300min)) mess2 += Common.MismatchSurHardness2TensileStrength;
                    // Receives the row 4 value first and the row 3 value second.
                    if (!ConversionUtility.YieldAndTensileOk(coreHardness, depthTo300min)) mess2 += Common.YieldStrengthOutRange;

                    surfaceHard = txtLine2a.Value;
                    break;
                case MaterialType.GasNitridedApprovedGrade:
                case MaterialType.BathOrGasNitrided:
                    // Nitriding layouts run only the common surface-hardness range check below.
                    surfaceHard = txtLine1a.Value;
                    break;

            }

            // For every type except case hardening, surfaceHard is checked with StressType.Common;
            // an Unknown type reaches this check with surfaceHard still 0.
            if (!THH_ok)
            {
                bool bOutOfRange = SurfaceHardnessRangesObbebex.IsOutOfRange(type, surfaceHard, StressType.Common, out string sMess);
                if (bOutOfRange)
                {
                    mess2 += sMess;
                }
            }

            _sError = mess;
            // Warnings are shown before blocking errors, each in its own message box, and neither
            // box is shown when its text is empty.
            if (mess2 != "")
                MessageBox.Show(mess2);
            if (mess != "")
                MessageBox.Show(mess);
            // Passes whenever there is no blocking text, even if warnings were shown.
            return (mess == "");
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the components container only when called with disposing true and a container
        /// exists, then lets Form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates all rows with neutral settings (empty units, no range check, value 0);
        /// InitMaterialType later gives them their meaning, so it must run after this method.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbLine1 = new NMCPLabel();
            this.txtLine1a = new TextBoxNumeric();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.btnApply = new Button();
            this.txtLine1b = new TextBoxNumeric();
            this.lbMinSpec = new Label();
            this.lbMaxSpec = new Label();
            this.txtLine2b = new TextBoxNumeric();
            this.lbLine2 = new NMCPLabel();
            this.txtLine2a = new TextBoxNumeric();
            this.txtLine3b = new TextBoxNumeric();
            this.lbLine3 = new NMCPLabel();
            this.txtLine3a = new TextBoxNumeric();
            this.lbLine5 = new NMCPLabel();
            this.txtLine5 = new TextBoxNumeric();
            this.lbLine4 = new NMCPLabel();
            this.txtLine4 = new TextBoxNumeric();
            this.lbLine7 = new NMCPLabel();
            this.txtLine7 = new TextBoxNumeric();
            this.lbLine6 = new NMCPLabel();
            this.txtLine6 = new TextBoxNumeric();
            this.cboShotPeened = new ComboBox();
            this.SuspendLayout();
            // 
            // lbLine1
            // 
            this.lbLine1.Adjustment = TextAdjustment.Left;
            this.lbLine1.Location = new Point(10, 25);
            this.lbLine1.Name = "lbLine1";
            this.lbLine1.Size = new Size(350, 21);
            this.lbLine1.String = "NMCPLabel";
            this.lbLine1.TabIndex = 16;
            this.lbLine1.TabStop = false;
            // 
            // txtLine1a
            // 
            this.txtLine1a.Decimals = 2;
            this.txtLine1a.EditWidth = 64;
            this.txtLine1a.Font = new Font("Verdana", 8.25F);
            this.txtLine1a.ForeColor = Color.Black;
            this.txtLine1a.Location = new Point(366, 25);
            this.txtLine1a.LockNumericInput = false;
            this.txtLine1a.Maximum = 0D;
            this.txtLine1a.Minimum = 0D;
            this.txtLine1a.Name = "txtLine1a";
            this.txtLine1a.Physical = "";
            this.txtLine1a.RangeCheck = false;
            this.txtLine1a.ReadOnly = false;
            this.txtLine1a.ScientificFormat = false;
            this.txtLine1a.ShowToolTip = false;
            this.txtLine1a.ShowUnit = true;
            this.txtLine1a.Size = new Size(200, 21);
            this.txtLine1a.StorageUnit = "";
            this.txtLine1a.TabIndex = 0;
            this.txtLine1a.Unit = "";
            this.txtLine1a.UnitAlignment = UnitAlignment.Left;
            this.txtLine1a.UnitOffset = 112;
            this.txtLine1a.Value = 0D;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(353, 254);
            this.btnOK.Font = new Font("Verdana", 8.25F);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Font = new Font("Verdana", 8.25F);
            this.btnCancel.Location = new Point(436, 254);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnApply
            // 
            this.btnApply.Location = new Point(10, 231);
            this.btnApply.Font = new Font("Verdana", 8.25F);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new Size(180, 46);
            this.btnApply.TabIndex = 12;
            this.btnApply.Text = "Apply these values also to the other gear!";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new EventHandler(this.btnApply_Click);
            // 
            // txtLine1b
            // 
            this.txtLine1b.Decimals = 2;
            this.txtLine1b.EditWidth = 64;
            this.txtLine1b.ForeColor = Color.Black;
            this.txtLine1b.Location = new Point(436, 25);
            this.txtLine1b.LockNumericInput = false;
            this.txtLine1b.Maximum = 0D;
            this.txtLine1b.Minimum = 0D;
            this.txtLine1b.Name = "txtLine1b";
            this.txtLine1b.Physical = "";
            this.txtLine1b.RangeCheck = false;
            this.txtLine1b.ReadOnly = false;
            this.txtLine1b.ScientificFormat = false;
            this.txtLine1b.ShowToolTip = false;
            this.txtLine1b.ShowUnit = true;
            this.txtLine1b.Size = new Size(64, 21);
            this.txtLine1b.StorageUnit = "";
            this.txtLine1b.TabIndex = 1;
            this.txtLine1b.Unit = "";
            this.txtLine1b.UnitAlignment = UnitAlignment.Left;
            this.txtLine1b.UnitOffset = 17;
            this.txtLine1b.Value = 0D;
            // 
            // lbMinSpec
            // 
            this.lbMinSpec.Font = new Font("Verdana", 8.25F);
            this.lbMinSpec.AutoSize = true;
            this.lbMinSpec.Location = new Point(375, 7);
            this.lbMinSpec.Name = "lbMinSpec";
            this.lbMinSpec.Size = new Size(53, 13);
            this.lbMinSpec.TabIndex = 14;
            this.lbMinSpec.Text = "Min spec.";
            // 
            // lbMaxSpec
            // 
            this.lbMaxSpec.Font = new Font("Verdana", 8.25F);
            this.lbMaxSpec.AutoSize = true;
            this.lbMaxSpec.Location = new Point(444, 7);
            this.lbMaxSpec.Name = "lbMaxSpec";
            this.lbMaxSpec.Size = new Size(56, 13);
            this.lbMaxSpec.TabIndex = 15;
            this.lbMaxSpec.Text = "Max spec.";
            // 
            // txtLine2b
            // 
            this.txtLine2b.Decimals = 2;
            this.txtLine2b.EditWidth = 64;
            this.txtLine2b.ForeColor = Color.Black;
            this.txtLine2b.Location = new Point(436, 52);
            this.txtLine2b.LockNumericInput = false;
            this.txtLine2b.Maximum = 0D;
            this.txtLine2b.Minimum = 0D;
            this.txtLine2b.Name = "txtLine2b";
            this.txtLine2b.Physical = "";
            this.txtLine2b.RangeCheck = false;
            this.txtLine2b.ReadOnly = false;
            this.txtLine2b.ScientificFormat = false;
            this.txtLine2b.ShowToolTip = false;
            this.txtLine2b.ShowUnit = true;
            this.txtLine2b.Size = new Size(64, 21);
            this.txtLine2b.StorageUnit = "";
            this.txtLine2b.TabIndex = 3;
            this.txtLine2b.Unit = "";
            this.txtLine2b.UnitAlignment = UnitAlignment.Left;
            this.txtLine2b.UnitOffset = 17;
            this.txtLine2b.Value = 0D;
            // 
            // lbLine2
            // 
            this.lbLine2.Adjustment = TextAdjustment.Left;
            this.lbLine2.Location = new Point(10, 52);
            this.lbLine2.Name = "lbLine2";
            this.lbLine2.Size = new Size(350, 21);
            this.lbLine2.String = "NMCPLabel";
            this.lbLine2.TabIndex = 17;
            this.lbLine2.TabStop = false;
            // 
            // txtLine2a
            // 
            this.txtLine2a.Decimals = 2;
            this.txtLine2a.EditWidth = 64;
            this.txtLine2a.ForeColor = Color.Black;
            this.txtLine2a.Location = new Point(366, 52);
            this.txtLine2a.LockNumericInput = false;
            this.txtLine2a.Maximum = 0D;
            this.txtLine2a.Minimum = 0D;
            this.txtLine2a.Name = "txtLine2a";
            this.txtLine2a.Physical = "";
            this.txtLine2a.RangeCheck = false;
            this.txtLine2a.ReadOnly = false;
            this.txtLine2a.ScientificFormat = false;
            this.txtLine2a.ShowToolTip = false;
            this.txtLine2a.ShowUnit = true;
            this.txtLine2a.Size = new Size(200, 21);
            this.txtLine2a.StorageUnit = "";
            this.txtLine2a.TabIndex = 2;
            this.txtLine2a.Unit = "";
            this.txtLine2a.UnitAlignment = UnitAlignment.Left;
            this.txtLine2a.UnitOffset = 112;
            this.txtLine2a.Value = 0D;
            // 
            // txtLine3b
            // 
            this.txtLine3b.Decimals = 2;
            this.txtLine3b.EditWidth = 64;
            this.txtLine3b.ForeColor = Color.Black;
            this.txtLine3b.Location = new Point(436, 79);
            this.txtLine3b.LockNumericInput = false;
            this.txtLine3b.Maximum = 0D;
            this.txtLine3b.Minimum = 0D;
            this.txtLine3b.Name = "txtLine3b";
            this.txtLine3b.Physical = "";
            this.txtLine3b.RangeCheck = false;
            this.txtLine3b.ReadOnly = false;
            this.txtLine3b.ScientificFormat = false;
            this.txtLine3b.ShowToolTip = false;
            this.txtLine3b.ShowUnit = true;
            this.txtLine3b.Size = new Size(64, 21);
            this.txtLine3b.StorageUnit = "";
            this.txtLine3b.TabIndex = 5;
            this.txtLine3b.Unit = "";
            this.txtLine3b.UnitAlignment = UnitAlignment.Left;
            this.txtLine3b.UnitOffset = 17;
            this.txtLine3b.Value = 0D;
            // 
            // lbLine3
            // 
            this.lbLine3.Adjustment = TextAdjustment.Left;
            this.lbLine3.Location = new Point(10, 79);
            this.lbLine3.Name = "lbLine3";
            this.lbLine3.Size = new Size(350, 21);
            this.lbLine3.String = "NMCPLabel";
            this.lbLine3.TabIndex = 18;
            this.lbLine3.TabStop = false;
            // 
            // txtLine3a
            // 
            this.txtLine3a.Decimals = 2;
            this.txtLine3a.EditWidth = 64;
            this.txtLine3a.ForeColor = Color.Black;
            this.txtLine3a.Location = new Point(366, 79);
            this.txtLine3a.LockNumericInput = false;
            this.txtLine3a.Maximum = 0D;
            this.txtLine3a.Minimum = 0D;
            this.txtLine3a.Name = "txtLine3a";
            this.txtLine3a.Physical = "";
            this.txtLine3a.RangeCheck = false;
            this.txtLine3a.ReadOnly = false;
            this.txtLine3a.ScientificFormat = false;
            this.txtLine3a.ShowToolTip = false;
            this.txtLine3a.ShowUnit = true;
            this.txtLine3a.Size = new Size(200, 21);
            this.txtLine3a.StorageUnit = "";
            this.txtLine3a.TabIndex = 4;
            this.txtLine3a.Unit = "";
            this.txtLine3a.UnitAlignment = UnitAlignment.Left;
            this.txtLine3a.UnitOffset = 112;
            this.txtLine3a.Value = 0D;
            // 
            // lbLine5
            // 
            this.lbLine5.Adjustment = TextAdjustment.Left;
            this.lbLine5.Location = new Point(10, 133);
            this.lbLine5.Name = "lbLine5";
            this.lbLine5.Size = new Size(350, 21);
            this.lbLine5.String = "NMCPLabel";
            this.lbLine5.TabIndex = 20;
            this.lbLine5.TabStop = false;
            // 
            // txtLine5
            // 
            this.txtLine5.Decimals = 2;
            this.txtLine5.EditWidth = 64;
            this.txtLine5.ForeColor = Color.Black;
            this.txtLine5.Location = new Point(366, 133);
            this.txtLine5.LockNumericInput = false;
            this.txtLine5.Maximum = 0D;
            this.txtLine5.Minimum = 0D;
            this.txtLine5.Name = "txtLine5";
            this.txtLine5.Physical = "";
            this.txtLine5.RangeCheck = false;
            this.txtLine5.ReadOnly = false;
            this.txtLine5.ScientificFormat = false;
            this.txtLine5.ShowToolTip = false;
            this.txtLine5.ShowUnit = true;
            this.txtLine5.Size = new Size(200, 21);
            this.txtLine5.StorageUnit = "";
            this.txtLine5.TabIndex = 7;
            this.txtLine5.Unit = "";
            this.txtLine5.UnitAlignment = UnitAlignment.Left;
            this.txtLine5.UnitOffset = 112;
            this.txtLine5.Value = 0D;
            // 
            // lbLine4
            // 
            this.lbLine4.Adjustment = TextAdjustment.Left;
            this.lbLine4.Location = new Point(10, 106);
            this.lbLine4.Name = "lbLine4";
            this.lbLine4.Size = new Size(350, 21);
            this.lbLine4.String = "NMCPLabel";
            this.lbLine4.TabIndex = 19;
            this.lbLine4.TabStop = false;
            // 
            // txtLine4
            // 
            this.txtLine4.Decimals = 2;
            this.txtLine4.EditWidth = 64;
            this.txtLine4.ForeColor = Color.Black;
            this.txtLine4.Location = new Point(366, 106);
            this.txtLine4.LockNumericInput = false;
            this.txtLine4.Maximum = 0D;
            this.txtLine4.Minimum = 0D;
            this.txtLine4.Name = "txtLine4";
            this.txtLine4.Physical = "";
            this.txtLine4.RangeCheck = false;
            this.txtLine4.ReadOnly = false;
            this.txtLine4.ScientificFormat = false;
            this.txtLine4.ShowToolTip = false;
            this.txtLine4.ShowUnit = true;
            this.txtLine4.Size = new Size(200, 21);
            this.txtLine4.StorageUnit = "";
            this.txtLine4.TabIndex = 6;
            this.txtLine4.Unit = "";
            this.txtLine4.UnitAlignment = UnitAlignment.Left;
            this.txtLine4.UnitOffset = 112;
            this.txtLine4.Value = 0D;
            // 
            // lbLine7
            // 
            this.lbLine7.Adjustment = TextAdjustment.Left;
            this.lbLine7.Location = new Point(10, 187);
            this.lbLine7.Name = "lbLine7";
            this.lbLine7.Size = new Size(350, 21);
            this.lbLine7.String = "NMCPLabel";
            this.lbLine7.TabIndex = 22;
            this.lbLine7.TabStop = false;
            // 
            // txtLine7
            // 
            this.txtLine7.Decimals = 0;
            this.txtLine7.EditWidth = 64;
            this.txtLine7.ForeColor = Color.Black;
            this.txtLine7.Location = new Point(366, 187);
            this.txtLine7.LockNumericInput = false;
            this.txtLine7.Maximum = 0D;
            this.txtLine7.Minimum = 0D;
            this.txtLine7.Name = "txtLine7";
            this.txtLine7.Physical = "";
            this.txtLine7.RangeCheck = false;
            this.txtLine7.ReadOnly = false;
            this.txtLine7.ScientificFormat = false;
            this.txtLine7.ShowToolTip = false;
            this.txtLine7.ShowUnit = true;
            this.txtLine7.Size = new Size(200, 21);
            this.txtLine7.StorageUnit = "";
            this.txtLine7.TabIndex = 10;
            this.txtLine7.Unit = "";
            this.txtLine7.UnitAlignment = UnitAlignment.Left;
            this.txtLine7.UnitOffset = 112;
            this.txtLine7.Value = 0D;
            // 
            // lbLine6
            // 
            this.lbLine6.Adjustment = TextAdjustment.Left;
            this.lbLine6.Location = new Point(10, 160);
            this.lbLine6.Name = "lbLine6";
            this.lbLine6.Size = new Size(350, 21);
            this.lbLine6.String = "NMCPLabel";
            this.lbLine6.TabIndex = 21;
            this.lbLine6.TabStop = false;
            // 
            // txtLine6
            // 
            this.txtLine6.Decimals = 2;
            this.txtLine6.EditWidth = 64;
            this.txtLine6.ForeColor = Color.Black;
            this.txtLine6.Location = new Point(366, 160);
            this.txtLine6.LockNumericInput = false;
            this.txtLine6.Maximum = 0D;
            this.txtLine6.Minimum = 0D;
            this.txtLine6.Name = "txtLine6";
            this.txtLine6.Physical = "";
            this.txtLine6.RangeCheck = false;
            this.txtLine6.ReadOnly = false;
            this.txtLine6.ScientificFormat = false;
            this.txtLine6.ShowToolTip = false;
            this.txtLine6.ShowUnit = true;
            this.txtLine6.Size = new Size(200, 21);
            this.txtLine6.StorageUnit = "";
            this.txtLine6.TabIndex = 8;
            this.txtLine6.Unit = "";
            this.txtLine6.UnitAlignment = UnitAlignment.Left;
            this.txtLine6.UnitOffset = 112;
            this.txtLine6.Value = 0D;
            // 
            // cboShotPeened
            // 
            this.cboShotPeened.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboShotPeened.Font = new Font("Verdana", 8.25F);
            this.cboShotPeened.FormattingEnabled = true;
            this.cboShotPeened.Location = new Point(366, 187);
            this.cboShotPeened.Name = "cboShotPeened";
            this.cboShotPeened.Size = new Size(64, 21);
            this.cboShotPeened.TabIndex = 9;
            // 
            // dlgMaterialHardening
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(578, 297);
            this.Controls.Add(this.cboShotPeened);
            this.Controls.Add(this.lbLine7);
            this.Controls.Add(this.lbLine6);
            this.Controls.Add(this.lbLine5);
            this.Controls.Add(this.lbLine4);
            this.Controls.Add(this.txtLine3b);
            this.Controls.Add(this.lbLine3);
            this.Controls.Add(this.txtLine2b);
            this.Controls.Add(this.lbLine2);
            this.Controls.Add(this.lbMaxSpec);
            this.Controls.Add(this.lbMinSpec);
            this.Controls.Add(this.txtLine1b);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lbLine1);
            this.Controls.Add(this.txtLine1a);
            this.Controls.Add(this.txtLine2a);
            this.Controls.Add(this.txtLine3a);
            this.Controls.Add(this.txtLine4);
            this.Controls.Add(this.txtLine5);
            this.Controls.Add(this.txtLine6);
            this.Controls.Add(this.txtLine7);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgMaterialHardening";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Material hardening specification";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
