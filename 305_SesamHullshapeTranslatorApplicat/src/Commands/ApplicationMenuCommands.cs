namespace Sesam.Hullshape.Translator.ApplicationMenu.Commands
{
    /// <summary>
    /// The application menu's commands; the view model hands them the workspace folder and name
    /// the user picked.
    /// </summary>
    public class ApplicationMenuCommands
    {
        public string WorkspaceName { get; set; }
        public string WorkspaceDir { get; set; }
    }
}
