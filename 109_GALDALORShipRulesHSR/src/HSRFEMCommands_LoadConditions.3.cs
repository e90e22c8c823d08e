/*
 * Builds one load condition for the finite element model from a CSIS loading condition, in two
 * stages. First it reads the condition's parameters through static getters on the base class and
 * writes a log report. The report covers the target vertical bending moment, vertical shear force,
 * horizontal bending moment and torsional moment, comparing computed targets with the stored user
 * values. Then it appends a LoadCondition element under the first structure of the GRAPI root. It
 * fills that element with draught, design condition, gravity, external sea pressure grids, hull
 * girder targets, compartment loads and deck loads. SetLoadingConditionData runs before any of
 * this, and the new element is kept in the _xmlCurrentLC field, where a later call reads its name
 * back.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GRAPI;

using System.Linq;
using System.Windows.Forms;
using Hull = GALDALOR.Nauticus.Hull;
using CsisModel = GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        /// <summary>
        /// Create load condition
        /// </summary>
        private void CreateXMLLoadCondition(CsisModel.CompAndLoadsDS.CLoadCondition csisLC, String xmlLoadCondName)
        {
            // A null condition produces neither log output nor XML; the method returns at once.
            if (csisLC == null) return;

            // Wraps the CSIS condition together with the ship model; this object is passed on to
            // the sea pressure routines in the XML stage.
            Hull.Model.CSRHLoadingCondition lcHSRHM = new Hull.Model.CSRHLoadingCondition(csisLC, ShipHM);
            String lcName = xmlLoadCondName;
            // Every parameter is read once, up front, so that the log report and the XML stage use
            // the same values. Each target string holds either a single number or a list of
            // positions and targets, depending on its matching extraction position enum.
            String lcID = FEMCommands_LoadConditions.GetCSISLoadConditionID(csisLC);
            double conditionDraught = FEMCommands_LoadConditions.GetCSISLoadConditionDraught(csisLC);
            Hull.CsisModel.Enums.HSRLoadScenarioEnum conditionLoadScenario = FEMCommands_LoadConditions.GetCSISLoadConditionLoadScenario(csisLC);
            int conditionLoadCase = FEMCommands_LoadConditions.GetCSISLoadConditionLoadCase(csisLC);
            Hull.CsisModel.Enums.LoadingTypeEnum conditionLoading = FEMCommands_LoadConditions.GetCSISLoadConditionCondition(csisLC);
            double metacentricHeight = FEMCommands_LoadConditions.GetCSISLoadConditionMetacentricHeight(csisLC);
            double rollRadiusOfGyration = FEMCommands_LoadConditions.GetCSISLoadConditionRollRadiusOfGyration(csisLC);
            Hull.CsisModel.Enums.HSRMomentCorrectionEnum targetVBMcorr = FEMCommands_LoadConditions.GetCSISLoadConditionBendingMomentAdjustment(csisLC);
            Hull.CsisModel.Enums.HSRShearForceCorrectionEnum targetVSFcorr = FEMCommands_LoadConditions.GetCSISLoadConditionShearForceAdjustment(csisLC);
            Hull.CsisModel.Enums.HSRMomentCorrectionEnum targetHBMcorr = FEMCommands_LoadConditions.GetCSISLoadConditionHBendingMomentAdjustment(csisLC);
            Hull.CsisModel.Enums.HSRMomentCorrectionEnum targetTMcorr = FEMCommands_LoadConditions.GetCSISLoadConditionTorsionalMomentAdjustment(csisLC);
            Hull.CsisModel.Enums.TargetCalculationPositionEnum targetVBMextrPos = FEMCommands_LoadConditions.GetCSISLoadConditionTargetCalculationPositionVBM(csisLC);
            Hull.CsisModel.Enums.TargetCalculationPositionEnum targetHBMextrPos = FEMCommands_LoadConditions.GetCSISLoadConditionTargetCalculationPositionHBM(csisLC);
            Hull.CsisModel.Enums.TargetTMPositionEnum targetTMextrPos = FEMCommands_LoadConditions.GetCSISLoadConditionCalculationPositionTargetTM(csisLC);
            double CBMdefined = FEMCommands_LoadConditions.GetCSISLoadConditionFactorSWVBM(csisLC);
            double CSFdefined = FEMCommands_LoadConditions.GetCSISLoadConditionFactorSWVSF(csisLC);
            // For the vertical and horizontal bending moments, the string is parsed as a list when
            // the position enum is AtAllWFandBHDPositions, and as one maximum value otherwise.
            String targetVBMstr = FEMCommands_LoadConditions.GetCSISLoadConditionTargetVBMstr(csisLC);
            double targetVSFAftPos = FEMCommands_LoadConditions.GetCSISLoadConditionTargetVSFAftPos(csisLC);
            double targetVSFAftNeg = FEMCommands_LoadConditions.GetCSISLoadConditionTargetVSFAftNeg(csisLC);
            double targetVSFFwdPos = FEMCommands_LoadConditions.GetCSISLoadConditionTargetVSFFwdPos(csisLC);
            double targetVSFFwdNeg = FEMCommands_LoadConditions.GetCSISLoadConditionTargetVSFFwdNeg(csisLC);
            String targetHBMstr = FEMCommands_LoadConditions.GetCSISLoadConditionTargetHBMstr(csisLC);
            String targetTMstr = FEMCommands_LoadConditions.GetCSISLoadConditionTargetTMstr(csisLC);
            int midHoldNo = FEMCommands_LoadConditions.GetCSISLoadConditionMidHoldNo(csisLC);

            double aftPos = 0, fwdPos = 0;

            // Fills the aft and forward transverse bulkhead positions of the mid-hold. The boolean
            // result later decides whether hull girder targets are written or an error is logged
            // instead.
            bool transBHDandGirderLoadsOK = GetTargetTransverseBulkheadPositionsForLoadCondition(csisLC, out aftPos, out fwdPos);

            // Runs before the log stage, which reads the draught, kr and GM back through the
            // instance getters GetDraught, Getkr and GetGM rather than using the values fetched
            // above.
            SetLoadingConditionData(csisLC);

            #region write logfile

            this.LogFileNewLine(4);
            this.LogFileHeader1("Load condition: " + lcName, 1);
            this.LogFileText("Created", System.DateTime.Now.ToString(), "", 2);

            this.LogFileHeader2("Load condition parameters", 1);
            // The loading type line is only logged for the Special load scenario; other scenarios
            // report only scenario and load case.
            if (conditionLoadScenario == Hull.CsisModel.Enums.HSRLoadScenarioEnum.Special)
                this.LogFileText("Condition", Hull.CsisModel.Enums.LoadingType.ShortText(conditionLoading), "", 0);
            this.LogFileText("Load scenario", Hull.CsisModel.Enums.HSRLoadScenario.ShortText(conditionLoadScenario), "", 0);
            this.LogFileText("Load case", Hull.CsisModel.Enums.HSRLoadCase.ShortText(conditionLoadCase), "", 0);
            this.LogFileDouble("Draught", this.GetDraught(), "m", 3, 0);

            #region Dynamic loads
            // Roll radius of gyration and metacentric height are logged only when the load case
            // number counts as dynamic.
            if (FEMCommands_LoadConditions.GetCSISLoadConditionIsDynamic(conditionLoadCase))
            {
                this.LogFileDouble("Roll radius of gyration, kr", this.Getkr(), "m", 3, 0);
                this.LogFileDouble("Metacentric height, GM", this.GetGM(), "m", 3, 0);
            }
            #endregion Dynamic loads

            this.LogFileNewLine(2);

            //vertical bending moment
            this.LogFileHeader2("Target vertical bending moment", 1);
            // The section is filled only when the bending moment correction is Yes; any other
            // value logs NA.
            if (targetVBMcorr == Hull.CsisModel.Enums.HSRMomentCorrectionEnum.Yes)
            {
                this.LogFileDouble("Fraction of permissible still water bending moment, CBM-LC", CBMdefined, "", 2, 0);
                this.LogFileText("Calculation positions for target", Hull.CsisModel.Enums.TargetCalculationPosition.ShortText(targetVBMextrPos), "", 1);

                List<double> targVBMcalcPointList = new List<double>();
                List<double> targVBMcalcPositionsList = new List<double>();
                List<double> targVBMcalcPointSMList = new List<double>();
                List<double> targVBMcalcPointWBMList = new List<double>();

                // Fills four lists: computed targets, longitudinal positions, still water moments
                // and wave moments. The loop below reads all four with the same index j, so each
                // list must have at least as many entries as the positions list.
                CalculateTargetVBM(csisLC, targVBMcalcPointList, targVBMcalcPositionsList, targVBMcalcPointSMList, targVBMcalcPointWBMList);

                List<double> targetVBMCalcPos = new List<double>();
                List<double> targetVBMUser = new List<double>();
                double targetVBMmax = 0;

                //extract target vertical loads in user specified positions
                if (targetVBMextrPos == Hull.CsisModel.Enums.TargetCalculationPositionEnum.AtAllWFandBHDPositions)
                {
                    this.ParsePositionsAndTargetsString(targetVBMstr, targetVBMCalcPos, targetVBMUser);
                }
                else
                {
                    targetVBMmax = FEMCommands_Parent.ConvertStringToDouble(targetVBMstr);
                }

                // One log block per longitudinal position returned by CalculateTargetVBM; an empty
                // position list logs no blocks.
                for (int j = 0; j < targVBMcalcPositionsList.Count; j++)
                {
                    this.LogFileText("Longitudinal position", this.mToFrameNo(targVBMcalcPositionsList[j]), "", 0);
                    this.LogFileDouble("Still water bending moment, Msw", targVBMcalcPointSMList[j], "kNm", 0, 0);
                    this.LogFileDouble("Wave bending moment, Mwv-LC", targVBMcalcPointWBMList[j], "kNm", 0, 0);
                    // Example: CBM-LC 0.8, Msw 1000 kNm and Mwv-LC 500 kNm log a combined moment
                    // of 0.8*1000+500 = 1300 kNm.
                    this.LogFileDouble("Combined bending moment, CBM-LC * Msw + Mwv-LC", (CBMdefined * targVBMcalcPointSMList[j] + targVBMcalcPointWBMList[j]), "kNm", 0, 0);

                    // A user target within 1 kNm of the computed one counts as unchanged. For
                    // example, computed 1300.4 against user 1300 differ by 0.4, so the computed
                    // value is logged with the combined moment label. A difference of 1 kNm or
                    // more logs the user value instead.
                    if (targetVBMextrPos == Hull.CsisModel.Enums.TargetCalculationPositionEnum.AtAllWFandBHDPositions)
                    {
                        //check value
                        if (Math.Abs(targVBMcalcPointList[j] - targetVBMUser[j]) < 1.0)
                            this.LogFileDouble("Target bending moment (combined bending moment)", targVBMcalcPointList[j], "kNm", 0, 0);
                        else
                            this.LogFileDouble("Target bending moment (user specified)", targetVBMUser[j], "kNm", 0, 0);
                    }

                    this.LogFileNewLine(1);
                }

                // In list mode an empty position list is reported as an error in the log, but the
                // method goes on to build the XML.
                if (targetVBMextrPos == Hull.CsisModel.Enums.TargetCalculationPositionEnum.AtAllWFandBHDPositions)
                {
                    if (targVBMcalcPositionsList.Count <= 0)
                    {
                        this.LogFileText("ERROR: No webframe or bulkhead positions are specified for target vertical bending moments!", 0);
                        this.LogFileText("Please specify longitudinal positions and target values for the loading condition.", 0);
                    }
                }
                else
                {
                    // In single value mode the first computed entry is compared with the user
                    // maximum within 1 kNm. The count check keeps an empty computed list from
                    // being indexed.
                    if (targVBMcalcPointList.Count > 0 && Math.Abs(targVBMcalcPointList[0] - targetVBMmax) < 1.0)
                        this.LogFileDouble("Target bending moment (max combined bending moment)", targVBMcalcPointList[0], "kNm", 0, 0);
                    else
                        this.LogFileDouble("Target bending moment (user specified)", targetVBMmax, "kNm", 0, 0);
                }

            }
            else
                this.LogFileText("NA for this loading condition.", 0);
            this.LogFileNewLine(2);

            //vertical shear force
            this.LogFileHeader2("Target vertical shear force", 1);
            // The shear section is tested against No, unlike the moment sections, which test for
            // Yes.
            if (targetVSFcorr != Hull.CsisModel.Enums.HSRShearForceCorrectionEnum.No)
            {
                double tQswPosAFT = 0, tQswNegAFT = 0;
                double tQswPosFWD = 0, tQswNegFWD = 0;
                double fBeta = 0;

                List<double> globalXvalues = new List<double>();

                List<double> targVSFdQsw = new List<double>();
                List<double> targVSFQswPos = new List<double>();
                List<double> targVSFQswNeg = new List<double>();
                List<double> targVSFQwvPos = new List<double>();
                List<double> targVSFQwvNeg = new List<double>();
                List<double> targVSFCQW = new List<double>();

                // Returns the computed aft and forward targets through out parameters and fills
                // per-bulkhead lists. Index 0 of each list is logged as the aft bulkhead and index
                // 1 as the forward bulkhead.
                this.CalculateTargetVSF(csisLC, out tQswPosAFT, out tQswNegAFT, out tQswPosFWD,
                    out tQswNegFWD, out fBeta, globalXvalues,
                    targVSFQswPos, targVSFQswNeg, targVSFQwvPos, targVSFQwvNeg, targVSFCQW);

                //vertical shear force corrections
                double dQswa = FEMCommands_LoadConditions.GetCSISLoadConditionVSFCorrectionAft(csisLC);
                double dQswf = FEMCommands_LoadConditions.GetCSISLoadConditionVSFCorrectionFwd(csisLC);
                // For tankers both corrections are logged as zero whatever the condition holds.
                if (IsTanker)
                {
                    dQswa = 0.0;
                    dQswf = 0.0;
                }

                // Aft bulkhead block: the inputs of the target formula are logged, followed by the
                // positive and negative targets.
                this.LogFileText("Aft transverse bulkhead", this.mToFrameNo(aftPos), "", 1);
                this.LogFileDouble("Fraction of permissible still water shear force, CSF-LC", CSFdefined, "", 2, 0);
                this.LogFileDouble("Positive permissible still water shear force, Qsw-pos", targVSFQswPos[0], "kN", 0, 0);
                this.LogFileDouble("Negative permissible still water shear force, Qsw-neg", targVSFQswNeg[0], "kN", 0, 0);
                this.LogFileDouble("Shear force correction, dQswa", dQswa, "kN", 0, 0);
                this.LogFileDouble("Heading correction factor, fBeta", fBeta, "", 2, 0);
                this.LogFileDouble("Load combination factor, CQW", targVSFCQW[0], "", 2, 0);
                this.LogFileDouble("Positive vertical wave shear force, Qwv-pos", targVSFQwvPos[0], "kN", 0, 0);
                this.LogFileDouble("Negative vertical wave shear force, Qwv-neg", targVSFQwvNeg[0], "kN", 0, 0);

                // The stored target is labelled user specified when it differs from the computed
                // aft target by more than 1 kN; otherwise the formula label is used. The stored
                // value is the one logged in both cases.
                if (Math.Abs(targetVSFAftPos - tQswPosAFT) > 1.0)
                    this.LogFileDouble("Target positive vertical shear force (user specified)", targetVSFAftPos, "kN", 0, 0);
                else
                    this.LogFileDouble("Target positive vertical shear force, CSF-LC*Qsw-pos + dQswa + fBeta*|CQW|*Qwv-pos", targetVSFAftPos, "kN", 0, 0);

                if (Math.Abs(targetVSFAftNeg - tQswNegAFT) > 1.0)
                    this.LogFileDouble("Target negative vertical shear force (user specified)", targetVSFAftNeg, "kN", 0, 0);
                else
                    this.LogFileDouble("Target negative vertical shear force, CSF-LC*Qsw-neg - dQswa + fBeta*|CQW|*Qwv-neg", targetVSFAftNeg, "kN", 0, 0);
                this.LogFileNewLine(1);

                // Forward bulkhead block: it mirrors the aft block but uses index 1 of the lists
                // and the forward correction dQswf.
                this.LogFileText("Forward transverse bulkhead", this.mToFrameNo(fwdPos), "", 1);
                this.LogFileDouble("Fraction of permissible still water shear force, CSF-LC", CSFdefined, "", 2, 0);
                this.LogFileDouble("Positive permissible still water shear force, Qsw-pos", targVSFQswPos[1], "kN", 0, 0);
                this.LogFileDouble("Negative permissible still water shear force, Qsw-neg", targVSFQswNeg[1], "kN", 0, 0);
                this.LogFileDouble("Shear force correction, dQswf", dQswf, "kN", 0, 0);
                this.LogFileDouble("Heading correction factor, fBeta", fBeta, "", 2, 0);
                this.LogFileDouble("Load combination factor, CQW", targVSFCQW[1], "", 2, 0);
                this.LogFileDouble("Positive vertical wave shear force, Qwv-pos", targVSFQwvPos[1], "kN", 0, 0);
                this.LogFileDouble("Negative vertical wave shear force, Qwv-neg", targVSFQwvNeg[1], "kN", 0, 0);

                if (Math.Abs(targetVSFFwdPos - tQswPosFWD) > 1.0)
                    this.LogFileDouble("Target positive vertical shear force (user specified)", targetVSFFwdPos, "kN", 0, 0);
                else
                    this.LogFileDouble("Target positive vertical shear force, CSF-LC*Qsw-pos + dQswf + fBeta*|CQW|*Qwv-pos", targetVSFFwdPos, "kN", 0, 0);

                if (Math.Abs(targetVSFFwdNeg - tQswNegFWD) > 1.0)
                    this.LogFileDouble("Target negative vertical shear force (user specified)", targetVSFFwdNeg, "kN", 0, 0);
                else
                    this.LogFileDouble("Target negative vertical shear force, CSF-LC*Qsw-neg - dQswf + fBeta*|CQW|*Qwv-neg", targetVSFFwdNeg, "kN", 0, 0);
            }
            else
                this.LogFileText("NA for this loading condition.", 0);
            this.LogFileNewLine(2);




            //horizontal bending moment
            this.LogFileHeader2("Target horizontal bending moment", 1);
            // The horizontal moment section is filled only for correction Yes.
            if (targetHBMcorr == Hull.CsisModel.Enums.HSRMomentCorrectionEnum.Yes)
            {
                this.LogFileText("Calculation positions for target", Hull.CsisModel.Enums.TargetCalculationPosition.ShortText(targetHBMextrPos), "", 1);

                List<double> targHBMcalcPointList = new List<double>();
                List<double> targHBMcalcPositionsList = new List<double>();
                List<double> targHBMcalcPointWBMList = new List<double>();

                // Follows the same list pattern as the vertical case, but there is no still water
                // component, so only wave moments are returned with the targets.
                this.CalculateTargetHBM(csisLC, targHBMcalcPointList, targHBMcalcPositionsList, targHBMcalcPointWBMList);

                //extract target horizontal loads in user specified positions
                List<double> targetHBMCalcPos = new List<double>();
                List<double> targetHBMUser = new List<double>();
                double targetHBMmax = 0;

                if (targetHBMextrPos == Hull.CsisModel.Enums.TargetCalculationPositionEnum.AtAllWFandBHDPositions)
                {
                    this.ParsePositionsAndTargetsString(targetHBMstr, targetHBMCalcPos, targetHBMUser);
                }
                else
                {
                    targetHBMmax = FEMCommands_Parent.ConvertStringToDouble(targetHBMstr);
                }

                // Logs one block per computed position; the user target list is read with the same
                // index j.
                for (int j = 0; j < targHBMcalcPositionsList.Count; j++)
                {
                    this.LogFileText("Longitudinal position", this.mToFrameNo(targHBMcalcPositionsList[j]), "", 0);
                    this.LogFileDouble("Wave bending moment, Mwh-LC", targHBMcalcPointWBMList[j], "kNm", 0, 0);

                    if (targetHBMextrPos == Hull.CsisModel.Enums.TargetCalculationPositionEnum.AtAllWFandBHDPositions)
                    {
                        // The count check stops a lookup into an empty computed list. In that case
                        // the user value is logged with the user specified label.
                        if (targHBMcalcPointList.Count > 0 && Math.Abs(targHBMcalcPointList[j] - targetHBMUser[j]) < 1.0)
                            this.LogFileDouble("Target bending moment (wave bending moment)", targHBMcalcPointList[j], "kNm", 0, 0);
                        else
                            this.LogFileDouble("Target bending moment (user specified)", targetHBMUser[j], "kNm", 0, 0);
                    }

                    this.LogFileNewLine(1);
                }

                if (targetHBMextrPos == Hull.CsisModel.Enums.TargetCalculationPositionEnum.AtAllWFandBHDPositions)
                {
                    if (targHBMcalcPositionsList.Count <= 0)
                    {
                        this.LogFileText("ERROR: No webframe or bulkhead positions are specified for target horizontal bending moments!", 0);
                        this.LogFileText("Please specify longitudinal positions and target values for the loading condition.", 0);
                    }
                }
                else
                {
                    // Single value mode: the first computed value is compared with the user
                    // maximum, again with a 1 kNm tolerance.
                    if (Math.Abs(targHBMcalcPointList[0] - targetHBMmax) < 1.0)
                        this.LogFileDouble("Target bending moment (max wave bending moment)", targHBMcalcPointList[0], "kNm", 0, 0);
                    else
                        this.LogFileDouble("Target bending moment (user specified)", targetHBMmax, "kNm", 0, 0);
                }
            }
            else
                this.LogFileText("NA for this loading condition.", 0);
            this.LogFileNewLine(2);




            //torsional moment 
            this.LogFileHeader2("Target torsional moment", 1);
            // The torsional moment section is filled only for correction Yes.
            if (targetTMcorr == Hull.CsisModel.Enums.HSRMomentCorrectionEnum.Yes)
            {
                // Returns the computed target as a string in the same format as the user string,
                // so the two can be compared as text or parsed the same way.
                string tMwtLCstr = this.CalculateTargetTM(csisLC);

                // In Calculate mode both strings are parsed into bulkhead position and target
                // pairs; index 0 is the aft bulkhead and index 1 the forward bulkhead.
                if (targetTMextrPos == Hull.CsisModel.Enums.TargetTMPositionEnum.Calculate)
                {
                    List<double> calcPos = new List<double>();
                    List<double> targUser = new List<double>();
                    this.ParsePositionsAndTargetsString(targetTMstr, calcPos, targUser);

                    List<double> calcPos2 = new List<double>();
                    List<double> targCalc = new List<double>();
                    this.ParsePositionsAndTargetsString(tMwtLCstr, calcPos2, targCalc);

                    // Nothing is logged unless the user string yields at least two positions and
                    // two targets.
                    if (calcPos.Count > 1 && targUser.Count > 1)
                    {
                        if (targetTMstr == tMwtLCstr) //bulkhead positions and target values are unchanged by the user, calculate using the default positions
                        {
                            this.LogFileText("Longitudinal position aft bulkhead of mid-hold, Xbhd-aft", this.mToFrameNo(calcPos[0]), "", 0);
                            this.LogFileDouble("Target torsional moment aft bulkhead, Mwt-LC(Xbhd-aft)", targUser[0], "kNm", 0, 0);
                            this.LogFileNewLine(1);

                            this.LogFileText("Longitudinal position forward bulkhead of mid-hold, Xbhd-fwd", this.mToFrameNo(calcPos[1]), "", 0);
                            this.LogFileDouble("Target torsional moment forward bulkhead, Mwt-LC(Xbhd-fwd)", targUser[1], "kNm", 0, 0);
                        }
                        else if (calcPos2.Count > 1 && targCalc.Count > 1) //there are default positions defined, but the bulkhead positions and target values are changed by the user
                        {
                            // Positions within 0.1 m of the computed ones keep the Xbhd label; a
                            // larger shift is labelled user defined. For example, an aft position
                            // moved by 0.05 m still shows Xbhd-aft.
                            if (Math.Abs(calcPos[0] - calcPos2[0]) > 0.1)
                                this.LogFileText("Longitudinal position aft bulkhead of mid-hold, (user defined)", this.mToFrameNo(calcPos[0]), "", 0);
                            else
                                this.LogFileText("Longitudinal position aft bulkhead of mid-hold, Xbhd-aft", this.mToFrameNo(calcPos[0]), "", 0);

                            // Targets use a 1 kNm tolerance; only the label changes, and the
                            // logged value is always the user target.
                            if (Math.Abs(targUser[0] - targCalc[0]) > 1.0)
                                this.LogFileDouble("Target torsional moment aft bulkhead, (user specified)", targUser[0], "kNm", 0, 0);
                            else
                                this.LogFileDouble("Target torsional moment aft bulkhead, Mwt-LC(Xbhd-aft)", targUser[0], "kNm", 0, 0);
                            this.LogFileNewLine(1);

                            if (Math.Abs(calcPos[1] - calcPos2[1]) > 0.1)
                                this.LogFileText("Longitudinal position forward bulkhead of mid-hold, (user specified)", this.mToFrameNo(calcPos[1]), "", 0);
                            else
                                this.LogFileText("Longitudinal position forward bulkhead of mid-hold, Xbhd-fwd", this.mToFrameNo(calcPos[1]), "", 0);

                            if (Math.Abs(targUser[1] - targCalc[1]) > 1.0)
                                this.LogFileDouble("Target torsional moment forward bulkhead, (user specified)", targUser[1], "kNm", 0, 0);
                            else
                                this.LogFileDouble("Target torsional moment forward bulkhead, Mwt-LC(Xbhd-fwd)", targUser[1], "kNm", 0, 0);
                        }
                    }
                } //user specified position
                else
                {
                    // The other modes hold a single target value; GetTargetCalcPosTM supplies the
                    // position that goes with it.
                    double targetVal = FEMCommands_Parent.ConvertStringToDouble(targetTMstr);

                    List<double> xPos = new List<double>();
                    GetTargetCalcPosTM(csisLC, xPos);

                    // Exact text equality with the computed string marks the value as computed;
                    // any textual difference, even in formatting alone, is logged as user
                    // specified.
                    if (targetTMstr == tMwtLCstr)
                    {
                        // Mode NA logs no position; its label depends only on whether the ship is
                        // a tanker.
                        if (targetTMextrPos == Hull.CsisModel.Enums.TargetTMPositionEnum.NA)
                        {
                            if (IsTanker)
                                this.LogFileDouble("Target torsional moment for oil tanker", targetVal, "kNm", 0, 0);
                            else
                                this.LogFileDouble("Target torsional moment for load cases different from OST and OSA", targetVal, "kNm", 0, 0);
                        }
                        else
                        {
                            // The position line is written only when at least one calculation
                            // position was returned.
                            if (xPos.Count > 0)
                            {
                                this.LogFileText("Longitudinal position for calculation of target value, Xtarg", this.mToFrameNo(xPos[0]), "", 0);
                            }
                            this.LogFileDouble("Target torsional moment, Mwt-LC(Xtarg)", targetVal, "kNm", 0, 0);

                        }
                    }
                    else
                    {
                        this.LogFileDouble("Target torsional moment (user specified)", targetVal, "kNm", 0, 0);
                    }
                } //predefined positions
            }
            else
                this.LogFileText("NA for this loading condition.", 0);



            #endregion write logfile

            String geniEVersionValue;
            bool geniEVersionIsOK;
            // The result of this minimum version check selects, for dry cargo compartments further
            // down, between a bulk load script and plain dry cargo loads.
            bool geniEVersionAvailable = FEMCommands_RunPrograms.IsCorrectMinimumVersionInstalled("GeniE", "8.5", out geniEVersionValue, out geniEVersionIsOK);

            // Without a GRAPI root holding at least one structure, the method ends after logging,
            // so no XML is written.
            if (_GRAPIRoot == null || _GRAPIRoot.System2 == null || _GRAPIRoot.System2.Count < 1) return;

            // Load conditions are only ever added to the first structure.
            var currentStructure = _GRAPIRoot.System2.First;

            // A LoadConditions container is created on first use; every new condition is appended
            // to the first container.
            if (currentStructure.LoadConditions.Count < 1) //create new loadconditions
                currentStructure.LoadConditions.Append();

            //Create new in XML
            var _LoadConditionsType = currentStructure.LoadConditions.At(0);
            // The element is stored in the _xmlCurrentLC field rather than in a local; the hull
            // girder adjuster call reads its name back from this field.
            _xmlCurrentLC = _LoadConditionsType.LoadCondition.Append();

            String strDescription = "";
            // The description depends only on whether the probability level equals the Fatigue
            // design condition.
            if (GetProbLevel() == (int)CsisModel.Enums.DesignConditionEnum.Fatigue)
                strDescription = "CSR-H Fatigue load condition ";
            else
                strDescription = "CSR-H Design load condition ";

            // The ID is written as text unchanged, while the name is first passed through
            // GetValidGenieName.
            _xmlCurrentLC.LoadConditionID.Value = lcID.ToString();
            _xmlCurrentLC.LoadConditionName.Value = FEMCommands_Parent.GetValidGenieName(lcName);
            _xmlCurrentLC.Description.Value = strDescription;
            // Draught, acceleration and pressure pass through the RULEtoXML helpers, and
            // coordinates through the GLOBALtoXML helpers, before they are written.
            _xmlCurrentLC.Draught.Value = lengthRULEtoXML(GetDraught());
            //DesignCondition: Harbour, Inland or Seagoing
            if (conditionLoadCase == (int)CsisModel.Enums.HSRLoadCaseEnum.Static)
                _xmlCurrentLC.DesignCondition.Value = "Harbour";
            else
                _xmlCurrentLC.DesignCondition.Value = "Seagoing";

            //Heave
            var heave = _xmlCurrentLC.GravityLoad.Append().g.Append();
            // Gravity is written as a vector along negative global Z, with the magnitude of
            // _HSRCommon.g after conversion.
            heave.X.Value = 0.0;
            heave.Y.Value = 0.0;
            heave.Z.Value = (-accelerationRULEtoXML(_HSRCommon.g));


            #region Sea pressure
            //sea pressure load or seaPressureScript
            GRAPI.ExternalSeaPressureLoadType seaP = null;
            // Declared here but only assigned in the compartment loads region.
            CsisModel.CompAndLoadsDS.CCompLoad[] ccomploadrows;

            //Deck and Stbd/Port first
            for (int loopSeaPress = 1; loopSeaPress <= 2; loopSeaPress++)
            {
                // Pass 1 writes side and bottom pressure, and pass 2 writes deck pressure.
                bool deckPressure = loopSeaPress == 2;

                // When the pressure can be written as a script function, the helper handles it and
                // the grid below is skipped. seaP is passed by ref and shared by both passes, so
                // both grids can land in one ExternalSeaPressureLoad element.
                bool writeAsScriptFunction = GetExternalSeaPressureAsJavaScript(deckPressure, conditionLoadScenario, (Hull.CsisModel.Enums.HSRLoadCaseEnum)conditionLoadCase, lcHSRHM, ref seaP);

                if (writeAsScriptFunction)
                {
                    // Even in the script branch, the deck pass still creates hatch cover line
                    // loads, here from empty lists.
                    if (loopSeaPress == 2) //needed for hatchcover line loads
                    {
                        List<double> globalXvalues2 = new List<double>();
                        List<double> globalYvalues2 = new List<double>();
                        List<double> globalZvalues2 = new List<double>();
                        List<double> pressureValues2 = new List<double>();
                        CreateXmlHatchCoverLineLoads(globalXvalues2, globalYvalues2, globalZvalues2, pressureValues2);
                    }
                    continue; //no need for more calculation
                }

                List<double> globalXvalues = new List<double>();
                List<double> globalYvalues = new List<double>();
                List<double> globalZvalues = new List<double>();
                List<double> pressureValues = new List<double>();

                // Returns a structured grid: separate unique X, Y and Z value lists plus one flat
                // pressure list covering every combination of them.
                GetExternalSeapressureMatrixWithLoads(loopSeaPress, conditionLoadScenario, (Hull.CsisModel.Enums.HSRLoadCaseEnum)conditionLoadCase, lcHSRHM, 0.0, 0.0,
                                                        out globalXvalues, out globalYvalues, out globalZvalues, out pressureValues);

                #region create line load on hatchcover

                // Hatch cover line loads are built from the deck grid before the zero check, so
                // they are created even when all deck pressures are zero.
                if (loopSeaPress == 2)
                    CreateXmlHatchCoverLineLoads(globalXvalues, globalYvalues, globalZvalues, pressureValues);
                #endregion create line load on hatchcover


                // The sum of absolute values means a pass whose pressures are all zero writes no
                // element. Any nonzero value, even a negative one, writes the full grid.
                double sumP = 0.0;
                foreach (double p in pressureValues) sumP += Math.Abs(p);
                if (sumP > 0.0) //skip if sum of pressures is 0
                {
                    // The sea pressure element is created only when the first pass that has
                    // pressure finds it still null.
                    if (seaP == null)
                        seaP = _xmlCurrentLC.ExternalSeaPressureLoad.Append();

                    GRAPI.GridPressurePointBasisType cornerLine;
                    if (loopSeaPress == 1)
                        cornerLine = seaP.SideBottomPressure.Append();
                    else
                        cornerLine = seaP.DeckPressure.Append();

                    // The grid stores the unique coordinate lists, each with its count, followed
                    // by the individual pressure points.
                    var grid = cornerLine.Grid.Append();

                    //Create list of unique X, Y and Z values
                    var xVals = grid.XValues.Append();
                    xVals.NumberOfValues.Value = globalXvalues.Count;
                    for (int iX = 0; iX < globalXvalues.Count; iX++)
                        xVals.Val.Append().Val.Value = xGLOBALtoXML(globalXvalues[iX]);

                    var yVals = grid.YValues.Append();
                    yVals.NumberOfValues.Value = globalYvalues.Count;
                    for (int iY = 0; iY < globalYvalues.Count; iY++)
                        yVals.Val.Append().Val.Value = yGLOBALtoXML(globalYvalues[iY]);

                    var zVals = grid.ZValues.Append();
                    zVals.NumberOfValues.Value = globalZvalues.Count;
                    for (int iZ = 0; iZ < globalZvalues.Count; iZ++)
                        zVals.Val.Append().Val.Value = zGLOBALtoXML(globalZvalues[iZ]);

                    // The flat pressure list is ordered with Z varying fastest, then Y, then X.
                    // With 3 X, 2 Y and 4 Z values, point (iX=1, iY=0, iZ=2) reads entry
                    // 1*2*4+0*4+2 = 10. The counter starts at -1 and is incremented before use, so
                    // the first point reads entry 0.
                    int counter = -1;
                    for (int iX = 0; iX < globalXvalues.Count; iX++)
                    {
                        double x = globalXvalues[iX];
                        for (int iY = 0; iY < globalYvalues.Count; iY++)
                        {
                            double y = globalYvalues[iY];
                            for (int iZ = 0; iZ < globalZvalues.Count; iZ++)
                            {
                                double z = globalZvalues[iZ];

                                // Incremented before the skip of non-positive pressures, so
                                // skipped points still keep the index in step with the grid.
                                counter++;

                                double p = pressureValues[counter];

                                //only positive pressures are saved
                                if (p <= 0.0)
                                    continue;

                                //Set the pressure value for the coner point, ie the xyz corner of the unit coordinate system
                                //For a independent pressure, ie GridPressurePointBasis, values ara added at all the unique xyz combinations.
                                GRAPI.PressurePointType point = cornerLine.PressurePoint.Append();

                                //unique x, y and z values
                                point.X.Value = xGLOBALtoXML(x);
                                // Each point repeats its converted coordinates, and its pressure
                                // is written after RULE conversion.
                                point.Y.Value = yGLOBALtoXML(y);
                                point.Z.Value = zGLOBALtoXML(z);

                                point.p.Value = (pressureRULEtoXML(p));
                            }
                        }
                    }
                }
            }
            #endregion Sea pressure


            #region Target hull girder loads
            // Hull girder targets are only written when both bulkhead positions were found.
            // Otherwise an error is logged, and compartment and deck loads are still written.
            if (transBHDandGirderLoadsOK)
            {
                String geniEVersionValue2;
                bool geniEVersionIsOK2;
                // A second minimum version check chooses between the classic writer and the HGLA
                // adjuster writer.
                bool outdatedGeniEVersion = !FEMCommands_RunPrograms.IsCorrectMinimumVersionInstalled("GeniE", "8.12.0", out geniEVersionValue2, out geniEVersionIsOK2);

                // For the adjuster writer, the extraction position enums are cast to their VBM and
                // HBM specific types by underlying value.
                if (outdatedGeniEVersion)
                {
                    AddLoadConditionHglaTargetsToXML_Classic(csisLC, fwdPos, aftPos, targetVBMcorr, targetVSFcorr, targetHBMcorr, targetTMcorr,
                            targetVSFAftPos, targetVSFAftNeg, targetVSFFwdPos, targetVSFFwdNeg, targetVBMextrPos, targetHBMextrPos, targetTMextrPos,
                            targetVBMstr, targetHBMstr, targetTMstr);
                }
                else
                {
                    //new function is using HGLA adjuster - requires GeniE 8.12 or newer
                    AddLoadConditionHglaTargetsToXML_hglaAdjuster(_xmlCurrentLC.LoadConditionName.Value, transBHDandGirderLoadsOK, csisLC, fwdPos, aftPos, targetVBMcorr, targetVSFcorr, targetHBMcorr, targetTMcorr,
                            targetVSFAftPos, targetVSFAftNeg, targetVSFFwdPos, targetVSFFwdNeg, (Hull.CsisModel.Enums.TargetCalculationPositionEnumVBM)targetVBMextrPos, (Hull.CsisModel.Enums.TargetCalculationPositionEnumHBM)targetHBMextrPos, targetTMextrPos,
                            targetVBMstr, targetHBMstr, targetTMstr);
                }

            }
            else
            {
                this.LogFileText("ERROR: Calculation of longitudinal positions for target hull girder loads failed (was not able to find the transverse bulkhead positions for the mid-hold/tank).", 0);
                this.LogFileText("Please check the transverse bulkhead positions.", 0);
            }
            #endregion Target hull girder loads 


            #region Compartment loads
            // The rows follow the table relation of this condition; a null or empty result skips
            // compartment loads entirely.
            ccomploadrows = null;
            //following the CCompLoad table relation through the CLoadCondition object
            ccomploadrows = csisLC.GetCCompLoadRows();

            if (ccomploadrows != null && ccomploadrows.Length != 0)
            {
                for (int iCCL = 0; iCCL < ccomploadrows.Length; iCCL++)
                {
                    var iCCArow = ccomploadrows[iCCL];
                    // Null rows are skipped, and the remaining rows are still processed.
                    if (iCCArow == null)
                        continue;

                    //Liquid or Dry cargo
                    int typeCatId = FEMCommands_LoadConditions.GetCSISCompartmentLoadType(iCCArow);

                    // Bulk and HeavyBulk count as dry. Every other type except Undefined gets a
                    // liquid load, and Undefined compartments get no load.
                    bool isDry = typeCatId == (int)Hull.CsisModel.CompLoadTypeEnum.Bulk ||
                                 typeCatId == (int)Hull.CsisModel.CompLoadTypeEnum.HeavyBulk;

                    //dry tank: create block loads or bulk script, otherwise liquid pressure
                    if (isDry)
                    {
                        // Reuses the result of the version check made before the XML stage.
                        if (geniEVersionAvailable)
                        {
                            CreateXmlBulkLoadScript(iCCArow, csisLC, (Hull.CsisModel.Enums.HSRLoadCaseEnum)conditionLoadCase);
                        }
                        else
                        {
                            CreateXMLDryCargoLoad(iCCArow);
                        }
                    }
                    else if (typeCatId != (int)Hull.CsisModel.CompLoadTypeEnum.Undefined)
                        CreateXMLLiquidLoad(iCCArow);
                }
            }
            #endregion Compartment loads


            #region Deck loads
            // Deck loads repeat the same minimum version check to choose between script functions
            // on polygon areas and pressures on plates.
            if (FEMCommands_RunPrograms.IsCorrectMinimumVersionInstalled("GeniE", "8.5", out geniEVersionValue, out geniEVersionIsOK))
            {
                Hull.CsisModel.Enums.HSRLoadCaseEnum loadCase = (Hull.CsisModel.Enums.HSRLoadCaseEnum)conditionLoadCase;
                HSRFEMCommands_SeaPressureScript seaScript = new HSRFEMCommands_SeaPressureScript();
                // The block load script is built from this command instance and a new sea pressure
                // script object.
                HSRFEMCommands_UdlAndBlockLoadScript blockScript = new HSRFEMCommands_UdlAndBlockLoadScript(this, seaScript);
                LogFileNewLine(2);
                LogFileText("Info: Deck loads exported as Java script function on polygon area", 1);
                CreateXmlDeckLoadsAsJavaScript(csisLC, conditionLoadScenario, loadCase, blockScript);
            }
            else
            {
                LogFileNewLine(2);
                LogFileText("Info: Deck loads exported as pressure on plates", 1);
                // Used when the version check fails; deck loads are written as plate pressures,
                // with no script objects.
                CreateXmlDeckLoads(csisLC);
            }

            #endregion Deck loads
        }

    }
}
