namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System.Collections.Generic;

    /// <summary>The workspace service.</summary>
    public interface IWorkspaceService
    {
        /// <summary>
        /// True while an open is in progress, so handlers can skip work such as modification
        /// tracking during load.
        /// </summary>
        bool IsOpeningWorkspace { get; set; }
        /// <summary>Checks whether or not anything can be pasted at the current location</summary>
        /// <param name="target">The target concept to paste at</param>
        /// <returns>True if this is possible, false otherwise</returns>
        bool CanPaste(ICompositeConcept target);

        /// <summary>Closes the current workspace.</summary>
        void Close();

        /// <summary>Copies the source concepts.</summary>
        /// <param name="sources">The source concepts.</param>
        void Copy(IEnumerable<IConcept> sources);

        /// <summary>Copies the specified concept to the index position of the target.</summary>
        /// <param name="concept">The concept.</param>
        /// <param name="target">The target.</param>
        /// <param name="index">The index.</param>
        void Copy(IConcept concept, ICompositeConcept target, int index);

        /// <summary>Pastes the current copied item into the target.</summary>
        /// <param name="target">The target.</param>
        void Paste(ICompositeConcept target);

        /// <summary>Gets the current workspace.</summary>
        IWorkspace GetCurrentWorkspace();

        /// <summary>Creates the specified workspace .</summary>
        void Create(System.Type workspaceType, string location, string folderName, string name, string templateFile = null, string inputUnitFile = null, string workspaceExtension = null, string commandFile = null);
        /// <summary>
        /// Runs the commands in the given command file against the current workspace; see
        /// SaveAsCommandFile for the file format written.
        /// </summary>
        void ExecuteCommandFile(string filePath);

        /// <summary>Gets the currently selected item in the workspace.</summary>
        /// <returns>The selected item.</returns>
        IEnumerable<SelectedItem> GetSelectedItems();

        /// <summary>Opens a workspace with the specified path.</summary>
        void Open(string id);

        /// <summary>Saves the workspace.</summary>
        void Save();

        /// <summary>Saves a concept as Command file which is a serialization of the model tree into json fomat and creates a text
        /// file that an be opened with SESAM.
        /// </summary>
        /// <param name="concept">Concept to be exported as template</param>
        /// <param name="filePath">Path where template is to be created.</param>
        void SaveAsCommandFile(IConcept concept, string filePath);


        /// <summary>Saves the workspace with a new name.</summary>
        /// <param name="fileName">The file name.</param>
        void SaveTemplate(string fileName);

        /// <summary>
        /// Creates a concept of the given type under the parent; when defaultName is null the
        /// implementation picks the name.
        /// </summary>
        IConcept CreateConcept(System.Type type, IConcept parent, string defaultName = null);
        void DeleteConcept(IConcept concept);
        /// <summary>
        /// Sender identifies the source of the selection change, so a listener can ignore changes
        /// it raised itself.
        /// </summary>
        void SetSelectedItems(object sender, IEnumerable<SelectedItem> concepts);
        /// <summary>
        /// Writes the workspace to an archive at fileName; DotNetZip is the archiving library in
        /// use.
        /// </summary>
        void Archive(string fileName);
        /// <summary>
        /// Reports whether the workspace has unsaved changes, so callers can prompt before Close or
        /// Open.
        /// </summary>
        bool IsModified();
        /// <param name="concept">Concept to be exported as template</param>
        /// <param name="filePath">Path where template is to be created.</param>
        void ExportAsTemplate(IConcept concept, string filePath);

        /// <summary>Imports given template file into specified parent concept</summary>
        /// <param name="parentConcept">Concept under which new template is to be imported</param>
        /// <param name="filePath">Path of template file.</param>
        IConcept ImportTemplate(ICompositeConcept parentConcept, string filePath);

        /// <summary>
        /// Maps a file extension to the concept type made when such a file is dropped;
        /// GetDropConceptType reads this mapping.
        /// </summary>
        void RegisterDropTypes(string ext, System.Type conceptType);

        /// <summary>
        /// Returns the concept type registered for ext by RegisterDropTypes.
        /// </summary>
        System.Type GetDropConceptType(string ext);
    }
}
