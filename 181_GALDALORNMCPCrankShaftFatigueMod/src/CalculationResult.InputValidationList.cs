/*
 * Collects every missing or out-of-range input of a crankshaft fatigue calculation into
 * InputValidationList. FillInputValidationList first empties the list, then runs a long series of
 * independent checks on engine data, crankshaft geometry, the geometry ratios held on Model, and
 * material data. Each failed check adds one ParameterList row with a group name, a status, a
 * parameter label and, where one exists, the offending value. Some checks run only for certain
 * engine types, crankshaft types, selected methods (IACS or MELVENIX) or hardening treatments. No
 * check stops the ones after it, so a single call can report many problems at once.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using System;

namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
    public partial class CalculationResult
    {
        /// <summary>
        /// Rebuilds the validation rows from the current input. Rows are added in a fixed order:
        /// engine data, then geometry, then geometry ratios, then material and fatigue-strength
        /// data. The list order is therefore the check order, not an order of severity.
        /// </summary>
        private void FillInputValidationList()
        {
            // Clearing first makes each call a full rebuild. Without it, a repeat call would add
            // every still-failing row again next to the old copy, and rows for problems already
            // corrected would stay in the list.
            InputValidationList.Clear();


            // Only the FourStroke and TwoStroke engine types pass. Any other enum value gets one
            // "Missing input" row. Two separate inequalities are needed, because passing either
            // one alone would let the other type through.
            if (Model.Engine.Type != Utility.EngineType.FourStroke && Model.Engine.Type != GALDALOR.NMCP.CrankShaftFatigue.Model.Utility.EngineType.TwoStroke)
            {
                // Every row follows this pattern. ParameterName groups the row ("Engine data",
                // "Geometry data", "Material data" or "Fatigue strength data"). Status is "Missing
                // input" or "Out of range". GivenValue names the parameter. CalculatedValue holds
                // the value shown, here a single space because nothing was entered.
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Engine data";
                nParaMissing.Status = "Missing input";
                nParaMissing.GivenValue = "Engine type";
                nParaMissing.CalculatedValue = " ";
                InputValidationList.Add(nParaMissing);
            }

            // Vee and InLine go into the empty branch and add nothing. Every other configuration
            // value goes to the else branch and adds a row.
            if (Model.Engine.CylinderConfiguration == Utility.EngineCylinderConfiguration.Vee || Model.Engine.CylinderConfiguration == Utility.EngineCylinderConfiguration.InLine)
            {
            }
            else
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Engine data";
                nParaMissing.Status = "Missing input";
                nParaMissing.GivenValue = "Cylinders per bank";
                nParaMissing.CalculatedValue = " ";
                InputValidationList.Add(nParaMissing);
            }

            // The cylinders-per-bank count is checked only when isInline is false. An in-line
            // engine with a count of 0 therefore adds no row here.
            if (!(isInline))
            {
                if (Model.Engine.CylindersPerBank <= 0)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Engine data";
                    nParaMissing.Status = "Missing input";
                    nParaMissing.GivenValue = "Cylinders per bank";
                    nParaMissing.CalculatedValue = " ";
                    InputValidationList.Add(nParaMissing);
                }
            }

            // Amount is read in whatever unit the quantity is stored in. The sign does not depend
            // on the unit, so zero and negative diameters are both caught.
            if (Model.Engine.CylinderDiameter.Amount <= 0)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Engine data";
                nParaMissing.Status = "Missing input";
                nParaMissing.GivenValue = "Cylinder diameter";
                nParaMissing.CalculatedValue = " ";
                InputValidationList.Add(nParaMissing);
            }

            // A reciprocating mass of zero or below counts as not entered, again checked on the
            // raw Amount.
            if (Model.Engine.CrankshaftMassCylinder.Amount <= 0)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Engine data";
                nParaMissing.Status = "Missing input";
                nParaMissing.GivenValue = "Reciprocating mass (per cyl.)";
                nParaMissing.CalculatedValue = " ";
                InputValidationList.Add(nParaMissing);
            }

            // The stroke is checked through the class field dStroke rather than Model, so it is
            // only as current as that field.
            if (dStroke <= 0)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Engine data";
                nParaMissing.Status = "Missing input";
                nParaMissing.GivenValue = "Length of stroke";
                nParaMissing.CalculatedValue = " ";
                InputValidationList.Add(nParaMissing);
            }

            // The rod length is converted to meters before the comparison. The conversion keeps
            // the sign, so the <= 0 test gives the same result in any input unit.
            if (Model.Engine.ConnectingRodLength.ConvertTo(Length.Meter) <= 0)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Engine data";
                nParaMissing.Status = "Missing input";
                nParaMissing.GivenValue = "Connecting rod length";
                nParaMissing.CalculatedValue = " ";
                InputValidationList.Add(nParaMissing);
            }

            if (dCrankpinDiameter <= 0)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Geometry data";
                nParaMissing.Status = "Missing input";
                nParaMissing.GivenValue = "Diameter (D)";
                nParaMissing.CalculatedValue = " ";
                InputValidationList.Add(nParaMissing);
            }

            // Only SemiBuilt and SolidForged count as an entered crankshaft type. Later blocks
            // branch on these two values, for example shrink-fit data for SemiBuilt and the
            // journal oil bore for SolidForged.
            if (Model.Geometry.Type == GALDALOR.NMCP.CrankShaftFatigue.Model.Utility.CrankShaftType.SemiBuilt || Model.Geometry.Type == GALDALOR.NMCP.CrankShaftFatigue.Model.Utility.CrankShaftType.SolidForged)
            {
            }
            else
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Geometry data";
                nParaMissing.Status = "Missing input";
                nParaMissing.GivenValue = "Type of Crankshaft";
                nParaMissing.CalculatedValue = " ";
                InputValidationList.Add(nParaMissing);
            }

            // The connecting rod mass (Mrot) is required when MELVENIX is selected, or when IACS is not
            // selected. An IACS-only calculation skips this check.
            if (Model.IsMELVENIX || !Model.IsIACS)
            {
                // The conrod mass is compared in display units as returned by CalculationContext.
                // Any amount of zero or below is treated as not entered.
                if (CalculationContext.GetDisplayUnitAmount2(Model.Geometry.MassConrod) <= 0)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Geometry data";
                    nParaMissing.Status = "Missing input";
                    nParaMissing.GivenValue = "Rot. mass of connecting rod (Mrot)";
                    nParaMissing.CalculatedValue = " ";
                    InputValidationList.Add(nParaMissing);
                }
            }

            // Web thickness W uses the same positive-only rule as the other main dimensions.
            if (dWebThickness <= 0)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Geometry data";
                nParaMissing.Status = "Missing input";
                nParaMissing.GivenValue = "Web thickness (W)*";
                nParaMissing.CalculatedValue = " ";
                InputValidationList.Add(nParaMissing);
            }

            // Unlike the dimensions above, the recesses and bore diameters only reject negative
            // values. Zero passes, so a crankpin recess of 0 adds no row.
            if (dCrankpinRecess < 0)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Geometry data";
                nParaMissing.Status = "Missing input";
                nParaMissing.GivenValue = "Fillet recess (TH)";
                nParaMissing.CalculatedValue = " ";
                InputValidationList.Add(nParaMissing);
            }

            // This is the journal-side recess check. It uses the same negative-only rule and the
            // same row text as the crankpin check above it.
            if (dJournalRecess < 0)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Geometry data";
                nParaMissing.Status = "Missing input";
                nParaMissing.GivenValue = "Fillet recess (TH)";
                nParaMissing.CalculatedValue = " ";
                InputValidationList.Add(nParaMissing);
            }

            // The journal bore DBG may be 0. Only a negative value is reported.
            if (dJournalBoreDiameter < 0)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Geometry data";
                nParaMissing.Status = "Missing input";
                nParaMissing.GivenValue = "Axial bore (DBG)";
                nParaMissing.CalculatedValue = " ";
                InputValidationList.Add(nParaMissing);
            }

            // The crankpin bore DBH follows the same rule: 0 passes, below 0 is reported.
            if (dCrankpinBoreDiameter < 0)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Geometry data";
                nParaMissing.Status = "Missing input";
                nParaMissing.GivenValue = "Axial bore (DBH)";
                nParaMissing.CalculatedValue = " ";
                InputValidationList.Add(nParaMissing);
            }

            // This is an exact double comparison. With D = 300 and DBH = 300 a row is added. With
            // DBH = 299.9 nothing is added here, because the comparison only fires on equality.
            if (dCrankpinBoreDiameter == dCrankpinDiameter)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Geometry data";
                nParaMissing.Status = "Missing input";
                nParaMissing.GivenValue = "Diameter (D) is equal to Axial bore (DBH)";
                nParaMissing.CalculatedValue = " ";
                InputValidationList.Add(nParaMissing);
            }

            if (dJournalFilletRadius <= 0)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Geometry data";
                nParaMissing.Status = "Missing input";
                nParaMissing.GivenValue = "Fillet radius (RG)";
                nParaMissing.CalculatedValue = " ";
                InputValidationList.Add(nParaMissing);
            }

            if (dCrankpinFilletRadius <= 0)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Geometry data";
                nParaMissing.Status = "Missing input";
                nParaMissing.GivenValue = "Fillet radius (RH)";
                nParaMissing.CalculatedValue = " ";
                InputValidationList.Add(nParaMissing);
            }

            if (dJournalDiameter <= 0)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Geometry data";
                nParaMissing.Status = "Missing input";
                nParaMissing.GivenValue = "Diameter (DG)";
                nParaMissing.CalculatedValue = " ";
                InputValidationList.Add(nParaMissing);
            }

            // The pin eccentricity E of zero or below counts as not entered.
            if (dCrankpinEccentricity <= 0)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Geometry data";
                nParaMissing.Status = "Missing input";
                nParaMissing.GivenValue = "Pin eccentricity (E)";
                nParaMissing.CalculatedValue = " ";
                InputValidationList.Add(nParaMissing);
            }

            // Web width B uses the same positive-only rule as web thickness W.
            if (dWebWidth <= 0)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Geometry data";
                nParaMissing.Status = "Missing input";
                nParaMissing.GivenValue = "Web width (B)*";
                nParaMissing.CalculatedValue = " ";
                InputValidationList.Add(nParaMissing);
            }

            // Oil bore diameters are checked only for four-stroke engines, and only for negative
            // values. A diameter of 0 passes.
            if (isFourStroke)
            {
                if (dCrankpinOilholeDiameter < 0)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Geometry data";
                    nParaMissing.Status = "Missing input";
                    nParaMissing.GivenValue = "Diam. of oil bore in crankpin (DO)";
                    nParaMissing.CalculatedValue = " ";
                    InputValidationList.Add(nParaMissing);
                }
                // The journal oil bore DOG is checked only for a four-stroke engine with a
                // SolidForged crankshaft. Semi-built four-stroke shafts skip it.
                if (Model.Geometry.Type == Utility.CrankShaftType.SolidForged)
                {
                    if (dJournalOilholeDiameter < 0)
                    {
                        var nParaMissing = new ParameterList();
                        nParaMissing.ParameterName = "Geometry data";
                        nParaMissing.Status = "Missing input";
                        nParaMissing.GivenValue = "Diam. of oil bore in journal (DOG)";
                        nParaMissing.CalculatedValue = " ";
                        InputValidationList.Add(nParaMissing);
                    }
                }
            }

            // These shrink-fit checks run only for SemiBuilt crankshafts. DS, LS and the web
            // outside diameter must each be strictly positive.
            if (Model.Geometry.Type == Utility.CrankShaftType.SemiBuilt)
            {
                if (dDiameterShrinkfit <= 0)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Geometry data";
                    nParaMissing.Status = "Missing input";
                    nParaMissing.GivenValue = "Shrink diameter (DS)";
                    nParaMissing.CalculatedValue = " ";
                    InputValidationList.Add(nParaMissing);
                }

                if (dLengthShrinkfit <= 0)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Geometry data";
                    nParaMissing.Status = "Missing input";
                    nParaMissing.GivenValue = "Length of shrink-fit (LS)";
                    nParaMissing.CalculatedValue = " ";
                    InputValidationList.Add(nParaMissing);
                }

                if (dDiameterWeb <= 0)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Geometry data";
                    nParaMissing.Status = "Missing input";
                    nParaMissing.GivenValue = "Outside diameter of web (2X) or (DA), see fig. 8";
                    nParaMissing.CalculatedValue = " ";
                    InputValidationList.Add(nParaMissing);
                }

                // Only an exact zero for y is reported. Any non-zero value, including a negative
                // one, passes this check.
                if (dDistanceBetweenAdjacentBearings == 0)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Geometry data";
                    nParaMissing.Status = "Missing input";
                    nParaMissing.GivenValue = "Distance between adjacent generating lines of journal and pin (y)";
                    nParaMissing.CalculatedValue = " ";
                    InputValidationList.Add(nParaMissing);
                }

                // The slip safety factor must be at least 2. For example, 1.8 is flagged with
                // "1.8" shown as the value, while 2.0 passes.
                if (dSafetyAgainstSlipping < 2)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Geometry data";
                    nParaMissing.Status = "Out of range";
                    nParaMissing.GivenValue = "Safety factor against slipping (SR)";
                    nParaMissing.CalculatedValue = dSafetyAgainstSlipping.ToString();
                    InputValidationList.Add(nParaMissing);
                }
                // The friction coefficient must lie in (0, 0.2]. A value of 0.2 passes, 0.25 is
                // flagged, and 0 is flagged. The raw value is shown unrounded.
                if (dFrictionCoefficient > 0.2 || dFrictionCoefficient <= 0)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Geometry data";
                    nParaMissing.Status = "Out of range";
                    nParaMissing.GivenValue = "Coefficient of static friction (μ)";
                    nParaMissing.CalculatedValue = dFrictionCoefficient.ToString();
                    InputValidationList.Add(nParaMissing);
                }
            }

            // The crankpin oil bore position must lie in [0, 40). A value of exactly 40 is
            // flagged. The shown value comes from the model quantity through CalculationContext,
            // not from dPSIH.
            if (dPSIH < 0 || dPSIH >= 40)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Geometry data";
                nParaMissing.Status = "Out of range";
                nParaMissing.GivenValue = "Angular position of crankpin oil bore";
                nParaMissing.CalculatedValue = CalculationContext.GetFullUnitName(Model.Geometry.PSIH);
                InputValidationList.Add(nParaMissing);
            }

            // The crankpin oil hole deviation must lie in [0, 25). A value of exactly 25 is
            // flagged here.
            if (dPhiH < 0 || dPhiH >= 25)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Geometry data";
                nParaMissing.Status = "Out of range";
                nParaMissing.GivenValue = "Angular deviation of crankpin oil hole";
                nParaMissing.CalculatedValue = CalculationContext.GetFullUnitName(Model.Geometry.PhiH);
                InputValidationList.Add(nParaMissing);
            }

            // The journal oil bore position uses the same [0, 40) range as the crankpin position.
            if (dPSIG < 0 || dPSIG >= 40)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Geometry data";
                nParaMissing.Status = "Out of range";
                nParaMissing.GivenValue = "Angular position of journal oil bore";
                nParaMissing.CalculatedValue = CalculationContext.GetFullUnitName(Model.Geometry.PSIG);
                InputValidationList.Add(nParaMissing);
            }

            if (dPhiG < 0 || dPhiG > 25)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Geometry data";
                nParaMissing.Status = "Out of range";
                nParaMissing.GivenValue = "Angular deviation of journal oil hole";
                nParaMissing.CalculatedValue = CalculationContext.GetFullUnitName(Model.Geometry.PhiG);
                InputValidationList.Add(nParaMissing);
            }

            // The s ratios have only an upper limit of 0.5, and a NaN value skips the check. The
            // shown value is rounded to two decimals. For example, 0.537 shows as "0.54", and
            // 0.503 is flagged yet shows as "0.5".
            if (!double.IsNaN(Model.Ds_range_CIMAC) && Model.Ds_range_CIMAC > 0.5)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Geometry data";
                nParaMissing.Status = "Out of range";
                nParaMissing.GivenValue = "IACS s";
                nParaMissing.CalculatedValue = Math.Round(Model.Ds_range_CIMAC, 2).ToString();
                InputValidationList.Add(nParaMissing);
            }

            // The MELVENIX s ratio gets the same test as the IACS one and its own row. Both rows
            // can appear together.
            if (!double.IsNaN(Model.Ds_range_MELVENIX) && Model.Ds_range_MELVENIX > 0.5)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Geometry data";
                nParaMissing.Status = "Out of range";
                nParaMissing.GivenValue = "MELVENIX s";
                nParaMissing.CalculatedValue = Math.Round(Model.Ds_range_MELVENIX, 2).ToString();
                InputValidationList.Add(nParaMissing);
            }

            // The w ratio must lie between 0.2 and 0.8, with both ends accepted. The IACS value
            // and the MELVENIX value are checked separately, so each can produce its own row.
            if (!double.IsNaN(Model.Dw_range_CIMAC))
            {
                // Both ends are inclusive, so 0.2 and 0.8 pass. For example, 0.85 is flagged and
                // shown as "0.85", and 0.19 is flagged and shown as "0.19".
                if (Model.Dw_range_CIMAC < 0.2 || Model.Dw_range_CIMAC > 0.8)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Geometry data";
                    nParaMissing.Status = "Out of range";
                    nParaMissing.GivenValue = "IACS w";
                    nParaMissing.CalculatedValue = Math.Round(Model.Dw_range_CIMAC, 2).ToString();
                    InputValidationList.Add(nParaMissing);
                }
            }

            if (!double.IsNaN(Model.Dw_range_MELVENIX))
            {
                if (Model.Dw_range_MELVENIX < 0.2 || Model.Dw_range_MELVENIX > 0.8)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Geometry data";
                    nParaMissing.Status = "Out of range";
                    nParaMissing.GivenValue = "MELVENIX w";
                    nParaMissing.CalculatedValue = Math.Round(Model.Dw_range_MELVENIX, 2).ToString();
                    InputValidationList.Add(nParaMissing);
                }
            }

            // The b ratio must lie in [1.1, 2.2]. As with the other ratios, NaN produces no row,
            // and the IACS and MELVENIX values are tested one after the other.
            if (!double.IsNaN(Model.Db_range_CIMAC))
            {
                if (Model.Db_range_CIMAC < 1.1 || Model.Db_range_CIMAC > 2.2)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Geometry data";
                    nParaMissing.Status = "Out of range";
                    nParaMissing.GivenValue = "IACS b";
                    nParaMissing.CalculatedValue = Math.Round(Model.Db_range_CIMAC, 2).ToString();
                    InputValidationList.Add(nParaMissing);
                }
            }

            if (!double.IsNaN(Model.Db_range_MELVENIX))
            {
                if (Model.Db_range_MELVENIX < 1.1 || Model.Db_range_MELVENIX > 2.2)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Geometry data";
                    nParaMissing.Status = "Out of range";
                    nParaMissing.GivenValue = "MELVENIX b";
                    nParaMissing.CalculatedValue = Math.Round(Model.Db_range_MELVENIX, 2).ToString();
                    InputValidationList.Add(nParaMissing);
                }
            }

            // The r ratio must lie in [0.03, 0.13]. Rounding can hide the reason for a row: 0.134
            // is flagged but shows as "0.13".
            if (!double.IsNaN(Model.DRCrankpinFillet_CIMAC))
            {
                if (Model.DRCrankpinFillet_CIMAC < 0.03 || Model.DRCrankpinFillet_CIMAC > 0.13)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Geometry data";
                    nParaMissing.Status = "Out of range";
                    nParaMissing.GivenValue = "IACS r";
                    nParaMissing.CalculatedValue = Math.Round(Model.DRCrankpinFillet_CIMAC, 2).ToString();
                    InputValidationList.Add(nParaMissing);
                }
            }

            if (!double.IsNaN(Model.DRCrankpinFillet_MELVENIX))
            {
                if (Model.DRCrankpinFillet_MELVENIX < 0.03 || Model.DRCrankpinFillet_MELVENIX > 0.13)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Geometry data";
                    nParaMissing.Status = "Out of range";
                    nParaMissing.GivenValue = "MELVENIX r";
                    nParaMissing.CalculatedValue = Math.Round(Model.DRCrankpinFillet_MELVENIX, 2).ToString();
                    InputValidationList.Add(nParaMissing);
                }
            }

            if (!double.IsNaN(Model.DdG_range_CIMAC))
            {
                if (Model.DdG_range_CIMAC < 0 || Model.DdG_range_CIMAC > 0.8)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Geometry data";
                    nParaMissing.Status = "Out of range";
                    nParaMissing.GivenValue = "IACS dG";
                    nParaMissing.CalculatedValue = Math.Round(Model.DdG_range_CIMAC, 2).ToString();
                    InputValidationList.Add(nParaMissing);
                }
            }

            if (!double.IsNaN(Model.DdG_range_MELVENIX))
            {
                if (Model.DdG_range_MELVENIX < 0 || Model.DdG_range_MELVENIX > 0.8)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Geometry data";
                    nParaMissing.Status = "Out of range";
                    nParaMissing.GivenValue = "MELVENIX dG";
                    nParaMissing.CalculatedValue = Math.Round(Model.DdG_range_MELVENIX, 2).ToString();
                    InputValidationList.Add(nParaMissing);
                }
            }

            // The crankpin bore ratio dH uses the same [0, 0.8] range as dG.
            if (!double.IsNaN(Model.DdH_range_CIMAC))
            {
                if (Model.DdH_range_CIMAC < 0 || Model.DdH_range_CIMAC > 0.8)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Geometry data";
                    nParaMissing.Status = "Out of range";
                    nParaMissing.GivenValue = "IACS dH";
                    nParaMissing.CalculatedValue = Math.Round(Model.DdH_range_CIMAC, 2).ToString();
                    InputValidationList.Add(nParaMissing);
                }
            }

            if (!double.IsNaN(Model.DdH_range_MELVENIX))
            {
                if (Model.DdH_range_MELVENIX < 0 || Model.DdH_range_MELVENIX > 0.8)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Geometry data";
                    nParaMissing.Status = "Out of range";
                    nParaMissing.GivenValue = "MELVENIX dH";
                    nParaMissing.CalculatedValue = Math.Round(Model.DdH_range_MELVENIX, 2).ToString();
                    InputValidationList.Add(nParaMissing);
                }
            }

            // The oil bore ratio dO is checked only when the shaft is not semi-built. Its range
            // [0, 0.2] is much tighter than the bore ratios above.
            if (!isSemiBuilt)
            {
                if (!double.IsNaN(Model.DdO_range_CIMAC))
                {
                    if (Model.DdO_range_CIMAC < 0 || Model.DdO_range_CIMAC > 0.2)
                    {
                        var nParaMissing = new ParameterList();
                        nParaMissing.ParameterName = "Geometry data";
                        nParaMissing.Status = "Out of range";
                        nParaMissing.GivenValue = "IACS dO";
                        nParaMissing.CalculatedValue = Math.Round(Model.DdO_range_CIMAC, 2).ToString();
                        InputValidationList.Add(nParaMissing);
                    }
                }

                if (!double.IsNaN(Model.DdO_range_MELVENIX))
                {
                    if (Model.DdO_range_MELVENIX < 0 || Model.DdO_range_MELVENIX > 0.2)
                    {
                        var nParaMissing = new ParameterList();
                        nParaMissing.ParameterName = "Geometry data";
                        nParaMissing.Status = "Out of range";
                        nParaMissing.GivenValue = "MELVENIX dO";
                        nParaMissing.CalculatedValue = Math.Round(Model.DdO_range_MELVENIX, 2).ToString();
                        InputValidationList.Add(nParaMissing);
                    }
                }
            }

            double density;
            // The first lower bound for RG is 0.015 times DG. For example, with DG = 400 this
            // bound is 6.
            density = 0.015 * dJournalDiameter;
            double filletradius;
            // The second lower bound is half the difference between DS and DG. With DS = 500 and
            // DG = 400 it is 50. When DS is not larger than DG, the bound is zero or negative, so
            // only the first bound can trigger.
            filletradius = 0.5 * (dDiameterShrinkfit - dJournalDiameter);

            // RG must meet both bounds. With the numbers above, RG = 30 passes the bound of 6 but
            // fails the bound of 50, so one row is added.
            if (dJournalFilletRadius < density || dJournalFilletRadius < filletradius)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Geometry data";
                nParaMissing.Status = "Out of range";
                nParaMissing.GivenValue = "Fillet radius (RG)";
                nParaMissing.CalculatedValue = CalculationContext.GetFullUnitName(Model.Geometry.JournalFilletRadius);
                InputValidationList.Add(nParaMissing);
            }

            // Each of the four tensile and yield strengths is flagged when below 250. The shown
            // value is the model quantity formatted by CalculationContext, not the d-prefixed
            // field.
            if (dSigmaBCrankpin < 250)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Material data";
                nParaMissing.Status = "Out of range";
                nParaMissing.GivenValue = "Crankpin Minimum tensile strength";
                nParaMissing.CalculatedValue = CalculationContext.GetFullUnitName(Model.Material.SigmaBCrankpin);
                InputValidationList.Add(nParaMissing);
            }

            if (dSigmaBJournal < 250)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Material data";
                nParaMissing.Status = "Out of range";
                nParaMissing.GivenValue = "Journal Minimum tensile strength";
                nParaMissing.CalculatedValue = CalculationContext.GetFullUnitName(Model.Material.SigmaBJournal);
                InputValidationList.Add(nParaMissing);
            }

            if (dSigmaYCrankpin < 250)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Material data";
                nParaMissing.Status = "Out of range";
                nParaMissing.GivenValue = "Crankpin Minimum yield strength";
                nParaMissing.CalculatedValue = CalculationContext.GetFullUnitName(Model.Material.SigmaYCrankpin);
                InputValidationList.Add(nParaMissing);
            }

            if (dSigmaYJournal < 250)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Material data";
                nParaMissing.Status = "Out of range";
                nParaMissing.GivenValue = "Journal Minimum yield strength";
                nParaMissing.CalculatedValue = CalculationContext.GetFullUnitName(Model.Material.SigmaYJournal);
                InputValidationList.Add(nParaMissing);
            }

            // The crank web yield strength is checked only for SemiBuilt crankshafts, with the
            // same threshold of 250.
            if (Model.Geometry.Type == Utility.CrankShaftType.SemiBuilt && dSigmaYWeb < 250)
            {
                var nParaMissing = new ParameterList();
                nParaMissing.ParameterName = "Material data";
                nParaMissing.Status = "Out of range";
                nParaMissing.GivenValue = "Crank Web Minimum yield strength";
                nParaMissing.CalculatedValue = CalculationContext.GetFullUnitName(Model.Material.SigmaYWeb);
                InputValidationList.Add(nParaMissing);

            }
            // The stress factors and roughness factors are required under the same condition as
            // Mrot: MELVENIX is selected, or IACS is not. Only an exact zero is treated as not entered,
            // and the zero is shown in the value column.
            if (Model.IsMELVENIX || !Model.IsIACS)
            {
                if (dKb == 0)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Material data";
                    nParaMissing.Status = "Missing input";
                    nParaMissing.GivenValue = "Influence on web fillet, bending (Kb)";
                    nParaMissing.CalculatedValue = dKb.ToString();
                    InputValidationList.Add(nParaMissing);
                }

                if (dKt == 0)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Material data";
                    nParaMissing.Status = "Missing input";
                    nParaMissing.GivenValue = "Influence on web fillet, torsion (Kt)";
                    nParaMissing.CalculatedValue = dKt.ToString();
                    InputValidationList.Add(nParaMissing);
                }

                if (dKh == 0)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Material data";
                    nParaMissing.Status = "Missing input";
                    nParaMissing.GivenValue = "Influence on oil hole, bending (Kh)";
                    nParaMissing.CalculatedValue = dKh.ToString();
                    InputValidationList.Add(nParaMissing);
                }

                // The roughness factors are flagged at exactly 0 or above 1. A factor of 1.0
                // passes and 1.05 is flagged. The raw value is shown unrounded.
                if (dRoughnessFactorOilHole == 0 || dRoughnessFactorOilHole > 1)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Material data";
                    nParaMissing.Status = "Missing input";
                    nParaMissing.GivenValue = "Surface roughness factor (oil hole)";
                    nParaMissing.CalculatedValue = dRoughnessFactorOilHole.ToString();
                    InputValidationList.Add(nParaMissing);
                }

                if (dRoughnessFactorFillet == 0 || dRoughnessFactorFillet > 1)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Material data";
                    nParaMissing.Status = "Missing input";
                    nParaMissing.GivenValue = "Surface roughness factor (fillet)";
                    nParaMissing.CalculatedValue = dRoughnessFactorFillet.ToString();
                    InputValidationList.Add(nParaMissing);
                }
            }

            // The hardening and fatigue-strength checks below run only when subsurface fatigue is
            // marked relevant. Otherwise none of them adds a row.
            if (Model.Material.IsSubsurfaceFatigueRelevant == true)
            {
                if (Model.Material.SurfaceHardening == Utility.SurfaceHardening.InductionHardening)
                {
                    // For induction hardening, a residual-stress reduction below 20 is flagged.
                    // The value is shown with a percent sign, so 15 appears as "15%".
                    if (dSubsurfaceStrengthReductionResidualStress < 20)
                    {
                        var nParaMissing = new ParameterList();
                        nParaMissing.ParameterName = "Material data";
                        nParaMissing.Status = "Out of range";
                        nParaMissing.GivenValue = "Reduce subsurface fatigue strength due to tensile residual stress";
                        nParaMissing.CalculatedValue = dSubsurfaceStrengthReductionResidualStress.ToString() + "%";
                        InputValidationList.Add(nParaMissing);
                    }

                    // The hardness-drop reduction is checked only when WithHardnessDrop is true. A
                    // value below 15 is flagged.
                    if (Model.Material.WithHardnessDrop == true && dSubsurfaceStrengthReductionHardnessDrop < 15)
                    {
                        var nParaMissing = new ParameterList();
                        nParaMissing.ParameterName = "Material data";
                        nParaMissing.Status = "Out of range";
                        nParaMissing.GivenValue = "Reduce subsurface fatigue strength due to hardness drop";
                        nParaMissing.CalculatedValue = dSubsurfaceStrengthReductionHardnessDrop.ToString() + "%";
                        InputValidationList.Add(nParaMissing);
                    }
                }

                if (Model.Material.SurfaceHardening == Utility.SurfaceHardening.NitridingGas)
                {
                    // For gas nitriding, each surface hardness below 600 is flagged, but only when
                    // its matching flag (IsHVCrankPin or IsHVJournal) is set. The value is shown
                    // with "HV" appended.
                    if (Model.Material.HVH < 600 && Model.Material.IsHVCrankPin)
                    {
                        var nParaMissing = new ParameterList();
                        nParaMissing.ParameterName = "Material data";
                        nParaMissing.Status = "Out of range";
                        nParaMissing.GivenValue = "Surface hardness, pin";
                        nParaMissing.CalculatedValue = Model.Material.HVH.ToString() + "HV";
                        InputValidationList.Add(nParaMissing);
                    }
                    if (Model.Material.HVG < 600 && Model.Material.IsHVJournal)
                    {
                        var nParaMissing = new ParameterList();
                        nParaMissing.ParameterName = "Material data";
                        nParaMissing.Status = "Out of range";
                        nParaMissing.GivenValue = "Surface hardness, journal";
                        nParaMissing.CalculatedValue = Model.Material.HVG.ToString() + "HV";
                        InputValidationList.Add(nParaMissing);
                    }

                    // This condition repeats the two tests above combined with OR, so exactly one
                    // explanatory row is added whether the pin, the journal or both fail. A full
                    // failure therefore gives three rows in total.
                    if ((Model.Material.HVH < 600 && Model.Material.IsHVCrankPin) || (Model.Material.HVG < 600 && Model.Material.IsHVJournal))
                    {
                        var nParaMissing = new ParameterList();
                        nParaMissing.ParameterName = "Fatigue strength data";
                        nParaMissing.Status = "Missing input";
                        nParaMissing.GivenValue = "For Nitriding treatment, the empirical formula to calculate the surface fatigue strength is not valid for surface hardness < 600HV.";
                        nParaMissing.CalculatedValue = "-";
                        InputValidationList.Add(nParaMissing);
                    }

                }

                // When the material is neither induction nor nitride treated and the fatigue
                // strength is not entered by hand, a row asks for a self-defined fatigue strength.
                // The value column shows "-".
                if (!Model.IsInductionOrNitrideTreated && !IsFatigueStrengthManualInput)
                {
                    var nParaMissing = new ParameterList();
                    nParaMissing.ParameterName = "Fatigue strength data";
                    nParaMissing.Status = "Missing input";
                    nParaMissing.GivenValue = "For cold forming treatment fatigue strength should be self-defined.";
                    nParaMissing.CalculatedValue = "-";
                    InputValidationList.Add(nParaMissing);
                }
            }
        }
    }
}
