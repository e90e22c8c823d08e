using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.WorkflowManager.BL.Properties;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    /// <summary>
    /// The start-up configuration dialog: which panels the projects-and-calculations screen shows (the user settings
    /// the screen reads when the dialog is accepted), and whether the dialog opens at start.
    /// </summary>
    public class ConfigurationDialogueViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The settings page's "show configuration at start-up" option.
        /// </summary>
        public static bool ShowConfigDialogOnStartUp => Settings.Default.ShowConfigDialog;

        /// <summary>
        /// True until the dialog has been opened once in this run of the explorer.
        /// </summary>
        public static bool FirstTimeRun { get; private set; } = true;

        public ConfigurationDialogueViewModel()
        {
            FirstTimeRun = false;
        }

        public bool ShowProjectList
        {
            get => Settings.Default.ShowProject;
            set { Settings.Default.ShowProject = value; Settings.Default.Save(); }
        }

        public bool ShowFunctionTree
        {
            get => Settings.Default.ShowFunctionTree;
            set { Settings.Default.ShowFunctionTree = value; Settings.Default.Save(); }
        }

        public bool ShowDrawings
        {
            get => Settings.Default.ShowDrawing;
            set { Settings.Default.ShowDrawing = value; Settings.Default.Save(); }
        }

        public bool ShowAtStartUp
        {
            get => Settings.Default.ShowConfigDialog;
            set { Settings.Default.ShowConfigDialog = value; Settings.Default.Save(); }
        }
    }
}
