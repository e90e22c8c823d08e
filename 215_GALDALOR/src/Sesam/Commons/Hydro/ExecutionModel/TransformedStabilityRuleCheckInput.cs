namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    using System;
    using System.Linq;
    using OBBEBEX.Commons.Mathematics;
    using OBBEBEX.One.Geometry;
    using OBBEBEX.Sesam.Commons.Geometry.Evaluation;
    using GALDALOR.Sesam.Commons.Hydro.Analysis;
    using GALDALOR.Sesam.Commons.Hydro.Core;
    using GALDALOR.Sesam.Commons.Hydro.StabilityRules;
    using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

    /// <summary>
    /// Supplies fixed answers to the stability rules for a damaged load case: every flag returns
    /// true, every number returns zero and every curve returns null, so rules reading curves must
    /// cope with null.
    /// </summary>
    public class TransformedStabilityRuleCheckInput : IStabilityRulesInput
    {
        private readonly Rect3D[] damageExtents;
        private readonly StabilityAnalysisContext stabilityAnalysisContext;
        private readonly double deltaVcg;

        private StabilityAnalysisResultTransformer resultTransformation;

        private IMomentCurve rightingMomentCurve;
        private IMomentCurve heelingMomentCurve;

        private ILeverCurve rightingArmCurve;
        private ILeverCurve rightingArmWithoutDeckTanksCurve;
        private ILeverCurve heelingArmCurve;

        private IHeightCurve waterlineZCurve;
        private IAngularCurve lateralTrimCurve;

        private IHeightCurve[] openingHeightCurves;

        private IHeightCurve minimumOpeningHeightCurve;
        private IHeightCurve minimumUnprotectedOpeningHeightCurve;
        private IHeightCurve minimumIntactNonWeathertightOpeningHeightCurve;
        private IHeightCurve minimumWeathertightOpeningHeightCurve;

        private bool isRemoteFlooding;

        /// <summary>
        /// Only the damage extents are kept. The deltaVcg argument and the other fields are never
        /// assigned, so they stay at their defaults.
        /// </summary>
        public TransformedStabilityRuleCheckInput(StabilityAnalysisContext stabilityAnalysisContext, double deltaVcg)
        {
            // Only open compartments count toward the damage extents. With no open compartments
            // the extents array is empty, not null.
            var damageCompartments = stabilityAnalysisContext.Damage.Compartments.Where(c => c.IsOpen).ToArray();
            this.damageExtents = damageCompartments.Select(c => c.CalculateExtents()).ToArray();
        }

        /// <summary>
        /// Always true, so rules treat this input as a damaged load case whatever the context
        /// holds.
        /// </summary>
        bool IStabilityRulesInput.IsDamagedLoadCase
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The setter discards its value, so this property always reads true.
        /// </summary>
        public bool IsRemoteFlooding
        {
            get
            {
                return true;
            }

            private set
            {
            }
        }

        public bool HasEquilibriumCondition => true;

        double IStabilityRulesInput.MetacentricHeight
        {
            get
            {
                return 0;
            }
        }

        IMomentCurve IStabilityRulesInput.RightingMomentCurve
        {
            get
            {
                return null;
            }
        }

        IMomentCurve IStabilityRulesInput.HeelingMomentCurve
        {
            get
            {
                return null;
            }
        }

        ILeverCurve IStabilityRulesInput.RightingArmCurve
        {
            get
            {
                return null;
            }
        }

        public ILeverCurve RightingArmWithoutDeckTanksCurve
        {
            get
            {
                return null;
            }
        }

        ILeverCurve IStabilityRulesInput.HeelingArmCurve
        {
            get
            {
                return null;
            }
        }

        IHeightCurve IStabilityRulesInput.WaterlineZCurve
        {
            get
            {
                return null;
            }
        }

        IAngularCurve IStabilityRulesInput.LateralTrimCurve
        {
            get
            {
                return null;
            }
        }

        IHeightCurve IStabilityRulesInput.MinimumOpeningHeightCurve
        {
            get
            {
                return null;
            }
        }

        public IHeightCurve MinimumWeathertightOpeningHeightCurve
        {
            get
            {
                return null;
            }
        }

        public IHeightCurve MinimumIntactUnprotectedOpeningHeightCurve
        {
            get
            {
                return null;
            }
        }

        IHeightCurve IStabilityRulesInput.MinimumUnprotectedOpeningHeightCurve
        {
            get
            {
                return null;
            }
        }

        IHeightCurve IStabilityRulesInput.DeckHeightCurve
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Zero openings while the opening flags below report true, so rules must not index
        /// openings from these flags.
        /// </summary>
        int IStabilityRulesInput.OpeningsCount
        {
            get
            {
                return 0;
            }
        }

        bool IStabilityRulesInput.HasFloodableOpenings
        {
            get
            {
                return true;
            }
        }

        bool IStabilityRulesInput.HasUnprotectedOpenings
        {
            get
            {
                return true;
            }
        }

        bool IStabilityRulesInput.HasIntactNonWeathertightOpenings
        {
            get
            {
                return true;
            }
        }

        bool IStabilityRulesInput.HasWeathertightOpenings
        {
            get
            {
                return true;
            }
        }

        double IStabilityRulesInput.EquilibriumInclinationAngle
        {
            get
            {
                return 0;
            }
        }

        double IStabilityRulesInput.UprightAngle
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// A null axis, so callers needing a rotation axis must check before use.
        /// </summary>
        Vector3D IStabilityRulesInput.RotationAxis => null;

        /// <summary>
        /// The default member of the enum, not one derived from the context.
        /// </summary>
        MobileOffshoreDrillingUnitTypes IStabilityRulesInput.MobileOffshoreDrillingUnitType => default(MobileOffshoreDrillingUnitTypes);

        IHeightCurve IStabilityRulesInput.GetHeightCurveForOpening(int openingNumber)
        {
            return null;
        }

        IAngularCurve IStabilityRulesInput.GetComputedCurve(Func<double, double> function, double fromAngle, double toAngle)
        {
            return null;
        }

        /// <summary>
        /// True for any limits, including a lower limit above the upper one.
        /// </summary>
        bool IStabilityRulesInput.HasWaterlineDamage(double lowerLimit, double upperLimit)
        {
            return true;
        }

        /// <summary>
        /// Always zero whatever heel result is passed, including null.
        /// </summary>
        private double GetHeelAngle(StabilityAnalysisHeelResults r)
        {
            return 0;
        }

        private double GetWaterlineZ(StabilityAnalysisHeelResults r)
        {
            return 0;
        }

        private double GetLateralTrim(StabilityAnalysisHeelResults r)
        {
            return 0;
        }
    }
}
