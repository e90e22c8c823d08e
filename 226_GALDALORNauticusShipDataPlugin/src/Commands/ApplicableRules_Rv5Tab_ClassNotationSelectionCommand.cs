/*
 * Applies a ship-type notation picked on the Rv5 applicable-rules tab to the view model's Rv5Rule.
 * The lower-cased parameter names one notation. Picking one that is already set does nothing;
 * otherwise every notation flag is rewritten so that only the picked one stays set, and
 * ShipTypeRv5, DryCargo and HasLargeDeckOpenings are derived from it. The "offshore", "osv" and
 * "standby" choices then pass through a separate block that can combine OSV and standby into one
 * ship type or split that pair again. All writes run in one undo transaction from the resolved
 * IUndoRedoService, and that transaction is cancelled if a step throws.
 */
using System;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels;

namespace GALDALOR.Nauticus.ShipData.Plugin.Commands
{
    public class ApplicableRules_Rv5Tab_ClassNotationSelectionCommand : ICommand
    {
        private readonly IApplicableRulesRv5TabViewModel _applicableRulesViewModel;

        public event EventHandler CanExecuteChanged = delegate { };

        public ApplicableRules_Rv5Tab_ClassNotationSelectionCommand(IApplicableRulesRv5TabViewModel applicableRulesViewModel)
        {
            _applicableRulesViewModel = applicableRulesViewModel;
        }

        public bool CanExecute(object? parameter)
        {
            return true;
        }

