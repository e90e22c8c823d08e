 /*
  * Builds rule-based design and fatigue load conditions for a container ship cargo region and adds
  * them to a caller-supplied list. Each method returns early when that list is null, then builds a
  * rules dialog object: without HFO, with HFO, gas fuel design, or gas fuel fatigue. The dialog is
  * shown modally unless `_testMode` is set. On OK, or always in test mode, the method hands the
  * dialog and the hold compartments, bays, hatch covers, fuel compartments and a middle hold
  * number to `CreateLoadFromDlgInputForContainerShip`, which fills `loadingConditions`.
  */
 using System;
 using System.Collections.Generic;
 using GALDALOR.Nauticus.Hull.CsisModel;
 using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
 using GALDALOR.Nauticus.Hull.CsisModel.Enums;
 using GALDALOR.ShipRules.Common;

 namespace GALDALOR.Nauticus.Hull.CsisWinNEO
 {
   public partial class FEMLoadCondAndCompLoadsCtrl : LoadCondAndCompLoadsCtrl
   {
      /// <summary>
      /// Creates design load conditions for a region whose caller already knows the middle hold
      /// number and has no bay above a fuel tank, so none is passed on.
      /// </summary>
      private void CreateStandardLoadConditionsRv5RulesContainerWithoutHfo(int midHoldNo,
                                                                          CargoRegionEnum cargoRegion,
                                                                          List<CCompartment> containerHoldCompartments,
                                                                          List<CContainerBay> containerBays,
                                                                          List<CHatchCoverArr> hatchCoverArrangements,
                                                                          bool designLoadConditions,
                                                                          List<CLoadCondition> loadingConditions,
                                                                          List<CCompartment> fuelOilCompartments)
      {
         // A null target list means there is nowhere to add conditions, so no dialog is shown.
         if (loadingConditions == null)
         {
 #pragma warning disable S6966
            return;
         }

         // Past this check `designLoadConditions` is true, so the dialog below always receives
         // false as its third argument.
         if (!designLoadConditions)
         {
 #pragma warning restore S6966
            // Already created existing loads by default, so do nothing more here
            return;
         }

         // Design 5.X.9, no HFO
         var containerDesign59 = new RV5_Design_Container(_ctrl, cargoRegion, !designLoadConditions);// pass irregular type, the value must be the opposite.
         // In test mode the dialog is never shown and its initial settings are treated as
         // accepted.
         bool RulesDialogOK = true;
         if (!_testMode)
            RulesDialogOK = containerDesign59.ShowDialog() == System.Windows.Forms.DialogResult.OK;

         // If the user cancels, no load conditions are created and `loadingConditions` is left
         // unchanged.
         if (RulesDialogOK)
            CreateLoadFromDlgInputForContainerShip(containerDesign59, cargoRegion, containerHoldCompartments, containerBays,
                    hatchCoverArrangements, fuelOilCompartments, midHoldNo, designLoadConditions, null, loadingConditions);
      }

      /// <summary>
      /// Same flow as the no-HFO variant, but it derives the middle hold from the aft and forward
      /// hold numbers and tells the dialog which bay sits above the fuel oil tanks.
      /// </summary>
      private void CreateStandardLoadConditionsRv5RulesContainerWithHfo(int aftHoldNo, int fwdHoldNo,
                                                                       CargoRegionEnum cargoRegion,
                                                                       List<CCompartment> containerHoldCompartments,
                                                                       List<CContainerBay> containerBays,
                                                                       CContainerBay bayAboveFuelOilTanks,
                                                                       List<CHatchCoverArr> hatchCoverArrangements,
                                                                       List<CCompartment> fuelOilCompartments,
                                                                       bool designLoadConditions,
                                                                       List<CLoadCondition> loadingConditions)
      {
         if (loadingConditions == null)
         {
 #pragma warning disable S6966
            return;
         }

         // Only design conditions are produced here, so the dialog's third argument is passed as a
         // literal false.
         if (!designLoadConditions)
         {
 #pragma warning restore S6966
            // Already created existing loads by default, so do nothing more here
            return;
         }

         // `Math.Round` with no mode rounds halves to even. For example, aft 3 and fwd 6 give 4.5,
         // which becomes 4, while aft 4 and fwd 7 give 5.5, which becomes 6.
         int midHoldNo = (int)Math.Round((aftHoldNo + fwdHoldNo) / 2.0);

         // -1 marks "no bay". `IndexOf` also returns -1 when the bay is not in `containerBays`, so
         // the dialog cannot tell the two cases apart.
         int indexOfBayAboveFuelOilTanks = -1;
         if (bayAboveFuelOilTanks != null)
            indexOfBayAboveFuelOilTanks = containerBays.IndexOf(bayAboveFuelOilTanks);

         // Design with HFO
         var containerDesign59 = new RV5_Design_ContainerHFO(_ctrl, cargoRegion, false, indexOfBayAboveFuelOilTanks);

         // As in the other variants, skipping the dialog in test mode lets conditions be generated
         // without user interaction.
         bool RulesDialogOK = true;
         if (!_testMode)
            RulesDialogOK = containerDesign59.ShowDialog() == System.Windows.Forms.DialogResult.OK;

         // The bay object itself, not just its index, is forwarded so the shared builder can place
         // loads relative to it.
         if (RulesDialogOK)
            CreateLoadFromDlgInputForContainerShip(containerDesign59, cargoRegion, containerHoldCompartments, containerBays,
                    hatchCoverArrangements, fuelOilCompartments, midHoldNo, designLoadConditions, bayAboveFuelOilTanks, loadingConditions);
      }
      /// <summary>
      /// Gas fuel design variant. Unlike the HFO variants, it has no early return on
      /// `designLoadConditions`, so it runs for both values while the dialog still receives false.
      /// </summary>
      private void CreateStandardLoadConditionsObbeBexRulesContainerWithFuelGas(int aftHoldNo,
                                                                     int fwdHoldNo,
                                                                     CargoRegionEnum cargoRegion,
                                                                     List<CCompartment> containerHoldCompartments,
                                                                     List<CContainerBay> containerBays,
                                                                     CContainerBay bayAboveFuelGasTank,
                                                                     List<CHatchCoverArr> hatchCoverArrangements,
                                                                     List<CCompartment> fuelGasCompartments,
                                                                     bool designLoadConditions,
                                                                     List<CLoadCondition> loadingConditions)
      {
         if (loadingConditions == null)
         {
 #pragma warning disable S6966
            return;
         }

         // Same half-to-even rounding of the hold midpoint as in the HFO variant.
         int midHoldNo = (int)Math.Round((aftHoldNo + fwdHoldNo) / 2.0);

         // The bay index follows the same -1 convention as in the HFO variant.
         int indexOfBayAboveFuelGasTank = -1;
         if (bayAboveFuelGasTank != null)
            indexOfBayAboveFuelGasTank = containerBays.IndexOf(bayAboveFuelGasTank);

         // These flags record whether any gas compartment has a tank type bounded by a forward or
         // an aft bulkhead. The dialog uses them to decide which cases to offer.
         var containsFuelGasTankFwdBulkhead = false;
         var containsFuelGasTankAftBulkhead = false;
         // `fuelGasCompartments` must not be null here. Compartments whose CSR type matches
         // neither bulkhead case leave both flags unchanged.
         foreach (var fuelGasCompartment in fuelGasCompartments)
         {
            var compartmentCsrType = FEMCommands_Compartments.GetCSISCompartmentCSRType(fuelGasCompartment);
            switch (compartmentCsrType)
            {
               case (int)GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.FUEL_GAS_TANK_FWD_BULKHEAD:
                  containsFuelGasTankFwdBulkhead = true;
                  break;
               case (int)GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.FUEL_GAS_TANK_AFT_BULKHEAD:
                  containsFuelGasTankAftBulkhead = true;
                  break;
            }
         }

         // Any second compartment counts, whatever its CSR type. A single compartment or an empty
         // list gives false.
         bool multipleGasTanks = fuelGasCompartments.Count > 1;
         RV5_Design_ContainerGasFuel containerDesign59 = new RV5_Design_ContainerGasFuel(_ctrl, cargoRegion, false, indexOfBayAboveFuelGasTank, multipleGasTanks, containsFuelGasTankFwdBulkhead, containsFuelGasTankAftBulkhead);

         bool RulesDialogOK = true;
         if (!_testMode)
            RulesDialogOK = containerDesign59.ShowDialog() == System.Windows.Forms.DialogResult.OK;

         // The gas compartments are forwarded in the fuel compartment position of the shared
         // builder.
         if (RulesDialogOK)
            CreateLoadFromDlgInputForContainerShip(containerDesign59, cargoRegion, containerHoldCompartments, containerBays,
                    hatchCoverArrangements, fuelGasCompartments, midHoldNo, designLoadConditions, bayAboveFuelGasTank, loadingConditions);
      }
      /// <summary>
      /// Fatigue counterpart of the gas fuel design method. It computes the same middle hold and
      /// bay index but does not inspect the gas tank types.
      /// </summary>
      private void CreateFatigueLoadConditionsObbeBexRulesContainerWithFuelGas(int aftHoldNo,
                                                                     int fwdHoldNo,
                                                                     CargoRegionEnum cargoRegion,
                                                                     List<CCompartment> containerHoldCompartments,
                                                                     List<CContainerBay> containerBays,
                                                                     CContainerBay bayAboveFuelGasTank,
                                                                     List<CHatchCoverArr> hatchCoverArrangements,
                                                                     List<CCompartment> fuelOilCompartments,
                                                                     bool designLoadConditions,
                                                                     List<CLoadCondition> loadingConditions)
      {
         if (loadingConditions == null)
         {
 #pragma warning disable S6966
            return;
         }

         // Same half-to-even midpoint as the design variants, for example aft 2 and fwd 5 give
         // 3.5, which becomes 4.
         int midHoldNo = (int)Math.Round((aftHoldNo + fwdHoldNo) / 2.0);

         int indexOfBayAboveFuelGasTank = -1;
         if (bayAboveFuelGasTank != null)
            indexOfBayAboveFuelGasTank = containerBays.IndexOf(bayAboveFuelGasTank);

         // The third argument is true here, whereas every design dialog in this class receives
         // false.
         RV5_Fatigue_ContainerGasFuel containerDesign59 = new RV5_Fatigue_ContainerGasFuel(_ctrl, cargoRegion, true, indexOfBayAboveFuelGasTank);

         bool RulesDialogOK = true;
         if (!_testMode)
            RulesDialogOK = containerDesign59.ShowDialog() == System.Windows.Forms.DialogResult.OK;

         // `designLoadConditions` is forwarded unchanged, so the shared builder sees the caller's
         // value even for fatigue conditions.
         if (RulesDialogOK)
            CreateLoadFromDlgInputForContainerShip(containerDesign59, cargoRegion, containerHoldCompartments, containerBays,
                    hatchCoverArrangements, fuelOilCompartments, midHoldNo, designLoadConditions, bayAboveFuelGasTank, loadingConditions);
      }

   }
 }
