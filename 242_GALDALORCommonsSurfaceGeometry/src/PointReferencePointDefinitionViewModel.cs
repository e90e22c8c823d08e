/*
 * Holds a selected point and a curve, and copies both into a PointReferencePointDefinition. The
 * constructor copies the workspace's curves and points into Curves and Points. Curve and Point
 * notify bound views on change. CreatePointDefinition supplies the empty target that
 * InitializePointDefinition fills.
 */
using System.Collections.ObjectModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Refers to an existing point; the point list is filled from the current workspace.
    /// </summary>
    public class PointReferencePointDefinitionViewModel : ViewModelBase, IPointDefinitionViewModel
    {
        private readonly IWorkspaceService workspaceService;
        private readonly ObservableCollection<CurveConcept> curves;
        private readonly ObservableCollection<PointConcept> points;
        private CurveConcept curve;
        private PointConcept point;

        public PointReferencePointDefinitionViewModel(IWorkspaceService workspaceService)
        {
            this.workspaceService = workspaceService;
            var curves = workspaceService.CurrentWorkspace.GetDescendants<CurveConcept>(false);
            // Both lists are built once in the constructor; nothing in this class updates them
            // later.
            this.curves = new ObservableCollection<CurveConcept>(curves);
            // Filled with the points of the current workspace.
            this.points = new ObservableCollection<PointConcept>(workspaceService.CurrentWorkspace.GetDescendants<PointConcept>(false));
        }
        
        public CurveConcept Curve
        {
            get { return this.curve; }
            set
            {
                if (this.curve == value)
                {
                    return;
                }
                this.curve = value;
                RaisePropertyChanged("Curve");
            }
        }

        public ObservableCollection<CurveConcept> Curves
        {
            get { return this.curves; }
        }

        public PointConcept Point
        {
            get
            {
                return this.point;
            }
            set
            {
                if (this.point == value)
                {
                    return;
                }
                this.point = value;
                RaisePropertyChanged("Point");
            }
        }

        public ObservableCollection<PointConcept> Points
        {
            get { return this.points; }
        }
        

        public string Condition
        {
            get
            {
                // Only the selected point's ScriptableName appears, for example P1. The curve is
                // left out, and when no point is selected the result is an empty string.
                return string.Format("{0}", point != null ? point.ScriptableName : string.Empty);
            }
        }

        public void CopyFrom(IPointDefinitionViewModel rhs)
        {
            // Throws InvalidCastException for any other type. It reads the source's private point
            // field directly, and both values are assigned to fields, so no change notifications
            // are raised.
            var model = (PointReferencePointDefinitionViewModel)rhs;
            this.curve = model.Curve;
            this.point = model.point;
        }

        public PointDefinition CreatePointDefinition()
        {
            return new PointReferencePointDefinition();
        }

        public void InitializePointDefinition(PointDefinition pointDefinition)
        {
            // The cast fails unless the argument is a PointReferencePointDefinition. Curve and
            // Point are passed through as they are, including when either is null.
            var curvePointDefinition = (PointReferencePointDefinition)pointDefinition;
            curvePointDefinition.Curve = Curve;
            curvePointDefinition.Point = Point;
        }
    }
}
