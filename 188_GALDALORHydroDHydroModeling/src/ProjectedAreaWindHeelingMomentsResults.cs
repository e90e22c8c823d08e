/*
 * Read-only view of a projected-area wind heeling moments calculation for display. Every getter
 * reads through the private ProjectedAreaWindHeelingMoments property, which only the constructor
 * sets, so values reflect the source at the time of reading. The nullable quantities are passed on
 * unchanged, so a null in the source reaches the caller as null. LoadingCondition is the only
 * getter that changes the shape of the value, turning an optional condition into its Name.
 * XmlIgnore and Browsable(false) keep every property out of XML serialization and the property
 * grid.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
	/// <summary>Holds results from wind heeling moment calculation on projected area</summary>
	public class ProjectedAreaWindHeelingMomentsResults
	{
		/// <summary>
		/// The argument is not checked for null, so a null shows up only as a
		/// NullReferenceException when a property is read.
		/// </summary>
		public ProjectedAreaWindHeelingMomentsResults(ProjectedAreaWindHeelingMoments projectedAreaWindHeelingMoments)
        {
            ProjectedAreaWindHeelingMoments = projectedAreaWindHeelingMoments;
        }

        /// <summary>Gets the loading condition.</summary>
        [XmlIgnore]
        [Browsable(false)]
        public string LoadingCondition
        {
            get 
            {
                // LoadingCondition is a nullable value, and reading .Value while it is empty would
                // throw InvalidOperationException, so the empty case returns null first.
                if (!ProjectedAreaWindHeelingMoments.LoadingCondition.HasValue)
                    return null;

                // If a condition is set, only its Name is exposed, which keeps the column a simple
                // string.
                return ProjectedAreaWindHeelingMoments.LoadingCondition.Value.Name;
            }
        }
        
        /// <summary>
        /// The Description gives the short label Azimuth. Unlike the moment and arm, this angle is
        /// not nullable and always has a value.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("Azimuth")]
        public Angle RotationAxisAzimuthAngle
        {
            get
            {
                return ProjectedAreaWindHeelingMoments.RotationAxisAzimuthAngle;
            }
        }

        /// <summary>
        /// Labelled Heel through Description. It is a plain Angle, passed through with no
        /// conversion.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("Heel")]
        public Angle RotationAngle
        {
            get
            {
                return ProjectedAreaWindHeelingMoments.RotationAngle;
            }
        }

        /// <summary>Gets the calculator status.</summary>
        [XmlIgnore]
        [Browsable(false)]
        public string CalculatorStatus
        {
            // The status text is passed through as is, including null.
            get
            {
                return ProjectedAreaWindHeelingMoments.CalculatorStatus;
            }
        }

        /// <summary>Gets the wind heeling moment.</summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("Moment")]
        public Torque? WindHeelingMoment
        {
            // Null in the source stays null here, so callers must handle a missing moment.
            get
            {
                return ProjectedAreaWindHeelingMoments.WindHeelingMoment;
            }
        }

        /// <summary>Gets the wind heeling arm.</summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("Arm")]
        public Length? WindHeelingArm
        {
            // Labelled Arm through Description. Like the moment, it is nullable and passed through
            // unchanged.
            get
            {
                return ProjectedAreaWindHeelingMoments.WindHeelingArm;
            }
        }

        /// <summary>
        /// Passed through from the source as a nullable Length.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length? CalculatorVerticalDistanceToLateralCenterOfResistance
        {
            get
            {
                return ProjectedAreaWindHeelingMoments.CalculatorVerticalDistanceToLateralCenterOfResistance;
    }
        }

        /// <summary>
        /// Nullable Mass read straight from the source. Null stays null.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Mass? CalculatorDisplacement
        {
            get
            {
                return ProjectedAreaWindHeelingMoments.CalculatorDisplacement;
            }
        }

        /// <summary>
        /// Nullable gravity read straight from the source, with no default value supplied.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Acceleration? CalculatorGravity
        {
            get
            {
                return ProjectedAreaWindHeelingMoments.CalculatorGravity;
            }
        }

        /// <summary>Gets the wind heeling projected area above.</summary>
        [XmlIgnore]
        [Browsable(false)]
        public Area? ProjectedAreaAbove
        {
            // Projected area above, passed through as a nullable Area.
            get
            {
                return ProjectedAreaWindHeelingMoments.ProjectedAreaAbove;
            }
        }

        /// <summary>Gets the wind heeling P area above center x.</summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length? ProjectedAreaAboveCenterX
        {
            // The three local centre coordinates of the area above each read their own source
            // property, so each can be null on its own.
            get
            {
                return ProjectedAreaWindHeelingMoments.ProjectedAreaAboveCenterX;
            }
        }

        /// <summary>Gets the wind heeling P area above center y.</summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length? ProjectedAreaAboveCenterY
        {
            get
            {
                return ProjectedAreaWindHeelingMoments.ProjectedAreaAboveCenterY;
            }
        }

        /// <summary>Gets the wind heeling P area above center z.</summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length? ProjectedAreaAboveCenterZ
        {
            get { return ProjectedAreaWindHeelingMoments.ProjectedAreaAboveCenterZ; }
        }

        /// <summary>Gets the wind heeling P area above center x.</summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length? ProjectedAreaAboveCenterGlobalX
        {
            // Reads ProjectedAreaAboveCenterGlobalX from the source, which is a separate value
            // from ProjectedAreaAboveCenterX.
            get
            {
                return ProjectedAreaWindHeelingMoments.ProjectedAreaAboveCenterGlobalX;
            }
        }

        /// <summary>Gets the wind heeling P area above center y.</summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length? ProjectedAreaAboveCenterGlobalY
        {
            get
            {
                return ProjectedAreaWindHeelingMoments.ProjectedAreaAboveCenterGlobalY;
            }
        }

        /// <summary>
        /// Global Z of the area above, read the same way as the global X and Y.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length? ProjectedAreaAboveCenterGlobalZ
        {
            get { return ProjectedAreaWindHeelingMoments.ProjectedAreaAboveCenterGlobalZ; }
        }

        /// <summary>Gets the wind heeling projected area below.</summary>
        [XmlIgnore]
        [Browsable(false)]
        public Area? ProjectedAreaBelow
        {
            // Projected area below, passed through as a nullable Area, just like the area above.
            get
            {
                return ProjectedAreaWindHeelingMoments.ProjectedAreaBelow;
            }
        }

        /// <summary>Gets the wind heeling P area below center x.</summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length? ProjectedAreaBelowCenterX
        {
            // The local centre coordinates of the area below follow the same pattern as those of
            // the area above, one nullable source property each.
            get
            {
                return ProjectedAreaWindHeelingMoments.ProjectedAreaBelowCenterX;
            }
        }

        /// <summary>Gets the wind heeling P area below center y.</summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length? ProjectedAreaBelowCenterY
        {
            get
            {
                return ProjectedAreaWindHeelingMoments.ProjectedAreaBelowCenterY;
            }
        }

        /// <summary>Gets the wind heeling P area below center z.</summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length? ProjectedAreaBelowCenterZ
        {
            get { return ProjectedAreaWindHeelingMoments.ProjectedAreaBelowCenterZ; }
        }

        /// <summary>Gets the wind heeling P area below center x.</summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length? ProjectedAreaBelowCenterGlobalX
        {
            // Reads the Global counterpart of ProjectedAreaBelowCenterX from the source.
            get
            {
                return ProjectedAreaWindHeelingMoments.ProjectedAreaBelowCenterGlobalX;
            }
        }

        /// <summary>Gets the wind heeling P area below center y.</summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length? ProjectedAreaBelowCenterGlobalY
        {
            get
            {
                return ProjectedAreaWindHeelingMoments.ProjectedAreaBelowCenterGlobalY;
            }
        }

        /// <summary>
        /// Global Z of the area below, read the same way as the global X and Y.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length? ProjectedAreaBelowCenterGlobalZ
        {
            get
            {
                return ProjectedAreaWindHeelingMoments.ProjectedAreaBelowCenterGlobalZ;
            }
        }

        /// <summary>
        /// Private, and assigned only in the constructor, so the source cannot be swapped from
        /// outside once the view exists.
        /// </summary>
        private ProjectedAreaWindHeelingMoments ProjectedAreaWindHeelingMoments { get; set; }
    }
}