        public void Execute(object? parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            // The null check comes first, so a null parameter throws even when the tab is
            // disabled.
            if (!_applicableRulesViewModel.IsEnabled)
            {
                return;
            }

            var undoRedo = ServiceContainer.Current.Resolve<IUndoRedoService>();
            // Without an undo service, the command returns before touching the rule.
            if (undoRedo == null) return;

            try
            {
                // ToLower makes the match case-insensitive, so "Oil" and "oil" pick the same
                // notation. Text that matches no notation passes the checks below and clears all
                // flags.
                string parameterAsString = Convert.ToString(parameter)!.ToLower();
                // All reads and writes below go to this one IApplicableRules instance held by the
                // view model.
                IApplicableRules applicableRules = _applicableRulesViewModel.Rv5Rule;

                //  Is this an already selected notation
                if (parameterAsString == "nonotation" && applicableRules.IsNoNotation) return;
                // These returns run before the transaction opens, so no transaction is begun for a
                // repeated pick. "osv" and "standby" are not listed here and always go on to the
                // toggling logic below.
                if (parameterAsString == "oil" && applicableRules.IsOil) return;
                if (parameterAsString == "container" && applicableRules.IsContainerCarrier) return;
                if (parameterAsString == "drycargo" && applicableRules.IsDryCargo) return;
                if (parameterAsString == "roros" && applicableRules.IsRoRos) return;
                if (parameterAsString == "passorferry" && applicableRules.IsPassengerOrFerry) return;
                if (parameterAsString == "chemicals" && applicableRules.IsChemicals) return;
                if (parameterAsString == "liquefieds" && applicableRules.IsLiquefieds) return;
                if (parameterAsString == "compressed" && applicableRules.IsCompressed) return;
                if (parameterAsString == "nonself" && applicableRules.IsNonselfPropelled) return;
                if (parameterAsString == "fish" && applicableRules.IsFishingVessels) return;
                if (parameterAsString == "yachts" && applicableRules.IsYachts) return;
                if (parameterAsString == "navals" && applicableRules.IsNavals) return;
                if (parameterAsString == "special" && applicableRules.IsSpecialVessels) return;
                if (parameterAsString == "offshore" && applicableRules.IsOffshoreShip) return;

                // From here on, an exception reaches the catch block, which cancels this
                // transaction instead of ending it.
                undoRedo.BeginUndoTransaction(string.Empty, null);

                //  Do we select something new
                bool selectNoNotation = parameterAsString == "nonotation" && !applicableRules.IsNoNotation;
                // Only the flag that matches the parameter can be true, and only if that notation
                // was not already set, so at most one of these is true here.
                bool selectOil = parameterAsString == "oil" && !applicableRules.IsOil;
                bool selectContainerCarrier = parameterAsString == "container" && !applicableRules.IsContainerCarrier;
                bool selectDryCargo = parameterAsString == "drycargo" && !applicableRules.IsDryCargo;
                bool selectRoRo = parameterAsString == "roros" && !applicableRules.IsRoRos;
                bool selectPassOrFerry = parameterAsString == "passorferry" && !applicableRules.IsPassengerOrFerry;
                bool selectChemicals = parameterAsString == "chemicals" && !applicableRules.IsChemicals;
                bool selectLiquefieds = parameterAsString == "liquefieds" && !applicableRules.IsLiquefieds;
                bool selectCompressed = parameterAsString == "compressed" && !applicableRules.IsCompressed;
                bool selectNonSelfPropelled = parameterAsString == "nonself" && !applicableRules.IsNonselfPropelled;
                bool selectFishingVessels = parameterAsString == "fish" && !applicableRules.IsFishingVessels;
                bool selectYachts = parameterAsString == "yachts" && !applicableRules.IsYachts;
                bool selectNavals = parameterAsString == "navals" && !applicableRules.IsNavals;
                bool selectSpecialVessels = parameterAsString == "special" && !applicableRules.IsSpecialVessels;
                bool selectOffshoreShip = parameterAsString == "offshore" && !applicableRules.IsOffshoreShip;
                bool selectOsv = parameterAsString == "osv" && !applicableRules.IsOsv;
                bool selectStandby = parameterAsString == "standby" && !applicableRules.IsStandby;

                // This is computed from the state before any write. Picking "osv" while standby is
                // set, or "standby" while OSV is set, turns both flags on. For example, with IsOsv
                // true, IsStandby false and the parameter "standby", selectOsv and selectStandby
                // both become true, which later yields OffshoreService_Standby.
                var changeFromOsvToStandby = parameterAsString == "osv" && applicableRules.IsStandby || parameterAsString == "standby" && applicableRules.IsOsv;
                // These two read IsOsvStandby before it is rewritten, so they react only when the
                // combined OSV/standby state existed before this click.
                var selectOsvStandby = parameterAsString == "standby" && applicableRules.IsOsvStandby;
                var deselectOsvStandby = parameterAsString == "osv" && applicableRules.IsOsvStandby;


                if (changeFromOsvToStandby)
                {
                    selectOsv = true;
                    selectStandby = true;
                }

                // Every flag is assigned, not only the picked one, which clears all other
                // notations. For example, choosing "oil" while IsDryCargo is true leaves IsOil
                // true and IsDryCargo false. Repeating "osv" while only OSV is set leaves all of
                // these flags false.
                applicableRules.IsNoNotation = selectNoNotation;
                applicableRules.IsDryCargo = selectDryCargo;
                applicableRules.IsOil = selectOil;
                applicableRules.IsContainerCarrier = selectContainerCarrier;
                applicableRules.IsRoRos = selectRoRo;
                applicableRules.IsPassengerOrFerry = selectPassOrFerry;
                applicableRules.IsChemicals = selectChemicals;
                applicableRules.IsLiquefieds = selectLiquefieds;
                applicableRules.IsCompressed = selectCompressed;
                applicableRules.IsNonselfPropelled = selectNonSelfPropelled;
                applicableRules.IsFishingVessels = selectFishingVessels;
                applicableRules.IsYachts = selectYachts;
                applicableRules.IsNavals = selectNavals;
                applicableRules.IsSpecialVessels = selectSpecialVessels;
                applicableRules.IsOffshoreShip = selectOffshoreShip;
                applicableRules.IsOsv = selectOsv;
                applicableRules.IsStandby = selectStandby;

                // At most one branch of this chain runs. "offshore", "osv" and "standby" match
                // none of them and leave ShipTypeRv5 and DryCargo untouched here. Only the
                // no-notation, dry cargo and container branches set HasLargeDeckOpenings to true.
                if (selectNoNotation)
                {
                    applicableRules.DryCargo = DryCargoNotation.none;
                    applicableRules.DryCargoStrength = DryCargoStrengthNotation.none;
                    applicableRules.ShipTypeRv5 = ShipTypeRv5.Undefined;
                    applicableRules.AdditionalNotation = AdditionalNotation.None;
                    // Choosing no notation also resets the dry cargo strength, the ship type and
                    // the additional notation to their empty values.
                    applicableRules.HasLargeDeckOpenings = true;
                }
                else if (selectDryCargo)
                {
                    // Dry cargo works the other way round: the DryCargo notation is set first, and
                    // ShipTypeRv5 is then looked up from it.
                    applicableRules.DryCargo = EnumUtils.GetValue<DryCargoNotation>(selectDryCargo);
                    applicableRules.ShipTypeRv5 = (ShipTypeRv5)ShipTypeNotations.GetShipTypeFromDryCargo((int)applicableRules.DryCargo);
                    applicableRules.HasLargeDeckOpenings = true;
                }
                else if (selectContainerCarrier)
                {
                    // In this and the following branches, ShipTypeRv5 must be written before
                    // DryCargo, because the DryCargo lookup reads the value just set.
                    applicableRules.ShipTypeRv5 = ShipTypeRv5.ContainerShip;
                    applicableRules.DryCargo = (DryCargoNotation)ShipTypeNotations.GetDryCargoFromShipType((int)applicableRules.ShipTypeRv5);
                    applicableRules.HasLargeDeckOpenings = true;
                }
                else if (selectOil)
                {
                    applicableRules.ShipTypeRv5 = ShipTypeRv5.TankerForOil;
                    applicableRules.DryCargo = (DryCargoNotation)ShipTypeNotations.GetDryCargoFromShipType((int)applicableRules.ShipTypeRv5);
                    applicableRules.HasLargeDeckOpenings = false;
                }
                else if (selectRoRo)
                {
                    applicableRules.ShipTypeRv5 = ShipTypeRv5.ROROShip;
                    applicableRules.DryCargo = (DryCargoNotation)ShipTypeNotations.GetDryCargoFromShipType((int)applicableRules.ShipTypeRv5);
                    applicableRules.HasLargeDeckOpenings = false;
                }
                else if (selectPassOrFerry)
                {
                    applicableRules.ShipTypeRv5 = ShipTypeRv5.PassengerShip;
                    applicableRules.DryCargo = (DryCargoNotation)ShipTypeNotations.GetDryCargoFromShipType((int)applicableRules.ShipTypeRv5);
                    applicableRules.HasLargeDeckOpenings = false;
                }
                else if (selectChemicals)
                {
                    applicableRules.ShipTypeRv5 = ShipTypeRv5.TankerForC_ChemicalTankers;
                    applicableRules.DryCargo = (DryCargoNotation)ShipTypeNotations.GetDryCargoFromShipType((int)applicableRules.ShipTypeRv5);
                    applicableRules.HasLargeDeckOpenings = false;
                }
                else if (selectLiquefieds)
                {
                    applicableRules.ShipTypeRv5 = ShipTypeRv5.TankerForLiquefiedGas;
                    applicableRules.DryCargo = (DryCargoNotation)ShipTypeNotations.GetDryCargoFromShipType((int)applicableRules.ShipTypeRv5);
                    applicableRules.HasLargeDeckOpenings = false;
                }
                else if (selectCompressed)
                {
                    applicableRules.ShipTypeRv5 = ShipTypeRv5.CompressedGasTanker;
                    applicableRules.DryCargo = (DryCargoNotation)ShipTypeNotations.GetDryCargoFromShipType((int)applicableRules.ShipTypeRv5);
                    applicableRules.HasLargeDeckOpenings = false;
                }
                else if (selectNonSelfPropelled)
                {
                    applicableRules.ShipTypeRv5 = ShipTypeRv5.Barge;
                    applicableRules.DryCargo = (DryCargoNotation)ShipTypeNotations.GetDryCargoFromShipType((int)applicableRules.ShipTypeRv5);
                    applicableRules.HasLargeDeckOpenings = false;
                }
                else if (selectFishingVessels)
                {
                    applicableRules.ShipTypeRv5 = ShipTypeRv5.FishingVessel;
                    applicableRules.DryCargo = (DryCargoNotation)ShipTypeNotations.GetDryCargoFromShipType((int)applicableRules.ShipTypeRv5);
                    applicableRules.HasLargeDeckOpenings = false;
                }
                else if (selectYachts)
                {
                    applicableRules.ShipTypeRv5 = ShipTypeRv5.Yacht;
                    applicableRules.DryCargo = (DryCargoNotation)ShipTypeNotations.GetDryCargoFromShipType((int)applicableRules.ShipTypeRv5);
                    applicableRules.HasLargeDeckOpenings = false;
                }
                else if (selectNavals)
                {
                    applicableRules.ShipTypeRv5 = ShipTypeRv5.Naval;
                    applicableRules.DryCargo = (DryCargoNotation)ShipTypeNotations.GetDryCargoFromShipType((int)applicableRules.ShipTypeRv5);
                    applicableRules.HasLargeDeckOpenings = false;
                }
                else if (selectSpecialVessels)
                {
                    applicableRules.ShipTypeRv5 = ShipTypeRv5.CraneVessel;
                    applicableRules.DryCargo = (DryCargoNotation)ShipTypeNotations.GetDryCargoFromShipType((int)applicableRules.ShipTypeRv5);
                    applicableRules.HasLargeDeckOpenings = false;
                }

                //  The OSV checkbox has just been chosen, but neither of the OSV radio button has been chosen by the user

                if (selectOffshoreShip && !selectOsv && !selectStandby)
                {
                    // Ticking the offshore checkbox alone defaults to the OSV variant, so the next
                    // block sets OffshoreServiceVessel.
                    selectOsv = true;
                }

                if (selectOsv && !selectStandby)
                {
                    applicableRules.ShipTypeRv5 = ShipTypeRv5.OffshoreServiceVessel;

                    applicableRules.SteelCoilLoadActive = false;
                    // Each offshore variant switches off the steel coil load and large deck
                    // openings, whatever was set before.
                    applicableRules.HasLargeDeckOpenings = false;
                }
                else if (selectStandby && !selectOsv)
                {
                    applicableRules.ShipTypeRv5 = ShipTypeRv5.StandbyVessel;

                    applicableRules.SteelCoilLoadActive = false;
                    applicableRules.HasLargeDeckOpenings = false;
                }
                else if (selectStandby & selectOsv)
                {
                    // When both are picked, the combined type is used. IsOffshoreShip, IsOsv and
                    // IsStandby are set again because the flag pass above wrote IsOffshoreShip
                    // false when the parameter was "osv" or "standby".
                    applicableRules.ShipTypeRv5 = ShipTypeRv5.OffshoreService_Standby;
                    applicableRules.IsOsvStandby = true;

                    applicableRules.SteelCoilLoadActive = false;
                    applicableRules.IsOffshoreShip = true;
                    applicableRules.IsOsv = true;
                    applicableRules.IsStandby = true;
                    applicableRules.HasLargeDeckOpenings = false;
                }
                else if (applicableRules.ShipTypeRv5 == ShipTypeRv5.OffshoreServiceVessel
                         || applicableRules.ShipTypeRv5 == ShipTypeRv5.StandbyVessel
                         || applicableRules.ShipTypeRv5 == ShipTypeRv5.OffshoreService_Standby)
                {
                    // This is reached when no offshore variant is picked. An offshore ship type
                    // left from before is reset, while a type just set by the chain above is kept.
                    applicableRules.ShipTypeRv5 = ShipTypeRv5.Undefined;
                }

                // Clicking one half of an already combined OSV/standby selection removes that
                // half. For example, with IsOsvStandby set, "osv" first passes through the
                // combined branch above and then lands here with deselectOsvStandby, leaving only
                // StandbyVessel. "standby" likewise leaves only OffshoreServiceVessel.
                if (applicableRules.IsOsvStandby)
                {
                    if (deselectOsvStandby)
                    {
                        applicableRules.IsOsvStandby = false;
                        applicableRules.IsOffshoreShip = true;
                        applicableRules.IsOsv = false;
                        applicableRules.IsStandby = true;
                        applicableRules.ShipTypeRv5 = ShipTypeRv5.StandbyVessel;
                        applicableRules.SteelCoilLoadActive = false;
                    }
                    else if (selectOsvStandby)
                    {
                        applicableRules.IsOsvStandby = false;
                        applicableRules.IsOffshoreShip = true;
                        applicableRules.IsOsv = true;
                        applicableRules.IsStandby = false;
                        applicableRules.ShipTypeRv5 = ShipTypeRv5.OffshoreServiceVessel;
                        applicableRules.SteelCoilLoadActive = false;
                    }
                }

                // The transaction is ended only after every assignment above has succeeded.
                undoRedo.EndUndoTransaction();
            }
            catch (Exception e)
            {
                // Errors are written to the console and not rethrown, so the caller sees a normal
                // return while the open undo transaction is cancelled.
                Console.WriteLine(e.Message);
                undoRedo?.CancelUndoTransaction();
            }
        }
    }
}
