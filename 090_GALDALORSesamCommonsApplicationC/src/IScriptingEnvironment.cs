namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using GALDALOR.Commons.ModelCore;
    using System;
    using System.Collections.Generic;

    /// <summary>The scripting environment.</summary>
    public interface IScriptingEnvironment
    {
        #region Public Properties

        /// <summary>Gets or sets the current concept.</summary>
        /// <value>The current concept.</value>
        IConcept CurrentConcept { get; set; }

        /// <summary>Gets the selected concepts.</summary>
        /// <value>The selected concepts.</value>
        IEnumerable<IConcept> SelectedConcepts { get; }

        /// <summary>Gets the workspace.</summary>
        /// <value>The workspace.</value>
        IWorkspace Workspace { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>Closes the workspace.</summary>
        void CloseWorkspace();

        /// <summary>Copies the specified concept.</summary>
        /// <param name="concept">The concept.</param>
        void Copy(IConcept concept);

        /// <summary>Copies the specified concept to the index position of the target.</summary>
        /// <param name="concept">The concept.</param>
        /// <param name="target">The target.</param>
        /// <param name="index">The index.</param>
        void Copy(IConcept concept, ICompositeConcept target, int index);

        /// <summary>Creates the workspace and opens it.</summary>
        /// <param name="location">The location.</param>
        /// <param name="name">The name.</param>
        /// <param name="templateFile">The extension.</param>
        void CreateWorkspace(string location, string name, string templateFile);

        /// <summary>Deletes the specified concept.</summary>
        /// <param name="concept">The concept.</param>
        void Delete(IConcept concept);

        /// <summary>Executes an executable.</summary>
        /// <param name="concept">The concept.</param>
        void Execute(IExecutable concept);

        /// <summary>Exits the application.</summary>
        /// <param name="exitCode">Exit code.</param>
        void Exit(int exitCode = 0);

        /// <summary>Opens a workspace from a specified path.</summary>
        /// <param name="path">The path.</param>
        void OpenWorkspace(string path);

        /// <summary>Pastes the current copied item into the target.</summary>
        /// <param name="target">The target.</param>
        void Paste(ICompositeConcept target);

        /// <summary>References the concept from a specified path.</summary>
        /// <param name="path">The path.</param>
        /// <returns>The concept matching the specified path.</returns>
        IConcept Reference(string path);

        /// <summary>Saves a concept as template to given file path</summary>
        /// <param name="concept">Concept to be exported as template</param>
        /// <param name="filePath">Path where template is to be created.</param>
        void ExportAsTemplate(IConcept concept, string filePath);

        /// <summary>Imports given template file into specified parent concept</summary>
        /// <param name="parentConcept">Concept under which new template is to be imported</param>
        /// <param name="filePath">Path of template file.</param>
        IConcept ImportTemplate(ICompositeConcept parentConcept, string filePath);

        /// <summary>Deferreds to a concept from a specified path and returns a value wrapper.</summary>
        /// <param name="path">The path.</param>
        /// <returns>A wrapper around a string reference that has been deferred.</returns>
        [NotDocumented]
        StringWrapper DeferredReference(string path);

        /// <summary>References the concept from a unique identifier.</summary>
        /// <param name="id">The unique identifier.</param>
        /// <returns>The concept matching a specified unique identifier.</returns>
        IConcept Reference(Guid id);

        /// <summary>Renames the specified concept to the given value.</summary>
        /// <param name="concept">The concept.</param>
        /// <param name="value">The value.</param>
        /// <returns>The concept with a new value.</returns>
        IConcept Rename(IConcept concept, string value);

        /// <summary>Saves the workspace.</summary>
        void SaveWorkspace();

        #endregion
    }
}
