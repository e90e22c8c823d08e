/*
 * Writes the hull girder target loads of one load condition into XML, in one of two layouts. The
 * first method reuses or creates the load-case container in the first System2 entry of _GRAPIRoot
 * and appends a hglaloadcasedata record. The second appends a TargetValuesTank block to
 * _xmlCurrentLC and fills it with shear, bending and torsion target entries. Both methods act only
 * when trvBHDsOK is true; otherwise they write two error lines to the log and no XML. Positions
 * pass through xGLOBALtoXML, moments through momentRULEtoXML and forces through forceRULEtoXML,
 * and multi-position targets come from strings that ParsePositionsAndTargetsString splits into
 * paired x and y lists.
 */
using System.Collections.Generic;
using GALDALOR.ShipRules.Common;
using System;
using GALDALOR.Nauticus.Hull.CsisModel;
using GRAPI;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using CSM = GALDALOR.Nauticus.Hull.CsisModel;
using EnCT = GALDALOR.ShipRules.Common.EnumBuilder_CommonCommands_Tank;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        /// <summary>
        /// Builds one hglaloadcasedata record for lcName. It reuses the first
        /// HullGirderLoadAdjuster and the first hglaloadcases container and creates each only when
        /// it is missing, so calls for several load conditions add their records to one shared
        /// container. The VBM and TM blocks are written only when their adjust flag is Yes. The HBM
        /// block and the four VSF values are written in every call.
        /// </summary>
        private void AddLoadConditionHglaTargetsToXML_hglaAdjuster(string lcName, bool trvBHDsOK, CLoadCondition csisLc, double xFwdBhd, double xAftBhd, CSM.Enums.HSRMomentCorrectionEnum adjustVBM, CSM.Enums.HSRShearForceCorrectionEnum adjustVSF, CSM.Enums.HSRMomentCorrectionEnum adjustHBM, CSM.Enums.HSRMomentCorrectionEnum adjustTM, double targetVSFAftPos, double targetVSFAftNeg, double targetVSFFwdPos, double targetVSFFwdNeg, CSM.Enums.TargetCalculationPositionEnumVBM targetCalcPosVBM, CSM.Enums.TargetCalculationPositionEnumHBM targetCalcPosHBM, CSM.Enums.TargetTMPositionEnum targetCalcPosTM, string targetVBMstr, string targetHBMstr, string targetTMstr)
        {
            // HGLA
            if (trvBHDsOK)
            {
                // Reads the first System2 entry; the adjuster and load-case containers below are
                // looked up or created under it.
                SystemType sysNew = _GRAPIRoot.System2.First;

                HullGirderLoadAdjusterType hglaNew;
                // Get-or-create: a second call finds the adjuster made by the first and does not
                // add another.
                if (sysNew.HullGirderLoadAdjuster.Count > 0)
                    hglaNew = sysNew.HullGirderLoadAdjuster.First;
                else
                    hglaNew = sysNew.HullGirderLoadAdjuster.Append();

                hglaloadcasesType lcstypeNew;
                if (hglaNew.hglaloadcases.Count > 0)
                    lcstypeNew = hglaNew.hglaloadcases[0];
                else
                    lcstypeNew = hglaNew.hglaloadcases.Append();

                // A new record is appended in every call, with no check on lcName, so two calls
                // with the same name give two records.
                hglaloadcasedataType lcNew = lcstypeNew.hglaloadcasedata.Append();

                lcNew.loadcasename.Value = lcName;                      //loadcasename
                lcNew.afttargetbhd.Value = xGLOBALtoXML(xAftBhd);       //afttargetbhd in iodata [mm]
                lcNew.fwdtargetbhd.Value = xGLOBALtoXML(xFwdBhd);       //fwdtargetbhd in iodata [mm]

                // The vertical wave bending moment is taken at both target bulkheads so their
                // signs can be compared.
                double vbm = momentRULEtoXML(GetVerticalWaveBendingMoment(xAftBhd));
                double vbm2 = momentRULEtoXML(GetVerticalWaveBendingMoment(xFwdBhd));

                // A negative product means the two values have opposite signs, for example 1.5e5
                // aft and -2.0e5 forward. The error is only logged, and the record is still
                // finished. If either value is exactly zero the product is zero and nothing is
                // logged.
                if (vbm * vbm2 < 0)
                {
                    string msg = lcName + ": Dynamic wave loads have different sign between aft- and fwd- target bulkhead position.";
                    LogFileNewLine(2);
                    LogFileHeader1("Error creating HGLA target values:", 1);
                    LogFileText("ERROR", msg, "", 2);
                }

                // Hog or sag is chosen from the aft value alone. Only a strictly negative vbm
                // gives "sag"; zero and positive values give "hog".
                lcNew.hogsagwbm.Value = (vbm < 0) ? (CSM.Enums.HSRHogSagEnum.Sag).ToString().ToLower() : (CSM.Enums.HSRHogSagEnum.Hog).ToString().ToLower(); //hogsagwbm

                // Enum names are stored lowercased, so HSRMomentCorrectionEnum.Yes becomes "yes".
                lcNew.adjustvbm.Value = adjustVBM.ToString().ToLower(); //adjustvbm
                lcNew.adjustvsf.Value = adjustVSF.ToString().ToLower(); //adjustvsf
                lcNew.adjusthbm.Value = adjustHBM.ToString().ToLower(); //adjusthbm
                lcNew.adjusttm.Value = adjustTM.ToString().ToLower(); //adjusttm

                //
                // VBM
                //
                if (adjustVBM == CSM.Enums.HSRMomentCorrectionEnum.Yes)
                {
                    // This block runs only for Yes. For any other VBM setting, neither
                    // calculationpositiontargetvbm nor targetvbm is written to the record.
                    List<double> x = new List<double>();
                    List<double> y = new List<double>();

                    lcNew.calculationpositiontargetvbm.Value = targetCalcPosVBM.ToString().ToLower(); //calculationpositiontargetvbm

                    // AtAllWFandBHDPositions writes a table with one row per parsed position.
                    // Every other setting writes a single constant target read from the string.
                    if (targetCalcPosVBM == CSM.Enums.TargetCalculationPositionEnumVBM.AtAllWFandBHDPositions)
                    {
                        target_bending_momentType tmtNew = lcNew.targetvbm.Append().target_bending_moment_table.Append().target_bending_moment.Append();

                        // x and y are filled pair by pair. The loop runs on x.Count and reads y at
                        // the same index, so y must hold at least as many values as x.
                        ParsePositionsAndTargetsString(targetVBMstr, x, y);
                        for (int i = 0; i < x.Count; i++)
                        {
                            TargetBendingMomentRowType rNew = tmtNew.row.Append();

                            rNew.distance_from_ap.Value = xGLOBALtoXML(x[i]);
                            rNew.target_bending_moment.Value = momentRULEtoXML(y[i]);
                        }
                    }
                    else
                    {
                        TargetBendingMomentConstantType tcmNew = lcNew.targetvbm.Append().target_bending_moment_constant.Append();

                        // In the constant case targetVBMstr must hold a single number rather than
                        // a list of position and value pairs.
                        double tmp = ConvertStringToDouble(targetVBMstr);

                        tcmNew.target_bending_moment.Value = momentRULEtoXML(tmp);
                    }
                }

                //
                // VSF
                //
                lcNew.targetvsfaftplus.Value = forceRULEtoXML(targetVSFAftPos);     //targetvsfaftplus
                // The four VSF targets are written whatever adjustVSF is; adjustVSF only affects
                // applicationpositiontargetvsf below.
                lcNew.targetvsfaftminus.Value = forceRULEtoXML(targetVSFAftNeg);    //targetvsfaftminus
                lcNew.targetvsffwdplus.Value = forceRULEtoXML(targetVSFFwdPos);     //targetvsffwdplus
                lcNew.targetvsffwdminus.Value = forceRULEtoXML(targetVSFFwdNeg);    //targetvsffwdminus

                // "calculate" stays when adjustVSF is No, and also when the bulkhead lookup gives
                // a value other than Aft or Forward, such as Undefined.
                string applyTargetVSF = "calculate";
                if (adjustVSF != CSM.Enums.HSRShearForceCorrectionEnum.No)
                {
                    // Unlike the classic layout, Yes and OnlyIfTargetExceeded are handled the same
                    // here; the result depends only on the bulkhead setting of the load condition.
                    switch (GetCSISLoadConditionTargetSFBulkhead(csisLc))
                    {
                        case CSM.Enums.TargetSFBulkheadEnum.Aft:
                            applyTargetVSF = "aftbhd";
                            break;
                        case CSM.Enums.TargetSFBulkheadEnum.Forward:
                            applyTargetVSF = "fwdbhd";
                            break;
                    }
                }
                lcNew.applicationpositiontargetvsf.Value = applyTargetVSF; //applicationpositiontargetvsf

                //
                // HBM
                //
                ITargetBendingMomentType tmt = lcNew.targethbm.Append();

                // Unlike VBM and TM, the targethbm element and its calculation position are always
                // written, so the record always carries an HBM target.
                lcNew.calculationpositiontargethbm.Value = targetCalcPosHBM.ToString().ToLower(); //calculationpositiontargethbm [HGLA]

                if (adjustHBM == CSM.Enums.HSRMomentCorrectionEnum.Yes)
                {
                    List<double> x = new List<double>();
                    List<double> y = new List<double>();

                    // Same table-or-constant choice as for VBM, written into the targethbm element
                    // appended above.
                    if (targetCalcPosHBM == CSM.Enums.TargetCalculationPositionEnumHBM.AtAllWFandBHDPositions)
                    {
                        target_bending_momentType tmNew = tmt.target_bending_moment_table.Append().target_bending_moment.Append();

                        ParsePositionsAndTargetsString(targetHBMstr, x, y);
                        for (int i = 0; i < x.Count; i++)
                        {
                            TargetBendingMomentRowType rNew = tmNew.row.Append();

                            rNew.distance_from_ap.Value = xGLOBALtoXML(x[i]);
                            rNew.target_bending_moment.Value = momentRULEtoXML(y[i]);
                        }
                    }
                    else
                    {
                        double tmp = ConvertStringToDouble(targetHBMstr);

                        TargetBendingMomentConstantType tcmNew = tmt.target_bending_moment_constant.Append();
                        tcmNew.target_bending_moment.Value = momentRULEtoXML(tmp);
                    }
                }
                else
                {
                    // When HBM is not adjusted, a constant target of zero is written so the
                    // element is not empty.
                    TargetBendingMomentConstantType tcmNew = tmt.target_bending_moment_constant.Append();
                    tcmNew.target_bending_moment.Value = 0;
                }

                //
                // TM
                //
                if (adjustTM == CSM.Enums.HSRMomentCorrectionEnum.Yes)
                {
                    // TM output, like VBM, is written only for Yes; otherwise the record has no
                    // targettm and no calculationpositiontargettm.
                    List<double> x = new List<double>();
                    List<double> y = new List<double>();

                    lcNew.calculationpositiontargettm.Value = targetCalcPosTM.ToString().ToLower(); //calculationpositiontargettm

                    // Calculate reads a table of positions and targets from targetTMstr. Any other
                    // position setting writes one constant target together with an application
                    // position.
                    if (targetCalcPosTM == CSM.Enums.TargetTMPositionEnum.Calculate)
                    {
                        target_bending_momentType tmNew = lcNew.targettm.Append().target_bending_moment_table.Append().target_bending_moment.Append();

                        ParsePositionsAndTargetsString(targetTMstr, x, y);
                        for (int i = 0; i < x.Count; i++)
                        {
                            TargetBendingMomentRowType rNew = tmNew.row.Append();
                            rNew.distance_from_ap.Value = xGLOBALtoXML(x[i]);
                            rNew.target_bending_moment.Value = momentRULEtoXML(y[i]);
                        }
                    }
                    else
                    {
                        // The application position from the load condition is used only when
                        // GetTargetCalcPosTM returns no positions.
                        double tmp = GetCSISLoadConditionApplicationPositionTargetTM(csisLc);

                        List<double> TMPositionsXml = new List<double>();
                        GetTargetCalcPosTM(csisLc, TMPositionsXml);

                        // Only the first listed position is used. For example, if the list holds
                        // 120.0 and 150.0, only 120.0 is written.
                        if (TMPositionsXml.Count > 0)       //apply at listed TM positions if defined, else otherwise use application position
                            lcNew.applicationpositiontargettm.Value = xGLOBALtoXML(TMPositionsXml[0]); //applicationpositiontargettm
                        else
                            lcNew.applicationpositiontargettm.Value = xGLOBALtoXML(tmp); // applicationpositiontargettm

                        TargetBendingMomentConstantType tcmNew = lcNew.targettm.Append().target_bending_moment_constant.Append();
                        // The constant TM target is read straight from targetTMstr in the same
                        // step that writes it.
                        tcmNew.target_bending_moment.Value = momentRULEtoXML(ConvertStringToDouble(targetTMstr));
                    }
                }
            }
            else
            {
                // On this path nothing is added to the XML for this load condition; only the log
                // shows the failure.
                LogFileText("ERROR: Calculation of longitudinal positions for target hull girder loads failed (was not able to find the transverse bulkhead positions for the mid-hold/tank).", 0);
                LogFileText("Please check the transverse bulkhead positions.", 0);
            }
        }

        /// <summary>
        /// Appends one TargetValuesTank block to _xmlCurrentLC, which must be set before the call.
        /// The block gets four vertical shear entries, then vertical bending, one horizontal shear,
        /// horizontal bending and torsion entries, in that order. Bending and torsion entries are
        /// written even when their adjust flag is No; they are then marked Never rather than left
        /// out.
        /// </summary>
        private void AddLoadConditionHglaTargetsToXML_Classic(double CBM, double CSF, bool trvBHDsOK, CLoadCondition csisLc, double xFwdBhd, double xAftBhd, CSM.Enums.HSRMomentCorrectionEnum adjustVBM, CSM.Enums.HSRShearForceCorrectionEnum adjustVSF, CSM.Enums.HSRMomentCorrectionEnum adjustHBM, CSM.Enums.HSRMomentCorrectionEnum adjustTM, double targetVSFAftPos, double targetVSFAftNeg, double targetVSFFwdPos, double targetVSFFwdNeg, CSM.Enums.TargetCalculationPositionEnum tagetCalcPosVBM, CSM.Enums.TargetCalculationPositionEnum tagetCalcPosHBM, CSM.Enums.TargetTMPositionEnum targetCalcPosTM, string targetVBMstr, string targetHBMstr, string targetTMstr)
        {
            if (trvBHDsOK)
            {
                // TargetValuesTank
                TargetValuesTankType TargetValue = _xmlCurrentLC.TargetValuesTank.Append();

                // The bulkhead setting is read once and decides which of the four shear entries
                // are forced when adjustVSF is Yes.
                CSM.Enums.TargetSFBulkheadEnum iSFTargetBhdLocation = GetCSISLoadConditionTargetSFBulkhead(csisLc);

                // The four passes are fixed: 0 is forward positive, 1 forward negative, 2 aft
                // positive and 3 aft negative. With Yes and Aft, passes 2 and 3 get Always and
                // passes 0 and 1 get Never. With Yes and Undefined, all four get Calculate.
                // OnlyIfTargetExceeded gives IfTargetExceeded to all four, and No leaves Never.
                for (int i = 0; i <= 3; i++)  // SF target values at AP and FP
                {
                    double SFTarget = 0.0;                      // Target values for SF only allowed at AP and FP
                    double SFTargetPosition = 0.0;
                    // Never is the fallback. It is kept when adjustVSF is No, and when the
                    // bulkhead value matches none of the inner cases.
                    string applyTargetValue = EnCT.EnumTargetValueApplication.Never.ToString();

                    switch (i)
                    {
                        // On the forward bulkhead, Forward means Always and Aft means Never, which
                        // is the reverse of passes 2 and 3.
                        case 0:  // Front bhd positive SF
                            SFTarget = targetVSFFwdPos;
                            SFTargetPosition = xFwdBhd;

                            if (adjustVSF == CSM.Enums.HSRShearForceCorrectionEnum.Yes)      // forced always adjust loads by hogging/sagging
                            {
                                switch (iSFTargetBhdLocation)
                                {
                                    case CSM.Enums.TargetSFBulkheadEnum.Aft:
                                        applyTargetValue = EnCT.EnumTargetValueApplication.Never.ToString();
                                        break;
                                    case CSM.Enums.TargetSFBulkheadEnum.Undefined:
                                        applyTargetValue = EnCT.EnumTargetValueApplication.Calculate.ToString();
                                        break;
                                    case CSM.Enums.TargetSFBulkheadEnum.Forward:
                                        applyTargetValue = EnCT.EnumTargetValueApplication.Always.ToString();
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else if (adjustVSF == CSM.Enums.HSRShearForceCorrectionEnum.OnlyIfTargetExceeded)
                            { // target only in compartment below integrated loads curve check
                                applyTargetValue = EnCT.EnumTargetValueApplication.IfTargetExceeded.ToString();
                            }
                            break;

                        case 1:   // Front bhd negative SF
                            SFTarget = targetVSFFwdNeg;
                            SFTargetPosition = xFwdBhd;

                            if (adjustVSF == CSM.Enums.HSRShearForceCorrectionEnum.Yes)      // forced always adjust loads by hogging/sagging
                            {
                                switch (iSFTargetBhdLocation)
                                {
                                    case CSM.Enums.TargetSFBulkheadEnum.Aft:
                                        applyTargetValue = EnCT.EnumTargetValueApplication.Never.ToString();
                                        break;
                                    case CSM.Enums.TargetSFBulkheadEnum.Undefined:
                                        applyTargetValue = EnCT.EnumTargetValueApplication.Calculate.ToString();
                                        break;
                                    case CSM.Enums.TargetSFBulkheadEnum.Forward:
                                        applyTargetValue = EnCT.EnumTargetValueApplication.Always.ToString();
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else if (adjustVSF == CSM.Enums.HSRShearForceCorrectionEnum.OnlyIfTargetExceeded)
                            { // target only in compartment below integrated loads curve check
                                applyTargetValue = EnCT.EnumTargetValueApplication.IfTargetExceeded.ToString();
                            }
                            break;

                        // On the aft bulkhead the mapping is swapped: Aft means Always and Forward
                        // means Never.
                        case 2:  // Aft bhd positive SF
                            SFTarget = targetVSFAftPos;
                            SFTargetPosition = xAftBhd;

                            if (adjustVSF == CSM.Enums.HSRShearForceCorrectionEnum.Yes)      // forced always adjust loads by hogging/sagging
                            {
                                switch (iSFTargetBhdLocation)
                                {
                                    case CSM.Enums.TargetSFBulkheadEnum.Aft:
                                        applyTargetValue = EnCT.EnumTargetValueApplication.Always.ToString();
                                        break;
                                    case CSM.Enums.TargetSFBulkheadEnum.Undefined:
                                        applyTargetValue = EnCT.EnumTargetValueApplication.Calculate.ToString();
                                        break;
                                    case CSM.Enums.TargetSFBulkheadEnum.Forward:
                                        applyTargetValue = EnCT.EnumTargetValueApplication.Never.ToString();
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else if (adjustVSF == CSM.Enums.HSRShearForceCorrectionEnum.OnlyIfTargetExceeded)
                            { // target only in compartment below integrated loads curve check
                                applyTargetValue = EnCT.EnumTargetValueApplication.IfTargetExceeded.ToString();
                            }
                            break;

                        case 3:  // Aft bhd negative SF
                            SFTarget = targetVSFAftNeg;
                            SFTargetPosition = xAftBhd;

                            if (adjustVSF == CSM.Enums.HSRShearForceCorrectionEnum.Yes)      // forced always adjust loads by hogging/sagging
                            {
                                switch (iSFTargetBhdLocation)
                                {
                                    case CSM.Enums.TargetSFBulkheadEnum.Aft:
                                        applyTargetValue = EnCT.EnumTargetValueApplication.Always.ToString();
                                        break;
                                    case CSM.Enums.TargetSFBulkheadEnum.Undefined:
                                        applyTargetValue = EnCT.EnumTargetValueApplication.Calculate.ToString();
                                        break;
                                    case CSM.Enums.TargetSFBulkheadEnum.Forward:
                                        applyTargetValue = EnCT.EnumTargetValueApplication.Never.ToString();
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else if (adjustVSF == CSM.Enums.HSRShearForceCorrectionEnum.OnlyIfTargetExceeded)
                            { // target only in compartment below integrated loads curve check
                                applyTargetValue = EnCT.EnumTargetValueApplication.IfTargetExceeded.ToString();
                            }
                            break;
                    }

                    // Each shear entry is a single point. x_min and x_max are both set to the
                    // bulkhead position, and TargetValueRange is "False".
                    ForceTargetValueTankType tvtype = TargetValue.ShearForce_Nxz.Append();
                    tvtype.F_c.Value = forceRULEtoXML(SFTarget);
                    tvtype.TargetValueRange.Value = "False";
                    tvtype.x_min.Value = xGLOBALtoXML(SFTargetPosition);
                    tvtype.x_max.Value = xGLOBALtoXML(SFTargetPosition);
                    tvtype.ApplyTargetValue.Value = applyTargetValue;
                    // The wave bending moment is evaluated at this pass's bulkhead, so the two
                    // forward entries share one value and the two aft entries share another.
                    tvtype.M_wv_LC.Value = momentRULEtoXML(GetVerticalWaveBendingMoment(SFTargetPosition));
                }
                //
                // VBM
                //
                if (tagetCalcPosVBM == CSM.Enums.TargetCalculationPositionEnum.AtAllWFandBHDPositions)
                {
                    // Table case: one single-point Mxy entry is written for each parsed position.
                    List<double> x = new List<double>();
                    List<double> y = new List<double>();

                    ParsePositionsAndTargetsString(targetVBMstr, x, y);
                    for (int i = 0; i < x.Count; i++)
                    {
                        double VBMtmp = y[i];
                        double xTMP = x[i];

                        ForceTargetValueTankType FTtype = TargetValue.BendingMoment_Mxy.Append();
                        // The vertical moment is stored with its sign flipped. A parsed 2.0e6 is
                        // passed on as -2.0e6 before conversion. The horizontal and torsional
                        // targets below are not flipped.
                        FTtype.F_c.Value = momentRULEtoXML(-VBMtmp);
                        FTtype.TargetValueRange.Value = "False";                         //When using constant distribution from aft to fwd:  set to true
                        FTtype.x_min.Value = xGLOBALtoXML(xTMP);
                        FTtype.x_max.Value = xGLOBALtoXML(xTMP);

                        // An adjustVBM value other than No or Yes matches no case, so
                        // ApplyTargetValue is not assigned for that entry.
                        switch (adjustVBM)
                        {
                            case CSM.Enums.HSRMomentCorrectionEnum.No:
                                FTtype.ApplyTargetValue.Value = EnCT.EnumTargetValueApplication.Never.ToString();
                                break;
                            case CSM.Enums.HSRMomentCorrectionEnum.Yes:
                                FTtype.ApplyTargetValue.Value = EnCT.EnumTargetValueApplication.Always.ToString();
                                break;
                        }
                    }
                }
                else
                {
                    // Constant case: one entry covers the whole hold, from the aft to the forward
                    // bulkhead, so TargetValueRange is "True".
                    double tmp = ConvertStringToDouble(targetVBMstr);

                    ForceTargetValueTankType FTtype = TargetValue.BendingMoment_Mxy.Append();
                    FTtype.F_c.Value = momentRULEtoXML(-tmp);
                    FTtype.TargetValueRange.Value = "True";                         //When using constant distribution from aft to fwd:  set to true
                    FTtype.x_min.Value = xGLOBALtoXML(xAftBhd);
                    FTtype.x_max.Value = xGLOBALtoXML(xFwdBhd);

                    switch (adjustVBM)
                    {
                        case CSM.Enums.HSRMomentCorrectionEnum.No:
                            FTtype.ApplyTargetValue.Value = EnCT.EnumTargetValueApplication.Never.ToString();
                            break;
                        case CSM.Enums.HSRMomentCorrectionEnum.Yes:
                            FTtype.ApplyTargetValue.Value = EnCT.EnumTargetValueApplication.Always.ToString();
                            break;
                        default:
                            break;
                    }
                }

                //
                // Session: HorizontalShearForce
                //
                {
                    // A single horizontal shear entry is always written: zero at the forward
                    // bulkhead, marked Never, whatever the inputs.
                    ForceTargetValueTankType tvtype = TargetValue.ShearForce_Nxy.Append();
                    tvtype.F_c.Value = 0.0;                     // target SF in transverse bhd set to zero in rule
                    tvtype.TargetValueRange.Value = "False";    // target SF in transverse bhd set to zero in rule
                    tvtype.x_min.Value = xGLOBALtoXML(xFwdBhd);
                    tvtype.x_max.Value = xGLOBALtoXML(xFwdBhd);
                    tvtype.ApplyTargetValue.Value = EnCT.EnumTargetValueApplication.Never.ToString(); ;
                }

                //
                // Session: HorizontalBendingMoment
                //
                if (tagetCalcPosHBM == CSM.Enums.TargetCalculationPositionEnum.AtAllWFandBHDPositions)
                {
                    List<double> x = new List<double>();
                    List<double> y = new List<double>();

                    ParsePositionsAndTargetsString(targetHBMstr, x, y);
                    for (int i = 0; i < x.Count; i++)
                    {
                        double HBMtmp = y[i];
                        double xTMP = x[i];

                        // Horizontal bending entries take the parsed value with its sign as given,
                        // unlike the vertical entries above.
                        ForceTargetValueTankType FTtype = TargetValue.BendingMoment_Mxz.Append();
                        FTtype.F_c.Value = momentRULEtoXML(HBMtmp);
                        FTtype.TargetValueRange.Value = "False";                        // When using constant distribution from aft to fwd:  set to true
                        FTtype.x_min.Value = xGLOBALtoXML(xTMP);
                        FTtype.x_max.Value = xGLOBALtoXML(xTMP);

                        switch (adjustHBM)
                        {
                            case CSM.Enums.HSRMomentCorrectionEnum.No:
                                FTtype.ApplyTargetValue.Value = EnCT.EnumTargetValueApplication.Never.ToString();
                                break;
                            case CSM.Enums.HSRMomentCorrectionEnum.Yes:
                                FTtype.ApplyTargetValue.Value = EnCT.EnumTargetValueApplication.Always.ToString();
                                break;
                        }
                    }
                }
                else
                {
                    // As for VBM, the constant HBM target spans the aft to forward bulkhead range,
                    // with range "True".
                    double tmp = ConvertStringToDouble(targetHBMstr);

                    ForceTargetValueTankType FTtype = TargetValue.BendingMoment_Mxz.Append();
                    FTtype.F_c.Value = momentRULEtoXML(tmp);
                    FTtype.TargetValueRange.Value = "True";                                  // When using constant distribution from aft to fwd:  set to true
                    FTtype.x_min.Value = xGLOBALtoXML(xAftBhd);
                    FTtype.x_max.Value = xGLOBALtoXML(xFwdBhd);

                    switch (adjustHBM)
                    {
                        case CSM.Enums.HSRMomentCorrectionEnum.No:
                            FTtype.ApplyTargetValue.Value = EnCT.EnumTargetValueApplication.Never.ToString();
                            break;
                        case CSM.Enums.HSRMomentCorrectionEnum.Yes:
                            FTtype.ApplyTargetValue.Value = EnCT.EnumTargetValueApplication.Always.ToString();
                            break;
                    }
                }

                //
                // Session: TorsionalMoment
                //
                double tmpTM = GetCSISLoadConditionApplicationPositionTargetTM(csisLc);

                // The table path needs both Calculate and Yes. Calculate with any other adjust
                // value falls to the single-entry branch. tmpTM is read first because both
                // branches write it into x_min and x_max.
                if (targetCalcPosTM == CSM.Enums.TargetTMPositionEnum.Calculate && adjustTM == CSM.Enums.HSRMomentCorrectionEnum.Yes)
                {
                    List<double> x = new List<double>();
                    List<double> y = new List<double>();

                    ParsePositionsAndTargetsString(targetTMstr, x, y);
                    for (int i = 0; i < x.Count; i++)
                    {
                        double TMTmp = y[i];
                        double xTMP = x[i];

                        ForceTargetValueTankType FTtype = TargetValue.TorsionalMoment_Mxx.Append();
                        FTtype.F_c.Value = momentRULEtoXML(TMTmp);
                        FTtype.TargetValueRange.Value = "False";
                        FTtype.x_min.Value = xGLOBALtoXML(tmpTM);                      //Not in use if ApplyTargetValue = Calculate
                        FTtype.x_max.Value = xGLOBALtoXML(tmpTM);                      //Not in use if ApplyTargetValue = Calculate
                        FTtype.ApplyTargetValue.Value = EnCT.EnumTargetValueApplication.Calculate.ToString();   // "Calculates" is used for torsion load NOT to take into account when searching for max SF and BM
                        // In the table path every row shares x_min and x_max from the application
                        // position, and the parsed position goes only into x_bhd.
                        FTtype.x_bhd.Value = xGLOBALtoXML(xTMP);                        //In use if ApplyTargetValue = Calculate
                    }
                }
                else
                {
                    // Single-entry path: one Mxx entry at the application position. It also covers
                    // Calculate when adjustTM is not Yes, in which case no table is parsed.
                    List<double> TMPositionsXml = new List<double>();

                    GetTargetCalcPosTM(csisLc, TMPositionsXml);

                    double tmp = ConvertStringToDouble(targetTMstr);

                    ForceTargetValueTankType FTtype = TargetValue.TorsionalMoment_Mxx.Append();
                    FTtype.F_c.Value = momentRULEtoXML(tmp);
                    FTtype.TargetValueRange.Value = "False";                                // False: single application position;  True: Constant distribution from aft to fwd
                    FTtype.x_min.Value = xGLOBALtoXML(tmpTM);                               // Not in use if ApplyTargetValue = Calculate
                    FTtype.x_max.Value = xGLOBALtoXML(tmpTM);                               // Not in use if ApplyTargetValue = Calculate

                    // As with the bending entries, adjust values other than No or Yes leave
                    // ApplyTargetValue unassigned.
                    switch (adjustTM)
                    {
                        case CSM.Enums.HSRMomentCorrectionEnum.No:
                            FTtype.ApplyTargetValue.Value = EnCT.EnumTargetValueApplication.Never.ToString();
                            break;
                        case CSM.Enums.HSRMomentCorrectionEnum.Yes:
                            FTtype.ApplyTargetValue.Value = EnCT.EnumTargetValueApplication.Always.ToString();
                            break;
                    }

                    // x_bhd is assigned only when positions are listed, and then only from the
                    // first one. With an empty list the entry has no x_bhd set.
                    if (TMPositionsXml.Count > 0)       //apply at listed TM positions if defined, else otherwise use application position
                        FTtype.x_bhd.Value = xGLOBALtoXML(TMPositionsXml[0]);           //In use if ApplyTargetValue = Calculate
                }
            }
            else
            {
                // Same failure handling as the HGLA layout: nothing is appended to _xmlCurrentLC,
                // and only the log records the problem.
                LogFileText("ERROR: Calculation of longitudinal positions for target hull girder loads failed (was not able to find the transverse bulkhead positions for the mid-hold/tank).", 0);
                LogFileText("Please check the transverse bulkhead positions.", 0);
            }
        }
    }
}
