/*
 * Supplies rule data for a cargo-tank model at midship with independent tanks, keyed by loading
 * pattern number lp (1 to 13) and load case lc. The constructor records whether the tank bulkheads
 * straddle midship and which cargo region the tank is in. It then builds the default loading
 * pattern list for that region, using a ballast draught capped by a length-based formula. Most
 * overrides are fixed lookups: sets of pattern numbers map to correction flags, heel angles,
 * collision loads or a zero wave bending factor, with a fallback for unlisted numbers. GetMaxSFLC
 * dispatches on CargoRegion to one of three builders that fill two parallel lists, so CargoRegion
 * and IsAtMidship must be set before it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;
namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    public partial class LoadCombinationForMidshipIndependentTankModel : LoadCombinationForTankModel
    {
        /// <summary>
        /// Collision loads for patterns 8, 9, 10, 11 and 13. Only 10 and 11 set a longitudinal
        /// acceleration factor (0.5 and -0.25); the others keep the initializer default. Pattern 12
        /// and every other number are not here, so GetAdditionalLoad gives them an Undefined load.
        /// </summary>
        private readonly Dictionary<int, AdditionalLoad> _additionalLoads = new Dictionary<int, AdditionalLoad>
        {
              {8, new AdditionalLoad
                {
                    LoadType = AdditionalDesignLoadTypeEnum.Collision,
                }
            },
            {9,new AdditionalLoad
                {
                    LoadType = AdditionalDesignLoadTypeEnum.Collision,
                }
            },
            {10, new AdditionalLoad
                {
                    LoadType = AdditionalDesignLoadTypeEnum.Collision,
                    CollisionLongitudinalAccelerationFactor = 0.5
                }
            },
            {11,new AdditionalLoad
                {
                    LoadType = AdditionalDesignLoadTypeEnum.Collision,
                    CollisionLongitudinalAccelerationFactor = -0.25
                }
            },
            {13, new AdditionalLoad
                {
                    LoadType = AdditionalDesignLoadTypeEnum.Collision,
                }
            }
        };

        /// <summary>
        /// Heel angle of 30 for patterns 8, 9 and 13; GetHeelAngle returns 0 for any other pattern.
        /// </summary>
        private readonly Dictionary<int, double> _heelAngle = new Dictionary<int, double>
        {
            {8,30}, {9,30}, {13,30}
        };

        /// <summary>
        /// Leaves IsAtMidship false and CargoRegion at its enum default, and does not build
        /// LoadingPattern; callers using this constructor must set these themselves.
        /// </summary>
        public LoadCombinationForMidshipIndependentTankModel()
        {

        }

        public LoadCombinationForMidshipIndependentTankModel(
                double ruleLength, double mouldedDepth, double mouldedBreadth,
                double scantlingDraught, double minimumBallastDraught, double damagedDraught, double midshipPosition,
                double aftBulkheadPosition, double forwardBulkheadPosition, CargoRegionEnum cargoRegion)
        {
            // Both comparisons are strict, so a bulkhead exactly at midship gives false. Example:
            // midship 110 with aft 100 and forward 120 gives true, but aft 110 gives false.
            IsAtMidship = aftBulkheadPosition < midshipPosition && forwardBulkheadPosition > midshipPosition;
            // Must be assigned before DefaultLoadingPattern runs, because that method switches on
            // CargoRegion to pick the region table.
            this.CargoRegion = cargoRegion;
            // Example: ruleLength 200 gives 2.0 + 0.02 * 200 = 6.0; with minimumBallastDraught 5.5
            // the result is 5.5.
            var maximumTa3 = this.CalculateMaximumTA3(ruleLength, minimumBallastDraught);
            this.LoadingPattern = this.DefaultLoadingPattern(
                mouldedBreadth,
                scantlingDraught,
                maximumTa3,
                damagedDraught);

        }

        /// <summary>
        /// Returns the smaller of the length-based draught 2.0 + 0.02 * ruleLength and the minimum
        /// ballast draught, so the given ballast draught is never exceeded.
        /// </summary>
        private double CalculateMaximumTA3(double ruleLength, double minimumBallastDraught)
        {
            const double ta2Global = 2.0;
            const double ta2Spec = 0.02;
            var result = ta2Global + (ta2Spec * ruleLength);
            return Math.Min(result, minimumBallastDraught);

        }
        /// <summary>
        /// Picks the region-specific pattern builder and passes the draught arguments through
        /// unchanged. Any region other than Aft or Forward, including an unset value, falls to the
        /// midship builder.
        /// </summary>
        private List<LoadCombinationForTank> DefaultLoadingPattern(
            double mouldedBreadth, double scantlingDraught,double maximumTa3,
            double damagedDraught)
        {
            switch (CargoRegion)
            {
                case CargoRegionEnum.AftRegion:
                    return this.DefaultLoadingPatternAft202009(mouldedBreadth, scantlingDraught, maximumTa3, damagedDraught);
                case CargoRegionEnum.ForwardRegion:
                    return this.DefaultLoadingPatternFwd202009(mouldedBreadth, scantlingDraught, maximumTa3, damagedDraught);
                default:
                    return this.DefaultLoadingPatternMid202009(mouldedBreadth, scantlingDraught, maximumTa3, damagedDraught);
            }
        }
        /// <summary>
        /// Returns Undefined for every lp, so no loading condition type is reported for this model.
        /// </summary>
        public override LoadingTypeEnum GetCondition(int lp)
        {
            return LoadingTypeEnum.Undefined;
        }


        /// <summary>
        /// Keyed on lc: cases 1, 2, 3 and 8 to 13 get factor 0, which removes the wave vertical
        /// bending moment. Cases 4 to 7 and any other number get the default 1. The table is
        /// rebuilt on each call.
        /// </summary>
        public override double GetWaveVerticalBendingMomentFactor(int lc)
        {
            return new Dictionary<int, double>
            {
                {1,0},
                {2,0},
                {3,0},
                {8,0},
                {9,0},
                {10,0},
                {11,0},
                {12,0},
                {13,0},
            }.TryGetValue(lc, out var factor) ? factor : 1;
        }


        /// <summary>
        /// Yes only for patterns 7 to 13; patterns 1 to 6 and any other number get No.
        /// </summary>
        public override HSRMomentCorrectionEnum GetBendingMomentCorrectionType(int lp)
        {
            return lp is 7 or 8 or 9 or 10 or 11 or 12 or 13
                ? HSRMomentCorrectionEnum.Yes
                : HSRMomentCorrectionEnum.No;

        }

        /// <summary>
        /// lc is ignored. Yes for patterns 1, 2, 3 and 7 to 13, and No for 4, 5 and 6, which are
        /// the patterns IsDynamicCondition reports as dynamic.
        /// </summary>
        public override HSRMomentCorrectionEnum GetHorizontalBendingMomentCorrectionType(int lp, int lc)
        {
            return new[] { 1, 2, 3, 7, 8, 9, 10, 11, 12, 13 }.Contains(lp)
                ? HSRMomentCorrectionEnum.Yes
                : HSRMomentCorrectionEnum.No;
        }

        /// <summary>
        /// Only pattern 13 gets torsional moment correction; lc is ignored.
        /// </summary>
        public override HSRMomentCorrectionEnum GetTorsionalMomentCorrectionType(int lp, int lc)
        {
            return lp is 13 ? HSRMomentCorrectionEnum.Yes : HSRMomentCorrectionEnum.No;

        }
        /// <summary>
        /// Pattern 13 is forced to Yes; every other pattern takes the base class decision for the
        /// same lp, lc and hog/sag.
        /// </summary>
        public override HSRShearForceCorrectionEnum GetShearForceCorrectionType(int lp, int lc, HSRHogSagEnum hogsag)
        {
            return lp is 13 ? HSRShearForceCorrectionEnum.Yes : base.GetShearForceCorrectionType(lp, lc, hogsag);

        }

        /// <summary>
        /// Patterns 4, 5 and 6 are the dynamic ones; every other number returns false.
        /// </summary>
        public override bool IsDynamicCondition(int lp)
        {
            return new[] { 4, 5, 6 }.Contains(lp);
        }

        /// <summary>
        /// Fixed at three longitudinal positions, whatever the cargo region or pattern.
        /// </summary>
        public override int GetLongitudinalPositionCount()
        {
            return 3;
        }
        /// <summary>
        /// Fixed at two transverse positions, whatever the cargo region or pattern.
        /// </summary>
        public override int GetTransversePositionCount()
        {
            return 2;
        }

        /// <summary>
        /// Both out lists are new on each call, so they are never null. They are filled in step,
        /// one flag per target bulkhead, and the return value is their shared length. The count is
        /// usually 1 or 2, but the midship builder can leave the lists empty.
        /// </summary>
        public override int GetMaxSFLC(int lp, int lc, HSRHogSagEnum hogsag,
                                        out List<bool> maxSfLc, out List<TargetSFBulkheadEnum> targetSfBhd)
        {
            maxSfLc = new List<bool>();
            targetSfBhd = new List<TargetSFBulkheadEnum>();
            switch (this.CargoRegion)
            {
                case CargoRegionEnum.AftRegion:
                    this.GetMaxSfLcAft(lp, lc, hogsag, maxSfLc, targetSfBhd);
                    break;
                case CargoRegionEnum.ForwardRegion:
                    this.GetMaxSfLcFwd(lp, lc, hogsag, maxSfLc, targetSfBhd);
                    break;
                default:
                    this.GetMaxSfLcMid(lp, lc, hogsag, maxSfLc, targetSfBhd);
                    break;
            }
            return maxSfLc.Count;
        }
        /// <summary>
        /// Aft region: for patterns 2 and 3 in hogging, and for patterns 5 and 6 with a ±45 or
        /// Sign1/Sign2 load case, it adds two flagged entries (Forward then Aft). Every other
        /// combination gets one unflagged Middle entry.
        /// </summary>
        private void GetMaxSfLcAft(int lp, int lc, HSRHogSagEnum hogsag, List<bool> maxSfLc, List<TargetSFBulkheadEnum> targetSfBhd)
        {
            // The load case only matters for patterns 5 and 6; for other patterns it is looked up
            // but not used.
            var loadCase = this.GetLoadCase(lp, lc);
            switch (lp)
            {
                case 2:

                    if (hogsag == HSRHogSagEnum.Hog)
                    {
                        maxSfLc.Add(true);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Forward);
                        maxSfLc.Add(true);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Aft);
                    }
                    else
                    {
                        maxSfLc.Add(false);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Middle);
                    }
                    break;
                case 3:
                    if (hogsag == HSRHogSagEnum.Hog)
                    {
                        maxSfLc.Add(true);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Forward);
                        maxSfLc.Add(true);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Aft);
                    }
                    else
                    {
                        maxSfLc.Add(false);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Middle);
                    }
                    break;
                case 5:
                    if (loadCase is HSRLoadCaseEnum.Negative45 or HSRLoadCaseEnum.Positive45 or
                        HSRLoadCaseEnum.Sign1 or HSRLoadCaseEnum.Sign2)
                    {
                        maxSfLc.Add(true);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Forward);
                        maxSfLc.Add(true);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Aft);
                    }
                    else
                    {
                        maxSfLc.Add(false);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Middle);
                    }
                    break;
                case 6:
                    if (loadCase is HSRLoadCaseEnum.Negative45 or HSRLoadCaseEnum.Positive45 or
                        HSRLoadCaseEnum.Sign1 or HSRLoadCaseEnum.Sign2)
                    {
                        maxSfLc.Add(true);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Forward);
                        maxSfLc.Add(true);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Aft);
                    }
                    else
                    {
                        maxSfLc.Add(false);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Middle);
                    }
                    break;
                default:
                    maxSfLc.Add(false);
                    targetSfBhd.Add(TargetSFBulkheadEnum.Middle);
                    break;
            }
        }
        /// <summary>
        /// Midship region: pattern 2 flags in hogging but pattern 3 flags in sagging. Patterns 5
        /// and 6 also depend on the load case and on IsAtMidship, which sets whether two bulkhead
        /// entries or one Middle entry are produced.
        /// </summary>
        private void GetMaxSfLcMid(int lp, int lc, HSRHogSagEnum hogsag, List<bool> maxSfLc, List<TargetSFBulkheadEnum> targetSfBhd)
        {

            var loadCase = this.GetLoadCase(lp, lc);
            switch (lp)
            {
                case 2:

                    if (hogsag == HSRHogSagEnum.Hog)
                    {
                        maxSfLc.Add(true);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Forward);
                        maxSfLc.Add(true);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Aft);
                    }
                    else
                    {
                        maxSfLc.Add(false);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Middle);
                    }
                    break;
                case 3:
                    if (hogsag == HSRHogSagEnum.Sag)
                    {
                        maxSfLc.Add(true);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Forward);
                        maxSfLc.Add(true);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Aft);
                    }
                    else
                    {
                        maxSfLc.Add(false);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Middle);
                    }
                    break;
                // Hogging with a ±45 case gives Forward and Aft when at midship, else one flagged
                // Middle entry. Otherwise Sign1/Sign2 gives one flagged Middle entry away from
                // midship and nothing at midship, and any other case gives one unflagged Middle
                // entry.
                case 5:
                    if (hogsag == HSRHogSagEnum.Hog)
                    {
                        if (loadCase is HSRLoadCaseEnum.Negative45 or HSRLoadCaseEnum.Positive45)
                        {
                            if (this.IsAtMidship)
                            {
                                maxSfLc.Add(true);
                                targetSfBhd.Add(TargetSFBulkheadEnum.Forward);
                                maxSfLc.Add(true);
                                targetSfBhd.Add(TargetSFBulkheadEnum.Aft);
                            }
                            else
                            {
                                maxSfLc.Add(true);
                                targetSfBhd.Add(TargetSFBulkheadEnum.Middle);

                            }
                            // Leaves the switch, so the Sign1/Sign2 check below only runs for
                            // sagging or for hogging with a load case other than ±45.
                            break;
                        }

                    }

                    // Example: sagging, Sign1, IsAtMidship true adds nothing here, so GetMaxSFLC
                    // returns 0 with empty lists.
                    if (loadCase is HSRLoadCaseEnum.Sign1 or HSRLoadCaseEnum.Sign2)
                    {
                        if (!this.IsAtMidship)
                        {
                            maxSfLc.Add(true);
                            targetSfBhd.Add(TargetSFBulkheadEnum.Middle);
                        }
                    }
                    else
                    {
                        maxSfLc.Add(false);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Middle);
                    }
                    break;
                // Mirror of pattern 5 with the roles swapped: sagging with Sign1/Sign2 takes
                // priority, and the ±45 cases follow the fallback path.
                case 6:
                    if (hogsag == HSRHogSagEnum.Sag)
                    {
                        if (loadCase is HSRLoadCaseEnum.Sign1 or HSRLoadCaseEnum.Sign2)
                        {
                            if (this.IsAtMidship)
                            {
                                maxSfLc.Add(true);
                                targetSfBhd.Add(TargetSFBulkheadEnum.Forward);
                                maxSfLc.Add(true);
                                targetSfBhd.Add(TargetSFBulkheadEnum.Aft);
                            }
                            else
                            {
                                maxSfLc.Add(true);
                                targetSfBhd.Add(TargetSFBulkheadEnum.Middle);

                            }
                            break;
                        }
                    }

                    // A ±45 case at midship adds no entry, so the count is 0 there; away from
                    // midship it adds one flagged Middle entry.
                    if (loadCase is HSRLoadCaseEnum.Negative45 or HSRLoadCaseEnum.Positive45)
                    {
                        if (!this.IsAtMidship)
                        {
                            maxSfLc.Add(true);
                            targetSfBhd.Add(TargetSFBulkheadEnum.Middle);
                        }
                    }
                    else
                    {
                        maxSfLc.Add(false);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Middle);
                    }
                    break;
                default:
                    maxSfLc.Add(false);
                    targetSfBhd.Add(TargetSFBulkheadEnum.Middle);
                    break;
            }
        }


        /// <summary>
        /// Forward region: pattern 2 flags in sagging and pattern 3 in hogging, the reverse of the
        /// aft builder for pattern 2. Patterns 5 and 6 follow the same load case rule as the aft
        /// region.
        /// </summary>
        private void GetMaxSfLcFwd(int lp, int lc, HSRHogSagEnum hogsag, List<bool> maxSfLc, List<TargetSFBulkheadEnum> targetSfBhd)
        {
            var loadCase = this.GetLoadCase(lp, lc);
            switch (lp)
            {
                case 2:

                    if (hogsag == HSRHogSagEnum.Sag)
                    {
                        maxSfLc.Add(true);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Forward);
                        maxSfLc.Add(true);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Aft);
                    }
                    else
                    {
                        maxSfLc.Add(false);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Middle);
                    }
                    break;
                case 3:
                    if (hogsag == HSRHogSagEnum.Hog)
                    {
                        maxSfLc.Add(true);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Forward);
                        maxSfLc.Add(true);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Aft);
                    }
                    else
                    {
                        maxSfLc.Add(false);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Middle);
                    }
                    break;
                case 5:
                    if (loadCase is HSRLoadCaseEnum.Negative45 or HSRLoadCaseEnum.Positive45 or
                        HSRLoadCaseEnum.Sign1 or HSRLoadCaseEnum.Sign2)
                    {
                        maxSfLc.Add(true);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Forward);
                        maxSfLc.Add(true);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Aft);
                    }
                    else
                    {
                        maxSfLc.Add(false);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Middle);
                    }
                    break;
                case 6:
                    if (loadCase is HSRLoadCaseEnum.Negative45 or HSRLoadCaseEnum.Positive45 or
                        HSRLoadCaseEnum.Sign1 or HSRLoadCaseEnum.Sign2)
                    {
                        maxSfLc.Add(true);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Forward);
                        maxSfLc.Add(true);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Aft);
                    }
                    else
                    {
                        maxSfLc.Add(false);
                        targetSfBhd.Add(TargetSFBulkheadEnum.Middle);
                    }
                    break;
                default:
                    maxSfLc.Add(false);
                    targetSfBhd.Add(TargetSFBulkheadEnum.Middle);
                    break;
            }
        }
        /// <summary>
        /// Patterns with a table entry get the stored object; any other pattern gets a new
        /// Undefined load on each call.
        /// </summary>
        public override AdditionalLoad GetAdditionalLoad(int lp)
        {
            return _additionalLoads.ContainsKey(lp) ? _additionalLoads[lp] : new AdditionalLoad { LoadType = AdditionalDesignLoadTypeEnum.Undefined };
        }

        /// <summary>
        /// Unlisted patterns get a heel angle of 0 rather than a missing-key error.
        /// </summary>
        public override double GetHeelAngle(int lp)
        {
            return _heelAngle.TryGetValue(lp, out var value) ? value : 0;
        }

        /// <summary>
        /// Every pattern from 1 to 13 maps to Seagoing_Ex even though they are listed in three
        /// groups. Any other number stays Undefined, and lc is ignored.
        /// </summary>
        public override HSRLoadScenarioEnum GetLoadScenario(int lp, int lc)
        {
            var result = HSRLoadScenarioEnum.Undefined;
            switch (lp)
            {
                case 1:
                case 2:
                case 3:
                    result = HSRLoadScenarioEnum.Seagoing_Ex;
                    break;
                case 4:
                case 5:
                case 6:
                    result = HSRLoadScenarioEnum.Seagoing_Ex;
                    break;
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                    result = HSRLoadScenarioEnum.Seagoing_Ex;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Set by the parameterised constructor from the bulkhead positions. Only the midship
        /// builder for maximum shear force reads it.
        /// </summary>
        public bool IsAtMidship { get; set; }
        /// <summary>
        /// Selects both the default loading pattern builder and the maximum shear force builder; an
        /// unlisted value is treated as midship by both.
        /// </summary>
        public CargoRegionEnum CargoRegion { get; set; }
    }
}
