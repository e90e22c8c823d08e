/*
 * Collects the heel-by-heel stability analysis results for one load case and serves them through
 * IStabilityRulesInput. The constructor keeps only the results for the requested load case and
 * initial condition, and it aborts if none are left. It then stores the inverse of the intact
 * input-to-global transform and passes the equilibrium load case results to
 * ConvertEquilibriumAngleToInputCoordinates. Each property reads a backing field and has a private
 * setter, so only this class assigns them. The query methods build curves from the kept results or
 * test the damage extents against two waterline planes.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.Sesam.Commons.ElementModel;
using OBBEBEX.Sesam.Commons.Geometry;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using System;
using System.Linq;
using TaskExecution.Logging;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    public partial class StabilityRulesInput : IStabilityRulesInput
    {
        /// <summary>
        /// Maps global coordinates back into the intact initial condition's input coordinates,
        /// because it holds the inverse of the transform given to the constructor.
        /// </summary>
        private readonly Matrix3D intactInitialGlobalToInputTransform;
        private readonly Rect3D[] damageExtents;
        /// <summary>
        /// Holds only the results that match the load case and initial condition, in their original
        /// order, and GetComputedCurve samples its angles from these.
        /// </summary>
        private readonly StabilityAnalysisHeelResults[] results;
        /// <summary>
        /// Indexed by opening number minus one, so opening 1 is stored at index 0.
        /// </summary>
        private IHeightCurve[] openingHeightCurves = null;
        private double equilibriumInclinationAngle = 0;
        private double uprightAngle = 0;
        private bool hasFloodableOpenings = false;
        private bool hasUnprotectedOpenings = false;
        private bool hasWeathertightOpenings = false;
        private bool hasIntactNonWeathertightOpenings = false;
        private ILeverCurve rightingArmWithoutDeckTanksCurve = null;
        private ILeverCurve heelingArmCurve = null;
        private IHeightCurve waterlineZCurve = null;
        private IMomentCurve heelingMomentCurve = null;
        private IAngularCurve lateralTrimCurve = null;
        private bool isDamagedLoadCase = false;
        private bool isRemoteFlooding = false;
        private readonly bool freeTrim;
        private double metacentricHeight = 0;
        private IHeightCurve minimumWeathertightOpeningHeightCurve = null;
        private IHeightCurve minimumUnprotectedOpeningHeightCurve = null;
        private IHeightCurve minimumIntactUnprotectedOpeningHeightCurve = null;
        private IHeightCurve deckHeightCurve = null;
        private IHeightCurve minimumOpeningHeightCurve = null;
        private Vector3D rotationAxis;
        private MobileOffshoreDrillingUnitTypes mobileOffshoreDrillingUnitType = MobileOffshoreDrillingUnitTypes.Undefined;
        private int openingsCount = 0;
        private ILeverCurve rightingArmCurve = null;
        private IMomentCurve rightingMomentCurve = null;

        public StabilityRulesInput(LoadCase loadCase, LoadCase equilibriumLoadCase, OBBEBEX.One.Geometry.Matrix3D initialConditionInputToGlobalTransform, Matrix3D intactInitialConditionInputToGlobalTransform, StabilityAnalysisHeelResults[] stabilityAnalysisResults, MobileOffshoreDrillingUnitTypes moduType, StabilityAnalysisInitialCondition initialConditionChoice, bool freeTrim)
        {
            mobileOffshoreDrillingUnitType = moduType;
            StabilityAnalysisInput input = stabilityAnalysisResults[0].GetAncestor<StabilityAnalysisInput>();
            // For IntactStabilityUpright this keeps results whose real ship initial condition is a
            // zero-inclination equilibrium, and for any other choice it keeps only those that are
            // not.
            results = (from r in stabilityAnalysisResults
                       where r.LoadCase.Element == loadCase
                           && (initialConditionChoice == StabilityAnalysisInitialCondition.IntactStabilityUpright ? r.RealShipInitialCondition.ZeroInclinationEquilibrium : !r.RealShipInitialCondition.ZeroInclinationEquilibrium)
                       select r).ToArray();
            // An empty selection stops the run here, because every curve and angle query depends
            // on these results.
            if (results.Length == 0)
            {
                throw new AbortExecutionException(string.Format("No results found for load case '{0}'.", loadCase.Name));
            }
            // Equilibrium results are matched on the equilibrium load case alone, with no
            // initial-condition filter.
            var equilibriumResults = (from r in stabilityAnalysisResults where r.LoadCase.Element == equilibriumLoadCase select r).ToArray();

            if (equilibriumResults == null)
            {
                throw new AbortExecutionException("Equilibrium analysis is never skipped by Stability Analysis OMF");
            }
            // Inverting here means later conversions can go from global to input coordinates
            // without recomputing the inverse.
            intactInitialGlobalToInputTransform = intactInitialConditionInputToGlobalTransform.Inverse;
            // Receives the current initial condition's transform, not the intact one stored on the
            // line above.
            ConvertEquilibriumAngleToInputCoordinates(equilibriumResults, initialConditionInputToGlobalTransform);
        }

        public double EquilibriumInclinationAngle { get { return equilibriumInclinationAngle; } private set { equilibriumInclinationAngle = value; } }

        public double UprightAngle { get { return uprightAngle; } private set { uprightAngle = value; } }

        public bool HasFloodableOpenings { get { return hasFloodableOpenings; } private set { hasFloodableOpenings = value; } }

        public bool HasUnprotectedOpenings { get { return hasUnprotectedOpenings; } private set { hasUnprotectedOpenings = value; } }

        public bool HasWeathertightOpenings { get { return hasWeathertightOpenings; } private set { hasWeathertightOpenings = value; } }

        public bool HasIntactNonWeathertightOpenings { get { return hasIntactNonWeathertightOpenings; } private set { hasIntactNonWeathertightOpenings = value; } }

        public ILeverCurve RightingArmWithoutDeckTanksCurve { get { return rightingArmWithoutDeckTanksCurve; } private set { rightingArmWithoutDeckTanksCurve = value; } }

        public ILeverCurve HeelingArmCurve { get { return heelingArmCurve; } private set { heelingArmCurve = value; } }

        public IHeightCurve WaterlineZCurve { get { return waterlineZCurve; } private set { waterlineZCurve = value; } }

        public IMomentCurve HeelingMomentCurve { get { return heelingMomentCurve; } private set { heelingMomentCurve = value; } }

        public IAngularCurve LateralTrimCurve { get { return lateralTrimCurve; } private set { lateralTrimCurve = value; } }

        public bool IsDamagedLoadCase { get { return isDamagedLoadCase; } private set { isDamagedLoadCase = value; } }

        public bool IsRemoteFlooding { get { return isRemoteFlooding; } private set { isRemoteFlooding = value; } }

        /// <summary>
        /// Always reports true, since the constructor requires equilibrium results before it can
        /// finish.
        /// </summary>
        public bool HasEquilibriumCondition { get { return true; } }

        public double MetacentricHeight { get { return metacentricHeight; } private set { metacentricHeight = value; } }

        public IHeightCurve MinimumWeathertightOpeningHeightCurve { get { return minimumWeathertightOpeningHeightCurve; } private set { minimumWeathertightOpeningHeightCurve = value; } }

        public IHeightCurve MinimumUnprotectedOpeningHeightCurve { get { return minimumUnprotectedOpeningHeightCurve; } private set { minimumUnprotectedOpeningHeightCurve = value; } }

        public IHeightCurve MinimumIntactUnprotectedOpeningHeightCurve { get { return minimumIntactUnprotectedOpeningHeightCurve; } private set { minimumIntactUnprotectedOpeningHeightCurve = value; } }

        public IHeightCurve DeckHeightCurve { get { return deckHeightCurve; } private set { deckHeightCurve = value; } }

        public IHeightCurve MinimumOpeningHeightCurve { get { return minimumOpeningHeightCurve; } private set { minimumOpeningHeightCurve = value; } }

        public Vector3D RotationAxis { get { return rotationAxis; } private set { rotationAxis = value; } }

        public MobileOffshoreDrillingUnitTypes MobileOffshoreDrillingUnitType { get { return mobileOffshoreDrillingUnitType; } private set { mobileOffshoreDrillingUnitType = value; } }

        public int OpeningsCount { get { return openingsCount; } private set { openingsCount = value; } }

        public ILeverCurve RightingArmCurve { get { return rightingArmCurve; } private set { rightingArmCurve = value; } }

        public IMomentCurve RightingMomentCurve { get { return rightingMomentCurve; } private set { rightingMomentCurve = value; } }

        /// <summary>
        /// Samples the function only at the heel angles already present in the results, with both
        /// bounds inclusive. For example, with heel angles 0, 10, 20 and 40 and a range of 0 to 30,
        /// the curve gets angles 0, 10 and 20 and the values function(0), function(10) and
        /// function(20). A range that contains no result angles gives a curve with empty arrays.
        /// </summary>
        public IAngularCurve GetComputedCurve(Func<double, double> function, double fromAngle, double toAngle)
        {
            var angleArray = results.Where(r => r.HeelAngle >= fromAngle && r.HeelAngle <= toAngle).Select(r => r.HeelAngle).ToArray();
            var valueArray = angleArray.Select(function).ToArray();
            return new AngularCurveFromArrays(angleArray, valueArray);
        }

        /// <summary>
        /// Opening numbers start at 1, so a value of 0 or one past the count is outside the array.
        /// </summary>
        public IHeightCurve GetHeightCurveForOpening(int openingNumber)
        {
            return openingHeightCurves[openingNumber - 1];
        }

        /// <summary>
        /// For each damage extent, this adds 1 for each of its two corner points that lies in the
        /// upper plane's closed space. It then subtracts 1 for each corner that lies in the lower
        /// plane's closed space. A result of 2 means both corners are inside the upper space and
        /// outside the lower one. For example, with MinPoint and MaxPoint both under the upper
        /// plane only, the sum is 1 + 1 - 0 - 0 = 2 and the method returns true. If MinPoint is
        /// also inside the lower space, the sum is 1, which does not count.
        /// </summary>
        public bool HasWaterlineDamage(double lowerLimit, double upperLimit)
        {
            var lowerPlane = CreateWaterlinePlane(lowerLimit);
            var upperPlane = CreateWaterlinePlane(upperLimit);
            // The maximum over all extents is taken, so one qualifying extent is enough, and with
            // no extents LINQ's Max throws InvalidOperationException.
            int numOfPlanesTraversedToOuterBottom = damageExtents.Select(e =>
                Convert.ToInt32(upperPlane.GetClosedSpace().ContainsPoint(e.MinPoint))
                + Convert.ToInt32(upperPlane.GetClosedSpace().ContainsPoint(e.MaxPoint))
                - Convert.ToInt32(lowerPlane.GetClosedSpace().ContainsPoint(e.MinPoint))
                - Convert.ToInt32(lowerPlane.GetClosedSpace().ContainsPoint(e.MaxPoint))).Max();
            return numOfPlanesTraversedToOuterBottom == 2;
        }
    }
}
