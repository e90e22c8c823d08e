using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// A tool to generate hydrostatic parameters as a function of heel, trim, yaw, etc. 
    /// </summary>
    public abstract partial class HydrostaticsSampler
    {
        #region ENUMS

        /// <summary>
        /// The choice of method trades convergence against smoothness of the sampled curves, as
        /// each member's summary describes.
        /// </summary>
        public enum BalanceMethod
        {
            /// <summary>
            /// Solves the static equation of balance given as (m * g) + (ρ * g * BG) = 0 where m is the mass of the vessel, 
            /// g is the gravitational acceleration, ρ is the fluid's density, B is the position of the center of buoyancy and 
            /// G is the position of the center of gravity. The last part of this equation can be rewritten as cross product 
            /// of the position difference times force, which means that there is no torque component around the BG axis, 
            /// <i>assuming that it is close the the vertical,</i> i.e., if the force is aligned with gravity.
            /// </summary>
            SolveStaticEquationOfBalance,

            /// <summary>
            /// This method ensures an unconstrained energy minimization. Use more convergent and less smooth.
            /// </summary>
            MinimizeHydrostaticPotential,

            /// <summary>
            /// Solves the dynamic energy minimization problem, i.e., minimizes the hydrostatic potential,
            /// while maintaining the conservation of the rigid body vessel. Typically convergent and smooth (good
            /// for hydrostatic curves) but may require a more accurate initial guess for transversal-loaded vessels
            /// with extreme offsets.
            /// </summary>
            SolveConstrainedDynamicEquations
        }

        /// <summary>
        /// This decides which axis the angle of balance is measured about. It matters mainly for
        /// irregular hulls, where the two options can classify the same state differently.
        /// </summary>
        public enum BalanceAxisSelectionOptions
        {
            /// <summary>
            /// The rotation axis that defines the angle of balance will be chosen perpendicular to the z-axis
            /// of the local vessel system, but rotated the same way the vessel rotates. This is the traditional (and legacy)
            /// way to calculate angles of heel, trim and yaw; results are the same for regular vessels, however irregular
            /// shaped vessels could be recognized as completely different when sampling states.
            /// </summary>
            PerpendicularToLocalZ,

            /// <summary>
            /// The rotation axis that defines the angle of balance will be chosen perpendicular to the global z-axis regardless
            /// of the current rotation of the vessel. This is the traditional option for vessels with heel variation from 0 to +/-90 deg.
            /// For the same reason, this is the best option to sample irregular vessels with extreme projections.
            /// </summary>
            PerpendicularToGlobalZ
        }

        #endregion ENUMS

        #region CLASSES

        public partial class SampleInput
        {
            #region FIELDS & PROPERTIES

            double angleOfBalance;
            double angleOfRotation;
            bool isBalanced;
            ILoadCase loadCase;

            public double AngleOfBalance
            {
                get { return angleOfBalance; }
                set { angleOfBalance = value; }
            }

            public double AngleOfRotation
            {
                get { return angleOfRotation; }
                set { angleOfRotation = value; }
            }

            public Vector3D AxisOfBalance { get; set; }

            private Vector3D rotationAxis;

            public bool IsBalanced
            {
                get { return isBalanced; }
                set { isBalanced = value; }
            }

            public ILoadCase LoadCase
            {
                get { return loadCase; }
                set { loadCase = value; }
            }

            /// <summary>
            /// This axis is stored independently of AxisOfBalance. Setting one never changes the
            /// other.
            /// </summary>
            public Vector3D RotationAxis
            {
                get { return this.rotationAxis; }
                set
                {
                    this.rotationAxis = value;
                }
            }

            #endregion FIELDS & PROPERTIES
            #region CTORS

            public SampleInput() { }

            #endregion CTORS
        }

        #endregion CLASSES
        #region FIELDS

        /// <summary>
        /// These fields back the public settings below. Cancel and IsCanceled work through the
        /// token source.
        /// </summary>
        CancellationTokenSource cancellationTokenSource;
        bool findBalanceAroundPerpendicularAxis = true;
        double initialAngleOfBalance;
        double initialBracketingStep;
        BalanceMethod method;
        bool parallelize;
        bool useFixedInitialValue;

        #endregion FIELDS
        #region PROPERTIES

        public bool FindBalanceAroundPerpendicularAxis
        {
            get { return findBalanceAroundPerpendicularAxis; }
            set { findBalanceAroundPerpendicularAxis = value; }
        }

        public double InitialAngleOfBalance
        {
            get { return initialAngleOfBalance; }
            set { initialAngleOfBalance = value; }
        }

        public double InitialBracketingStep
        {
            get { return initialBracketingStep; }
            set { initialBracketingStep = value; }
        }

        public bool IsCanceled
        {
            get { return cancellationTokenSource?.IsCancellationRequested ?? false; }
        }

        public BalanceMethod Method
        {
            get { return this.method; }
            set { method = value; }
        }

        public bool Parallelize
        {
            get { return parallelize; }
            set { parallelize = value; }
        }

        /// <summary>
        /// This is the sampler-wide rotation axis. It is separate from the per-sample
        /// SampleInput.RotationAxis and is not copied into it by this setter.
        /// </summary>
        private Vector3D rotationAxis;

        public Vector3D RotationAxis
        {
            get { return rotationAxis; }
            set { rotationAxis = value; }
        }

        public bool UseFixedInitialValue
        {
            get { return useFixedInitialValue; }
            set { useFixedInitialValue = value; }
        }

        #endregion PROPERTIES
        #region CONSTRUCTORS

        protected HydrostaticsSampler() { }

        #endregion CONSTRUCTORS
        #region STATIC METHODS

        /// <summary>
        /// This maps a rotation axis given in global coordinates to the axis of balance, using the
        /// input-to-global transform and the selection option. With PerpendicularToGlobalZ, the
        /// vessel's current rotation does not tilt the axis.
        /// </summary>
        public static Vector3D GetGlobalAxisOfBalance(Matrix3D inputToGlobal, Vector3D globalRotationAxis, BalanceAxisSelectionOptions selectionOption)
        {
            // The axis keeps only its part perpendicular to the chosen Z (global, or local Z carried
            // to global), normalized.
            var z = selectionOption == BalanceAxisSelectionOptions.PerpendicularToGlobalZ
                ? Vector3D.UnitZ
                : inputToGlobal.Transform(Vector3D.UnitZ).Normalized();
            var axis = globalRotationAxis - Vector3D.DotProduct(globalRotationAxis, z) * z;
            return axis.Normalized();
        }

        #endregion STATIC METHODS
        #region METHODS

        /// <summary>
        /// Cancellation is cooperative. Sampling that is already running is expected to check
        /// IsCanceled rather than stop at once.
        /// </summary>
        public void Cancel() { (cancellationTokenSource ??= new CancellationTokenSource()).Cancel(); }

        /// <summary>
        /// This samples from startAngle to endAngle in steps of angleStep. For example, 0 to 90
        /// with a step of 10 gives ten angles, including both ends. The cutoffCondition receives
        /// two results and returns a bool used to stop sampling early. TResultData needs a
        /// parameterless constructor because of the new() constraint.
        /// </summary>
        protected IEnumerable<TResultData> Sample<TResultData>(Func<SampleInput, TResultData> sampleFn, Func<TResultData, TResultData, bool> cutoffCondition, ILoadCase loadCase,
                                                               double startAngle, double endAngle, double angleStep, bool floodSubmergedDeckTanks = false) where TResultData : new() { return null; }

        /// <summary>
        /// This overload takes an explicit list of angles instead of a start, end and step. The
        /// same cutoff rule and the same new() constraint on TResultData apply.
        /// </summary>
        protected IEnumerable<TResultData> Sample<TResultData>(Func<SampleInput, TResultData> sampleFn, Func<TResultData, TResultData, bool> cutoffCondition,
                                                               ILoadCase loadCase, IList<double> angles) where TResultData : new() { return null; }

        /// <summary>
        /// This finds the balanced angle about globalAxisOfBalance for the load case, using
        /// inputToGlobal as the current vessel transform.
        /// </summary>
        double GetAngleOfBalance(ILoadCase loadCase, Matrix3D inputToGlobal, Vector3D globalAxisOfBalance) { return default(double); }

        /// <summary>
        /// This applies flooding to the compartment load case. It belongs to the
        /// floodSubmergedDeckTanks option of Sample.
        /// </summary>
        void SetFlooding(ICompartmentLoadCase lc) { }

        #endregion METHODS
    }
}
