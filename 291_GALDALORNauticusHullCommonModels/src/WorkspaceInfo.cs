/*
 * Static queries over the current plugin workspace, each resolving the workspace service from
 * ServiceContainer on every call rather than caching it. They fetch single plugin children
 * (girders and bulkheads, ship data, frame table), workspace identity and paths, and lists of
 * cross sections and geometry part concepts split by concept category. Transverse bulkhead
 * positions combine two plugins: girder locations flagged with a bulkhead are parsed through the
 * frame table into sorted, de-duplicated positions. Most getters return null, an empty string or
 * an empty list when the service or workspace is absent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.Hull.CommonModels.Extensions;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.CommonModels
{
    /// <summary>
    /// Helper class to extract information about the current workspace
    /// </summary>
    public static class WorkspaceInfo
    {
        #region Girders And Bulkheads
        public static GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads GetGirdersAndBulkheads()
        {
            var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>();

            // The workspace is cast directly to PluginWorkspace; only the first
            // GirdersAndBulkheads child is returned, or null when none exists.
            return workspace != null ? ((PluginWorkspace)workspace.CurrentWorkspace).Children.OfType<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault() : null;
        }

        /// <summary>
        /// Returns null when the workspace has no frame table, an empty list when there is no
        /// girders-and-bulkheads plugin, and otherwise one entry per distinct parsed position of
        /// girder locations that carry a bulkhead.
        /// </summary>
        public static List<LongitudinalPos> GetTrvBhdPositionsFromGirdersAndBulkheadsPlugin()
        {
            var frameTablePlugin = ((PluginWorkspace)ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace).Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
            if (frameTablePlugin == null)
            {
                return null; // FrameTable is mandatory
            }

            List<LongitudinalPos> trvBhdPosIdent = new List<LongitudinalPos>();
            GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads gb = GetGirdersAndBulkheads();
            if (gb != null)
            {
                double refX;
                string identifier, absX;
                // Only locations with HasBulkhead are taken, and their XPosition strings are what
                // get parsed.
                foreach (string trvBhdPos in gb.GirderPositions.LocationList.Where(gp => gp.HasBulkhead).Select(p => p.XPosition))
                {
                    // The frame table turns the position string into an absolute text and a
                    // reference value; strings it cannot evaluate are dropped without notice.
                    if (frameTablePlugin.TryEvaluateXPosString(trvBhdPos, out absX, out refX, out identifier))
                    {
                        LongitudinalPos trvBhdLongPos = new LongitudinalPos(absX, refX);
                        // Duplicates are judged by LongitudinalPos equality, so two girder
                        // locations resolving to the same position give one entry.
                        if (!trvBhdPosIdent.Contains(trvBhdLongPos))
                        {
                            trvBhdPosIdent.Add(trvBhdLongPos);
                        }
                    }
                }

                // Sorting uses LongitudinalPos's own ordering and happens only when the plugin
                // exists, since the list is otherwise empty.
                trvBhdPosIdent.Sort();
            }

            return trvBhdPosIdent;
        }
        #endregion

        /// <summary>
        /// Same lookup pattern as GetGirdersAndBulkheads: the first ShipData child, or null.
        /// </summary>
        public static ShipData.Plugin.Model.ShipData GetShipData()
        {
            var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>();
            return workspace != null ? ((PluginWorkspace)workspace.CurrentWorkspace).Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault() : null;
        }
        /// <summary>
        /// Same lookup pattern again: the first FrameTable child, or null when the service or child
        /// is missing.
        /// </summary>
        public static FrameTable.Plugin.Model.FrameTable GetFrameTable()
        {
            var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>();

            return workspace != null ? ((PluginWorkspace)workspace.CurrentWorkspace).Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault() : null;
        }

        /// <summary>
        /// Gives an empty string when the service is missing.
        /// </summary>
        public static string VesselId()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            return workspaceService != null ? ((PluginWorkspace)workspaceService.CurrentWorkspace).VesselId : string.Empty;
        }

        public static string WorkspaceName()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (workspaceService != null)
            {
                var fileName = ((PluginWorkspace)workspaceService.CurrentWorkspace).FileName;
                // A blank or missing file name gives an empty string; otherwise directory and
                // extension are stripped, so a file named hull.wsp yields hull.
                return string.IsNullOrWhiteSpace(fileName) ? string.Empty : Path.GetFileNameWithoutExtension(fileName);
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the relative path of the workspace
        /// </summary>
        /// <returns></returns>
        public static string RelativePath()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            return workspaceService != null ? ((PluginWorkspace)workspaceService.CurrentWorkspace).RelativePath : string.Empty;
        }

        /// <summary>
        /// Converts the provided path to an absolute path on the file system.
        /// </summary>
        public static string AbsolutePath(string path)
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            // Resolution is left to PluginWorkspace.GetAbsolutePath; without a service the result
            // is an empty string, not the input path.
            return workspaceService != null ? ((PluginWorkspace)workspaceService.CurrentWorkspace).GetAbsolutePath(path) : string.Empty;
        }

        /// <summary>
        /// Maps each scriptable name to a display name. Structural parts are scanned before
        /// geometry parts and the first entry for a key is kept, so a cross section found in both
        /// passes keeps the name read first; other plugin models are named unknown.
        /// </summary>
        public static Dictionary<string, string> GetAllModels_ScripIdsAndName()
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();

            var wks = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace;
            if (wks == null)
            {
                return ret;
            }

            foreach (var strParts in wks.Items.OfType<IStructuralPart>())
            {
                // CrossSectionPart is tested before PluginModelBase, so a part matching both gets
                // its real name instead of unknown.
                if (strParts is CrossSectionPart)
                {
                    if (!ret.ContainsKey((strParts as StructuralPartModel).ScriptableName))
                    {
                        ret.Add((strParts as StructuralPartModel).ScriptableName, (strParts as StructuralPartModel).Name);
                    }
                }
                else if (strParts is PluginModelBase)
                {
                    if (!ret.ContainsKey((strParts as PluginModelBase).ScriptableName))
                    {
                        ret.Add((strParts as PluginModelBase).ScriptableName, "unknown");
                    }
                }
            }

            // geometry parts in CrossSectionModel holds references to cross section
            foreach (var cs in wks.Items.OfType<IGeometryPart>())
            {
                // Same rule as above for geometry parts; here the name is read through
                // GeometryPartConceptModel.
                if (cs is CrossSectionPart)
                {
                    if (!ret.ContainsKey((cs as CrossSectionPart).ScriptableName))
                    {
                        ret.Add((cs as CrossSectionPart).ScriptableName, (cs as GeometryPartConceptModel).Name);
                    }
                }
                else if (cs is PluginModelBase)
                {
                    if (!ret.ContainsKey((cs as PluginModelBase).ScriptableName))
                    {
                        ret.Add((cs as PluginModelBase).ScriptableName, "unknown");
                    }
                }
            }


            return ret;
        }

        public static List<CrossSectionPart> GetAllCrossSections()
        {
            var wks = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace;
            // A null workspace yields an empty list.
            return wks?.Items.OfType<CrossSectionPart>().ToList() ?? new List<CrossSectionPart>(0);
        }

        /// <summary>
        /// These category strings split geometry part concepts: parts in either one belong to the
        /// structural model, all others count as independent.
        /// </summary>
        private const string _categoryStructuralModel = "Scantlings";
        private const string _categoryGeometry = "Geometry";

        /// <summary>
        /// Children lacking IConceptCategory are skipped, and the Contains check keeps each part
        /// once.
        /// </summary>
        public static List<GeometryPartConceptModel> StructuralModelParts()
        {
            List<GeometryPartConceptModel> retList = new List<GeometryPartConceptModel>();
            var items = GetGeometryPartConcepts();
            foreach (var item in items)
            {
                IConceptCategory cs = item as IConceptCategory;
                if (cs != null)
                {
                    if (cs.Category == _categoryStructuralModel || cs.Category == _categoryGeometry)
                    {
                        if (!retList.Contains(item))
                        {
                            retList.Add(item);
                        }
                    }
                }
            }

            return retList;
        }

        /// <summary>
        /// Complement of StructuralModelParts over a wider source that also includes
        /// ISupportLocalCache children. When useOnly3DModel is true the list is empty without
        /// touching the workspace.
        /// </summary>
        public static List<GeometryPartConceptModel> IndependentModelParts(bool useOnly3DModel)
        {
            List<GeometryPartConceptModel> retList = new List<GeometryPartConceptModel>();
            if (useOnly3DModel)
            {
                return retList;
            }
            var items = GetGeometryPartItems();
            foreach (var item in items)
            {
                IConceptCategory cs = item as IConceptCategory;
                if (cs != null)
                {
                    if (cs.Category != _categoryStructuralModel && cs.Category != _categoryGeometry)
                    {
                        // Only items that are also GeometryPartConceptModel survive; the Contains
                        // check matters because a part that also implements ISupportLocalCache
                        // appears twice in GetGeometryPartItems.
                        var part = item as GeometryPartConceptModel;
                        if (part != null && !retList.Contains(part))
                        {
                            retList.Add(part);
                        }
                    }
                }
            }

            return retList;
        }

        /// <summary>
        /// Gets the current workspace and returns all the items as geometry parts
        /// </summary>
        /// <returns></returns>
        private static List<GeometryPartConceptModel> GetGeometryPartConcepts()
        {
            return Workspace?.Children.OfType<GeometryPartConceptModel>().ToList() ?? new List<GeometryPartConceptModel>(0);
        }
        private static List<Concept> GetGeometryPartItems()
        {
            // Workspace is a property that resolves the service anew on each read, so this method
            // performs several lookups.
            if (Workspace != null)
            {
                var returnList = new List<Concept>();


                // Geometry parts come first, then every ISupportLocalCache child, with no
                // de-duplication here.
                var res = Workspace.Children.OfType<GeometryPartConceptModel>().ToList<Concept>();
                returnList.AddRange(res);
                returnList.AddRange(Workspace.Children.Where(item => item is ISupportLocalCache));

                return returnList;
            }
            return new List<Concept>(0);
        }

        /// <summary>
        /// Resolves the service on every access; null when the current workspace is not a
        /// PluginWorkspace.
        /// </summary>
        public static PluginWorkspace Workspace
        {
            get
            {
                return ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            }
        }
    }
}
