/*
 * Works out a set of hull rule results from the ship and plate inputs held on this partial class,
 * and keeps the marker points of the slamming polyline in step with the ship length. Each refresh
 * method sets RulesInfo, reads shared fields such as mScantLen, mRSA, mXdL and mRy, and calls
 * static rule functions that return their results through out parameters and log to messageLog. It
 * then copies those results into fields and, for hull girder stresses, rebuilds three display
 * tables. The slamming method changes the existing point list instead of rebuilding it, so points
 * the user added are kept.
 */
using System;
using System.Linq;

using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.RuleInprocService.RuleBase;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    public partial class RulesData : GenericDataBaseModel
    {
        #region Refresh methods

        /// <summary>
        /// Gets still-water loads at the longitudinal position mXdL * scantling length, with each
        /// result divided by 1000. It then gets vertical and horizontal wave moments and wave
        /// shear, turns them into normal and shear stresses, and keeps the larger-magnitude hogging
        /// or sagging case for the combined check. propertyName is not read, and the method returns
        /// true on every path.
        /// </summary>
        private bool RefreshRuNavalPt3Ch1HGStress(string propertyName)
        {
            RulesInfo = "Hull girder stresses";

            mMSWmax = UtilityMethods.GetStillWaterBendingMomentSA(ShipHM.CsisShip, CSRHLoadScenarioEnum.ExtremeSea_SD, CSRHSagHogEnum.Hogging, this.mXdL * mScantLen.ValueInMeter) / 1000;
            mMSWmin = UtilityMethods.GetStillWaterBendingMomentSA(ShipHM.CsisShip, CSRHLoadScenarioEnum.ExtremeSea_SD, CSRHSagHogEnum.Sagging, this.mXdL * mScantLen.ValueInMeter) / 1000;
            // mQSWMN takes the larger absolute value of the two shear results, whatever their
            // signs. mQSWposMN takes the larger signed value and mQSWnegMN the smaller one.
            // Example: results of 3000 and -5000 give 5, 3 and -5 after the division by 1000.
            mQSWMN = Math.Max(
                Math.Abs(UtilityMethods.GetStillWaterShearForceSA(ShipHM.CsisShip, CSRHLoadScenarioEnum.ExtremeSea_SD, true, this.mXdL * mScantLen.ValueInMeter)),
                Math.Abs(UtilityMethods.GetStillWaterShearForceSA(ShipHM.CsisShip, CSRHLoadScenarioEnum.ExtremeSea_SD, false, this.mXdL * mScantLen.ValueInMeter))) / 1000;
            mQSWposMN = Math.Max(
                UtilityMethods.GetStillWaterShearForceSA(ShipHM.CsisShip, CSRHLoadScenarioEnum.ExtremeSea_SD, true, this.mXdL * mScantLen.ValueInMeter),
                UtilityMethods.GetStillWaterShearForceSA(ShipHM.CsisShip, CSRHLoadScenarioEnum.ExtremeSea_SD, false, this.mXdL * mScantLen.ValueInMeter)) / 1000;
            mQSWnegMN = Math.Min(
                UtilityMethods.GetStillWaterShearForceSA(ShipHM.CsisShip, CSRHLoadScenarioEnum.ExtremeSea_SD, true, this.mXdL * mScantLen.ValueInMeter),
                UtilityMethods.GetStillWaterShearForceSA(ShipHM.CsisShip, CSRHLoadScenarioEnum.ExtremeSea_SD, false, this.mXdL * mScantLen.ValueInMeter)) / 1000;

            int returnstatus;
            double hog, sag;
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec6_3_2_2_1_MWV(1, mScantLen.ValueInMeter, mBreadth.ValueInMeter, mCB, mV0, this.mXdL, this.mRSA, false, out hog, out sag, out returnstatus, messageLog);
            double mwh = 0.0;
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAV_Pt3_Ch4_Sec3_4_1_1_MWH(1, mScantLen.ValueInMeter, mBreadth.ValueInMeter, mTSC.ValueInMeter, mCB, this.mRSA, this.mXdL, out mwh, out returnstatus, messageLog);

            double sigmaSWmin = 0.0, sigmaSWmax = 0.0;
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_SigmaSW(1, mMSWmin, mMSWmax, mZPos.ValueInMeter - mZNeutral.ValueInMeter, mIy, out sigmaSWmin, out sigmaSWmax, out returnstatus, messageLog);

            double sigmaWVhog = 0.0, sigmaWVsag = 0.0;
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_SigmaWV(1, hog, sag, mZPos.ValueInMeter - mZNeutral.ValueInMeter, mIy, out sigmaWVhog, out sigmaWVsag, out returnstatus, messageLog);

            double sigmaWHmax = 0.0, sigmaWHmin = 0.0;
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_SigmaWH(1, mwh, Math.Abs(this.mYPos.ValueInMeter), mIz, out sigmaWHmin, out sigmaWHmax, out returnstatus, messageLog);

            double sigmaLw_min = 0.0, sigmaLw_max = 0.0, sigmaL_min = 0.0, sigmaLHog_max = 0.0, sigmaLSag_max = 0.0, sigmaL_max;
            // SigmaLEx writes its own values into sigmaSWmax, sigmaWVhog and sigmaWHmax. The
            // sagging call writes into the min and sag variables, so the tables and fields below
            // show these values and not those from the separate calls above.
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_SigmaLEx(1, RUNAVSagHogCreHolEnum.Hogging, this.mN_years, this.mYPos.ValueInMeter, this.mZPos.ValueInMeter, this.mMSWmax, hog, mwh, this.mZNeutral.ValueInMeter, this.mIy, this.mIz, out sigmaLw_min, out sigmaLw_max, out sigmaL_min, out sigmaSWmax, out sigmaWVhog, out sigmaWHmax, out sigmaLHog_max, out returnstatus, messageLog);
            sigmaL_max = sigmaLHog_max;
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_SigmaLEx(1, RUNAVSagHogCreHolEnum.Sagging, this.mN_years, this.mYPos.ValueInMeter, this.mZPos.ValueInMeter, this.mMSWmin, sag, mwh, this.mZNeutral.ValueInMeter, this.mIy, this.mIz, out sigmaLw_min, out sigmaLw_max, out sigmaL_min, out sigmaSWmin, out sigmaWVsag, out sigmaWHmin, out sigmaLSag_max, out returnstatus, messageLog);
            if (Math.Abs(sigmaLSag_max) > Math.Abs(sigmaL_max))
                sigmaL_max = sigmaLSag_max;

            double QWVpos = 0.0, QWVneg = 0.0, QWVfpos = 0.0, QWVfneg = 0.0;
            // Called twice, with the last flag set to false and then to true. The second pair is
            // shown only in the Damaged columns of the Qwv row.
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec6_3_2_2_2_QWV(1, mScantLen.ValueInMeter, mBreadth.ValueInMeter, mCB, mV0, this.mXdL, this.mRSA, false, out QWVpos, out QWVneg, out returnstatus, messageLog);
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec6_3_2_2_2_QWV(1, mScantLen.ValueInMeter, mBreadth.ValueInMeter, mCB, mV0, this.mXdL, this.mRSA, true, out QWVfpos, out QWVfneg, out returnstatus, messageLog);
            double tauLswHog = 0.0, tauLwvHog = 0.0, tauLHog_max = 0.0;
            // Positive still-water shear is paired with positive wave shear for the hogging
            // result, and negative with negative for the sagging result.
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_TauLEx(1, this.mN_years, mFshear, this.mQSWposMN, QWVpos, out tauLswHog, out tauLwvHog, out tauLHog_max, out returnstatus, messageLog);
            double tauL_max = tauLHog_max;
            double tauLswSag = 0.0, tauLwvSag = 0.0, tauLSag_max = 0.0;
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_TauLEx(1, this.mN_years, mFshear, this.mQSWnegMN, QWVneg, out tauLswSag, out tauLwvSag, out tauLSag_max, out returnstatus, messageLog);
            if (Math.Abs(tauLSag_max) > Math.Abs(tauL_max))
                tauL_max = tauLSag_max;

            // Equivalent stress from the chosen normal and shear stresses, sqrt(σ² + 3τ²).
            // Example: σ = 100 and τ = 50 give sqrt(17500) ≈ 132.3.
            double sigmaVM = Math.Sqrt(sigmaL_max * sigmaL_max + 3 * tauL_max * tauL_max);

            // Each table is cleared before it is filled, so a repeated refresh replaces the rows
            // instead of adding more. Apart from the Qwv row, every Damaged column and the
            // Intact/Damaged totals are written as zero.
            RuNaval_HullGirderLoadsTable.Clear();
            RuNaval_HullGirderLoadsTable.Add(new RuNaval_DesignStresses() { Name = "Msw", IntactHogging = mMSWmax, IntactSagging = mMSWmin, DamagedHogging = 0.0, DamagedSagging = 0.0, Intact = 0.0, Damaged = 0.0 });
            RuNaval_HullGirderLoadsTable.Add(new RuNaval_DesignStresses() { Name = "Qsw", IntactHogging = mQSWposMN, IntactSagging = mQSWnegMN, DamagedHogging = 0.0, DamagedSagging = 0.0, Intact = 0.0, Damaged = 0.0 });
            RuNaval_HullGirderLoadsTable.Add(new RuNaval_DesignStresses() { Name = "Mwv", IntactHogging = hog, IntactSagging = sag, DamagedHogging = 0.0, DamagedSagging = 0.0, Intact = 0.0, Damaged = 0.0 });
            RuNaval_HullGirderLoadsTable.Add(new RuNaval_DesignStresses() { Name = "Qwv", IntactHogging = QWVpos, IntactSagging = QWVneg, DamagedHogging = QWVfpos, DamagedSagging = QWVfneg, Intact = 0.0, Damaged = 0.0 });
            RuNaval_HullGirderLoadsTable.Add(new RuNaval_DesignStresses() { Name = "Mwh", IntactHogging = mwh, IntactSagging = 0, DamagedHogging = 0.0, DamagedSagging = 0.0, Intact = 0.0, Damaged = 0.0 });

            RuNaval_DesignStressesTable1.Clear();
            RuNaval_DesignStressesTable1.Add(new RuNaval_DesignStresses() { Name = "σL_sw", IntactHogging = sigmaSWmax, IntactSagging = sigmaSWmin, DamagedHogging = 0.0, DamagedSagging = 0.0, Intact = 0.0, Damaged = 0.0 });
            RuNaval_DesignStressesTable1.Add(new RuNaval_DesignStresses() { Name = "σL_wv", IntactHogging = sigmaWVhog, IntactSagging = sigmaWVsag, DamagedHogging = 0.0, DamagedSagging = 0.0, Intact = 0.0, Damaged = 0.0 });
            RuNaval_DesignStressesTable1.Add(new RuNaval_DesignStresses() { Name = "σL_wh", IntactHogging = sigmaWHmax, IntactSagging = sigmaWHmin, DamagedHogging = 0.0, DamagedSagging = 0.0, Intact = 0.0, Damaged = 0.0 });
            RuNaval_DesignStressesTable1.Add(new RuNaval_DesignStresses() { Name = "σL", IntactHogging = sigmaLHog_max, IntactSagging = sigmaLSag_max, DamagedHogging = 0.0, DamagedSagging = 0.0, Intact = 0.0, Damaged = 0.0 });
            RuNaval_DesignStressesTable1.Add(new RuNaval_DesignStresses() { Name = "τL_sw", IntactHogging = tauLswHog, IntactSagging = tauLswSag, DamagedHogging = 0.0, DamagedSagging = 0.0, Intact = 0.0, Damaged = 0.0 });
            RuNaval_DesignStressesTable1.Add(new RuNaval_DesignStresses() { Name = "τL_wv", IntactHogging = tauLwvHog, IntactSagging = tauLwvSag, DamagedHogging = 0.0, DamagedSagging = 0.0, Intact = 0.0, Damaged = 0.0 });
            RuNaval_DesignStressesTable1.Add(new RuNaval_DesignStresses() { Name = "τL", IntactHogging = tauLHog_max, IntactSagging = tauLSag_max, DamagedHogging = 0.0, DamagedSagging = 0.0, Intact = 0.0, Damaged = 0.0 });

            RuNaval_DesignStressesTable2.Clear();
            // This table uses only the Intact column, and it holds the single governing values
            // picked above.
            RuNaval_DesignStressesTable2.Add(new RuNaval_DesignStresses() { Name = "σL", IntactHogging = 0, IntactSagging = 0, DamagedHogging = 0.0, DamagedSagging = 0.0, Intact = sigmaL_max, Damaged = 0.0 });
            RuNaval_DesignStressesTable2.Add(new RuNaval_DesignStresses() { Name = "τL", IntactHogging = 0, IntactSagging = 0, DamagedHogging = 0.0, DamagedSagging = 0.0, Intact = tauL_max, Damaged = 0.0 });
            RuNaval_DesignStressesTable2.Add(new RuNaval_DesignStresses() { Name = "σvM", IntactHogging = 0, IntactSagging = 0, DamagedHogging = 0.0, DamagedSagging = 0.0, Intact = sigmaVM, Damaged = 0.0 });

            // Results are copied into fields for use outside this method. The fields for the
            // damaged condition (the f variants of still-water, wave and shear stresses) are set
            // to zero here, while mQWVfpos and mQWVfneg take real values.
            mMWVhog = hog;
            mMWVsag = sag;
            mMWH = mwh;
            mSigmaSWmin = sigmaSWmin;
            mSigmaSWmax = sigmaSWmax;
            mSigmaSWfmin = 0.0;
            mSigmaSWfmax = 0.0;
            mSigmaWVhog = sigmaWVhog;
            mSigmaWVsag = sigmaWVsag;
            mSigmaWVfhog = 0.0;
            mSigmaWVfsag = 0.0;
            mSigmaWHmin = sigmaWHmin;
            mSigmaWHmax = sigmaWHmax;
            mQWVpos = QWVpos;
            mQWVneg = QWVneg;
            mQWVfpos = QWVfpos;
            mQWVfneg = QWVfneg;
            mTauSWf = 0.0;
            mTauWVf = 0.0;

            return true;
        }

        /// <summary>
        /// Calls the same minimum-thickness rule function with selector 0 to 3. Selector 1 is
        /// called twice, at two heights above the baseline, and the results are stored in
        /// millimetres in separate fields. propertyName is not read.
        /// </summary>
        private bool RefreshRuNavalPt3Ch1MinThickness(string propertyName)
        {
            RulesInfo = "Minimum thickness";

            int returnstatus;
            double val;
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAV_Pt3_Ch6_Sec4_1_tmin(1, 0, mRSA, 0.0, mDepth.ValueInMeter, mScantLen.ValueInMeter, mRy, out val, out returnstatus, messageLog);
            this.mTminFlatPlateKeel.ValueInMillimeter = val;

            double heightFromBaseLineuptoCL = 0.0;
            // The height variable is still 0.0 here, so this result is the shell minimum at the
            // baseline.
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAV_Pt3_Ch6_Sec4_1_tmin(1, 1, mRSA, heightFromBaseLineuptoCL, mDepth.ValueInMeter, mScantLen.ValueInMeter, mRy, out val, out returnstatus, messageLog);
            mTminShellZLowerzC0.ValueInMillimeter = val;

            // The out parameter overwrites the height variable with the value c0 returned for this
            // length and mRSA.
            OBBEBEXRuNavalRuleBase.MELVENIX_RUNAV_Pt3_Ch4_Sec1_1_6_c0(1, mScantLen.ValueInMeter, mRSA, out heightFromBaseLineuptoCL, out returnstatus, messageLog);

            // The height is moved to depth plus half of c0 plus 1. Example: depth 20 m and c0 4
            // give 20 + 2 + 1 = 23 m. This puts the second shell call above the z > c0 boundary.
            heightFromBaseLineuptoCL = mDepth.ValueInMeter + heightFromBaseLineuptoCL / 2 + 1;
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAV_Pt3_Ch6_Sec4_1_tmin(1, 1, mRSA, heightFromBaseLineuptoCL, mDepth.ValueInMeter, mScantLen.ValueInMeter, mRy, out val, out returnstatus, messageLog);
            mTminShellZGreaterzC0.ValueInMillimeter = val;

            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAV_Pt3_Ch6_Sec4_1_tmin(1, 2, mRSA, 0.0, mDepth.ValueInMeter, mScantLen.ValueInMeter, mRy, out val, out returnstatus, messageLog);
            mTminChainLocker.ValueInMillimeter = val;

            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAV_Pt3_Ch6_Sec4_1_tmin(1, 3, mRSA, 0.0, mDepth.ValueInMeter, mScantLen.ValueInMeter, mRy, out val, out returnstatus, messageLog);
            mTminOther.ValueInMillimeter = val;

            return true;
        }

        /// <summary>
        /// Resets the structure and shape type to 0, then computes the plate net thickness and its
        /// factors from the design pressure, the yield and tensile values and the hull girder
        /// stresses. It also computes zC0 from length, draught and mRSA.
        /// </summary>
        private bool RefreshRuNavalPt3Ch1PlateThickness(string propertyName)
        {
            RulesInfo = "Plate net thickness";

            mRuNaval_StructureType = 0;
            mRuNaval_ShapeType = 0;

            int returnstatus;
            double tnet, fL, fm, alpha, ca, unused;
            // Min and Max pass the shorter plate edge first and the longer one second, so the
            // order of the two breadth inputs has no effect. Example: 2.4 m and 0.8 m are passed
            // as 0.8 and 2.4. The last factor output is discarded.
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_2_4_2_tnetplate(1, Math.Min(mBreadthPlateParallelSigL.ValueInMeter, mBreadthPlateTransverseSigL.ValueInMeter), Math.Max(mBreadthPlateParallelSigL.ValueInMeter, mBreadthPlateTransverseSigL.ValueInMeter), mRplate.ValueInMeter, mPin, mRy, mRm, mSigmaL, mTauL, mRuNaval_GammaM, mIsLongitudinalStiffened, mIsShellOrStrengthDeck, out tnet, out fL, out fm, out alpha, out ca, out unused, out returnstatus, messageLog);

            mfL = fL;
            mFm = fm;
            mRuNaval_Alpha = alpha;
            mCa = ca;
            mTnet.ValueInMillimeter = tnet;

            double ZC0 = 0.0;
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_2_ZC0(1, mScantLen.ValueInMeter, mRuNaval_T.ValueInMeter, mRSA, out ZC0, out returnstatus, messageLog);
            mZC0.ValueInMeter = ZC0;

            return true;
        }

        /// <summary>
        /// Computes the plate net thickness under a wheel load. mFm is also written by the
        /// plate-thickness method, so it holds the result of whichever of the two ran last.
        /// </summary>
        private bool RefreshRuNavalPt3Ch1WheelLoadPlateThickness(string propertyName)
        {
            RulesInfo = "Wheel load plate net thickness";
            double footPrint=0.0, tnet=0.0, Cwplate=0.0, fm=0.0, field=0.0;
            int returnstatus=0;

            // Only when the flag is set is the footprint computed from the static wheel force and
            // the tyre pressure. Otherwise the current mFootPrint is used unchanged.
            if (mIsCalcFootPrint)
            {
                OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_5_2_2_f(1, mFEstatWheel, mPtyre, out footPrint, out returnstatus, messageLog);
                mFootPrint = footPrint;
            }

            // As for the plain plate method, the shorter and longer edges are ordered with Min and
            // Max before the call.
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_2_4_3_t(1, Math.Min(mBreadthPlateParallelSigL.ValueInMeter, mBreadthPlateTransverseSigL.ValueInMeter), Math.Max(mBreadthPlateParallelSigL.ValueInMeter, mBreadthPlateTransverseSigL.ValueInMeter), mFootPrint, mFETWheel, mRy, mRm, mRuNaval_GammaM, out tnet, out fm, out Cwplate, out field, out returnstatus, messageLog);

            mFm = fm;
            mTnetWheel.ValueInMillimeter = tnet;
            mWheel_C = Cwplate;
            mPlateField = field;

            return true;
        }

        #endregion //Refresh methods

        #region OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_2_GetSLRange

        /// <summary>
        /// Makes sure the slamming polyline has points labelled Start Slamming, Full Slamming and
        /// Ship Length at the positions the rule gives. Nothing happens when the scantling length
        /// is zero or negative, which also avoids dividing by it.
        /// </summary>
        public void InitRuYachtPt3Ch3Sect2SlammingPolyLineTable()
        {
            int returnstatus;
            if (mScantLen.ValueInMeter > 0)
            {
                double xslammingstart;
                double xfullslammingstart;

                // The two start positions are passed as fractions of the length, and the fractions
                // returned are scaled back to metres. Example: length 50 m and start 10 m give
                // 0.2, and 0.2 × 50 gives 10 m again.
                OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_2_GetSLRange(1, mXPosSLStart.ValueInMeter / mScantLen.ValueInMeter, mXPosFullSLStart.ValueInMeter / mScantLen.ValueInMeter, out xslammingstart, out xfullslammingstart, out returnstatus, messageLog);
                xslammingstart *= mScantLen.ValueInMeter;
                xfullslammingstart *= mScantLen.ValueInMeter;

                //Set the points representing X position to the lift of start, end slamming and total ship length
                var ps = SlammingPolyLineTable.FirstOrDefault(p => Math.Abs(p.XValue - xslammingstart) < 0.0001);
                // Labels are changed only when no point is at the position, or the point there has
                // an empty description. A point already carrying a non-empty description stays as
                // it is, and in that case the old labelled point keeps its label too.
                if (ps == null || ps.Description == "")
                {
                    // Delete the description of old start slamming point
                    var oldPointStartSlamming = SlammingPolyLineTable.FirstOrDefault(p => p.Description == "Start Slamming");
                    // The old point loses only its label and stays in the table, so the polyline
                    // shape is kept and at most one point carries each label.
                    if (oldPointStartSlamming != null) { oldPointStartSlamming.Description = ""; }

                    if (ps == null)
                        SlammingPolyLineTable.Add(new PointDefinition() { XValue = xslammingstart, Description = "Start Slamming" });

                    else ps.Description = "Start Slamming";
                }

                // Same pattern for the full-slamming position.
                ps = SlammingPolyLineTable.FirstOrDefault(p => Math.Abs(p.XValue - xfullslammingstart) < 0.0001);
                if (ps == null || ps.Description == "")
                {
                    // Delete the description of old full slamming point
                    var oldPointFullSlamming = SlammingPolyLineTable.FirstOrDefault(p => p.Description == "Full Slamming");
                    if (oldPointFullSlamming != null) { oldPointFullSlamming.Description = ""; }

                    if (ps == null)
                        SlammingPolyLineTable.Add(new PointDefinition() { XValue = xfullslammingstart, Description = "Full Slamming" });

                    else ps.Description = "Full Slamming";
                }

                // Same pattern for the point at X equal to the scantling length.
                ps = SlammingPolyLineTable.FirstOrDefault(p => Math.Abs(p.XValue - mScantLen.ValueInMeter) < 0.0001);
                if (ps == null || ps.Description == "")
                {
                    // Delete the description of old total ship length point
                    var oldPointShipLength = SlammingPolyLineTable.FirstOrDefault(p => p.Description == "Ship Length");
                    if (oldPointShipLength != null) { oldPointShipLength.Description = ""; }

                    if (ps == null)
                        SlammingPolyLineTable.Add(new PointDefinition() { XValue = mScantLen.ValueInMeter, Description = "Ship Length" });

                    else ps.Description = "Ship Length";
                }
            }
        }

        #endregion //OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_2_GetSLRange

    }
}
