/*
 * Holds the user's choices for a point placed on a curve at a given axis value, and turns them
 * into a CurveAxisPointDefinition. The constructor copies the current workspace's curves into
 * Curves for selection. Curve, AxisType, AxisAsign and AxisValue are bindable and raise change
 * notifications only when the value really changes. CreatePointDefinition supplies an empty
 * definition of the matching type, and InitializePointDefinition copies the four selections into
 * it, wrapping the axis value in a LengthParameter.
 */
using System;
using System.Collections.ObjectModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class CurveAxisPointDefinitionViewModel : ViewModelBase, IPointDefinitionViewModel
    {
        /// <summary>
        /// Tolerance for AxisValue: a new value within 0.0001 of the stored one is dropped, so with
        /// 2.0 stored, assigning 2.00005 leaves 2.0 in place and raises nothing.
        /// </summary>
        private const double Epsilon = 0.0001;
        private readonly IWorkspaceService workspaceService;
        private readonly ObservableCollection<CurveConcept> curves;
        private double axisValue;
        private EnumIntersectPlane axisType;
        private EnumIntersectAsign axisAsign;
        private CurveConcept curve;

        public CurveAxisPointDefinitionViewModel(IWorkspaceService workspaceService)
        {
            this.workspaceService = workspaceService;
            var curves = workspaceService.CurrentWorkspace.GetDescendants<CurveConcept>(false);
            // The list is filled once here; nothing in this class refreshes it when the workspace
            // changes later.
            this.curves = new ObservableCollection<CurveConcept>(curves);
        }
        
        public EnumIntersectPlane AxisType
        {
            get { return this.axisType; }
            set
            {
                if (this.axisType == value)
                {
                    return;
                }
                this.axisType = value;
                RaisePropertyChanged("AxisType");
            }
        }

        public double AxisValue
        {
            get { return this.axisValue; }
            set
            {
                if (Math.Abs(this.axisValue - value) < Epsilon)
                {
                    return;
                }
                this.axisValue = value;
                RaisePropertyChanged("AxisValue");
            }
        }

        public EnumIntersectAsign AxisAsign
        {
            get { return this.axisAsign; }
            set
            {
                if (this.axisAsign == value)
                {
                    return;
                }
                this.axisAsign = value;
                RaisePropertyChanged("AxisAsign");
            }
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
                // Produces text such as C1/<axis type name>=2.5 for a curve named C1. With no
                // curve, the part before the slash is empty. The number is formatted with the
                // current culture, and AxisAsign is not included.
                return string.Format("{0}/{1}={2}", curve != null ? curve.ScriptableName : string.Empty, axisType, axisValue);
            }
        }

        public void CopyFrom(IPointDefinitionViewModel rhs)
        {
            // Throws InvalidCastException for another view model type. It writes the backing
            // fields directly, so no change notifications are raised for the copied values.
            var model = (CurveAxisPointDefinitionViewModel)rhs;
            this.curve = model.Curve;
            this.axisType = model.AxisType;
            this.axisAsign = model.AxisAsign;
            this.axisValue = model.AxisValue;
        }

        public PointDefinition CreatePointDefinition()
        {
            return new CurveAxisPointDefinition();
        }

        public void InitializePointDefinition(PointDefinition pointDefinition)
        {
            var curveAxisPointDefinition = (CurveAxisPointDefinition)pointDefinition;
            curveAxisPointDefinition.Curve = Curve;
            curveAxisPointDefinition.AxisType = AxisType;
            curveAxisPointDefinition.AxisAsign = AxisAsign;
            curveAxisPointDefinition.AxisValue = new LengthParameter(AxisValue);
        }
    }
}
