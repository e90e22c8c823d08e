namespace GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.ViewModels
{
    using System;
    using System.Linq;
    using System.Windows;
    using OBBEBEX.Sigma.ApplicationCore;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Nauticus.FrameTable.Plugin.Model;
    using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
    using GALDALOR.Nauticus.Hull.CrossSection;
    using GALDALOR.Nauticus.Hull.CsisModel;
    using GALDALOR.Nauticus.ShipData.Plugin.Model;
    using Microsoft.Win32;

    /// <summary>
    /// ViewModel for CompAndLoads MainView
    /// </summary>
    public class NEOCompAndLoadsViewModel
    {
        #region Public Methods

        public void DoLeave(CrossSectionComponent csc)
        {
        }

        /// <summary>
        /// Gets the ship having all the related sub-data necessary for the compartments and loads viewer
        /// This method gets the shipdata, frametable and comps and loads from the current workspace and puts them into the model
        /// </summary>
        /// <returns>the csis ship</returns>
        public CsisShip GetCsisShip()
        {
            // Resolve is not null-checked here, so a missing workspace service throws before the
            // workspace check.
            var pluginWorkspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            if (pluginWorkspace == null)
            {
                // Each missing part throws instead of returning null, so the null check in the
                // caller never sees a null ship.
                throw new NullReferenceException("Workspace not found.");
            }

            ShipData shipData = pluginWorkspace.Children.OfType<ShipData>().FirstOrDefault();
            if (shipData == null)
            {
                throw new NullReferenceException("Ship Data not found in Workspace");
            }

            FrameTable frameTable = pluginWorkspace.Children.OfType<FrameTable>().FirstOrDefault();
            if (frameTable == null)
            {
                throw new NullReferenceException("Frame Table not found in Workspace");
            }

            CompAndLoads compAndLoads = pluginWorkspace.Children.OfType<CompAndLoads>().FirstOrDefault();
            if (compAndLoads == null)
            {
                throw new NullReferenceException("Compartment and Loads not found in Workspace");
            }

            // A new ship is built from the vessel id of the ship data, and the frame table and
            // compartments are attached in turn.
            var ship = new GALDALOR.Nauticus.Hull.CsisModel.CsisShip(shipData.CsisShipData.VesselId);
            ship.SetShipData(shipData.CsisShipData);
            ship.SetFrameTable(frameTable.CsisFrameTable);
            // Only the CompAndLoads part of the concept's ship is taken; the rest comes from the
            // ShipData and FrameTable concepts.
            ship.SetCompAndLoads(compAndLoads.CsisShip.CompAndLoads);
            return ship;
        }

        #endregion
    }
}
