/*
 * Derives per-condition loading figures for one ship's loading-condition row and the ship's data
 * set. Scalar getters read the condition row once, fill a nullable cache field, and answer from
 * the cache from then on; SetTmKrAndGm can fill three of those caches first so the row is never
 * read for them. Curve methods split a comma-separated curve reference into a row filter and pass
 * it with a longitudinal position to UtilityMethods curve lookups. The many virtual load methods
 * return fixed defaults or ship-level rule curves unless a subclass overrides them.
 * GetShearForceCorrectionDataTanker combines compartments, a cross-section and the abstract
 * CompartmentBaseLoad to total cargo and ballast weights over one tank length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Subclasses supply _loadCondition, _ship and _log and implement CompartmentBaseLoad. Most
    /// getters dereference _loadCondition without a null check, so it must be set before they are
    /// read. Name, PartOfTimeInLoadCondition and C_OID are the exceptions.
    /// </summary>
    public abstract class LoadingCondition
    {
        /// <summary>
        /// Source row for every cached scalar below; curve strings are also read from it on each
        /// call.
        /// </summary>
        protected CsisModel.CompAndLoadsDS.CLoadCondition _loadCondition;
        protected Ship _ship;
        protected MessageLog _log;
        private string _name = null;
        /// <summary>
        /// Each nullable cache holds null until its getter or SetTmKrAndGm first fills it. Once
        /// filled it is not read from the row again, so later edits to the row go unseen.
        /// </summary>
        private double? _tlcMid = null;
        private double? _kr = null;
        private double? _gm = null;
        private double? _displacement = null;
        private double? _waterplaneArea = null;
        private LoadingTypeEnum? _condition = null;
        private double?  _partOfTime = null;

        /// <summary>
        /// Returns the load in a CSIS compartment, or null when it has none;
        /// GetShearForceCorrectionDataTanker skips compartments that return null. Only the default
        /// tryMirrored value is used here.
        /// </summary>
        internal abstract CompartmentLoad CompartmentBaseLoad(CsisModel.CompAndLoadsDS.CCompartment csisComp, bool tryMirrored = false);

        [RuleInterfaceVisible("Name", "string", false, "Loadcondition Name")]
        public string Name
        {
            get
            {
                // An empty result is cached as string.Empty, which IsNullOrWhiteSpace treats as
                // unset, so a nameless condition re-reads the row on each access.
                if (String.IsNullOrWhiteSpace(_name))
                {
                    if (_loadCondition == null)
                        _name = string.Empty;
                    else if (_loadCondition.IsmNameNull())
                        _name = string.Empty;
                    else _name = _loadCondition.mName;
                }
                return _name;
            }
        }

        public CsisModel.CompAndLoadsDS.CLoadCondition CsisLoadingCondition { get => _loadCondition; }

        /// <summary>
        /// Fills the draught, Kr and GM caches directly, so TlcMid, Kr and GM return these values
        /// and ignore the row's fields.
        /// </summary>
        protected void SetTmKrAndGm(double tlcMid, double rollRadiusOfGyrationKr, double metacentricHeightGm)
        {
            _tlcMid = tlcMid;
            _kr = rollRadiusOfGyrationKr;
            _gm = metacentricHeightGm;
        }

        [RuleInterfaceVisible("Draught", "double", false, "TlcMid as Draught [m]")]
        public double TlcMid
        {
            get
            {
                if (_tlcMid == null)
                {
                    // Uses the mean of aft and forward draughts, or the one that exists. For
                    // example, TAft 10 and TForward 12 give 11; only TForward 8 gives 8; neither
                    // gives 0.
                    if (_loadCondition.IsmTAftNull())
                        _tlcMid = _loadCondition.IsmTForwardNull() ? 0.0 : _loadCondition.mTForward;
                    else if (_loadCondition.IsmTForwardNull())
                        _tlcMid = _loadCondition.mTAft;
                    else
                        _tlcMid = (_loadCondition.mTForward + _loadCondition.mTAft) / 2.0;

                    // A zero or negative result is replaced by mDraught when the row has one.
                    // Otherwise it stays as is; with no draught fields at all TlcMid is 0.
                    if (_tlcMid <= 0.0 && !_loadCondition.IsmDraughtNull())   // Thats odd - tlcmid is not so important so default to dtaught ...
                        _tlcMid = _loadCondition.mDraught;
                }
                return _tlcMid.Value;
            }
        }

        [RuleInterfaceVisible("Kr", "double", false, "Roll radius of gyration [m]")]
        public double Kr
        {
            get
            {
                if (_kr == null)
                    _kr = _loadCondition.IsmRollRadiusOfGyrationNull() ? 0 : _loadCondition.mRollRadiusOfGyration;
                return _kr.Value;
            }
        }

        [RuleInterfaceVisible("GM", "double", false, "Metacentric height [m]")]
        public double GM
        {
            get
            {
                if (_gm == null)
                    _gm = _loadCondition.IsmGMNull() ? 0 : _loadCondition.mGM;
                return _gm.Value;
            }
        }

        [RuleInterfaceVisible("Displacement", "double", false, "Displacement [t]")]
        public double Displacement
        {
            get
            {
                if (_displacement == null)
                    _displacement = _loadCondition.IsmDisplacementNull() ? 0 : _loadCondition.mDisplacement;
                return _displacement.Value;
            }
        }

        [RuleInterfaceVisible("WaterplaneArea", "double", false, "Waterplane area [m2]")]
        public double WaterplaneArea
        {
            get
            {
                if (_waterplaneArea == null)
                    _waterplaneArea = _loadCondition.IsmWaterPlaneAreaNull() ? 0 : _loadCondition.mWaterPlaneArea;
                return _waterplaneArea.Value;
            }
        }

        [RuleInterfaceVisible("Condition", "LoadingTypeEnum", false, "Loading condition")]
        public LoadingTypeEnum Condition
        {
            get
            {
                if (_condition == null)
                    _condition = _loadCondition.IsmLoadingTypeNull() ? 0 : (LoadingTypeEnum)_loadCondition.mLoadingType;
                return _condition.Value;
            }
        }

        /// <summary>
        /// Part of time in load condition when determing fatigue life.
        /// </summary>
        [RuleInterfaceVisible("PartOfTimeInLoadCondition", "double", false, "Fatigue life time fraction")]
        public double PartOfTimeInLoadCondition
        {
            get
            {
                if (_partOfTime == null)
                {
                    // Both a missing row and a missing field give a fraction of 0, so such
                    // conditions add nothing when time fractions are summed.
                    if (_loadCondition == null)
                        _partOfTime = 0;
                    else if (_loadCondition.IsmFatiguePartOfTimeNull())
                        _partOfTime = 0;
                    else
                        _partOfTime = _loadCondition.mFatiguePartOfTime;
                }
                return _partOfTime.Value;
            }
        }

        public double BendingMomentStillwater(double xPositionP)
        {
            // Any failure gives 0: no curve reference, or a reference with fewer than three
            // comma-separated parts.
            if (_loadCondition.IsmStillWaterBMCurveNull())
                return 0;
            string str = _loadCondition.mStillWaterBMCurve;
            // The reference parts are matched to the mShipType, mCondition and mHogOrSag columns,
            // with a fourth part, when present, matched to mIndex. For example, "A,B,C" filters on
            // those three columns only.
            string[] temp = str.Split(',');
            if (temp == null || temp.Length < 3)
                return 0;
            string filter = "";
            // The filter is fixed to still-water bending curves; extra parts beyond the fourth are
            // ignored.
            if (temp.Length > 3)
                filter = "mShipType = '" + temp[0] + "' AND mBendingOrShear = '" + (string)(StringEnum)CSRCurveBendingOrShear.Bending + "' AND mStillWaterOrWave = '" + (string)(StringEnum)CSRCurveStillwaterOrWave.Stillwater + "' AND mCondition = '" + temp[1] + "' AND mHogOrSag = '" + temp[2] + "' AND mIndex = '" + temp[3] + "'";
            else
                filter = "mShipType = '" + temp[0] + "' AND mBendingOrShear = '" + (string)(StringEnum)CSRCurveBendingOrShear.Bending + "' AND mStillWaterOrWave = '" + (string)(StringEnum)CSRCurveStillwaterOrWave.Stillwater + "' AND mCondition = '" + temp[1] + "' AND mHogOrSag = '" + temp[2] + "'";
            bool curveFound;
            // The curve value at xPositionP is returned whether or not a curve matched. curveFound
            // is discarded, so a missing curve cannot be told apart by the caller.
            double bm = UtilityMethods.GetCurveValue(_ship.CsisShip, filter, xPositionP, out curveFound);
            return bm;
        }


        /// <summary>
        /// return curve
        /// </summary>
        [RuleInterfaceVisible("SWBMfatigue", "string", false, "Still water bending moment for fatigue")]
        public string SWBMfatigue
        { get { return SWBMcurve(); } }

        /// <summary>
        /// Builds a display label from the condition and hog/sag parts of the still-water curve
        /// reference. For example, "A,B,C" gives "B - C"; a missing or short reference gives "".
        /// </summary>
        protected string SWBMcurve()
        {
            if (_loadCondition.IsmStillWaterBMCurveNull())
                return "";
            string str = _loadCondition.mStillWaterBMCurve;
            string[] temp = str.Split(',');
            if (temp == null || temp.Length < 3)
                return "";
            return temp[1] + " - " + temp[2];
        }

        // SAGOG
        public virtual double GetStillWaterBendingMomentSA(CSRHLoadScenarioEnum loadScenario, CSRHSagHogEnum sagHog, double xPos)
        {
            // The base class ignores this loading condition and reads the ship-level rule curve.
            // Subclasses may override this to use condition-specific curves.
            return UtilityMethods.GetStillWaterBendingMomentSA(_ship.CsisShip, loadScenario, sagHog, xPos);
        }

        // HSLC SAGOG
        public virtual double GetHSLCStillWaterBendingMomentSA(HSLCLoadScenarioEnum loadScenario, HSLCSagHogCreHolEnum sagHogCreHol, double xPos)
        {
            return UtilityMethods.GetHSLCStillWaterBendingMomentSA(_ship.CsisShip, loadScenario, sagHogCreHol, xPos);
        }

        // RUNAV SAGOG
        public virtual double GetRUNAVStillWaterBendingMomentSA(RUNAVLoadScenarioEnum loadScenario, RUNAVSagHogCreHolEnum sagHogCreHol, double xPos)
        {
            return UtilityMethods.GetRUNAVStillWaterBendingMomentSA(_ship.CsisShip, loadScenario, sagHogCreHol, xPos);
        }

        // SATOR
        public virtual double GetStillWaterTorsionalMomentSA(CSRHLoadScenarioEnum loadScenario, double xPos, out bool curveFound)
        {
            // The base reports no torsional curve and returns 0; an override must set curveFound
            // itself.
            curveFound = false;
            return 0;
        }

        // SAGOG
        public virtual double GetUserSpecifiedWaveBendingMomentSA(CSRHLoadScenarioEnum loadScenario, CSRHSagHogEnum sagHog, double xPos)
        {
            // User-specified wave loads in the base class are all 0, meaning no user contribution
            // unless a subclass overrides them.
            return 0;
        }
        
        // HSLC SAGOG
        public virtual double GetHSLCUserSpecifiedWaveBendingMomentSA(HSLCLoadScenarioEnum loadScenario, HSLCSagHogCreHolEnum sagHogCreHol, double xPos)
        {
            return 0;
        }

        // SAHST
        public virtual double GetUserSpecifiedWaveHorizontalMomentSA(CSRHLoadScenarioEnum loadScenario, double xPos)
        {
            return 0;
        }

        // SAHST/1000
        public virtual double GetRelationUserVersusRuleCurve_WaveHorizontalMomentSA(CSRHLoadScenarioEnum loadScenario, double xPos)
        {
            // The user-versus-rule-curve relations default to a factor of 1, leaving rule values
            // unchanged.
            return 1;
        }

        // SATOR
        public virtual double GetUserSpecifiedWaveTorsionMomentSA(CSRHLoadScenarioEnum loadScenario, double xPos)
        {
            return 0;
        }

        // SATOR/1000
        public virtual double GetRelationUserVersusRuleCurve_WaveTorsionMomentSA(CSRHLoadScenarioEnum loadScenario, double xPos)
        {
            return 1;
        }

        // FAHST
        public virtual double GetUserSpecifiedWaveHorizontalMomentFA(double xPos)
        {
            return 0;
        }

        // FAHST/1000
        public virtual double GetRelationUserVersusRuleCurve_WaveHorizontalMomentFA(double xPos)
        {
            return 1;
        }

        // FATOR
        public virtual double GetUserSpecifiedWaveTorsionMomentFA(double xPos)
        {
            return 0;
        }

        // FATOR/1000
        public virtual double GetRelationUserVersusRuleCurve_WaveTorsionMomentFA(double xPos)
        {
            return 1;
        }

        // SAWHS
        public virtual double GetStillWaterShearForceSA(CSRHLoadScenarioEnum loadScenario, bool isPositive, double xPos, bool useHarbourCurve = false)
        {
            // Delegates to the ship-level curve with the scenario, sign and position.
            // useHarbourCurve is not forwarded.
            return UtilityMethods.GetStillWaterShearForceSA(_ship.CsisShip, loadScenario, isPositive, xPos);
        }

        // SAWHS
        public virtual double GetHSLCStillWaterShearForceSA(HSLCLoadScenarioEnum loadScenario, bool isPositive, double xPos, bool useHarbourCurve = false)
        {
            return UtilityMethods.GetHSLCStillWaterShearForceSA(_ship.CsisShip, loadScenario, isPositive, xPos);
        }

        // SAWHS
        public virtual double GetRUNAVStillWaterShearForceSA(RUNAVLoadScenarioEnum loadScenario, bool isPositive, double xPos, bool useHarbourCurve = false)
        {
            return UtilityMethods.GetRUNAVStillWaterShearForceSA(_ship.CsisShip, loadScenario, isPositive, xPos);
        }

        // SAVWA
        public virtual double GetUserSpecifiedWaveShearForceSA(CSRHLoadScenarioEnum loadScenario, bool isPositive, double xPos)
        {
            return 0;
        }

       
        // HSLC SAVWA
        public virtual double GetHSLCUserSpecifiedWaveShearForceSA(HSLCLoadScenarioEnum loadScenario, bool isPositive, double xPos)
        {
            return 0;
        }

        /// <summary>
        /// Uses the same reference parsing as BendingMomentStillwater, but filters wave bending
        /// curves instead. waveBendingMoment stays NaN when the method returns false before the
        /// lookup.
        /// </summary>
        public bool GetWaveBendingMometForFatigue(double xPos, out double waveBendingMoment)
        {
            waveBendingMoment = Double.NaN;
            if (_loadCondition.IsmWaveBMCurveNull())
                return false;
            string str = _loadCondition.mWaveBMCurve;
            string[] temp = str.Split(',');
            if (temp == null || temp.Length < 3)
                return false;
            string filter = "";
            if (temp.Length > 3)
                filter = "mShipType = '" + temp[0] + "' AND mBendingOrShear = '" + (string)(StringEnum)CSRCurveBendingOrShear.Bending + "' AND mStillWaterOrWave = '" + (string)(StringEnum)CSRCurveStillwaterOrWave.Wave + "' AND mCondition = '" + temp[1] + "' AND mHogOrSag = '" + temp[2] + "' AND mIndex = '" + temp[3] + "'";
            else
                filter = "mShipType = '" + temp[0] + "' AND mBendingOrShear = '" + (string)(StringEnum)CSRCurveBendingOrShear.Bending + "' AND mStillWaterOrWave = '" + (string)(StringEnum)CSRCurveStillwaterOrWave.Wave + "' AND mCondition = '" + temp[1] + "' AND mHogOrSag = '" + temp[2] + "'";
            bool curveFound;
            waveBendingMoment = UtilityMethods.GetCurveValue(_ship.CsisShip, filter, xPos, out curveFound);
            // Unlike the still-water variant, the result here reports whether a curve matched.
            return curveFound;
        }

        public string C_OID
        {
            get
            {
                // A missing row yields an empty identifier instead of an exception.
                if (_loadCondition != null)
                    return _loadCondition.C_OID;
                return "";
            }
        }

        #region Direct calcs loads rule interface

        // Accelerations:
        public virtual double UserSurgeAcceleration => -1000;   // [m/s^2]
        /// <summary>
        /// Every acceleration and angle returns -1000 in the base class; only subclasses that
        /// override them yield other values.
        /// </summary>
        public virtual double UserSwayAcceleration => -1000;    // [m/s^2]
        public virtual double UserHeaveAcceleration => -1000;    // [m/s^2]
        public virtual double UserPitchAcceleration => -1000;    // [rad/s^2]
        public virtual double UserRollAcceleration => -1000;    // [rad/s^2]
        // Angles:
        public virtual double UserPitchAngle => -1000;    // [°]
        public virtual double UserRollAngle => -1000;    // [°]

        /// <summary>
        /// The base class leaves dynamic external sea pressure unscaled.
        /// </summary>
        public virtual double GetDynamicExternalSeaPressureFactor()
        {
            return 1;
        }

        #endregion

        /// <summary>
        /// Get data to calc F0 and b
        /// </summary>
        public bool GetShearForceCorrectionDataTanker(double xPos, out double weightCargo, out double weightCargoFull, out double weightBallast,
            out double b2, out double b80, out double l_tk, out double Tmean)
        {
            // All outputs are zeroed first, so every early return leaves zeros, apart from Tmean.
            weightCargo = 0;
            weightCargoFull = 0;
            weightBallast = 0;
            b2 = 0;
            b80 = 0;
            l_tk = 0;
            Tmean = 0;
            bool ok = false;
            // Tmean is set before any early exit, so callers get the draught even when the method
            // returns false.
            Tmean = this.TlcMid;
            // The position is scaled by 1000 before the compartment lookup. With no compartment at
            // the position, the method returns false.
            List<CsisModel.CompAndLoadsDS.CCompartment> comps = UtilityMethods.GetCompartmentsAtXpos(_ship.CsisShip, xPos * 1000.0);
            if (comps == null || comps.Count <= 0)
                return ok;
            // Sorter comps for byggingen av CS mm:
            List<CsisModel.CompAndLoadsDS.CCompartment> cargoComps = new List<CsisModel.CompAndLoadsDS.CCompartment>();
            List<CsisModel.CompAndLoadsDS.CCompartment> ballastComps = new List<CsisModel.CompAndLoadsDS.CCompartment>();
            foreach (CsisModel.CompAndLoadsDS.CCompartment comp in comps)
            {
                int csrType = CompartmentsDSF.GetCSISCompartmentCSRType(comp);
                int melvenixType = CompartmentsDSF.GetCSISCompartmentMELVENIXType(comp);
                // Compartments with a weather-tight or non-weather-tight CSR type, or a
                // weather-tight MELVENIX type, count as cargo. Water ballast counts as ballast,
                // and all other types are dropped.
                if (csrType == (int)CsisModel.Enums.CCompartmentTypeID.WeatherTight || 
                    csrType == (int)CsisModel.Enums.CCompartmentTypeID.NonWeatherTight ||
                    melvenixType == (int)CsisModel.Enums.CCompartmentTypeID.WeatherTight)
                    cargoComps.Add(comp);
                else if (csrType == (int)CsisModel.Enums.CCompartmentTypeID.WaterBallast)
                    ballastComps.Add(comp);
            }
            // At least two cargo compartments are needed, since both the one- and multi-bulkhead
            // branches index cargoComps[1].
            if (cargoComps.Count < 2)
                return ok;
            // Sort cargo comps om cog y:
            for (int i = 0; i < cargoComps.Count - 1; i++)
            {
                for (int j = i + 1; j < cargoComps.Count; j++)
                {
                    // This pairwise swap sorts the cargo compartments by ascending
                    // centre-of-gravity y. For example, y values 5, -5 and 0 end up ordered -5, 0,
                    // 5.
                    CsisModel.CompAndLoadsDS.CCompartment comp1 = cargoComps[i];
                    CsisModel.CompAndLoadsDS.CCompartment comp2 = cargoComps[j];
                    double cog1 = CompartmentsDSF.GetCSISCompartmentCentreOfGravityY(comp1);
                    double cog2 = CompartmentsDSF.GetCSISCompartmentCentreOfGravityY(comp2);
                    if (cog2 < cog1)
                    {
                        cargoComps[i] = comp2;
                        cargoComps[j] = comp1;
                    }
                }
            }
            // After the sort, the last entry has the largest centre-of-gravity y; it alone fixes
            // the tank length and cross-section position.
            CsisModel.CompAndLoadsDS.CCompartment wingtk = cargoComps[cargoComps.Count - 1];
            // lower-neighboring bhd aft and fwd
            double xTransBhdAft = 0;
            double xTransBhdFwd = 0;
            CSRHCompartmentData wingData = new CSRHCompartmentData(_ship, wingtk, false);
            wingData.GetTransverseBulkheadPositions(out xTransBhdAft, out xTransBhdFwd);
            // l_tk is the distance between the transverse bulkheads aft and forward of wingtk.
            // Every weight below is scaled to this length.
            l_tk = xTransBhdFwd - xTransBhdAft;
            {
                // Cross side
                double minx, miny, minz, maxz, maxx, maxy;
                minx = miny = minz = 0;
                maxx = maxy = maxz = 0;
                CompartmentsDSF.GetCSISCompartmentBoundingBox(wingtk, ref minx, ref miny, ref minz, ref maxx, ref maxy, ref maxz);
                // The cross-section is taken at, or closest to, the longitudinal middle of
                // wingtk's bounding box; the x value is scaled by 1000 for the lookup.
                double underMidX = (minx + maxx) / 2.0;
                string angle = "";
                CrossSection.MCrossSection cs = _ship.CrossSectionComponent.GetCSAtPosOrClosest(underMidX * 1000.0, out angle);
                if (cs != null)
                {
                    // Success depends only on finding a cross-section; weights of zero still
                    // return true.
                    ok = true;
                    // Counts longitudinal bulkheads at half the ship's D. One bulkhead selects the
                    // two-compartment breadth case; any other count selects the single-compartment
                    // case.
                    int nrOfLongBhd = CrossSection.CrossSectionUtils.GetCrossSectionNumberOfLongitudinalBhds(cs, _ship.MainDimensions.D / 2.0);
                    List<CsisModel.CompAndLoadsDS.CCompartment> midCargoComps = new List<CsisModel.CompAndLoadsDS.CCompartment>();
                    // With one longitudinal bulkhead, the two lowest-y cargo compartments form the
                    // middle. b2 is first twice the inner side y, for example 2 × 12 = 24.
                    if (nrOfLongBhd == 1)
                    {
                        b2 = 2.0 * CrossSection.CrossSectionUtils.GetCrossSectionInnerSideY(cs);
                        midCargoComps.Add(cargoComps[0]);
                        midCargoComps.Add(cargoComps[1]);
                        CCompGeometryAttr cga1 = cargoComps[0].GetCCompGeometryAttrRows().First();
                        CCompGeometryAttr cga2 = cargoComps[1].GetCCompGeometryAttrRows().First();
                        if (cga1 != null && cga2 != null)
                        {
                            // A missing or non-positive mMidLengthB is written back into the
                            // geometry row as half of b2, rounded to 3 decimals. The data set is
                            // changed, and later calls reuse the stored value.
                            if (cga1.IsmMidLengthBNull() || cga1.mMidLengthB <= 0)
                                cga1.mMidLengthB = Math.Round(b2 / 2.0, 3);
                            if (cga2.IsmMidLengthBNull() || cga2.mMidLengthB <= 0)
                                cga2.mMidLengthB = Math.Round(b2 / 2.0, 3);
                            // b2 is replaced by the sum of the two stored mid-length breadths. For
                            // example, 12 + 12 gives 24 again, but stored values take precedence.
                            b2 = cga1.mMidLengthB + cga2.mMidLengthB;
                        }
                    }
                    else
                    {
                        // Otherwise b2 is the hold breadth at half of D, and only the
                        // second-lowest-y cargo compartment is taken as the middle one.
                        b2 = CrossSection.CrossSectionUtils.GetCrossSectionHoldBreadth(cs, _ship.MainDimensions.D / 2.0, 0);
                        // For example, inner side y 15 and b2 20 give b80 = 0.8 × (15 − 10) = 4.
                        // b80 stays 0 in the one-bulkhead case.
                        b80 = 0.8 * (CrossSection.CrossSectionUtils.GetCrossSectionInnerSideY(cs) - b2 / 2); // distance from CL to 0.8 of b
                        midCargoComps.Add(cargoComps[1]);
                        // As in the other branch, a missing or non-positive mid-length breadth is
                        // stored as b2, and the stored value then replaces b2.
                        CCompGeometryAttr cga1 = midCargoComps[0].GetCCompGeometryAttrRows().FirstOrDefault();
                        if (cga1 != null)
                        {
                            if (cga1.IsmMidLengthBNull() || cga1.mMidLengthB <= 0)
                                cga1.mMidLengthB = b2;
                            b2 = cga1.mMidLengthB;
                        }
                    }

                    // The inner bottom or hopper height is read just inside the half-breadth edge.
                    // It is the cut-off height for ballast tanks.
                    double minBhdHeight = CrossSection.CrossSectionUtils.GetCrossSectionInnerBottomOrHopperHeight(cs, (b2 / 2.0) - 0.001);
                    // Ballasttanker ut mot SB siden:
                    List<CsisModel.CompAndLoadsDS.CCompartment> midBallastComps = new List<CsisModel.CompAndLoadsDS.CCompartment>();
                    foreach (CsisModel.CompAndLoadsDS.CCompartment comp in ballastComps)
                    {
                        double minX, minY, minZ, maxY, maxX, maxZ;
                        minX = minY = minZ = maxY = maxX = maxZ = 0;
                        CompartmentsDSF.GetCSISCompartmentBoundingBox(comp, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
                        // A ballast tank counts when its bottom lies below that height and its y
                        // range overlaps the band from −b2/2 to b2/2.
                        if (minZ < minBhdHeight && CrossSection.CrossSectionUtils.GetOverlapLength(minY, maxY, -b2 / 2.0, b2 / 2.0) > 0)
                            midBallastComps.Add(comp);
                    }

                    foreach (CsisModel.CompAndLoadsDS.CCompartment comp in midCargoComps)
                    {
                        CompartmentLoad compLoad = CompartmentBaseLoad(comp);
                        if (compLoad != null)
                        {
                            // Cargo density is raised to at least 1.025. Weight per metre is
                            // density × volume / length, scaled by l_tk. For example, density 1.0,
                            // volume 2000, length 20 and l_tk 25 give 1.025 × 100 × 25 = 2562.5.
                            double density = Math.Max(compLoad.Density,1.025);
                            double volume = CompartmentsDSF.GetCSISCompartmentVolume(comp);
                            double length = CompartmentsDSF.GetCSISCompartmentLength(comp);
                            double minX, minY, minZ, maxY, maxX, maxZ;
                            minX = minY = minZ = maxY = maxX = maxZ = 0;
                            CompartmentsDSF.GetCSISCompartmentBoundingBox(comp, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
                            double midOfTk = (minY + maxY) / 2.0;
                            double stbF = 1;
                            // On a symmetric cross-section, a tank whose y centre is above 0.1
                            // counts twice, one below −0.1 counts zero times, and one in between
                            // counts once. On an asymmetric section every tank counts once.
                            if (cs.IsSymmetric)
                            {
                                if (midOfTk > 0.1)
                                    stbF = 2;
                                else if (midOfTk < -0.1)
                                    stbF = 0;
                            }
                            weightCargo += (stbF * density * volume / length) * l_tk;
                        }
                    }
                    foreach (CsisModel.CompAndLoadsDS.CCompartment comp in midBallastComps)
                    {
                        CompartmentLoad compLoad = CompartmentBaseLoad(comp);
                        if (compLoad != null)
                        {
                            double density = compLoad.Density;
                            double minX, minY, minZ, maxY, maxX, maxZ;
                            minX = minY = minZ = maxY = maxX = maxZ = 0;
                            CompartmentsDSF.GetCSISCompartmentBoundingBox(comp, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
                            double midOfTk = (minY + maxY) / 2.0;
                            double stbF = 1;
                            if (cs.IsSymmetric)
                            {
                                if (midOfTk > 0.1)
                                    stbF = 2;
                                else if (midOfTk < -0.1)
                                    stbF = 0;
                            }
                            // The ballast area is integrated over 100 strips across the tank's
                            // overlap with the central band. For example, b2 20 with tank y −5 to
                            // 15 gives the range −5 to 10, strip width 0.15, and a first strip
                            // midpoint of −4.925.
                            int nrOfPartns = 100;
                            double minBYToUse = Math.Max(minY, -b2 / 2.0);
                            double yDist = (Math.Min(maxY, b2 / 2.0) - minBYToUse) / ((double)nrOfPartns);
                            double midY = minBYToUse + yDist / 2.0;
                            double area = 0; // area of cs part in ballasttank
                            for (int p = 0; p < nrOfPartns; p++)
                            {
                                // Each strip contributes the height between the bottom and the
                                // inner bottom or hopper, floored at 0 so that negative gaps add
                                // nothing.
                                double height = Math.Max(0, CrossSection.CrossSectionUtils.GetCrossSectionInnerBottomOrHopperHeight(cs, midY) - CrossSection.CrossSectionUtils.GetCrossSectionBottomHeight(cs, midY));
                                area += height * yDist;
                                midY += yDist;
                            }
                            // The section area times l_tk gives the ballast volume. A positive
                            // mInboardVol already in the geometry row overrides it; otherwise the
                            // computed volume is stored there, rounded to one decimal.
                            double bVol = area * l_tk;
                            CCompGeometryAttr cga = comp.GetCCompGeometryAttrRows().First();
                            if (cga != null)
                            {
                                if (cga.IsmInboardVolNull() || cga.mInboardVol <= 0)
                                    cga.mInboardVol = Math.Round(bVol, 1);
                                else
                                    bVol = cga.mInboardVol;
                            }
                            // Ballast density is used as given, with no floor, unlike cargo.
                            weightBallast += stbF * density * bVol; // t = m3 * t/m3
                        }
                    }
                    foreach (CsisModel.CompAndLoadsDS.CCompartment comp in midCargoComps)
                    {
                        double volume = CompartmentsDSF.GetCSISCompartmentVolume(comp);
                        double length = CompartmentsDSF.GetCSISCompartmentLength(comp);
                        // The full-cargo weight uses density 1.025 for every middle compartment,
                        // whatever its actual load.
                        weightCargoFull += (1.025 * volume / length) * l_tk; // Max using seawater
                    }
                }
            }
            // Returns true whenever a cross-section was found, even if no compartment load was
            // available.
            return ok;
        }
    }
}
