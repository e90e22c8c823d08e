/*
 * Declares the workspace contract, which joins the concept, workspace-object and modifiable-object
 * contracts and adds file naming, concept lookup, initialization from a container facade, template
 * or preferences, input-unit setup, and access to the journal, scripting, undo/redo and event
 * services.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using GALDALOR.Commons.ComponentModel;
    using GALDALOR.Commons.ModelCore;
    using System;

    /// <summary>The workspace interface.</summary>
    public interface IWorkspace : IConcept, IWorkspaceObject, IModifiableObject
    {
        string StartupDirectory { set; get; }
        string GetFileName();
        string GetFilePath(string filename);
        /// <summary>
        /// Returns a single concept for a predicate; which one is returned when several match, or
        /// none match, is left to each implementation.
        /// </summary>
        IConcept Find(Predicate<IConcept> predicate);
        void InitializeWorkspace(IContainerFacade containerFacade);
        void SetFileName(string filename);
        void InitializeTemplate();
        IJournalService GetJournalService();
        IScriptBuilder GetScriptBuilder();
        IScriptingService GetScriptingService();
        IUndoRedoService GetUndoRedoService();
        IEventAggregator GetEventAggregator();
        void SetInputUnits(string fileName);
        void InitializeFromPreferences(IPreferencesService thePreferenceService);

        string GetDisplayUnit(Type type);


    }
}
