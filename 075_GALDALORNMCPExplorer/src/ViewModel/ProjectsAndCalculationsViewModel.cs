using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Explorer.View;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.BL.Properties;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    /// <summary>
    /// The projects-and-calculations screen: the workflow's projects, and the function tree, drawings and calculations
    /// panels of the project chosen. The node chosen in the function tree is the one the other two panels show.
    /// </summary>
    public class ProjectsAndCalculationsViewModel : NotifyPropertyChangedBase
    {
        private bool _showProjectList = Settings.Default.ShowProject;
        private bool _showFunctionTree = Settings.Default.ShowFunctionTree;
        private bool _showDrawings = Settings.Default.ShowDrawing;

        public ProjectsAndCalculationsViewModel()
        {
            Calculations = new CalculationsViewModel { ProjectsContext = this };
            Functions = new FunctionsViewModel();
            Drawings = new DrawingsViewModel();
            Functions.TreeNodeSelectionChanged += Calculations.CurrentTreeNodeSelectionChangedHandler;
            Functions.TreeNodeSelectionChanged += Drawings.CurrentTreeNodeSelectionChangedHandler;
        }

        /// <summary>
        /// Raised when a panel is shown or hidden, so the view lays the panels out again.
        /// </summary>
        public event Action AdjustPanelPositions;

        /// <summary>
        /// Raised when the number of projects listed changes.
        /// </summary>
        public event Action UpdateStatusBarText;

        public CalculationsViewModel Calculations { get; }

        public FunctionsViewModel Functions { get; }

        public DrawingsViewModel Drawings { get; }

        public bool ShowProjectList
        {
            get => _showProjectList;
            set { _showProjectList = value; OnPanelShown(nameof(ShowProjectList)); }
        }

        public bool ShowFunctionTree
        {
            get => _showFunctionTree;
            set { _showFunctionTree = value; OnPanelShown(nameof(ShowFunctionTree)); }
        }

        public bool ShowDrawings
        {
            get => _showDrawings;
            set { _showDrawings = value; OnPanelShown(nameof(ShowDrawings)); }
        }

        private void OnPanelShown(string name)
        {
            OnPropertyChanged(name, false);
            AdjustPanelPositions?.Invoke();
        }

        /// <summary>
        /// The status bar's count of the projects listed.
        /// </summary>
        public string ProjectsListedText
        {
            get
            {
                var count = Projects?.Count ?? 0;
                return count == 1 ? "1 project is listed." : $"{count} projects are listed.";
            }
        }

        public bool IsLoaded { get; private set; }

        public ILightProjectsProxy Projects { get; private set; }

        public ObservableCollection<string> ProjectNames { get; } = new ObservableCollection<string>();

        /// <summary>
        /// The names of the projects listed, in their order.
        /// </summary>
        public IList<string> FilteredProjectNames => Projects?.Select(p => p.ProjectName).ToList() ?? new List<string>();

        /// <summary>
        /// The project whose calculations the calculations panel lists.
        /// </summary>
        public ILightProjectProxy CurrentProject
        {
            get => Calculations.CurrentProject;
            set
            {
                Calculations.CurrentProject = value;
                Functions.CurrentProject = value;
                OnPropertyChanged(nameof(CurrentProject), false);
            }
        }

        /// <summary>
        /// Moves (or copies) a calculation of the current project into another project: the copy is added to the
        /// target's scope, and a move then deletes the calculation from the current project.
        /// </summary>
        public void MoveCalculationToProject(ICalculation calculation, ILightProjectProxy project, bool move)
        {
            var lightCalculation = Calculations.LightCalculations?.FirstOrDefault(lc => lc.Calculation?.OID == calculation.OID);
            if (lightCalculation == null)
                return;
            project.RefreshDataBase();
            if (Calculations.CopyCalculation(lightCalculation, project, false) != null && move)
                Calculations.ParentTreeNode?.RemoveCalculation(calculation);
        }

        public ICommand NewProjectCommand => new DelegateCommand(() => CreateEditProject(null));

        public ICommand EditProjectCommand => new DelegateCommand(() => CreateEditProject(CurrentProject), () => CurrentProject != null);

        public ICommand RefreshProjectsCommand => new AsyncDelegateCommand(Load, null);

        /// <summary>
        /// Opens the project dialog (a new project, or the one given); once it is stored the projects are read again and
        /// that project is chosen.
        /// </summary>
        private void CreateEditProject(ILightProjectProxy project)
        {
            var model = new CreateEditProjectViewModel(project?.RealLightProject, Projects?.Select(p => p.ProjectName).ToList()) { IsEdit = project != null };
            model.CreateEditProjectCompleted += async proxy =>
            {
                await Load();
                CurrentProject = Projects.FirstOrDefault(p => p.LightProjectID == proxy.LightProjectID) ?? CurrentProject;
            };
            new CreateEditProjectView { DataContext = model }.ShowDialog();
        }

        /// <summary>
        /// Keeps the panels shown and the current project for the next visit.
        /// </summary>
        public void SaveFiltersAndRecentProject()
        {
            Settings.Default.ShowProject = ShowProjectList;
            Settings.Default.ShowFunctionTree = ShowFunctionTree;
            Settings.Default.ShowDrawing = ShowDrawings;
            if (CurrentProject != null && Projects != null)
            {
                Settings.Default.RecentProjectIndex = Projects.IndexOf(CurrentProject);
                Settings.Default.RecentProjectOid = CurrentProject.LightProjectID.ToString();
            }
            Settings.Default.Save();
        }

        /// <summary>
        /// Reads the workflow's projects (off the UI thread), lists their names and chooses the project of the last
        /// visit (else the first).
        /// </summary>
        public async Task Load()
        {
            Projects = await Task.Run(() => Utility.FindAllProjectsProxy());
            ProjectNames.Clear();
            foreach (var project in Projects)
                ProjectNames.Add(project.ProjectName);
            IsLoaded = true;
            OnPropertyChanged(nameof(Projects), false);
            UpdateStatusBarText?.Invoke();
            CurrentProject = Projects.FirstOrDefault(p => p.LightProjectID.ToString() == Settings.Default.RecentProjectOid) ?? Projects.FirstOrDefault();
        }
    }
}
