namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    using System;
    using System.Linq;
    using GALDALOR.Sesam.Commons.Hydro.Analysis;
    using GALDALOR.Sesam.Commons.Hydro.StabilityRules;
    using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
    using QuantityTypes;

    /// <summary>
    /// The results of a stability analysis context as the stability rules read them: angles in degrees, lengths in
    /// metres, moments in newton metres, the righting arm and moment taken as restoring a positive heel and corrected
    /// for a rise of the centre of gravity by deltaVcg (GZ - deltaVcg sin(heel)).
    /// </summary>
    public class TransformedStabilityRuleCheckInput : IStabilityRulesInput
    {
        private readonly StabilityAnalysisContext stabilityAnalysisContext;
        private readonly double deltaVcg;
        private readonly StabilityAnalysisHeelResults[] results;

        private readonly IMomentCurve rightingMomentCurve;
        private readonly IMomentCurve heelingMomentCurve;

        private readonly ILeverCurve rightingArmCurve;
        private readonly ILeverCurve rightingArmWithoutDeckTanksCurve;
        private readonly ILeverCurve heelingArmCurve;

        private readonly IHeightCurve waterlineZCurve;
        private readonly IAngularCurve lateralTrimCurve;

        private readonly IHeightCurve minimumOpeningHeightCurve;
        private readonly IHeightCurve minimumUnprotectedOpeningHeightCurve;
        private readonly IHeightCurve minimumIntactNonWeathertightOpeningHeightCurve;
        private readonly IHeightCurve minimumWeathertightOpeningHeightCurve;
        private readonly IHeightCurve deckHeightCurve;

        public TransformedStabilityRuleCheckInput(StabilityAnalysisContext stabilityAnalysisContext, double deltaVcg)
        {
            this.stabilityAnalysisContext = stabilityAnalysisContext;
            this.deltaVcg = deltaVcg;
            results = stabilityAnalysisContext.Results.OrderBy(GetHeelAngle).ToArray();
            double Sin(StabilityAnalysisHeelResults r) => Math.Sin(GetHeelAngle(r) * Math.PI / 180);
            rightingArmCurve = new LeverCurve<StabilityAnalysisHeelResults>(results, GetHeelAngle, r => -r.RightingArm.ConvertTo(Length.Metre) - deltaVcg * Sin(r));
            rightingArmWithoutDeckTanksCurve = new LeverCurve<StabilityAnalysisHeelResults>(results, GetHeelAngle, r => -r.RightingArmWithoutDeckTanks.ConvertTo(Length.Metre) - deltaVcg * Sin(r));
            rightingMomentCurve = new MomentCurve<StabilityAnalysisHeelResults>(results, GetHeelAngle,
                r => -r.RightingMoment.ConvertTo(Torque.NewtonMetre) - r.DisplacementWeight.ConvertTo(Force.Newton) * deltaVcg * Sin(r));
            heelingArmCurve = new LeverCurve<StabilityAnalysisHeelResults>(results, GetHeelAngle, r => r.HeelingArm.ConvertTo(Length.Metre));
            heelingMomentCurve = new MomentCurve<StabilityAnalysisHeelResults>(results, GetHeelAngle, r => r.HeelingMoment.ConvertTo(Torque.NewtonMetre));
            waterlineZCurve = Heights(GetWaterlineZ);
            lateralTrimCurve = new AngularCurve<StabilityAnalysisHeelResults>(results, GetHeelAngle, GetLateralTrim);
            deckHeightCurve = Heights(r => r.DeckHeight.ConvertTo(Length.Metre));
            // An opening height the analysis did not give (no such openings) reads as far above the waterline.
            double Height(Length? h) => h?.ConvertTo(Length.Metre) ?? double.MaxValue;
            minimumOpeningHeightCurve = Heights(r => Height(r.MinimumOpeningHeight));
            minimumUnprotectedOpeningHeightCurve = Heights(r => Height(r.MinimumUnprotectedOpeningHeight));
            minimumIntactNonWeathertightOpeningHeightCurve = Heights(r => Height(r.MinimumIntactUnprotectedOpeningHeight));
            minimumWeathertightOpeningHeightCurve = Heights(r => Height(r.MinimumWeathertightOpeningHeight));
        }

        private IHeightCurve Heights(Func<StabilityAnalysisHeelResults, double> height) => new HeightCurve<StabilityAnalysisHeelResults>(results, GetHeelAngle, height);

        private System.Collections.Generic.List<Opening> Openings => stabilityAnalysisContext.LoadCase?.Openings ?? new System.Collections.Generic.List<Opening>();

        /// <summary>
        /// A load case other than the intact one of its loading condition is a damaged one.
        /// </summary>
        bool IStabilityRulesInput.IsDamagedLoadCase => stabilityAnalysisContext.IntactLoadCase != null && stabilityAnalysisContext.IntactLoadCase != stabilityAnalysisContext.LoadCase;

        /// <summary>
        /// The analysis floods no compartment through another (no remote flooding).
        /// </summary>
        public bool IsRemoteFlooding => false;

        public bool HasEquilibriumCondition => true;

        /// <summary>
        /// The metacentric height at the heel nearest upright, lowered by deltaVcg.
        /// </summary>
        double IStabilityRulesInput.MetacentricHeight =>
            results.OrderBy(r => Math.Abs(GetHeelAngle(r))).Select(r => r.MetacentricHeight.ConvertTo(Length.Metre) - deltaVcg).FirstOrDefault();

        /// <summary>
        /// The height of the centre of gravity above the centre of buoyancy at the heel nearest upright, raised by deltaVcg.
        /// </summary>
        double IStabilityRulesInput.GravityToBuoyancyHeight =>
            results.OrderBy(r => Math.Abs(GetHeelAngle(r))).Select(r => r.GravityToBuoyancyHeight.ConvertTo(Length.Metre) + deltaVcg).FirstOrDefault();

        IMomentCurve IStabilityRulesInput.RightingMomentCurve => rightingMomentCurve;

        IMomentCurve IStabilityRulesInput.HeelingMomentCurve => heelingMomentCurve;

        ILeverCurve IStabilityRulesInput.RightingArmCurve => rightingArmCurve;

        public ILeverCurve RightingArmWithoutDeckTanksCurve => rightingArmWithoutDeckTanksCurve;

        ILeverCurve IStabilityRulesInput.HeelingArmCurve => heelingArmCurve;

        IHeightCurve IStabilityRulesInput.WaterlineZCurve => waterlineZCurve;

        IAngularCurve IStabilityRulesInput.LateralTrimCurve => lateralTrimCurve;

        IHeightCurve IStabilityRulesInput.MinimumOpeningHeightCurve => minimumOpeningHeightCurve;

        public IHeightCurve MinimumWeathertightOpeningHeightCurve => minimumWeathertightOpeningHeightCurve;

        public IHeightCurve MinimumIntactUnprotectedOpeningHeightCurve => minimumIntactNonWeathertightOpeningHeightCurve;

        IHeightCurve IStabilityRulesInput.MinimumUnprotectedOpeningHeightCurve => minimumUnprotectedOpeningHeightCurve;

        IHeightCurve IStabilityRulesInput.DeckHeightCurve => deckHeightCurve;

        int IStabilityRulesInput.OpeningsCount => Openings.Count;

        bool IStabilityRulesInput.HasFloodableOpenings => Openings.Count > 0;

        bool IStabilityRulesInput.HasUnprotectedOpenings => Openings.Any(o => !o.IsWeathertight);

        bool IStabilityRulesInput.HasIntactNonWeathertightOpenings => Openings.Any(o => !o.IsWeathertight && o.IsConnectedToIntactCompartment);

        bool IStabilityRulesInput.HasWeathertightOpenings => Openings.Any(o => o.IsWeathertight);

        /// <summary>
        /// The heel at which the hull rests: where the righting arm (as the rules read it) crosses zero nearest upright on
        /// the curve through the heel results; upright when they hold no such crossing.
        /// </summary>
        double IStabilityRulesInput.EquilibriumInclinationAngle
        {
            get
            {
                if (results.Length < 2)
                    return 0;
                var gz = new AngularDataSet<StabilityAnalysisHeelResults>(results, GetHeelAngle, rightingArmCurve.GetValue);
                return gz.GetZeroCrossingAngles(GetHeelAngle(results[0]), GetHeelAngle(results[results.Length - 1])).OrderBy(Math.Abs).DefaultIfEmpty(0).First();
            }
        }

        double IStabilityRulesInput.UprightAngle => 0;

        MobileOffshoreDrillingUnitTypes IStabilityRulesInput.MobileOffshoreDrillingUnitType => stabilityAnalysisContext.MobileOffshoreDrillingUnitType;

        /// <summary>
        /// Opening numbers are 1-based, in the order of the load case's openings.
        /// </summary>
        IHeightCurve IStabilityRulesInput.GetHeightCurveForOpening(int openingNumber) =>
            Heights(r => r.OpeningHeights != null && openingNumber - 1 < r.OpeningHeights.Count ? r.OpeningHeights[openingNumber - 1].ConvertTo(Length.Metre) : double.MaxValue);

        /// <summary>
        /// The function at the heel angles of the results within the limits (both inclusive).
        /// </summary>
        IAngularCurve IStabilityRulesInput.GetComputedCurve(Func<double, double> function, double fromAngle, double toAngle)
        {
            var kept = results.Where(r => GetHeelAngle(r) >= fromAngle && GetHeelAngle(r) <= toAngle).ToArray();
            return new AngularCurve<StabilityAnalysisHeelResults>(kept, GetHeelAngle, function);
        }

        /// <summary>
        /// The context holds no damage extents, so no damage reaches the waterline.
        /// </summary>
        bool IStabilityRulesInput.HasWaterlineDamage(double lowerLimit, double upperLimit) => false;

        /// <summary>
        /// The analysis makes no flooding calculation: its ratios stay unknown (-1).
        /// </summary>
        FloodingCalculations IStabilityRulesInput.Calculations { get; } = new FloodingCalculations();

        private double GetHeelAngle(StabilityAnalysisHeelResults r)
        {
            return r.RotationAngle.ConvertTo(Angle.Degree);
        }

        private double GetWaterlineZ(StabilityAnalysisHeelResults r)
        {
            return r.WaterlineZ.ConvertTo(Length.Metre);
        }

        private double GetLateralTrim(StabilityAnalysisHeelResults r)
        {
            return r.LateralTrim.ConvertTo(Angle.Degree);
        }
    }
}
