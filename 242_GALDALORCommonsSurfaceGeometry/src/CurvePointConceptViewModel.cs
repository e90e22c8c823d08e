/*
 * Backs the projection point dialog of a curve. It holds a name, in and out angle codes and
 * values, in and out round codes, a round radius, and a point definition whose kind the user
 * picks. Picking a PointDefinitionType replaces PointDefinition with a view model of the matching
 * class from the view model factory and updates the short label for that kind. Building and
 * initializing a PointDefinition model object, and the Condition text, are all handed to the
 * current point-definition view model. CopyFrom lets the curve dialog fill an edit dialog from a
 * list entry and later copy the result back.
 */
using System;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.Commons.PresentationCore;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class CurvePointConceptViewModel : DialogViewModel
    {
        /// <summary>
        /// Tolerance for AngleIn, AngleOut and RoundRadius. With RoundRadius at 2.5, setting
        /// 2.50005 is ignored, while 2.501 is stored and notified.
        /// </summary>
        private const double Epsilon = 0.0001;

        /// <summary>
        /// Supplies a point-definition view model each time the definition type changes.
        /// </summary>
        private readonly IViewModelFactory viewModelFactory;
        
        private string name;
        private EnumAngleCode angleInCode;
        private EnumAngleCode angleOutCode;
        private double angleIn;
        private double angleOut;
        private EnumRoundCode roundInCode;
        private EnumRoundCode roundOutCode;
        private double roundRadius;

        /// <summary>
        /// Holds the enum's default value until set; the constructor builds a matching definition
        /// for it.
        /// </summary>
        private PointDefinitionType pointDefinitionType;

        /// <summary>
        /// Current per-type editor; it is swapped for another instance whenever the type changes.
        /// </summary>
        private IPointDefinitionViewModel pointDefinition;

        public CurvePointConceptViewModel(IViewModelFactory viewModelFactory)
            : base(false)
        {
            this.viewModelFactory = viewModelFactory;
            this.Title = "Add Projection Point";
            this.Width = 400;
            this.Height = 550;
            this.MinWidth = 200;
            this.MinHeight = 400;

            // Runs the type switch once for the default type so that PointDefinition is filled
            // before the dialog is used. This works provided the default is one of the switch
            // cases; otherwise PointDefinition stays null.
            this.OnPointDefinitionTypeChanged(this.PointDefinitionType);
        }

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

        public PointDefinitionType PointDefinitionType
        {
            get
            {
                return this.pointDefinitionType;
            }

            // Both notifications go out before the new definition is built, and the new
            // PointDefinition then raises its own change from its setter. Whatever was entered in
            // the previous definition is dropped with it.
            set
            {
                if (this.pointDefinitionType == value)
                {
                    return;
                }

                this.pointDefinitionType = value;
                this.OnPropertyChanged("PointDefinitionType");
                this.OnPropertyChanged("PointDefinitionTypeShortDescription");
                this.OnPointDefinitionTypeChanged(value);
            }
        }

        /// <summary>
        /// Computed from the type on each read and has no field of its own, which is why the type
        /// setter raises a change for it too.
        /// </summary>
        public string PointDefinitionTypeShortDescription
        {
            get
            {
                return this.GetShortDescriptionOfPointDefinition(this.pointDefinitionType);
            }
        }

        public IPointDefinitionViewModel PointDefinition
        {
            get
            {
                return this.pointDefinition;
            }

            set
            {
                if (this.pointDefinition == value)
                {
                    return;
                }

                this.pointDefinition = value;
                this.OnPropertyChanged("PointDefinition");
            }
        }

        public EnumAngleCode AngleInCode
        {
            get
            {
                return this.angleInCode;
            }

            set
            {
                if (this.angleInCode == value)
                {
                    return;
                }

                this.angleInCode = value;
                this.OnPropertyChanged("AngleInCode");
            }
        }

        public double AngleIn
        {
            get
            {
                return this.angleIn;
            }

            set
            {
                if (Math.Abs(this.angleIn - value) < Epsilon)
                {
                    return;
                }

                this.angleIn = value;
                this.OnPropertyChanged("AngleIn");
            }
        }

        /// <summary>
        /// Returns empty instead of throwing while no definition exists.
        /// </summary>
        public string Condition
        {
            get
            {
                if (this.PointDefinition == null)
                {
                    return string.Empty;
                }

                return this.PointDefinition.Condition;
            }
        }

        public double AngleOut
        {
            get
            {
                return this.angleOut;
            }

            set
            {
                if (Math.Abs(this.angleOut - value) < Epsilon)
                {
                    return;
                }

                this.angleOut = value;
                this.OnPropertyChanged("AngleOut");
            }
        }

        public EnumAngleCode AngleOutCode
        {
            get
            {
                return this.angleOutCode;
            }

            set
            {
                if (this.angleOutCode == value)
                {
                    return;
                }

                this.angleOutCode = value;
                this.OnPropertyChanged("AngleOutCode");
            }
        }

        public EnumRoundCode RoundInCode
        {
            get
            {
                return this.roundInCode;
            }

            set
            {
                if (this.roundInCode == value)
                {
                    return;
                }

                this.roundInCode = value;
                this.OnPropertyChanged("RoundInCode");
            }
        }

        public EnumRoundCode RoundOutCode
        {
            get
            {
                return this.roundOutCode;
            }

            set
            {
                if (this.roundOutCode == value)
                {
                    return;
                }

                this.roundOutCode = value;
                this.OnPropertyChanged("RoundOutCode");
            }
        }

        public double RoundRadius
        {
            get
            {
                return this.roundRadius;
            }

            set
            {
                if (Math.Abs(this.roundRadius - value) < Epsilon)
                {
                    return;
                }

                this.roundRadius = value;
                this.OnPropertyChanged("RoundRadius");
            }
        }

        /// <summary>
        /// Scalar values go through the setters, so a change is raised only for values that
        /// actually differ, with the angles and the radius compared against the tolerance. The type
        /// and the definition are written straight to their fields. Neither raises a notification
        /// nor runs OnPointDefinitionTypeChanged, and the same definition object ends up referenced
        /// by both view models.
        /// </summary>
        public void CopyFrom(CurvePointConceptViewModel rhs)
        {
            this.Name = rhs.Name;
            this.AngleInCode = rhs.AngleInCode;
            this.AngleIn = rhs.AngleIn;
            this.AngleOutCode = rhs.AngleOutCode;
            this.AngleOut = rhs.AngleOut;
            this.RoundInCode = rhs.RoundInCode;
            this.RoundOutCode = rhs.RoundOutCode;
            this.RoundRadius = rhs.RoundRadius;
            this.pointDefinitionType = rhs.pointDefinitionType;
            this.pointDefinition = rhs.pointDefinition;
        }

        /// <summary>
        /// Throws NullReferenceException if PointDefinition is null; otherwise the definition view
        /// model decides which model type is built.
        /// </summary>
        public PointDefinition CreatePointDefinition()
        {
            return this.PointDefinition.CreatePointDefinition();
        }

        /// <summary>
        /// Forwards pd to the current definition view model; the coordinate variant ignores it.
        /// </summary>
        public void InitializePointDefinition(PointDefinition pd)
        {
            this.PointDefinition.InitializePointDefinition(pd);
        }

        /// <summary>
        /// Maps each listed enum value to its view model class and asks the factory for an
        /// instance. A value not listed leaves the current PointDefinition untouched.
        /// </summary>
        private void OnPointDefinitionTypeChanged(PointDefinitionType newValue)
        {
            switch (newValue)
            {
                case PointDefinitionType.CoordinatePointDefinition:
                    this.PointDefinition = this.viewModelFactory.CreateViewModel<CoordinatePointDefinitionViewModel>();
                    break;
                case PointDefinitionType.CurveAxisPointDefinition:
                    this.PointDefinition = this.viewModelFactory.CreateViewModel<CurveAxisPointDefinitionViewModel>();
                    break;
                case PointDefinitionType.CurvePlanePointDefinition:
                    this.PointDefinition = this.viewModelFactory.CreateViewModel<CurvePlanePointDefinitionViewModel>();
                    break;
                case PointDefinitionType.CurvePointDefinition:
                    this.PointDefinition = this.viewModelFactory.CreateViewModel<CurvePointDefinitionViewModel>();
                    break;
                case PointDefinitionType.CurvePointIndexPointDefinition:
                    this.PointDefinition = this.viewModelFactory.CreateViewModel<CurvePointIndexPointDefinitionViewModel>();
                    break;
                case PointDefinitionType.PointReferencePointDefinition:
                    this.PointDefinition = this.viewModelFactory.CreateViewModel<PointReferencePointDefinitionViewModel>();
                    break;
                case PointDefinitionType.TwoCurvesPointDefinition:
                    this.PointDefinition = this.viewModelFactory.CreateViewModel<TwoCurvesPointDefinitionViewModel>();
                    break;
            }
        }

        /// <summary>
        /// For example, CurveAxisPointDefinition yields "Curve/Axis", and any value not listed
        /// yields an empty string.
        /// </summary>
        private string GetShortDescriptionOfPointDefinition(PointDefinitionType type)
        {
            string shortDescription = string.Empty;
            switch (type)
            {
                case PointDefinitionType.CoordinatePointDefinition:
                    shortDescription = "XYZ";
                    break;
                case PointDefinitionType.CurveAxisPointDefinition:
                    shortDescription = "Curve/Axis";
                    break;
                case PointDefinitionType.CurvePlanePointDefinition:
                    shortDescription = "Curve/Plane";
                    break;
                case PointDefinitionType.CurvePointDefinition:
                    shortDescription = "Curve";
                    break;
                case PointDefinitionType.CurvePointIndexPointDefinition:
                    shortDescription = "Curve/DP/n";
                    break;
                case PointDefinitionType.PointReferencePointDefinition:
                    shortDescription = "Point";
                    break;
                case PointDefinitionType.TwoCurvesPointDefinition:
                    shortDescription = "Curve/Curve";
                    break;
            }

            return shortDescription;
        }
    }
}
