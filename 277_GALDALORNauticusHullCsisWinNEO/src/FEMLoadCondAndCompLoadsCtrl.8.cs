/*
 * Builds standard FEM loading conditions from the ship's compartment data and user dialog input,
 * and appends them to a caller-supplied list. The public entry point dispatches on rule category.
 * The HSR path picks a midship hold or tank and a cargo region, either from a dialog or, in test
 * mode, from CurrentMidHoldNo, and then branches to a bulk or a tanker builder. The tanker builder
 * gathers cargo and ballast compartment lists, checks tank counts, and picks a parameter dialog by
 * tank count and region. It then creates one load condition per pattern, hog/sag, selected load
 * case and shear-force variant, with liquid loads attached. Settings are pushed into
 * HsrCommandLoad before each Create call, and _testMode suppresses every dialog, message box and
 * cursor change.
 */
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;
using GALDALOR.ShipRules.HSR;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
   /// <summary>
   /// FEMLoadCondAndCompLoadsCtrl is the main class for the Load condition and loads component editor
   ///
   /// Manages the data conversion between CSIS's CompartmentDataSet and the FEM
   /// Loading conditions.
   /// </summary>
   public partial class FEMLoadCondAndCompLoadsCtrl : LoadCondAndCompLoadsCtrl
   {
      /// <summary>
      /// Entry point that only routes to the rule-specific builder; the list is filled in place, so
      /// callers see new conditions appended after any they already hold.
      /// </summary>
      public void CreateStandardLoadConditions(bool designLoadConditions, List<CLoadCondition> loadingConditions,
         bool createTankLoadForCombinationCarrier = false)
      {
         // A null list is ignored silently, unlike an unknown rule category, which is reported to
         // the user.
         if (loadingConditions == null)
         {
            return;
         }

         switch (_ctrl.RuleCategory)
         {
            case CategoryEnum.HSR:
               {
                  // The combination-carrier flag is forwarded only on the HSR route; the other
                  // route has no such option.
                  CreateStandardLoadConditionsHsr(designLoadConditions, loadingConditions, createTankLoadForCombinationCarrier);
                  return;
               }

            case CategoryEnum.GALRETO_1996:
               {
                  CreateStandardLoadConditionsGalreTo(designLoadConditions, loadingConditions);
                  return;
               }
            default:
               MessageBox.Show("Unknown rule category!");
               return;
         }
      }

      /// <summary>
      /// Chooses the midship hold or tank and the cargo region, then hands off to the bulk or
      /// tanker builder; nothing is created if the dialog is cancelled.
      /// </summary>
      private void CreateStandardLoadConditionsHsr(bool designLoadConditions, List<CLoadCondition> loadingConditions, bool createTankLoadForCombinationCarrier)
      {
         if (loadingConditions == null)
         {
            return;
         }

         // Returns when there is no controller, no ship or no compartment dataset.
         if (_ctrl?.Ship?.CompAndLoads.DataSet == null)
         {
            return;
         }

         //-- Standard loadconditions for bulk carriers (i.e. assuming holds are not slop tanks)
         if ((_ctrl.ClassNotationBulkCarrier > 0) && (!createTankLoadForCombinationCarrier))
         {
            //-- Check if there exists a hold in the midship region
            var emptyHolds = new List<int>();
            // The list is filled in place and serves both the dialog and the test-mode empty-hold
            // check below.
            HsrCommandComp.GetEmptyHolds(emptyHolds);

            // Defaults are overwritten by the dialog or test branch; isOkay stays false only when
            // the dialog is cancelled.
            var holdNo = 0;
            var isEmptyHold = true;
            var isOkay = false;

            // In test mode no dialog is shown and the stored CurrentMidHoldNo is used directly.
            if (_testMode == false)
            {
               //--- Open dialog

               var dlg = new MidHoldDialog();

               // The choice of whether the mid hold is empty is offered only for the BC_A bulk
               // notation.
               if (_ctrl.ClassNotationBulkCarrier == (int)EnumClassNotationsBulk.BULKCARRIER_BC_A)
               {
                  dlg.SetMidHoldIsEmptyHoldVisible(true);
               }
               else
               {
                  dlg.SetMidHoldIsEmptyHoldVisible(false);
               }

               dlg.SetCompartmentCommand(HsrCommandComp);

               dlg.SetEmptyHolds(emptyHolds);

               //--- Fatigue: A midship hold number is set; pass this one
               if (CurrentMidHoldNo > 0)
               {
                  // Preselects the stored hold number only when one has been set, so zero leaves
                  // the dialog's own default.
                  dlg.SetMidHoldNo(CurrentMidHoldNo);
               }

               dlg.SetCargoRegionVisible(true);

               // Gives the dialog the root directory, presumably so ReadLastUsedSettings can
               // locate its stored settings; it is set first.
               dlg.SetRootDirectory(_ctrl.GetRootDirectory());

               //--- Read last used parameters
               dlg.ReadLastUsedSettings();

               //--- Display dialog
               if (dlg.ShowDialog(this) == DialogResult.OK)
               {
                  //--- Get parameters
                  holdNo = dlg.GetMidHoldNo();
                  isEmptyHold = dlg.GetMidHoldIsEmptyHold();
                  // The region is kept in the field, so in test mode the previously stored region
                  // is reused.
                  _cargoRegion = dlg.CargoRegion;
                  isOkay = true;
               }
            }
            else
            {
               // Emptiness is derived from the hold list here instead of the dialog: hold 3 counts
               // as empty only if GetEmptyHolds returned 3.
               holdNo = CurrentMidHoldNo;
               isEmptyHold = emptyHolds.Contains(holdNo);
               isOkay = true;
            }

            if (isOkay)
            {
               //-- Create loadconditions

               CreateStandardLoadConditionsHsrBulk(designLoadConditions, holdNo, isEmptyHold, _cargoRegion, loadingConditions);
            }
         }
         else //-- Load conditions for oil tankers and chemical tankers (wing tanks are slop tanks)
         {
            // Tanker branch, also taken by bulk notations when the combination-carrier flag asks
            // for tank loads.
            var tankNo = 0;

            if (CurrentMidHoldNo > 0)
            {
               // A stored positive hold number wins over the computed midship tank.
               tankNo = CurrentMidHoldNo;
            }
            else
            {
               //Get Mid Tank No at the midship position of the rule length
               var shipLbp = ShipData.GetShipLbp();
               var shipL = ShipData.GetShipL();
               // Reduces to Lbp − 0.5·L, the midship of the rule length measured from the aft
               // reference; e.g. Lbp 250 and L 245 give 250 − 245 + 122.5 = 127.5.
               var xPosApTb = shipLbp - shipL + (0.5 * shipL);
               tankNo = HsrCommandComp.GetCSISTankHoldNoAtX(xPosApTb);
            }

            var isOkay = false;

            if (_testMode == false)
            {
               //--- Open dialog

               var dlg = new MidHoldDialog();

               dlg.SetCompartmentCommand(HsrCommandComp);
               dlg.SetTankerConfiguration();
               // A zero or negative result from the lookup is not passed, leaving the dialog's
               // default.
               if (tankNo > 0)
               {
                  dlg.SetMidHoldNo(tankNo);
               }
               dlg.SetCargoRegionVisible(true);
               dlg.SetRootDirectory(_ctrl.GetRootDirectory());

               //--- Read last used parameters
               dlg.ReadLastUsedSettings();

               //--- Display dialog
               if (dlg.ShowDialog(this) == DialogResult.OK)
               {
                  //--- Get parameters
                  tankNo = dlg.GetMidHoldNo();
                  // Only the tank number and region come back from the dialog; empty-hold choice
                  // does not apply to tankers.
                  _cargoRegion = dlg.CargoRegion;

                  isOkay = true;
               }
            }
            else
            {
               // Test mode overrides the computed tank with CurrentMidHoldNo, so the X-based
               // lookup above has no effect there.
               tankNo = CurrentMidHoldNo;
               isOkay = true;
            }

            if (isOkay)
            {
               CreateStandardLoadConditionsHsrTank(designLoadConditions, tankNo, _cargoRegion, loadingConditions, createTankLoadForCombinationCarrier);
            }
         }
      }

      /// <summary>
      /// Builds tanker load conditions around midTankNo for the given cargo region, adding each
      /// created condition to loadingConditions.
      /// </summary>
      private void CreateStandardLoadConditionsHsrTank(bool designLoadConditions, int midTankNo, CargoRegionEnum cargoRegion, List<CLoadCondition> loadingConditions, bool createTankLoadForCombinationCarrier)
      {
         if (loadingConditions == null)
         {
            return;
         }

         // Cargo compartments come back split into three lists; below, the counts of the first,
         // second and third lists are used as the aft, middle and forward tank counts.
         var cargoPortList = new List<CCompartment>();
         var cargoCenterList = new List<CCompartment>();
         var cargoStbdList = new List<CCompartment>();

         HsrCommandComp.GetCSISOilCargoCompartments(midTankNo, cargoPortList, cargoCenterList, cargoStbdList, createTankLoadForCombinationCarrier);

         int nrOfCargoTanksAft = cargoPortList.Count;
         int nrOfCargoTanksMid = cargoCenterList.Count;
         int nrOfCargoTanksFwd = cargoStbdList.Count;

         var ballastPortList = new List<CCompartment>();
         var ballastCenterList = new List<CCompartment>();
         var ballastStbdList = new List<CCompartment>();

         // Ballast lists depend on the cargo region as well as the mid tank, unlike the cargo
         // lists.
         HsrCommandComp.GetCSISBallastCompartments(midTankNo, cargoRegion, ballastPortList, ballastCenterList, ballastStbdList, createTankLoadForCombinationCarrier);


         //Validation for correct number of transverse oil-cargo tanks
         if (!_testMode)
         {
            // Labels in the messages assume numbers rise aftward: midTankNo 4 reports aft hold 5
            // and forward hold 3.
            int nrAftHold = midTankNo + 1;
            int nrFwdHold = midTankNo - 1;

            // At an end region only the neighbour that exists is compared with the middle; the
            // midship area compares both sides.
            if (cargoRegion == CargoRegionEnum.AftRegion)
            {
               if (nrOfCargoTanksFwd != nrOfCargoTanksMid)
               {
                  string prtMsg = "Different number of oil cargo tanks were found in middle and forward tank regions:\n\n";
                  prtMsg += "Middle tank region (Hold No " + midTankNo + "): " + nrOfCargoTanksMid + "\n";
                  prtMsg += "Forward tank region (Hold No " + nrFwdHold + "): " + nrOfCargoTanksFwd + "\n\n";
                  prtMsg += "Please check \"Compartment type\" and \"Tank/Hold No\" for the compartments";

                  MessageBox.Show(this, prtMsg, "Create loading conditions", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                  return;
               }
            }
            else if (cargoRegion == CargoRegionEnum.ForwardRegion)
            {
               if (nrOfCargoTanksAft != nrOfCargoTanksMid)
               {
                  string prtMsg = "Different number of oil cargo tanks were found in aft and middle tank regions:\n\n";
                  prtMsg += "Aft tank region (Hold No " + nrAftHold + "): " + nrOfCargoTanksAft + "\n";
                  prtMsg += "Middle tank region (Hold No " + midTankNo + "): " + nrOfCargoTanksMid + "\n";
                  prtMsg += "Please check \"Compartment type\" and \"Tank/Hold No\" for the compartments";

                  MessageBox.Show(this, prtMsg, "Create loading conditions", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                  return;
               }
            }
            else if ((nrOfCargoTanksAft != nrOfCargoTanksMid) || (nrOfCargoTanksFwd != nrOfCargoTanksMid))
            {
               string prtMsg = "Different number of oil cargo tanks were found in aft, middle and forward tank regions:\n\n";
               prtMsg += "Aft tank region (Hold No " + nrAftHold + "): " + nrOfCargoTanksAft + "\n";
               prtMsg += "Middle tank region (Hold No " + midTankNo + "): " + nrOfCargoTanksMid + "\n";
               prtMsg += "Forward tank region (Hold No " + nrFwdHold + "): " + nrOfCargoTanksFwd + "\n\n";
               prtMsg += "Please check \"Compartment type\" and \"Tank/Hold No\" for the compartments";

               MessageBox.Show(this, prtMsg, "Create loading conditions", MessageBoxButtons.OK, MessageBoxIcon.Warning);
               return;
            }

            // Fatigue runs skip this check, so the fatigue dialog may receive other counts; all
            // these checks are skipped in test mode.
            if ((nrOfCargoTanksMid != 2) && (nrOfCargoTanksMid != 3) && !IsFatigue)
            {
               string prtMsg = "Invalid number of oil cargo tanks in transverse direction was found: " + nrOfCargoTanksMid + "\n\n";
               prtMsg += "Valid numbers are\n";
               prtMsg += "  2 for tankers with one center-line oil-tight longitudinal bulkhead\n";
               prtMsg += "  3 for tankers with two oil-tight longitudinal bulkheads\n\n";
               prtMsg += "Please check \"Compartment type\" and \"Tank/Hold No\" for the compartments";

               MessageBox.Show(this, prtMsg, "Create loading conditions", MessageBoxButtons.OK, MessageBoxIcon.Warning);
               return;
            }
         } //End


         HSR_ParentLCDialogTank dlg = null;

         // Design runs choose among six dialog classes by transverse tank count and region;
         // fatigue uses one class parameterised by both.
         if (designLoadConditions)
         {
            // Any count other than 2 falls to the double-bulkhead dialogs.
            if (nrOfCargoTanksMid == 2)
            {
               //Compartment setup wiht 1 center-line bulkhead
               switch (cargoRegion)
               {
                  case CargoRegionEnum.MidshipCargoArea:
                     {
                        dlg = new HSR_Design_Tank_B();
                     }
                     break;

                  case CargoRegionEnum.ForwardRegion:
                     {
                        dlg = new HSR_Design_Tank_B_ForeMost();
                     }
                     break;

                  case CargoRegionEnum.AftRegion:
                     {
                        dlg = new HSR_Design_Tank_B_AftMost();
                     }
                     break;
               }
            }
            else
            {
               //Compartment setup with double oil-tight longitudinal bulkheads
               switch (cargoRegion)
               {
                  case CargoRegionEnum.MidshipCargoArea:
                     {
                        dlg = new HSR_Design_Tank_A();
                     }
                     break;

                  case CargoRegionEnum.ForwardRegion:
                     {
                        dlg = new HSR_Design_Tank_A_ForeMost();
                     }
                     break;

                  case CargoRegionEnum.AftRegion:
                     {
                        dlg = new HSR_Design_Tank_A_AftMost();
                     }
                     break;
               }
            }
            if (dlg != null)
            {
               // Only design dialogs get the region set here; the fatigue dialog receives it
               // through its constructor.
               dlg.CargoRegion = cargoRegion;
            }
         }
         else
         {
            //Fatigue
            dlg = new HSR_Fatigue_Tank(nrOfCargoTanksMid, cargoRegion);
         }

         // A region outside the three handled cases leaves no dialog, and nothing is created.
         if (dlg == null)
         {
            return;
         }

         dlg.SetSetupDirectory(_ctrl.GetSetupDirectory());
         dlg.SetEditCompartmentController(_ctrl);
         dlg.DataDirectory = _ctrl.GetRootDirectory();
         dlg.SetScantlingDraught(ShipData.GetShipT());
         // Only the minimum ballast draught is used; it serves as both minimum and normal ballast
         // draught, and the second output is discarded.
         ShipData.GetShipMinimumBallastDraught(out double tBmin, out _);
         dlg.SetMinimumBallastDraught(tBmin);
         dlg.SetNormalBallastDraught(tBmin);
         dlg.SetMouldedBreadth(ShipData.GetShipB());
         dlg.SetCSISShip(_ctrl.Ship);
         dlg.SetShipHullModel(_ctrl.ShipHM);
         dlg.SetCrossSectionComponent(_ctrl.CrossSectionComponent);
         // The transverse bulkhead positions that bound the mid hold are looked up and passed on
         // together as the dialog's aft and forward positions.
         HsrCommandLoad.GetTransverseBulkheadPositionsForMidHold(midTankNo, out double xAp, out double xFp);
         dlg.SetBulkheadPositions(xAp, xFp);

         // Same midship position as the X lookup in the HSR method: Lbp − 0.5·L.
         dlg.SetMidshipPosition(ShipData.GetShipLbp() - 0.5 * ShipData.GetShipL());

         // All setters above run before SetUp; in test mode SetUp alone prepares the values read
         // below.
         dlg.SetUp();

         //Display dialog
         var isOkay = true;
         if (!_testMode)
         {
            isOkay = (dlg.ShowDialog(this) == DialogResult.OK);
         }

         if (isOkay)
         {
            // The current cursor is saved so it can be restored after the wait cursor.
            var cursorRng = Cursor.Current;
            if (!_testMode)
            {
               Cursor.Current = Cursors.WaitCursor;
            }

            //Get resulting InputData
            double cargoDensity = dlg.GetCargoDensity();
            double ballastDensity = dlg.GetBallastDensity();

            double pValveSettingC = dlg.GetPressureValveSettingCargoTanks();
            double pValveSettingB = dlg.GetPressureValveSettingBallastTanks();

            string bmTargetApp = "";

            // For the midship area the target application string stays empty.
            if (cargoRegion != CargoRegionEnum.MidshipCargoArea)
            {
               //Longitudinal positions for calculation of shear force correction and global hull girder loads (included on_CL Only)
               //as well as for reporting target values
               bmTargetApp = dlg.GetTargetPositions();
            }

            // Sagging and hogging target positions depend only on fatigue mode and region, so they
            // are fetched once for all conditions.
            var targetBMSagPosLs = HSRFEMCommands_LoadConditions.GetTargetCalcPosVBM(IsFatigue, cargoRegion);
            var targetBMHogPosLs = HSRFEMCommands_LoadConditions.GetTargetCalcPosHBM(IsFatigue, cargoRegion);

            // Numbering continues from the highest existing prefix: if it returns 12, the first
            // new condition gets 13 and each later one one more.
            var prefixNumber = HsrCommandLoad.GetMaximumNamePrefixNumber(IsFatigue, midTankNo);

            var shipCurveList = new List<CLoadCondition>();
            ((FEMCommands_LoadConditions)HsrCommandLoad).GetCSISLoadingConditionsPrescr(IsFatigue, shipCurveList);

            //-- Create load conditions

            //Pattern
            for (int i = 1; i <= dlg.GetLoadingPatternCount(); i++)
            {
               ((FEMCommands_LoadConditions)HsrCommandLoad).SetDraught(dlg.GetDraught(i));
               ((FEMCommands_LoadConditions)HsrCommandLoad).SetGM(dlg.GetGM(i));
               ((FEMCommands_LoadConditions)HsrCommandLoad).Setkr(dlg.Getkr(i));

               ((FEMCommands_LoadConditions)HsrCommandLoad).SetDisplacement(((FEMCommands_LoadConditions)HsrCommandLoad).InterpolateDisplacement(ShipHm, dlg.GetDraught(i), shipCurveList));
               ((FEMCommands_LoadConditions)HsrCommandLoad).SetWaterPlaneArea(((FEMCommands_LoadConditions)HsrCommandLoad).InterpolateWaterPlaneArea(ShipHm, dlg.GetDraught(i), shipCurveList));

               // Every load-case setting is pushed into HsrCommandLoad as state before the Create
               // call, so this order must hold inside the loops.
               if (designLoadConditions)
               {
                  ((FEMCommands_LoadConditions)HsrCommandLoad).SetProbLevel((short)ProbLevel.LL10E8);
               }
               else
               {
                  ((FEMCommands_LoadConditions)HsrCommandLoad).SetProbLevel((short)ProbLevel.LL10E4);
               }


               // Fetched once per pattern and shared by all its load cases and hog/sag states.
               var aftBulkheadRuleSF = dlg.GetAftBulkheadForAdjustmentOfSF(i);

               //Hogging, Sagging
               for (int hs = 2; hs >= 1; hs--)
               {
                  // hs runs 2 then 1, so hogging conditions are created before sagging ones for
                  // each pattern.
                  HSRHogSagEnum hogSagEnum = HSRHogSagEnum.Sag;
                  if (hs == 2)
                  {
                     hogSagEnum = HSRHogSagEnum.Hog;
                  }

                  //Load combinations
                  for (int j = 1; j <= dlg.GetLoadCaseCount(i); j++)
                  {
                     //Load combination is selected
                     if (dlg.IsLoadCombinationSelected(i, j, hogSagEnum))
                     {
                        ((FEMCommands_LoadConditions)HsrCommandLoad).SetLoadCase((short)dlg.GetLoadCase(i, j));

                        ((FEMCommands_LoadConditions)HsrCommandLoad).SetIsHoggingCondition(hs == 2);

                        // The value passed as maximumName is 2 by default, 1 for a design HOR_BM
                        // case and 7 for any fatigue case.
                        var maximumName = 2;
                        if (designLoadConditions)
                        {
                           if (dlg.GetLoadCase(i, j) == HSRLoadCaseEnum.HOR_BM)
                           {
                              maximumName = 1;
                           }
                        }
                        else
                        {
                           maximumName = 7;
                        }

                        // Only the fatigue creation call uses condition.
                        var condition = dlg.GetCondition(i);

                        var bendingMomentCorrectionType = dlg.GetBendingMomentCorrectionType(i);
                        var shearForceCorrectionType = dlg.GetShearForceCorrectionType(i, j, hogSagEnum);
                        var horBendingMomentCorrectionType = dlg.GetHorizontalBendingMomentCorrectionType(i, j);
                        var torsionalMomentCorrectionType = dlg.GetTorsionalMomentCorrectionType(i, j);
                        var bendingMomentFactor = dlg.GetBendingMomentFactor(i, j, hogSagEnum);
                        var shearForceFactor = dlg.GetShearForceFactor(i, j, hogSagEnum);

                        // The torsional-moment target and application position depend on region,
                        // mid tank and load case, so they are re-read per load case.
                        var targetTM = HsrCommandLoad.GetTargetCalcPosTM(cargoRegion, midTankNo, dlg.GetLoadCase(i, j));
                        var targetTMAppPos = HsrCommandLoad.GetDefaultTargetAppPosTM(cargoRegion, midTankNo, dlg.GetLoadCase(i, j));

                        // nr is the number of load conditions to create for this case;
                        // targetSFToExlude is indexed by k, so it must hold at least nr entries.
                        var nr = dlg.GetMaxSFLC(i, j, hogSagEnum, out var targetBMToExlude, out var targetSFToExlude);
                        for (int k = 0; k < nr; k++)
                        {
                           prefixNumber++;

                           // Name includes the running prefix and the variant count, so each of
                           // the nr variants gets a distinct name.
                           var name = dlg.GetLoadCombinationName(i, j, hogSagEnum, prefixNumber, nr, targetSFToExlude[k]);

                           CLoadCondition lc;
                           if (designLoadConditions)
                           {
                              lc = HsrCommandLoad.CreateCSISDesignLoadCondition(name, midTankNo,
                                 maximumName, bendingMomentCorrectionType,
                                 shearForceCorrectionType,
                                 horBendingMomentCorrectionType, torsionalMomentCorrectionType,
                                 targetBMSagPosLs, targetBMHogPosLs,
                                 targetTM, bendingMomentFactor, shearForceFactor,
                                 targetSFToExlude[k], bmTargetApp, bmTargetApp, targetTMAppPos,
                                 aftBulkheadRuleSF, _currentDataVersion);
                           }
                           else //Fatigue
                           {
                              lc = HsrCommandLoad.CreateCSISFatigueLoadCondition(name, midTankNo, condition,
                                 bendingMomentCorrectionType, shearForceCorrectionType,
                                 horBendingMomentCorrectionType, torsionalMomentCorrectionType,
                                 targetBMSagPosLs, targetBMHogPosLs,
                                 targetTM, bendingMomentFactor, shearForceFactor,
                                 targetSFToExlude[k], bmTargetApp, bmTargetApp, targetTMAppPos,
                                 aftBulkheadRuleSF, _currentDataVersion);
                           }

                           // The condition is added before its loads, so the same object is filled
                           // by the calls below.
                           loadingConditions.Add(lc);
                           //-- Add tank loads

                           //--- Add oil tankload

                           //Compartment region
                           for (int reg = 1; reg <= 3; reg++)
                           {
                              List<CCompartment> cargoList;

                              // reg picks the cargo list, and the same index is passed to the
                              // dialog's GetCargoTankContent.
                              if (reg == 1)
                              {
                                 cargoList = cargoPortList;
                              }
                              else if (reg == 2)
                              {
                                 cargoList = cargoCenterList;
                              }
                              else
                              {
                                 cargoList = cargoStbdList;
                              }

                              //Compartment pos no
                              for (int posNo = 1; posNo <= 3; posNo++)
                              {
                                 // At most three compartments per list are loaded, and a list with
                                 // fewer skips the missing positions.
                                 if (cargoList.Count >= posNo)
                                 {
                                    var prt = dlg.GetCargoTankContent(i, reg, posNo);

                                    //Check for EMPTY
                                    if (prt != CompLoadTypeEnum.EmptyHold)
                                    {
                                       // posNo is 1-based for the dialog, so it is shifted to
                                       // index the list.
                                       CCompartment compartment = cargoList[posNo - 1];
                                       if (compartment != null)
                                       {
                                          var v1 = new Vector();
                                          var v2 = new Vector();

                                          //Get bounding box coordinates
                                          FEMCommands_Compartments.GetCSISCompartmentBoundingBox(compartment, v1, v2);

                                          //Filling level
                                          double rho = cargoDensity;
                                          // Cargo tanks whose content is not oil, e.g. ballast,
                                          // get the ballast density.
                                          if (prt != CompLoadTypeEnum.Oil)
                                          {
                                             rho = ballastDensity;
                                          }
                                          // Cargo tanks always use the cargo-tank valve setting,
                                          // whatever their content.
                                          double pV = pValveSettingC;
                                          HsrCommandLoad.CreateCSISLiquidLoad(lc, compartment, (int)prt, rho, pV, v2.z);

                                       } //End of compartment != null
                                    } //End of Cargo tank EMPTY
                                 } //eind of for CargoList
                              } //End of Pos No
                           } //end of compartment region

                           //--- Add Ballast

                           for (int i1 = 1; i1 <= 3; i1++)
                           {
                              List<CCompartment> ballastList;

                              if (i1 == 1)
                              {
                                 ballastList = ballastPortList;
                              }
                              else if (i1 == 2)
                              {
                                 ballastList = ballastCenterList;
                              }
                              else
                              {
                                 ballastList = ballastStbdList;
                              }

                              // One content type per ballast list applies to every compartment in
                              // it, unlike cargo, which is set per position.
                              var bType = dlg.GetBallastTankContent(i, i1);
                              if (bType != CompLoadTypeEnum.EmptyHold)
                              {
                                 // Every ballast compartment in the list is loaded, without the
                                 // three-position limit or null check used for cargo.
                                 for (int posNo = 0; posNo < ballastList.Count; posNo++)
                                 {
                                    CCompartment compartment = ballastList[posNo];
                                    var v1 = new Vector();
                                    var v2 = new Vector();

                                    //Get bounding box coordinates
                                    FEMCommands_Compartments.GetCSISCompartmentBoundingBox(compartment, v1, v2);

                                    //Filling level
                                    double pV = pValveSettingB;
                                    // Ballast always uses ballast density and the ballast valve
                                    // setting.
                                    HsrCommandLoad.CreateCSISLiquidLoad(lc, compartment, (int)bType, ballastDensity, pV, v2.z);
                                 }
                              }
                           }

                           // Runs after all liquid loads are attached to lc, then target
                           // hull-girder loads are fetched for the same condition.
                           HsrCommandLoad.CalculateShearForceCorrectionAtBulkheadPositions(lc);
                           HsrCommandLoad.GetTargetHullGirderLoads(lc);
                        }
                     } //end "Load combination is selected"
                  }
               } //End Hogging, sagging
            } //End of Pattern

            if (!_testMode)
            {
               // Restores the cursor saved before the wait cursor; test mode changed neither.
               Cursor.Current = cursorRng;
            }
         }
      }
   }
}
