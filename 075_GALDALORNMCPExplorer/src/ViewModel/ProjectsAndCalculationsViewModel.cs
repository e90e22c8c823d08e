using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Explorer.View;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.BL.Properties;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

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
        private ILightProjectsProxy _allProjects;
        private string _projectNameFilter = Settings.Default.RecentProjectName;
        private string _responsibleFilter = Settings.Default.RecentResponsible;
        private string _unitFilter = Settings.Default.RecentUnit;
        private string _statusFilter = Settings.Default.RecentStatus;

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

        public ObservableCollection<string> Responsibles { get; } = new ObservableCollection<string>();

        public ObservableCollection<string> Units { get; } = new ObservableCollection<string>();

        public IList<string> Statuses { get; } = new[] { "Ongoing", "Completed" };

        /// <summary>
        /// The four filters list the projects whose name, responsible, unit and status hold them (blank lists all).
        /// </summary>
        public string ProjectNameFilter
        {
            get => _projectNameFilter;
            set { _projectNameFilter = value; ApplyFilters(); }
        }

        public string ResponsibleFilter
        {
            get => _responsibleFilter;
            set { _responsibleFilter = value; ApplyFilters(); }
        }

        public string UnitFilter
        {
            get => _unitFilter;
            set { _unitFilter = value; ApplyFilters(); }
        }

        public string StatusFilter
        {
            get => _statusFilter;
            set { _statusFilter = value; ApplyFilters(); }
        }

        private void ApplyFilters()
        {
            if (_allProjects == null)
                return;
            Projects = Utility.FilterProjects(_allProjects, ProjectNameFilter, ResponsibleFilter, UnitFilter, StatusFilter);
            OnPropertyChanged(nameof(Projects), false);
            UpdateStatusBarText?.Invoke();
        }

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

        public ICommand CompleteProjectCommand => new DelegateCommand(CompleteProject, () => CurrentProject != null);

        public ICommand DeleteProjectCommand => new DelegateCommand(DeleteProject, () => CurrentProject != null && !CurrentProject.Completed);

        public ICommand CopyProjectCommand => new DelegateCommand(CopyProject, () => CurrentProject?.RealLightProject != null);

        /// <summary>
        /// Completes the current project, or opens a completed one again, and stores it.
        /// </summary>
        private void CompleteProject()
        {
            var project = CurrentProject;
            var action = project.Completed ? "re-open" : "complete";
            if (MessageBox.Show("Are you sure you want to " + action + " the project?", project.Completed ? "Re-open project" : "Complete project",
                    MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            project.Completed = project.RealLightProject.Completed = !project.Completed;
            // An open project keeps the largest date as its completed date.
            project.CompletedDate = (project.Completed ? DateTime.Now : DateTime.MaxValue).ToString("yyyy-MM-dd HH:mm:ss");
            project.Status = project.RealLightProject.Status;
            project.RealLightProject.Project.CompletedDate = project.CompletedDate;
            Utility.BackgroundSaving.Save("Update Project Status", project, SavingType.Edit);
            ApplyFilters();
        }

        private void DeleteProject()
        {
            var project = CurrentProject;
            if (MessageBox.Show("Delete the project '" + project.ProjectName + "'?", "Delete project", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            project.RealLightProject?.Delete();
            Utility.BackgroundSaving.CallBack = async () => await Load();
            Utility.BackgroundSaving.Save("Delete project " + project.ProjectName, project, SavingType.Delete);
        }

        /// <summary>
        /// Opens the project dialog on a new project with the current one's properties and a copy of its functions.
        /// </summary>
        private void CopyProject()
        {
            var source = CurrentProject.RealLightProject;
            var copy = ServiceContainer.Current.GetObject<ILightProject>();
            foreach (var function in source.Scope.Functions)
                CopyFunctions(function, copy.Scope.DuplicateFunction(function));
            copy.ProjectName = "Copy of " + source.ProjectName + " " + DateTime.Now.ToString("yyyy-MM-dd THH-mm-ss");
            copy.ProjectReference = source.ProjectReference;
            copy.Manufacturer = source.Manufacturer;
            copy.ProjectCategory = source.ProjectCategory;
            copy.Description = source.Description;
            copy.Completed = source.Completed;
            copy.Responsible = source.Responsible;
            ShowProjectDialog(new CreateEditProjectViewModel(copy, Projects?.Select(p => p.ProjectName).ToList()) { IsEdit = false });
        }

        private static void CopyFunctions(IMachineryFunction source, ITreeObject copy)
        {
            foreach (var function in source.Functions)
                CopyFunctions(function, copy.DuplicateFunction(function));
        }

        /// <summary>
        /// Opens the project dialog (a new project, or the one given); once it is stored the projects are read again and
        /// that project is chosen.
        /// </summary>
        private void CreateEditProject(ILightProjectProxy project)
        {
            ShowProjectDialog(new CreateEditProjectViewModel(project?.RealLightProject, Projects?.Select(p => p.ProjectName).ToList()) { IsEdit = project != null });
        }

        private void ShowProjectDialog(CreateEditProjectViewModel model)
        {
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
            Settings.Default.RecentProjectName = ProjectNameFilter;
            Settings.Default.RecentResponsible = ResponsibleFilter;
            Settings.Default.RecentUnit = UnitFilter;
            Settings.Default.RecentStatus = StatusFilter;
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
            _allProjects = await Task.Run(() => Utility.FindAllProjectsProxy());
            ProjectNames.Clear();
            Responsibles.Clear();
            Units.Clear();
            foreach (var project in _allProjects)
            {
                ProjectNames.Add(project.ProjectName);
                if (!string.IsNullOrEmpty(project.Responsible) && !Responsibles.Contains(project.Responsible))
                    Responsibles.Add(project.Responsible);
                if (!string.IsNullOrEmpty(project.Department) && !Units.Contains(project.Department))
                    Units.Add(project.Department);
            }
            IsLoaded = true;
            ApplyFilters();
            CurrentProject = Projects.FirstOrDefault(p => p.LightProjectID.ToString() == Settings.Default.RecentProjectOid) ?? Projects.FirstOrDefault();
        }
    }
}
