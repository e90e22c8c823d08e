namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    ///     Service that runs the workspace commands (create, open, close, archive, save as) with the dialogs they need.
    /// </summary>
    public interface IPresentationWorkspaceService
    {
        void ArchiveWorkspace();

        void CloseWithPrompt();

        void Create();

        void Open();

        void Open(string workspace);

        void ExecuteCommandFile();

        void SaveAsCommandFile(IConcept currentConcept);

        void SaveAsTemplate();
    }
}
