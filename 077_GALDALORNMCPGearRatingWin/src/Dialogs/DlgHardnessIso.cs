/*
 * Edits the hardness, hardening depth, shot peening and limited-pitting settings of one gear,
 * pinion or wheel, stored in a shared Data object. The constructor builds the controls, fills the
 * shot-peening choices and reads the ice-class flag. It then calls InitMaterialType, which picks
 * the hardness units, lets one of two layout methods show only the rows that fit the gear's
 * material and restack them, and then loads the gear's stored values. OK checks the input and
 * writes back only this gear, closing with DialogResult.OK. Apply writes the same control values
 * to both gears and closes with DialogResult.Yes, so the caller can tell the two apart.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;

namespace GALDALOR.NMCP.GearRating.Win.Dialogs
{
    /// <summary>
    /// One instance serves one gear; _unit picks whether the P- or W-prefixed Data properties are
    /// read and written.
    /// </summary>
    public class DlgHardnessIso : Form
    {
        /// <summary>
        /// CopyValuesToData writes the edited values into the properties of this object, and every
        /// check reads material and tensile data from it.
        /// </summary>
        private readonly Data _data;
        /// <summary>
        /// Pinion or Wheel selects the property set; Unknown makes InitMaterialType return before
        /// any layout or loading, and CopyValuesToData write nothing.
        /// </summary>
        private readonly DrivingMember _unit;
        /// <summary>
        /// Set once in the constructor, before InitMaterialType runs, because both layout methods
        /// read it to decide whether the limited-pitting row is shown.
        /// </summary>
        private readonly bool _isIceClass;

        /// <summary>
        /// The order matters: InitializeComponent must create the controls first, and the combo
        /// items must exist before InitMaterialType sets SelectedIndex to 0 or 1, or the combo
        /// rejects the index.
        /// </summary>
        public DlgHardnessIso(Data data, DrivingMember unit)
        {
            _data = data;
            _unit = unit;
            InitializeComponent();

            CellStyles.FormatDialog(this, true, true);
            this.BackColor = Color.White;

            // Index 0 means false and index 1 means true; InitMaterialType and CopyValuesToData
            // both rely on this order.
            cboShotPeened.Items.Add("No");
            cboShotPeened.Items.Add("Yes");
            _isIceClass = _data.CalculationType == CalculationType.GeneralWithIceClass;

            InitMaterialType();
        }

        /// <summary>
        /// Only forwards to the base; sealing it means the constructor's assignment cannot reach an
        /// override in a derived class.
        /// </summary>
        public sealed override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        /// <summary>
        /// Chooses the material per gear, sets the unit text of both surface-hardness boxes, calls
        /// the matching layout method, and only then loads values. The core-hardness box keeps the
        /// HV unit from InitializeComponent in every case.
        /// </summary>
        private void InitMaterialType()
        {
            // On this return the controls keep their InitializeComponent positions, the form keeps
            // its 400 by 271 client size, and every value stays 0.
            if (_data == null || _unit == DrivingMember.Unknown) return;

            if (_data.IsIsoAndObbebexClass)
            {
                MaterialTypeIsoObbebex mat = _unit == DrivingMember.Pinion ? _data.PMaterialTypeIsoObbebex : _data.WMaterialTypeIsoObbebex;

                // HV is the default; the check below switches both boxes to HB only for the three
                // listed material types.
                txtFilletSurhardness.Unit = txtFlankSurHardness.Unit = "HV";

                if (mat == MaterialTypeIsoObbebex.StructuralSteel
                    || mat == MaterialTypeIsoObbebex.CastSteel
                    || mat == MaterialTypeIsoObbebex.NodularCastIron)
                {
                    txtFilletSurhardness.Unit = txtFlankSurHardness.Unit = "HB";
                }

                // The layout here depends on the material alone, while the ISO branch also passes
                // the treatment.
                AdjustUiIsoObbebex(mat);
            }
            else
            {
                MaterialTypeIso mat = _unit == DrivingMember.Pinion ? _data.PMaterialTypeIso : _data.WMaterialTypeIso;
                // The treatment only matters in AdjustUiIso, where it decides which cast-iron
                // materials get the limited-pitting row.
                TreatmentIso treatment = _unit == DrivingMember.Pinion ? _data.PTreatmentIso : _data.WTreatmentIso;

                txtFilletSurhardness.Unit = txtFlankSurHardness.Unit = "HV";

                if (mat == MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel || mat == MaterialTypeIso.CastIronMaterials)
                {
                    txtFilletSurhardness.Unit = txtFlankSurHardness.Unit = "HB";
                }

                AdjustUiIso(mat, treatment);
            }

            // Values load after the layout, and the early return keeps DrivingMember.Unknown out of
            // this step.
            if (_unit == DrivingMember.Pinion)
            {
                // Every control is loaded, including rows the layout just hid, so hidden values
                // are kept and written back unchanged.
                txtFlankSurHardness.Value = _data.PMinFlankSurfaceHardness;
                txtFilletSurhardness.Value = _data.PFilletSurfaceHardness;
                txtMinCoreHardness.Value = _data.PCoreHardness;
                txtFlankHardeningDepth.Value = _data.PFlankHardeningDepth;
                txtFilletHardeningDepth.Value = _data.PFilletHardeningDepth;
                txtNitridingHardeningDepth.Value = _data.PNitridingHardeningDepth;
                // true selects "Yes" at index 1 and false selects "No" at index 0.
                cboShotPeened.SelectedIndex = _data.PShotPeened ? 1 : 0;
                chkLimitedPitting.Checked = _data.LimitedPittingPinion;
            }
            else if (_unit == DrivingMember.Wheel)
            {
                txtFlankSurHardness.Value = _data.WMinFlankSurfaceHardness;
                txtFilletSurhardness.Value = _data.WFilletSurfaceHardness;
                txtMinCoreHardness.Value = _data.WCoreHardness;
                txtFlankHardeningDepth.Value = _data.WFlankHardeningDepth;
                txtFilletHardeningDepth.Value = _data.WFilletHardeningDepth;
                txtNitridingHardeningDepth.Value = _data.WNitridingHardeningDepth;
                cboShotPeened.SelectedIndex = _data.WShotPeened ? 1 : 0;
                chkLimitedPitting.Checked = _data.LimitedPittingWheel;
            }
        }

        /// <summary>
        /// Stacks rows below the core-hardness row at a fixed step, then puts the buttons under the
        /// lowest visible row and fits the form height to them. With the InitializeComponent
        /// positions the step is 66 - 38 = 28, so rows land at Y 94, 122, 150 and 178.
        /// </summary>
        private void AdjustUiIso(MaterialTypeIso mat, TreatmentIso treatment)
        {
            int leftPos = lblMinCorehardness.Location.X;
            int rightPos = txtMinCoreHardness.Location.X;
            // Used to place each "?" button 10 px right of its label: 10 + 200 + 10 = 220.
            int labelWidth = lblMinCorehardness.Size.Width;
            int lineHeight = lblMinCorehardness.Location.Y;
            // The row step is taken from the gap between the fillet and core rows, so moving
            // either row changes the spacing of every restacked row.
            int marginY = lineHeight - lblFilletSurfaceHardness.Location.Y;

            // Case-hardened steel is the only ISO material that shows the flank and fillet
            // case-depth rows and the shot-peening row.
            if (mat == MaterialTypeIso.CaseHardenedWroughtSteel)
            {
                SetCaseHardeningDepthVisible(true);
                SetNitridingHardeningDepthVisible(false);
                SetShotPeenedVisible(true);

                // In the ice-class calculation the limited-pitting row is hidden for every
                // material.
                if (_isIceClass)
                {
                    SetLimitedPittingVisible(false);
                }
                else
                {
                    SetLimitedPittingVisible(true);
                }

                //Case hardening depth
                lblFlankHardeningDepth.Location = new Point(leftPos, lineHeight + marginY);
                btnFlankHardeningDepth.Location = new Point(leftPos + labelWidth + 10, lineHeight + marginY);
                txtFlankHardeningDepth.Location = new Point(rightPos, lineHeight + marginY);

                lblFilletHardeningDepth.Location = new Point(leftPos, lineHeight + marginY * 2);
                btnFilletHardeningDepth.Location = new Point(leftPos + labelWidth + 10, lineHeight + marginY * 2);
                txtFilletHardeningDepth.Location = new Point(rightPos, lineHeight + marginY * 2);

                //Shot peened
                lblShotPeening.Location = new Point(leftPos, lineHeight + marginY * 3);
                cboShotPeened.Location = new Point(rightPos, lineHeight + marginY * 3);

                //limited pitting
                NMCPLabel lastLabel = lblShotPeening;
                if (!_isIceClass)
                {
                    lblLimitedPitting.Location = new Point(leftPos, lineHeight + marginY * 4);
                    chkLimitedPitting.Location = new Point(rightPos, lineHeight + marginY * 4);
                    lastLabel = lblLimitedPitting;
                }

                // 28 * 1.3 = 36.4 truncates to 36; for case-hardened steel outside ice class,
                // Apply goes to 178 + 36 = 214.
                btnApply.Location = new Point(btnApply.Location.X, lastLabel.Location.Y + (int)(marginY * 1.3));
                // OK is bottom-aligned with the taller Apply button: with heights 46 and 23, OK's
                // Y is Apply's Y + 23, and its X is 30 px right of Apply.
                btnOK.Location = new Point(btnApply.Location.X + btnApply.Width + 30, btnApply.Bottom - btnOK.Height);
                btnCancel.Location = new Point(btnOK.Location.X + btnOK.Width + 10, btnApply.Bottom - btnCancel.Height);

            }
            else if (mat == MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride || mat == MaterialTypeIso.WroughtSteelsNitrocarburized)
            {
                // Nitrided or nitrocarburized steel shows only the nitriding depth row; limited
                // pitting stays hidden even outside ice class.
                SetCaseHardeningDepthVisible(false);
                SetNitridingHardeningDepthVisible(true);
                SetShotPeenedVisible(false);
                SetLimitedPittingVisible(false);

                //Nitriding hardening depth
                lblNitridingHardeningDepth.Location = new Point(leftPos, lineHeight + marginY);
                btnNitridingHardeningDepth.Location = new Point(leftPos + labelWidth + 10, lineHeight + marginY);
                txtNitridingHardeningDepth.Location = new Point(rightPos, lineHeight + marginY);

                btnApply.Location = new Point(btnApply.Location.X, lblNitridingHardeningDepth.Location.Y + (int)(marginY * 1.3));
                btnOK.Location = new Point(btnApply.Location.X + btnApply.Width + 30, btnApply.Bottom - btnOK.Height);
                btnCancel.Location = new Point(btnOK.Location.X + btnOK.Width + 10, btnApply.Bottom - btnCancel.Height);
            }
            else if (mat == MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel
                || (mat == MaterialTypeIso.CastIronMaterials && (treatment == TreatmentIso.BlackMalleaCastIron
                    || treatment == TreatmentIso.NodularCastIronPerlitic || treatment == TreatmentIso.NodularCastIronFerritic))
                || (mat == MaterialTypeIso.ThroughHardenedWroughtSteel || mat == MaterialTypeIso.ThroughHardendedCastSteel || mat == MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels))
            {
                // Cast iron only reaches this branch with one of the three listed treatments;
                // other cast-iron treatments fall to the final else, which hides every optional
                // row.
                SetCaseHardeningDepthVisible(false);
                SetNitridingHardeningDepthVisible(false);
                SetShotPeenedVisible(false);

                // Starts at the core row, so in ice class the buttons sit right under it at 66 +
                // 36 = 102.
                NMCPLabel lastLabel = lblMinCorehardness;
                if (_isIceClass)
                {
                    SetLimitedPittingVisible(false);
                }
                else
                {
                    SetLimitedPittingVisible(true);

                    lblLimitedPitting.Location = new Point(leftPos, lineHeight + marginY);
                    chkLimitedPitting.Location = new Point(rightPos, lineHeight + marginY);
                    lastLabel = lblLimitedPitting;
                }

                btnApply.Location = new Point(btnApply.Location.X, lastLabel.Location.Y + (int)(marginY * 1.3));
                btnOK.Location = new Point(btnApply.Location.X + btnApply.Width + 30, btnApply.Bottom - btnOK.Height);
                btnCancel.Location = new Point(btnOK.Location.X + btnOK.Width + 10, btnApply.Bottom - btnCancel.Height);
            }
            else
            {
                // Only the three hardness rows stay; Apply goes to 66 + 36 = 102.
                SetCaseHardeningDepthVisible(false);
                SetNitridingHardeningDepthVisible(false);
                SetShotPeenedVisible(false);
                SetLimitedPittingVisible(false);

                btnApply.Location = new Point(btnApply.Location.X, lblMinCorehardness.Location.Y + (int)(marginY * 1.3));
                btnOK.Location = new Point(btnApply.Location.X + btnApply.Width + 30, btnApply.Bottom - btnOK.Height);
                btnCancel.Location = new Point(btnOK.Location.X + btnOK.Width + 10, btnApply.Bottom - btnCancel.Height);
            }

            // The height is Apply's Y plus the caption height plus the 36 px gap; for the
            // case-hardened example that is 214 + CaptionHeight + 36. The width is left unchanged.
            int height = btnApply.Location.Y + SystemInformation.CaptionHeight + (int)(marginY * 1.3);
            ClientSize = new Size(ClientSize.Width, height);
        }

        /// <summary>
        /// Follows the same stacking rule as AdjustUiIso, but the case-depth and nitriding rows are
        /// never shown here, and the material alone picks the rows.
        /// </summary>
        private void AdjustUiIsoObbebex(MaterialTypeIsoObbebex mat)
        {
            int leftPos = lblMinCorehardness.Location.X;
            int rightPos = txtMinCoreHardness.Location.X;
            int lineHeight = lblMinCorehardness.Location.Y;
            int marginY = lineHeight - lblFilletSurfaceHardness.Location.Y;

            SetCaseHardeningDepthVisible(false);
            SetNitridingHardeningDepthVisible(false);
            // Alloyed steel puts shot peening in the first row below the core row, and limited
            // pitting, outside ice class, in the second.
            if (mat == MaterialTypeIsoObbebex.AlloyedSteel)
            {
                SetShotPeenedVisible(true);

                NMCPLabel lastLabel = lblShotPeening;
                if (_isIceClass)
                {
                    SetLimitedPittingVisible(false);
                }
                else
                {
                    SetLimitedPittingVisible(true);
                    // lastLabel is only read at the Apply placement below, after this label has
                    // been moved, so its new Y is the one used.
                    lastLabel = lblLimitedPitting;
                }

                // Shot peened
                lblShotPeening.Location = new Point(leftPos, lineHeight + marginY);
                cboShotPeened.Location = new Point(rightPos, lineHeight + marginY);

                if (!_isIceClass) // limited pitting
                {
                    lblLimitedPitting.Location = new Point(leftPos, lineHeight + marginY * 2);
                    chkLimitedPitting.Location = new Point(rightPos, lineHeight + marginY * 2);
                }
                btnApply.Location = new Point(btnApply.Location.X, lastLabel.Location.Y + (int)(marginY * 1.3));
                btnOK.Location = new Point(btnApply.Location.X + btnApply.Width + 30, btnApply.Bottom - btnOK.Height);
                btnCancel.Location = new Point(btnOK.Location.X + btnOK.Width + 10, btnApply.Bottom - btnCancel.Height);
            }
            else if (mat == MaterialTypeIsoObbebex.CasehardeningCaseHarden
                      || mat == MaterialTypeIsoObbebex.AlloyedSteelInductionHardened
                      || mat == MaterialTypeIsoObbebex.NitridingSteelGasNitrided
                      || mat == MaterialTypeIsoObbebex.AlloyedSteelNitrided
                      || mat == MaterialTypeIsoObbebex.AlloyedSteelNitrided)
            {
                // These hardened and nitrided types show only the limited-pitting row, and only
                // outside ice class.
                SetShotPeenedVisible(false);

                NMCPLabel lastLabel = lblMinCorehardness;
                if (_isIceClass)
                {
                    SetLimitedPittingVisible(false);
                }
                else
                {
                    SetLimitedPittingVisible(true);
                    // limited pitting
                    lblLimitedPitting.Location = new Point(leftPos, lineHeight + marginY);
                    chkLimitedPitting.Location = new Point(rightPos, lineHeight + marginY);
                    lastLabel = lblLimitedPitting;
                }

                btnApply.Location = new Point(btnApply.Location.X, lastLabel.Location.Y + (int)(marginY * 1.3));
                btnOK.Location = new Point(btnApply.Location.X + btnApply.Width + 30, btnApply.Bottom - btnOK.Height);
                btnCancel.Location = new Point(btnOK.Location.X + btnOK.Width + 10, btnApply.Bottom - btnCancel.Height);
            }
            else
            {
                // Every other material shows just the three hardness rows.
                SetShotPeenedVisible(false);
                SetLimitedPittingVisible(false);

                btnApply.Location = new Point(btnApply.Location.X, lblMinCorehardness.Location.Y + (int)(marginY * 1.3));
                btnOK.Location = new Point(btnApply.Location.X + btnApply.Width + 30, btnApply.Bottom - btnOK.Height);
                btnCancel.Location = new Point(btnOK.Location.X + btnOK.Width + 10, btnApply.Bottom - btnCancel.Height);
            }

            int height = btnApply.Location.Y + SystemInformation.CaptionHeight + (int)(marginY * 1.3);
            ClientSize = new Size(ClientSize.Width, height);
        }

        /// <summary>
        /// Visibility only; the callers set the positions and the values stay in place. The flank
        /// and fillet rows are switched together.
        /// </summary>
        private void SetCaseHardeningDepthVisible(bool visible)
        {
            lblFlankHardeningDepth.Visible = visible;
            btnFlankHardeningDepth.Visible = visible;
            txtFlankHardeningDepth.Visible = visible;
            lblFilletHardeningDepth.Visible = visible;
            btnFilletHardeningDepth.Visible = visible;
            txtFilletHardeningDepth.Visible = visible;
        }

        /// <summary>
        /// The nitriding row shares its starting place with the flank depth row, and the layout
        /// methods never show both.
        /// </summary>
        private void SetNitridingHardeningDepthVisible(bool visible)
        {
            lblNitridingHardeningDepth.Visible = visible;
            btnNitridingHardeningDepth.Visible = visible;
            txtNitridingHardeningDepth.Visible = visible;
        }

        private void SetShotPeenedVisible(bool visible)
        {
            lblShotPeening.Visible = visible;
            cboShotPeened.Visible = visible;
        }

        private void SetLimitedPittingVisible(bool visible)
        {
            lblLimitedPitting.Visible = visible;
            chkLimitedPitting.Visible = visible;
        }

        /// <summary>
        /// CheckInput runs before the copy; only the dialog's own gear is written, and the caller
        /// gets DialogResult.OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            CheckInput();
            CopyValuesToData(_unit);
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Every text box is written, visible or not, so a hidden field stores back the value
        /// InitMaterialType loaded into it. DrivingMember.Unknown writes nothing.
        /// </summary>
        private void CopyValuesToData(DrivingMember dvm)
        {
            switch (dvm)
            {
                case DrivingMember.Pinion:
                    _data.PFilletSurfaceHardness = txtFilletSurhardness.Value;
                    _data.PMinFlankSurfaceHardness = txtFlankSurHardness.Value;
                    _data.PCoreHardness = txtMinCoreHardness.Value;
                    _data.PFlankHardeningDepth = txtFlankHardeningDepth.Value;
                    _data.PFilletHardeningDepth = txtFilletHardeningDepth.Value;
                    _data.PNitridingHardeningDepth = txtNitridingHardeningDepth.Value;
                    _data.PShotPeened = cboShotPeened.SelectedIndex == 1;
                    _data.LimitedPittingPinion = chkLimitedPitting.Checked;
                    break;
                case DrivingMember.Wheel:
                    _data.WFilletSurfaceHardness = txtFilletSurhardness.Value;
                    _data.WMinFlankSurfaceHardness = txtFlankSurHardness.Value;
                    _data.WCoreHardness = txtMinCoreHardness.Value;
                    _data.WFlankHardeningDepth = txtFlankHardeningDepth.Value;
                    _data.WFilletHardeningDepth = txtFilletHardeningDepth.Value;
                    _data.WNitridingHardeningDepth = txtNitridingHardeningDepth.Value;
                    _data.WShotPeened = cboShotPeened.SelectedIndex == 1;
                    _data.LimitedPittingWheel = chkLimitedPitting.Checked;
                    break;
            }
        }

        /// <summary>
        /// The surface check uses this dialog's gear's material, and the message it shows does not
        /// stop the copy. Both gears then get the same eight control values, so the other gear's
        /// hardness, depths, shot peening and pitting become equal to these.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            // fromApply true drops the gear name from the text, since the values now go to both
            // gears.
            var error = CheckSurfaceHardness(true);
            // An empty string means both surface hardness values are in range or have no known
            // range.
            if (error != "") System.Windows.Forms.MessageBox.Show(error);

            CopyValuesToData(DrivingMember.Pinion);
            CopyValuesToData(DrivingMember.Wheel);
            DialogResult = DialogResult.Yes;
            Close();
        }

        /// <summary>
        /// Checks core hardness against the base tensile strength of the dialog's gear, and passes
        /// the surface-hardness message on to the same shared check.
        /// </summary>
        private void CheckInput()
        {
            var surfaceMessage = CheckSurfaceHardness(false);

            var core = txtMinCoreHardness.Value;

            // The pinion value is the default and is replaced only for Wheel.
            var tensile = _data.PBaseMaterialTensileStrength;
            if (_unit == DrivingMember.Wheel)
            {
                tensile = _data.WBaseMaterialTensileStrength;
            }

            Common.CheckCoreHardnessAndTensileStrength(core, tensile, surfaceMessage);
        }

        /// <summary>
        /// Returns one line per out-of-range surface value, or an empty string. For the pinion with
        /// a flank value of 550 and a contact range of 600 to 700, the line reads "Minimum flank
        /// surface hardness of pinion = 550, it is out of range [600, 700]!".
        /// </summary>
        private string CheckSurfaceHardness(bool fromApply)
        {
            string error = "";

            var gear = _unit == DrivingMember.Pinion ? "of pinion " : "of wheel ";
            if (fromApply)
            {
                gear = string.Empty;
            }

            // Read from the ISO fields first. For the ISO and Obbebex class, all three are
            // replaced by the conversion below.
            MaterialTypeIso materialType = _unit == DrivingMember.Pinion
                ? _data.PMaterialTypeIso
                : _data.WMaterialTypeIso;
            MaterialQualityIso materialQuality = _unit == DrivingMember.Pinion
                ? _data.PMaterialQualityIso
                : _data.WMaterialQualityIso;
            TreatmentIso treatment = _unit == DrivingMember.Pinion
                ? _data.PTreatmentIso
                : _data.WTreatmentIso;

            // For the ISO and Obbebex class the gear's material is converted to its ISO
            // equivalent, and all three out values overwrite the ones read above.
            if (_data.IsIsoAndObbebexClass)
            {
                ConversionUtility.GetEquivalentIsoMaterialTableFromIsoWithObbebex(
                    _unit == DrivingMember.Pinion ? _data.PMaterialTypeIsoObbebex : _data.WMaterialTypeIsoObbebex,
                    out materialType, out treatment, out materialQuality);
            }

            // The flank value is checked against the contact-stress range and the fillet value
            // against the bending-stress range.
            double min = (SurfaceHardnessRangesIso6336.GetMinHardness(materialType, materialQuality, treatment,
                StressType.Contact));
            double max = (SurfaceHardnessRangesIso6336.GetMaxHardness(materialType, materialQuality, treatment,
                StressType.Contact));
            double min2 = (SurfaceHardnessRangesIso6336.GetMinHardness(materialType, materialQuality, treatment,
                StressType.Bending));
            double max2 = (SurfaceHardnessRangesIso6336.GetMaxHardness(materialType, materialQuality, treatment,
                StressType.Bending));

            // A NaN bound means no range is known, so that check is skipped; a value equal to a
            // bound counts as in range.
            bool faultFlank = (!double.IsNaN(min) && !double.IsNaN(max) &&
                               ((this.txtFlankSurHardness.Value < min) || (this.txtFlankSurHardness.Value > max)));
            bool faultFillet = (!double.IsNaN(min2) && !double.IsNaN(max2) &&
                                ((this.txtFilletSurhardness.Value < min2) ||
                                 (this.txtFilletSurhardness.Value > max2)));

            if (faultFlank)
            {
                error +=
                    String.Format(
                        "Minimum flank surface hardness {0}= {1}, it is out of range [{2}, {3}]!\r\n",
                        gear, this.txtFlankSurHardness.Value, min, max);
            }

            if (faultFillet)
            {
                error +=
                    String.Format(
                        "Minimum fillet surface hardness {0}= {1}, it is out of range [{2}, {3}]!\r\n",
                        gear, this.txtFilletSurhardness.Value, min2, max2);
            }

            return error;
        }

        /// <summary>
        /// Shows the case-depth description with the label text as the caption; the flank and
        /// fillet buttons share the same description.
        /// </summary>
        private void btnFlankHardeningDepth_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.CaseHardeningDepthDescription, lblFlankHardeningDepth.String);
        }

        private void btnFilletHardeningDepth_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.CaseHardeningDepthDescription, lblFilletHardeningDepth.String);
        }

        /// <summary>
        /// Uses a separate description from the two case-depth buttons.
        /// </summary>
        private void btnNitridingHardeningDepth_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.NitridingHardeningDepthDescription, lblNitridingHardeningDepth.String);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// InitializeComponent never assigns it, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnFlankHardeningDepth;
        private System.Windows.Forms.Button btnFilletHardeningDepth;
        private System.Windows.Forms.Button btnNitridingHardeningDepth;
        /// <summary>
        /// DropDownList style limits the choice to the two items added in the constructor.
        /// </summary>
        private System.Windows.Forms.ComboBox cboShotPeened;
        private NMCPLabel lblShotPeening;
        private NMCPLabel lblFlankSurfaceHardness;
        /// <summary>
        /// InitMaterialType switches its unit between HV and HB; CheckSurfaceHardness compares its
        /// Value with the contact-stress range.
        /// </summary>
        private TextBoxNumeric txtFlankSurHardness;
        private NMCPLabel lblFilletSurfaceHardness;
        /// <summary>
        /// Gets the same unit as the flank box and is checked against the bending-stress range.
        /// </summary>
        private TextBoxNumeric txtFilletSurhardness;
        private NMCPLabel lblMinCorehardness;
        /// <summary>
        /// Its unit stays HV; CheckInput reads its value for the tensile-strength check.
        /// </summary>
        private TextBoxNumeric txtMinCoreHardness;
        private NMCPLabel lblFlankHardeningDepth;
        private TextBoxNumeric txtFlankHardeningDepth;
        private NMCPLabel lblFilletHardeningDepth;
        private TextBoxNumeric txtFilletHardeningDepth;
        private NMCPLabel lblNitridingHardeningDepth;
        private TextBoxNumeric txtNitridingHardeningDepth;
        private NMCPLabel lblLimitedPitting;
        /// <summary>
        /// Shown only outside ice class and only for some materials, but its state is still written
        /// back when hidden.
        /// </summary>
        private CheckBox chkLimitedPitting;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components stays null in this class, so only the base disposal does work here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The positions below are starting values, since AdjustUiIso and AdjustUiIsoObbebex move
        /// the rows and buttons and resize the form. The nitriding row shares its place with the
        /// flank hardening depth row, and the layout methods never show both.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnFilletHardeningDepth = new System.Windows.Forms.Button();
            this.btnFlankHardeningDepth = new System.Windows.Forms.Button();
            this.btnNitridingHardeningDepth = new System.Windows.Forms.Button();
            this.cboShotPeened = new System.Windows.Forms.ComboBox();
            this.lblShotPeening = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblFlankSurfaceHardness = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtFlankSurHardness = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblFilletSurfaceHardness = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtFilletSurhardness = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblMinCorehardness = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtMinCoreHardness = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblFlankHardeningDepth = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtFlankHardeningDepth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblFilletHardeningDepth = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtFilletHardeningDepth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblNitridingHardeningDepth = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtNitridingHardeningDepth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblLimitedPitting = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.chkLimitedPitting = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnApply
            // 
            this.btnApply.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.btnApply.Location = new System.Drawing.Point(10, 205);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(160, 46);
            this.btnApply.TabIndex = 44;
            this.btnApply.Text = "Apply these values also to the other gear!";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.btnCancel.AutoSize = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(248, 236);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 46;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.btnOK.AutoSize = true;
            this.btnOK.Location = new System.Drawing.Point(170, 236);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 45;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnFilletHardeningDepth
            // 
            this.btnFilletHardeningDepth.Location = new System.Drawing.Point(232, 149);
            this.btnFilletHardeningDepth.Name = "btnFilletHardeningDepth";
            this.btnFilletHardeningDepth.Size = new System.Drawing.Size(18, 20);
            this.btnFilletHardeningDepth.TabIndex = 49;
            this.btnFilletHardeningDepth.Text = "?";
            this.btnFilletHardeningDepth.UseVisualStyleBackColor = true;
            this.btnFilletHardeningDepth.Click += new System.EventHandler(this.btnFilletHardeningDepth_Click);
            // 
            // btnFlankHardeningDepth
            // 
            this.btnFlankHardeningDepth.Location = new System.Drawing.Point(232, 121);
            this.btnFlankHardeningDepth.Name = "btnFlankHardeningDepth";
            this.btnFlankHardeningDepth.Size = new System.Drawing.Size(18, 20);
            this.btnFlankHardeningDepth.TabIndex = 47;
            this.btnFlankHardeningDepth.Text = "?";
            this.btnFlankHardeningDepth.UseVisualStyleBackColor = true;
            this.btnFlankHardeningDepth.Click += new System.EventHandler(this.btnFlankHardeningDepth_Click);
            // 
            // btnNitridingHardeningDepth
            // 
            this.btnNitridingHardeningDepth.Location = new System.Drawing.Point(232, 149);
            this.btnNitridingHardeningDepth.Name = "btnNitridingHardeningDepth";
            this.btnNitridingHardeningDepth.Size = new System.Drawing.Size(18, 20);
            this.btnNitridingHardeningDepth.TabIndex = 49;
            this.btnNitridingHardeningDepth.Text = "?";
            this.btnNitridingHardeningDepth.UseVisualStyleBackColor = true;
            this.btnNitridingHardeningDepth.Click += new System.EventHandler(this.btnNitridingHardeningDepth_Click);
            // 
            // cboShotPeened
            // 
            this.cboShotPeened.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.cboShotPeened.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboShotPeened.FormattingEnabled = true;
            this.cboShotPeened.Location = new System.Drawing.Point(260, 93);
            this.cboShotPeened.Name = "cboShotPeened";
            this.cboShotPeened.Size = new System.Drawing.Size(64, 21);
            this.cboShotPeened.TabIndex = 43;
            // 
            // lblShotPeening
            // 
            this.lblShotPeening.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblShotPeening.Location = new System.Drawing.Point(10, 93);
            this.lblShotPeening.MeasuredWidth = 135;
            this.lblShotPeening.Name = "lblShotPeening";
            this.lblShotPeening.ShowToolTip = false;
            this.lblShotPeening.Size = new System.Drawing.Size(200, 21);
            this.lblShotPeening.String = "Approved shot peening";
            this.lblShotPeening.TabIndex = 26;
            this.lblShotPeening.TabStop = false;
            this.lblShotPeening.Tooltip = "";
            // 
            // lblFlankSurfaceHardness
            // 
            this.lblFlankSurfaceHardness.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblFlankSurfaceHardness.Location = new System.Drawing.Point(10, 11);
            this.lblFlankSurfaceHardness.MeasuredWidth = 188;
            this.lblFlankSurfaceHardness.Name = "lblFlankSurfaceHardness";
            this.lblFlankSurfaceHardness.ShowToolTip = false;
            this.lblFlankSurfaceHardness.Size = new System.Drawing.Size(200, 21);
            this.lblFlankSurfaceHardness.String = "Minimum flank surface hardness";
            this.lblFlankSurfaceHardness.TabIndex = 25;
            this.lblFlankSurfaceHardness.TabStop = false;
            this.lblFlankSurfaceHardness.Tooltip = "";
            // 
            // txtFlankSurHardness
            // 
            this.txtFlankSurHardness.Decimals = 2;
            this.txtFlankSurHardness.EditWidth = 64;
            this.txtFlankSurHardness.ForceNumeric = true;
            this.txtFlankSurHardness.ForeColor = System.Drawing.Color.Black;
            this.txtFlankSurHardness.FormatType = "";
            this.txtFlankSurHardness.Location = new System.Drawing.Point(260, 11);
            this.txtFlankSurHardness.LockNumericInput = false;
            this.txtFlankSurHardness.Maximum = 0D;
            this.txtFlankSurHardness.Minimum = 0D;
            this.txtFlankSurHardness.Name = "txtFlankSurHardness";
            this.txtFlankSurHardness.Physical = "";
            this.txtFlankSurHardness.RangeCheck = false;
            this.txtFlankSurHardness.RangeCheckWarningText = null;
            this.txtFlankSurHardness.ReadOnly = false;
            this.txtFlankSurHardness.ScientificFormat = false;
            this.txtFlankSurHardness.ShowToolTip = false;
            this.txtFlankSurHardness.ShowUnit = true;
            this.txtFlankSurHardness.Size = new System.Drawing.Size(126, 21);
            this.txtFlankSurHardness.StorageUnit = "";
            this.txtFlankSurHardness.TabIndex = 0;
            this.txtFlankSurHardness.Unit = "HV";
            this.txtFlankSurHardness.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtFlankSurHardness.UnitOffset = 14;
            this.txtFlankSurHardness.Value = 0D;
            this.txtFlankSurHardness.ValueDouble = 0D;
            // 
            // lblFilletSurfaceHardness
            // 
            this.lblFilletSurfaceHardness.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblFilletSurfaceHardness.Location = new System.Drawing.Point(10, 38);
            this.lblFilletSurfaceHardness.MeasuredWidth = 185;
            this.lblFilletSurfaceHardness.Name = "lblFilletSurfaceHardness";
            this.lblFilletSurfaceHardness.ShowToolTip = false;
            this.lblFilletSurfaceHardness.Size = new System.Drawing.Size(216, 21);
            this.lblFilletSurfaceHardness.String = "Minimum fillet surface hardness";
            this.lblFilletSurfaceHardness.TabIndex = 28;
            this.lblFilletSurfaceHardness.TabStop = false;
            this.lblFilletSurfaceHardness.Tooltip = "";
            // 
            // txtFilletSurhardness
            // 
            this.txtFilletSurhardness.Decimals = 2;
            this.txtFilletSurhardness.EditWidth = 64;
            this.txtFilletSurhardness.ForceNumeric = true;
            this.txtFilletSurhardness.ForeColor = System.Drawing.Color.Black;
            this.txtFilletSurhardness.FormatType = "";
            this.txtFilletSurhardness.Location = new System.Drawing.Point(260, 38);
            this.txtFilletSurhardness.LockNumericInput = false;
            this.txtFilletSurhardness.Maximum = 0D;
            this.txtFilletSurhardness.Minimum = 0D;
            this.txtFilletSurhardness.Name = "txtFilletSurhardness";
            this.txtFilletSurhardness.Physical = "";
            this.txtFilletSurhardness.RangeCheck = false;
            this.txtFilletSurhardness.RangeCheckWarningText = null;
            this.txtFilletSurhardness.ReadOnly = false;
            this.txtFilletSurhardness.ScientificFormat = false;
            this.txtFilletSurhardness.ShowToolTip = false;
            this.txtFilletSurhardness.ShowUnit = true;
            this.txtFilletSurhardness.Size = new System.Drawing.Size(126, 21);
            this.txtFilletSurhardness.StorageUnit = "";
            this.txtFilletSurhardness.TabIndex = 1;
            this.txtFilletSurhardness.Unit = "HV";
            this.txtFilletSurhardness.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtFilletSurhardness.UnitOffset = 14;
            this.txtFilletSurhardness.Value = 0D;
            this.txtFilletSurhardness.ValueDouble = 0D;
            // 
            // lblMinCorehardness
            // 
            this.lblMinCorehardness.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblMinCorehardness.Location = new System.Drawing.Point(10, 66);
            this.lblMinCorehardness.MeasuredWidth = 139;
            this.lblMinCorehardness.Name = "lblMinCorehardness";
            this.lblMinCorehardness.ShowToolTip = false;
            this.lblMinCorehardness.Size = new System.Drawing.Size(200, 21);
            this.lblMinCorehardness.String = "Minimum core hardness";
            this.lblMinCorehardness.TabIndex = 30;
            this.lblMinCorehardness.TabStop = false;
            this.lblMinCorehardness.Tooltip = "";
            // 
            // txtMinCoreHardness
            // 
            this.txtMinCoreHardness.Decimals = 2;
            this.txtMinCoreHardness.EditWidth = 64;
            this.txtMinCoreHardness.ForceNumeric = true;
            this.txtMinCoreHardness.ForeColor = System.Drawing.Color.Black;
            this.txtMinCoreHardness.FormatType = "";
            this.txtMinCoreHardness.Location = new System.Drawing.Point(260, 66);
            this.txtMinCoreHardness.LockNumericInput = false;
            this.txtMinCoreHardness.Maximum = 0D;
            this.txtMinCoreHardness.Minimum = 0D;
            this.txtMinCoreHardness.Name = "txtMinCoreHardness";
            this.txtMinCoreHardness.Physical = "";
            this.txtMinCoreHardness.RangeCheck = false;
            this.txtMinCoreHardness.RangeCheckWarningText = null;
            this.txtMinCoreHardness.ReadOnly = false;
            this.txtMinCoreHardness.ScientificFormat = false;
            this.txtMinCoreHardness.ShowToolTip = false;
            this.txtMinCoreHardness.ShowUnit = true;
            this.txtMinCoreHardness.Size = new System.Drawing.Size(126, 21);
            this.txtMinCoreHardness.StorageUnit = "";
            this.txtMinCoreHardness.TabIndex = 2;
            this.txtMinCoreHardness.Unit = "HV";
            this.txtMinCoreHardness.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtMinCoreHardness.UnitOffset = 9;
            this.txtMinCoreHardness.Value = 0D;
            this.txtMinCoreHardness.ValueDouble = 0D;
            // 
            // lblFlankHardeningDepth
            // 
            this.lblFlankHardeningDepth.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblFlankHardeningDepth.Location = new System.Drawing.Point(10, 121);
            this.lblFlankHardeningDepth.MeasuredWidth = 134;
            this.lblFlankHardeningDepth.Name = "lblFlankHardeningDepth";
            this.lblFlankHardeningDepth.ShowToolTip = false;
            this.lblFlankHardeningDepth.Size = new System.Drawing.Size(200, 21);
            this.lblFlankHardeningDepth.String = "Flank Hardening Depth";
            this.lblFlankHardeningDepth.TabIndex = 31;
            this.lblFlankHardeningDepth.TabStop = false;
            this.lblFlankHardeningDepth.Tooltip = "";
            // 
            // txtFlankHardeningDepth
            // 
            this.txtFlankHardeningDepth.Decimals = 2;
            this.txtFlankHardeningDepth.EditWidth = 64;
            this.txtFlankHardeningDepth.ForceNumeric = true;
            this.txtFlankHardeningDepth.ForeColor = System.Drawing.Color.Black;
            this.txtFlankHardeningDepth.FormatType = "";
            this.txtFlankHardeningDepth.Location = new System.Drawing.Point(260, 121);
            this.txtFlankHardeningDepth.LockNumericInput = false;
            this.txtFlankHardeningDepth.Maximum = 0D;
            this.txtFlankHardeningDepth.Minimum = 0D;
            this.txtFlankHardeningDepth.Name = "txtFlankHardeningDepth";
            this.txtFlankHardeningDepth.Physical = "";
            this.txtFlankHardeningDepth.RangeCheck = false;
            this.txtFlankHardeningDepth.RangeCheckWarningText = null;
            this.txtFlankHardeningDepth.ReadOnly = false;
            this.txtFlankHardeningDepth.ScientificFormat = false;
            this.txtFlankHardeningDepth.ShowToolTip = false;
            this.txtFlankHardeningDepth.ShowUnit = true;
            this.txtFlankHardeningDepth.Size = new System.Drawing.Size(126, 21);
            this.txtFlankHardeningDepth.StorageUnit = "";
            this.txtFlankHardeningDepth.TabIndex = 32;
            this.txtFlankHardeningDepth.Unit = "mm";
            this.txtFlankHardeningDepth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtFlankHardeningDepth.UnitOffset = 9;
            this.txtFlankHardeningDepth.Value = 0D;
            this.txtFlankHardeningDepth.ValueDouble = 0D;
            // 
            // lblFilletHardeningDepth
            // 
            this.lblFilletHardeningDepth.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblFilletHardeningDepth.Location = new System.Drawing.Point(10, 149);
            this.lblFilletHardeningDepth.MeasuredWidth = 131;
            this.lblFilletHardeningDepth.Name = "lblFilletHardeningDepth";
            this.lblFilletHardeningDepth.ShowToolTip = false;
            this.lblFilletHardeningDepth.Size = new System.Drawing.Size(200, 21);
            this.lblFilletHardeningDepth.String = "Fillet Hardening Depth";
            this.lblFilletHardeningDepth.TabIndex = 33;
            this.lblFilletHardeningDepth.TabStop = false;
            this.lblFilletHardeningDepth.Tooltip = "";
            // 
            // txtFilletHardeningDepth
            // 
            this.txtFilletHardeningDepth.Decimals = 2;
            this.txtFilletHardeningDepth.EditWidth = 64;
            this.txtFilletHardeningDepth.ForceNumeric = true;
            this.txtFilletHardeningDepth.ForeColor = System.Drawing.Color.Black;
            this.txtFilletHardeningDepth.FormatType = "";
            this.txtFilletHardeningDepth.Location = new System.Drawing.Point(260, 149);
            this.txtFilletHardeningDepth.LockNumericInput = false;
            this.txtFilletHardeningDepth.Maximum = 0D;
            this.txtFilletHardeningDepth.Minimum = 0D;
            this.txtFilletHardeningDepth.Name = "txtFilletHardeningDepth";
            this.txtFilletHardeningDepth.Physical = "";
            this.txtFilletHardeningDepth.RangeCheck = false;
            this.txtFilletHardeningDepth.RangeCheckWarningText = null;
            this.txtFilletHardeningDepth.ReadOnly = false;
            this.txtFilletHardeningDepth.ScientificFormat = false;
            this.txtFilletHardeningDepth.ShowToolTip = false;
            this.txtFilletHardeningDepth.ShowUnit = true;
            this.txtFilletHardeningDepth.Size = new System.Drawing.Size(126, 21);
            this.txtFilletHardeningDepth.StorageUnit = "";
            this.txtFilletHardeningDepth.TabIndex = 35;
            this.txtFilletHardeningDepth.Unit = "mm";
            this.txtFilletHardeningDepth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtFilletHardeningDepth.UnitOffset = 9;
            this.txtFilletHardeningDepth.Value = 0D;
            this.txtFilletHardeningDepth.ValueDouble = 0D;
            // 
            // lblNitridingHardeningDepth
            // 
            this.lblNitridingHardeningDepth.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblNitridingHardeningDepth.Location = new System.Drawing.Point(10, 121);
            this.lblNitridingHardeningDepth.MeasuredWidth = 152;
            this.lblNitridingHardeningDepth.Name = "lblNitridingHardeningDepth";
            this.lblNitridingHardeningDepth.ShowToolTip = false;
            this.lblNitridingHardeningDepth.Size = new System.Drawing.Size(200, 21);
            this.lblNitridingHardeningDepth.String = "Nitriding Hardening Depth";
            this.lblNitridingHardeningDepth.TabIndex = 35;
            this.lblNitridingHardeningDepth.TabStop = false;
            this.lblNitridingHardeningDepth.Tooltip = "";
            // 
            // txtNitridingHardeningDepth
            // 
            this.txtNitridingHardeningDepth.Decimals = 2;
            this.txtNitridingHardeningDepth.EditWidth = 64;
            this.txtNitridingHardeningDepth.ForceNumeric = true;
            this.txtNitridingHardeningDepth.ForeColor = System.Drawing.Color.Black;
            this.txtNitridingHardeningDepth.FormatType = "";
            this.txtNitridingHardeningDepth.Location = new System.Drawing.Point(260, 121);
            this.txtNitridingHardeningDepth.LockNumericInput = false;
            this.txtNitridingHardeningDepth.Maximum = 0D;
            this.txtNitridingHardeningDepth.Minimum = 0D;
            this.txtNitridingHardeningDepth.Name = "txtNitridingHardeningDepth";
            this.txtNitridingHardeningDepth.Physical = "";
            this.txtNitridingHardeningDepth.RangeCheck = false;
            this.txtNitridingHardeningDepth.RangeCheckWarningText = null;
            this.txtNitridingHardeningDepth.ReadOnly = false;
            this.txtNitridingHardeningDepth.ScientificFormat = false;
            this.txtNitridingHardeningDepth.ShowToolTip = false;
            this.txtNitridingHardeningDepth.ShowUnit = true;
            this.txtNitridingHardeningDepth.Size = new System.Drawing.Size(126, 21);
            this.txtNitridingHardeningDepth.StorageUnit = "";
            this.txtNitridingHardeningDepth.TabIndex = 36;
            this.txtNitridingHardeningDepth.Unit = "mm";
            this.txtNitridingHardeningDepth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtNitridingHardeningDepth.UnitOffset = 14;
            this.txtNitridingHardeningDepth.Value = 0D;
            this.txtNitridingHardeningDepth.ValueDouble = 0D;
            // 
            // lblLimitedPitting
            // 
            this.lblLimitedPitting.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblLimitedPitting.Location = new System.Drawing.Point(10, 176);
            this.lblLimitedPitting.MeasuredWidth = 116;
            this.lblLimitedPitting.Name = "lblLimitedPitting";
            this.lblLimitedPitting.ShowToolTip = false;
            this.lblLimitedPitting.Size = new System.Drawing.Size(214, 21);
            this.lblLimitedPitting.String = "Allow limited pitting";
            this.lblLimitedPitting.TabIndex = 50;
            this.lblLimitedPitting.TabStop = false;
            this.lblLimitedPitting.Tooltip = "";
            // 
            // chkLimitedPitting
            // 
            this.chkLimitedPitting.AutoSize = true;
            this.chkLimitedPitting.Location = new System.Drawing.Point(260, 180);
            this.chkLimitedPitting.Name = "chkLimitedPitting";
            this.chkLimitedPitting.Size = new System.Drawing.Size(15, 14);
            this.chkLimitedPitting.TabIndex = 51;
            this.chkLimitedPitting.UseVisualStyleBackColor = true;
            // 
            // DlgHardnessIso
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 271);
            this.Controls.Add(this.chkLimitedPitting);
            this.Controls.Add(this.lblLimitedPitting);
            this.Controls.Add(this.txtNitridingHardeningDepth);
            this.Controls.Add(this.lblNitridingHardeningDepth);
            this.Controls.Add(this.txtFilletHardeningDepth);
            this.Controls.Add(this.lblFilletHardeningDepth);
            this.Controls.Add(this.txtFlankHardeningDepth);
            this.Controls.Add(this.lblFlankHardeningDepth);
            this.Controls.Add(this.lblMinCorehardness);
            this.Controls.Add(this.txtMinCoreHardness);
            this.Controls.Add(this.lblFilletSurfaceHardness);
            this.Controls.Add(this.txtFilletSurhardness);
            this.Controls.Add(this.cboShotPeened);
            this.Controls.Add(this.lblShotPeening);
            this.Controls.Add(this.lblFlankSurfaceHardness);
            this.Controls.Add(this.txtFlankSurHardness);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnFilletHardeningDepth);
            this.Controls.Add(this.btnFlankHardeningDepth);
            this.Controls.Add(this.btnNitridingHardeningDepth);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "DlgHardnessIso";
            this.Text = "Material hardness specification";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #endregion
    }
}
