/*
 * Writes the hull girder target loads of one load condition into the GRAPI XML model, copies ship
 * length settings into the hull girder load adjuster, and builds the JavaScript sea and deck
 * pressure function for a load case. Targets go out in two layouts.
 * AddLoadConditionHglaTargetsToXML_hglaAdjuster adds a per-load-case record under the first
 * HullGirderLoadAdjuster of the first system. AddLoadConditionHglaTargetsToXML_Classic adds a
 * TargetValuesTank block to _xmlCurrentLC. Both read target strings through
 * ParsePositionsAndTargetsString into parallel position and value lists, and convert positions,
 * forces and moments with xGLOBALtoXML, forceRULEtoXML and momentRULEtoXML. The classic and
 * pressure methods write into whatever load condition _xmlCurrentLC refers to at the time of the
 * call, so it has to point at the right load condition first.
 */
using System;
using System.Collections.Generic;
using GRAPI;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.ShipRules.Common;


namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {


        /// <summary>
        /// Adds one hglaloadcasedata record named lcName, creating the adjuster and its load-case
        /// container on first use. Each call appends a new record, so calling it twice for the same
        /// lcName gives two records. It throws when the wave bending moment changes sign between
        /// the bulkheads. When the bulkheads were not found it only logs and writes nothing.
        /// </summary>
        private void AddLoadConditionHglaTargetsToXML_hglaAdjuster(
            string lcName, 
            bool trvBHDsOK, 
            CLoadCondition csisLC, 
            double xFwdBhd, 
            double xAftBhd,
            HSRMomentCorrectionEnum adjustVBM,
            HSRShearForceCorrectionEnum adjustVSF, 
            HSRMomentCorrectionEnum adjustHBM,
            HSRMomentCorrectionEnum adjustTM,
            double targetVSFAftPos,
            double targetVSFAftNeg,
            double targetVSFFwdPos,
            double targetVSFFwdNeg,
            TargetCalculationPositionEnumVBM targetCalcPosVBM, 
            TargetCalculationPositionEnumHBM targetCalcPosHBM, 
            TargetTMPositionEnum targetCalcPosTM, 
            string targetVBMstr, 
            string targetHBMstr, 
            string targetTMstr)
        {
            // No exception is raised here: the errors are logged and the method returns without
            // adding a record, so the caller carries on with the next load condition.
            if (!trvBHDsOK)
            {
                LogFileText("ERROR: Calculation of longitudinal positions for target hull girder loads failed (was not able to find the transverse bulkhead positions for the mid-hold/tank).", 0);
                LogFileText("Please check the transverse bulkhead positions.", 0);
            }
            else
            {
                // The first existing adjuster is reused, so every load condition collects under a
                // single adjuster; a new one is appended only when none exists yet.
                SystemType system = _GRAPIRoot.System2.First;
                GRAPI.HullGirderLoadAdjusterType hglaAdjuster = null;
                if (system.HullGirderLoadAdjuster.Count > 0)
                    hglaAdjuster = system.HullGirderLoadAdjuster.First;
                else
                    hglaAdjuster = system.HullGirderLoadAdjuster.Append();

                // The load cases always go into the container at index 0; a container is appended
                // only when there is none.
                GRAPI.hglaloadcasesType loadCases = null;
                if (hglaAdjuster.hglaloadcases.Count > 0)
                    loadCases = hglaAdjuster.hglaloadcases[0];
                else
                    loadCases = hglaAdjuster.hglaloadcases.Append();

                // A new record is appended on every call, before any check below, so a later throw
                // still leaves this record in the container with only its name and bulkhead
                // positions set.
                GRAPI.hglaloadcasedataType hglaLoadCase = loadCases.hglaloadcasedata.Append();

                // Get/set load condition parameters
                hglaLoadCase.loadcasename.Value = lcName;
                // Both bulkhead positions are stored in XML coordinates and are the same positions
                // the wave moments below are evaluated at.
                hglaLoadCase.afttargetbhd.Value = xGLOBALtoXML(xAftBhd);
                hglaLoadCase.fwdtargetbhd.Value = xGLOBALtoXML(xFwdBhd);
                // Wave bending moments at both bulkheads are converted to XML units before the
                // sign test, so the comparison and the hog/sag choice use the written values.
                double VerticalWaveBendingMomentAtXAftBhd = momentRULEtoXML(GetVerticalWaveBendingMoment(xAftBhd));
                double VerticalWaveBendingMomentAtXFwdBhd = momentRULEtoXML(GetVerticalWaveBendingMoment(xFwdBhd));
                // A negative product means opposite signs, e.g. -2.0e5 * 1.5e5 < 0, which logs an
                // error and throws. A zero at either bulkhead gives a product of 0 and passes.
                if ((VerticalWaveBendingMomentAtXAftBhd * VerticalWaveBendingMomentAtXFwdBhd) < 0)
                {
                    string strEr1 = String.Format("{0}: Dynamic wave loads have different sign between aft- and fwd- target bulkhead position.", lcName);
                    LogFileNewLine(2);
                    LogFileHeader1("Error creating HGLA target values:", 1);
                    LogFileText("ERROR", strEr1, "", 2);
                    throw new Exception(strEr1);
                }
                // Hog or sag is decided from the aft value alone: a negative value gives "hog",
                // while zero or a positive value gives "sag", written as the lowercased enum name.
                hglaLoadCase.hogsagwbm.Value = VerticalWaveBendingMomentAtXAftBhd < 0 ? HSRHogSagEnum.Hog.ToString().ToLower() : HSRHogSagEnum.Sag.ToString().ToLower();

                // Get/set target parameters
                hglaLoadCase.adjustvbm.Value = adjustVBM.ToString().ToLower();
                // The four adjust flags are stored as lowercased enum names, whatever the flag
                // value, including "no".
                hglaLoadCase.adjustvsf.Value = adjustVSF.ToString().ToLower();
                hglaLoadCase.adjusthbm.Value = adjustHBM.ToString().ToLower();
                hglaLoadCase.adjusttm.Value = adjustTM.ToString().ToLower();

                // Both the VBM target and its calculation position are written only when adjustVBM
                // is Yes; otherwise the record has no targetvbm element at all.
                if (adjustVBM == HSRMomentCorrectionEnum.Yes)
                {
                    List<double> xPositionsFromFP = new List<double>();
                    List<double> targetVBMFX = new List<double>();

                    hglaLoadCase.calculationpositiontargetvbm.Value = targetCalcPosVBM.ToString().ToLower();

                    // Table form: the string holds several positions and values.
                    // ParsePositionsAndTargetsString fills the two lists in parallel, and the loop
                    // indexes the value list by the position count, so both lists must have the
                    // same length.
                    if (targetCalcPosVBM == TargetCalculationPositionEnumVBM.AtAllWFandBHDPositions)
                    {
                        // The chained appends create the nested targetvbm, table and
                        // target_bending_moment elements in one step; rows are then added under
                        // the innermost one.
                        GRAPI.target_bending_momentType target_bending_moment = hglaLoadCase.targetvbm.Append().target_bending_moment_table.Append().target_bending_moment.Append();

                        ParsePositionsAndTargetsString(targetVBMstr, xPositionsFromFP, targetVBMFX);

                        for (int i = 0; i < xPositionsFromFP.Count; i++)
                        {
                            GRAPI.TargetBendingMomentRowType row = target_bending_moment.row.Append();
                            // Each row pairs one parsed position, converted with xGLOBALtoXML,
                            // with the value at the same index.
                            row.distance_from_ap.Value = xGLOBALtoXML(xPositionsFromFP[i]);
                            row.target_bending_moment.Value = momentRULEtoXML(targetVBMFX[i]);
                        }
                    }
                    else // single constant 
                    {
                        // Constant form: the whole target string is read as a single number by
                        // ConvertStringToDouble.
                        GRAPI.TargetBendingMomentConstantType target_bending_moment_constant = hglaLoadCase.targetvbm.Append().target_bending_moment_constant.Append();

                        double dTargetVBMFX = FEMCommands_Parent.ConvertStringToDouble(targetVBMstr);
                        target_bending_moment_constant.target_bending_moment.Value = momentRULEtoXML(dTargetVBMFX);
                    }


                }

                // The four shear force targets are written for every record, also when adjustVSF
                // is No.
                hglaLoadCase.targetvsfaftplus.Value = forceRULEtoXML(targetVSFAftPos);
                hglaLoadCase.targetvsfaftminus.Value = forceRULEtoXML(targetVSFAftNeg);
                hglaLoadCase.targetvsffwdplus.Value = forceRULEtoXML(targetVSFFwdPos);
                hglaLoadCase.targetvsffwdminus.Value = forceRULEtoXML(targetVSFFwdNeg);
                // "calculate" is the default. It becomes "aftbhd" or "fwdbhd" only when adjustVSF
                // is not No and the load condition names the aft or forward bulkhead. A Calculate
                // bulkhead, or adjustVSF No, keeps "calculate".
                string strCalcPosTargetVSF = "calculate";
                if (adjustVSF != HSRShearForceCorrectionEnum.No)
                {
                    switch (GetCSISLoadConditionTargetSFBulkhead(csisLC))
                    {
                        case TargetSFBulkheadEnum.Aft:
                            strCalcPosTargetVSF = "aftbhd";
                            break;
                        case TargetSFBulkheadEnum.Forward:
                            strCalcPosTargetVSF = "fwdbhd";
                            break;
                    }
                }
                hglaLoadCase.applicationpositiontargetvsf.Value = strCalcPosTargetVSF;

                // Unlike VBM, the targethbm element and its calculation position are written for
                // every record, so the zero constant below has a parent to go into.
                GRAPI.ITargetBendingMomentType targethbm = hglaLoadCase.targethbm.Append();
                hglaLoadCase.calculationpositiontargethbm.Value = targetCalcPosHBM.ToString().ToLower();

                if (adjustHBM == HSRMomentCorrectionEnum.Yes)
                {
                    List<double> xPositionsFromFP = new List<double>();
                    List<double> targetHBMMZ = new List<double>();

                    if (targetCalcPosHBM == TargetCalculationPositionEnumHBM.AtAllWFandBHDPositions)
                    {
                        GRAPI.target_bending_momentType target_bending_moment = targethbm.target_bending_moment_table.Append().target_bending_moment.Append();

                        ParsePositionsAndTargetsString(targetHBMstr, xPositionsFromFP, targetHBMMZ);

                        for (int i = 0; i < xPositionsFromFP.Count; i++)
                        {
                            GRAPI.TargetBendingMomentRowType row = target_bending_moment.row.Append();
                            row.distance_from_ap.Value = xGLOBALtoXML(xPositionsFromFP[i]);
                            row.target_bending_moment.Value = momentRULEtoXML(targetHBMMZ[i]);
                        }
                    }
                    else
                    {

                        // single constant 
                        GRAPI.TargetBendingMomentConstantType target_bending_moment_constant = targethbm.target_bending_moment_constant.Append();
                        // The whole HBM string is read as one number for the constant target.
                        double dTargetVBM_MZ = FEMCommands_Parent.ConvertStringToDouble(targetHBMstr);
                        target_bending_moment_constant.target_bending_moment.Value = momentRULEtoXML(dTargetVBM_MZ);
                    }
                }
                else
                {
                    // if HBM target not adjusted, there should still be a constant HBM target load on each 
                    // load condition, equal to zero.
                    GRAPI.TargetBendingMomentConstantType target_bending_moment_constant = targethbm.target_bending_moment_constant.Append();
                    // Zero needs no unit conversion, so it is written directly.
                    target_bending_moment_constant.target_bending_moment.Value = 0.0;
                }

                // The torsional target, its calculation position and its application position are
                // written only when adjustTM is Yes.
                if (adjustTM == HSRMomentCorrectionEnum.Yes)
                {

                    List<double> xPositionsFromFP = new List<double>();
                    List<double> TorsionalTargets = new List<double>();

                    hglaLoadCase.calculationpositiontargettm.Value = targetCalcPosTM.ToString().ToLower();

                    // Calculate means a table of positions and moments parsed from targetTMstr;
                    // any other position setting gives a single constant plus an application
                    // position.
                    if (targetCalcPosTM == TargetTMPositionEnum.Calculate)
                    {
                        GRAPI.target_bending_momentType target_bending_moment = hglaLoadCase.targettm.Append().target_bending_moment_table.Append().target_bending_moment.Append();

                        ParsePositionsAndTargetsString(targetTMstr, xPositionsFromFP, TorsionalTargets);

                        for (int i = 0; i < xPositionsFromFP.Count; i++)
                        {
                            GRAPI.TargetBendingMomentRowType row = target_bending_moment.row.Append();
                            row.distance_from_ap.Value = xGLOBALtoXML(xPositionsFromFP[i]);
                            row.target_bending_moment.Value = momentRULEtoXML(TorsionalTargets[i]);
                        }
                    }
                    else
                    {

                        // The application position from the CSIS load condition is the fallback
                        // used when GetTargetCalcPosTM returns no position.
                        double applicationPositionTargetTM = GetCSISLoadConditionApplicationPositionTargetTM(csisLC);

                        GetTargetCalcPosTM(csisLC, xPositionsFromFP);
                        // The first position from GetTargetCalcPosTM wins. For example, a list
                        // starting with 120.5 writes xGLOBALtoXML(120.5), while an empty list
                        // writes the converted applicationPositionTargetTM.
                        if (xPositionsFromFP.Count > 0)
                        {
                            hglaLoadCase.applicationpositiontargettm.Value = xGLOBALtoXML(xPositionsFromFP[0]);
                        }
                        else
                        {
                            hglaLoadCase.applicationpositiontargettm.Value = xGLOBALtoXML(applicationPositionTargetTM);
                        }

                        // single constant 
                        GRAPI.TargetBendingMomentConstantType target_bending_moment_constant = hglaLoadCase.targettm.Append().target_bending_moment_constant.Append();
                        // The whole TM string is read as one number for the constant torsional
                        // target.
                        double dTargetTorsionalMoment = FEMCommands_Parent.ConvertStringToDouble(targetTMstr);
                        target_bending_moment_constant.target_bending_moment.Value = momentRULEtoXML(dTargetTorsionalMoment);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the targets as a new TargetValuesTank block on _xmlCurrentLC. The block holds
        /// four shear force entries, the VBM entries, one zero horizontal shear entry, the HBM
        /// entries and the torsional entries. Each entry carries a value, an x range and an
        /// ApplyTargetValue mode. Each call appends another block.
        /// </summary>
        private void AddLoadConditionHglaTargetsToXML_Classic(
            CLoadCondition csisLC, 
            double xFwdBhd, //in meter
            double xAftBhd, //in meter
            HSRMomentCorrectionEnum adjustVBM,
            HSRShearForceCorrectionEnum adjustVSF,
            HSRMomentCorrectionEnum adjustHBM,
            HSRMomentCorrectionEnum adjustTM, 
            double targetVSFAftPos,
            double targetVSFAftNeg, 
            double targetVSFFwdPos, 
            double targetVSFFwdNeg,
            TargetCalculationPositionEnum tagetCalcPosVBM, 
            TargetCalculationPositionEnum tagetCalcPosHBM, 
            TargetTMPositionEnum targetCalcPosTM,
            string targetVBMstr,
            string targetHBMstr,
            string targetTMstr)
        {
            // first grap the root. It contains the XSection. 
            GRAPI.TargetValuesTankType root = _xmlCurrentLC.TargetValuesTank.Append();

            // we need the bulkhead to target for SFY.
            TargetSFBulkheadEnum targetSfBulkhead = GetCSISLoadConditionTargetSFBulkhead(csisLC);

            // Add Target Shear Force
            //
            // per section  only 4 influences: +fwd, -fwd, +aft, -aft
            for (int targetValueId = 0; targetValueId <= 3; targetValueId++)
            {
                // Zero defaults only matter for the default case, which the 0..3 loop never
                // reaches.
                double targetForce = 0.0;
                double targetXPosition = 0.0;

                // "Never" remains for adjustVSF No, and for any bulkhead value the inner switch
                // does not list.
                string strTargetApplication = "Never";

                // With adjustVSF Yes, a Forward bulkhead sets slots 0 and 1 to "Always" and slots
                // 2 and 3 to "Never". Aft does the reverse, and Calculate sets all four to
                // "Calculate". OnlyIfTargetExceeded sets all four to "IfTargetExceeded" whatever
                // the bulkhead.
                switch (targetValueId)
                {
                    // Slots 0 and 1 sit at the forward bulkhead.
                    case 0: //fwd, positive  
                        targetForce = targetVSFFwdPos;
                        targetXPosition = xFwdBhd;
                        if (adjustVSF == HSRShearForceCorrectionEnum.Yes)
                            switch (targetSfBulkhead)
                            {
                                case TargetSFBulkheadEnum.Aft:
                                    strTargetApplication = "Never";
                                    break;
                                case TargetSFBulkheadEnum.Calculate:
                                    strTargetApplication = "Calculate";
                                    break;
                                case TargetSFBulkheadEnum.Forward:
                                    strTargetApplication = "Always";
                                    break;
                            }
                        else if (adjustVSF == HSRShearForceCorrectionEnum.OnlyIfTargetExceeded)
                            strTargetApplication = "IfTargetExceeded";
                        break;
                    // Same mode rules as slot 0, with the negative forward target.
                    case 1: //fwd, negative
                        targetForce = targetVSFFwdNeg;
                        targetXPosition = xFwdBhd;
                        if (adjustVSF == HSRShearForceCorrectionEnum.Yes)
                            switch (targetSfBulkhead)
                            {
                                case TargetSFBulkheadEnum.Aft:
                                    strTargetApplication = "Never";
                                    break;
                                case TargetSFBulkheadEnum.Calculate:
                                    strTargetApplication = "Calculate";
                                    break;
                                case TargetSFBulkheadEnum.Forward:
                                    strTargetApplication = "Always";
                                    break;
                            }
                        else if (adjustVSF == HSRShearForceCorrectionEnum.OnlyIfTargetExceeded)
                            strTargetApplication = "IfTargetExceeded";
                        break;
                    // Slots 2 and 3 sit at the aft bulkhead, so the Aft and Forward modes are
                    // swapped against slots 0 and 1.
                    case 2: //aft, positive
                        targetForce = targetVSFAftPos;
                        targetXPosition = xAftBhd;
                        if (adjustVSF == HSRShearForceCorrectionEnum.Yes)
                            switch (targetSfBulkhead) 
                            {
                                case TargetSFBulkheadEnum.Aft:
                                    strTargetApplication = "Always";
                                    break;
                                case TargetSFBulkheadEnum.Calculate:
                                    strTargetApplication = "Calculate";
                                    break;
                                case TargetSFBulkheadEnum.Forward:
                                    strTargetApplication = "Never";
                                    break;
                            }
                        else if (adjustVSF == HSRShearForceCorrectionEnum.OnlyIfTargetExceeded)
                            strTargetApplication = "IfTargetExceeded";
                        break;				
                    // Same mode rules as slot 2, with the negative aft target.
                    case 3: //aft, negative
                        targetForce = targetVSFAftNeg;
                        targetXPosition = xAftBhd;
                        if (adjustVSF == HSRShearForceCorrectionEnum.Yes)
                            switch (targetSfBulkhead)
                            {
                                case TargetSFBulkheadEnum.Aft:
                                    strTargetApplication = "Always";
                                    break;
                                case TargetSFBulkheadEnum.Calculate:
                                    strTargetApplication = "Calculate";
                                    break;
                                case TargetSFBulkheadEnum.Forward:
                                    strTargetApplication = "Never";
                                    break;
                            }
                        else if (adjustVSF == HSRShearForceCorrectionEnum.OnlyIfTargetExceeded)
                            strTargetApplication = "IfTargetExceeded";
                        break;				
                    default:
                        break;
                }

                // Each slot is a point target: x_min and x_max both hold the slot's bulkhead
                // position, and TargetValueRange is "False".
                GRAPI.ForceTargetValueTankType shearTv = root.ShearForce_Nxz.Append();

                shearTv.F_c.Value = forceRULEtoXML(targetForce);
                shearTv.TargetValueRange.Value = "False";
                shearTv.x_min.Value = xGLOBALtoXML(targetXPosition);
                shearTv.x_max.Value = xGLOBALtoXML(targetXPosition);
                shearTv.ApplyTargetValue.Value = strTargetApplication;

                // M_wv_LC holds the wave bending moment at the slot's own bulkhead, so slots 0 and
                // 1 use xFwdBhd and slots 2 and 3 use xAftBhd.
                shearTv.M_wv_LC.Value = momentRULEtoXML(GetVerticalWaveBendingMoment(targetXPosition));
            }

            //
            //Add Target Vertical Bending Moment
            //
            if (tagetCalcPosVBM == TargetCalculationPositionEnum.AtAllWFandBHDPositions)
            {
                // multiple values applied in loop. 
                List<double> xPositionsFromFP = new List<double>();
                // The two lists are filled in parallel by ParsePositionsAndTargetsString, and the
                // loop relies on equal lengths.
                List<double> targetVBMFX = new List<double>();
                ParsePositionsAndTargetsString(targetVBMstr, xPositionsFromFP, targetVBMFX);

                for (int i = 0; i < xPositionsFromFP.Count; i++)
                {
                    // Each position gets its own point entry, with x_min and x_max both at that
                    // position.
                    double fc = targetVBMFX[i];
                    double x = xPositionsFromFP[i];

                    GRAPI.ForceTargetValueTankType vbmTargetVal = root.BendingMoment_Mxy.Append();

                    // The VBM sign is flipped before writing, e.g. a parsed 3.0e6 is written as
                    // momentRULEtoXML(-3.0e6). HBM and TM values below are written without this
                    // flip.
                    vbmTargetVal.F_c.Value = momentRULEtoXML(-1 * fc);
                    vbmTargetVal.TargetValueRange.Value = "False";
                    vbmTargetVal.x_min.Value = xGLOBALtoXML(x);
                    vbmTargetVal.x_max.Value = xGLOBALtoXML(x);

                    // Only No and Yes are mapped. Any other adjustVBM value leaves
                    // ApplyTargetValue unset on the entry.
                    switch (adjustVBM)
                    {
                        case HSRMomentCorrectionEnum.No:
                            vbmTargetVal.ApplyTargetValue.Value = "Never";
                            break;
                        case HSRMomentCorrectionEnum.Yes:
                            vbmTargetVal.ApplyTargetValue.Value = "Always";
                            break;
                    }
                }
            }
            else
            {
                // single constant 
                double targetVBM_FX = FEMCommands_Parent.ConvertStringToDouble(targetVBMstr);
                // Constant VBM as a range target: TargetValueRange "True", spanning aft to forward
                // bulkhead, with the same sign flip as the table form.
                GRAPI.ForceTargetValueTankType vbmTargetVal = root.BendingMoment_Mxy.Append();
                vbmTargetVal.F_c.Value = momentRULEtoXML(-1 * targetVBM_FX);
                vbmTargetVal.TargetValueRange.Value = "True";
                vbmTargetVal.x_min.Value = xGLOBALtoXML(xAftBhd);
                vbmTargetVal.x_max.Value = xGLOBALtoXML(xFwdBhd);

                switch (adjustVBM)
                {
                    case HSRMomentCorrectionEnum.No:
                        vbmTargetVal.ApplyTargetValue.Value = "Never";
                        break;
                    case HSRMomentCorrectionEnum.Yes:
                        vbmTargetVal.ApplyTargetValue.Value = "Always";
                        break;
                }
            }

            //
            // Add Target Horizontal Shear Forces (note Nxy = 0.0)
            //
            {
                // Horizontal shear is a fixed zero point target at the forward bulkhead with mode
                // "Never", so it is always present but never applied.
                GRAPI.ForceTargetValueTankType shearHTargetVal = root.ShearForce_Nxy.Append();
                shearHTargetVal.F_c.Value = 0.0;
                shearHTargetVal.TargetValueRange.Value = "False";
                shearHTargetVal.x_min.Value = xGLOBALtoXML(xFwdBhd);
                shearHTargetVal.x_max.Value = xGLOBALtoXML(xFwdBhd);
                shearHTargetVal.ApplyTargetValue.Value = "Never";
            }

            //
            // Add Target Horizontal Bending Moment
            //
            if (tagetCalcPosHBM == TargetCalculationPositionEnum.AtAllWFandBHDPositions)
            {
                // multiple values applied in loop. 
                List<double> xPositionsFromFP = new List<double>();
                List<double> targetHBMMZ = new List<double>();
                // Parsed the same way as the VBM table, with equal list lengths assumed.
                ParsePositionsAndTargetsString(targetHBMstr, xPositionsFromFP, targetHBMMZ);

                for (int i = 0; i < xPositionsFromFP.Count; i++)
                {
                    double fc = targetHBMMZ[i];
                    double x = xPositionsFromFP[i];

                    GRAPI.ForceTargetValueTankType hbmTargetVal = root.BendingMoment_Mxz.Append();

                    // HBM is written with its parsed sign, unlike VBM.
                    hbmTargetVal.F_c.Value = momentRULEtoXML(fc);

                    hbmTargetVal.TargetValueRange.Value = "False";
                    hbmTargetVal.x_min.Value = xGLOBALtoXML(x);
                    hbmTargetVal.x_max.Value = xGLOBALtoXML(x);

                    // Only No and Yes are mapped; any other adjustHBM value leaves
                    // ApplyTargetValue unset.
                    switch (adjustHBM)
                    {
                        case HSRMomentCorrectionEnum.No:
                            hbmTargetVal.ApplyTargetValue.Value = "Never";
                            break;
                        case HSRMomentCorrectionEnum.Yes:
                            hbmTargetVal.ApplyTargetValue.Value = "Always";
                            break;
                    }
                }
            }
            else
            {
                // single constant 
                double targetHBM_MZ = FEMCommands_Parent.ConvertStringToDouble(targetHBMstr);
                // Constant HBM as a range target over aft to forward bulkhead, without a sign
                // flip.
                GRAPI.ForceTargetValueTankType hbmTargetVal = root.BendingMoment_Mxz.Append();
                hbmTargetVal.F_c.Value = momentRULEtoXML(targetHBM_MZ);
                hbmTargetVal.TargetValueRange.Value = "True";
                hbmTargetVal.x_min.Value = xGLOBALtoXML(xAftBhd);
                hbmTargetVal.x_max.Value = xGLOBALtoXML(xFwdBhd);

                switch (adjustHBM)
                {
                    case HSRMomentCorrectionEnum.No:
                        hbmTargetVal.ApplyTargetValue.Value = "Never";
                        break;
                    case HSRMomentCorrectionEnum.Yes:
                        hbmTargetVal.ApplyTargetValue.Value = "Always";
                        break;
                }
            }


            // The application position is read once and used as x_min and x_max for every
            // torsional entry, in both branches below.
            double targetCalcPositionXPositionFromFP = GetCSISLoadConditionApplicationPositionTargetTM(csisLC);
            //
            // Add target torsional moments
            //
            if(targetCalcPosTM == TargetTMPositionEnum.Calculate && adjustTM == HSRMomentCorrectionEnum.Yes)
            {
                List<double> xPositionsFromFP = new List<double>();
                List<double> torsionalTargets = new List<double>();
                ParsePositionsAndTargetsString(targetTMstr, xPositionsFromFP, torsionalTargets);

                for (int t = 0; t < xPositionsFromFP.Count; t++)
                {
                    double fc = torsionalTargets[t];
                    double xBhd = xPositionsFromFP[t];

                    // Table entries use mode "Calculate" whatever the bulkhead mode.
                    GRAPI.ForceTargetValueTankType l = root.TorsionalMoment_Mxx.Append();

                    l.F_c.Value = momentRULEtoXML(fc);

                    l.TargetValueRange.Value = "False";
                    l.x_min.Value = xGLOBALtoXML(targetCalcPositionXPositionFromFP);
                    l.x_max.Value = xGLOBALtoXML(targetCalcPositionXPositionFromFP);

                    l.ApplyTargetValue.Value = "Calculate";

                    // x_bhd takes the parsed position, while x_min and x_max stay at the
                    // application position. For example, positions 100 and 140 give two entries at
                    // the same x range with x_bhd 100 and 140.
                    l.x_bhd.Value = xGLOBALtoXML(xBhd);
                }
            }
            else
            {
                List<double> distancesToBhd_xFp = new List<double>();
                // Only the first position returned here is used, as x_bhd further down.
                GetTargetCalcPosTM(csisLC, distancesToBhd_xFp);

                double targetTMXfp = FEMCommands_Parent.ConvertStringToDouble(targetTMstr);
                GRAPI.ForceTargetValueTankType l = root.TorsionalMoment_Mxx.Append();

                l.F_c.Value = momentRULEtoXML(targetTMXfp);

                l.TargetValueRange.Value = "False";
                l.x_min.Value = xGLOBALtoXML(targetCalcPositionXPositionFromFP);
                l.x_max.Value = xGLOBALtoXML(targetCalcPositionXPositionFromFP);

                // Only No and Yes are mapped; any other adjustTM value leaves ApplyTargetValue
                // unset.
                switch(adjustTM)
                {
                    case HSRMomentCorrectionEnum.No:
                        l.ApplyTargetValue.Value = "Never";
                        break;
                    case HSRMomentCorrectionEnum.Yes:
                        l.ApplyTargetValue.Value = "Always";
                        break;
                }
                // x_bhd is written only when at least one position came back; otherwise the entry
                // has no x_bhd.
                if (distancesToBhd_xFp.Count > 0)
                {
                    l.x_bhd.Value = xGLOBALtoXML(distancesToBhd_xFp[0]);
                }
            }
        }

        /// <summary>
        /// Uses the same get-or-create rule for the adjuster as the per-load-case writer, so both
        /// fill one shared adjuster whichever runs first. It writes Lpp and the rule length through
        /// lengthRULEtoXML, plus fixed member subset names.
        /// </summary>
        public override void CopyHglaSettingsToXml()
        {
            SystemType system = _GRAPIRoot.System2.First;
            GRAPI.HullGirderLoadAdjusterType hglaAdjuster = null;
            if (system.HullGirderLoadAdjuster.Count > 0)
                hglaAdjuster = system.HullGirderLoadAdjuster.First;
            else
                hglaAdjuster = system.HullGirderLoadAdjuster.Append();

            CsisShip csisModel = GetCSISShip();
            // Both lengths come from the CSIS ship's principal data, read on every call.
            hglaAdjuster.mlpp.Value = lengthRULEtoXML(csisModel.ShipData.CVesselPrincipleDataAttr.mLpp);
            hglaAdjuster.mlrule.Value = lengthRULEtoXML(csisModel.ShipData.CVesselPrincipleDataAttr.mLrule);
            hglaAdjuster.bending_efficient_members_subset.Value = "hgla_hgbe";
            hglaAdjuster.shear_efficient_members_subset.Value = "hgla_hgse";
            hglaAdjuster.transverse_members_subset.Value = "";                    
        }

        /// <summary>
        /// Builds the JavaScript pressure function for one load case and stores it base64-encoded
        /// in CDATA, under a new SideBottomPressure or DeckPressure element. It returns true when a
        /// script was written, or when a deck call is skipped for its scenario. It returns false
        /// when GeniE older than 8.5 is found, leaving externalSeaPressureLoad unchanged.
        /// </summary>
        private bool GetExternalSeaPressureAsJavaScript(
            bool isDeckPressure,
            HSRLoadScenarioEnum loadScenarioHsr,
            HSRLoadCaseEnum loadCase,
            CSRHLoadingCondition loadCondition,
            ref GRAPI.ExternalSeaPressureLoadType externalSeaPressureLoad)
        {
            // Check which version of GeniE is installed (GeniE version must be 8.5 or newer).
            string geniEVersion = null;
            // Both out values are used only in the log messages of the fallback branch.
            bool installerErrorLogged = false;
            if (FEMCommands_RunPrograms.IsCorrectMinimumVersionInstalled("GeniE", "8.5", out geniEVersion, out installerErrorLogged))
            {
                // We have GeniE 8.5 or newer installed
                CSRHLoadScenarioEnum loadScenario = (CSRHLoadScenarioEnum)loadScenarioHsr;
                // loadScenario above is a numeric cast from the HSR enum, so the two enums have to
                // line up by value. Fatigue is tested on the HSR value.
                bool isFatigue = (loadScenarioHsr == HSRLoadScenarioEnum.Fatigue);

                // The element is created only when the caller passes null. Passing the same
                // reference back on later calls lets side/bottom and deck functions go into one
                // element.
                if (externalSeaPressureLoad == null)
                {
                    externalSeaPressureLoad = _xmlCurrentLC.ExternalSeaPressureLoad.Append();
                }

                // heelDeg only labels the readable XML comment at the end; it does not change the
                // generated script.
                string heelDeg = " sea";

                if (isDeckPressure)
                {
                    // Deck pressure is produced only for ExtremeSea_SD. Other scenarios return
                    // true without adding pressure points, though the parent element may already
                    // have been created above.
                    if(loadScenario != CSRHLoadScenarioEnum.ExtremeSea_SD)
                    {
                        return true;
                    }
                    heelDeg = " Green sea deck";
                }

                string scriptContent = null;
                GRAPI.GridPressurePointBasisType pressurePoints = null;
                
                CommonSeaPressureScript commonSeaPressureScript;
                // The IACS rule set selects the IACS script classes; the deck script class for the
                // same rule set wraps this sea script object.
                if(ShipHM.ApplicableRules.IsCsr_IACS)
                {
                    commonSeaPressureScript = new HSR_IACSFEMCommands_SeaPressureScript();
                }
                else
                {
                    commonSeaPressureScript = new HSRFEMCommands_SeaPressureScript();
                }
                
                // The sea script receives the rule client and rule objects as properties. The
                // pressure calls below also take several of them as arguments.
                commonSeaPressureScript.ruleClient = RuleClient;
                commonSeaPressureScript.rlsdef = Getrlsdef();
                commonSeaPressureScript.HSRCommon = GetHSRCommon();
                commonSeaPressureScript.HSRDesignLoads = GetHSRDesignLoads();
                Vector minPointModelXYZ = new Vector();
                Vector maxPointModelXYZ = new Vector();
                // The min and max x of the XML model bounding box are passed to the script
                // builders as the model's longitudinal extent.
                GetXMLModelBoundingBox(minPointModelXYZ, maxPointModelXYZ);
                double heelForLoadCorrection = 0.0;
                // Heel is used only when the CSIS condition exists and its additional load type is
                // 2. A null heel angle gives 0.
                if (loadCondition.CsisLoadingCondition != null && !loadCondition.CsisLoadingCondition.IsmAdditionalLoadTypeNull() && loadCondition.CsisLoadingCondition.mAdditionalLoadType == 2) //  static heel condition 
                {
                    heelForLoadCorrection = !loadCondition.CsisLoadingCondition.IsmHeelAngleNull() ? loadCondition.CsisLoadingCondition.mHeelAngle : 0;
                }

                if (!isDeckPressure)
                {
                    // The side/bottom script and its pressure-point element are produced together,
                    // so the function below is attached to SideBottomPressure.
                    scriptContent =
                            commonSeaPressureScript.GetScriptForExternalPressurePex(
                                loadCase,
                                loadScenario,
                                this,
                                ShipHM,
                                heelForLoadCorrection,
                                _rlsdef,
                                RuleClient,
                                Getrlsdef(),
                                GetHSRCommon(),
                                GetHSRDesignLoads(),
                                hgCmd,
                                minPointModelXYZ.x,
                                maxPointModelXYZ.x,
                                isFatigue);

                    pressurePoints = externalSeaPressureLoad.SideBottomPressure.Append();
                }
                else
                {
                    CommonDeckPressureScript commonDeckPressureScript;
                    if (ShipHM.ApplicableRules.IsCsr_IACS)
                    {
                        commonDeckPressureScript = new HSR_IACSFEMCommands_DeckPressureScript(commonSeaPressureScript);
                    }
                    else
                    {
                        commonDeckPressureScript = new HSRFEMCommands_DeckPressureScript(commonSeaPressureScript);
                    }
                    

                    // Green sea deck script uses the same bounding box range but no heel
                    // correction.
                    scriptContent = commonDeckPressureScript.GetScriptForGreenSeaLoadPd(
                        loadCase,
                        loadScenario,
                        this,
                        ShipHM,
                        _rlsdef,
                        hgCmd,
                        minPointModelXYZ.x,
                        maxPointModelXYZ.x,
                        isFatigue);

                    pressurePoints = externalSeaPressureLoad.DeckPressure.Append();
                }
                GRAPI.JSPressureFunctionType pressureFunctionSideBottom = pressurePoints.JSFunction.Append();
                // Base64 output has only letters, digits, '+', '/' and '=', so the script text
                // cannot end the CDATA section or need XML escaping. The Encoding value tells the
                // reader how to decode it.
                string scriptContentEncoded = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(scriptContent));
                // The CDATA node has to be created by the document that owns the target node
                // before it can be appended there.
                System.Xml.XmlDocument xmldoc = pressurePoints.Node.OwnerDocument;
                System.Xml.XmlCDataSection cDataNest = xmldoc.CreateCDataSection(scriptContentEncoded);
                // Add the CDATA section to the newly created xmldoc.
                // appendChild appends the cDataNest to an XmlNode and adds cData into the innerText property.
                pressureFunctionSideBottom.Node.AppendChild(cDataNest);
                pressureFunctionSideBottom.Encoding.Value = "base64";

                // The renamed label goes only into the readable comment; the encoded script is
                // already stored.
                string loadCaseString = HSRLoadCase.ShortText(loadCase);
                if(loadCaseString == "Static")
                {
                    loadCaseString = "Harbour"; // set to work as RL3 UDV almost.
                }
                string fatigueStrengthStr = "strength";
                if(isFatigue)
                {
                    fatigueStrengthStr = "fatigue";
                }

                // scriptContent now holds a wrapped readable copy; the exported function stays the
                // base64 text added above.
                scriptContent = "// ++++++ begin of JS function for " + loadCaseString + heelDeg + " pressure for " + fatigueStrengthStr + " assessment according to CSR Bc&Ot Pt.1: Ch.4 Sec.5 [1] ++++++ \n" + scriptContent + "// ++++++ end of JS function for " + loadCaseString + heelDeg + " pressure for " + fatigueStrengthStr + " assessment according to CSR Bc&Ot Pt.1: Ch.4 Sec.5 [1] ++++++ \n";

                // The readable copy is attached to the externalSeaPressureLoad node itself, not to
                // the pressure-point element holding the function.
                System.Xml.XmlComment myXMLCommentObj = xmldoc.CreateComment(" This is readable text for the base64 Java script function above: \n" + scriptContent);
                externalSeaPressureLoad.Node.AppendChild(myXMLCommentObj);

                return true;
            }
            else // We don't have GeniE 8.5 or newer installed
            {
                // Fallback: the log gives a different hint depending on whether the version check
                // logged an installer error, and false is returned for the caller to act on.
                LogFileText("Info: Sea pressure loads exported as pressure points", 1);
                if (installerErrorLogged)
                    LogFileText("Please be aware that newest version of GeniE must be selected in Application Version Manager in order to get the newest java script sea pressure loads", 1);
                else
                    LogFileText("Please be aware that there are newer version of GeniE that support java script sea pressure loads. Current version on this Pc: " + geniEVersion, 1);
                return false;
            }

        }
    }
}
