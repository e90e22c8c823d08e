/*
 * Rebuilds the in-memory ship model from what the workspace currently holds. UpdateFromWorkspace
 * writes girder positions back into the workspace ship data set, then builds a fresh CsisShip by
 * merging that data set and the frame table data set, and attaches compartments and loads. It then
 * replaces Ship, disposing the previous cross-section component and carrying the previous bow
 * impact data over. Ship stays null until the first update, so RuleCategory throws a
 * NullReferenceException before then.
 */
using System;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.GirderPositions;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;

// ReSharper disable once CheckNamespace
namespace GALDALOR.Nauticus.RuleInprocService.Model
{
    public class ShipWrapper : IShipWrapper
    {
        private readonly IWorkspaceFacade _workspaceFacade;
        public Ship Ship { get; private set; }

        public RuleCategories RuleCategory => Ship.CsisShip.ShipData.RuleCategoryEnum;

        public ShipWrapper(IWorkspaceFacade workspaceFacade)
        {
            if (workspaceFacade == null) throw new ArgumentNullException("workspaceFacade");
            _workspaceFacade = workspaceFacade;
        }

        public void UpdateFromWorkspace()
        {
            var shipData = _workspaceFacade.ShipData;

            // Girder positions must be written into the source data set before the merge below, or
            // the new ship would not include them.
            GirderPositionsDataLoader.LoadDataBackToCsis(_workspaceFacade.GirdersAndBulkheads.GirderPositions, shipData.CsisShipData.DataSet);

            var cShip = new CsisShip(shipData.CsisShipData.VesselId);
            // BeginInit and EndInit bracket the merge, and AcceptChanges then marks the merged
            // rows as unchanged.
            cShip.ShipData.DataSet.BeginInit();

            // The lock only keeps out other code that locks the same data set object while it is
            // being read.
            lock (shipData.CsisShipData.DataSet)
            {
                cShip.ShipData.DataSet.Merge(shipData.CsisShipData.DataSet);
            }

            cShip.ShipData.DataSet.DataSetName = "Temporary from ShipWrapper";
            cShip.ShipData.DataSet.EndInit();
            cShip.ShipData.DataSet.AcceptChanges();
            cShip.ShipData.DeepestEqWLDamageData = _workspaceFacade.GirdersAndBulkheads.GirderPositions;

            cShip.FrameTable.DataSet.BeginInit();
            cShip.FrameTable.DataSet.Merge(_workspaceFacade.FrameTable.CsisFrameTable.DataSet);
            cShip.FrameTable.DataSet.EndInit();
            cShip.FrameTable.DataSet.AcceptChanges();

            cShip.SetCompAndLoads(_workspaceFacade.CompartmentsAndLoads.CsisShip.CompAndLoads);

            // The old cross-section component is disposed here because the new Ship gets its own.
            Ship?.CrossSectionComponent?.Dispose();

            var imData = Ship?.BowImpactData;
            Ship = new Ship { CsisShip = cShip, CrossSectionComponent = new CrossSectionComponent(), BowImpactData = imData };
            Ship.Init();

            // Bow impact data is assigned again after Init, so the carried-over value is the one
            // in place once Init has run.
            if (imData != null) Ship.BowImpactData = imData;

            // The ship ID is made to match the workspace vessel ID, whatever Init set.
            if (Ship.IdData.ShipID != shipData.CsisShipData.VesselId)
                Ship.IdData.ShipID = shipData.CsisShipData.VesselId;

            WorkspaceInfo.InitializeSpecialVesselFolder(Ship.CsisShip.VesselID);
        }
    }
}
