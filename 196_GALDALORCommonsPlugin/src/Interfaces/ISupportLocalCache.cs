/*
 * Declares a model that saves and opens its local cache through streams. It tracks cache state,
 * its workspace item, type and node name, and copies the browser view from another model.
 */
using System;
using System.IO;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface ISupportLocalCache
    {
        EnumCacheState EnumCacheState { get; set; }
        void SaveLocalCache(Stream stream);
        void OpenLocalCache(Stream stream);
        IWorkspaceItem WorkspaceItem { get; set; }
        Type Type { get; }
        string NodeName { get; set; }
        void SetBrowserViewFrom(ISupportLocalCache otherModel);
    }
}
