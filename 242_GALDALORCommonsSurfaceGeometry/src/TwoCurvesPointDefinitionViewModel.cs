/*
 * Holds two curve selections plus an axis type, an AxisAsign and an axis value, and transfers them
 * into a TwoCurvesPointDefinition. Curve1 and Curve2 are both picked from the same one-time copy
 * of the workspace's curves. Every property notifies bound views only on a real change, with
 * AxisValue compared within 0.0001. CreatePointDefinition gives the empty target that
 * InitializePointDefinition fills, wrapping AxisValue in a LengthParameter.
 */
using System;
using System.Collections.ObjectModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class TwoCurvesPointDefinitionViewModel : ViewModelBase, IPointDefinitionViewModel
    {
        /// <summary>
        /// With AxisValue at 3.0, assigning 3.00005 is ignored, while assigning 3.0002 is stored
        /// and notified.
        /// </summary>
        private const double Epsilon = 0.0001;
        private readonly IWorkspaceService workspaceService;
        private readonly ObservableCollection<CurveConcept> curves;
        private double axisValue;
        private EnumIntersectPlane axisType;
        private EnumIntersectAsign axisAsign;
        private CurveConcept curve1;
        private CurveConcept curve2;

        public TwoCurvesPointDefinitionViewModel(IWorkspaceService workspaceService)
        {
            this.workspaceService = workspaceService;
            var curves = workspaceService.CurrentWorkspace.GetDescendants<CurveConcept>(false);
            // Curve1 and Curve2 share this list; nothing here prevents choosing the same curve for
            // both.
            this.curves = new ObservableCollection<CurveConcept>(curves);
        }

        public string Condition
        {
            get
            {
                // Only the two curve names appear, for example C1/C2. The axis settings are left
                // out, and an unselected curve gives an empty side.
                return string.Format("{0}/{1}", curve1 != null ? curve1.ScriptableName : string.Empty, curve2 != null ? curve2.ScriptableName : string.Empty);
            }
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

        public CurveConcept Curve1
        {
            get
            {
                return this.curve1;
            }
            set
            {
                if (this.curve1 == value)
                {
                    return;
                }
                this.curve1 = value;
                RaisePropertyChanged("Curve1");
            }
        }

        public CurveConcept Curve2
        {
            get
            {
                return this.curve2;
            }
            set
            {
                if (this.curve2 == value)
                {
                    return;
                }
                this.curve2 = value;
                RaisePropertyChanged("Curve2");
            }
        }

        public ObservableCollection<CurveConcept> Curves
        {
            get { return this.curves; }
        }

        public void CopyFrom(IPointDefinitionViewModel rhs)
        {
            // Throws InvalidCastException for another type. All five values go straight into
            // fields, so no change notifications are raised for the copy.
            var model = (TwoCurvesPointDefinitionViewModel)rhs;
            this.curve1 = model.Curve1;
            this.curve2 = model.Curve2;
            this.axisType = model.AxisType;
            this.axisValue = model.AxisValue;
            this.axisAsign = model.AxisAsign;
        }

        public PointDefinition CreatePointDefinition()
        {
            return new TwoCurvesPointDefinition();
        }

        public void InitializePointDefinition(PointDefinition pointDefinition)
        {
            // Precondition: the argument must be a TwoCurvesPointDefinition, as returned by
            // CreatePointDefinition; any other subtype fails the cast.
            var twoCurvesPointDefinition = (TwoCurvesPointDefinition)pointDefinition;
            twoCurvesPointDefinition.Curve1 = Curve1;
            twoCurvesPointDefinition.Curve2 = Curve2;
            twoCurvesPointDefinition.AxisType = AxisType;
            // A new LengthParameter is built from the raw double on each call.
            twoCurvesPointDefinition.AxisValue = new LengthParameter(AxisValue);
            twoCurvesPointDefinition.AxisAsign = AxisAsign;
        }
    }
}
