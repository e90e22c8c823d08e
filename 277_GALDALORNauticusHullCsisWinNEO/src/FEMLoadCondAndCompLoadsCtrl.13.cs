/*
 * Builds the finite element load conditions for a container vessel from a standard design load
 * combinations page, and adds them to a list the caller supplies. The main method loops over
 * loading patterns, then sagging before hogging, then each selected load case, then each
 * additional load. Every pass creates one CLoadCondition and attaches container, fuel, ballast,
 * pipe-break and hatch cover loads to it. It then runs the shear force correction and target hull
 * girder load steps on it. Settings for a pattern are pushed into MelvenixRv5CommandLoad before
 * that pattern's conditions are created. Several local variables keep their values from one pass
 * to the next. Static helpers group fuel oil tanks by the transverse centre of gravity, and an
 * override collects the compartments selected in the tank plan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class FEMLoadCondAndCompLoadsCtrl : LoadCondAndCompLoadsCtrl
    {
        /// <summary>
        /// Create a set of load conditions from a user defined standard design load combinations page for a Container vessel.
        /// The MelvenixRv5Command class is used for calculation of loads and for generation of the result tables.
        /// </summary>
        /// <param name="dlg">The page with user defined standard design load combinations for a Container vessel.
        /// </param>
        /// <param name="cargoRegion">Cargo region.</param>
        /// <param name="containerHoldCompartments">List of container cargo hold compartments</param>
        /// <param name="containerBays">List of container bays</param>
        /// <param name="hatchCoverArrangements">List of hatch cover arrangements</param>
        /// <param name="fuelOilCompartments">List of fuel oil compartments.</param>
        /// <param name="midHoldNo">The hold adjacent to the reference origin.</param>
        /// <param name="designLoadConditions">true if design load cases shall be created, otherwise false.</param>
        /// <param name="bayAboveHighFuelTank">The bay above the high fuel tank.</param>
        /// <param name="loadingConditions">The loading conditions.</param>
        private void CreateLoadFromDlgInputForContainerShip(
            StandardDesignLoadCombinationsBase dlg,
            CargoRegionEnum cargoRegion,
            List<CCompartment> containerHoldCompartments,
            List<CContainerBay> containerBays,
            List<CHatchCoverArr> hatchCoverArrangements,
            List<CCompartment> fuelOilCompartments,
            int midHoldNo,
            bool designLoadConditions,
            CContainerBay bayAboveHighFuelTank,
            List<CLoadCondition> loadingConditions)
        {
            // The "FE Manager" message category is cleared at the start, so the vapour pressure
            // warnings below are the only ones in that category from this run. With no message
            // window, both the clear and the later warnings are skipped through the
            // null-conditional calls.
            var messageWindow = this._ctrl.MessageWindow;
            messageWindow?.ClearMessageCategory("FE Manager");

            // The following parameters are needed for generation of the stowage patterns using the Metaheuristic algortihms of the CSIS CAD Inteface project: FEAModelGeneratorClass.
            int maxEsttime = 999;
            // maxEsttime and shpInt are never changed and are passed as they are to
            // CmdContainers.GenerateContainersInBay for every bay that gets containers.
            double shpInt = 0.01;

            // Time consuming operation. Set the cursor to wait:
            System.Windows.Forms.Cursor preCursor = System.Windows.Forms.Cursor.Current;
            // The cursor is left alone in test mode. It is restored at the end under the same
            // test, so both changes always happen together.
            if (!_testMode)
            {
                Cursor.Current = Cursors.WaitCursor;
            }

            // For a Tank cargo region the target positions stay an empty string. Otherwise they
            // are read once from the page and passed twice to each load condition creation call
            // further down.
            string tarRes = "";
            if (cargoRegion != CargoRegionEnum.Tank)
            {
                tarRes = dlg.TargetPositions;
            }

            // Get target application positions for aft and fwd bulkheads:
            double minX = 0;
            double maxX = 0;
            double minY = 0;
            double maxY = 0;
            double maxZ = 0;
            double minZ = 0;
            // Reads the bounding box of the first and of the last container hold, so
            // containerHoldCompartments must not be empty. With a single hold, both calls read the
            // same compartment.
            CompartmentsDSF.GetCSISCompartmentBoundingBox(
                containerHoldCompartments[0], ref minX, ref maxX,
                ref minY, ref maxY, ref maxZ, ref minZ);
            double aftMinX = 0;
            double aftMaxX = 0;
            double fwdMinY = 0;
            double fwdMaxY = 0;
            double fwdMaxZ = 0;
            double fwdMinZ = 0;
            // The last hold's values go into a second set of variables, in the same argument order
            // as the first call.
            CompartmentsDSF.GetCSISCompartmentBoundingBox(
                containerHoldCompartments[containerHoldCompartments.Count - 1], ref aftMinX, ref aftMaxX,
                ref fwdMinY, ref fwdMaxY, ref fwdMaxZ, ref fwdMinZ);
            // fwdMaxY holds the last compartment's value in the same output slot where maxY holds
            // the first compartment's value. When the first compartment's minX is larger than that
            // value, the first-slot and fourth-slot values are exchanged between the two sets.
            // Example: a first minX of 150 against a last fwdMaxY of 100 triggers the swap. A
            // first minX of 20 against 100 leaves the values unchanged.
            if (minX > fwdMaxY)
            {
                // The first compartment is in fact the last container hold. Change order in order to get aft and fwd:
                double tmp = minX;
                minX = aftMinX;
                aftMinX = tmp;

                tmp = maxY;
                maxY = fwdMaxY;
                fwdMaxY = tmp;
            }
            // The general settings values are divided by 1000. For example, 125000 becomes 125.
            double rTargetAftBhd = _ctrl.AftTargetBhdFromGeneralSettings / 1000;
            double rTargetFwdBhd = _ctrl.FwdTargetBhdFromGeneralSettings / 1000;
            // A NaN, zero or negative aft setting falls back to maxY from the bounding box step
            // above. In the same way, a missing fwd setting falls back to aftMinX.
            if (double.IsNaN(rTargetAftBhd) || rTargetAftBhd <= 0)
            {
                rTargetAftBhd = maxY;
            }
            if (double.IsNaN(rTargetFwdBhd) || rTargetFwdBhd <= 0)
            {
                rTargetFwdBhd = aftMinX;
            }

            // Get port/stb water ballast tanks before, between and after the holds:
            List<CCompartment> cswbCompartments = new List<CCompartment>();
            // Collects the ballast water tanks between minX and fwdMaxY, after any swap above.
            // This list is filled only here and is used for the water ballast filling of every
            // load condition.
            MelvenixRv5CommandComp.GetCSISCompartments(cswbCompartments, (int) GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.BallastWaterTank, minX, fwdMaxY);
            List<CCompartment> ballastFuelOilTanksFwd = new List<CCompartment>();
            // The ballast/fuel oil tanks in the same range get water ingress only when
            // dMinimumDraught is set above zero, which happens for the pipe-break patterns of gas
            // fuel pages.
            MelvenixRv5CommandComp.GetCSISCompartments(
                ballastFuelOilTanksFwd, (int) GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.BallastFuelOilTanks, minX, fwdMaxY);

            // Specify the target calculation positions:
            TargetCalculationPositionEnum targetCalcPos =
                GALRETOFEMCommands_LoadConditions.GetTargetCalcPosVBM(IsFatigue, cargoRegion);
            // Both target calculation positions depend only on IsFatigue and the cargo region, so
            // they are computed once and shared by every load condition of this run.
            TargetCalculationPositionEnum targetCalcPos2 =
                GALRETOFEMCommands_LoadConditions.GetTargetCalcPosHBM(IsFatigue, cargoRegion);

            // Start prefix number for load condition names
            int maxNameNumber = MelvenixRv5CommandLoad.GetMaximumNamePrefixNumber(IsFatigue, midHoldNo);

            // There is no set method for filling levels in the RV5_Design() class, so type cast is needed:
            RV5_Design_Container design = dlg as RV5_Design_Container;
            RV5_Design_ContainerHFO designHfo = dlg as RV5_Design_ContainerHFO;
            RV5_Design_ContainerGasFuel designLNG = dlg as RV5_Design_ContainerGasFuel;
            RV5_Fatigue_ContainerGasFuel fatigueLNG = dlg as RV5_Fatigue_ContainerGasFuel;

            // These values are declared outside the loops. A value set for one pattern is still in
            // place for the next pattern unless that pattern's branch sets it again.
            double fuelDensity = 0.0;
            double fuelVapour = 0.0;
            bool waterBallastFilled = false;
            bool waterBallastSbFilled = false;
            double containerWeight20FtFull = 0.0;
            double containerWeight40FtFull = 0.0;
            int containersInStackHold = 0;
            int containersInStackFoBay = 0;
            double containerWeight20FtDeck = 0.0;
            double containerWeight40FtDeck = 0.0;
            // Starts at 100 and is never changed for an HFO page, so HFO fuel oil tanks are always
            // filled to the 100 percent default height.
            int percentageFoTankFilling = 100;
            // Only a fatigue gas fuel page sets these two. For every other page type, no
            // user-defined accelerations or dynamic sea pressure are added to the load conditions.
            GALRETOCommand_PrescriptiveLoads.AccelerationsInterface userDefAccelerations = null;
            GALRETOCommand_PrescriptiveLoads.DynamicPressureInterface userDefPressure = null;
            if (design != null)
            {
                // A plain container design page has no fuel density input, so DensitySw is used.
                // Its per-pattern weights and ballast flags are read inside the loop instead.
                fuelDensity = DensitySw;
                containersInStackHold = design.GetContainersInStackHold();
            }
            else if (designHfo != null)
            {
                // The HFO page gives fixed values for the whole run. Stack counts differ between
                // ordinary holds and the bay above the high fuel tank.
                fuelDensity = designHfo.GetFuelOilDensity();
                containerWeight20FtFull = designHfo.GetContainerWeight20FtHold();
                containerWeight40FtFull = designHfo.GetContainerWeight40FtHold();
                containersInStackHold = designHfo.GetContainersInStackHoldOther();
                containersInStackFoBay = designHfo.GetContainersInStackHoldFoBay();
                containerWeight20FtDeck = designHfo.GetContainerWeight20FtDeck();
                containerWeight40FtDeck = designHfo.GetContainerWeight40FtDeck();
            }
            else if (designLNG != null)
            {
                // The 40 ft weights of a gas fuel design page are not set here. They are read per
                // pattern inside the loop.
                fuelDensity = designLNG.GetFuelGasDensity();
                fuelVapour = designLNG.GetFuelGasVapourP();
                containerWeight20FtFull = designLNG.GetContainerWeight20FtHold();
                containersInStackHold = designLNG.GetContainersInStackHoldOther();
                containersInStackFoBay = designLNG.GetContainersInStackHoldFoBay();
                containerWeight20FtDeck = designLNG.GetContainerWeight20FtDeck();
            }
            else if (fatigueLNG != null)
            {
                // A fatigue gas fuel page sets only 40 ft weights here, so 20 ft containers on
                // such a page use weight 0.0.
                fuelDensity = fatigueLNG.GetFuelGasDensity();
                fuelVapour = fatigueLNG.GetFuelGasVapourP();
                containerWeight40FtFull = fatigueLNG.GetContainerWeight40FtHold();
                containersInStackHold = fatigueLNG.GetContainersInStackHoldOther();
                containersInStackFoBay = fatigueLNG.GetContainersInStackHoldFoBay();
                containerWeight40FtDeck = fatigueLNG.GetContainerWeight40FtDeck();
                userDefAccelerations = fatigueLNG.UserDefinedAccelerations();
                userDefPressure = fatigueLNG.UserDefinedPressure();
            }

            // The flag becomes true only when the gas fuel tank type attribute is not null and has
            // the value noted on the comparison. Otherwise it stays false.
            bool isPreRv3Edition = false;
            if (!this._ctrl.ShipHM.CsisShip.ShipData.CVesselClassNotationsAttr.IsmGasFuelTankTypeNull())
            {
                isPreRv3Edition = this._ctrl.ShipHM.CsisShip.ShipData.CVesselClassNotationsAttr.mGasFuelTankType ==
                                  15; //Old Type B enum
            }
            //Show warning for too high vapour presssure - see comment 16.12:
            if (fuelVapour > 70 && !isPreRv3Edition)
            {
                //kPa == [N/mm2] * 1000 => N/cm2 * 100.000
                string txt = "Warning: Vapour pressure given = " + fuelVapour.ToString() +
                             " [kN/m2]" +
                             "\nThis is larger than requirement. Please see footnote 1) The design vapour pressure P0 shall be less than 0.07 MPa, see Ch.7 Sec.20 [1.1.2].";
                messageWindow?.AddMessage(MessageType.Warning, "FE Manager", txt);
            }
            else if (fuelVapour > 0 && fuelVapour < 0.080)
            {
                string txt = "Warning: Vapour pressure given = " + fuelVapour.ToString() +
                             " [kPa]" +
                             "\nPlease note that input unit for this pressure is in [kPa] and should be 70 [kPa] or less.";
                messageWindow?.AddMessage(MessageType.Warning, "FE Manager", txt);
            }

            // Create a prescriptive load condition for each loading pattern:
            List<CLoadCondition> loadConditions = new List<CLoadCondition>();
            // The prescriptive loading conditions read here are used only as the basis for
            // interpolating displacement and water plane area at each pattern's draught.
            MelvenixRv5CommandLoad.GetCSISLoadingConditionsPrescr(IsFatigue, loadConditions);
            // Patterns are numbered from 1 up to and including the count. The five setter calls
            // below put this pattern's draught, GM, kr, displacement and water plane area into
            // MelvenixRv5CommandLoad before any of its load conditions are created.
            for (int p = 1; p <= dlg.GetLoadingPatternCount(); p++)
            {
                MelvenixRv5CommandLoad.SetDraught(dlg.GetDraught(p));
                MelvenixRv5CommandLoad.SetGM(dlg.GetGm(p));
                MelvenixRv5CommandLoad.Setkr(dlg.GetKr(p));
                MelvenixRv5CommandLoad.SetDisplacement(
                    MelvenixRv5CommandLoad.InterpolateDisplacement(ShipHm, dlg.GetDraught(p), loadConditions));
                MelvenixRv5CommandLoad.SetWaterPlaneArea(
                    MelvenixRv5CommandLoad.InterpolateWaterPlaneArea(ShipHm, dlg.GetDraught(p), loadConditions));

                HSRLoadScenarioEnum loadScenario = dlg.GetLoadScenario(p);
                string bmCurveLoadAdj = dlg.GetStillWaterBendingMomentCurve(p);
                // The probability level is set once per pattern from the designLoadConditions
                // flag. It is the same flag that later chooses between design and fatigue
                // creation.
                if (designLoadConditions)
                {
                    MelvenixRv5CommandLoad.SetProbLevel(0); // ULS
                }
                else
                {
                    MelvenixRv5CommandLoad.SetProbLevel(1); // FLS
                }

                // hg runs 2 then 1, so for every pattern all sagging conditions are created before
                // the hogging ones. This order is also reflected in the name numbering.
                for (int hg = 2; hg >= 1; hg--)
                {
                    var hs = HSRHogSagEnum.Hog;
                    if (hg == 2) //2 => sagging condition
                    {
                        hs = HSRHogSagEnum.Sag;
                    }

                    //Load cases:
                    for (int loadCaseIndex = 1; loadCaseIndex <= dlg.GetLoadCaseCount(p); loadCaseIndex++)
                    {
                        // Each load case is checked separately for sagging and hogging, so one
                        // case can produce conditions for only one of the two.
                        if (!dlg.IsLoadCaseSelected(p, loadCaseIndex, hs))
                        {
                            // ie "X" outside of the ZCurve
                            continue;
                        }

                        // One load condition is created for each additional load of the pattern.
                        // If the pattern has no additional loads, a selected load case produces no
                        // condition at all.
                        var additionalLoads = dlg.GetAdditionalLoads(p);
                        foreach (var additionalLoad in additionalLoads)
                        {
                            //Create new load condition
                            MelvenixRv5CommandLoad.SetLoadCase((short) dlg.GetLoadCase(p, loadCaseIndex));
                            // Set again for every condition because the same command object serves
                            // both hogging and sagging passes.
                            MelvenixRv5CommandLoad.SetIsHoggingCondition(hg == 1);

                            //Bending moment correction method for RV5 - see GUI for EUGeneralSettings:
                            HSRMomentCorrectionEnum VBM_Correction = dlg.GetVbmCorrection(p, loadCaseIndex);
                            HSRShearForceCorrectionEnum VSF_Correction = dlg.GetVsfCorrection(p, loadCaseIndex, hs);

                            //hg must be 2nd index since 2. creation refer to 1: 'sag' and 2: 'hog' in loading manual
                            HSRMomentCorrectionEnum HBM_Correction = dlg.GetHbmCorrection(p, loadCaseIndex);
                            HSRMomentCorrectionEnum TM_Correction = dlg.GetTmCorrection(p, loadCaseIndex);

                            //Get bending moment and shear force factor
                            double factorBM = dlg.GetBendingMomentFactor(p, loadCaseIndex, hs);
                            double factorSF = dlg.GetShearForceFactor(p, loadCaseIndex, hs);

                            //Get angle and target application position
                            //For container ships targets are in the cargo region only, but this control can also work on containers above FO bay.
                            TargetTMPositionEnum targetCalculationTM =
                                this.MelvenixRv5CommandLoad.GetTargetCalcPosTM(cargoRegion, maxY, aftMinX,
                                    dlg.GetLoadCase(p, loadCaseIndex)); // Calculation Target TM/VBM (Vertical Bending Moment)
                            // The default application position is worked out from the target
                            // bulkhead positions set earlier. A plain container design page again
                            // replaces it with the midHoldNo variant.
                            double defaultTargetAppPositionTM = this.MelvenixRv5CommandLoad.GetDefaultTargetAppPosTM(
                                cargoRegion,
                                rTargetAftBhd,
                                rTargetFwdBhd,
                                dlg.GetLoadCase(p, loadCaseIndex)); // Application Target TM (Vertical Bending Moment)
                            // The heel angle stays 0 unless the page is a plain container design
                            // page, or the additional load is a heeled damage case.
                            double heelAngle = 0d;
                            if (design != null)
                            {
                                heelAngle = design.GetHeelAngle(p);
                                targetCalculationTM =
                                    this.MelvenixRv5CommandLoad.GetTargetCalcPosTM(cargoRegion, midHoldNo,
                                        dlg.GetLoadCase(p, loadCaseIndex));
                                defaultTargetAppPositionTM =
                                    this.MelvenixRv5CommandLoad.GetDefaultTargetAppPosTM(cargoRegion, midHoldNo,
                                        dlg.GetLoadCase(p, loadCaseIndex));
                            }
                            else if (additionalLoad.LoadType == AdditionalDesignLoadTypeEnum.HeeledDamage)
                            {
                                // For heeled damage on a page other than the plain design page, a
                                // gas fuel design page gives its per-pattern heel angle. Any other
                                // page type gets 30.0.
                                heelAngle = designLNG?.GetHeelAngle(p) ?? 30.0;
                            }

                            //Get target SF bulkhead:
                            TargetSFBulkheadEnum targetSfBulkhead = dlg.GetTargetSfBulkhead(p, loadCaseIndex, hs);

                            // Raised before the call, so no two conditions created in this run
                            // share a number.
                            maxNameNumber += 1;
                            string name = dlg.GetLoadConditionName(p, loadCaseIndex, hs, maxNameNumber, additionalLoad);

                            CLoadCondition newLoadCondition;
                            if (designLoadConditions)
                            {
                                // Design conditions also record the additional load type, as an
                                // int, and its collision acceleration factor. The fatigue branch
                                // stores neither.
                                newLoadCondition = MelvenixRv5CommandLoad.CreateCSISDesignLoadCondition(name, midHoldNo,
                                    loadScenario, heelAngle, VBM_Correction, VSF_Correction,
                                    HBM_Correction, TM_Correction, targetCalcPos, targetCalcPos2,
                                    targetCalculationTM, factorBM, factorSF, 1.0,
                                    targetSfBulkhead, tarRes, tarRes, defaultTargetAppPositionTM,
                                    bmCurveLoadAdj, 2);
                                newLoadCondition.mAdditionalLoadType = (int) additionalLoad.LoadType;
                                newLoadCondition.mCollisionLongitudinalAccelerationFactor =
                                    additionalLoad.CollisionLongitudinalAccelerationFactor;
                            }
                            else
                            {
                                // Fatigue conditions are always created with LoadingTypeEnum.Full,
                                // whatever the pattern.
                                LoadingTypeEnum loadingType = LoadingTypeEnum.Full;
                                newLoadCondition = MelvenixRv5CommandLoad.CreateCSISFatigueLoadCondition(name, midHoldNo,
                                    loadingType, VBM_Correction, VSF_Correction, HBM_Correction,
                                    TM_Correction, targetCalcPos, targetCalcPos2, targetCalculationTM,
                                    factorBM, factorSF, targetSfBulkhead, tarRes, tarRes,
                                    defaultTargetAppPositionTM,
                                    2);
                            }

                            // set positions for target application positions for aft and fwd bhds - as defined in the general settings for LLM
                            newLoadCondition.mPosAftTargetBhd = rTargetAftBhd;
                            newLoadCondition.mPosFwdTargetBhd = rTargetFwdBhd;
                            // The condition is added to the caller's list before its loads are
                            // attached. Everything added below is made through this same object.
                            loadingConditions.Add(newLoadCondition);

                            // Now add compartment loads to this load condition:
                            int noContainerBays = containerBays.Count;
                            // A value of 0 means no pipe-break filling. Any positive value caps
                            // the filling height of the forward ballast/fuel oil tanks, through
                            // Math.Min further down.
                            double dMinimumDraught =
                                0.0; //Used to limit the fluid levels in the fuel oil tanks at pipe break conditions. See comment 55.4.
                            if (design != null)
                            {
                                noContainerBays = 6;

                                // The plain design page gives one hold weight and one deck weight
                                // per pattern, so 20 ft and 40 ft containers weigh the same.
                                containerWeight20FtFull = design.GetContainerWeightHold(p);
                                containerWeight40FtFull = containerWeight20FtFull;
                                containerWeight20FtDeck = design.GetContainerWeightDeck(p);
                                containerWeight40FtDeck = containerWeight20FtDeck;
                                waterBallastFilled = design.AreWaterBallastTanksPoFilled(p);
                                waterBallastSbFilled = design.AreWaterBallastTanksSbFilled(p);

                                // Plain design fuel tanks are either full (100) or empty (0). With
                                // 0 the whole fuel oil block below is skipped.
                                if (design.AreFuelOilTanksFilled(p))
                                {
                                    percentageFoTankFilling = 100;
                                }
                                else
                                {
                                    percentageFoTankFilling = 0;
                                }
                            }
                            else if (designHfo != null)
                            {
                                // HFO and gas fuel design pages have a single ballast flag. Both
                                // sides are set from it, so the ballast filling below either fills
                                // all tanks or none.
                                waterBallastFilled = designHfo.AreWaterBallastTanksFilled(p);
                                waterBallastSbFilled = waterBallastFilled;
                            }
                            else if (designLNG != null)
                            {
                                containerWeight40FtFull = designLNG.GetContainerWeight40FtHold(p);
                                containerWeight40FtDeck = designLNG.GetContainerWeight40FtDeck(p);
                                waterBallastFilled = designLNG.AreWaterBallastTanksFilled(p);
                                waterBallastSbFilled = waterBallastFilled;
                                percentageFoTankFilling = 100;
                                // The density is reset to the gas density at every pass. Without
                                // this, the sea water density set for patterns 3 and 5 would carry
                                // over into later patterns.
                                fuelDensity = designLNG.GetFuelGasDensity();
                                // Gas fuel design patterns: 3 and 5 give 50 percent with sea water
                                // density, and 8 gives 10 percent. Pattern 9 limits pipe-break
                                // filling to its draught. Pattern 10 uses Double.MaxValue, so
                                // Math.Min keeps the full 100 percent height, for example
                                // min(MaxValue, 14.2) = 14.2.
                                if (p == 3 || p == 5)
                                {
                                    //Arrival and Departure (p==3,p==5) Heavy ballast.
                                    percentageFoTankFilling = 50;
                                    fuelDensity = DensitySw;
                                }
                                else if (p == 8)
                                {
                                    percentageFoTankFilling = 10;
                                }
                                else if (p == 9)
                                {
                                    dMinimumDraught = dlg.GetDraught(p);
                                }
                                else if (p == 10)
                                {
                                    dMinimumDraught = Double.MaxValue;
                                }
                            }
                            else if (fatigueLNG != null)
                            {
                                // Fatigue gas fuel patterns: 2 gives 75, 3 gives 50 and 4 gives 25
                                // percent. Any other pattern number gives 100.
                                percentageFoTankFilling = 100;
                                if (p == 2)
                                {
                                    //Arrival
                                    percentageFoTankFilling = 75;
                                }
                                else if (p == 3)
                                {
                                    //Departure
                                    percentageFoTankFilling = 50;
                                }
                                else if (p == 4)
                                {
                                    //Ballast
                                    percentageFoTankFilling = 25;
                                }
                            }

                            // Bays map to holds in pairs: j 0 and 1 go to hold 1, j 2 and 3 to
                            // hold 2, and j 4 and up to hold 3. For example, j = 3 gives holdIndex
                            // 2 and j = 5 gives holdIndex 3.
                            for (int j = 0; j < noContainerBays; j++)
                            {
                                CompLoadTypeEnum contentBay = CompLoadTypeEnum.Void;
                                int holdIndex = 1;
                                if (j > 3)
                                {
                                    holdIndex = 3;
                                }
                                else
                                {
                                    if (j > 1)
                                    {
                                        holdIndex = 2;
                                    }
                                }

                                //Update for v6.7 or earlier - contents in holds are defined differently:
                                if (design != null)
                                {
                                    // Only plain design and gas fuel design pages define hold
                                    // contents. For other pages contentBay stays Void, so their
                                    // bays always take the container branch.
                                    contentBay = design.GetContainerHoldContent(p, holdIndex);
                                }

                                if (designLNG != null)
                                {
                                    contentBay = designLNG.GetContainerHoldContent(p, holdIndex);
                                }

                                // Void hold content means the bay is loaded with containers, and
                                // NewBuildBallast means it is filled with sea water. Any other
                                // content adds nothing for the bay.
                                if (contentBay == CompLoadTypeEnum.Void) //Containers
                                {
                                    // A negative type leaves the bay empty, 0 selects the 20 ft
                                    // weight and any other non-negative value selects the 40 ft
                                    // weight. The null check on the bay is only reached for a
                                    // non-negative type.
                                    int contType20or40 = dlg.GetContainerTypeInBay(p, j);
                                    if (contType20or40 >= 0 && containerBays[j] != null)
                                    {
                                        CContainerBay csisBay = containerBays[j];
                                        CContainerArr csisCntrArr = null;
                                        // The container arrangement is passed as null, and then
                                        // read back from the new compartment load. If the load is
                                        // not created, the bay gets no containers.
                                        CCompLoad csisCompLoad =
                                            MelvenixRv5CommandLoad.CreateCSISContainerLoad(newLoadCondition,
                                                csisBay.CCompartment,
                                                csisBay,
                                                csisCntrArr,
                                                IsFatigue);
                                        if (csisCompLoad != null)
                                        {
                                            csisCntrArr =
                                                MelvenixRv5CommandLoad.GetCSISCompartmentLoadContainerArr(csisCompLoad);
                                            int containerHeightHold = dlg.GetContainerHeightHold();
                                            double containerWeight;
                                            if (contType20or40 == 0)
                                            {
                                                containerWeight = containerWeight20FtFull;
                                            }
                                            else
                                            {
                                                containerWeight = containerWeight40FtFull;
                                            }

                                            // A reference comparison: only the very bay object
                                            // passed as bayAboveHighFuelTank uses the FO bay stack
                                            // count.
                                            int maCont = containersInStackHold;
                                            if (csisBay == bayAboveHighFuelTank)
                                            {
                                                maCont = containersInStackFoBay;
                                            }

                                            // These values are fixed for every bay and are passed
                                            // through to GenerateContainersInBay without change.
                                            var bCGAdjInc = false;
                                            int iLayerLower20 = 0;
                                            double layerHigher20Wt = 0;
                                            CrossSection.MCrossSection iMDCS = null;
                                            var csisConts = new List<CContainer>();
                                            CmdContainers.GenerateContainersInBay(
                                                csisCntrArr,
                                                csisBay,
                                                contType20or40,
                                                containerHeightHold,
                                                containerWeight,
                                                maCont,
                                                bCGAdjInc,
                                                iLayerLower20,
                                                layerHigher20Wt,
                                                csisConts,
                                                iMDCS,
                                                maxEsttime, shpInt);
                                            // Called after the containers are generated into the
                                            // arrangement of this compartment load.
                                            MelvenixRv5CommandLoad.SetCSISCompartmentLoadContainersDescription(csisCompLoad);
                                        }
                                    }
                                }
                                else if (contentBay == CompLoadTypeEnum.NewBuildBallast &&
                                         containerBays[j] != null)
                                {
                                    // A new-build ballast hold is filled with sea water to its 100
                                    // percent default height, with zero vapour pressure.
                                    CCompartment csisComp = containerBays[j].CCompartment;
                                    //No filling level:
                                    double sHeight = GALRETOFEMCommands_Compartments
                                        .GetCsisCompartmentDefaultFillingHeight(csisComp, 100);
                                    MelvenixRv5CommandLoad.CreateCSISLiquidLoad(newLoadCondition, csisComp, contentBay,
                                        DensitySw, 0.0, sHeight);
                                }
                            }

                            // The percentage is the value set for this pattern, or the value left
                            // over from an earlier one. It applies to every fuel oil compartment
                            // of the condition.
                            if (percentageFoTankFilling > 0)
                            {
                                //Fuel oil filling (Heavy/Light fuel oil / Arrival, departure and ballast):
                                for (int p2 = 0; p2 < fuelOilCompartments.Count; p2++)
                                {
                                    // The transverse group index starts at 1. It is passed to the
                                    // page so that tanks with about the same centre of gravity Y
                                    // get the same content.
                                    int yIndex =
                                        GetFuelOilTankTransversePosition(fuelOilCompartments, p2);             // 1 to n
                                    // WB is the default, and on a plain design page it is never
                                    // replaced. So fuel oil compartments there are filled as WB at
                                    // the sea water density set earlier.
                                    CompLoadTypeEnum contentFuelOil = CompLoadTypeEnum.WB;
                                    double vapourPresFo = fuelVapour;
                                    // Read for every compartment, though only the HFO page uses it
                                    // to choose the content.
                                    bool isLFL = ShipHm.ApplicableRules.IsLFL;                                 // Light fuel load case
                                    if (designHfo != null)
                                    {
                                        contentFuelOil = (CompLoadTypeEnum) designHfo.GetFuelOilTankContent(p, yIndex,
                                            isLFL);
                                    }
                                    else if (designLNG != null)
                                    {
                                        contentFuelOil = (CompLoadTypeEnum) designLNG.GetFuelGasTankContent(p, yIndex);
                                    }
                                    else if (fatigueLNG != null)
                                    {
                                        contentFuelOil = (CompLoadTypeEnum) fatigueLNG.GetFuelGasTankContent();
                                    }

                                    // A content whose underlying value is zero creates no liquid
                                    // load for that compartment.
                                    if (contentFuelOil != 0)
                                    {
                                        CCompartment csisComp = fuelOilCompartments[p2];
                                        // density and vapourPresFo are declared inside the loop,
                                        // so a void-space override for one compartment does not
                                        // carry over to the next.
                                        double density = fuelDensity;
                                        if (csisComp != null)
                                        {
                                            // Fuel oil content in a compartment of void-space CSR
                                            // type is changed to WB at sea water density with zero
                                            // vapour pressure. Fuel oil in any other compartment
                                            // keeps the fuel density and vapour pressure.
                                            if (contentFuelOil == CompLoadTypeEnum.FuelOil &&
                                                FEMCommands_Compartments.GetCSISCompartmentCSRType(csisComp) ==
                                                (int) GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.VoidSpace)
                                            {
                                                // H2 Void space: Sea water filling at panamax sharp bow from v6.7.
                                                contentFuelOil = CompLoadTypeEnum.WB;
                                                density = DensitySw;
                                                vapourPresFo = 0.0;
                                            }

                                            // The filling height follows the pattern percentage.
                                            // For example, 50 gives the default height for half
                                            // filling.
                                            double sHeight =
                                                GALRETOFEMCommands_Compartments.GetCsisCompartmentDefaultFillingHeight(
                                                    csisComp, percentageFoTankFilling);
                                            MelvenixRv5CommandLoad.CreateCSISLiquidLoad(newLoadCondition, csisComp,
                                                contentFuelOil, density, vapourPresFo, sHeight);
                                        }
                                    }
                                }
                            }

                            //Water ballast filling in WB tanks:
                            if (waterBallastFilled && waterBallastSbFilled)
                            {
                                // Give input on the same format as for the loading manual:
                                foreach (CCompartment csisComp in cswbCompartments)
                                {
                                    double filHei =
                                        GALRETOFEMCommands_Compartments.GetCsisCompartmentDefaultFillingHeight(csisComp,
                                            100);
                                    CompLoadTypeEnum typeBallast = CompLoadTypeEnum.Liquid;
                                    //Assume different water ballast tank type for NB ships - 'GAS_NEW_1' or 'SingleSPar'
                                    if (name.Contains("ST6")
                                        || name.Contains("ST7")
                                        && _ctrl.Ship?.ShipData?.RuleEdition >= 202107
                                    )
                                    {
                                        typeBallast = CompLoadTypeEnum.NewBuildBallast;
                                    }

                                    MelvenixRv5CommandLoad.CreateCSISLiquidLoad(newLoadCondition, csisComp,
                                        typeBallast,
                                        DensitySw, 0.00, filHei);
                                }
                            }
                            else if (waterBallastFilled)
                            {
                                // Compartments with centre of gravity Y of zero or more are
                                // filled. A centreline tank with Y = 0 is therefore filled in this
                                // branch and also in the next one.
                                foreach (CCompartment csisComp in cswbCompartments)
                                {
                                    // All ballast on SB => GetCSISCompartmentCentreOfGravityY()>0:
                                    if (CompartmentsDSF.GetCSISCompartmentCentreOfGravityY(csisComp) >= 0.0)
                                    {
                                        double filHei =
                                            GALRETOFEMCommands_Compartments.GetCsisCompartmentDefaultFillingHeight(
                                                csisComp, 100);
                                        MelvenixRv5CommandLoad.CreateCSISLiquidLoad(newLoadCondition, csisComp,
                                            CompLoadTypeEnum.Liquid,
                                            DensitySw, 0.00, filHei);
                                    }
                                }
                            }
                            else if (waterBallastSbFilled)
                            {
                                // Compartments with centre of gravity Y of zero or less are
                                // filled.
                                foreach (CCompartment csisComp in cswbCompartments)
                                {
                                    // All ballast on PS => GetCSISCompartmentCentreOfGravityY()<0:
                                    if (CompartmentsDSF.GetCSISCompartmentCentreOfGravityY(csisComp) <= 0.0)
                                    {
                                        double filHei =
                                            GALRETOFEMCommands_Compartments.GetCsisCompartmentDefaultFillingHeight(
                                                csisComp, 100);
                                        MelvenixRv5CommandLoad.CreateCSISLiquidLoad(newLoadCondition, csisComp,
                                            CompLoadTypeEnum.Liquid,
                                            DensitySw, 0.00, filHei);
                                    }
                                }
                            }

                            // Dynamic Intern loads: DBH pipe break - apply water ingress.
                            // Filling by sea water to upper filling level of heavy tank arrival:
                            if (dMinimumDraught > 0.00)
                            {
                                // Each forward ballast/fuel oil tank is filled up to the smaller
                                // of dMinimumDraught and its full default height. For example, a
                                // draught of 12.0 and a full height of 15.0 give 12.0.
                                foreach (CCompartment csisComp in ballastFuelOilTanksFwd)
                                {
                                    double filHei =
                                        GALRETOFEMCommands_Compartments.GetCsisCompartmentDefaultFillingHeight(csisComp,
                                            100);
                                    filHei = Math.Min(dMinimumDraught, filHei);
                                    CompLoadTypeEnum ballType = CompLoadTypeEnum.NewBuildBallast;
                                    // Unlike the ballast test above, only "ST7" names below the
                                    // rule edition threshold switch to Liquid. A null edition
                                    // keeps NewBuildBallast, because the lifted comparison is
                                    // false.
                                    if (name.Contains("ST7")
                                        && _ctrl.Ship?.ShipData?.RuleEdition < 202107
                                    )
                                    {
                                        ballType = CompLoadTypeEnum.Liquid;
                                    }

                                    MelvenixRv5CommandLoad.CreateCSISLiquidLoad(newLoadCondition, csisComp, ballType,
                                        DensitySw, 0.00, filHei);
                                }
                            }

                            //Hatch cover load: '*' => upper filling level:
                            for (int iDel = 0; iDel <= 5; iDel++)
                            {
                                int contTypDk = dlg.GetContainerTypeOnDeck(p, iDel);
                                if (contTypDk >= 0 && hatchCoverArrangements[iDel] != null)
                                {
                                    CHatchCoverArr csisHcArr = hatchCoverArrangements[iDel];
                                    CContainerArr csisCntrArrDk = null;
                                    // The hatch cover load is created in the CompAndLoads data set
                                    // and tied to this condition. Its container arrangement is
                                    // read back afterwards, just as for the hold bays.
                                    CHatchCoverLoad csisHCLoad = MultiEditOfHatchCoverLoads.CreateCsisHatchCoverLoad(
                                        ShipData.CsisShip.CompAndLoads.DataSet,
                                        newLoadCondition,
                                        csisHcArr,
                                        csisCntrArrDk);
                                    if (csisHCLoad != null)
                                    {
                                        csisCntrArrDk =
                                            MelvenixRv5CommandLoad.GetCSISHatchCoverLoadContainerArr(csisHCLoad);
                                        int containerHeightDeck = dlg.GetContainerHeightDeck();
                                        double containerWeightDeck;
                                        // Type 0 selects the 20 ft deck weight, and any other
                                        // non-negative type selects the 40 ft deck weight.
                                        if (contTypDk == 0)
                                        {
                                            containerWeightDeck = containerWeight20FtDeck;
                                        }
                                        else
                                        {
                                            containerWeightDeck = containerWeight40FtDeck;
                                        }

                                        int containersInStackDeck = dlg.GetContainersInStackDeck();
                                        int stacksInWidthDeck = dlg.GetStacksInWidthDeck();
                                        // CG adjustment is turned on only for fatigue gas fuel
                                        // pages. The stack count and width come from the page and
                                        // are the same for all six hatch covers.
                                        bool noCgAdj = (fatigueLNG == null);
                                        var csisConts = new List<CContainer>();
                                        CmdContainers.GenerateContainersOnHatch(
                                            csisCntrArrDk, csisHcArr, contTypDk, containerHeightDeck,
                                            containerWeightDeck, containersInStackDeck, stacksInWidthDeck, noCgAdj,
                                            false, 0, 0, csisConts);
                                        // The display string is built from the arrangement just
                                        // filled by GenerateContainersOnHatch.
                                        csisHCLoad.mContainersDescription =
                                            FEMCommands_Containers.GetContainerArrangementDisplayString(
                                                csisCntrArrDk);
                                    }
                                }
                            }

                            //Reaction forces and target hull girder loads at VBM and HBM target calculation positions:
                            MelvenixRv5CommandLoad.CalculateShearForceCorrectionAtBulkheadPositions(newLoadCondition);
                            MelvenixRv5CommandLoad.GetTargetHullGirderLoads(newLoadCondition);

                            //User defined accelerations add to load condition:
                            if (userDefAccelerations != null)
                            {
                                // Reached only for fatigue gas fuel pages, where one acceleration
                                // row per condition receives the same seven user values.
                                CAccelerationRow csisAccelRow =
                                    this.MelvenixRv5Command.CreateAcceleration(newLoadCondition, base.IsFatigue);
                                csisAccelRow.mSurge = userDefAccelerations.Surge;
                                csisAccelRow.mSway = userDefAccelerations.Sway;
                                csisAccelRow.mHeave = userDefAccelerations.Heave;
                                csisAccelRow.mPitch = userDefAccelerations.Pitch;
                                csisAccelRow.mRoll = userDefAccelerations.Roll;
                                csisAccelRow.mPitchAngle = userDefAccelerations.PitchAngle;
                                csisAccelRow.mRollAngle = userDefAccelerations.RollAngle;
                            }

                            //User defined dynamic sea pressure:
                            if (userDefPressure != null)
                            {
                                // One dynamic sea pressure per condition is created with the
                                // page's FP ULS factor, and the user value is then copied onto it.
                                var seaPres = base.MelvenixRv5Command.CreateDynamicSeaPressure(
                                    newLoadCondition,
                                    base.IsFatigue,
                                    userDefPressure.FpUlsFactor, IsForFeaTemplate
                                );
                                seaPres.mUserValue = userDefPressure.UserValue;
                            }
                        }
                    }
                }
            }

            // Switch back the cursor:
            if (!_testMode)
            {
                // Restores the cursor saved before the loops.
                Cursor.Current = preCursor;
            }
        }


        // Determine longitudinal location by the transverse location to group transverse fueloil into longitudinal for correct sorting order.
        /// <summary>
        /// Get the fuel oil tank transverse position index. The return order shall be based on the MELVENIX-RU-SHIP Pt.6 Ch.2 TA.7.9 and TA.7.10 
        /// Also see comment 38.11.
        /// </summary>
        /// <param name="fuelOilCompartments">List of all fuel oil compartments in port of starboard</param>
        /// <param name="index">The index</param>
        /// <returns>The fuel oil tank transverse position index</returns>
        private static int GetFuelOilTankTransversePosition(List<CCompartment> fuelOilCompartments, int index)
        {
            // Returns 0 for a null list or an index outside the list. Valid positions start at 1,
            // so 0 marks a lookup that failed.
            if (fuelOilCompartments == null)
            {
                return 0;
            }

            if (index < 0 || index > fuelOilCompartments.Count - 1)
            {
                return 0;
            }

            //Get all y positions:
            var yPositions = new List<double>();
            // Groups are built in list order with a tolerance of 1.0. Each group keeps the first Y
            // value that started it. For example, Y values -5, 5, -5.4 and 10 give the groups -5,
            // 5 and 10.
            for (int i = 0; i < fuelOilCompartments.Count; i++)
            {
                double yPos = CompartmentsDSF.GetCSISCompartmentCentreOfGravityY(fuelOilCompartments[i]);
                AddYPos(yPositions, yPos, 1.0);
            }

            //Get y position of selected fuel oil compartment:
            double yPositionI = CompartmentsDSF.GetCSISCompartmentCentreOfGravityY(fuelOilCompartments[index]);

            // With the groups above, the compartment at index 2 (Y = -5.4) falls in group 0 and
            // returns 1. The numbers follow the order in which groups first appear in the list,
            // not sorted Y. A NaN Y never matches any group, so GetYPosIndex gives -1 and the
            // method returns 0.
            return GetYPosIndex(yPositions, yPositionI, 1.0) + 1;
        }

        /// <summary>
        /// Get the index of the y-position in the list with all yPositions:
        /// </summary>
        /// <param name="yPositions">The list of all y-positions</param>
        /// <param name="y">The y position to be checked</param>
        /// <param name="tol">Tolerance</param>
        /// <returns>The index in the list; -1 => does not exist</returns>
        private static int GetYPosIndex(List<double> yPositions, double y, double tol)
        {
            // Only entries strictly closer than tol count. Among them the closest wins, and a tie
            // keeps the earlier entry. For example, entries 0 and 0.8 with y = 0.5 and tol 1 give
            // differences 0.5 and 0.3, so the result is index 1.
            int index = -1;
            // The starting value only has to be larger than any difference that can pass the tol
            // test.
            double yMin = 1.0e+10;
            for (int i = 0; i < yPositions.Count; i++)
            {
                double yDiff = Math.Abs(yPositions[i] - y);
                if (yDiff < tol && yDiff < yMin)
                {
                    index = i;
                    yMin = yDiff;
                }
            }

            return index;
        }


        /// <summary>
        /// Add the y-position to the list of all y-positions, but only if the y-position does not already exist in the list:
        /// </summary>
        /// <param name="yPositions">List of all y-positions</param>
        /// <param name="y">The y-positions to be analyzed</param>
        /// <param name="tol">The tolerance for variation in the y-directions. I.e. if y>tol => a new position and the value of y is added to the list</param>
        private static void AddYPos(List<double> yPositions, double y, double tol)
        {
            // A value is added only when no entry lies within tol. Values drift in steps: 0, 0.9
            // and 1.8 add 0, skip 0.9 (within 1 of 0), then add 1.8 (1.8 away from 0).
            int index = GetYPosIndex(yPositions, y, tol);
            if (index < 0)
            {
                // A new y-position in the list:
                yPositions.Add(y);
            }
        }


        /// <summary>
        /// Analyze if any compartments have been selected in the tank plan.
        /// </summary>
        /// <param name="compartments">The vessels compartments</param>
        protected override void GetCompartmentsSelectedInTankPlan(List<CCompartment> compartments)
        {
            // A null list is left alone. Otherwise selected compartments are appended, without
            // clearing the list or checking for ones already in it.
            if (compartments == null)
            {
                return;
            }

            // A null _ctrl makes the whole chain null, so nothing is added. Selected ids that
            // GetCompartment cannot resolve are skipped.
            List<string> selCompIds = this._ctrl?.CrossSectionComponent.Commands.GetSelectedCompartmentIDs();
            if (selCompIds != null && selCompIds.Count > 0)
            {
                //Get the selected compartments in the tank plan
                foreach (string selCompId in selCompIds)
                {
                    var comp = this.GetCompartment(selCompId);
                    if (comp != null)
                    {
                        compartments.Add(comp);
                    }
                }
            }
        }
    }
}
