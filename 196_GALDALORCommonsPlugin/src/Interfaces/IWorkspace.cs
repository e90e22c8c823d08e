/*
 * Declares a workspace holding its items and attachments, a current item, the current 3D model and
 * the last change kind. It also exposes the vessel ID, relative path and file name. It is
 * initialised from a container facade, saved, optionally even when unchanged, and opened with an
 * optional progress callback. It suggests concept names and hands out the script builder, journal,
 * scripting, undo/redo, event aggregator and data-flow services.
 */
using System.Collections.Generic;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ComponentModel;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IWorkspace
    {
        IList<IWorkspaceItem> Items { get; }
        IList<IAttachment> Attachments { get; }
        IWorkspaceItem CurrentItem { get; set; }
        IWorkspaceItem Current3DModel { get; }
        EnumWorkspaceChangedItem LastChange { get; set; }
        string VesselId { get; }
        string RelativePath { get; set; }
        string FileName { get; set; }
        void InitializeWorkspace(IContainerFacade theContainerFacade);

        bool UseStorageService { get; }
        void Save(bool forceSaveUnchanged = false);
        /// <summary>
        /// The callback defaults to null, so a caller may open without progress reporting; the
        /// callback's delegate type is declared beside IWorkspaceItem.
        /// </summary>
        bool Open(WorkspaceOpenProgressUpdate progessFunc = null);
        string SuggestConceptName(string name);

        IScriptBuilder GetScriptBuilder();
        IJournalService GetJournalService();
        IScriptingService GetScriptingService();
        IUndoRedoService GetUndoRedoService();
        IEventAggregator GetEventAggregator();
        IDataFlowService GetDataFlowService();
    }
}
