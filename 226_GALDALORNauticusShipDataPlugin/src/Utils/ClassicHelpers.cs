/*
 * Builds and updates the CsisShip calculation model from the current workspace's concepts, and
 * takes results written by a rule calculator back into them. Ship data, frame table and
 * comp-and-loads are each found as the first matching child of the workspace from the service
 * container; a comp-and-loads concept is created when none exists. Each section is copied by
 * clearing the target DataSet, merging the source into it with schema additions, and accepting
 * changes so the copy starts unmodified. The two rule-calculator methods read XML files and log,
 * rather than throw, any failure.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils
{
    public static class ClassicHelpers
    {
        /// <summary>
        /// Throws ApplicationException when no vessel id is available, including when no workspace
        /// service is registered. A supplied compAndLoads is used instead of the workspace one.
        /// </summary>
        public static CsisShip MakeCsisShip(CsisCompAndLoads compAndLoads = null)
        {
            string vesselId = VesselId();
            if (string.IsNullOrWhiteSpace(vesselId))
            {
                throw new ApplicationException("Can't make CsisShip when VesselId is not defined.");
            }

            CsisShip csisShip = new CsisShip(vesselId);

            var shipData = GetShipData();
            var frameTable = GetFrameTable();
            if(compAndLoads == null)
                compAndLoads = GetCompAndLoads();

            // A missing section is skipped, leaving that part of the new ship as it was
            // constructed.
            if (shipData != null)
            {
                csisShip.ShipData.DataSet.Clear();
                csisShip.ShipData.DataSet.BeginInit();
                // Clearing first makes the merge a full copy; preserveChanges true with
                // MissingSchemaAction.Add brings in any tables or columns the target lacks.
                csisShip.ShipData.DataSet.Merge(
                    shipData.CsisShipData.DataSet, true,
                    MissingSchemaAction.Add);
                csisShip.ShipData.DataSet.EndInit();
                // AcceptChanges marks the merged rows Unchanged, so the new ship reports no
                // pending edits.
                csisShip.ShipData.DataSet.AcceptChanges();
            }
            if (frameTable != null)
            {
                csisShip.FrameTable.DataSet.Clear();
                csisShip.FrameTable.DataSet.BeginInit();
                csisShip.FrameTable.DataSet.Merge(
                    frameTable.CsisFrameTable.DataSet, true, 
                    MissingSchemaAction.Add);
                csisShip.FrameTable.DataSet.EndInit();
                csisShip.FrameTable.DataSet.AcceptChanges();
            }
            if (compAndLoads != null)
            {
                csisShip.CompAndLoads.DataSet.Clear();
                csisShip.CompAndLoads.DataSet.BeginInit();
                csisShip.CompAndLoads.DataSet.Merge(
                    compAndLoads.DataSet, true,
                    MissingSchemaAction.Add);
                csisShip.CompAndLoads.DataSet.EndInit();
                csisShip.CompAndLoads.DataSet.AcceptChanges();
            }

            return csisShip;
        }
 
        /// <summary>
        /// Does the same copy into an existing ship; a null ship is ignored.
        /// </summary>
        public static void UpdateCsisShip(CsisShip csisShip, CsisCompAndLoads compAndLoads = null)
        {
            if (csisShip == null)
            {
                return;
            }

            var shipData = GetShipData();
            var frameTable = GetFrameTable();
            if(compAndLoads == null)
                compAndLoads = GetCompAndLoads();

            if (shipData != null)
            {
                csisShip.ShipData.DataSet.BeginInit();
                csisShip.ShipData.DataSet.Clear();
                csisShip.ShipData.DataSet.Merge(
                    shipData.CsisShipData.DataSet, true,
                    MissingSchemaAction.Add);
                csisShip.ShipData.DataSet.EndInit();
                csisShip.ShipData.DataSet.AcceptChanges();
            }
            if (frameTable != null)
            {
                csisShip.FrameTable.DataSet.BeginInit();
                csisShip.FrameTable.DataSet.Clear();
                csisShip.FrameTable.DataSet.Merge(
                    frameTable.CsisFrameTable.DataSet, true, 
                    MissingSchemaAction.Add);
                csisShip.FrameTable.DataSet.EndInit();
                csisShip.FrameTable.DataSet.AcceptChanges();
            }
            // The identity check matters because the ship's own comp-and-loads DataSet may be
            // passed in: clearing it first would empty the source before the merge.
            if (compAndLoads != null && compAndLoads.DataSet != csisShip.CompAndLoads.DataSet)
            {
                csisShip.CompAndLoads.DataSet.BeginInit();
                csisShip.CompAndLoads.DataSet.Clear();
                csisShip.CompAndLoads.DataSet.Merge(
                    compAndLoads.DataSet, true,
                    MissingSchemaAction.Add);
                csisShip.CompAndLoads.DataSet.EndInit();
                csisShip.CompAndLoads.DataSet.AcceptChanges();
            }
        }


        /// <summary>
        /// Replaces the workspace comp-and-loads content with a DataSet read from the given XML
        /// file; nothing happens if the file is absent or no workspace service is registered.
        /// </summary>
        public static void UpdateComparmentsAndLoadsFromRuleCalculator(string fullPathToTemporaryCompLoadFile)
        {
            try
            {
                if (File.Exists(fullPathToTemporaryCompLoadFile) == false)
                {
                    return;
                }
                var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
                if (workspaceService == null)
                {
                    return;
                }
               
                CompAndLoadsDS compAndLoadsDS = new CompAndLoadsDS();
                compAndLoadsDS.ReadXml(fullPathToTemporaryCompLoadFile);

                CsisCompAndLoads compAndLoads = GetCompAndLoads();
                compAndLoads.DataSet.BeginInit(); 
                compAndLoads.DataSet.Clear();
                // Unlike the copies above, no AcceptChanges follows, so the merged rows keep the
                // row state they had after ReadXml.
                compAndLoads.DataSet.Merge(compAndLoadsDS);
                compAndLoads.DataSet.EndInit();
 
            }
            catch (Exception ex)
            {
                // Any exception, including one from reading the file, is logged and swallowed.
                LogService.Error(ex);
            }
        }


        /// <summary>
        /// Takes the rule calculator's hull girder curves from the XML file into the workspace ship
        /// data, replacing its existing hull girder property curves; the other tables in the file
        /// are discarded.
        /// </summary>
        public static void UpdateCurvesFromRuleCalculator(string fullPathToTemporaryCsisShipDataFile)
        {
            try
            {
                if (File.Exists(fullPathToTemporaryCsisShipDataFile) == false)
                {
                    return;
                }
                var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
                if (workspaceService == null)
                {
                    return;
                }
                var workspace = workspaceService.CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace;
                if (workspace == null)
                {
                    return;
                }

                
                ShipData.Plugin.Model.ShipData shipData = workspaceService
                        .CurrentWorkspace.Children
                        .OfType<ShipData.Plugin.Model.ShipData>()
                        .FirstOrDefault();



                // With shared ship data, a modal warning is shown when the data is not checked out
                // to the current user, but the update still goes ahead. Dispatcher.Invoke runs the
                // message box on the UI thread and waits for it to close.
                if (workspace.UseSharedShipDataAndLibraries)
                {
                    string outLockedByLoginName=default;
                    bool ret = workspace.IsCheckedOutToCurrentUser(shipData, out outLockedByLoginName);
                    if (!ret)
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            MessageBox.Show(
                                Application.Current.MainWindow,
                                "Shared ship data is modified by Rule Calculator!\nTo save this data please unlock and save workspace.",
                                "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                        });
                }


                ShipDataDS shipDataDS = new ShipDataDS();
                shipDataDS.ReadXml(fullPathToTemporaryCsisShipDataFile);


                // Delete rows from current ShipDataDS CMomentAndShearForceCurves table,
                // which are key relations for CCurveValues table. This will implicitly delete
                // all rows in CCurveValues table.
                foreach (var curve in BendingMomentSetDSF.GetHullGirderPropertiesCurves(shipData.CsisShipData.DataSet))
                {
                    curve.Delete(); // Row delete
                }

                // Clear tables
                foreach (DataTable rcTable in shipDataDS.Tables)
                {
                    // Within the file's DataSet, only curve rows whose mCondition equals "RuleCalc
                    // HullGirderCurve" survive; every other table is emptied, and errors from
                    // Clear are ignored.
                    if (rcTable is ShipDataDS.CMomentAndShearForceCurvesDataTable)
                    {
                        // Delete rows having relation to CCurveValues table.
                        // When using Clear method, the PropertyValueUpdate event will not be triggered
                        foreach (var curve in rcTable.Select())
                        {
                            if( ((ShipDataDS.CMomentAndShearForceCurves) curve).mCondition !=
                                "RuleCalc HullGirderCurve")
                            {
                                curve.Delete(); // Row delete
                            }
                        }
                    }
                    else if (rcTable is ShipDataDS.CCurveValuesDataTable)
                    {
                         // CCurveValues will be deleted during a parent table delete call.
                    }
                    else
                    {
                        try
                        {
                            rcTable.Clear();
                        }
                        catch
                        {// do nothing
                        }

                    }
                }

                // AcceptChanges drops the rows marked deleted and makes the remaining ones
                // Unchanged, so the merge below adds just the surviving rule calculator curves and
                // their values.
                shipDataDS.AcceptChanges();
                // Example: if the file holds three curves and one has that condition, only that
                // one and its CCurveValues rows reach the workspace DataSet.
                shipData.CsisShipData.DataSet.Merge(shipDataDS);
            }
            catch (Exception ex)
            {
                LogService.Error(ex);
            }
        }

        /// <summary>
        /// Returns the current workspace vessel id, or an empty string when no workspace service is
        /// registered.
        /// </summary>
        private static string VesselId()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (workspaceService != null)
            {
                return workspaceService.CurrentWorkspace.VesselId;
            }
            return string.Empty;
        }

        /// <summary>
        /// Each lookup resolves the workspace service afresh and takes the first child of the
        /// wanted type, returning null when there is none or no service.
        /// </summary>
        private static ShipData.Plugin.Model.ShipData GetShipData()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (workspaceService != null)
            {
                return workspaceService.CurrentWorkspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            }
            return null;
        }

        private static Nauticus.FrameTable.Plugin.Model.FrameTable GetFrameTable()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (workspaceService != null)
            {
                return workspaceService.CurrentWorkspace.Children.OfType<Nauticus.FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
            }
           
            return null;
        }

        /// <summary>
        /// When the workspace has no CompAndLoads concept, one is created and given a ship built by
        /// MakeCsisShip; the returned value is that concept's ship's CompAndLoads section, which
        /// UpdateComparmentsAndLoadsFromRuleCalculator clears and refills in place.
        /// </summary>
        private static CsisCompAndLoads GetCompAndLoads()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (workspaceService != null)
            {
                var compAndLongidutinalStrtengsh = workspaceService.CurrentWorkspace.Children.OfType<CompAndLoads>().FirstOrDefault();
                if (compAndLongidutinalStrtengsh == null)
                {
                    compAndLongidutinalStrtengsh = workspaceService.CreateConcept<CompAndLoads>(workspaceService.CurrentWorkspace);
                    compAndLongidutinalStrtengsh.CsisShip = MakeCsisShip();
                }
                return compAndLongidutinalStrtengsh.CsisShip.CompAndLoads;
            }
            return null;
        }
    }
}
