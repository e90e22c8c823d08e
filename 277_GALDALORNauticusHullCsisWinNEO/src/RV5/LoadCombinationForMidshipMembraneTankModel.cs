using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    public partial class LoadCombinationForMidshipMembraneTankModel :
        LoadCombinationForTankModel
    {
        /// <summary>
        /// Check whether the box is at midship
        /// </summary>
        public bool IsAtMidship
        {
            get;
            set;
        }

        /// <summary>
        /// Collision LongitudinalAcceleratoinFactor
        /// </summary>
        readonly Dictionary<int, AdditionalLoad> _additionalLoads =
            new Dictionary<int, AdditionalLoad>()
            {
                {   5, 
                    new AdditionalLoad()
                    {
                            LoadType = AdditionalDesignLoadTypeEnum.Collision,
                            CollisionLongitudinalAccelerationFactor = 0.5
                    }
                }
            };

        /// <summary>
        /// Initializes a new instance of the LoadCombinationForMidshipMembraneTankModel class for
        /// the default load combination model.
        /// </summary>
        public LoadCombinationForMidshipMembraneTankModel()
        {
        }
        /// <summary>
        /// Initializes a new instance of the LoadCombinationForMidshipMembraneTankModel class for
        /// the default loading pattern.
        /// </summary>
        public LoadCombinationForMidshipMembraneTankModel(
            double ruleLength,
            double mouldedDepth,
            double mouldedBreadth,
            double scantlingDraught,
            double minimumBallastDraught,
            double midshipPosition,
            double aftBulkheadPosition,
            double forwardBulkheadPosition
            )
        {
            // The tank counts as midship only when the aft bulkhead lies strictly aft of midship
            // and the forward bulkhead strictly forward of it; a bulkhead exactly at midship gives
            // false.
            IsAtMidship =
                aftBulkheadPosition < midshipPosition &&
                       forwardBulkheadPosition > midshipPosition;

            // Initialize Loading Pattern
            var minimumSeagoingDraught = CalculateMinimumSeagoingDraught(mouldedDepth);
            var minimumHarbourDraught =
                CalculateMinimumHarbourDraught(ruleLength, mouldedDepth, minimumBallastDraught);

            LoadingPattern =
                DefaultLoadingPattern(
                    mouldedBreadth,
                    scantlingDraught,
                    minimumSeagoingDraught,
                    minimumHarbourDraught
                    );
        }

        /// <summary>
        /// Calculates the minimum seagoing draught.
        /// </summary>
        /// <returns>The minimum seagoing draught.</returns>
        double CalculateMinimumSeagoingDraught(
            double mouldedDepth)
        {
            // For example a moulded depth of 20 m gives a minimum seagoing draught of 7 m.
            return 0.35 * mouldedDepth;
        }
        /// <summary>
        /// Calculates the minimum harbour draught.
        /// </summary>
        /// <returns>The minimum harbour draught.</returns>
        double CalculateMinimumHarbourDraught(
            double ruleLength,
            double mouldedDepth,
            double minimumBallastDraught)
        {
            // Harbour draught is the smaller of 0.35 * D and 2 + 0.02 * L, e.g. D = 20 and L = 250
            // give min(7.0, 7.0) = 7.0.
            double mship = Math.Min(
                CalculateMinimumSeagoingDraught(mouldedDepth),
                2.0 + 0.02 * ruleLength);
            // A zero or negative ballast draught is treated as not given and does not lower the
            // result.
            if (minimumBallastDraught > 0)
            {
                mship = Math.Min(
                    mship,
                    minimumBallastDraught);
            }
            return mship;
        }

        /// <summary>
        /// Gets the condition type of "INTERMEDIATE","SEAGOING","HARBOUR" 
        /// without loading and ballasting sequence.
        /// It is dmendent on L.P. only.
        /// </summary>
        /// <param name="lp">Loading Pattern Number</param>
        /// <returns>The condition type</returns>
        public override LoadingTypeEnum GetCondition(
            int lp)
        {
            // Every pattern is treated as seagoing, whatever the number.
            return LoadingTypeEnum.SeagoingCondition;
        }
        /// <summary>
        /// Gets the sagging bending moment correction type for the specified lp
        /// </summary>
        /// <param name="lp">Loading Pattern Number</param>
        /// <returns></returns>
        public override HSRMomentCorrectionEnum
            GetBendingMomentCorrectionType(int lp)
        {
            return HSRMomentCorrectionEnum.Yes;
        }
        /// <summary>
        /// Gets the horizontal bending moment correction type 
        /// for the specified lp and lc
        /// </summary>
        /// <param name="lp">Loading Pattern Number</param>
        /// <param name="lc">Load Case Number</param>
        /// <returns></returns>
        public override HSRMomentCorrectionEnum
            GetHorizontalBendingMomentCorrectionType(
                int lp,
                int lc)
        {
            return HSRMomentCorrectionEnum.Yes;
        }

        /// <summary>
        /// Gets the torsional moment correction type for the specified lp and lc.
        /// </summary>
        /// <param name="lp">The lp.</param>
        /// <param name="lc">The lc.</param>
        /// <returns></returns>
        public override HSRMomentCorrectionEnum GetTorsionalMomentCorrectionType(int lp, int lc)
        {
            return HSRMomentCorrectionEnum.Yes;
        }


        /// <summary>
        /// Gets the information for definition of dynamic condition 
        /// for the specified L.P.
        /// </summary>
        /// <param name="lp">Loading Pattern Number</param>
        /// <returns>
        /// Return true if the specified L.P. is dynamic condition, 
        /// otherwise false.
        /// </returns>
        public override bool IsDynamicCondition(int lp)
        {
            // L.P.=1,2: dynamic condition
            // L.P.=3,4,5: static
            return lp < 3;
        }

        /// <summary>
        /// Gets the number of longitudinal definition position.
        /// </summary>
        /// <returns></returns>
        public override int GetLongitudinalPositionCount()
        {
            return 3;
        }
        /// <summary>
        /// Gets the number of transverse definition position.
        /// </summary>
        /// <returns></returns>
        public override int GetTransversePositionCount()
        {
            return 1;
        }
        /// <summary>
        /// Gets the information about the target 
        /// section force location (SFL) for the specified Load Case.
        /// </summary>
        /// <param name="lp">Loading Pattern</param>
        /// <param name="lc">Load Case Number</param>
        /// <param name="hogsag">
        /// Specify Sagging or Hogging. Or Don't Specify
        /// </param>
        /// <param name="maxSFLC">
        /// Specifies whether the maximum SF location should be detected.
        /// If true, maximum SF location is detected.
        /// If false, target SF location if used.
        /// You see length of this list if you use No Longitudinal 
        /// SFLC (such as dummy)
        /// </param>
        /// <param name="targetSFBhd">
        /// Specifies the target bulkhead index number
        /// used to evaluate the load case.
        /// For example, Number 3 is Atiship bulkhead in Amidship Array.
        /// You see length of this list if you use No Longitudinal 
        /// SFLC (such as dummy)
        /// </param>
        /// <returns>
        /// returns the number of evaluated section
        /// force location count for a specified Load Case(L.C.).
        /// </returns>
        public override int GetMaxSFLC(
            int lp,
            int lc,
            HSRHogSagEnum hogsag,
            out List<bool> maxSFLC,
            out List<TargetSFBulkheadEnum> targetSFBhd)
        {
            // Both lists are rebuilt on every call and always have the same length, so index i of
            // one pairs with index i of the other.
            maxSFLC = new List<bool>();
            targetSFBhd = new List<TargetSFBulkheadEnum>();

            // The load case is looked up before the switch because patterns 1 and 2 branch on it,
            // while patterns 3 to 5 ignore it.
            HSRLoadCaseEnum loadCase = GetLoadCase(lp, lc);
            switch (lp)
            {
                case 1: //---- LPLPMAIN ----------
                    if (hogsag ==
                        HSRHogSagEnum.NA
                        && (loadCase == HSRLoadCaseEnum.SW_MPS_STBD_SAGGING
                        || loadCase == HSRLoadCaseEnum.SW_MPS_PORT_SAGGING))
                    {
                        // A midship tank checks both A and B bulkheads for the maximum shear
                        // force; otherwise only C is checked.
                        if (IsAtMidship)
                        {
                            maxSFLC.Add(true);
                            targetSFBhd.Add(TargetSFBulkheadEnum.Aft);
                            maxSFLC.Add(true);
                            targetSFBhd.Add(TargetSFBulkheadEnum.Forward);
                        }
                        else
                        {
                            maxSFLC.Add(true);
                            targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
                        }
                    }
                    // Hogging Static - SW_MPS_ST > Lower valuse 
                    // between MSF2 and MSF3 in static condition
                    // Hogging Dynamic - SW_MPS_WH > MSF 3
                    else if (hogsag == HSRHogSagEnum.Hog
                        && (loadCase
                        == HSRLoadCaseEnum.SW_MPS_STBD_HOGGING
                        || loadCase
                        == HSRLoadCaseEnum.SW_MPS_PORT_HOGGING))
                    {
                        // For a midship tank this branch adds nothing, so the method returns 0 and
                        // no section force location is evaluated for this case.
                        if (IsAtMidship)
                        {
                        }
                        else
                        {
                            maxSFLC.Add(true);
                            targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
                        }
                    }
                    else
                    {
                        // Every other combination gets one fixed location at C without searching
                        // for the maximum.
                        maxSFLC.Add(false);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
                    }
                    break;
                case 2: //---- LPLPBAL ----------
                        // Hogging / Seagoing / Full Ballast / StaticWithMorison
                    if (hogsag == HSRHogSagEnum.Hog
                        && (loadCase == HSRLoadCaseEnum.SW_MPS_STBD_HOGGING
                        || loadCase == HSRLoadCaseEnum.SW_MPS_PORT_HOGGING))
                    {
                        if (IsAtMidship)
                        {
                            maxSFLC.Add(true);
                            targetSFBhd.Add(TargetSFBulkheadEnum.Aft);
                            maxSFLC.Add(true);
                            targetSFBhd.Add(TargetSFBulkheadEnum.Forward);
                        }
                        else
                        {
                            maxSFLC.Add(true);
                            targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
                        }
                    }
                    else if (hogsag == HSRHogSagEnum.NA
                        && (loadCase == HSRLoadCaseEnum.SW_MPS_STBD_SAGGING
                        || loadCase == HSRLoadCaseEnum.SW_MPS_PORT_SAGGING))
                    {
                        // As in pattern 1 hogging, a midship tank gets no location here and the
                        // count is 0.
                        if (IsAtMidship)
                        {
                        }
                        else
                        {
                            maxSFLC.Add(true);
                            targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
                        }
                    }
                    else
                    {
                        maxSFLC.Add(false);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
                    }
                    break;
                case 3: //---- LPLD_UPM ----------
                        // Hogging / Seagoing / StaticWithMorison
                    if (hogsag == HSRHogSagEnum.Hog)
                    {
                        // Pattern 3 uses A and B for hogging whatever the midship flag or load
                        // case is.
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Aft);
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Forward);
                    }
                    else
                    {
                        maxSFLC.Add(false);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
                    }
                    break;
                case 4: //---- LPLD_ADL ----------
                        // SAGGING / Seagoing / Static
                    if (hogsag == HSRHogSagEnum.NA)
                    {
                        // Pattern 4 uses A and B when no hog or sag is specified, whatever the
                        // midship flag is.
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Aft);
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Forward);
                    }
                    else
                    {
                        maxSFLC.Add(false);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
                    }
                    break;
                case 5: // ---- LPLD_COLISSION ----------
                        // SAGGING / Seagoing / Static
                    maxSFLC.Add(false);
                    targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
                    break;
                // An unknown pattern leaves both lists empty and the method returns 0.
                default:
                    // other LP  is not supported in this context.
                    break;
            }

            // The return value equals the length of both out lists.
            return maxSFLC.Count;
        }

        /// <summary>
        /// Gets additional load for the specified LP
        /// </summary>
        /// <param name="lp">Loading Pattern Number</param>
        /// <returns>
        /// returns additional load information for collision
        /// or additional tank pressure.
        /// </returns>
        public override AdditionalLoad GetAdditionalLoad(int lp)
        {
            // Only pattern 5 has an entry, so every other pattern gets a new NotApplicable load on
            // each call.
            if (!_additionalLoads.ContainsKey(lp))
            {
                return new AdditionalLoad()
                {
                    LoadType = AdditionalDesignLoadTypeEnum.Undefined,
                };
            }

            // The same stored instance is returned on every call for pattern 5, so changes made by
            // a caller affect later calls.
            return _additionalLoads[lp];
        }

        /// <summary>
        /// Gets load scenario for the sloshing criteria.
        /// </summary>
        public override HSRLoadScenarioEnum GetLoadScenario(int lp, int lc)
        {
            // Patterns outside 1 to 5 keep NA, which means sloshing is not considered.
            HSRLoadScenarioEnum res = HSRLoadScenarioEnum.Undefined;
            // Only when calculate Sloshing impact load pressure ph
            // NA: Will not consider Sloshing

            switch (lp)
            {
                case 1:
                case 2:
                    res = HSRLoadScenarioEnum.ScenarioDot68h; // in Consideration of 
                                                              // 68% of cross section
                    break;
                case 3:
                case 4:
                    res = HSRLoadScenarioEnum.ScenarioLiquidizationH; // in Consideration of 
                                                                      // Refer to pt.6Ch.1Sec.12
                    break;
                case 5:
                    res = HSRLoadScenarioEnum.ScenarioDot86h; // in Consideration of 
                                                              // 86% of cross section and assume h=hLT
                    break;
                default:
                    break;
            }
            return res;
        }
    }
}
