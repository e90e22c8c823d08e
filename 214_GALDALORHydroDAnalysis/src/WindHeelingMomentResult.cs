using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using System.ComponentModel;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Represents the result of calculation wind heeling moment.
    /// </summary>
    public class WindHeelingMomentResult
    {
        private QuantityTypes.Angle angleOfRotation;

        private QuantityTypes.Torque heelingMoment;

        private QuantityTypes.Length centerOfLateralResistanceGlobalX;

        private QuantityTypes.Length centerOfLateralResistanceGlobalY;

        private QuantityTypes.Length centerOfLateralResistanceGlobalZ;

        private QuantityTypes.Length heelingArm;

        /// <summary>
        /// Initializes a new instance of the <see cref="WindHeelingMomentResult"/> class.
        /// </summary>
        public WindHeelingMomentResult()
        {
        }

        /// <summary>
        /// The load case results this result belongs to (left out of the results file, which holds it around this result).
        /// </summary>
        [Browsable(false)]
        [System.Text.Json.Serialization.JsonIgnore]
        public StabilityAnalysisLoadCaseResults ParentLoadCaseResult { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="WindHeelingMomentResult"/> class.
        /// </summary>
        /// <param name="r">The r.</param>
		public WindHeelingMomentResult(HeelingMomentResult r)
        {
            angleOfRotation = r.AngleOfRotation;
            heelingMoment = r.HeelingMoment;
            centerOfLateralResistanceGlobalX = r.CenterOfLateralResistanceGlobal.X;
            centerOfLateralResistanceGlobalY = r.CenterOfLateralResistanceGlobal.Y;
            centerOfLateralResistanceGlobalZ = r.CenterOfLateralResistanceGlobal.Z;
            heelingArm = r.HeelingArm;
        }

        /// <summary>
        /// Gets or sets the heeling angle.
        /// </summary>
        /// <value>
        /// The heeling angle.
        /// </value>
        [Description("H")]
        [TableColumnOrder(1)]
        public QuantityTypes.Angle AngleOfRotation
        {
            // TableColumnOrder fixes this as the first column in result tables, and the following
            // properties take positions 2 to 5. Renumbering any of them reorders the displayed
            // table.
            get
            {
                return this.angleOfRotation;
            }
            set
            {
                this.angleOfRotation = value;
            }
        }

        /// <summary>
        /// Gets or sets the heeling moment.
        /// </summary>
        /// <value>
        /// The heeling moment.
        /// </value>
        [TableColumnOrder(2)]
        public QuantityTypes.Torque HeelingMoment
        {
            // The heeling moment is a Torque quantity, so its unit comes with the value rather
            // than being assumed by the table.
            get
            {
                return this.heelingMoment;
            }
            set
            {
                this.heelingMoment = value;
            }
        }

        /// <summary>
        /// Gets or sets the center of lateral resistance  x global.
        /// </summary>
        /// <value>
        /// The center of lateral resistance  x global.
        /// </value>
        [TableColumnOrder(3)]
        public QuantityTypes.Length CenterOfLateralResistanceGlobalX
        {
            // The three lateral resistance coordinates are given in the global frame, as separate
            // Length columns 3, 4 and 5, and they keep the X, Y, Z order.
            get
            {
                return this.centerOfLateralResistanceGlobalX;
            }
            set
            {
                this.centerOfLateralResistanceGlobalX = value;
            }
        }

        /// <summary>
        /// Gets or sets the center of lateral resistance Y global.
        /// </summary>
        /// <value>
        /// The center of lateral resistance Y global.
        /// </value>
        [TableColumnOrder(4)]
        public QuantityTypes.Length CenterOfLateralResistanceGlobalY
        {
            get
            {
                return this.centerOfLateralResistanceGlobalY;
            }
            set
            {
                this.centerOfLateralResistanceGlobalY = value;
            }
        }

        /// <summary>
        /// Gets or sets the center of lateral resistance global z.
        /// </summary>
        /// <value>
        /// The center of lateral resistance global z.
        /// </value>
        [TableColumnOrder(5)]
        public QuantityTypes.Length CenterOfLateralResistanceGlobalZ
        {
            get
            {
                return this.centerOfLateralResistanceGlobalZ;
            }
            set
            {
                this.centerOfLateralResistanceGlobalZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the heeling arm.
        /// </summary>
        /// <value>
        /// The heeling arm.
        /// </value>
        public QuantityTypes.Length HeelingArm
        {
            // HeelingArm carries no TableColumnOrder, so its position in result tables is not
            // fixed by these attributes, unlike columns 1 to 5.
            get
            {
                return this.heelingArm;
            }
            set
            {
                this.heelingArm = value;
            }
        }
    }
}
