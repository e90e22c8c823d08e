/*
 * Holds a single curve selection and copies it into a CurvePointDefinition. The curve list is a
 * copy of the current workspace's curves taken in the constructor, and Curve notifies bound views
 * when it changes.
 */
using System.Collections.ObjectModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class CurvePointDefinitionViewModel : ViewModelBase, IPointDefinitionViewModel
    {
        private readonly IWorkspaceService workspaceService;
        private readonly ObservableCollection<CurveConcept> curves;
        private CurveConcept curve;
        
        public CurvePointDefinitionViewModel(IWorkspaceService workspaceService)
        {
            this.workspaceService = workspaceService;
            var curves = workspaceService.CurrentWorkspace.GetDescendants<CurveConcept>(false);
            this.curves = new ObservableCollection<CurveConcept>(curves);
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

        public string Condition
        {
            get
            {
                // Just the selected curve's ScriptableName, or an empty string when no curve is
                // chosen.
                return string.Format("{0}", curve != null ? curve.ScriptableName : string.Empty);
            }
        }

        public void CopyFrom(IPointDefinitionViewModel rhs)
        {
            // Throws InvalidCastException for any other view model type. It assigns the field
            // directly, so no Curve change notification is raised.
            var model = (CurvePointDefinitionViewModel)rhs;
            this.curve = model.Curve;
        }

        public PointDefinition CreatePointDefinition()
        {
            return new CurvePointDefinition();
        }

        /// <summary>
        /// Precondition: pointDefinition must be a CurvePointDefinition, as CreatePointDefinition
        /// returns; otherwise the cast throws.
        /// </summary>
        public void InitializePointDefinition(PointDefinition pointDefinition)
        {
            ((CurvePointDefinition)pointDefinition).Curve = Curve;
        }
    }
}
