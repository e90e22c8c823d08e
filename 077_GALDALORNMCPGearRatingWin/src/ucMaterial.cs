/*
 * Material tab of a gear rating page: it shows, side by side for pinion and wheel, the material
 * treatment, the manufacturing method, the ISO material, quality and treatment, and the
 * Obbebex-class material and alternating-tooth selections, all held in one shared Data object. The
 * constructor fills each pinion/wheel pair of combos with identical entries and then binds the
 * page to Data. The ISO treatment list is rebuilt for each member from its material type and
 * quality. The specification buttons open a hardness dialog chosen by calculation standard. A Yes
 * result copies one member's choices onto the other member's combos, OK refreshes only that
 * member, and either result adjusts the life-factor panel.
 */
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;
using GALDALOR.NMCP.GearRating.Win.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucMaterial : TabPageBaseClass
    {
        /// <summary>
        /// Shared model for the whole page: the selection handlers write their combo values into
        /// it, both hardness dialogs receive it, and the binding source uses it as its data source.
        /// </summary>
        Data _data;

        /// <summary>
        /// The controls below come mostly in pinion and wheel pairs, marked by a P or W in the
        /// name; the constructor fills both combos of a pair through the same helper call, so both
        /// sides offer the same entries in the same order.
        /// </summary>
        private IContainer components;
        private Button btnPSpecification;
        private EnumComboBox cboWTreatment;
        private EnumComboBox cboPTreatment;
        private Label lbWheel;
        private Label lbPinion;
        private NMCPLabel lbMaterialName;
        private NMCPLabel lbMaterialTreatment;
        private NMCPLabel lbManufacturingMethod;
        private NMCPLabel lbHardening;
        private NMCPLabel lbToothRootEL;
        private NMCPLabel lbToothRootELObbebex;
        private NMCPLabel lbContactStressEL;
        private NMCPLabel lbCaseDepthFactor;
        private NMCPLabel lbYcstatic;
        private NMCPLabel lbSizeFactor;
        private EnumComboBox cboWMethod;
        private EnumComboBox cboPMethod;
        private Button btnWSpecification;
        private TextBoxNumeric txtWToothRootEL;
        private TextBoxNumeric txtPToothRootEL;
        private TextBoxNumeric txtWToothRootFlim;
        private TextBoxNumeric txtPToothRootFlim;
        private TextBoxNumeric txtWContactStressEL;
        private TextBoxNumeric txtPContactStressEL;
        private TextBoxNumeric txtWCaseDepthFactor;
        private TextBoxNumeric txtPCaseDepthFactor;
        private TextBoxNumeric txtWYcstatic;
        private TextBoxNumeric txtPYcstatic;
        private TextBoxNumeric txtWSizeFactor;
        private TextBoxNumeric txtPSizeFactor;
        private NMCPLabel lbPleaseComplete;
        private TextBox txtPName;
        private TextBox txtWName;
        private BindingSource dataBindingSource;
        private Panel panelStresses;
        private Panel PanelMelvenixSelections;
        private Panel PanelIsoSelections;
        private Panel PanelIsObbebexClass;
        private NMCPLabel lblIsoQuality;
        private EnumComboBox cboIsoQualityP;
        private EnumComboBox cboIsoQualityW;
        private NMCPLabel lblIsoMaterial;
        private EnumComboBox cboIsoMaterialP;
        private EnumComboBox cboIsoMaterialW;
        private NMCPLabel lblIsoTreatment;
        private EnumComboBox cboIsoTreatmentP;
        private EnumComboBox cboIsoTreatmentW;
        private NMCPLabel lblIsoObbebexMaterial;
        private EnumComboBox cboIsoObbebexMaterialP;
        private EnumComboBox cboIsoObbebexMaterialW;
        private NMCPLabel lblIsoAlternatingTooth;
        private EnumComboBox cboIsoAlternatingToothP;
        private EnumComboBox cboIsoAlternatingToothW;
        private Panel panelLifeFactors;
        private NMCPLabel lblSigmaB;
        private NMCPLabel lblSigmaY;
        private TextBoxNumeric txtSigmaBW;
        private TextBoxNumeric txtSigmaBP;
        private TextBoxNumeric txtSigmaYW;
        private TextBoxNumeric txtSigmaYP;
        private TextBoxNumeric txtE2;
        private TextBoxNumeric txtE1;
        private NMCPLabel lblE;
        private TextBoxNumeric txtWContactStressLF1E10;
        private TextBoxNumeric txtPContactStressLF1E10;
        private NMCPLabel lbContactStressLF1E10;
        private TextBoxNumeric txtWToothRootLF1E10;
        private TextBoxNumeric txtPToothRootLF1E10;
        private NMCPLabel lbToothRootLFStatic;
        private NMCPLabel lbToothRootLF1E10;
        private NMCPLabel lbContactStressLFStatic;
        private TextBoxNumeric txtWToothRootLFStatic;
        private TextBoxNumeric txtPToothRootLFStatic;
        private NMCPLabel lbContactStressLF1E7;
        private TextBoxNumeric txtWContactStressLF1E7;
        private TextBoxNumeric txtPContactStressLF1E7;
        private TextBoxNumeric txtWContactStressLFStatic;
        private TextBoxNumeric txtPContactStressLFStatic;
        private NMCPLabel lblZn3Location;
        private NMCPLabel lblZn2Location;
        private NMCPLabel lblZn1Location;
        private NMCPLabel lblYn2Location;
        private NMCPLabel lblYn1Location;
        private NMCPLabel lblELocation;
        private NMCPLabel lblSigmaBLocation;
        private NMCPLabel lblSigmaYLocation;

        public ucMaterial(Data data)
        {
            _data = data;
            Text = "Material";
            InitializeComponent();

            detachSelectedChangedEvent();

            // Ten treatment entries are added, each to both the pinion and wheel combos at once,
            // so both lists stay identical.
            Add2TreatmentCombos("1. Case hardened, high grade",
                MaterialType.CaseHardenedHighGrade);
            Add2TreatmentCombos("2. Case hardened, approved process",
                MaterialType.CaseHardenedApprovedProcess);
            Add2TreatmentCombos("3. Case hardened, CrNi/CrNiMo generally",
                MaterialType.CaseHardenedCrNiGenerally);
            Add2TreatmentCombos("4. Case hardened, MnCr generally",
                MaterialType.CaseHardenedMnCrGenerally);
            Add2TreatmentCombos("5. Gas nitrided, approved grade",
                MaterialType.GasNitridedApprovedGrade);
            Add2TreatmentCombos("6. Bath or gas nitrided, quenched and tempered",
                MaterialType.BathOrGasNitrided);
            Add2TreatmentCombos("7. Induction hardened (incl. root fillet)",
                MaterialType.InductionHardenedRoot);
            Add2TreatmentCombos("8. Induction hardened (flank only)",
                MaterialType.InductionHardenedFlank);
            Add2TreatmentCombos("9. Quenched and tempered alloys",
                MaterialType.QuenchedAndTempered);
            Add2TreatmentCombos("10. Carbon steel",
                MaterialType.CarbonSteel);

            // Five manufacturing methods are added in the same way, one call per entry feeding
            // both method combos.
            Add2MethodCombos("1. Separate forging",
                ManufacturingMethod.SeparateForging);
            Add2MethodCombos("2. Blanks cut from bars (forged qualified)",
                ManufacturingMethod.BlanksCutFromBarsQualified);
            Add2MethodCombos("3. Rolled",
                ManufacturingMethod.Rolled);
            Add2MethodCombos("4. Blanks cut from bars (rolled- or not qual. forged)",
                ManufacturingMethod.BlanksCutFromBarsNotQualified);
            Add2MethodCombos("5. Cast",
                ManufacturingMethod.Cast);

            // The fixed ISO and Obbebex-class lists are filled here; the ISO treatment combos are
            // not, because their entries depend on the chosen material and quality and are built
            // later by InitilizeIsoTreatment.
            InitilizeIsoMaterialAndQualitygSelections();
            InitilizeIsoObbebexMaterialAndAlternatingTooth();

            // The data source is set last, once every fixed combo already holds its entries.
            dataBindingSource.DataSource = _data;
        }

        /// <summary>
        /// Both ISO material combos get eight numbered entries built from MaterialTypeNameIso[0] to
        /// [7]; for example the third entry reads "3. " followed by MaterialTypeNameIso[2]. The
        /// three quality classes then take QualityClassNameIso[0] to [2] with no number prefix, in
        /// the order ML, MQ, ME.
        /// </summary>
        private void InitilizeIsoMaterialAndQualitygSelections()
        {
            Add2MaterialTypeIso("1. " + Utilities.MaterialTypeNameIso[0], MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel);
            Add2MaterialTypeIso("2. " + Utilities.MaterialTypeNameIso[1], MaterialTypeIso.CastIronMaterials);
            Add2MaterialTypeIso("3. " + Utilities.MaterialTypeNameIso[2], MaterialTypeIso.ThroughHardenedWroughtSteel);
            Add2MaterialTypeIso("4. " + Utilities.MaterialTypeNameIso[3], MaterialTypeIso.ThroughHardendedCastSteel);
            Add2MaterialTypeIso("5. " + Utilities.MaterialTypeNameIso[4], MaterialTypeIso.CaseHardenedWroughtSteel);
            Add2MaterialTypeIso("6. " + Utilities.MaterialTypeNameIso[5], MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels);
            Add2MaterialTypeIso("7. " + Utilities.MaterialTypeNameIso[6], MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride);
            Add2MaterialTypeIso("8. " + Utilities.MaterialTypeNameIso[7], MaterialTypeIso.WroughtSteelsNitrocarburized);
            Add2QualityClass(Utilities.QualityClassNameIso[0], MaterialQualityIso.ML);
            Add2QualityClass(Utilities.QualityClassNameIso[1], MaterialQualityIso.MQ);
            Add2QualityClass(Utilities.QualityClassNameIso[2], MaterialQualityIso.ME);

        }

        /// <summary>
        /// Same pattern for the Obbebex-class material combos, which get nine numbered entries from
        /// MaterialTypeNameIsoObbebex[0] to [8], and for the three alternating-tooth entries, which
        /// carry no number.
        /// </summary>
        private void InitilizeIsoObbebexMaterialAndAlternatingTooth()
        {
            Add2MaterialTypeIsoObbebex("1. " + Utilities.MaterialTypeNameIsoObbebex[0], MaterialTypeIsoObbebex.CasehardeningCaseHarden);
            Add2MaterialTypeIsoObbebex("2. " + Utilities.MaterialTypeNameIsoObbebex[1], MaterialTypeIsoObbebex.NitridingSteelGasNitrided);
            Add2MaterialTypeIsoObbebex("3. " + Utilities.MaterialTypeNameIsoObbebex[2], MaterialTypeIsoObbebex.AlloyedSteelNitrided);
            Add2MaterialTypeIsoObbebex("4. " + Utilities.MaterialTypeNameIsoObbebex[3], MaterialTypeIsoObbebex.AlloyedSteelInductionHardened);
            Add2MaterialTypeIsoObbebex("5. " + Utilities.MaterialTypeNameIsoObbebex[4], MaterialTypeIsoObbebex.AlloyedSteel);
            Add2MaterialTypeIsoObbebex("6. " + Utilities.MaterialTypeNameIsoObbebex[5], MaterialTypeIsoObbebex.UnalloyedSteel);
            Add2MaterialTypeIsoObbebex("7. " + Utilities.MaterialTypeNameIsoObbebex[6], MaterialTypeIsoObbebex.StructuralSteel);
            Add2MaterialTypeIsoObbebex("8. " + Utilities.MaterialTypeNameIsoObbebex[7], MaterialTypeIsoObbebex.CastSteel);
            Add2MaterialTypeIsoObbebex("9. " + Utilities.MaterialTypeNameIsoObbebex[8], MaterialTypeIsoObbebex.NodularCastIron);

            Add2AlternatingToothIso(Utilities.AlternatingToothName[0], AlternatingTooth.StressRevEachRot);
            Add2AlternatingToothIso(Utilities.AlternatingToothName[1], AlternatingTooth.StressRevSomeRot);
            Add2AlternatingToothIso(Utilities.AlternatingToothName[2], AlternatingTooth.OneDirRotIsUsual);
        }

        /// <summary>
        /// ISO
        /// </summary>
        private void SetIsoTreatmentSelections(DrivingMember drivingMember)
        {

            // Reads the given member's ISO material type and quality from _data and rebuilds that
            // member's treatment combo from them; a DrivingMember that is neither Pinion nor Wheel
            // does nothing.
            if (drivingMember == DrivingMember.Pinion)
            {
                InitilizeIsoTreatment(_data.PMaterialTypeIso, DrivingMember.Pinion, _data.PMaterialQualityIso );
            }
            else if (drivingMember == DrivingMember.Wheel)
            {
                InitilizeIsoTreatment(_data.WMaterialTypeIso, DrivingMember.Wheel, _data.WMaterialQualityIso);
            }
        }

        /// <summary>
        /// ISO
        /// </summary>
        private void InitilizeIsoTreatment(MaterialTypeIso materialTypeIso, DrivingMember drivingMember, MaterialQualityIso materialQualityIso)
        {
            // Records every tag added below, so the autoselect at the end restores a stored
            // treatment only if it is offered for this material and quality.
            List<TreatmentIso> lstTreatment = new List <TreatmentIso>();
            if (drivingMember == DrivingMember.Pinion)
            {
                // Each call starts from an emptied, enabled combo; a material type that matches
                // none of the branches below leaves it empty but enabled.
                cboIsoTreatmentP.Items.Clear();
                cboIsoTreatmentP.Enabled = true;
            }
            else if (drivingMember == DrivingMember.Wheel)
            {
                cboIsoTreatmentW.Items.Clear();
                cboIsoTreatmentW.Enabled = true;
            }

            // Two choices, from TreatmentNameIso entries 0 and 1.
            if (materialTypeIso == MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel)//Steel
            {
                Add2TreatmentIso(Utilities.TreatmentNameIso[0], TreatmentIso.WroughtNormalizedLowCarbonSteels, drivingMember, ref lstTreatment);//Normalized
                Add2TreatmentIso(Utilities.TreatmentNameIso[1], TreatmentIso.CastSteels, drivingMember, ref lstTreatment);//Case-carburized, flame or induction hardened
            }
            else if (materialTypeIso == MaterialTypeIso.CaseHardenedWroughtSteel) //Nodular
            {
                // An Unknown or MQ quality offers three treatments, name entries 9, 10 and 11; any
                // other quality narrows the list to a single fixed treatment.
                if (materialQualityIso == MaterialQualityIso.Unknown || materialQualityIso == MaterialQualityIso.MQ)
                {
                    Add2TreatmentIso(Utilities.TreatmentNameIso[9], TreatmentIso.CoreHardnessGreaterThan25HrcLower, drivingMember, ref lstTreatment); //Ferritic
                    Add2TreatmentIso(Utilities.TreatmentNameIso[10], TreatmentIso.CoreHardnessGreaterThan25HrcHigher, drivingMember, ref lstTreatment); //Pearlitic
                    Add2TreatmentIso(Utilities.TreatmentNameIso[11], TreatmentIso.CoreHardnessGreaterThan30Hrc, drivingMember, ref lstTreatment); //General Continuous
                }
                else
                {
                    // ML gets name entry 14, and every other quality that reaches here, such as
                    // ME, gets entry 11. Example: with quality ML, entry 14 is added, the combo is
                    // set to index 0 and disabled, and the autoselect below then reselects the
                    // stored treatment only if it equals CoreHardnessGreaterThan21Hrc.
                    if (materialQualityIso == MaterialQualityIso.ML) //ME
                    {
                        Add2TreatmentIso(Utilities.TreatmentNameIso[14], TreatmentIso.CoreHardnessGreaterThan21Hrc, drivingMember, ref lstTreatment); // Spheroidal Graphite Iron
                    }
                    else
                    {
                        Add2TreatmentIso(Utilities.TreatmentNameIso[11], TreatmentIso.CoreHardnessGreaterThan30Hrc, drivingMember, ref lstTreatment); //General Continuous
                    }
                    // With a single entry the combo is set to that entry and disabled, so it is
                    // shown as chosen and cannot be changed.
                    if (drivingMember == DrivingMember.Pinion)
                    {
                        cboIsoTreatmentP.SelectedIndex = 0;
                        cboIsoTreatmentP.Enabled = false;
                    }
                    else if (drivingMember == DrivingMember.Wheel)
                    {
                        cboIsoTreatmentW.SelectedIndex = 0;
                        cboIsoTreatmentW.Enabled = false;
                    }

                }
            }
            else if(materialTypeIso == MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels) //Pearlitic malleable iron
            {
                // This type adds no treatment; the combo stays empty and disabled, and the empty
                // list makes the autoselect below skip.
                if (drivingMember == DrivingMember.Pinion)
                {
                    cboIsoTreatmentP.Enabled =  false;
                }
                else if (drivingMember == DrivingMember.Wheel)
                {
                    cboIsoTreatmentW.Enabled = false;
                }
            }
            else if (materialTypeIso == MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride) //Flame or induction hardened steel and SG iron and cast
            {
                // Name entries 12 and 13; the nitrocarburized branch below reuses entry 13 on its
                // own.
                Add2TreatmentIso(Utilities.TreatmentNameIso[12], TreatmentIso.NitridingSteels, drivingMember, ref lstTreatment);//surface
                Add2TreatmentIso(Utilities.TreatmentNameIso[13], TreatmentIso.ThroughHardeningSteels, drivingMember, ref lstTreatment);//root
            }
            else if (materialTypeIso == MaterialTypeIso.WroughtSteelsNitrocarburized) // Case-hardened steel
            {
                // A single entry, but unlike the single-entry case-hardened path, the combo is
                // neither preselected nor disabled here.
                Add2TreatmentIso(Utilities.TreatmentNameIso[13], TreatmentIso.ThroughHardeningSteels, drivingMember, ref lstTreatment);//root
            }
            else if (materialTypeIso == MaterialTypeIso.CastIronMaterials) //SG iron and cast iron
            {
                // Five cast-iron treatments from name entries 2 to 6.
                Add2TreatmentIso(Utilities.TreatmentNameIso[2], TreatmentIso.BlackMalleaCastIron, drivingMember, ref lstTreatment);//normalized
                Add2TreatmentIso(Utilities.TreatmentNameIso[3], TreatmentIso.NodularCastIronPerlitic, drivingMember, ref lstTreatment);//ferritic
                Add2TreatmentIso(Utilities.TreatmentNameIso[4], TreatmentIso.NodularCastIronBainitic, drivingMember, ref lstTreatment);//pearlitic
                Add2TreatmentIso(Utilities.TreatmentNameIso[5], TreatmentIso.NodularCastIronFerritic, drivingMember, ref lstTreatment);//general continuous
                Add2TreatmentIso(Utilities.TreatmentNameIso[6], TreatmentIso.GreyCastIron, drivingMember, ref lstTreatment);//spheroidal graphite iron
            }
            else if (materialTypeIso == MaterialTypeIso.ThroughHardenedWroughtSteel || materialTypeIso == MaterialTypeIso.ThroughHardendedCastSteel) // Nitrided steel and Cast iron
            {
                // Both through-hardened types share the same two entries, 7 and 8.
                Add2TreatmentIso(Utilities.TreatmentNameIso[7], TreatmentIso.CarbonSteels, drivingMember, ref lstTreatment);
                Add2TreatmentIso(Utilities.TreatmentNameIso[8], TreatmentIso.AlloySteels, drivingMember, ref lstTreatment);
            }
            
            // Autoselect
            if (drivingMember == DrivingMember.Pinion)
            {
                // The stored treatment is passed to Select as its integer enum value, and only
                // when it is among the entries just added.
                if (lstTreatment.Contains(_data.PTreatmentIso))
                    cboIsoTreatmentP.Select((int)_data.PTreatmentIso);
            }
            else if (drivingMember == DrivingMember.Wheel)
            {
                if (lstTreatment.Contains(_data.WTreatmentIso))
                    cboIsoTreatmentW.Select((int)_data.WTreatmentIso);
            }
        }

        /// <summary>
        /// Same text and tag go to both method combos, keeping the two lists identical.
        /// </summary>
        private void Add2MethodCombos(string text, ManufacturingMethod tag)
        {
            cboPMethod.AddEnumString(text, tag);
            cboWMethod.AddEnumString(text, tag);
        }

        private void Add2TreatmentCombos(string text, MaterialType tag)
        {
            cboPTreatment.AddEnumString(text, tag);
            cboWTreatment.AddEnumString(text, tag);
        }

        private void Add2MaterialTypeIso(string text, MaterialTypeIso tag)
        {
            cboIsoMaterialP.AddEnumString(text, tag);
            cboIsoMaterialW.AddEnumString(text, tag);
        }

        private void Add2MaterialTypeIsoObbebex(string text, MaterialTypeIsoObbebex tag)
        {
            cboIsoObbebexMaterialP.AddEnumString(text, tag);
            cboIsoObbebexMaterialW.AddEnumString(text, tag);
        }

        /// <summary>
        /// Unlike the other Add2 helpers, this writes to one combo only: Pinion goes to the pinion
        /// combo, and any other member, not only Wheel, goes to the wheel combo. The tag is also
        /// appended to the caller's list for the membership check at the end of
        /// InitilizeIsoTreatment.
        /// </summary>
        private void Add2TreatmentIso(string text, TreatmentIso tag, DrivingMember dvm, ref List<TreatmentIso> lstTreatment)
        {
            if (dvm == DrivingMember.Pinion)
                cboIsoTreatmentP.AddEnumString(text, tag);
            else
                cboIsoTreatmentW.AddEnumString(text, tag);

            lstTreatment.Add(tag);
        }

        /// <summary>
        /// The quality classes go to both sides in call order, so ML, MQ and ME sit at the same
        /// positions in each combo.
        /// </summary>
        private void Add2QualityClass(string text, MaterialQualityIso tag)
        {
            cboIsoQualityP.AddEnumString(text, tag);
            cboIsoQualityW.AddEnumString(text, tag);
        }

        private void Add2AlternatingToothIso(string text, AlternatingTooth tag)
        {
            cboIsoAlternatingToothP.AddEnumString(text, tag);
            cboIsoAlternatingToothW.AddEnumString(text, tag);
        }

        /// <summary>
        /// Opens the hardness dialog for the pinion. Under MelveNix a treatment must be chosen
        /// first. Under ISO a class material (with the Obbebex class) or an ISO material must be
        /// chosen. Any other standard, or a missing selection, does nothing.
        /// </summary>
        private void btnPSpecification_Click(object sender, EventArgs e)
        {
            // Set by whichever dialog result changed data, so the life-factor panel is adjusted
            // once at the end instead of in every branch.
            var modified = false;
            // The hardening dialog opens only when the calculation standard is Obbebex and a
            // pinion treatment is selected; a negative index means no selection.
            if ((_data.CalculationStandard == CalculationStandard.Obbebex) && cboPTreatment.SelectedIndex >= 0)
            {
                var dlg = new dlgMaterialHardening(
                    _data,
                    DrivingMember.Pinion);
                // Yes copies the pinion's material type and method onto the wheel combos, using
                // the values the dialog left in _data, and then refreshes both members.
                if (dlg.ShowDialog() == DialogResult.Yes)
                {
                    cboWTreatment.Select((int)_data.PMaterialType);
                    cboWMethod.Select((int)_data.PMaterialMethod);
                    // Under MelveNix only the pinion data is reset, although both members are
                    // refreshed.
                    ResetMatData(DrivingMember.Pinion);
                    UpdatePinion();
                    UpdateWheel();
                    modified = true;
                }

                // Tested on the same dialog result after the Yes branch; because Yes and OK
                // differ, at most one of the two branches runs, and any other result, such as
                // Cancel, changes nothing.
                if (dlg.DialogResult == DialogResult.OK)
                {
                    ResetMatData(DrivingMember.Pinion);
                    UpdatePinion();
                    modified = true;
                }
            }
            else if (_data.CalculationStandard == CalculationStandard.Iso)
            {
                // Under the Obbebex class the class material combo must have a selection.
                // Otherwise the ISO material combo is checked, and that alone is also enough.
                if ((cboIsoObbebexMaterialP.SelectedIndex >= 0 && _data.IsIsoAndObbebexClass) || (cboIsoMaterialP.SelectedIndex >= 0))
                {
                    DlgHardnessIso dlg = new DlgHardnessIso(
                        _data,
                        DrivingMember.Pinion);
                    // As in the branch above, Yes copies the pinion's selections to the wheel
                    // side.
                    if (dlg.ShowDialog() == DialogResult.Yes)
                    {
                        // The Obbebex class copies material and alternating tooth. Plain ISO
                        // copies material, quality and treatment. Material goes before quality and
                        // treatment, since the treatment list depends on both.
                        if (_data.IsIsoAndObbebexClass)
                        {
                            cboIsoObbebexMaterialW.Select((int)_data.PMaterialTypeIsoObbebex);
                            cboIsoAlternatingToothW.Select((int)_data.PAlternatingTooth);
                        }
                        else
                        {
                            cboIsoMaterialW.Select((int)_data.PMaterialTypeIso);
                            cboIsoQualityW.Select((int)_data.PMaterialQualityIso);
                            cboIsoTreatmentW.Select((int)_data.PTreatmentIso);
                        }
                        // Under ISO a copy resets the data of both members, unlike the MelveNix
                        // branch.
                        ResetMatData(DrivingMember.Pinion);
                        ResetMatData(DrivingMember.Wheel);
                        UpdatePinion();
                        UpdateWheel();
                        modified = true;
                    }
                    // OK resets and refreshes only the pinion and leaves the wheel combos as they
                    // were.
                    if (dlg.DialogResult == DialogResult.OK)
                    {
                        ResetMatData(DrivingMember.Pinion);
                        UpdatePinion();
                        modified = true;
                    }
                }

            }

            // Runs only when one of the dialog results above set modified.
            if (modified)
            {
                AdjustLifeFactorPanelContent();
            }
        }

        /// <summary>
        /// Mirrors the pinion handler with the roles swapped: the wheel's choices are copied onto
        /// the pinion combos, and under the Obbebex standard a Yes resets only the wheel data while
        /// refreshing both members.
        /// </summary>
        private void btnWSpecification_Click(object sender, EventArgs e)
        {
            var modified = false;
            if ((_data.CalculationStandard == CalculationStandard.Obbebex) && cboWTreatment.SelectedIndex >= 0)
            {
                var dlg = new dlgMaterialHardening(
                    _data,
                    DrivingMember.Wheel);
                if (dlg.ShowDialog() == DialogResult.Yes)
                {
                    // The pinion combos take the wheel values the dialog left in _data, treatment
                    // first and then method.
                    cboPTreatment.Select((int)_data.WMaterialType);
                    cboPMethod.Select((int)_data.WMaterialMethod);
                    ResetMatData(DrivingMember.Wheel);
                    UpdatePinion();
                    UpdateWheel();
                    modified = true;
                }

                if (dlg.DialogResult == DialogResult.OK)
                {
                    ResetMatData(DrivingMember.Wheel);
                    UpdateWheel();
                    modified = true;
                }
            }
            else if (_data.CalculationStandard == CalculationStandard.Iso)
            {
                // Same rule as for the pinion: the class material combo counts only under the
                // Obbebex class, while a selected ISO material combo is enough either way.
                if ((cboIsoObbebexMaterialW.SelectedIndex >= 0 && _data.IsIsoAndObbebexClass )|| (cboIsoMaterialW.SelectedIndex >= 0))
                {
                    DlgHardnessIso dlg = new DlgHardnessIso(
                        _data,
                        DrivingMember.Wheel);
                    // Under ISO a Yes resets the data of both members, as on the pinion side.
                    if (dlg.ShowDialog() == DialogResult.Yes)
                    {
                        if (_data.IsIsoAndObbebexClass)
                        {
                            cboIsoObbebexMaterialP.Select((int)_data.WMaterialTypeIsoObbebex);
                            cboIsoAlternatingToothP.Select((int)_data.WAlternatingTooth);
                        }
                        else
                        {
                            cboIsoMaterialP.Select((int)_data.WMaterialTypeIso);
                            cboIsoQualityP.Select((int)_data.WMaterialQualityIso);
                            cboIsoTreatmentP.Select((int)_data.WTreatmentIso);
                        }
                        ResetMatData(DrivingMember.Pinion);
                        ResetMatData(DrivingMember.Wheel);
                        UpdatePinion();
                        UpdateWheel();
                        modified = true;
                    }
                    // OK touches only the wheel, so the pinion's ISO selections stay as they were.
                    if (dlg.DialogResult == DialogResult.OK)
                    {
                        ResetMatData(DrivingMember.Wheel);
                        UpdateWheel();
                        modified = true;
                    }
                }
            }

            if (modified)
            {
                AdjustLifeFactorPanelContent();
            }
        }

        private void cboPTreatment_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected value is cast to MaterialType and stored for the pinion, and the pinion
            // view is then refreshed from _data.
            _data.PMaterialType = (MaterialType)cboPTreatment.GetSelectedValue();
            UpdatePinion();
        }

        private void cboWTreatment_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same as the pinion treatment handler, but for the wheel's MaterialType.
            _data.WMaterialType = (MaterialType)cboWTreatment.GetSelectedValue();
            UpdateWheel();
        }

        private void cboPMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected value is cast to ManufacturingMethod and stored before the pinion is
            // refreshed.
            _data.PMaterialMethod = (ManufacturingMethod)cboPMethod.GetSelectedValue();
            UpdatePinion();
        }

        private void cboWMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Wheel counterpart of the method handler above.
            _data.WMaterialMethod = (ManufacturingMethod)cboWMethod.GetSelectedValue();
            UpdateWheel();
        }
    }
}
