using System;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.Plugin.Service
{
    /// <summary>
    /// Interface describing a service that manages the current workspace.
    /// </summary>
    public interface IWorkspaceService
    {
        /// <summary>
        /// Gets the current workspace.
        /// </summary>
        /// <value>The current workspace.</value>
        IWorkspace CurrentWorkspace { get; }

        /// <summary>
        /// Closes the current workspace. If current workspace has unsaved changes, you should ask the users confirmation first.
        /// </summary>
        /// <returns>True if workspace was closed. Else false.</returns>
        bool Close();

        /// <summary>
        /// Goes with Close(), whose contract says to ask the user first when the workspace has
        /// unsaved changes. This reports whether that confirmation was given. Closing without
        /// checking it can drop changes that Save() has not yet written.
        /// </summary>
        bool CloseConfirmationGiven();

        /// <summary>
        /// Create a new workspace with the given name.
        /// </summary>
        /// <param name="name">Name of the new workspace</param>
        /// <param name="vesselId">Id of vessel to what this workspace has to be ppied</param>
        void Create(string name, string vesselId);

        /// <summary>
        /// Create a new concept of the specified type and with the suggested name. If forceSuggested is set to true then the new concept will have exactly this name and the
        /// namevalidator will be while for this situation.
        /// </summary>
        Concept CreateConcept(Type type, CompositeConcept parent, string suggestedName = null, bool forceSuggestedName = false);

        /// <summary>
        /// Open a workspace from the given path.
        /// </summary>
        /// <param name="path">The path to where the workspace is located.</param>
        /// <param name="progessFunc">An optional function that can be used to keep track of the progress of the opening of the workspace.</param>
        /// <returns>True if workspace was opened. Else false.</returns>
        bool Open(string path, WorkspaceOpenProgressUpdate progessFunc = null);

        /// <summary>
        /// Save the current workspace
        /// </summary>
        /// <param name="forceSaveUnchanged">Force save if workspace has no unsaved changes</param>
        void Save(bool forceSaveUnchanged = false);

        /// <summary>
        /// Called just before the Save() method
        /// </summary>
        event EventHandler BeforeSave;
    }
}
