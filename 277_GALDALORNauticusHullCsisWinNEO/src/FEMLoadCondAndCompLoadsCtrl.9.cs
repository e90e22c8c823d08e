/*
 * Builds the standard bulk-carrier loading conditions for a mid hold and checks the hatch cover
 * arrangement for hatches at or below deck level. The builder first gathers up to three cargo-hold
 * compartments around the mid hold and validates their count and volume. It then picks an HSR
 * parent loading-condition dialog by design or fatigue mode, class notation, mid-hold state and
 * cargo region, and feeds it ship and hold data. For each selected pattern, hogging/sagging pass,
 * load case and shear-force variant, it creates a load condition, adds its cargo and ballast loads
 * and computes its hull girder targets. The two hatch checks scan live rows of the hatch cover
 * arrangement table against the scaled ship depth.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.HSR;


using Point = System.Drawing.Point;
using Size = System.Drawing.Size;


namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class FEMLoadCondAndCompLoadsCtrl : LoadCondAndCompLoadsCtrl
    {
        #region Private

        /// <summary>
        /// Appends the new conditions to loadingConditions and reports problems through message
        /// boxes. In test mode every message box, the dialog and the cursor change are skipped, so
        /// the run depends only on the dialog's defaults after SetUp.
        /// </summary>
        private void CreateStandardLoadConditionsHsrBulk(bool designLoadConditions, int midHoldNo, bool midHoldIsEmptyHold,
            CargoRegionEnum cargoRegion, List<CLoadCondition> loadingConditions)
        {
            // A null output list ends the method before any compartment lookup or user prompt.
            if (loadingConditions == null)
            {
                return;
            }

            // Filled by GetCSISCargoHoldCompartments with the bulk cargo holds around midHoldNo;
            // its slot order later lines up with the three-element arrays and the 1-based hold
            // indices used by the dialog.
            var loadingCompartments = new List<CCompartment>();

            //Initialize the load condition
            HsrCommandComp.GetCSISCargoHoldCompartments(midHoldNo, loadingCompartments);

            if (!_testMode)
            {
                // The aft and forward regions need only two holds because one neighbour does not
                // exist there; the midship area needs all three.
                if (cargoRegion == CargoRegionEnum.AftRegion)
                {
                    if (loadingCompartments.Count < 2)
                    {
                        //Error message
                        var foreHoldNo = midHoldNo;
                        // foreHoldNo and aftHoldNo are only used to tell the user which hold range
                        // was searched.
                        var aftHoldNo = midHoldNo - 1;

                        string message;

                        // Builds the count wording, for example "Only 1 compartments..." when one
                        // hold was found or "No compartments..." when none was.
                        if (loadingCompartments.Count == 0)
                        {
                            message = "No";
                        }
                        else
                        {
                            message = "Only " + Convert.ToString(loadingCompartments.Count);
                        }

                        message = message + " compartments with type \"Bulk cargo hold\" were found in the area Hold " + foreHoldNo + " to Hold " + aftHoldNo + "\n\n";

                        message = message + "Was not able to create standard loading conditions" + "\n\n";
                        message = message + "Please check \"Compartment type\" and \"Tank/Hold No\" for the compartments";

                        MessageBox.Show(message, "Create loading conditions", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // Inserting null at slot 0 keeps the mid hold at index 1 and the other hold at
                    // index 2, so the per-slot arrays and the count == 1 mid-hold check below stay
                    // aligned.
                    if (loadingCompartments.Count == 2)
                    {
                        loadingCompartments.Insert(0, null);
                    }
                }
                else if (cargoRegion == CargoRegionEnum.ForwardRegion)
                {
                    // Same count check as the aft region, but the range shown runs from midHoldNo
                    // + 1 down to midHoldNo.
                    if (loadingCompartments.Count < 2)
                    {
                        //Error message
                        var foreHoldNo = midHoldNo + 1;
                        var aftHoldNo = midHoldNo;

                        string message;

                        if (loadingCompartments.Count == 0)
                        {
                            message = "No";
                        }
                        else
                        {
                            message = "Only " + Convert.ToString(loadingCompartments.Count);
                        }

                        message = message + " compartments with type \"Bulk cargo hold\" were found in the area Hold " + foreHoldNo + " to Hold " + aftHoldNo + "\n\n";

                        message = message + "Was not able to create standard loading conditions" + "\n\n";
                        message = message + "Please check \"Compartment type\" and \"Tank/Hold No\" for the compartments";

                        MessageBox.Show(message, "Create loading conditions", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // Appending null fills slot 2, so the two holds found occupy slots 0 and 1 and
                    // the mid hold stays at index 1.
                    if (loadingCompartments.Count == 2)
                    {
                        loadingCompartments.Add(null);
                    }
                }
                else
                {
                    // The midship area has no padding, so at least three holds are needed for
                    // slots 0 to 2.
                    if (loadingCompartments.Count < 3)
                    {
                        //Error message
                        var foreHoldNo = midHoldNo + 1;
                        var aftHoldNo = midHoldNo - 1;

                        string message;

                        if (loadingCompartments.Count == 0)
                        {
                            message = "No";
                        }
                        else
                        {
                            message = "Only " + Convert.ToString(loadingCompartments.Count);
                        }

                        message = message + " compartments with type \"Bulk cargo hold\" were found in the area Hold " + foreHoldNo + " to Hold " + aftHoldNo + "\n\n";

                        message = message + "Was not able to create standard loading conditions" + "\n\n";
                        message = message + "Please check \"Compartment type\" and \"Tank/Hold No\" for the compartments";

                        MessageBox.Show(message, "Create loading conditions", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }

            if (!_testMode)
            {
                //Control cargohold volumes
                var minVolume = 0.000001;
                var volumes = "";
                for (var count = 0; count < loadingCompartments.Count; count++)
                {
                    var ccomp = loadingCompartments[count];
                    // Null entries are the padding slots added for the aft or forward region and
                    // are skipped.
                    if (ccomp != null) //could be either aft or fore
                    {
                        if (FEMCommands_Compartments.GetCSISCompartmentVolume(ccomp) < minVolume)
                        {
                            volumes = volumes + ccomp.mName;
                            volumes = volumes + "\n";
                        }
                    }
                }
                // A non-empty list means at least one hold fell below the threshold; answering No
                // cancels before any dialog is built.
                if (volumes.Length > 0)
                {
                    var alertString = "The Volume (V_full) is less or equal to 0 for the following cargo hold(s):\n\n";
                    alertString += volumes;
                    alertString += "\nThis may result in incorrect cargo hold loads." + "\n\nDo you want to continue?";
                    if (MessageBox.Show(this, alertString, "Create loading conditions", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    {
                        return;
                    }
                }
            }

            //Start dialog
            HSR_ParentLCDialogBulk dialog = null;

            // The dialog type sets the load patterns and cases offered; if no branch assigns it,
            // the null check further down ends the method.
            if (designLoadConditions)
            {
                switch (_ctrl.ClassNotationBulkCarrier)
                {
                    // Notation values 11 and 12 share the BCB_BCC dialog family, with a separate
                    // variant for each cargo region.
                    case 11:
                    case 12:
                        switch (cargoRegion)
                        {
                            case CargoRegionEnum.AftRegion:
                                dialog = new HSR_Design_Bulk_BCB_BCC_AftMost();
                                break;
                            case CargoRegionEnum.ForwardRegion:
                                dialog = new HSR_Design_Bulk_BCB_BCC_ForeMost();
                                break;
                            default:
                                dialog = new HSR_Design_Bulk_BCB_BCC();
                                break;
                        }
                        break;
                    // For notation 13 the dialog also depends on whether the mid hold is the empty
                    // hold.
                    case 13:
                        if (midHoldIsEmptyHold)
                        {
                            switch (cargoRegion)
                            {
                                case CargoRegionEnum.AftRegion:
                                    dialog = new HSR_Design_Bulk_BCA_MidHoldEmpty_AftMost();
                                    break;
                                case CargoRegionEnum.ForwardRegion:
                                    dialog = new HSR_Design_Bulk_BCA_MidHoldEmpty_ForeMost();
                                    break;
                                default:
                                    dialog = new HSR_Design_Bulk_BCA_MidHoldEmpty();
                                    break;
                            }
                        }
                        else
                        {
                            switch (cargoRegion)
                            {
                                case CargoRegionEnum.AftRegion:
                                    dialog = new HSR_Design_Bulk_BCA_MidHoldLoaded_AftMost();
                                    break;
                                case CargoRegionEnum.ForwardRegion:
                                    dialog = new HSR_Design_Bulk_BCA_MidHoldLoaded_ForeMost();
                                    break;
                                default:
                                    dialog = new HSR_Design_Bulk_BCA_MidHoldLoaded();
                                    break;
                            }
                        }
                        break;

                    // Any other notation leaves dialog null after the message, so the method
                    // returns at the null check.
                    default:
                        MessageBox.Show("Invalid bulk carrier notation");
                        break;
                }
            }
            else
            {
                // Fatigue conditions use one dialog family for all notations, chosen only by cargo
                // region.
                switch (cargoRegion)
                {
                    case CargoRegionEnum.AftRegion:
                        dialog = new HSR_Fatigue_Bulk_AftMost();
                        break;
                    case CargoRegionEnum.ForwardRegion:
                        dialog = new HSR_Fatigue_Bulk_ForeMost();
                        break;
                    default:
                        dialog = new HSR_Fatigue_Bulk();
                        break;
                }
            }

            if (dialog == null)
            {
                return;
            }

            // Every setter runs before SetUp, which needs the ship, directories, draughts, breadth
            // and hold data already in place.
            dialog.CargoRegion = cargoRegion;
            dialog.SetCSISShip(_ctrl.Ship);
            dialog.SetEditCompartmentController(_ctrl);
            dialog.SetSetupDirectory(_ctrl.GetSetupDirectory());
            dialog.DataDirectory = _ctrl.GetRootDirectory();
            dialog.SetClassNotation((short)_ctrl.ClassNotationBulkCarrier);
            dialog.SetnoMP(ShipData.GetShipnoMP());
            dialog.SetScantlingDraught(ShipData.GetShipT());
            // The normal ballast value returned here is replaced by the second out value of
            // GetShipHeavyBallastDraught two lines later.
            ShipData.GetShipMinimumBallastDraught(out var minimumBallast, out var normalBallast);
            dialog.SetMinimumBallastDraught(minimumBallast);
            dialog.SetNormalBallastDraught(minimumBallast); //just to calculate values in the List View
            ShipData.GetShipHeavyBallastDraught(out var heavyBallast, out normalBallast);
            dialog.SetHeavyBallastDraught(heavyBallast);

            dialog.SetB(ShipData.GetShipB());

            // Hold numbers listed as empty holds; any hold in this list is flagged empty in
            // MhEmpty below.
            var c3List = new List<int>();
            HsrCommandComp.GetEmptyHolds(c3List);

            // Holds assigned as seagoing ballast holds are passed to the dialog as HopperTank
            // instead of CargoHold.
            var assignedBallastHoldNo = new List<int>();
            HsrCommandComp.GetHoldsAssignedAsBallastHoldsSeagoing(assignedBallastHoldNo);

            // The two transverse bulkhead positions bound the mid hold lengthwise; they are given
            // to the dialog and reused for the ballast overlap test.
            HsrCommandLoad.GetTransverseBulkheadPositionsForMidHold(midHoldNo, out var longPos1, out var longPos2);
            dialog.SetBulkheadPositions(longPos1, longPos2);

            // Each array has one slot per hold position 0 to 2; padding slots keep their defaults
            // (CargoHold as the enum default only if that is value 0, false, and 0.0).
            var holdType = new CompartmentTypeEnum[3];
            var MhEmpty = new bool[3];
            var mFull = new double[3];
            var Mh = new double[3];
            var Mhd = new double[3];
            var Vd = new double[3];
            var Vtottank = new double[3];
            for (var count = 0; count < loadingCompartments.Count; count++)
            {
                var ccomp = loadingCompartments[count];
                if (ccomp != null) //could be either aft or fore
                {
                    var holdNo = FEMCommands_Compartments.GetCSISCompartmentHoldNo(ccomp);
                    if (assignedBallastHoldNo.Contains(holdNo))
                    {
                        holdType[count] = CompartmentTypeEnum.HopperTank;
                    }
                    else
                    {
                        holdType[count] = CompartmentTypeEnum.CargoHold;
                    }

                    // Slot 1 is the mid hold, so midHoldIsEmptyHold marks it empty even when its
                    // number is not in the empty-hold list.
                    if (c3List.Contains(holdNo) || (count == 1 && midHoldIsEmptyHold))
                    {
                        MhEmpty[count] = true;
                    }

                    mFull[count] = HSRFEMCommands_Compartments.GetCSISCompartmentMFull(ccomp);
                    Mh[count] = FEMCommands_Compartments.GetCSISCompartmentMh(ccomp);
                    Mhd[count] = FEMCommands_Compartments.GetCSISCompartmentMhd(ccomp);
                    // Vd is the hold volume minus its hatch volume; for example a 20000 volume
                    // with an 800 hatch volume gives 19200, while Vtottank keeps the full 20000.
                    Vd[count] = FEMCommands_Compartments.GetCSISCompartmentVolume(ccomp) - HsrCommandComp.GetCSISCompartmentHatchVolume(ccomp);
                    Vtottank[count] = FEMCommands_Compartments.GetCSISCompartmentVolume(ccomp);
                }
            }

            dialog.SetCargoHoldType(holdType[0], holdType[1], holdType[2]);
            dialog.SetCargoHoldEmpty(MhEmpty[0], MhEmpty[1], MhEmpty[2]);
            dialog.SetMFull(mFull[0], mFull[1], mFull[2]);
            dialog.SetMH(Mh[0], Mh[1], Mh[2]);
            dialog.SetMHD(Mhd[0], Mhd[1], Mhd[2]);
            dialog.SetMidHoldEmpty(midHoldIsEmptyHold);

            // SetUp has to follow all setters, and ShowDialog and the getters used later read the
            // state it prepares.
            dialog.SetUp();

            var ok = true;
            if (!_testMode)
            {
                // In test mode the dialog is never shown and ok stays true, so creation runs with
                // the dialog's set-up values.
                ok = dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK;
            }

            if (ok == false)
            {
                return;
            }

            // The cursor is saved here and restored only after all load patterns are processed.
            var currentCursor = Cursor.Current;
            if (!_testMode)
            {
                Cursor.Current = Cursors.WaitCursor;
            }

            //Target calculation position for Shear Force
            var calcPosSF = "";
            // Only the aft and forward regions have a dialog-defined target position for shear
            // force; in the midship area an empty string is passed as both SF position arguments.
            if (cargoRegion != CargoRegionEnum.MidshipCargoArea)
            {
                calcPosSF = dialog.GetTargetPositions();
            }

            //Ballast
            //Check for connected topside and double bottom tanks for ballast tank - needed for SF and BM
            var ballastCompartment = new List<CCompartment>();
            var topsideCompartment = new List<CCompartment>();
            var doubleBottomCompartment = new List<CCompartment>();
            // One call fills three lists: all ballast compartments, topside tanks and double
            // bottom tanks, which later take separate media per hold.
            HsrCommandComp.GetCSISBallastCompartments(ballastCompartment, topsideCompartment, doubleBottomCompartment);

            // Set when a ballast compartment of CSR type 1 overlaps the mid-hold span between the
            // bulkheads by more than 2.0 and is also in the topside list.
            var connected = false;
            foreach (var loop in ballastCompartment)
            {
                if (FEMCommands_Compartments.GetCSISCompartmentCSRType(loop) == 1)
                {
                    double x1 = 0;
                    double y1 = 0;
                    double z1 = 0;
                    double x2 = 0;
                    double y2 = 0;
                    double z2 = 0;
                    FEMCommands_Compartments.GetCSISCompartmentBoundingBox(loop, ref x1, ref y1, ref z1, ref x2, ref y2, ref z2);
                    if (FEMCommands_Parent.GetOverlapLength(x1, x2, longPos1, longPos2) > 2.0)
                    {
                        if (topsideCompartment.Contains(loop))
                        {
                            connected = true;
                        }
                    }
                }
            }

            dialog.HasConnectedTopsideAndDblBottomTanks = connected;

            // These targets depend only on fatigue mode and cargo region, so they are fetched once
            // and shared by every condition created below.
            var targetCalcPosVBM = HSRFEMCommands_LoadConditions.GetTargetCalcPosVBM(IsFatigue, cargoRegion);
            var targetCalcPosHBM = HSRFEMCommands_LoadConditions.GetTargetCalcPosHBM(IsFatigue, cargoRegion);
            // Starts at the highest existing prefix and is raised before each new condition, so if
            // the maximum is 12 the first new condition gets 13 and the next 14.
            var loadCaseNoPrefix = HsrCommandLoad.GetMaximumNamePrefixNumber(IsFatigue, midHoldNo);

            // Prescribed loading conditions used as the table for interpolating displacement and
            // water plane area from each pattern's draught.
            var ziShipProperties = new List<CLoadCondition>();
            HsrCommandLoad.GetCSISLoadingConditionsPrescr(IsFatigue, ziShipProperties);

            var targetAppPosTM = AftBulkheadForAdjustmentOfSFEnum.NA;

            // The loop counter is changed inside the body to repeat a pattern for each tank
            // filling index, so GetLoadingPatternCount is read again on each pass.
            for (var loadPattern = 1; loadPattern <= dialog.GetLoadingPatternCount(); loadPattern++)
            {
                // Draught, GM, kr, displacement, water plane area and harbour flag are set on
                // HsrCommandLoad before the condition factories are called for this pattern.
                HsrCommandLoad.SetDraught(dialog.GetDraught(loadPattern));
                HsrCommandLoad.SetGM(dialog.GetGM(loadPattern));
                HsrCommandLoad.Setkr(dialog.Getkr(loadPattern));

                HsrCommandLoad.SetDisplacement(HsrCommandLoad.InterpolateDisplacement(ShipHm, dialog.GetDraught(loadPattern), ziShipProperties));
                HsrCommandLoad.SetWaterPlaneArea(HsrCommandLoad.InterpolateWaterPlaneArea(ShipHm, dialog.GetDraught(loadPattern), ziShipProperties));

                HsrCommandLoad.SetIsHarbourCondition(dialog.isHarbourCondition(loadPattern));

                // Probability level 0 is used for design conditions and 1 for fatigue conditions.
                if (designLoadConditions)
                {
                    HsrCommandLoad.SetProbLevel(0);
                }
                else
                {
                    HsrCommandLoad.SetProbLevel(1);
                }

                // The pass order fixes the naming and the order in which conditions are added: all
                // selected sagging cases first, then all hogging cases.
                for (var hogSagInt = 1; hogSagInt <= 2; hogSagInt++) //First Sagging then Hogging
                {
                    var hogSag = HSRHogSagEnum.Sag;
                    if (hogSagInt != 1) //Second pass is Hogging
                    {
                        hogSag = HSRHogSagEnum.Hog;
                    }

                    for (var loadCase = 1; loadCase <= dialog.GetLoadCaseCount(loadPattern); loadCase++)
                    {
                        if (dialog.isLoadCaseSelected(loadPattern, loadCase, hogSag))
                        {
                            HsrCommandLoad.SetLoadCase((short)dialog.GetLoadCase(loadPattern, loadCase));
                            // The hogging flag is true only on the second pass, matching the
                            // hogSag value passed to the dialog.
                            HsrCommandLoad.SetIsHoggingCondition(hogSagInt == 2);

                            var vbmCorrection = dialog.GetVBMCorrection(loadPattern, loadCase);
                            var vsfCorrection = dialog.GetVSFCorrection(loadPattern, loadCase, hogSag);
                            var hbmCorrection = dialog.GetHBMCorrection(loadPattern, loadCase);
                            var tmCorrection = dialog.GetTMCorrection(loadPattern, loadCase);

                            //FactorTm_k12_16
                            var factorTmInt = 2;
                            if (designLoadConditions)
                            {
                                if (dialog.GetLoadCase(loadPattern, loadCase) == HSRLoadCaseEnum.FullLoadAndBallastPostSect)
                                {
                                    factorTmInt = 1;
                                }
                            }
                            else
                            {
                                factorTmInt = 7;
                            }

                            //LoadingCondFraction_k1
                            var loadingCondHCS_Fatigue = dialog.GetCondition(loadPattern);

                            var ballastBM = dialog.GetBendingMomentFactor(loadPattern, loadCase, hogSag);
                            var ballastSF = dialog.GetShearForceFactor(loadPattern, loadCase, hogSag);

                            var targetTMCalcPosPreDef =
                                HsrCommandLoad.GetTargetCalcPosTM(cargoRegion, midHoldNo, dialog.GetLoadCase(loadPattern, loadCase));
                            var targetTMPos =
                                HsrCommandLoad.GetDefaultTargetAppPosTM(cargoRegion, midHoldNo, dialog.GetLoadCase(loadPattern, loadCase));

                            var isBbelowFalseTwt = new List<bool>();
                            var sfLC = new List<TargetSFBulkheadEnum>();
                            // Returns how many shear-force variants to build and fills sfLC with
                            // one target bulkhead per variant; isBbelowFalseTwt is filled but not
                            // read here.
                            var shearForceLoadingConditions = dialog.GetMaxSFLC(loadPattern, loadCase, hogSag, isBbelowFalseTwt, sfLC);
                            for (var shearForce = 0; shearForce < shearForceLoadingConditions; shearForce++)
                            {
                                loadCaseNoPrefix++;
                                // The name includes the running prefix and the variant count, so
                                // each variant of the same case gets its own name.
                                var loadCaseName = dialog.GetLoadConditionName(loadPattern, loadCase, hogSag, loadCaseNoPrefix, shearForceLoadingConditions, sfLC[shearForce]);

                                CLoadCondition ccParentLC;
                                if (designLoadConditions)
                                {
                                    ccParentLC = HsrCommandLoad.CreateCSISDesignLoadCondition(loadCaseName, midHoldNo,
                                        factorTmInt,
                                        vbmCorrection, vsfCorrection, hbmCorrection, tmCorrection,
                                        targetCalcPosVBM, targetCalcPosHBM, targetTMCalcPosPreDef, ballastBM, ballastSF,
                                        sfLC[shearForce],
                                        calcPosSF, calcPosSF, targetTMPos, targetAppPosTM, 2);
                                }
                                else
                                {
                                    ccParentLC = HsrCommandLoad.CreateCSISFatigueLoadCondition(loadCaseName, midHoldNo, loadingCondHCS_Fatigue,
                                        vbmCorrection, vsfCorrection, hbmCorrection, tmCorrection,
                                        targetCalcPosVBM, targetCalcPosHBM, targetTMCalcPosPreDef, ballastBM, ballastSF,
                                        sfLC[shearForce],
                                        calcPosSF, calcPosSF, targetTMPos, targetAppPosTM, 2);
                                }

                                // The condition is added to the output before its loads, which are
                                // attached to ccParentLC by the calls that follow.
                                loadingConditions.Add(ccParentLC);

                                // Positions 1 to 3 map to slots 0 to 2, the same order the dialog
                                // was given in its hold setters.
                                for (var compCount = 1; compCount <= 3; compCount++)
                                {
                                    // In the aft or forward region one slot holds null; the load
                                    // calls receive null for that position.
                                    var ccomp = loadingCompartments[compCount - 1];

                                    var cargoContent = dialog.GetCargoHoldContent(loadPattern, compCount);
                                    switch (cargoContent)
                                    {
                                        case -7:    //Sea water cargo hold (Max=10.07)
                                        case 5:     //Iron Ore (Max 9.25 m/3)
                                        case 7:     //Sea water cargo hold (Max=10.07)
                                        case 54:    //Heavy Ore (BC-A)
                                        case 55:    //Heavy Ore and Sea Water
                                        case 56:    //Heavy Ore
                                            // Dry cargo loads take their density from the per-hold
                                            // mass, volume and full-mass data collected above.
                                            var cargoMass = dialog.GetCargoHoldMass(loadPattern, compCount);
                                            //Get dry cargo density
                                            var denScargoHold = HsrCommandLoad.GetBulkCargoDensity(cargoContent, IsFatigue,
                                                loadingCondHCS_Fatigue,
                                                Mh[compCount - 1], Mhd[compCount - 1], Vd[compCount - 1], mFull[compCount - 1], Vtottank[compCount - 1]);
                                            // Rounded to four decimals, with halves rounded away
                                            // from zero, so 1.23455 becomes 1.2346.
                                            denScargoHold = Math.Round(denScargoHold, 4, MidpointRounding.AwayFromZero);

                                            var frictAngle = 35.0; //FEM property in degrees
                                            // Contents -7 and 5 use a 30 degree friction angle;
                                            // the other dry cargo codes use 35.
                                            if (cargoContent == -7 || cargoContent == 5)
                                            {
                                                frictAngle = 30.0;
                                            }

                                            //Create load
                                            HsrCommandLoad.CreateCSISDryCargoLoad(ccParentLC, ccomp, Math.Abs(cargoContent), cargoMass, denScargoHold,
                                                frictAngle);

                                            break;
                                        case 1: //Sea Water cargo hold. Assume maximum sea water density for calculating pressure
                                            var denSWBallast = DensitySw;
                                            double compX1 = 0;
                                            double compY1 = 0;
                                            double compZ1 = 0;
                                            double compX2 = 0;
                                            double compY2 = 0;
                                            double compZ2 = 0;
                                            // Only the top z of the bounding box (compZ2) is used,
                                            // as the upper bound of the liquid load starting from
                                            // 0.0.
                                            FEMCommands_Compartments.GetCSISCompartmentBoundingBox(ccomp, ref compX1, ref compY1, ref compZ1, ref compX2,
                                                ref compY2, ref compZ2);

                                            HsrCommandLoad.CreateCSISLiquidLoad(ccParentLC, ccomp, cargoContent, denSWBallast, 0.0, compZ2);
                                            break;
                                    } // cargoContent
                                } // compCount

                                // Ballast media are read per hold position: one for ballast
                                // compartments, one for double bottom tanks and one for topside
                                // tanks.
                                for (var tankCount = 1; tankCount <= 3; tankCount++)
                                {
                                    int mediaHoldSw = 0, mediaHoldSwWbts = 0, mediaHoldSwHtShields = 0;
                                    dialog.GetTankContent(loadPattern, tankCount, ref mediaHoldSw, ref mediaHoldSwWbts, ref mediaHoldSwHtShields);

                                    var ccomp = loadingCompartments[tankCount - 1];

                                    CCompartment masterHold = null;

                                    var masterHoldNo = dialog.GetMasterHoldForTankContent(loadPattern, tankCount);

                                    // A master hold number from 1 to 3 selects that slot; any
                                    // other value leaves masterHold null.
                                    if (masterHoldNo > 0 && masterHoldNo <= 3)
                                    {
                                        masterHold = loadingCompartments[masterHoldNo - 1];
                                    }

                                    // Three calls with the same hold and master hold, one per
                                    // ballast list from GetCSISBallastCompartments, each with its
                                    // own medium.
                                    HsrCommandLoad.CreateBallastCompartmentLoadsBulkCarrier(ccParentLC, ccomp, masterHold, ballastCompartment,
                                        mediaHoldSw);
                                    HsrCommandLoad.CreateBallastCompartmentLoadsBulkCarrier(ccParentLC, ccomp, masterHold, doubleBottomCompartment,
                                        mediaHoldSwWbts);
                                    HsrCommandLoad.CreateBallastCompartmentLoadsBulkCarrier(ccParentLC, ccomp, masterHold, topsideCompartment,
                                        mediaHoldSwHtShields);
                                }

                                //Calculate SF correction at different bulkheadpositions and store value in tmp database
                                HsrCommandLoad.CalculateShearForceCorrectionAtBulkheadPositions(ccParentLC);

                                HsrCommandLoad.GetTargetHullGirderLoads(ccParentLC);
                            } // shearForce
                        } // isLoadCaseSelected
                    } // loadCase
                } // hogSag

                // Example: if the maximum index is 3 and the current one is 1, the index rises to
                // 2 and loadPattern is decreased so the for increment brings it back to the same
                // pattern; at 3 the index resets to 1 and the next pattern starts.
                if (dialog.GetMaxTankFillingIndex(loadPattern) > dialog.CurrentTankFillingIndex)
                {
                    //Repeat the load pattern with the next tank filling
                    dialog.CurrentTankFillingIndex = dialog.CurrentTankFillingIndex + 1;
                    loadPattern = loadPattern - 1;
                }
                else
                {
                    dialog.CurrentTankFillingIndex = 1;
                }
            } //loadPattern
            // Restored only outside test mode, matching the change to the wait cursor above.
            if (!_testMode)
            {
                Cursor.Current = currentCursor;
            }

            // The null-conditional chain skips the notice when the hull model or its rules are
            // missing; it is posted only for combination carriers.
            if (_ctrl.ShipHM?.ApplicableRules?.IsCSRCombinationCarrier == true)
            {
                var message = "Please note: Additional loading conditions for oil cargo should be created manually";
                _ctrl.MessageWindow?.AddMessage(MessageType.Information, "FE Manager", message, null, null);
            }
        }

        /// <summary>
        /// True as soon as one live hatch row with a C_OID has its bottom at or above deck level,
        /// for example 20000 or more when the depth is 20.
        /// </summary>
        private bool HasDeckHatchesDefinedInHatchCoverArrangement()
        {
            // The depth is multiplied by 1000 before it is compared with mZBottom.
            var deckZ = ShipData.GetShipD() * 1000.0;
            foreach (CHatchCoverArr chatch in ShipData.CsisShip.CompAndLoads.DataSet.CHatchCoverArrTable)
            {
                if (chatch != null)
                {
                    // Deleted and detached rows are ignored so that only live rows of the table
                    // count.
                    if (!chatch.RowState.Equals(DataRowState.Deleted) && !chatch.RowState.Equals(DataRowState.Detached))
                    {
                        if (!chatch.IsC_OIDNull() && chatch.mZBottom >= deckZ)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True as soon as one live hatch row with a C_OID has its bottom more than 1000 below deck
        /// level.
        /// </summary>
        private bool HasTweenDeckDefinedInHatchCoverArrangement()
        {
            var deckZ = ShipData.GetShipD() * 1000.0;
            foreach (CHatchCoverArr chatch in ShipData.CsisShip.CompAndLoads.DataSet.CHatchCoverArrTable)
            {
                if (chatch == null)
                {
                    continue;
                }

                if (chatch.RowState.Equals(DataRowState.Deleted) || chatch.RowState.Equals(DataRowState.Detached))
                {
                    continue;
                }

                // With a depth of 20 the deck level is 20000: a bottom at 19500 is skipped because
                // it is not below 19000, while 15000 counts as a tween deck hatch.
                if (chatch.IsC_OIDNull() || chatch.mZBottom >= deckZ - 1000.0)
                {
                    continue;
                }

                return true;
            }

            return false;
        }

        #endregion Private
    }
}
