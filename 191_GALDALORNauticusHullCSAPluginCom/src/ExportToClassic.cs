using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.GirderPositions;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.Hull.CommonModels.Extensions;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WorkspaceInfo = GALDALOR.Nauticus.Hull.CommonModels.WorkspaceInfo;

namespace GALDALOR.Nauticus.Hull.CSA_Plugin.Commands
{
    public static class ExportToClassic
    {
        /// <summary>
        /// Reads Nauticus configuration file and finds the classic Nauticus vessel folder, if available.
        /// </summary>
        public static string ClassicVesselFolder()
        {
            var fileInfo = new FileInfo(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Windows), "nauticus.ini"));
            if (fileInfo.Exists)
            {
                using (StreamReader sr = fileInfo.OpenText())
                {
                    string sLine;
                    while ((sLine = sr.ReadLine()) != null)
                    {
                        if (sLine.Contains("ShipDirPath"))
                        {
                            // The text after the first '=' is taken as the path, so spaces within
                            // it are kept; a line without '=' uses its last space- or tab-separated token.
                            string[] sArray = sLine.Split(new[] { ' ', '=', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
                            int eq = sLine.IndexOf('=');
                            string dir = eq >= 0 ? sLine.Substring(eq + 1).Trim() : sArray.LastOrDefault();
                            // A matching line whose folder does not exist is skipped and the
                            // search goes on, so a later ShipDirPath line can still succeed.
                            if (dir != null && Directory.Exists(dir))
                            {
                                return dir;
                            }
                        }
                    }
                }
                // Reached also when ShipDirPath lines exist but none names an existing folder.
                Utilities.Log.Info("Classic Nauticus.ini does not contain 'ShipDirPath'.");
            }
            else
            {
                Utilities.Log.Info("Classic Nauticus.ini does not exist.");
            }
            // An empty string, never null, signals that no folder was found.
            return string.Empty;
        }

        /// <summary>
        /// Writes the workspace's hull as a classic Nauticus vessel in vesselDir (by default the vessel's folder in the
        /// classic vessel folder): the folder gets its sub folders and loses its old CSIS and cross-section files, then
        /// receives the ship data, frame table, compartments and loads, and the cross sections made from the 3D model.
        /// </summary>
        /// <param name="includeModelsWithScriptIds">The Csis model script ids to make cross sections of: null for all, an
        /// empty list for none (the ship's data only).</param>
        public static void SaveToClassic(string vesselId, string vesselDir, List<string> includeModelsWithScriptIds)
        {
            if (string.IsNullOrEmpty(vesselDir))
            {
                var classicFolder = ClassicVesselFolder();
                vesselDir = string.IsNullOrEmpty(classicFolder) ? HullPath.VesselDir(vesselId) : Path.Combine(classicFolder, vesselId);
            }

            // The vessel's files go to vesselDir while it is written; a folder the vessel had before is given back after.
            var previousDir = HullPath.SpecialVesselFolder_IsDefined(vesselId) ? HullPath.VesselDir(vesselId) : null;
            HullPath.SpecialVesselFolder_Add(vesselId, vesselDir);
            try
            {
                DeleteOldVesselData(new DirectoryInfo(vesselDir));
                MakeHullSubDirectories(vesselDir);
                var cc = MakeCrossSectionComponent(vesselId, includeModelsWithScriptIds);
                cc.Ship.SaveAll(true);
                cc.Save();
            }
            finally
            {
                if (previousDir != null)
                    HullPath.SpecialVesselFolder_Add(vesselId, previousDir);
                else
                    HullPath.SpecialVesselFolder_Remove(vesselId);
            }
        }

        public static void ShowInViewer()
        {
            var cc = MakeCrossSectionComponent();

            if (cc != null)
            {
                try
                {
                    CrossSection.M_Viewer viewer = new CrossSection.M_Viewer();
                    viewer.Text = "Debug viewer for scantlings.";
                    viewer.CSC = cc;
                    viewer.Show();
                }
                catch { }
            }
        }

        /// <summary>
        /// Based on classic method 'M_Grensesnitt.Lagmer'
        /// </summary>
        /// <param name="includeModelsWithScriptIds">
        /// A list of Csis model script Ids to include in results. 
        /// A null value include all models defined in the Csis model. An empty list represent no models. 
        /// Default is null.
        /// </param>
        internal static CrossSectionComponent MakeCrossSectionComponent(string vesselId = "", List<string> includeModelsWithScriptIds = null)
        {
            // Create the CsisShip using the 'ShipData.Plugin.Utils.ClassicHelpers.MakeCsisShip' method.
            // The below statement is then duplicate of the import behavior from the old CrossSection plugin.
            var csisShip = ClassicHelpers.MakeCsisShip();
            // The vessel id is changed only when one is given and it differs from the id produced
            // by MakeCsisShip.
            if (!string.IsNullOrWhiteSpace(vesselId) && csisShip.VesselID != vesselId)
            {
                csisShip.ChangeVesselId(vesselId);
            }

            //re-load GADS positions from GADSPlugin, this is already done in the import method. Only present if GA plugin is loaded.
            var gads = WorkspaceInfo.GetGirdersAndBulkheads();
            // Null when the girders-and-bulkheads plugin is not loaded; the girder positions from
            // the import are then kept as they are.
            if (gads != null)
            {
                GirderPositionsDataLoader.LoadDataBackToCsis(gads.GirderPositions, csisShip.ShipData.DataSet);
            }

            // Map the data from the 'CsisShip.ShipData' to from a common CrossSection class, without dependency to old Nauticus model enhancements.
            var cc = MakeModel(csisShip, includeModelsWithScriptIds);
            return cc;
        }

        /// <summary>
        /// To be used from the plugin running in the Nauticus environment.
        /// </summary>
        /// <param name="includeModelsWithScriptIds">
        /// A list of Csis model script Ids to include in results. 
        /// A null value include all models defined in the Csis model. An empty list represent no models. 
        /// Default is null.
        /// </param>
        public static CrossSectionComponent MakeModel(CsisShip ship, List<string> includeModelsWithScriptIds = null)
        {
            var hullModel = new HullModel3D(includeModelsWithScriptIds);

            // get the transverse bulkhead or cross section xpositions
            List<LongitudinalPos> bhds = WorkspaceInfo.GetTrvBhdPositionsFromGirdersAndBulkheadsPlugin();
            CrossSectionComponent cc = new CrossSectionComponent();
            cc.Ship = ship;

            // A null list means every model and a non-empty list means the listed ones; only an
            // empty list skips the clearing and section building, returning a component that holds
            // just the ship.
            if (includeModelsWithScriptIds == null || includeModelsWithScriptIds.Count > 0)
            {
                // These tables are emptied before the sections are rebuilt, so stale girders,
                // stools, corrugations and positions from the imported ship do not mix with the
                // new ones.
                ship.ShipData.DataSet.CGirders.Clear();
                ship.ShipData.DataSet.CStringers.Clear();
                ship.ShipData.DataSet.CLbhdLowerStool.Clear();
                ship.ShipData.DataSet.CLbhdUpperStool.Clear();
                ship.ShipData.DataSet.CCrossSectPositions.Clear();
                ship.ShipData.DataSet.CLowerStool.Clear();
                ship.ShipData.DataSet.CUpperStool.Clear();
                ship.ShipData.DataSet.CCorrugations.Clear();
                ship.ShipData.DataSet.CBhdStingers.Clear();
                ship.ShipData.DataSet.CTransBulkPositions.Clear();

                // Sections are built between consecutive bulkhead pairs, so at least two positions
                // are needed; with zero or one, nothing is added.
                if (bhds.Count > 1)
                {
                    LongitudinalPos previousBhdXPos = bhds[0];
                    for (int i = 1; i < bhds.Count; i++)
                    {
                        LongitudinalPos xpos = bhds[i];
                        // A corrugated bulkhead gets its own section and does not advance
                        // previousBhdXPos, so the next plain extent starts from the last plain
                        // bulkhead and spans across the corrugated one.
                        if (hullModel.IsCorrugatedTrvBhd(xpos))
                        {
                            // Names are numbered from the current extent count, so the first
                            // section added becomes "CrossSection1".
                            var sectionName = "CrossSection" + (cc.CrossSectionExtents.Count + 1).ToString();
                            hullModel.AddTrvCorrBhdIntersection(xpos, cc, sectionName);
                        }
                        else
                        {
                            hullModel.AddXIntersection(previousBhdXPos, xpos, cc, true);
                            previousBhdXPos = xpos;
                        }
                    }

                    // Loop over each xextent and get the sets of cs's, then set approximate fromFrameNo and toFrameNo in Extents
                    foreach (var csExtent in cc.CrossSectionExtents)
                    {
                        foreach (var cs in csExtent.CrossSections)
                        {
                            var transverseX = cc.Ship.GetLongitudinalPos(cs.XPos);
                            // The frame range is approximated as 10 units either side of the
                            // section position; for a section at x = 50 it runs from the frame at
                            // 40 to the frame at 60. Only the first extent of each section is set.
                            cs.Extents[0].FromFrameNo = (transverseX - 10.0).Frame;
                            cs.Extents[0].ToFrameNo = (transverseX + 10.0).Frame;
                        }
                    }
                }
                else if (includeModelsWithScriptIds != null && includeModelsWithScriptIds.Count > 0)
                {
                    var msg = "No capacity models are made since no transverse bulkheads are defined.";
                    CommonModels.Utilities.Log.Warn(msg);
                    System.Console.WriteLine(msg);
                }
            }

            return cc;
        }

        /// <summary>
        /// Only files directly inside CSIS and CrossSections are deleted; subfolders and the
        /// folders themselves stay. A file that cannot be deleted is logged and the rest are still
        /// tried.
        /// </summary>
        private static void DeleteOldVesselData(DirectoryInfo di)
        {
            if (!di.Exists)
            {
                return;
            }

            var dicsis = di.GetDirectories("CSIS");
            foreach (var d in dicsis)
            {
                // delete all files in CSIS directory
                foreach (var f in d.GetFiles())
                {
                    try
                    {
                        f.Delete();
                    }
                    catch (System.Exception ex)
                    {
                        Utilities.Log.Error("Fail to delete file '" + f.FullName + "'", ex);
                    }
                }
            }

            var dixs = di.GetDirectories("CrossSections");
            foreach (var x in dixs)
            {
                // delete all x files in CrossSections directory
                foreach (var f in x.GetFiles())
                {
                    try
                    {
                        f.Delete();
                    }
                    catch (System.Exception ex)
                    {
                        Utilities.Log.Error("Fail to delete file '" + f.FullName + "'", ex);
                    }
                }
            }
        }

        private static void MakeHullSubDirectories(string vesseldir)
        {
            string vesselsubdirs = "CSIS;CrossSections;Report;SectSca;WFDepot";
            // Entries are trimmed and blanks skipped, so stray spaces or doubled separators in the
            // list create no empty-named folders.
            var subdirs = vesselsubdirs.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (var subdir in subdirs)
            {
                var s = subdir.Trim();
                if (s.Length > 0)
                {
                    var dir = Path.Combine(vesseldir, s);
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                }
            }
        }
    }
}
