/*
 * Builds finite-element loading conditions for three ship types, ore carriers, multi-purpose
 * vessels and container ships, and appends each one to a list the caller passes in. For ore and
 * multi-purpose ships, hold data from HoldDataFactory supplies a view whose confirmed dialog holds
 * the model. The model's load combinations, design loads and shear-force adjustments are walked in
 * nested loops. Each pass sets hull parameters on MelvenixRv5CommandLoad before it creates a
 * condition, fills in its loads and computes target hull girder loads. For container ships, the
 * method collects hold compartments, container bays and hatch cover arrangements, stops at the
 * first failure, then hands off to a builder chosen by the fuel tank options.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;
using GALDALOR.Nauticus.Hull.CsisWinNEO.RV5;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class FEMLoadCondAndCompLoadsCtrl : LoadCondAndCompLoadsCtrl
    {
        /// <summary>
        /// Creates one condition per load combination, design load and shear-force adjustment of
        /// the ore-carrier model. Where the ship has the BCLIQ notation, it adds Cat1 and, for Cat2
        /// ships, Cat2 variants of the same condition. Nothing is added if the hold data is invalid
        /// or the dialog is not confirmed.
        /// </summary>
        private void CreateStandardLoadConditionsMelvenixRv5Ore(bool isStrengthAssessment, int midHoldNo, CargoRegionEnum cargoRegion, List<CLoadCondition> loadConditions)
        {
            // The hold data knows the mid hold and cargo region and carries the view whose
            // presenter model drives the loops below.
            var holdData = HoldDataFactory.GetHoldDataForOre(this, isStrengthAssessment, cargoRegion, midHoldNo, _testMode);

            // An invalid hold selection ends the method before any dialog is shown or any
            // condition is added to loadConditions.
            if (!holdData.IsValid())
                return;
            var view = holdData.View;
            // In test mode the dialog is skipped and the model is used as it stands. Otherwise a
            // cancelled dialog ends the method with nothing added.
            if (!_testMode && !view.DialogIsConfirmed(this)) return;

            // The current cursor is saved so it can be put back after the wait cursor. In test
            // mode the cursor is never changed.
            var oldCursor = Cursor.Current;

            if (!_testMode)
                Cursor.Current = Cursors.WaitCursor;

            var model = view.Presenter.Model;

            var shipData = ShipData;

            var isBcLiq = shipData.Ship.ApplicableRules.IsBCLIQ;
            // Cat2 can only be true when the ship also has BCLIQ, so the Cat2 branch below is
            // reached only from inside the Cat1 branch.
            var bcLicCat2 = isBcLiq && shipData.Ship.ApplicableRules.IsBCLIQCat2;

            // These bulkhead target positions are passed as both target arguments of every
            // condition created here.
            var targetPositionBhds = model.TargetPositions;
            // A midship cargo area request is turned into a concrete case. If the middle hold lies
            // inside the midship region, the bulkhead targets are cleared. Otherwise the region
            // becomes forward or aft, depending on where the hold sits. The region chosen here
            // feeds every target-position lookup below.
            if (cargoRegion == CargoRegionEnum.MidshipCargoArea)
            {
                if (holdData.IsMiddleCargoHoldWithinMidshipRegion())
                    targetPositionBhds = "";
                else if (holdData.IsCargoHoldForwardOfMidship())
                    cargoRegion = CargoRegionEnum.ForwardRegion;
                else
                    cargoRegion = CargoRegionEnum.AftRegion;
            }

            //BEGIN INITIAL LOADS
            var calcPointVBM = GALRETOFEMCommands_LoadConditions.GetTargetCalcPosVBM(!isStrengthAssessment, cargoRegion);
            var calcPointHBM = GALRETOFEMCommands_LoadConditions.GetTargetCalcPosHBM(!isStrengthAssessment, cargoRegion);

            // This counter numbers the condition names. It is incremented once before each
            // condition is named, so names continue after the highest prefix already in use for
            // this mid hold and assessment type.
            var maxNamePrefixNumber = MelvenixRv5CommandLoad.GetMaximumNamePrefixNumber(!isStrengthAssessment, midHoldNo);

            var loadingConditionPrescr = new List<CLoadCondition>();
            // The prescribed loading conditions are read once and used as interpolation data for
            // displacement and waterplane area at each combination's draught.
            MelvenixRv5CommandLoad.GetCSISLoadingConditionsPrescr(IsFatigue, loadingConditionPrescr);

            // The command object holds state. Draught, GM, kr, displacement, waterplane area,
            // harbour flag and probability level are set once per combination and shared by every
            // condition created inside this loop.
            foreach (var combination in model.LoadCombinations)
            {
                MelvenixRv5CommandLoad.SetDraught(combination.Draught);
                MelvenixRv5CommandLoad.SetGM(combination.MetacentricHeight);
                MelvenixRv5CommandLoad.Setkr(combination.RollRadiusOfGyration);

                // Displacement and waterplane area come from interpolating the prescribed
                // conditions at this draught, not from stored values on the combination.
                MelvenixRv5CommandLoad.SetDisplacement(MelvenixRv5CommandLoad.InterpolateDisplacement(ShipHm, combination.Draught, loadingConditionPrescr));
                MelvenixRv5CommandLoad.SetWaterPlaneArea(MelvenixRv5CommandLoad.InterpolateWaterPlaneArea(ShipHm, combination.Draught, loadingConditionPrescr));

                // Static combinations are flagged as harbour conditions.
                MelvenixRv5CommandLoad.SetIsHarbourCondition(combination.IsStatic());
                // Probability level 1 is used for fatigue-type runs, where isStrengthAssessment is
                // false, and 0 for strength assessment.
                MelvenixRv5CommandLoad.SetProbLevel(!isStrengthAssessment ? (short)1 : (short)0);

                foreach (var design in combination.DesignLoads)
                {
                    // The load case and the hog or sag flag are per design load. They must be set
                    // before the module code and the LCG position are looked up for that load
                    // case.
                    MelvenixRv5CommandLoad.SetLoadCase((short)design.LoadCase);
                    MelvenixRv5CommandLoad.SetIsHoggingCondition(design.BendingMomentShape == HSRHogSagEnum.Hog);

                    var moduleCode = MelvenixRv5CommandLoad.GetTargetCalcPosTM(cargoRegion, midHoldNo, design.LoadCase);
                    var xLcgPosition = MelvenixRv5CommandLoad.GetDefaultTargetAppPosTM(cargoRegion, midHoldNo, design.LoadCase);

                    // Each shear-force adjustment of this combination and design load becomes its
                    // own condition, with its own shear correction and bulkhead correction.
                    foreach (var shearForceAdjustment in model.GetShearForceAdjustments(combination.Name, design))
                    {
                        // Example: if the maximum prefix was 10 and two adjustments each also
                        // produce a Cat1 variant, the names get 11, 12 (Cat1), 13 and 14 (Cat1).
                        maxNamePrefixNumber++;

                        var combinationName = model.GetLoadCombinationName(combination.Name, design.LoadCase,
                            design.BendingMomentShape, maxNamePrefixNumber, shearForceAdjustment);

                        // All three moment corrections stay at No for ore conditions. Only the
                        // shear-force correction and its bulkhead position come from the
                        // adjustment.
                        var spfMAmidSports = HSRMomentCorrectionEnum.No;
                        var spfMAportMstbd = HSRMomentCorrectionEnum.No;
                        var mAtransMbotton = HSRMomentCorrectionEnum.No;

                        var spfQcorrection = model.ShearForceCorrection(shearForceAdjustment);
                        var spfXBhdPosCorrection = model.TargeShearForceCorrectionBulkhead(shearForceAdjustment);

                        CLoadCondition loadCond;
                        // Non-fatigue scenarios get a design condition with unit vertical pressure
                        // and no mass name. Fatigue scenarios get a fatigue condition that carries
                        // the combination's loading type.
                        if (combination.LoadScenario != HSRLoadScenarioEnum.Fatigue)
                        {
                            loadCond = MelvenixRv5CommandLoad.CreateCSISDesignLoadCondition(combinationName, midHoldNo,
                                combination.LoadScenario, 0d, spfMAmidSports, spfQcorrection, spfMAportMstbd, mAtransMbotton, calcPointVBM,
                                calcPointHBM, moduleCode, design.BendingMomentFactor, design.ShearForceFactor,
                                1d /* vertical pressure */, spfXBhdPosCorrection,
                                targetPositionBhds, targetPositionBhds, xLcgPosition, "" /* No mass name */, 2);
                        }
                        else
                        {
                            var loadingType = combination.LoadingType;
                            loadCond = MelvenixRv5CommandLoad.CreateCSISFatigueLoadCondition(combinationName, midHoldNo, loadingType,
                                spfMAmidSports, spfQcorrection, spfMAportMstbd, mAtransMbotton, calcPointVBM, calcPointHBM,
                                moduleCode, design.BendingMomentFactor, design.ShearForceFactor, spfXBhdPosCorrection,
                                targetPositionBhds, targetPositionBhds, xLcgPosition, 2);
                        }

                        // The condition is added to the output list before its loads are
                        // generated, so it stays in the list even if later steps change it.
                        loadConditions.Add(loadCond);

                        // Fills the condition with the compartment loads of this combination's
                        // pattern, using the hold data and the model.
                        LoadCombinationGenerator.Generate(MelvenixRv5CommandLoad, loadCond, model, holdData, combination);

                        // The bulkhead shear-force correction is computed after the loads exist,
                        // and the target hull girder loads after that. Both calls work on the
                        // filled condition.
                        MelvenixRv5CommandLoad.CalculateShearForceCorrectionAtBulkheadPositions(loadCond);
                        MelvenixRv5CommandLoad.GetTargetHullGirderLoads(loadCond);

                        // BCLIQ variants are made only for design scenarios, never for fatigue
                        // ones.
                        if (isBcLiq && combination.LoadScenario != HSRLoadScenarioEnum.Fatigue)
                        {
                            var density = model.DensityForBcLiqCat1Loads;

                            // Only combinations the model marks as relevant for this notation and
                            // region get the extra liquefiable-cargo variants.
                            if (model.IsLoadCombinationRlevantForBcLicNotation(combination.Name, cargoRegion))
                            {
                                // The Cat1 variant replaces cargo positions with heavy fuel oil.
                                // Its name is the next numbered combination name with "_Cat1"
                                // appended.
                                var loadTypeSuffix = "_Cat1";
                                var cargoLoadType = CompLoadTypeEnum.HeavyFuelOil;
                                // The variant takes a fresh prefix number, so its base name
                                // differs from the plain condition's name as well as having the
                                // suffix.
                                maxNamePrefixNumber++;

                                combinationName = model.GetLoadCombinationName(combination.Name, design.LoadCase,
                                    design.BendingMomentShape, maxNamePrefixNumber, shearForceAdjustment);
                                var newName = combinationName + loadTypeSuffix;

                                loadCond = MelvenixRv5CommandLoad.CreateCSISDesignLoadCondition(newName, midHoldNo, combination.LoadScenario, 0d, spfMAmidSports, spfQcorrection,
                                    spfMAportMstbd, mAtransMbotton, calcPointVBM, calcPointHBM, moduleCode, design.BendingMomentFactor,
                                    design.ShearForceFactor, 1f /* vertical pressure */, spfXBhdPosCorrection,
                                    targetPositionBhds, targetPositionBhds, xLcgPosition, "" /* No mass name */, 2);

                                // A copy of the combination with an empty pattern, so the
                                // replacement of cargo positions does not change the original
                                // combination.
                                var newCombination = new LoadCombinationForOre
                                {
                                    Name = combination.Name,
                                    Draught = combination.Draught,
                                    MetacentricHeight = combination.MetacentricHeight,
                                    RollRadiusOfGyration = combination.RollRadiusOfGyration,
                                    AreHatchCoverReactionForcesApplicable = combination.AreHatchCoverReactionForcesApplicable,
                                    LoadScenario = combination.LoadScenario,
                                    LoadingType = combination.LoadingType,
                                    DesignLoads = combination.DesignLoads,
                                    Pattern = new Pattern<CompLoadTypeEnum>()
                                };

                                // Positions holding a filled bulk hold or CARGOLOADPOSSVS get the
                                // variant's cargo load type. Every other position keeps its own
                                // value.
                                foreach (var position in combination.Pattern.Positions)
                                {
                                    var cargoLoad = (position.Value == CompLoadTypeEnum.FilledBulkHold) ||
                                        (position.Value == CompLoadTypeEnum.CARGOLOADPOSSVS)
                                      ? cargoLoadType : position.Value;
                                    newCombination.Pattern.Positions[position.Key] = cargoLoad;
                                }

                                // Same order as for the plain condition: add to the list, generate
                                // loads from the copied combination, then shear-force correction
                                // and hull girder targets.
                                loadConditions.Add(loadCond);
                                LoadCombinationGenerator.Generate(MelvenixRv5CommandLoad, loadCond, model, holdData, newCombination);

                                MelvenixRv5CommandLoad.CalculateShearForceCorrectionAtBulkheadPositions(loadCond);
                                MelvenixRv5CommandLoad.GetTargetHullGirderLoads(loadCond);

                                // Cat2 builds a further variant in the same way. A positive Cat2
                                // density selects BCLIQ2_R with "_Cat2R"; zero or a negative value
                                // selects BCLIQ2 with "_Cat2".
                                if (bcLicCat2)
                                {
                                    density = model.DensityForBcLiqCat2Loads;
                                    if (density > 0)
                                    {
                                        cargoLoadType = CompLoadTypeEnum.BCLIQ2_R;
                                        loadTypeSuffix = "_Cat2R";
                                    }
                                    else
                                    {
                                        cargoLoadType = CompLoadTypeEnum.BCLIQ2;
                                        loadTypeSuffix = "_Cat2";
                                    }

                                    // The Cat2 variant takes yet another prefix number. With Cat2
                                    // on, one adjustment starting from 10 uses 11, 12 and 13.
                                    maxNamePrefixNumber++;
                                    combinationName = model.GetLoadCombinationName(combination.Name, design.LoadCase,
                                        design.BendingMomentShape, maxNamePrefixNumber, shearForceAdjustment);

                                    newName = combinationName + loadTypeSuffix;

                                    loadCond = MelvenixRv5CommandLoad.CreateCSISDesignLoadCondition(newName, midHoldNo, combination.LoadScenario, 0d, spfMAmidSports,
                                        spfQcorrection, spfMAportMstbd, mAtransMbotton, calcPointVBM, calcPointHBM, moduleCode,
                                        design.BendingMomentFactor, design.ShearForceFactor, 1f /* vertical pressure*/,
                                        spfXBhdPosCorrection, targetPositionBhds, targetPositionBhds, xLcgPosition, "" /* No mass name */, 2);

                                    // A second copy is built from the original combination's
                                    // pattern, not from the Cat1 copy, so only bulk and
                                    // CARGOLOADPOSSVS positions become the Cat2 type.
                                    newCombination = new LoadCombinationForOre
                                    {
                                        Name = combination.Name,
                                        Draught = combination.Draught,
                                        MetacentricHeight = combination.MetacentricHeight,
                                        RollRadiusOfGyration = combination.RollRadiusOfGyration,
                                        AreHatchCoverReactionForcesApplicable = combination.AreHatchCoverReactionForcesApplicable,
                                        LoadScenario = combination.LoadScenario,
                                        LoadingType = combination.LoadingType,
                                        DesignLoads = combination.DesignLoads,
                                        Pattern = new Pattern<CompLoadTypeEnum>()
                                    };

                                    foreach (var position in combination.Pattern.Positions)
                                    {
                                        var cargoLoad = (position.Value == CompLoadTypeEnum.FilledBulkHold) ||
                                            (position.Value == CompLoadTypeEnum.CARGOLOADPOSSVS)
                                          ? cargoLoadType : position.Value;
                                        newCombination.Pattern.Positions[position.Key] = cargoLoad;
                                    }

                                    loadConditions.Add(loadCond);
                                    LoadCombinationGenerator.Generate(MelvenixRv5CommandLoad, loadCond, model, holdData, newCombination);

                                    MelvenixRv5CommandLoad.CalculateShearForceCorrectionAtBulkheadPositions(loadCond);
                                    MelvenixRv5CommandLoad.GetTargetHullGirderLoads(loadCond);
                                }
                            }
                        }
                    }
                }

                // Puts back the cursor saved before the loop. The line sits inside the combination
                // loop, so it runs at the end of each combination pass.
                if (!_testMode)
                    Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Creates conditions for a multi-purpose vessel model. Combinations that need deck, tween
        /// deck, block or crane loads are skipped when the matching flag is off. Nothing happens
        /// unless the view is an Rv5_Design_MPV.
        /// </summary>
        public void CreateStandardLoadConditionsMelvenixRv5Mpv(bool isStrengthAssessment, int midHoldNo, CargoRegionEnum cargoRegion, List<CLoadCondition> loadConditions, bool hasDeckLoads, bool hasTweenDeck, bool hasBlockLoads, bool hasCraneLoads)
        {
            // The call passes no test-mode argument, unlike the ore path.
            var holdData = HoldDataFactory.GetHoldDataForMpv(this, isStrengthAssessment, cargoRegion, midHoldNo);

            if (!holdData.IsValid())
                return;
            // If the view is not an Rv5_Design_MPV, the cast yields null and the method ends with
            // no dialog and no conditions.
            var view = holdData.View as Rv5_Design_MPV;
            if (view != null)
            {
                // The view receives the main bulk hold and the four load-type flags before the
                // dialog is shown, so the dialog reflects what will be built.
                view.MainBulkCompartment = holdData.GetMainBulkHoldData;
                view.HasDeckLoads = hasDeckLoads;
                view.HasTweenDeck = hasTweenDeck;
                view.HasBlockLoads = hasBlockLoads;
                view.HasCraneLoads = hasCraneLoads;

                if (!_testMode && !view.DialogIsConfirmed(this)) return;

                var oldCursor = Cursor.Current;

                if (!_testMode)
                    Cursor.Current = Cursors.WaitCursor;

                var model = view.Presenter.Model;

                // Bulkhead target positions are always empty for multi-purpose vessels. Block
                // loads set target bulkhead positions on the condition directly further down.
                var targetPositionBhds = "";

                //BEGIN INITIAL LOADS
                var calcPointVBM = GALRETOFEMCommands_LoadConditions.GetTargetCalcPosVBM(!isStrengthAssessment, cargoRegion);
                var calcPointHBM = GALRETOFEMCommands_LoadConditions.GetTargetCalcPosHBM(!isStrengthAssessment, cargoRegion);

                // Works like the ore path: the prefix counter starts from the highest existing
                // number and is incremented before each condition is named.
                var maxNamePrefixNumber = MelvenixRv5CommandLoad.GetMaximumNamePrefixNumber(!isStrengthAssessment, midHoldNo);

                var loadingConditionPrescr = new List<CLoadCondition>();
                // The prescribed conditions are selected with !isStrengthAssessment here, where
                // the ore path passes IsFatigue.
                MelvenixRv5CommandLoad.GetCSISLoadingConditionsPrescr(!isStrengthAssessment, loadingConditionPrescr);

                foreach (var combination in model.LoadCombinations)
                {
                    // A heavy deck combination is skipped without deck loads, and a tween deck
                    // combination without tween deck.
                    if (!hasDeckLoads && combination.HeavyDeckLoading)
                        continue;
                    if (!hasTweenDeck && combination.TweenDeckLoading)
                        continue;
                    // A block-loading combination is skipped for a missing block flag only when it
                    // is neither heavy deck nor tween deck, since those kinds also build inner
                    // bottom block loads in their own branches.
                    if (!hasBlockLoads && combination.BlockLoading
                        && !combination.HeavyDeckLoading && !combination.TweenDeckLoading)
                        continue;
                    if (!hasCraneLoads && combination.CraneLoading)
                        continue;

                    // Draught, GM and kr are rounded to three decimals, with midpoints going away
                    // from zero. Displacement and waterplane area below are still interpolated at
                    // the unrounded draught.
                    MelvenixRv5CommandLoad.SetDraught(Math.Round(combination.Draught, 3, MidpointRounding.AwayFromZero));
                    MelvenixRv5CommandLoad.SetGM(Math.Round(combination.MetacentricHeight, 3, MidpointRounding.AwayFromZero));
                    MelvenixRv5CommandLoad.Setkr(Math.Round(combination.RollRadiusOfGyration, 3, MidpointRounding.AwayFromZero));

                    MelvenixRv5CommandLoad.SetDisplacement(MelvenixRv5CommandLoad.InterpolateDisplacement(ShipHm, combination.Draught, loadingConditionPrescr));
                    MelvenixRv5CommandLoad.SetWaterPlaneArea(MelvenixRv5CommandLoad.InterpolateWaterPlaneArea(ShipHm, combination.Draught, loadingConditionPrescr));
                    // The harbour flag is not set in this path, so it keeps whatever value the
                    // command object last held.
                    MelvenixRv5CommandLoad.SetProbLevel(!isStrengthAssessment ? (short)1 : (short)0);

                    var contTanks = new List<CCompartment>();
                    var contCargoHold = new List<CCompartment>();
                    var contBallast = new List<CCompartment>();

                    MelvenixRv5CommandComp.GetCSISBallastCompartments(contTanks, contCargoHold, contBallast);

                    foreach (var design in combination.DesignLoads)
                    {
                        MelvenixRv5CommandLoad.SetLoadCase((short)design.LoadCase);
                        MelvenixRv5CommandLoad.SetIsHoggingCondition(design.BendingMomentShape == HSRHogSagEnum.Hog);

                        var moduleCode = MelvenixRv5CommandLoad.GetTargetCalcPosTM(cargoRegion, midHoldNo, design.LoadCase);
                        var xLcgPosition = MelvenixRv5CommandLoad.GetDefaultTargetAppPosTM(cargoRegion, midHoldNo, design.LoadCase);

                        foreach (var shearForceAdjustment in model.GetShearForceAdjustments(combination.Name, design))
                        {
                            // One name number is used per condition. There are no extra variants
                            // here.
                            maxNamePrefixNumber++;

                            var combinationName = model.GetLoadCombinationName(combination.Name, design.LoadCase,
                                design.BendingMomentShape, maxNamePrefixNumber, shearForceAdjustment);

                            var spfMAmidSports = HSRMomentCorrectionEnum.No;
                            var spfMAportMstbd = HSRMomentCorrectionEnum.No;
                            var mAtransMbotton = HSRMomentCorrectionEnum.No;

                            if (combination.IsStatic())
                            {
                                mAtransMbotton = HSRMomentCorrectionEnum.No;
                                spfMAportMstbd = HSRMomentCorrectionEnum.No;
                            }

                            var spfQcorrection = model.ShearForceCorrection(shearForceAdjustment);
                            var spfXBhdPosCorrection = model.TargeShearForceCorrectionBulkhead(shearForceAdjustment);

                            CLoadCondition loadCond;
                            if (combination.LoadScenario != HSRLoadScenarioEnum.Fatigue)
                            {
                                loadCond = MelvenixRv5CommandLoad.CreateCSISDesignLoadCondition(combinationName, midHoldNo,
                                    combination.LoadScenario, 0d, spfMAmidSports, spfQcorrection, spfMAportMstbd, mAtransMbotton, calcPointVBM,
                                    calcPointHBM, moduleCode, design.BendingMomentFactor, design.ShearForceFactor,
                                    1d /* vertical pressure */, spfXBhdPosCorrection,
                                    targetPositionBhds, targetPositionBhds, xLcgPosition, "" /* No mass name */, 2);
                            }
                            else
                            {
                                // Fatigue conditions here always use the Design loading type
                                // instead of a value taken from the combination.
                                var loadingType = LoadingTypeEnum.Design;
                                loadCond = MelvenixRv5CommandLoad.CreateCSISFatigueLoadCondition(combinationName,
                                    midHoldNo, loadingType, spfMAmidSports, spfQcorrection, spfMAportMstbd, mAtransMbotton, calcPointVBM,
                                    calcPointHBM, moduleCode, design.BendingMomentFactor,
                                    design.ShearForceFactor, spfXBhdPosCorrection,
                                    targetPositionBhds, targetPositionBhds, xLcgPosition, 2);
                            }

                            // The condition is added first and then filled with loads, in the same
                            // way as the ore path.
                            loadConditions.Add(loadCond);

                            // The hold contents choose the primary load. A filled bulk hold gives
                            // a cargo load and water ballast gives a ballast load. Crane loads are
                            // created only when the hold is neither of those.
                            var holdContents = model.GetHoldContents(combination.Name);

                            if (holdContents == CompLoadTypeEnum.FilledBulkHold)
                                holdData.View.Presenter.CreateCargoLoadInCsis(MelvenixRv5CommandLoad, loadCond);
                            else if (holdContents == CompLoadTypeEnum.WB)
                                holdData.View.Presenter.CreateWaterBallastLoadInCsis(MelvenixRv5CommandLoad, loadCond);
                            else if (combination.CraneLoading)
                                holdData.View.Presenter.CreateCraneLoadsInCsis(combination.Name, MelvenixRv5CommandLoad, loadCond);

                            // These bulkhead positions are passed by reference to the inner bottom
                            // block load, which may change them. The final values are stored as
                            // the condition's target bulkheads.
                            var aftTargetBhdPos = 0d;
                            var fwdTargetBhdPos = 0d;

                            // Tween deck, heavy deck and plain block loading are exclusive,
                            // checked in that order. Each ends with an inner bottom block load and
                            // stores the target bulkhead positions.
                            if (combination.TweenDeckLoading)
                            {
                                holdData.View.Presenter.CreateTweenDeckBlockLoadInCsis(combination.Name, loadCond);
                                holdData.View.Presenter.CreateInnerBottomBlockLoadInCsis(combination.Name, MelvenixRv5Command, loadCond,
                                    ref aftTargetBhdPos, ref fwdTargetBhdPos);

                                loadCond.mPosAftTargetBhd = aftTargetBhdPos;
                                loadCond.mPosFwdTargetBhd = fwdTargetBhdPos;
                            }
                            else if (combination.HeavyDeckLoading)
                            {
                                // The hatch cover block load returns its own bulkhead positions as
                                // out values. They are scaled before the inner bottom call.
                                double aftTargetBhdPos1, fwdTargetBhdPos1;

                                holdData.View.Presenter.CreateMainDeckHatchCoverBlockLoadInCsis(combination.Name, loadCond,
                                    out aftTargetBhdPos1, out fwdTargetBhdPos1);

                                // Dividing by 1000 scales the returned positions. For example,
                                // 125000 becomes 125 before it goes to the inner bottom block
                                // load.
                                aftTargetBhdPos = aftTargetBhdPos1 / 1000.0;
                                fwdTargetBhdPos = fwdTargetBhdPos1 / 1000.0;

                                holdData.View.Presenter.CreateInnerBottomBlockLoadInCsis(combination.Name, MelvenixRv5Command,
                                    loadCond, ref aftTargetBhdPos, ref fwdTargetBhdPos);

                                loadCond.mPosAftTargetBhd = aftTargetBhdPos;
                                loadCond.mPosFwdTargetBhd = fwdTargetBhdPos;
                            }
                            else if (combination.BlockLoading)
                            {
                                // With plain block loading, the inner bottom call starts from
                                // positions of zero.
                                holdData.View.Presenter.CreateInnerBottomBlockLoadInCsis(combination.Name, MelvenixRv5Command, loadCond,
                                    ref aftTargetBhdPos, ref fwdTargetBhdPos);

                                loadCond.mPosAftTargetBhd = aftTargetBhdPos;
                                loadCond.mPosFwdTargetBhd = fwdTargetBhdPos;
                            }

                            // Unlike the ore path, both shear-force corrections are set to zero
                            // and no bulkhead correction is computed before the hull girder
                            // targets.
                            var sfCorrectionAft = 0.0;
                            var sfCorrectionFwd = 0.0;

                            loadCond.mSFCorrectionAft = sfCorrectionAft;
                            loadCond.mSFCorrectionFwd = sfCorrectionFwd;

                            MelvenixRv5CommandLoad.GetTargetHullGirderLoads(loadCond);
                        }
                    }

                    // The cursor is restored at the end of each combination that was not skipped,
                    // again inside the combination loop.
                    if (!_testMode)
                        Cursor.Current = oldCursor;
                }
            }
        }

        /// <summary>
        /// Collects the container hold compartments, fuel compartments, container bays and hatch
        /// cover arrangements, then passes them to one of four builders depending on the fuel tank
        /// options. The first failed step shows its message, except in test mode, and returns with
        /// nothing added.
        /// </summary>
        private void CreateStandardLoadConditionsRv5RulesContainer(int aftHoldNo, int midHoldNo, int fwdHoldNo,
                CargoRegionEnum cargoRegion, bool fuelOilDeepTankStructure, bool fuelGasLngTankStructure,
                bool designLoadConditions, List<CLoadCondition> loadingConditions)
        {
            // A null output list or a missing compartment-and-loads data set ends the method
            // quietly, with no message.
            if (loadingConditions == null)
                return;

            if (_ctrl.Ship.CompAndLoads.DataSet == null)
                return;

            var ship = _ctrl.Ship;

            var msg = "";

            var contCargoHold = new List<CCompartment>();

            // With a fuel oil deep tank or an LNG fuel gas tank, compartments are gathered from
            // the aft hold to the forward hold. Without either, only the mid hold is used.
            if ((fuelOilDeepTankStructure || fuelGasLngTankStructure))
            {
                // On failure the command fills msg. It is shown as an error box unless in test
                // mode, and the method returns.
                if (!MelvenixRv5CommandComp.GetContainerHoldCompartments(aftHoldNo, fwdHoldNo, contCargoHold, ref msg))
                {
                    if (!_testMode)
                        MessageBox.Show(msg, "Create standard loading conditions", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            else
            {
                if (!MelvenixRv5CommandComp.GetContainerHoldCompartments(midHoldNo, contCargoHold, ref msg))
                {
                    if (!_testMode)
                        MessageBox.Show(msg, "Create standard loading conditions", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            CContainerBay condFuelFs;
            var contLateralBhd = new List<CCompartment>();

            // Finds fuel compartments between the holds: lateral bulkhead compartments go into the
            // list and the container bay value comes out as condFuelFs. Both are passed on to the
            // builders below.
            MelvenixRv5CommandComp.GetCsisFuelOilAndFuelGasCompartmentsBetweenHolds(contCargoHold, contLateralBhd, out condFuelFs);

            var contContainerBay = new List<CContainerBay>();
            // Container bays are found for the gathered holds, taking the fuel tank option and
            // condFuelFs into account. A failure is reported and ends the method.
            if (!MelvenixRv5CommandComp.GetContainerBays(contCargoHold, (fuelOilDeepTankStructure || fuelGasLngTankStructure), condFuelFs, contContainerBay, ref msg))
            {
                if (!_testMode)
                    MessageBox.Show(msg, "Create standard loading conditions", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var contHatchCoverArr = new List<CHatchCoverArr>();
            // Hatch cover arrangements are derived from the container bays, so this step needs the
            // bays collected first.
            if (!CmdHatchCovers.GetHatchCoverArrangements(contContainerBay, contHatchCoverArr, ref msg))
            {
                if (!_testMode)
                    MessageBox.Show(msg, "Create standard loading conditions", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Fuel oil deep tank structure wins when both fuel flags are set, so the fuel gas
            // builders run only without it.
            if (fuelOilDeepTankStructure)
            {
                CreateStandardLoadConditionsRv5RulesContainerWithHfo(aftHoldNo, fwdHoldNo, cargoRegion, contCargoHold,
                     contContainerBay, condFuelFs, contHatchCoverArr, contLateralBhd, designLoadConditions, loadingConditions);
            }
            else if (fuelGasLngTankStructure)
            {
                // For fuel gas tanks, designLoadConditions chooses between the design builder and
                // the fatigue builder. Both still receive the flag.
                if (designLoadConditions)
                {
                    CreateStandardLoadConditionsObbeBexRulesContainerWithFuelGas(aftHoldNo, fwdHoldNo, cargoRegion, contCargoHold,
                        contContainerBay, condFuelFs, contHatchCoverArr, contLateralBhd, designLoadConditions, loadingConditions);
                }
                else
                {
                    CreateFatigueLoadConditionsObbeBexRulesContainerWithFuelGas(aftHoldNo, fwdHoldNo, cargoRegion, contCargoHold,
                        contContainerBay, condFuelFs, contHatchCoverArr, contLateralBhd, designLoadConditions, loadingConditions);
                }
            }
            else
            {
                // Without fuel tank structure, the builder gets the mid hold number, not the aft
                // and forward holds, matching the mid-hold-only compartment search above.
                CreateStandardLoadConditionsRv5RulesContainerWithoutHfo(midHoldNo, cargoRegion, contCargoHold,
                    contContainerBay, contHatchCoverArr, designLoadConditions, loadingConditions, contLateralBhd);
            }
        }
    }
}
