/*
 * Builds the load-combination model for a forward membrane cargo tank from the main ship
 * dimensions and answers per-loading-pattern questions about it. The constructor derives a minimum
 * seagoing draught and a minimum harbour draught from the moulded depth, rule length and ballast
 * draught. It sets them before filling LoadingPattern with the default patterns. The overrides map
 * a 1-based loading pattern number to its dynamic or static status, its load scenario and its
 * additional load. They also give the moment correction types and, for a pattern and load case,
 * which bulkheads get a maximum-shear-force check. Pattern 8 is special throughout: a flooding
 * scenario with a collision additional load and no shear-force maximum.
 */
using System;
using System.Collections.Generic;

using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    /// <summary>
    /// 前方船倉トータルデザインロードケース設定モデルクラス
    /// </summary>
    public partial class LoadCombinationForForwardMembraneTankModel : LoadCombinationForTankModel
    {
        #region Properties
        /// <summary>
        /// 船幅
        /// </summary>
        private double MouldedBreadth { get; set; }

        /// <summary>
        /// 満載喫水
        /// </summary>
        private double ScantlingDraught { get; set; }

        /// <summary>
        /// 最小航海状態喫水
        /// </summary>
        private double MinimumSeagoingDraught { get; set; }

        /// <summary>
        /// 最小停泊状態喫水
        /// </summary>
        private double MinimumHarbourDraught { get; set; }
        #endregion Properties

        /// <summary>
        /// 追加荷重
        /// </summary>
        private readonly Dictionary<int, AdditionalLoad> _additionalLoads = new Dictionary<int, AdditionalLoad>
        {
            {
                8, new AdditionalLoad
                {
                    LoadType = AdditionalDesignLoadTypeEnum.Collision,
                    CollisionLongitudinalAccelerationFactor = 0.5
                }
            }
        };

        #region Constructor (1/2)
        /// <summary>
        /// 継承先で利用するための引数無しコンストラクタ。
        /// </summary>
        public LoadCombinationForForwardMembraneTankModel()
        {
        }

        /// <summary>
        /// 前方での船倉トータルデザインロードケース設定モデルクラス
        /// </summary>
        /// <param name="ruleLength">船長</param>
        /// <param name="mouldedDepth">船深</param>
        /// <param name="mouldedBreadth">船幅</param>
        /// <param name="scantlingDraught">満載喫水</param>
        /// <param name="minimumBallastDraught">最小バラスト喫水</param>
        public LoadCombinationForForwardMembraneTankModel(
            double ruleLength,
            double mouldedDepth,
            double mouldedBreadth,
            double scantlingDraught,
            double minimumBallastDraught)
        {
            // 船幅
            MouldedBreadth = mouldedBreadth;

            // 満載喫水
            ScantlingDraught = scantlingDraught;

            // 最小航海状態喫水
            MinimumSeagoingDraught = CalculateMinimumSeagoingDraught(mouldedDepth);

            // 最小停泊状態喫水
            MinimumHarbourDraught = CalculateMinimumHarbourDraught(
                ruleLength,
                mouldedDepth,
                minimumBallastDraught);

            // ロードケース
            LoadingPattern = DefaultLoadingPattern();
        }

        /// <summary>
        /// 最小航海状態喫水
        /// </summary>
        /// <param name="mouldedDepth">船深</param>
        /// <returns></returns>
        private double CalculateMinimumSeagoingDraught(double mouldedDepth)
        {
            // The seagoing minimum is 35% of moulded depth, so a 20 m depth gives 7.0 m. The
            // harbour calculation reuses this method, which keeps the two draughts consistent.
            return 0.35 * mouldedDepth;
        }

        /// <summary>
        /// 最小停泊状態喫水
        /// </summary>
        /// <param name="ruleLength">船長</param>
        /// <param name="mouldedDepth">船深</param>
        /// <param name="minimumBallastDraught">最小バラスト喫水</param>
        /// <returns>最小停泊状態喫水</returns>
        private double CalculateMinimumHarbourDraught(
            double ruleLength,
            double mouldedDepth,
            double minimumBallastDraught)
        {
            // Takes the smaller of the seagoing minimum and a length-based limit. For rule length
            // 200 m and depth 20 m that is min(7.0, 2.0 + 0.02 * 200 = 6.0) = 6.0 m.
            double draught = Math.Min(
                CalculateMinimumSeagoingDraught(mouldedDepth),
                2.0 + 0.02 * ruleLength);

            // A ballast draught of zero or below is ignored, so the length/depth result stands. A
            // positive value can only lower the draught, never raise it.
            if (minimumBallastDraught > 0)
            {
                // Continuing the example, a minimum ballast draught of 5.5 m gives min(6.0, 5.5) =
                // 5.5 m, while 6.5 m leaves 6.0 m.
                draught = Math.Min(draught, minimumBallastDraught);
            }

            return draught;
        }
        #endregion Constructor (1/2)

        #region Public Methods
        /// <summary>
        /// SFが最大となるDesignConditionの判定
        /// </summary>
        /// <param name="lp">荷重パターン</param>
        /// <param name="lc">ロードケース</param>
        /// <param name="hogsag">Hog&Sag</param>
        /// <param name="maxSFLC">SFが最大となるDesignConditionベクトル</param>
        /// <param name="targetSFBhd">targetSFBhdのベクトル</param>
        /// <returns>ベクトルの数</returns>
        public override int GetMaxSFLC(
            int lp,
            int lc,
            HSRHogSagEnum hogsag,
            out List<bool> maxSFLC,
            out List<TargetSFBulkheadEnum> targetSFBhd)
        {
            // The out lists are created fresh on every call and filled in step. Entry n of maxSFLC
            // pairs with entry n of targetSFBhd, and both always end with the same length.
            maxSFLC = new List<bool>();
            targetSFBhd = new List<TargetSFBulkheadEnum>();

            // The load case is looked up once and only read by patterns 1 to 4. Patterns 5 to 7
            // decide on hog or sag alone.
            var loadCase = GetLoadCase(lp, lc);

            #region targetSFBhdの割り振り
            // Any pattern outside 1 to 8 matches no case, so both lists stay empty and the method
            // returns 0.
            switch (lp)
            {
                case 1:
                case 2:
                    // Patterns 1 and 2 flag a maximum only for hogging with a full port or full
                    // starboard case. Every outcome checks the middle bulkhead.
                    if (hogsag == HSRHogSagEnum.Hog
                        && (loadCase == HSRLoadCaseEnum.PortFull
                            || loadCase == HSRLoadCaseEnum.StarboardFull
                        ))
                    {
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
                    }
                    else
                    {
                        maxSFLC.Add(false);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
                    }

                    break;

                case 3:
                    // Pattern 3 is the mirror of patterns 1 and 2: sagging with an empty port or
                    // empty starboard case.
                    if (hogsag == HSRHogSagEnum.Sag
                        && (loadCase == HSRLoadCaseEnum.PortEmpty
                            || loadCase == HSRLoadCaseEnum.StarboardEmpty
                        ))
                    {
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
                    }
                    else
                    {
                        maxSFLC.Add(false);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
                    }

                    break;

                case 4:
                    // Because && binds tighter than ||, this reads as (Hog and a full case) or
                    // (Sag and an empty case). Pattern 4 therefore combines the rules of patterns
                    // 1 to 3.
                    if (hogsag == HSRHogSagEnum.Hog
                        && (loadCase == HSRLoadCaseEnum.PortFull
                            || loadCase == HSRLoadCaseEnum.StarboardFull
                        )
                        || hogsag == HSRHogSagEnum.Sag
                        && (loadCase == HSRLoadCaseEnum.PortEmpty
                            || loadCase == HSRLoadCaseEnum.StarboardEmpty
                        ))
                    {
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
                    }
                    else
                    {
                        maxSFLC.Add(false);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
                    }

                    break;

                case 5:
                    // For pattern 5 the bulkhead depends on the result: hogging checks the forward
                    // bulkhead, sagging falls back to the middle one with no maximum.
                    if (hogsag == HSRHogSagEnum.Hog)
                    {
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Forward);
                    }
                    else
                    {
                        maxSFLC.Add(false);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
                    }

                    break;

                case 6:
                    if (hogsag == HSRHogSagEnum.Hog)
                    {
                        // Pattern 6 under hogging adds two entries, aft then forward, so the
                        // method returns 2 here. It is one of only two paths that do so.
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

                case 7:
                    if (hogsag == HSRHogSagEnum.Sag)
                    {
                        // Pattern 7 repeats pattern 6 but under sagging, again giving two entries
                        // for the aft and forward bulkheads.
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

                case 8:
                    // Pattern 8 never produces a shear-force maximum, whatever the hog/sag or load
                    // case.
                    maxSFLC.Add(false);
                    targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
                    break;
            }
            #endregion targetSFBhdの割り振り

            // Returns how many entries were added: 0 for an unknown pattern, 2 for pattern 6 hog
            // or pattern 7 sag, otherwise 1.
            return maxSFLC.Count;
        }

        /// <summary>
        /// 与条件
        /// </summary>
        /// <param name="lp"></param>
        /// <returns></returns>
        public override LoadingTypeEnum GetCondition(int lp)
        {
            // 与条件は静穏時で良いらしい。
            return LoadingTypeEnum.Design;
        }

        /// <summary>
        /// 船体縦強度校正のDesignConditionでのBendingMomentの計算方法を取得する。
        /// Vesselの設定を変更しただけでは量が合わない為、保守的に常時部分積付としておく。
        /// </summary>
        /// <param name="lp">Loading Pattern</param>
        /// <returns>屈曲モーメントの計算方法</returns>
        public override HSRMomentCorrectionEnum GetBendingMomentCorrectionType(int lp)
        {
            // 屈曲モーメントは常時部分積付状態として設定するらしい。
            return HSRMomentCorrectionEnum.Yes;
        }

        /// <summary>
        /// 船体縦強度校正のDesignConditionでの水平曲げモーメントの計算方法を取得する。
        /// </summary>
        /// <param name="lp">Loading Pattern</param>
        /// <param name="lc">Loading Case</param>
        /// <returns>水平曲げモーメントの計算方法</returns>
        public override HSRMomentCorrectionEnum GetHorizontalBendingMomentCorrectionType(int lp, int lc)
        {
            // Patterns treated as static (5 and above) get no horizontal-moment correction, and
            // dynamic ones (below 5) do. The load case number plays no part.
            if (IsDynamicCondition(lp) == false)
            {
                // 静穏時は補正なしで出力される為、補正なし
                return HSRMomentCorrectionEnum.No;
            }
            else
            {
                // 動揺時はGIへの入力に合わせて補正あり
                return HSRMomentCorrectionEnum.Yes;
            }
        }

        /// <summary>
        /// 船体縦強度校正のDesignConditionでのTorsionalValueの計算方法を取得する。
        /// Vesselの設定を変更しただけでは量が合わない為、保守的に常時部分積付としておく。
        /// </summary>
        /// <param name="lp">Loading Pattern</param>
        /// <param name="lc">Loading Case</param>
        /// <returns>捩りモーメントの計算方法</returns>
        public override HSRMomentCorrectionEnum GetTorsionalMomentCorrectionType(int lp, int lc)
        {
            // 捩りモーメントは常時部分積付状態として設定するらしい。
            return HSRMomentCorrectionEnum.Yes;
        }

        public override bool IsDynamicCondition(int lp)
        {
            // Any number below 5 counts as dynamic, including 0 or negative values. Pattern 8 and
            // every number from 5 upward count as static.
            return lp < 5;
        }

        public override int GetLongitudinalPositionCount()
        {
            // Fixed at three longitudinal positions for this tank type, independent of the loading
            // pattern.
            return 3;
        }

        public override int GetTransversePositionCount()
        {
            // Only one transverse position is used.
            return 1;
        }

        public override AdditionalLoad GetAdditionalLoad(int lp)
        {
            // Only pattern 8 has an entry in the table. Every other number, including ones out of
            // range, gets a fresh object marked Undefined rather than null.
            if (!_additionalLoads.ContainsKey(lp))
            {
                return new AdditionalLoad
                {
                    LoadType = AdditionalDesignLoadTypeEnum.Undefined
                };
            }

            // Returns the instance stored in the field itself, so a caller that changes it changes
            // what later calls for pattern 8 return.
            return _additionalLoads[lp];
        }
        #endregion Public Methods

        #region Protected Methods
        /// <summary>
        /// LoadScenarioを取得する。
        /// </summary>
        /// <param name="lp">Loading Pattern</param>
        /// <param name="lc">Loading Case</param>
        /// <returns>指定したLPのLoadScenario(HSR形式)</returns>
        public override HSRLoadScenarioEnum GetLoadScenario(int lp, int lc)
        {
            // Starts as Undefined so that any pattern outside 1 to 8 returns that value.
            var val = HSRLoadScenarioEnum.Undefined;
            switch (lp)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    // Patterns 1 to 4 and patterns 5 to 7 land on the same seagoing scenario, so
                    // the dynamic/static split is not carried in this value.
                    val = HSRLoadScenarioEnum.Seagoing_Ex;
                    break;
                case 5:
                case 6:
                case 7:
                    val = HSRLoadScenarioEnum.Seagoing_Ex;
                    break;
                case 8:
                    // Pattern 8 is the only flooding scenario, which matches its collision entry
                    // in the additional-load table.
                    val = HSRLoadScenarioEnum.Flooding_S;
                    break;
            }

            return val;
        }
        #endregion Protected Methods
    }
}
