/*
 * Holds a curve, a point reference type and an index, and copies them into a
 * CurvePointIndexPointDefinition. The curve list is a one-time copy of the current workspace's
 * curves. Curve, PointType and Index notify bound views when they change. CreatePointDefinition
 * yields the empty target that InitializePointDefinition fills, where PointType is stored as the
 * definition's ReferenceType.
 */
using System;
using System.Collections.ObjectModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class CurvePointIndexPointDefinitionViewModel : ViewModelBase, IPointDefinitionViewModel
    {
        private readonly IWorkspaceService workspaceService;
        private readonly ObservableCollection<CurveConcept> curves;
        private CurveConcept curve;
        private EnumPointIndexReferenceType pointType;
        /// <summary>
        /// Starts at 1. The Index setter accepts any int, including zero or negative values,
        /// without checks.
        /// </summary>
        private int index = 1;

        public CurvePointIndexPointDefinitionViewModel(IWorkspaceService workspaceService)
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

        public int Index
        {
            get
            {
                return this.index;
            }
            set
            {
                if (this.index == value)
                {
                    return;
                }
                this.index = value;
                RaisePropertyChanged("Index");
            }
        }

        public EnumPointIndexReferenceType PointType
        {
            get
            {
                return this.pointType;
            }
            set
            {
                if (this.pointType == value)
                {
                    return;
                }
                this.pointType = value;
                RaisePropertyChanged("PointType");
            }
        }

        public string Condition
        {
            get
            {
                // Gives curveName/pointType/index, for example C1/<type name>/1 with the default
                // index. The curve part is empty when no curve is selected.
                return string.Format("{0}/{1}/{2}", curve != null ? curve.ScriptableName : string.Empty, pointType, index);
            }
        }

        public void CopyFrom(IPointDefinitionViewModel rhs)
        {
            // Throws InvalidCastException for another view model type. Fields are written
            // directly, so Curve, PointType and Index raise no change notifications here.
            var model = (CurvePointIndexPointDefinitionViewModel)rhs;
            this.curve = model.Curve;
            this.pointType = model.PointType;
            this.index = model.Index;
        }

        public PointDefinition CreatePointDefinition()
        {
            return new CurvePointIndexPointDefinition();
        }

        public void InitializePointDefinition(PointDefinition pointDefinition)
        {
            // Throws InvalidCastException unless given a CurvePointIndexPointDefinition.
            var curvePointDefinition = (CurvePointIndexPointDefinition)pointDefinition;
            curvePointDefinition.Curve = Curve;
            curvePointDefinition.ReferenceType = PointType;
            curvePointDefinition.Index = Index;
        }
    }
}
