/*
 * Backs a dialog for creating a new project or editing an existing one. The constructor copies
 * either the given project's values or defaults into bindable fields, and the dialog edits only
 * those fields, so nothing reaches the project until Ok runs. Ok checks the name against the
 * supplied list of existing names and creates a project from the service container when none was
 * given. It then writes the fields back, hands the project's proxy to background saving, and
 * raises CreateEditProjectCompleted with that proxy from the saving callback. Both Project and
 * IsEdit set Title, so whichever is assigned last decides it.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Explorer.Services;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    internal class CreateEditProjectViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Raised with the saved project's proxy once background saving reports completion; it is
        /// invoked only from the callback that Ok subscribes.
        /// </summary>
        public CreateEditProjectCompletedEventHander CreateEditProjectCompleted;
        /// <summary>
        /// A null project puts the dialog in create mode with defaults. A null name list is
        /// replaced by an empty one, so the name checks below always have a list to search.
        /// </summary>
        public CreateEditProjectViewModel(ILightProject project, IList<string> existedProjectNames)
        {
            Project = project;
            _existedProjectNames = existedProjectNames ?? new List<string>();
        }
        #region Properties
        private bool _isEdit;
        /// <summary>
        /// Setting this after construction overrides the title chosen by the Project setter. It
        /// also picks which name rule applies and whether Ok saves as an edit or an addition.
        /// </summary>
        internal bool IsEdit
        {
            get { return _isEdit; }
            set
            {
                _isEdit = value;
                Title = _isEdit ? "Edit Project Properties" : "Create Project";
            }
        }
        private string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }
        private ILightProject _project;
        public ILightProject Project
        {
            get { return _project; }
            // Copies the project's values into the editable fields, or fills in defaults when
            // null; the project itself changes only when Ok writes the fields back.
            set
            {
                _project = value;
                if (_project != null)
                {
                    ProjectName = _project.ProjectName;
                    ProjectReference = _project.ProjectReference;
                    ProjectCategory = _project.ProjectCategory;
                    // Status is copied as stored on the project, while Ok writes it back only as
                    // the Completed flag.
                    Status = _project.Status;
                    Manufacturer = _project.Manufacturer;
                    Information = _project.Description;
                    Responsible = _project.Responsible;

                    Title = "Edit Project";
                }
                else
                {
                    // Defaults for a new project are the configured placeholder name, the first
                    // category and status, and the logged-on user's signature in upper case (null
                    // when there is no user or signature).
                    ProjectName = WorkflowManager.BL.Properties.Settings.Default.ProjectTitleDefaultText;
                    ProjectCategory = ProjectCategories.First();
                    Status = Statuses.First();
                    Manufacturer = Utility.GetCompanyName();
                    Responsible = Utility.LogonUser?.Signature?.ToUpper();
                    Title = "Create Project";
                }
            }
        }
        private string _projectName;
        public string ProjectName
        {
            get { return _projectName; }
            set
            {
                _projectName = value;
                OnPropertyChanged("ProjectName");
            }
        }
        /// <summary>
        /// Returns the warning text whenever CanOk is false, otherwise null so no tooltip is shown.
        /// </summary>
        public string ProjectNameTooltip
        {
            get => !CanOk ? "Project Name is empty or is duplicated with existed projects." : null;
        }
        private string _projectReference;
        public string ProjectReference
        {
            get { return _projectReference; }
            set
            {
                _projectReference = value;
                OnPropertyChanged("ProjectReference");
            }
        }
        private string _projectCategory;
        public string ProjectCategory
        {
            get { return _projectCategory; }
            set
            {
                _projectCategory = value;
                OnPropertyChanged("ProjectCategory");
            }
        }
        private string _status;
        public string Status
        {
            get { return _status; }
            set
            {
                _status = value;
                OnPropertyChanged("Status");
            }
        }
        /// <summary>
        /// A new two-item collection is built on every read; the create path of Project takes its
        /// first entry, "Ongoing", as the default status.
        /// </summary>
        public ObservableCollection<string> Statuses => new ObservableCollection<string>() { "Ongoing", "Completed" };
        private string _manufacturer;
        public string Manufacturer
        {
            get { return _manufacturer; }
            set
            {
                _manufacturer = value;
                OnPropertyChanged("Manufacturer");
            }
        }
        private string _information;
        public string Information
        {
            get { return _information; }
            set
            {
                _information = value;
                OnPropertyChanged("Information");
            }
        }
        private string _responsible;
        public string Responsible
        {
            get { return _responsible; }
            set
            {
                _responsible = value;
                OnPropertyChanged("Responsible");
            }
        }

        public ObservableCollection<string> ProjectCategories
        {
            get
            {
                var categories = Enums.DefaultProjectCategories.ToList();
                // Built on each read from the default categories with the logged-on user's
                // signature inserted at index 4, so the defaults must hold at least four entries;
                // with no logged-on user a null entry is inserted there.
                categories.Insert(4, Utility.LogonUser?.Signature); // Users can create their own items
                return new ObservableCollection<string>(categories);
            }
        }

        #endregion

        #region Commands
        private ICommand _OkCommand;
        public ICommand OkCommand
        {
            get
            {
                // Created once and cached; the can-execute check delegates to CanOk.
                return _OkCommand ?? (_OkCommand = new DelegateCommand(Ok, () => { return CanOk; }));
            }
        }

        private IList<string> _existedProjectNames;
        /// <summary>
        /// The order matters: the name is validated before anything is written, and the fields are
        /// copied onto the project before its proxy is saved. The _project field is assigned
        /// directly rather than through Project, because that setter would overwrite the edited
        /// fields with the new object's values.
        /// </summary>
        private void Ok()
        {
            if (!IsProjectNameValid) return;
            if (_project == null)
            {
                _project = ServiceContainer.Current.GetObject<ILightProject>();
            }

            Project.ProjectName = ProjectName;
            Project.ProjectCategory = ProjectCategory;
            Project.ProjectReference = ProjectReference;
            Project.Manufacturer = Manufacturer;
            Project.Description = Information;
            Project.Responsible = Responsible;
            // The test ignores case, so any status other than "Ongoing" marks the project
            // completed; for example "Completed" gives true and "ongoing" gives false.
            Project.Completed = string.Compare(Status, "Ongoing", true) != 0;

            try
            {
                // The proxy is looked up by the project's OID; without one nothing is saved and
                // the completion event is not raised.
                var proxy = ServiceContainer.Current.GetObject<ILightProjectProxy>(Project.OID);
                if (proxy == null) return;
                proxy.RealLightProject = Project;
                // The callback raises the completion event after background saving. The save
                // message and type follow IsEdit; for example, creating Alpha gives "Project Alpha
                // is created." with SavingType.Add.
                Utility.BackgroundSaving.CallBack += () =>
                {
                    CreateEditProjectCompleted?.Invoke(proxy);
                };
                Utility.BackgroundSaving.Save("Project " + Project.ProjectName + (IsEdit ? " is edited." : " is created."), proxy, IsEdit ? SavingType.Edit : SavingType.Add);
            }
            catch (Exception ex)
            {
                // A failure while finding the proxy or starting the save is logged rather than
                // rethrown, so the exception does not propagate out of the command.
                var logger = new Logger();
                logger.Error(typeof(CreateEditProjectViewModel), "Failed to " + (IsEdit ? "edit project properties" : "create project"), ex);
            }
        }

        private bool CanOk
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// A name passes when it is non-empty and one of three cases holds, each compared
        /// case-insensitively against the existing names. The first is editing with the name
        /// unchanged and exactly one existing match, the project itself. The second is editing with
        /// a changed name that matches none, and the third is creating with a name that matches
        /// none. For existing names Alpha and Beta, editing Alpha and keeping "alpha" passes,
        /// renaming it to "Beta" fails, and creating "Gamma" passes.
        /// </summary>
        internal bool IsProjectNameValid
        {
            get
            {
                var notEmpty = !string.IsNullOrEmpty(ProjectName);
                var editExisted = IsEdit && Project != null && string.Compare(Project.ProjectName, ProjectName, true) == 0 && (_existedProjectNames?.Where(pn => string.Compare(pn, ProjectName, true) == 0)?.Count() == 1);
                var editNotExisted = IsEdit && Project != null && string.Compare(Project.ProjectName, ProjectName, true) != 0 && (_existedProjectNames?.Where(pn => string.Compare(pn, ProjectName, true) == 0)?.Count() < 1);
                var createNotExisted = !IsEdit && (_existedProjectNames?.Where(pn => string.Compare(pn, ProjectName, true) == 0)?.Count() < 1);
                return notEmpty && (editExisted || editNotExisted || createNotExisted);
            }
        }

        #endregion
    }
}
