using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.Plugin.Storage.Model;

namespace GALDALOR.Nauticus.Hull.CommonModels.Extensions
{
    /// <summary>
    /// The geometry and structure models of a workspace, as new lists the caller may filter, and the stored file of an item.
    /// </summary>
    public static class WorkspaceItemsExtensions
    {
        public static List<IGeometryPart> GetGeometryItems(this PluginWorkspace workspace)
        {
            return workspace.Items.OfType<IGeometryPart>().ToList();
        }

        public static List<IStructuralPart> GetStructureItems(this PluginWorkspace workspace)
        {
            return workspace.Items.OfType<IStructuralPart>().ToList();
        }

        /// <summary>
        /// The storage item of a workspace item's stored file (its file name and path relative to the workspace).
        /// </summary>
        public static IStorageItem GetStorageItem(this PluginWorkspace workspace, Type type, WorkspaceItemXml item)
        {
            return new StorageItem { FileName = item.FileName, RelativePath = item.RelativePath };
        }
    }
}
