using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// A class to handle intact GZ analysis, including righting arms
    /// </summary>
    public partial class GzSampler :HydrostaticsSampler
    {
        /// <summary>
        /// Cutoff options for analysis
        /// </summary>
        public enum CutoffTypes
        {
            /// <summary>
            /// None
            /// </summary>
            None, 
            /// <summary>
            /// Include one point after first flooding compartment
            /// </summary>
            FirstFlooding,
            /// <summary>
            /// Include one point after second zero righting arm
            /// </summary>
            SecondZero,
        }

        /// <summary>
        /// A result from GZ analysis, including righting arm
        /// </summary>
        public class Result
        {
            /// <summary>
            /// Angle of balance for the whole load case
            /// </summary>
            public double AngleOfBalance { get; set; }
            /// <summary>
            /// Angle of rotation for this load step
            /// </summary>
            public double AngleOfRotation { get; set; }
            /// <summary>
            /// Axis of rotation for this load step
            /// </summary>
            public Vector3D AxisOfBalance { get; set; }
            /// <summary>
            /// The computed center of gravity
            /// </summary>
            public Point3D CenterOfGravity { get; set; }
            /// <summary>
            /// Displacement weight
            /// </summary>
            public double DisplacementWeight { get; set; }
            /// <summary>
            /// True if the load case has flooding
            /// </summary>
            public bool Flooding { get; set; }
            /// <summary>
            /// True if the load case has damage or flooding
            /// </summary>
            public bool HasDamagedOrFloodedCompartments { get; set; }
            /// <summary>
            /// The heel angle for load step
            /// </summary>
            public double Heel { get; set; }
            /// <summary>
            /// The Hydrostatic potential for load step
            /// </summary>
            public double HydrostaticPotential { get; set; }
            /// <summary>
            /// The metacentric height
            /// </summary>
            public double MetacentricHeight { get; set; }
            /// <summary>
            /// The longitudinal metacentric height
            /// </summary>
            public double LongitudinalMetacentricHeight { get; set; }
            /// <summary>
            /// Righting arm
            /// </summary>
            public double RightingArm { get; set; }
            /// <summary>
            /// Righting moment
            /// </summary>
            public double RightingMoment { get; set; }

            /// <summary>
            /// Righting arm
            /// </summary>
            public double RightingArmWithoutDeckTanks { get; set; }
            /// <summary>
            /// Righting moment
            /// </summary>
            public double RightingMomentWithoutDeckTanks { get; set; }
            /// <summary>
            /// Longitudinal Righting arm
            /// </summary>
            public double LongitudinalRightingArm { get; set; }
            /// <summary>
            /// Height from gravity to righting arm axis center
            /// </summary>
            public double GravityToBuoyancyHeight { get; set; }
            /// <summary>
            /// Longitudinal metacentric radius
            /// </summary>
            public double LongitudinalMetacentricRadius { get; set; }
            /// <summary>
            /// Trim angle
            /// </summary>
            public double Trim { get; set; }

            /// <summary>
            /// Yaw angle
            /// </summary>
            public double Yaw { get; set; }
            /// <summary>
            /// Z distance from displaced waterplane to transverse waterplane for the syntetic point
            /// </summary>
            public double Zwl { get; set; }
            /// <summary>
            /// Minimum opening height
            /// </summary>
            public double MinimumOpeningHeight { get; set; }

            /// <summary>
            /// Opening heights
            /// </summary>
            public double[] OpeningHeights { get; set; }

            /// <summary>
            /// Minimum opening height for non-weathertight openings
            /// </summary>
            public double MinimumNotWeathertightOpeningHeight { get; set; }

            /// <summary>
            /// Minimum opening height for non-weathertight openings in connection with intact (not damaged) compartments
            /// </summary>
            public double MinimumIntactNonWeathertightOpeningHeight { get; set; }

            /// <summary>
            /// Minimum opening height for weathertight openings
            /// </summary>
            public double MinimumWeathertightOpeningHeight { get; set; }

            /// <summary>
            /// Deck height
            /// </summary>
            public double DeckHeight { get; set; }

            /// <summary>
            /// The deck height in waterline coordinates, as DeckHeightSampler leaves it (it reads the height to subtract
            /// from the lowest deck point here first).
            /// </summary>
            public double WaterlineCoordinateDeckHeight { get; set; }

            /// <summary>
            /// Double formatted output
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // AngleOfBalance, AngleOfRotation and Trim go through Asin and are converted to
                // degrees, so they are read as sines of angles. Heel and Yaw are printed as
                // stored. A null OpeningHeights prints as an empty list. The minimum opening
                // heights and DeckHeight are left out of this text.
                return
                    $"AngleOfBalance: {Math.Round(Math.Asin(AngleOfBalance) * (180 / Math.PI), FORMAT_DOUBLE_DECIMALS)}, " +
                    $"AngleOfRotation: {Math.Round(Math.Asin(AngleOfRotation) * (180 / Math.PI), FORMAT_DOUBLE_DECIMALS)}, " +
                    $"AxisOfBalance: {AxisOfBalance}, " +
                    $"CenterOfGravity: {CenterOfGravity}, " +
                    $"DisplacementWeight: {Math.Round(DisplacementWeight, FORMAT_DOUBLE_DECIMALS)}, " +
                    $"Flooding: {Flooding}, " +
                    $"HasDamagedOrFloodedCompartments: {HasDamagedOrFloodedCompartments}, " +
                    $"Heel: {Math.Round(Heel, FORMAT_DOUBLE_DECIMALS)}, " +
                    $"HydrostaticPotential: {Math.Round(HydrostaticPotential, FORMAT_DOUBLE_DECIMALS)}, " +
                    $"MetaCentricHeight: {Math.Round(MetacentricHeight, FORMAT_DOUBLE_DECIMALS)}, " +
                    $"LongitudinalMetaCentricHeight: {Math.Round(LongitudinalMetacentricHeight, FORMAT_DOUBLE_DECIMALS)}, " +
                    $"RightingArm: {Math.Round(RightingArm, FORMAT_DOUBLE_DECIMALS)}, " +
                    $"RightingMoment: {Math.Round(RightingMoment, FORMAT_DOUBLE_DECIMALS)}, " +
                    $"RightingArmWithoutDeckTanks: {Math.Round(RightingArmWithoutDeckTanks, FORMAT_DOUBLE_DECIMALS)}, " +
                    $"RightingMomentWithoutDeckTanks: {Math.Round(RightingMomentWithoutDeckTanks, FORMAT_DOUBLE_DECIMALS)}, " +
                    $"LongitudinalRightingArm: {Math.Round(LongitudinalRightingArm, FORMAT_DOUBLE_DECIMALS)}, " +
                    $"GravityToBuoyancyHeight: {Math.Round(GravityToBuoyancyHeight, FORMAT_DOUBLE_DECIMALS)}, " +
                    $"LongitudinalMetaCentricRadius: {Math.Round(LongitudinalMetacentricRadius, FORMAT_DOUBLE_DECIMALS)}, " +
                    $"Trim: {Math.Round(Math.Asin(Trim) * (180 / Math.PI), FORMAT_DOUBLE_DECIMALS)}, " +
                    $"Yaw: {Math.Round(Yaw, FORMAT_DOUBLE_DECIMALS)}, " +
                    $"Zwl: {Math.Round(Zwl, FORMAT_DOUBLE_DECIMALS)}, " +
                    $"MinimumOpeningHeight: {Math.Round(MinimumOpeningHeight, FORMAT_DOUBLE_DECIMALS)}, " +
                    $"OpeningHeights: {string.Join(", ", (OpeningHeights ?? Array.Empty<double>()).Select(oh => Math.Round(oh, FORMAT_DOUBLE_DECIMALS)))}";
            }

            /// <summary>
            /// Returns a transform to go from the transform used for input to the global hull transform.
            /// </summary>
            /// <returns></returns>
            public Matrix3D GetInputToGlobalTransform()
            {
                // The rotation built from heel, trim and yaw maps input coordinates to body
                // coordinates. Its inverse gives the input-to-global direction.
                var inputToBody = TransformationHelper.CreateRotationMatrix(new Vector3D(Heel, Trim, Yaw) * (Math.PI / 180));

                return inputToBody.Inverse();
            }
        }

        /// <summary>
        /// A result set from the GZ analysis
        /// </summary>
        public class ResultSet
        {
            /// <summary>
            /// Results are fixed at construction. The three diagram caches below are built on first
            /// use and never rebuilt, so later edits to a Result's RightingArm, RightingMoment or
            /// DeckHeight are not seen once a diagram exists.
            /// </summary>
            private readonly Result[] results;
            private AngularDataSet<Result> rightingArmFunction;
            private AngularDataSet<Result> rightingMomentFunction;
            private AngularDataSet<Result> deckHeightFunction;

            /// <summary>
            /// Center of gravity for the result
            /// </summary>
            public Point3D CenterOfGravity { get; set; }
            /// <summary>
            /// The end angle of the analysis
            /// </summary>
            public double EndAngle { get; private set; }
            /// <summary>
            /// The input load case 
            /// </summary>
            public LoadCaseInfo InitialCondition { get; private set; }
            /// <summary>
            /// Transform on initial input
            /// </summary>
            public Matrix3D InputToGlobalTransform => InitialCondition.InputToGlobalTransform;

            /// <summary>
            /// Computed metacentric height
            /// </summary>
            public double MetacentricHeight { get; set; }
            /// <summary>
            /// Z value of the input waterline
            /// </summary>
            public double Zwl0Heel { get; set; }
            /// <summary>
            /// Individual results
            /// </summary>
            public Result[] Results => results;
            /// <summary>
            /// The rotation axis
            /// </summary>
            public Vector3D RotationAxis { get; set; }
            /// <summary>
            /// The start angle of the analysis
            /// </summary>
            public double StartAngle { get; private set; }

            /// <summary>
            /// Derived right arm diagram
            /// </summary>
            private AngularDataSet<Result> RightingArmFunction
            {
                get
                {
                    // Every result is included. The diagram is built once and reused by the area
                    // and zero-crossing queries.
                    return rightingArmFunction ??= BuildFunction(r => true, r => r.RightingArm);
                }
            }

            /// <summary>
            /// Derived RightingMoment diagram
            /// </summary>
            private AngularDataSet<Result> RightingMomentFunction
            {
                get
                {
                    return rightingMomentFunction ??= BuildFunction(r => true, r => r.RightingMoment);
                }
            }

            /// <summary>
            /// Derived deck height diagram
            /// </summary>
            private AngularDataSet<Result> DeckHeightFunction
            {
                get
                {
                    return deckHeightFunction ??= BuildFunction(r => true, r => r.DeckHeight);
                }
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="equilibriumLoadCaseInfo"></param>
            /// <param name="results"></param>
            /// <param name="startAngle"></param>
            /// <param name="endAngle"></param>
            public ResultSet(LoadCaseInfo equilibriumLoadCaseInfo, IEnumerable<Result> results, double startAngle, double endAngle)
            {
                // ToArray forces the lazy sequence from Sample. GetResult therefore runs here,
                // once per angle and in list order, before the constructor returns.
                this.results = results.ToArray();
                StartAngle = startAngle;
                EndAngle = endAngle;
                InitialCondition = equilibriumLoadCaseInfo;
                // With no results, MetacentricHeight, CenterOfGravity and Zwl0Heel keep their
                // default values.
                if (this.results.Length > 0)
                {
                    // These come from the first angle in the order given, which is not necessarily
                    // the smallest angle.
                    MetacentricHeight = this.results.First().MetacentricHeight;
                    CenterOfGravity = this.results.First().CenterOfGravity;
                    Zwl0Heel = this.results.First().Zwl;
                }
            }

            /// <summary>
            /// Compute righting arm area between angles
            /// </summary>
            /// <param name="fromAngle"></param>
            /// <param name="toAngle"></param>
            /// <returns></returns>
            public double GetRightingArmArea(double fromAngle, double toAngle)
            {
                // The area is taken under the righting arm diagram, not the moment diagram. The
                // integral result is cast to double.
                return (double)RightingArmFunction.GetArea(fromAngle, toAngle);
            }


            /// <summary>
            /// Compute zero crossings
            /// </summary>
            /// <param name="fromAngleDeg"></param>
            /// <param name="toAngleDeg"></param>
            /// <returns></returns>
            public double[] GetRightingArmZeroCrossings(double fromAngleDeg, double toAngleDeg)
            {
                return RightingArmFunction.GetZeroCrossingAngles(fromAngleDeg, toAngleDeg);
            }

            /// <summary>
            /// Compute heeling moment intercepts for supplied heeling moment curve
            /// </summary>
            /// <param name="heelingMomentCurve"></param>
            /// <param name="fromAngleDeg"></param>
            /// <param name="toAngleDeg"></param>
            /// <returns></returns>
            public double[] GetRightingHeelingMomentIntercepts(Func<double, double> heelingMomentCurve,
                double fromAngleDeg, double toAngleDeg)
            {
                // The intercepts are taken against the righting arm diagram, so the heeling curve
                // must be given in the same units as the righting arm.
                return RightingArmFunction.GetIntercepts(heelingMomentCurve, fromAngleDeg, toAngleDeg);
            }

            /// <summary>
            /// Compute area under roeling moment diagram
            /// </summary>
            /// <param name="fromAngle"></param>
            /// <param name="toAngle"></param>
            /// <returns></returns>
            public double GetRightingMomentArea(double fromAngle, double toAngle)
            {
                return (double)RightingMomentFunction.GetArea(fromAngle, toAngle);
            }

            /// <summary>
            /// Compute righting moment zero crossings
            /// </summary>
            /// <param name="fromAngleDeg"></param>
            /// <param name="toAngleDeg"></param>
            /// <returns></returns>
            public double[] GetRightingMomentZeroCrossings(double fromAngleDeg, double toAngleDeg)
            {
                return RightingMomentFunction.GetZeroCrossingAngles(fromAngleDeg, toAngleDeg);
            }

            /// <summary>
            /// Compute deck height zero crossings
            /// </summary>
            /// <param name="fromAngleDeg"></param>
            /// <param name="toAngleDeg"></param>
            /// <returns></returns>
            public double[] GetDeckHeightZeroCrossings(double fromAngleDeg, double toAngleDeg)
            {
                return DeckHeightFunction.GetZeroCrossingAngles(fromAngleDeg, toAngleDeg);
            }

            /// <summary>
            /// The diagram of a value of the results that pass the filter, over their angles of rotation.
            /// </summary>
            private AngularDataSet<Result> BuildFunction(Func<Result, bool> filter, Func<Result, double> selector)
            {
                return new AngularDataSet<Result>(results.Where(filter).ToArray(), r => r.AngleOfRotation, selector);
            }

        }
        private readonly Action<Result> resultCallback;
        private CutoffTypes cutoffType;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="callback">Callback-function used to report results as the computation proceeds</param>
        public GzSampler(Action<Result> callback = null)
        {
            resultCallback = callback;
        }

        /// <summary>
        /// Cutoff for righting arm
        /// </summary>
        public CutoffTypes CutoffType
        {
            get { return cutoffType; }
            set { cutoffType = value; }
        }
        /// <summary>
        /// Approve propsed result
        /// </summary>
        /// <param name="result"></param>
        /// <param name="previousResult"></param>
        /// <returns></returns>
        private bool CutoffCondition(Result result, Result previousResult)
        {
            return true;
        }

        /// <summary>
        /// Perform GZ sampling over a range of angles
        /// </summary>
        /// <param name="loadCase"></param>
        /// <param name="startAngle"></param>
        /// <param name="endAngle"></param>
        /// <param name="angleStep"></param>
        /// <returns></returns>
        public ResultSet Sample(ILoadCase loadCase, double startAngle, double endAngle, double angleStep)
        {
            var angles = new List<double>();
            // The end angle is included only when repeated addition reaches it exactly. A start
            // angle above the end angle gives an empty list. A zero or negative step with start at
            // or below end never ends.
            for (var angle = startAngle; angle <= endAngle; angle += angleStep)
                angles.Add(angle);
            return Sample(loadCase, angles);
        }

        /// <summary>
        /// Perform sampling for negative angles as well
        /// </summary>
        /// <param name="loadCase"></param>
        /// <param name="angles">List of angles</param>
        /// <param name="floodSubmergedDeckTanks"></param>
        /// <returns></returns>
        public ResultSet Sample(ILoadCase loadCase, IList<double> angles, bool floodSubmergedDeckTanks = false)
        {
            var inputToGlobal = loadCase.InputToGlobalTransform;
            // An empty angle list gives a 0 to 0 range and a result set with no results.
            var minAngle = angles.Count() > 0 ? angles.Min() : 0.0;
            var maxAngle = angles.Count() > 0 ? angles.Max() : 0.0;
            var centerOfGravity = loadCase.DryCenterOfGravity;
            var maxNumberOfOpeningsWithDirectFlooding = loadCase.Openings.Length;
            var hasOpeningsInDeckTanks = loadCase.OpeningsInSubmergedDeckTanksStatus;
            {
                var numberOfOpenings = maxNumberOfOpeningsWithDirectFlooding;
                var openings = loadCase.Openings.ToArray();
                var initialCondition = new LoadCaseInfo(loadCase);
                initialCondition.EvaluateLoadCase(GetRotationAxis());
                var result = new ResultSet(initialCondition, angles.Select(angle =>
                    {
                        var input = new SampleInput
                        {
                            Angle = angle,
                            IsDamageStatistics = loadCase.IsDamageStatistics,
                            LoadCase = loadCase,
                            RotationAxis = GetRotationAxis()
                        };
                        var tempResult = GetResult(input);
                        // Only these fields are copied.
                        var saveResult = new Result
                        {
                            AngleOfBalance = tempResult.AngleOfBalance,
                            AngleOfRotation = tempResult.AngleOfRotation,
                            AxisOfBalance = tempResult.AxisOfBalance,
                            CenterOfGravity = tempResult.CenterOfGravity,
                            DisplacementWeight = tempResult.DisplacementWeight,
                            Flooding = tempResult.Flooding,
                            HasDamagedOrFloodedCompartments = tempResult.HasDamagedOrFloodedCompartments,
                            Heel = tempResult.Heel,
                            MetacentricHeight = tempResult.MetacentricHeight,
                            HydrostaticPotential = tempResult.HydrostaticPotential,
                            LongitudinalMetacentricHeight = tempResult.LongitudinalMetacentricHeight,
                            RightingArm = tempResult.RightingArm,
                            RightingMoment = tempResult.RightingMoment,
                            RightingArmWithoutDeckTanks = tempResult.RightingArmWithoutDeckTanks,
                            RightingMomentWithoutDeckTanks = tempResult.RightingMomentWithoutDeckTanks,
                            LongitudinalRightingArm = tempResult.LongitudinalRightingArm,
                            GravityToBuoyancyHeight = tempResult.GravityToBuoyancyHeight,
                            LongitudinalMetacentricRadius = tempResult.LongitudinalMetacentricRadius,
                            Trim = tempResult.Trim,
                            Yaw = tempResult.Yaw,
                            Zwl = tempResult.Zwl,
                            DeckHeight = tempResult.DeckHeight,
                            OpeningHeights = tempResult.OpeningHeights,
                            MinimumOpeningHeight = tempResult.MinimumOpeningHeight,
                            MinimumNotWeathertightOpeningHeight = tempResult.MinimumNotWeathertightOpeningHeight,
                            MinimumIntactNonWeathertightOpeningHeight = tempResult.MinimumIntactNonWeathertightOpeningHeight,
                            MinimumWeathertightOpeningHeight = tempResult.MinimumWeathertightOpeningHeight
                        };

                        return saveResult;
                    }
                ).Where(r => r != null), minAngle, maxAngle);
                // This runs only when the hull has openings in submerged deck tanks and the caller
                // did not ask for them to be flooded. Otherwise the WithoutDeckTanks values stay
                // as GetResult returned them.
                if (hasOpeningsInDeckTanks == DeckTanksOpeningsStatus.HaveOpeningsInSubmergedDeckTank && floodSubmergedDeckTanks == false)
                {
                    // Reassigning loadCase here does not affect the results above, because the
                    // ResultSet constructor has already run the sampling lambda. If the sequence
                    // were evaluated later, the lambda would read this changed load case instead.
                    loadCase = loadCase.WithDeckTanksNotFlooded();
                    ComputeWithoutDeckTanksResults(loadCase, result);
                }
                return result;
            }
        }

        // compute righting arm and moments withh deck tanks not flooded
        private void ComputeWithoutDeckTanksResults(ILoadCase loadCaseWithoutDeckTanks, ResultSet resultSet)
        {
            foreach (var r in resultSet.Results)
            {
                var input = new SampleInput
                {
                    Angle = r.AngleOfRotation,
                    IsDamageStatistics = loadCaseWithoutDeckTanks.IsDamageStatistics,
                    LoadCase = loadCaseWithoutDeckTanks,
                    RotationAxis = GetRotationAxis()
                };
                var tempResult = GetResult(input);
                // Only the righting arm and moment are taken from the rerun. All other fields keep
                // the flooded-run values.
                r.RightingArmWithoutDeckTanks = tempResult.RightingArm;
                r.RightingMomentWithoutDeckTanks = tempResult.RightingMoment;
            }
        }
    }
}
