/*
 * Builds the standard finite-element load conditions for one tanker cargo region and adds them to
 * a list the caller supplies. It collects cargo, ballast and fuel oil compartment groups for the
 * given mid tank and checks them. It then shows a load combination dialog, and that dialog's model
 * drives every later choice. For each loading pattern row, each of sag and hog, each selected load
 * case and each shear-force combination, it creates one condition and attaches liquid loads for
 * the cargo, ballast and fuel oil groups. It then runs the shear force correction and target hull
 * girder load steps on that condition. Draught, GM, kr, displacement, waterplane area and
 * probability level are set on MelvenixRv5CommandLoad before any condition of a row is created;
 * they are not passed to the create calls. A test mode flag skips validation, dialog confirmation
 * and the wait cursor.
 */
using System;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using System.Collections.Generic;
using System.Drawing;

using System.Windows.Forms;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;
using GALDALOR.Nauticus.Hull.CsisWinNEO.RV5;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;
using Font = System.Drawing.Font;
using System.Xml.Serialization;
using static GALDALOR.ShipRules.Common.FEMCommands_LoadConditions;
using PageSetupDialog = System.Windows.Forms.PageSetupDialog;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class FEMLoadCondAndCompLoadsCtrl : LoadCondAndCompLoadsCtrl
    {
        /// <summary>
        /// Adds the generated conditions to loadingConditions. It returns having added nothing when
        /// the list is null, when validation fails, when no dialog exists for the ship's sub
        /// notation, or when the dialog is not confirmed. designLoadConditions chooses design
        /// rather than fatigue condition creation and also sets the probability level.
        /// </summary>
        private void CreateStandardLoadConditionsMelvenixRv5Tank(bool designLoadConditions, 
            int midTankNo, CargoRegionEnum cargoRegion, List<CLoadCondition> loadingConditions)
        {
            // Returning at once means no compartment lookup and no dialog happen for a null target
            // list.
            if (loadingConditions == null)
            {
                return;
            }

            var compsLiquidCargo = new List<CCompartment>();
            var compsBallast = new List<CCompartment>();
            var compsOil = new List<CCompartment>();
            // Fills the three lists passed in. Their counts are taken right away because the
            // validator needs them, while the lists themselves are used later by the cargo loop,
            // in liquid cargo, ballast, oil order.
            MelvenixRv5CommandComp.GetCSISLiquidCargoCompartments(midTankNo,
                compsLiquidCargo, compsBallast, compsOil);
            var cntLiquidCargo = compsLiquidCargo.Count;
            var cntBallast = compsBallast.Count;
            var cntOil = compsOil.Count;

            var compsPerTransverse = new List<CCompartment>();
            var compsStbdBallast = new List<CCompartment>();
            var compsPrtBallast = new List<CCompartment>();
            // The ballast groups are filled in transverse, starboard and port order, and the
            // ballast loop uses them as rows 1, 2 and 3.
            MelvenixRv5CommandComp.GetCSISBallastCompartments(midTankNo, cargoRegion,
                compsPerTransverse, compsStbdBallast, compsPrtBallast);

            var compsStbdFuelOil = new List<CCompartment>();
            var compsCenterFuelOil = new List<CCompartment>();
            var compsPrtFuelOil = new List<CCompartment>();
            // The starboard, centre and port fuel oil groups become oil loop rows 1, 2 and 3.
            MelvenixRv5CommandComp.GetCSISFuelOilCompartments(midTankNo, cargoRegion,
                compsStbdFuelOil, compsCenterFuelOil, compsPrtFuelOil);

            // Validation runs only outside test mode. When it fails, this method shows no message
            // of its own and adds no conditions.
            if (!_testMode)
            {
                var comptValid = new CompartmentValidatorForTanker(this,
                    cargoRegion, midTankNo, cntOil, cntBallast, cntLiquidCargo);
                if (!comptValid.IsValid())
                {
                    return;
                }
            }

            // One list for each cargo row, indexed by cargoRow minus one. They are filled only for
            // gas tankers. For other ships they stay empty, so the loops over them do nothing and
            // the branch that checks their count is skipped.
            var cargoSpaceComps = new List<CCompartment>[] { new List<CCompartment>(), new List<CCompartment>(), new List<CCompartment>() };
            var isLiquidifiedGasType = this._ctrl.ShipHM.ApplicableRules.IsGasTanker_PrismaticAandB || this._ctrl.ShipHM.ApplicableRules.IsGasTanker_Cylindrical;
            if (isLiquidifiedGasType)
            {
                MelvenixRv5CommandComp.GetCSISCargoSpaceCompartments(midTankNo, cargoSpaceComps[0],
                    cargoSpaceComps[1], cargoSpaceComps[2]);
            }

            var ruleFlag = (RuleFlagEnum)this._ctrl.RuleCategory;
            
            // The factory picks the dialog from region, design flag, ballast count, mid tank and
            // rule category. A null result is reported to the user as an unsupported gas tanker
            // sub notation, and the method stops.
            var loadCondDialog = LoadCombinationDialogFactory.GetDialogForTanker(this,
                cargoRegion, designLoadConditions, cntBallast,
                midTankNo, ruleFlag);
            if (loadCondDialog == null)
            {
                var errorMsg = "The \"Sub notation\" for Liquified gas tankers in ship data is not specified or not supported.\n" +
                               "Please review Applicable rules in Ship data.";
                
                MessageBox.Show(this, errorMsg, "Missing Ship data input", MessageBoxButtons.OK, MessageBoxIcon.Error);
                
                return;
            }
            
            var loadCondPresenter = loadCondDialog.PresenterInterface;

            // Starts as true so that test mode goes on without showing the dialog.
            bool confirmed = true;
            if (!_testMode)
            {
                confirmed = loadCondDialog.DialogIsConfirmed(this);
            }

            if (confirmed)
            {
                ILoadCombinationTankModel loadCondModel = loadCondPresenter.ModelInterface;
                // The current cursor is kept so it can be restored after generation. Outside test
                // mode the wait cursor stays on for the whole loop.
                Cursor cur = Cursor.Current;

                if (!_testMode)
                {
                    Cursor.Current = Cursors.WaitCursor;
                }

                // These densities and pressures are read once and shared by all patterns. Cargo
                // tanks use the valve setting, except harbour scenarios on non-gas ships, which
                // use the normal-operation pressure. The ballast valve setting serves both the
                // ballast and fuel oil groups.
                double cargoDensity = loadCondModel.GetCargoDensity();
                double ballastDensity = loadCondModel.GetBallastDensity();
                double pVSetCargoTankRV5 =
                    loadCondModel.GetPressureValveSettingCargoTanks();
                double pCargoTankRV5 =
                    loadCondModel.GetPressurePoNormalOperationTanks();
                double pVSetBallastTank =
                    loadCondModel.GetPressureValveSettingBallastTanks();
                // An empty target position string is passed for the midship region, which
                // never asks the model for one.
                var targetPos = "";
                if (cargoRegion != CargoRegionEnum.MidshipCargoArea)
                {
                    targetPos = loadCondModel.GetTargetPositions();
                }
                
                // The bending moment targets depend only on the fatigue flag and the region, so
                // they are worked out once for every condition.
                var vBMTarget = GALRETOFEMCommands_LoadConditions.GetTargetCalcPosVBM(IsFatigue, cargoRegion);
                var hBMTarget = GALRETOFEMCommands_LoadConditions.GetTargetCalcPosHBM(IsFatigue, cargoRegion);

                //Check maximum nameofcase for mid tank        
                var prefixNo = MelvenixRv5CommandLoad.GetMaximumNamePrefixNumber(IsFatigue, midTankNo);

                #region Open and Unload condition

                // The prescribed conditions serve only as the table from which displacement and
                // waterplane area are interpolated by draught for each pattern.
                var presDraughts = new List<CLoadCondition>();
                MelvenixRv5CommandLoad.GetCSISLoadingConditionsPrescr(IsFatigue,
                    presDraughts);
                #endregion

                // Pattern rows are numbered from 1 up to and including the model's count. With a
                // count of zero, no condition is created.
                for (var lcdrow = 1; lcdrow <= loadCondModel.GetLoadingPatternCount(); lcdrow++)
                {
                    // These pattern-level values are set on MelvenixRv5CommandLoad before the load
                    // case loops, so every condition created for this row follows the same setting
                    // calls.
                    MelvenixRv5CommandLoad.SetDraught(loadCondModel.GetDraught(lcdrow));
                    MelvenixRv5CommandLoad.SetGM(loadCondModel.GetGM(lcdrow));
                    MelvenixRv5CommandLoad.Setkr(loadCondModel.Getkr(lcdrow));
                    // Displacement and waterplane area are not entered in the dialog. They are
                    // interpolated from presDraughts at the row's draught.
                    MelvenixRv5CommandLoad.SetDisplacement(MelvenixRv5CommandLoad.InterpolateDisplacement(
                        ShipHm,
                        loadCondModel.GetDraught(lcdrow), presDraughts));
                    MelvenixRv5CommandLoad.SetWaterPlaneArea(MelvenixRv5CommandLoad.InterpolateWaterPlaneArea(
                        ShipHm,
                        loadCondModel.GetDraught(lcdrow), presDraughts));

                    // The probability level is 0 for design conditions and 1 for fatigue
                    // conditions.
                    MelvenixRv5CommandLoad.SetProbLevel(designLoadConditions ? (short)0 : (short)1);

                    // The wave bending factor, heel angle, additional load and bending correction
                    // type belong to the pattern row, so all of its cases and combinations share
                    // them.
                    var wVbmFact = loadCondModel.GetWaveVerticalBendingMomentFactor(lcdrow);
                    var heelAngle = loadCondModel.GetHeelAngle(lcdrow);
                    AdditionalLoad additionalLoad = loadCondModel.GetAdditionalLoad(lcdrow);
                    var vbmCorType = loadCondModel.GetBendingMomentCorrectionType(lcdrow);

                    // For each pattern, sag is handled before hog, and this order sets the prefix
                    // numbering. With one combination selected for both, sag takes the next prefix
                    // and hog the one after it.
                    var loopHogSag = new HSRHogSagEnum[] { HSRHogSagEnum.Sag, HSRHogSagEnum.Hog };
                    foreach (var hogSag in loopHogSag)
                    {
                        for (var lcCellRow = 1;
                             lcCellRow <= loadCondModel.GetLoadCaseCount(lcdrow);
                             lcCellRow++)
                        {
                            // Only cells selected for this pattern, case and hog/sag state produce
                            // conditions. Unselected cells do nothing and do not advance the
                            // prefix.
                            if (loadCondModel.IsLoadCombinationSelected(lcdrow,
                                lcCellRow, hogSag))
                            {
                                // The load case number is cast to short for the setter. The hog
                                // flag is true only in the Hog pass.
                                MelvenixRv5CommandLoad.SetLoadCase((short)loadCondModel.GetLoadCase(lcdrow, lcCellRow));
                                MelvenixRv5CommandLoad.SetIsHoggingCondition(hogSag == HSRHogSagEnum.Hog);

                                //loading scenario
                                var lsType = loadCondModel.GetLoadScenario(lcdrow, lcCellRow);
                                // The condition is read for the pattern row, and only the fatigue
                                // branch uses it. The design branch uses lsType instead.
                                var condition = loadCondModel.GetCondition(lcdrow);

                                //get special loadcase cells
                                var shearCorType = loadCondModel.GetShearForceCorrectionType(lcdrow, lcCellRow, hogSag);
                                var hbmCorType = loadCondModel.GetHorizontalBendingMomentCorrectionType(lcdrow, lcCellRow);
                                var tmCorType = loadCondModel.GetTorsionalMomentCorrectionType(lcdrow, lcCellRow);
                                var vbmFact = loadCondModel.GetBendingMomentFactor(lcdrow, lcCellRow, hogSag);
                                var vsFact = loadCondModel.GetShearForceFactor(lcdrow, lcCellRow, hogSag);
                                // The torsional target and its application position depend on the
                                // region, the mid tank and the load case number, so they are
                                // looked up again for each selected cell.
                                var tmTarget =
                                    MelvenixRv5CommandLoad.GetTargetCalcPosTM(cargoRegion, midTankNo,
                                        loadCondModel.GetLoadCase(lcdrow, lcCellRow));
                                var tmTargetAP = MelvenixRv5CommandLoad.GetDefaultTargetAppPosTM(cargoRegion, midTankNo,
                                    loadCondModel.GetLoadCase(lcdrow, lcCellRow));

                                //Read all predefined load combinarion
                                var loadCombRowCnt = loadCondModel.GetMaxSFLC(lcdrow,
                                    lcCellRow, hogSag, out _,
                                    out var targetSFBulkhead);

                                // GetMaxSFLC returns how many shear-force combinations exist and
                                // gives a bulkhead target array indexed from 0 to count minus one.
                                // With a count of zero, the cell produces no condition.
                                for (var loadCombRow = 0; loadCombRow < loadCombRowCnt; loadCombRow++)
                                {
                                    // The prefix starts from the highest prefix found for the mid
                                    // tank and goes up before each name, across all patterns,
                                    // cases and combinations. If the highest is 12, the first new
                                    // condition gets 13 and the next 14.
                                    prefixNo = prefixNo + 1;
                                    // The name is made from the pattern, case, hog/sag state, the
                                    // running prefix, the combination count and this combination's
                                    // bulkhead target.
                                    var caseName = loadCondModel.GetLoadCombinationName(
                                        lcdrow, lcCellRow,
                                        hogSag, prefixNo,
                                        loadCombRowCnt, targetSFBulkhead[loadCombRow]);

                                    CLoadCondition loadingCondition;
                                    // Design conditions take the load scenario, wave bending
                                    // factor, additional load and heel angle. Fatigue conditions
                                    // take the pattern condition instead. In both calls targetPos
                                    // is passed for two position arguments.
                                    if (designLoadConditions)
                                    {
                                        loadingCondition =
                                            MelvenixRv5CommandLoad.CreateCSISDesignLoadConditionForTanker(caseName,
                                                midTankNo, lsType, vbmCorType, shearCorType, hbmCorType, tmCorType,
                                                vBMTarget, hBMTarget, tmTarget,
                                                vbmFact, vsFact, wVbmFact, targetSFBulkhead[loadCombRow],
                                                targetPos, targetPos, tmTargetAP, additionalLoad.LoadType,
                                                additionalLoad.CollisionLongitudinalAccelerationFactor, heelAngle,
                                                2);
                                    }
                                    else
                                    {
                                        loadingCondition =
                                            MelvenixRv5CommandLoad.CreateCSISFatigueLoadCondition(caseName,
                                                midTankNo, condition, vbmCorType, shearCorType, hbmCorType, tmCorType,
                                                vBMTarget, hBMTarget, tmTarget,
                                                vbmFact, vsFact, targetSFBulkhead[loadCombRow],
                                                targetPos, targetPos,
                                                tmTargetAP, 2);
                                    }

                                    // The condition is added to the list before its liquid loads
                                    // are attached. Every load call below adds to this same
                                    // object.
                                    loadingConditions.Add(loadingCondition);

                                    #region standard liquid loads in one load case for each LC

                                    // Cargo rows 1, 2 and 3 choose the liquid cargo, ballast and
                                    // oil compartment lists. The same row number also indexes
                                    // cargoSpaceComps and the model's content queries.
                                    for (var cargoRow = 1; cargoRow <= 3; cargoRow++)
                                    {
                                        #region Cargo Load

                                        List<CCompartment> cmCargo;
                                        if (cargoRow == 1)
                                        {
                                            cmCargo = compsLiquidCargo;
                                        }
                                        else if (cargoRow == 2)
                                        {
                                            cmCargo = compsBallast;
                                        }
                                        else
                                        {
                                            cmCargo = compsOil;
                                        }
                                        
                                        // The draught serves as the filling height only for the
                                        // cargo space compartments around the tanks. Regular tank
                                        // compartments take their height from GetFillingHeight.
                                        var tmFillingHeight = loadCondModel.GetDraught(lcdrow);

                                        var liqLoadOnTransverseBulkheads = false;
                                        // Transverse bulkhead liquid loading is turned on only for
                                        // cargo row 2 when the pattern's additional load is a
                                        // collision.
                                        if (cargoRow == 2 &&
                                            additionalLoad.LoadType == AdditionalDesignLoadTypeEnum.Collision)
                                        {
                                            liqLoadOnTransverseBulkheads = true;
                                        }

                                        if (isLiquidifiedGasType)
                                        {
                                            // For gas tankers the code turns the flag off again
                                            // for certain pattern rows, and which rows depends on
                                            // whether the tank type is prismatic or cylindrical.
                                            if ((this._ctrl.ShipHM.ApplicableRules.IsGasTanker_PrismaticAandB
                                                    && (lcdrow == 8 || lcdrow == 9))
                                                || (this._ctrl.ShipHM.ApplicableRules.IsGasTanker_Cylindrical
                                                    && (lcdrow == 7 || lcdrow == 8)))
                                            {
                                                liqLoadOnTransverseBulkheads = false;
                                            }
                                        }

                                        // Here cargo space compartments and the filtered ballast
                                        // compartments take liquid at ballast density, zero
                                        // pressure and draught filling height.
                                        if (liqLoadOnTransverseBulkheads)
                                        {
                                            foreach (var comp in cargoSpaceComps[cargoRow - 1])
                                            {
                                                MelvenixRv5CommandLoad.CreateCSISLiquidLoad(
                                                    loadingCondition,
                                                    comp,
                                                    CompLoadTypeEnum.Liquid,
                                                    ballastDensity,
                                                    0,
                                                    tmFillingHeight);
                                            }

                                            foreach (var comp in compsStbdBallast)
                                            {
                                                var yc = CompartmentsDSF.GetCSISCompartmentCentreOfGravityY(comp);
                                                var zc = CompartmentsDSF.GetCSISCompartmentCentreOfGravityZ(comp);
                                                // Only compartments whose centre of gravity has
                                                // negative y and lies below half the ship depth are
                                                // loaded. With a depth of 20, zc must be under 10.
                                                if (yc < 0 && zc < 0.5 * ShipData.GetShipD()) //Cargo tank environment
                                                {
                                                    MelvenixRv5CommandLoad.CreateCSISLiquidLoad(
                                                        loadingCondition,
                                                        comp,
                                                        CompLoadTypeEnum.Liquid,
                                                        ballastDensity,
                                                        0,
                                                        tmFillingHeight);
                                                }
                                            }
                                        }
                                        else if (isLiquidifiedGasType && cargoSpaceComps[cargoRow - 1].Count > 0)
                                        {
                                            // When the flag is off on a gas tanker, the model's
                                            // content for the space around the tank decides the
                                            // matter, and only Liquid content adds loads.
                                            var type = loadCondModel.GetSpaceAroundIndependentTankContent(lcdrow, cargoRow);
                                            
                                            if (type == CompLoadTypeEnum.Liquid)
                                            {
                                                foreach (var comp in cargoSpaceComps[cargoRow - 1])
                                                {
                                                    MelvenixRv5CommandLoad.CreateCSISLiquidLoad(
                                                        loadingCondition,
                                                        comp,
                                                        type,
                                                        ballastDensity,
                                                        0,
                                                        tmFillingHeight);
                                                }
                                            }
                                        }

                                        // Rows stop at whichever is smaller, the dialog's
                                        // transverse positions or the compartments found. With 3
                                        // positions and 2 compartments, rows 1 and 2 are loaded
                                        // and no index goes past the list.
                                        var maxRowCnt = Math.Min(loadCondModel.GetTransversePositionCount(), cmCargo.Count);
                                        
                                        for (var cgRow = 1; cgRow <= maxRowCnt; cgRow++)
                                        {
                                            var contentType = loadCondModel.GetCargoTankContent(lcdrow, cargoRow, cgRow);
                                            
                                            // On gas tankers, Liquid content loads the cargo space
                                            // compartments and not the tank itself. Checking cgRow
                                            // limits this to the first row, so three rows marked
                                            // Liquid still load those compartments only once.
                                            if (isLiquidifiedGasType && contentType == CompLoadTypeEnum.Liquid)
                                            {
                                                if (cgRow <= 1)
                                                {
                                                    foreach (var comp in cargoSpaceComps[cargoRow - 1])
                                                    {
                                                        MelvenixRv5CommandLoad.CreateCSISLiquidLoad(
                                                            loadingCondition,
                                                            comp,
                                                            CompLoadTypeEnum.Liquid,
                                                            ballastDensity,
                                                            0,
                                                            tmFillingHeight);
                                                    }
                                                }
                                            }
                                            else if (contentType != CompLoadTypeEnum.EmptyHold)
                                            {
                                                // Transverse position rows are numbered from 1 and
                                                // the list from 0, so row 1 maps to the first
                                                // compartment.
                                                CCompartment comp = cmCargo[cgRow - 1];
                                                if (comp != null)
                                                {
                                                    var fillingHeight = GetFillingHeight(comp);
                                                    var density = cargoDensity;
                                                    // Water ballast content uses ballast density, and
                                                    // every other non-empty content uses cargo density.
                                                    if (contentType == CompLoadTypeEnum.WB)
                                                    {
                                                        density = ballastDensity;
                                                    }

                                                    // Oil content becomes FuelOil unless the
                                                    // compartment's CSR type is 3, and the changed type
                                                    // is what the load receives.
                                                    if (contentType == CompLoadTypeEnum.Oil &&
                                                        FEMCommands_Compartments.GetCSISCompartmentCSRType(comp) != 3)
                                                    {
                                                        contentType = CompLoadTypeEnum.FuelOil;
                                                    }

                                                    var pressure = pVSetCargoTankRV5;
                                                    if (lsType == HSRLoadScenarioEnum.Harbour_S &&
                                                        !isLiquidifiedGasType)
                                                    {
                                                        pressure = pCargoTankRV5;
                                                    }

                                                    MelvenixRv5CommandLoad.CreateCSISLiquidLoad(
                                                        loadingCondition, comp, contentType,
                                                        density,
                                                        pressure,
                                                        fillingHeight);
                                                }
                                            }
                                        }

                                        #endregion
                                    }

                                    // Each ballast group gets one content value per pattern, and
                                    // every compartment in the group is loaded with it at ballast
                                    // density and the ballast valve setting.
                                    for (var ballRow = 1; ballRow <= 3; ballRow++)
                                    {
                                        #region Ballast Load

                                        List<CCompartment> cmBallast;
                                        if (ballRow == 1)
                                        {
                                            cmBallast = compsPerTransverse;
                                        }
                                        else if (ballRow == 2)
                                        {
                                            cmBallast = compsStbdBallast;
                                        }
                                        else
                                        {
                                            cmBallast = compsPrtBallast;
                                        }

                                        var ballastType =
                                            loadCondModel.GetBallastTankContent(lcdrow, ballRow);
                                        if (ballastType != CompLoadTypeEnum.EmptyHold)
                                        {
                                            foreach (var comp in cmBallast)
                                            {
                                                var fillingHeight = GetFillingHeight(comp);
                                                var pVSetVent = pVSetBallastTank;
                                                MelvenixRv5CommandLoad.CreateCSISLiquidLoad(
                                                    loadingCondition, comp, ballastType,
                                                    ballastDensity, pVSetVent,
                                                    fillingHeight);
                                            }
                                        }

                                        #endregion
                                    }

                                    // Fuel oil groups work like ballast groups: one content value
                                    // per pattern row and group. They use the ballast density and
                                    // the ballast valve pressure.
                                    for (var oilRow = 1; oilRow <= 3; oilRow++)
                                    {
                                        #region Oil Load

                                        List<CCompartment> cmOil;
                                        if (oilRow == 1)
                                        {
                                            cmOil = compsStbdFuelOil;
                                        }
                                        else if (oilRow == 2)
                                        {
                                            cmOil = compsCenterFuelOil;
                                        }
                                        else
                                        {
                                            cmOil = compsPrtFuelOil;
                                        }

                                        var oilType = loadCondModel.GetFuelOilTankContent(lcdrow, oilRow);

                                        var pVOilSet = pVSetBallastTank;
                                        if (oilType != CompLoadTypeEnum.EmptyHold)
                                        {
                                            foreach (var comp in cmOil)
                                            {
                                                var fillingHeight = GetFillingHeight(comp);
                                                MelvenixRv5CommandLoad.CreateCSISLiquidLoad(
                                                    loadingCondition, comp, oilType,
                                                    ballastDensity, pVOilSet, fillingHeight);
                                            }
                                        }

                                        #endregion
                                    }

                                    // These run only after all cargo, ballast and oil loads are
                                    // attached, so both steps see the complete set of loads for
                                    // the condition.
                                    MelvenixRv5CommandLoad.CalculateShearForceCorrectionAtBulkheadPositions(loadingCondition);
                                    MelvenixRv5CommandLoad.GetTargetHullGirderLoads(loadingCondition);

                                    #endregion
                                }
                            }
                        }
                    }
                }

                // Restores the cursor saved before the loops, and only outside test mode, which
                // matches where the wait cursor was set.
                if(!_testMode)
                {
                    Cursor.Current = cur;
                }
            }
        }
    }
}
