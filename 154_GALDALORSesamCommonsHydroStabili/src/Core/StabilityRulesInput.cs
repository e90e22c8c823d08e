namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core
{
    using System;
    using System.Linq;
    using OBBEBEX.One.Geometry;
    using Analysis;
    using Analysis.GzSampler;

    /// <summary>
    /// An implementation of the IStabilityRulesInput interface.
    /// </summary>
    public class StabilityRulesInput : IStabilityRulesInput
    {
        #region Fields

        private LoadCaseInfo loadCaseInfo;

        /// <summary>
        /// Array containing an IHeightCurve for each opening.
        /// </summary>
        private IHeightCurve[] openingHeightCurves;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="StabilityRulesInput"/> class.
        /// </summary>
        /// <param name="resultSet">The result set.</param>
        /// <param name="heelingResults">The heeling results.</param>
        /// <param name="deltaCogZ">The difference between initial CoG and upright CoG.</param>
        public StabilityRulesInput(ResultSet resultSet, HeelingForces.HeelingForceResult[] heelingResults, double deltaCogZ = 0.0)
        {
            // The results array from the result set is kept as given and is the source for every
            // curve built below.
            this.Results = resultSet.Results;
            this.RotationAxis = resultSet.RotationAxis;
            this.loadCaseInfo = resultSet.LoadCaseInfo;
            var resultTransformer = new StabilityAnalysisResultTransformer();

            this.RightingMomentCurve = resultTransformer.GetRightingMomentCurve(this.Results);
            // The heeling moments are passed in the order of heelingResults; they are paired with
            // the righting moment curve here and again for the heeling arm curve below.
            this.HeelingMomentCurve = resultTransformer.GetHeelingMomentCurve(this.RightingMomentCurve, heelingResults.Select(p => p.HeelingMoment).ToArray());
            // The arm curves are derived from the righting moment curve rather than from the raw
            // results, so that curve must be built first.
            this.RightingArmCurve = resultTransformer.GetRightingArmCurve(this.RightingMomentCurve);
            this.RightingArmWithoutDeckTanksCurve = resultTransformer.GetRightingArmWithoutDeckTanksCurve(this.RightingMomentCurve);
            this.LateralTrimCurve = resultTransformer.GetLateralTrimCurve(this.Results);
            this.HeelingArmCurve = resultTransformer.GetHeelingArmCurve(this.RightingMomentCurve, heelingResults.Select(p => p.HeelingMoment).ToArray());
            this.WaterlineZCurve = resultTransformer.GetWaterlineZCurve(this.Results);
            this.DeckHeightCurve = resultTransformer.GetDeckHeightCurve(this.Results);

            this.UprightAngle = resultSet.UprightAngle;

            // Each minimum height curve is sampled per result from one scalar field of that
            // result.
            this.MinimumOpeningHeightCurve = resultTransformer.GetCurveFromArray(this.Results, r => r.MinOpeningElevationZ);
            this.MinimumWeathertightOpeningHeightCurve = resultTransformer.GetCurveFromArray(this.Results, r => r.MinWtOpeningElevationZ);
            this.MinimumIntactUnprotectedOpeningHeightCurve = resultTransformer.GetCurveFromArray(this.Results, r => r.MinUnprotectedIntactOpeningElevationZ);
            this.MinimumUnprotectedOpeningHeightCurve = resultTransformer.GetCurveFromArray(this.Results, r => r.MinUnprotectedOpeningElevationZ);
            // The per-opening curves are built here and stored in openingHeightCurves, which
            // GetHeightCurveForOpening reads; OpeningsCount is not set by this step.
            this.GetHeightCurvesForOpenings(this.Results, resultTransformer);

            // The CoG offset is written into the load case info taken from the result set, so this
            // changes that object in place rather than a copy of it.
            this.loadCaseInfo.DeltaCogZ = deltaCogZ;
            // The description is built last, after every property it reads has been set, because
            // ToString reads the results and the unit type, damage and flooding flags. Flags
            // changed after construction are not reflected in this stored description.
            this.loadCaseInfo.Description = this.ToString();
        }

        #region Properties

        /// <summary>
        /// Gets the hydrostatic analysis results.
        /// </summary>
        /// <value>
        /// The results.
        /// </value>
        public Result[] Results { get; private set; }

        /// <summary>
        /// Gets the axis of rotation.
        /// </summary>
        /// <value>
        /// The axis of rotation.
        /// </value>
        public Vector3D RotationAxis { get; private set; }

        /// <summary>
        /// Gets or sets the mobile offshore drilling unit type used in MODU check.
        /// </summary>
        /// <value>
        /// The <see cref="MobileOffshoreDrillingUnitTypes" />.
        /// </value>
        public MobileOffshoreDrillingUnitTypes MobileOffshoreDrillingUnitType { get; set; } = MobileOffshoreDrillingUnitTypes.Undefined;

        /// <summary>
        /// Gets or sets a value indicating whether this load case is damaged.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this load case is damaged; otherwise, <c>false</c>.
        /// </value>
        public bool IsDamagedLoadCase { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether this example is a remote flooding.
        /// </summary>
        public bool IsRemoteFlooding { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether the load case is a search for equilibrium condition or not.
        /// </summary>
        public bool HasEquilibriumCondition { get; set; } = true;

        /// <summary>
        /// Gets or sets the metacentric height for the load condition.
        /// </summary>
        public double MetacentricHeight { get; set; }

        /// <summary>
        /// Gets or sets the bounding box extent of the damage.
        /// </summary>
        public Rect3D DamageExtent { get; set; }

        /// <summary>
        /// Gets the righting moment curve (from GZ-values).
        /// </summary>
        public IMomentCurve RightingMomentCurve { get; private set; }

        /// <summary>
        /// Gets the heeling moment curve.
        /// </summary>
        public IMomentCurve HeelingMomentCurve { get; private set; }

        /// <summary>
        /// Gets the righting arm (GZ) curve.
        /// </summary>
        public ILeverCurve RightingArmCurve { get; private set; }

        /// <summary>
        /// Gets the righting arm (GZ) curve (without deck tanks).
        /// </summary>
        public ILeverCurve RightingArmWithoutDeckTanksCurve { get; private set; }

        /// <summary>
        /// Gets the heeling arm curve.
        /// </summary>
        public ILeverCurve HeelingArmCurve { get; private set; }

        /// <summary>
        /// Gets the waterline height curve.
        /// </summary>
        public IHeightCurve WaterlineZCurve { get; private set; }

        /// <summary>
        /// Gets the lateral trim curve.
        /// </summary>
        public IAngularCurve LateralTrimCurve { get; private set; }

        /// <summary>
        /// Gets the minimum opening height curve.
        /// </summary>
        public IHeightCurve MinimumOpeningHeightCurve { get; private set; }

        /// <summary>
        /// Gets the minimum weathertight opening height curve.
        /// </summary>
        public IHeightCurve MinimumWeathertightOpeningHeightCurve { get; private set; }

        /// <summary>
        /// Gets the minimum intact unprotected opening height curve.
        /// </summary>
        public IHeightCurve MinimumIntactUnprotectedOpeningHeightCurve { get; private set; }

        /// <summary>
        /// Gets the minimum unprotected opening height curve.
        /// </summary>
        public IHeightCurve MinimumUnprotectedOpeningHeightCurve { get; private set; }

        /// <summary>
        /// Gets the minimum deck height curve.
        /// </summary>
        public IHeightCurve DeckHeightCurve { get; set; }

        /// <summary>
        /// Gets the number of openings.
        /// </summary>
        public int OpeningsCount { get; set; }

        /// <summary>
        /// Gets the height curve for a given opening with a 1-based index.
        /// </summary>
        /// <param name="openingNumber">The opening number starting at 1.</param>
        /// <returns>
        /// The open height curve for the given opening.
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">openingNumber</exception>
        public IHeightCurve GetHeightCurveForOpening(int openingNumber)
        {
            // The valid range is read from the first result's elevation array, so with no results
            // First() throws InvalidOperationException before the range check, and a null
            // elevation array throws here as well.
            var result1 = this.Results.Select(r => r.OpeningElevationZ.Length).First();
            if (openingNumber < 1 || openingNumber > result1)
            {
                var message = $"The opening number must be between 1 and {result1} (given value was {openingNumber}).";
                throw new ArgumentOutOfRangeException(nameof(openingNumber), message);
            }

            // Opening numbers are 1-based, so opening 1 maps to slot 0; with three openings, the
            // numbers 1 to 3 are accepted and 4 throws.
            return this.openingHeightCurves[openingNumber - 1];
        }

        /// <summary>
        /// Gets an angular curve for a given computed callback.
        /// </summary>
        /// <param name="function">The delegate of a function which is computed for each angle between the start and end angle.</param>
        /// <param name="fromAngle">The start angle.</param>
        /// <param name="toAngle">The end angle.</param>
        /// <returns>An IAngularCurve instance.</returns>
        public IAngularCurve GetComputedCurve(Func<double, double> function, double fromAngle, double toAngle)
        {
            // Both bounds are inclusive, and the results are kept in their stored order, so the
            // curve follows the order of the results rather than sorted heel. A range that matches
            // no heel gives an empty curve.
            var slice = this.Results.Where(r => r.Heel >= fromAngle && r.Heel <= toAngle).ToArray();
            var data = slice.Select(r => r.Heel).ToArray();
            // The callback gets the heel of each kept result, so it is evaluated only at sampled
            // angles. For heels 0, 5 and 10 with a range of 0 to 8, it runs at 0 and 5.
            var computedData = slice.Select(r => function(r.Heel)).ToArray();

            return new AngularCurve(data, computedData);
        }

        /// <summary>
        /// Gets a value indicating whether this load case contains floodable openings.
        /// </summary>
        /// <value><c>true</c> if this instance has floodable openings; otherwise, <c>false</c>.</value>
        public bool HasFloodableOpenings { get; set; } = true;

        /// <summary>
        /// Gets a value indicating whether this load case contains unprotected openings.
        /// </summary>
        /// <value><c>true</c> if this instance has unprotected openings; otherwise, <c>false</c>.</value>
        public bool HasUnprotectedOpenings { get; set; } = true;

        /// <summary>
        /// Gets a value indicating whether this instance has intact non-weathertight openings.
        /// </summary>
        /// <value><c>true</c> if this instance has intact non-weathertight openings; otherwise, <c>false</c>.</value>
        public bool HasIntactNonWeathertightOpenings { get; set; } = true;

        /// <summary>
        /// Gets a value indicating whether this instance has weathertight openings.
        /// </summary>
        /// <value><c>true</c> if this instance has weathertight openings; otherwise, <c>false</c>.</value>
        public bool HasWeathertightOpenings { get; set; } = true;

        /// <summary>
        /// Gets the equilibrium inclination angle for the load condition.
        /// </summary>
        public double EquilibriumInclinationAngle { get; set; }

        /// <summary>
        /// Gets the upright angle in degrees.
        /// </summary>
        public double UprightAngle { get; set; }

        /// <summary>
        /// Determines whether a waterline lies between the specified lower and upper limits.
        /// </summary>
        /// <param name="lowerLimit">The lower limit.</param>
        /// <param name="upperLimit">The upper limit.</param>
        /// <returns> <c>true</c> if a waterline lies between the specified lower and upper limits; otherwise, <c>false</c>.</returns>
        public bool HasWaterlineDamage(double lowerLimit, double upperLimit)
        {
            return true;
        }

        /// <summary>
        /// Gets or sets a description of the load case.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Returns a stringified representation of the object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // The extents are taken over all results, so the description shows the overall
            // bounding box. With no results, Min and Max throw InvalidOperationException.
            var minZ = this.Results.Select(r => r.MinZ).Min();
            var maxZ = this.Results.Select(r => r.MaxZ).Max();
            var minX = this.Results.Select(r => r.MinX).Min();
            var maxX = this.Results.Select(r => r.MaxX).Max();
            var minY = this.Results.Select(r => r.MinY).Min();
            var maxY = this.Results.Select(r => r.MaxY).Max();

            // Rounding to three decimals keeps the description short; 12.34567 shows as 12.346.
            var minXd = Math.Round(minX, 3);
            var maxXd = Math.Round(maxX, 3);
            var minYd = Math.Round(minY, 3);
            var maxYd = Math.Round(maxY, 3);
            var minZd = Math.Round(minZ, 3);
            var maxZd = Math.Round(maxZ, 3);

            // Any unit type other than Undefined adds the "M / " marker before the extents.
            var modu = this.MobileOffshoreDrillingUnitType != MobileOffshoreDrillingUnitTypes.Undefined ? "M / " : "";

            // Remote flooding applies only to damaged load cases; an intact case adds no suffix.
            // Because both flags default to true, a new instance reads as remote flooding.
            var damaged = this.IsDamagedLoadCase ? (this.IsRemoteFlooding ? " / Remote flooding" : " / T-Box flooding") : "";

            // With 36 results and no unit type, the text reads, for example, "36 / x: 0, 100 - y:
            // -20, 20 - z: 0, 30 / Remote flooding".
            var description = $"{this.Results.Length} / {modu}x: {minXd}, {maxXd} - y: {minYd}, {maxYd} - z: {minZd}, {maxZd}{damaged}";

            return description;
        }

        /// <summary>
        /// Gets the minimum opening height curves for every opening.
        /// </summary>
        /// <param name="results">The hydrostatic analysis results.</param>
        /// <param name="resultTransformer">Used for transforming results to height curves.</param>
        private void GetHeightCurvesForOpenings(Result[] results, StabilityAnalysisResultTransformer resultTransformer)
        {
            // The opening count is taken from the first result only, so every result is assumed to
            // carry the same number of opening elevations. A null array or an empty result set
            // gives zero curves.
            var openingCount = results.Select(x => x.OpeningElevationZ?.Length ?? 0).FirstOrDefault();
            this.openingHeightCurves = new IHeightCurve[openingCount];
            for (var i = 0; i < openingCount; i++)
            {
                // The loop variable is copied so each lambda captures its own index; capturing i
                // directly would make every curve read the last index plus one once the loop ends.
                var index = i;
                this.openingHeightCurves[i] = resultTransformer.GetCurveFromArray(results, x => x.OpeningElevationZ[index]);
            }
        }

        #endregion
    }
}
