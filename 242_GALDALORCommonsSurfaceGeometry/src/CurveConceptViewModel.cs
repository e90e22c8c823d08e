/*
 * Backs the Add Curve dialog: the curve's name, projection plane and location surface settings,
 * spline type and side code, plus two editable point lists. Location points are
 * ProjectionPointConceptViewModel items and projection points are CurvePointConceptViewModel
 * items, and each list has add, remove and edit commands. Adding asks the current workspace for a
 * suggested name and opens a child dialog through the dialog service. Editing opens a child dialog
 * filled by CopyFrom. In both cases the list or the selected entry changes only when the child
 * dialog returns OK.
 */
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;
using System.Collections.ObjectModel;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class CurveConceptViewModel : DialogViewModel
    {
        /// <summary>
        /// Opens the child point dialogs; each ShowDialog call hands back the child view model,
        /// whose DialogResult is then checked.
        /// </summary>
        private readonly IDialogService dialogService;
        /// <summary>
        /// Used only to ask the current workspace for suggested point names.
        /// </summary>
        private readonly IWorkspaceService workspaceService;
        private readonly ObservableCollection<ProjectionPointConceptViewModel> locationPoints;
        private readonly ObservableCollection<CurvePointConceptViewModel> projectionPoints;
        private string name;
        private EnumProjection projectionPlaneType;
        private EnumProjection locationSurfaceType;
        /// <summary>
        /// Cubic is the starting spline type; the other enum fields start at their default values.
        /// </summary>
        private EnumSplineType splineType = EnumSplineType.Cubic;
        private EnumSideCode sideCode;
        private bool sortProjectionPoints;
        private CurvePointConceptViewModel selectedProjectionPoint;
        private ProjectionPointConceptViewModel selectedLocationPoint;

        /// <summary>
        /// Sets title and window size, creates both empty point collections and wires the six
        /// commands. The remove and edit commands carry a can-execute check on the current
        /// selection; the add commands have none.
        /// </summary>
        public CurveConceptViewModel(IDialogService dialogService, IWorkspaceService workspaceService)
            : base(false)
        {
            this.dialogService = dialogService;
            this.workspaceService = workspaceService;
            this.Title = "Add Curve";
            this.Width = 600;
            this.Height = 700;
            this.MinWidth = 500;
            this.MinHeight = 600;

            this.locationPoints = new ObservableCollection<ProjectionPointConceptViewModel>();
            this.projectionPoints = new ObservableCollection<CurvePointConceptViewModel>();

            this.AddLocationPointCommand = new DelegateCommand(this.AddLocationPoint);
            this.RemoveLocationPointCommand = new DelegateCommand(this.RemoveLocationPoint, this.CanRemoveLocationPoint);
            this.EditLocationPointCommand = new DelegateCommand(this.EditLocationPoint, this.CanEditLocationPoint);
            this.AddProjectionPointCommand = new DelegateCommand(this.AddProjectionPoint);
            this.RemoveProjectionPointCommand = new DelegateCommand(this.RemoveProjectionPoint, this.CanRemoveProjectionPoint);
            this.EditProjectionPointCommand = new DelegateCommand(this.EditProjectionPoint, this.CanEditProjectionPoint);
        }

        /// <summary>
        /// Each setter below returns early when the value is unchanged, so PropertyChanged fires
        /// only on a real change.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                if (this.name == value)
                {
                    return;
                }

                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        public EnumProjection LocationSurfaceType
        {
            get
            {
                return this.locationSurfaceType;
            }

            set
            {
                if (this.locationSurfaceType == value)
                {
                    return;
                }

                this.locationSurfaceType = value;
                this.OnPropertyChanged("LocationSurfaceType");
            }
        }

        public EnumProjection ProjectionPlaneType
        {
            get
            {
                return this.projectionPlaneType;
            }

            set
            {
                if (this.projectionPlaneType == value)
                {
                    return;
                }

                this.projectionPlaneType = value;
                this.OnPropertyChanged("ProjectionPlaneType");
            }
        }

        public EnumSplineType SplineType
        {
            get
            {
                return this.splineType;
            }

            set
            {
                if (this.splineType == value)
                {
                    return;
                }

                this.splineType = value;
                this.OnPropertyChanged("SplineType");
            }
        }

        public EnumSideCode SideCode
        {
            get
            {
                return this.sideCode;
            }

            set
            {
                if (this.sideCode == value)
                {
                    return;
                }

                this.sideCode = value;
                this.OnPropertyChanged("SideCode");
            }
        }

        public bool SortProjectionPoints
        {
            get
            {
                return this.sortProjectionPoints;
            }

            set
            {
                if (this.sortProjectionPoints == value)
                {
                    return;
                }

                this.sortProjectionPoints = value;
                this.OnPropertyChanged("SortProjectionPoints");
            }
        }

        /// <summary>
        /// Exposed without a setter, so bindings keep the same collection instance and items are
        /// added and removed in place.
        /// </summary>
        public ObservableCollection<ProjectionPointConceptViewModel> LocationPoints
        {
            get
            {
                return this.locationPoints;
            }
        }

        public ObservableCollection<CurvePointConceptViewModel> ProjectionPoints
        {
            get
            {
                return this.projectionPoints;
            }
        }

        /// <summary>
        /// Selected entry of ProjectionPoints; the remove and edit commands for projection points
        /// act on it.
        /// </summary>
        public CurvePointConceptViewModel SelectedProjectionPoint
        {
            get
            {
                return this.selectedProjectionPoint;
            }

            set
            {
                if (this.selectedProjectionPoint == value)
                {
                    return;
                }

                this.selectedProjectionPoint = value;
                this.OnPropertyChanged("SelectedProjectionPoint");
            }
        }

        public ProjectionPointConceptViewModel SelectedLocationPoint
        {
            get
            {
                return this.selectedLocationPoint;
            }

            set
            {
                if (this.selectedLocationPoint == value)
                {
                    return;
                }

                this.selectedLocationPoint = value;
                this.OnPropertyChanged("SelectedLocationPoint");
            }
        }

        public ICommand AddLocationPointCommand { get; private set; }

        public ICommand RemoveLocationPointCommand { get; private set; }

        public ICommand EditLocationPointCommand { get; private set; }

        public ICommand AddProjectionPointCommand { get; private set; }

        public ICommand RemoveProjectionPointCommand { get; private set; }

        public ICommand EditProjectionPointCommand { get; private set; }

        /// <summary>
        /// Edit and remove for projection points are enabled only while one is selected.
        /// </summary>
        private bool CanEditProjectionPoint()
        {
            return this.selectedProjectionPoint != null;
        }

        /// <summary>
        /// The dialog is filled from the selection with CopyFrom. Only after OK are the dialog's
        /// values copied back into the selected entry, which keeps its place in the list instead of
        /// being replaced.
        /// </summary>
        private void EditProjectionPoint()
        {
            if (this.selectedProjectionPoint == null)
            {
                return;
            }

            var vm = this.dialogService.ShowDialog<CurvePointConceptViewModel>(x =>
            {
                x.Title = "Edit projection point";
                x.CopyFrom(this.selectedProjectionPoint);
            });

            if (vm.DialogResult != DialogResult.OK)
            {
                return;
            }

            this.selectedProjectionPoint.CopyFrom(vm);
        }

        private bool CanRemoveProjectionPoint()
        {
            return this.selectedProjectionPoint != null;
        }

        /// <summary>
        /// Removes the selected instance; ObservableCollection.Remove returns false and changes
        /// nothing if it is no longer in the list.
        /// </summary>
        private void RemoveProjectionPoint()
        {
            if (this.selectedProjectionPoint == null)
            {
                return;
            }

            this.projectionPoints.Remove(this.selectedProjectionPoint);
        }

        /// <summary>
        /// Asks the workspace for a name built from the prefix "ProjectionPoint" and pre-fills the
        /// dialog with it. On OK the dialog's own view model becomes the new list entry, so a
        /// cancelled dialog adds nothing.
        /// </summary>
        private void AddProjectionPoint()
        {
            var name = this.workspaceService.CurrentWorkspace.SuggestConceptName("ProjectionPoint");

            var vm = this.dialogService.ShowDialog<CurvePointConceptViewModel>(x => { x.Name = name; });
            if (vm.DialogResult != DialogResult.OK)
            {
                return;
            }

            this.projectionPoints.Add(vm);
        }

        private bool CanEditLocationPoint()
        {
            return this.SelectedLocationPoint != null;
        }

        /// <summary>
        /// Same flow as EditProjectionPoint, for location points. A ProjectionPointConceptViewModel
        /// dialog is filled from the selection, and its values are copied back only on OK.
        /// </summary>
        private void EditLocationPoint()
        {
            if (this.SelectedLocationPoint == null)
            {
                return;
            }

            var vm = this.dialogService.ShowDialog<ProjectionPointConceptViewModel>(x =>
            {
                x.Title = "Edit Location Point";
                x.CopyFrom(this.SelectedLocationPoint);
            });

            if (vm.DialogResult != DialogResult.OK)
            {
                return;
            }

            this.SelectedLocationPoint.CopyFrom(vm);
        }

        private bool CanRemoveLocationPoint()
        {
            return this.SelectedLocationPoint != null;
        }

        private void RemoveLocationPoint()
        {
            if (this.SelectedLocationPoint == null)
            {
                return;
            }

            this.locationPoints.Remove(this.SelectedLocationPoint);
        }

        /// <summary>
        /// Mirrors AddProjectionPoint, using the "LocationPoint" prefix and a
        /// ProjectionPointConceptViewModel dialog. Only an OK result adds the new item to
        /// LocationPoints.
        /// </summary>
        private void AddLocationPoint()
        {
            var name = this.workspaceService.CurrentWorkspace.SuggestConceptName("LocationPoint");

            var vm = this.dialogService.ShowDialog<ProjectionPointConceptViewModel>(
                x =>
                    {
                        x.Name = name;
                    });

            if (vm.DialogResult != DialogResult.OK)
            {
                return;
            }

            this.locationPoints.Add(vm);
        }
    }
}
