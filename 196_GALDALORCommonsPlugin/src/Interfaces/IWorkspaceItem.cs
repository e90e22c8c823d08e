/*
 * Declares the workspace item contract plus two helpers: a progress delegate used by
 * IWorkspace.Open and a StorageLevel enum for where an item is stored. An item has a settable
 * NpsId, a read-only Id, names, an image URI, a category, a relative path, a storage level and a
 * file name. It also carries a model facade and its supported and default panel view modes.
 * Stream-based Save and Open, a mode check, the last activation time and a late-loading flag
 * complete it.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    /// <summary>
    /// Arguments are a total and a current count, then a header and four message strings.
    /// </summary>
    public delegate void WorkspaceOpenProgressUpdate(int total, int current, string header2, string messageCurrent, string detailed1, string detailed2, string detailed3);

    public enum StorageLevel
    {
        Workspace,
        Vessel,
        Root,
        // shared between the workspaces of a vessel (ship data), defined by the workspace, the program's standard storage
        Shared,
        WorkspaceDefined,
        Standard
    }

    public interface IWorkspaceItem
    {
        Guid NpsId { get; set; }
        Guid Id { get; }
        string Name { get; set; }
        string ScriptableName { get; set; }
        string ImageUri { get; set; }
        string Category { get; }
        string RelativePath { get; }
        StorageLevel StorageLevel { get; set; }
        string FileName { get; set; }
        IModelFacade ModelFacade { get; }
        IEnumerable<PanelViewModeEnum> SupportedModes { get; }
        PanelViewModeEnum DefaultMode { get; }
        void Initialize();
        void Save(System.IO.Stream stream);
        void Open(System.IO.Stream stream);
        bool IsModeSupported(PanelViewModeEnum mode);
        DateTime LastTimeActivated { get; set; }
        bool IsSupportingLateLoading { get; set; }
    }
}
