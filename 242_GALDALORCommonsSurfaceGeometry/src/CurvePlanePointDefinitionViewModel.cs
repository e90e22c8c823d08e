/*
 * Holds a curve and a plane chosen by the user and copies them into a CurvePlanePointDefinition.
 * The constructor takes one-time copies of the curves and planes in the current workspace for the
 * two selection lists. Curve and Plane notify on change. CreatePointDefinition gives the empty
 * target object that InitializePointDefinition fills.
 */
using System.Collections.ObjectModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using SurfaceGeometryConcepts;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class CurvePlanePointDefinitionViewModel : ViewModelBase, IPointDefinitionViewModel
    {
        private readonly IWorkspaceService workspaceService;
        private readonly ObservableCollection<CurveConcept> curves;
        private readonly ObservableCollection<PlaneObjectConcept> planes;
        private CurveConcept curve;
        private PlaneObjectConcept plane;
        
        public CurvePlanePointDefinitionViewModel(IWorkspaceService workspaceService)
        {
            this.workspaceService = workspaceService;
            var curves = workspaceService.CurrentWorkspace.GetDescendants<CurveConcept>(false);
            this.curves = new ObservableCollection<CurveConcept>(curves);
            var planes = workspaceService.CurrentWorkspace.GetDescendants<PlaneObjectConcept>(false);
            // Both lists are filled only here; nothing in this class adds to or removes from them
            // afterwards.
            this.planes = new ObservableCollection<PlaneObjectConcept>(planes);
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

        public PlaneObjectConcept Plane
        {
            get { return this.plane; }
            set
            {
                if (this.plane == value)
                {
                    return;
                }
                this.plane = value;
                RaisePropertyChanged("Plane");
            }
        }

        public ObservableCollection<PlaneObjectConcept> Planes
        {
            get { return this.planes; }
        }

        public string Condition
        {
            get
            {
                // Gives curveName/planeName, for example C1/P1. Either side is empty when nothing
                // is selected, so with neither chosen the result is just "/".
                return string.Format("{0}/{1}", curve != null ? curve.ScriptableName : string.Empty, plane != null ? plane.ScriptableName : string.Empty);
            }
        }

        public void CopyFrom(IPointDefinitionViewModel rhs)
        {
            // A view model of another type throws InvalidCastException. The fields are set
            // directly, so bound views are not told of the copied selections.
            var model = (CurvePlanePointDefinitionViewModel)rhs;
            this.curve = model.Curve;
            this.plane = model.Plane;
        }

        public PointDefinition CreatePointDefinition()
        {
            return new CurvePlanePointDefinition();
        }

        public void InitializePointDefinition(PointDefinition pointDefinition)
        {
            // Fails with InvalidCastException unless given the object from CreatePointDefinition
            // or another CurvePlanePointDefinition.
            var curvePlanePointDefinition = (CurvePlanePointDefinition)pointDefinition;
            curvePlanePointDefinition.Curve = Curve;
            curvePlanePointDefinition.Plane = Plane;
        }
    }
}
