/*
 * Wraps one loading-condition row and its ship model to answer the load queries of hull rule
 * checks: compartment loads, hull girder curve values, user accelerations and angles, sea pressure
 * factors and deck loads. Compartment loads are resolved through the condition, or through its
 * master condition when one is named, and each result is wrapped with the ship attached. Curve
 * values come from row filters built as text and evaluated against the ship's stored hull girder
 * load curves. Special-operation scenarios try a user curve first and fall back to seagoing or
 * transit rule rows, adding a warning. Accelerations and angles are read from the condition's
 * first acceleration row on first use and then cached for the object's lifetime. Most members read
 * the condition row and the ship directly, so both should be set before any query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    [GALDALOR.ShipRules.Common.RuleInterfaceVisible("DNVRV5LoadingCondition", "object", false,
       @"The interface to MELVENIX-RV5 loading condition")]
    public class DNVRV5LoadingCondition : LoadingCondition
    {
        /// <summary>
        /// Per-instance caches for the user motion values. Each stays null until its property is
        /// first read. It then keeps the value found, or -1000 when none was found, for the rest of
        /// the object's life, so later edits to the acceleration row are not seen by this instance.
        /// </summary>
        private double? _userSurgeAcceleration;
        private double? _userSwayAcceleration;
        private double? _userHeaveAcceleration;
        private double? _userPitchAcceleration;
        private double? _userRollAcceleration;
        private double? _userPitchAngle;
        private double? _userRollAngle;

        /// <summary>
        /// Leaves both the condition row and the ship unset. CompartmentLoad returns null for a
        /// missing condition, but most other members read the row or the ship directly, so both
        /// must be supplied before use.
        /// </summary>
        public DNVRV5LoadingCondition() 
        {
            _loadCondition = null;
            _ship = null;
        }

        /// <summary>
        /// Wraps an existing condition row for the given ship; no draught, Kr or GM values are set
        /// by this constructor.
        /// </summary>
        public DNVRV5LoadingCondition(CLoadCondition lc, Ship ship)
        {
            _loadCondition = lc;
            _ship = ship;
        }

        /// <summary>
        /// Builds a condition that has ship data but no condition row. The mean draught handed to
        /// SetTmKrAndGm is the ship's design draught Td, or 0 when the ship is null, together with
        /// the given roll radius of gyration and GM.
        /// </summary>
        public DNVRV5LoadingCondition(Ship ship, double rollRadiusOfGyrationKr, double metacentricHeightGm)
        {
            _loadCondition = null;
            double tm=0;
            if (ship != null)
            {
                tm = ship.GeneralShipData.Td;
            }
            // Called before _ship is assigned, so _ship is still unset while this call runs.
            SetTmKrAndGm(tm, rollRadiusOfGyrationKr, metacentricHeightGm);
            _ship = ship;
        }

        /// <summary>
        /// Sets the log used for curve warnings. The bending moment lookups create a private log
        /// when none is set; the other curve lookups drop their warnings when it is null.
        /// </summary>
        public void SetCommonMessageLog(MessageLog log)
        {
            _log = log;
        }

        /// <summary>
        /// Null data, or data without a CSIS compartment, gives null. Otherwise the lookup goes
        /// through the master-aware CompartmentLoad with mirroring off.
        /// </summary>
        public DNVRV5CompartmentLoad CompartmentLoadFromCompData(CompartmentData compData)
        {
            if (compData == null || compData.CsisComp == null)
            {
                return null;
            }
            return CompartmentLoad(compData.CsisComp);
        }

        /// <summary>
        /// Rejects null and deleted rows, then passes tryMirrored on unchanged. CompartmentLoad
        /// repeats the same checks, so the result is the same either way.
        /// </summary>
        public DNVRV5CompartmentLoad GetCompartmentLoad(CCompartment csisComp, bool tryMirrored=false)
        {
            if (csisComp == null || csisComp.RowState == System.Data.DataRowState.Deleted)
            {
                return null;
            }
            return CompartmentLoad(csisComp,tryMirrored);
        }

        /// <summary>
        /// Maps the 3D compartment back to its CSIS row through the ship, then looks up its load
        /// with mirroring off.
        /// </summary>
        public DNVRV5CompartmentLoad CompartmentLoad(MCompartment3D compData)
        {
            if (compData == null)
            {
                return null;
            }
            CCompartment csisComp=UtilityMethods.GetCCompartment(_ship.CsisShip, compData);
            return CompartmentLoad(csisComp,false);
        }

        /// <summary>
        /// Looks up a compartment by object id and returns the load of the compartment itself, or
        /// of its mirror partner when the 3D compartment's first cell is marked as a mirror object.
        /// Null comes back for an unknown or deleted id, a missing ship or a missing cross-section
        /// component.
        /// </summary>
        public DNVRV5CompartmentLoad GetCompartmentLoad(string C_OID)
        {
            CCompartment csisComp = UtilityMethods.GetCsisCompartmentByOID(_ship, C_OID);
            if (csisComp == null || csisComp.RowState == System.Data.DataRowState.Deleted)
            {
                return null;
            }
            if (_ship == null)
            {
                return null;
            }
            if (_ship.CrossSectionComponent == null)
            {
                return null;
            }

            // The 3D view is used only to learn whether the compartment is mirrored and, if it is,
            // which compartment it mirrors.
            MCompartment3D mComp = UtilityMethods.GetMCompartment3DFromCSISComp(csisComp,
                _ship.CrossSectionComponent);

            // Only the first cell decides mirroring. A mirrored compartment whose
            // MirrorCompartment is null keeps its own row.
            if (mComp != null && mComp.Cells3D.Count > 0 && mComp.Cells3D[0].IsMirrorObject)
            {
                if (mComp.MirrorCompartment != null)
                {
                    csisComp = UtilityMethods.GetCCompartment(_ship.CsisShip, mComp.MirrorCompartment);
                }
            }

            return CompartmentLoad(csisComp, false);

        }

        /// <summary>
        /// Core lookup behind every other compartment-load accessor. When the condition names a
        /// master condition by a non-empty OID, that master row is fetched from the ship's
        /// load-condition table and its loads are read instead, so derived conditions share the
        /// master's compartment loads. Only the first matching load is wrapped, and an empty result
        /// gives null.
        /// </summary>
        internal DNVRV5CompartmentLoad CompartmentLoad(CCompartment csisComp,bool tryMirrored=false)
        {
            if (csisComp == null || csisComp.RowState == System.Data.DataRowState.Deleted)
            {
                return null;
            }
            if (_loadCondition == null)
            {
                return null;
            }
            CLoadCondition lc = _loadCondition;
            if (!lc.IsmMasterC_OIDNull())
            {
                if (lc.mMasterC_OID != "")
                {
                    lc = LoadConditionDSF.GetLoadConditionByOID(_ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable, lc.mMasterC_OID);
                }
            }
            // tryMirrored is passed to the utility as given; this class does not act on it
            // further.
            CCompLoad[] compLoads = UtilityMethods.GetCompartmentLoads(lc, csisComp, tryMirrored);
            if (compLoads.Length > 0)
            {
                // Every call builds a new wrapper, so nothing is cached and two calls for one
                // compartment give two distinct objects.
                DNVRV5CompartmentLoad res = new DNVRV5CompartmentLoad(compLoads[0]);
                res.Ship = _ship;
                return res;
            }
            return null;
        }

        /// <summary>
        /// Override of the base hook, so shared base-class code also gets the master-aware lookup.
        /// </summary>
        internal override CompartmentLoad CompartmentBaseLoad(CCompartment csisComp, bool tryMirrored = false)
        {
            return CompartmentLoad(csisComp, tryMirrored);
        }

        /// <summary>
        /// Every load case except Static counts as dynamic.
        /// </summary>
        public bool IsDynamicCondition(CSRHLoadCaseEnum loadCase)
        {
            return (loadCase != CSRHLoadCaseEnum.Static);
        }

        /// <summary>
        /// True only when the analysis type is set and equals AccidentalOrFlooding. It reads the
        /// condition row directly, so a row must be present.
        /// </summary>
        private bool IsAccidentalOrFloodingScenario()
        {
            if (!_loadCondition.IsmAnalysisTypeNull() && _loadCondition.mAnalysisType == (int)LoadingAnalysisTypeEnum.AccidentalOrFlooding)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// False when the field is unset; true only for a stored true.
        /// </summary>
        public bool PastOperation
        {
            get
            {
                if (!_loadCondition.IsmPastOperationNull() && _loadCondition.mPastOperation)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// An unset density type reads as Homogeneous.
        /// </summary>
        [GALDALOR.ShipRules.Common.RuleInterfaceVisible("DensityType", "HSRDensityTypeEnum", false,
             @"DensityType")]
        public HSRDensityTypeEnum DensityType
        {
            get
            {
                if (!_loadCondition.IsmDensityTypeNull())
                {
                    return (HSRDensityTypeEnum)_loadCondition.mDensityType;
                }
                return HSRDensityTypeEnum.Homogeneous;
            }
        }
        // Outer l and Outer b should be recognized as transverse bulkheads instead of used here.
        public bool GetShearForceCorrectionData(double xPos, out double M, out double BH, out double lH, out double b0, out double l0,
            out double xAftBhd, out double xFwdBhd, out bool aftmostCH, out bool foremostCH)
        {
            // Gathers the inputs for the shear force correction at xPos. It returns false, with
            // every output left at zero or false, when there is no compartment or no cargo hold at
            // that position. Otherwise it fills in the hold geometry, the bulkhead positions, the
            // mass M of the hold plus overlapping parts of lower compartments, and the foremost
            // and aftmost hold flags.
            M = 0;                              // 1. the cargo mass density difference (in tonnes)
            BH = 0;                             // 2. Outer b 
            lH = 0;                             // 3. Outer l 
            b0 = 0;                             // 4. maximum distance between double side planes
            l0 = 0;                             // 5. maximum length between transverse bulkheads in cargo hold area
            xAftBhd = 0;                        // 6. x-pos of aftermost transverse bulkhead
            xFwdBhd = 0;                        // 7. x-pos of forwardmost transverse bulkhead
            aftmostCH= false;                   // 8. true if cargo hold is the aftmost cargo hold
            foremostCH= false;                  // 9. true if cargo hold is the foremost cargo hold
            // collect data of cargo hold
            // collect compartment loads
            List<CCompartment> csisComps = UtilityMethods.GetCompartmentsAtXpos(_ship.CsisShip, xPos * 1000);
            if (csisComps == null || csisComps.Count <= 0)
            {
                // no compartments, no shear force correction
                return false;
            }
            CCompartment csisCargoComp = null;
            // find the cargo hold
            for (int i=0;i < csisComps.Count && csisCargoComp == null;i++)
            {
                // The first compartment at this position whose rule type is CargoHold is taken;
                // any further holds found there are ignored.
                if (CompartmentsDSF.GetCSISCompartmentCSRType(csisComps[i]) == (int)CSRCompartmentTypeEnum.CargoHold)
                {
                    csisCargoComp = csisComps[i];
                }
            }
            if (csisCargoComp == null)
            {
                // no correction, no load at all in the comp. No correction if Kt equal to one.
                return false;
            }
            // Get cross section
            double minX, minY, minZ, maxX, maxY, maxZ;
            minX = 0; minY=0; minZ=0; maxX=0;maxY=0;maxZ=0;
            // The hold's bounding box gives the centre for the cross-section search, the hold
            // breadth BH and the hold bottom minZ that selects the lower compartments.
            CompartmentsDSF.GetCSISCompartmentBoundingBox(csisCargoComp, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
            double xCenter = (minX+maxX)/2;
            string planeId = "";
            // Uses the section at or nearest the hold's mid-length. If none is found, b0 stays 0.
            // The side band below is then empty, and lower compartments add no mass.
            MCrossSection mCs = _ship.CrossSectionComponent.GetCSAtPosOrClosest(xCenter*1000,out planeId);
            if (mCs != null)
            {
                b0 = mCs.BreadthOfInnerBottom();
            }
            // calculate data of compartment
            CSRHCompartmentData compData = new CSRHCompartmentData(_ship, csisCargoComp, false);
            l0 = compData.TankBottomLength; // Previously set to lH here since H3 > 3% lH.
            lH = compData.Length;
            BH = maxY - minY;               // set BH to y-extent of the cargo hold
            // The aft and forward bulkhead x positions come from the hold data object, not from
            // the bounding box.
            compData.GetTransverseBulkheadPositions(out xAftBhd, out xFwdBhd);
            List<CCompartment> csisOtherComps = new List<CCompartment>();
            // collect the other compartments below this cargo hold
            for (int i = 0; i < csisComps.Count; i++)
            {
                CCompartment csisOtherComp = csisComps[i];
                if (csisOtherComp != null)
                {
                    // Only compartments of two specific rule type codes are considered, and only
                    // if their bottom lies below the hold bottom.
                    if (CompartmentsDSF.GetCSISCompartmentCSRType(csisComps[i]) == 1 ||
                        CompartmentsDSF.GetCSISCompartmentCSRType(csisComps[i]) == 4)
                    {
                        double minOX, minOY, minOZ, maxOX, maxOY, maxOZ;
                        minOX = 0; minOY = 0; minOZ = 0; maxOX = 0; maxOY = 0; maxOZ = 0;
                        CompartmentsDSF.GetCSISCompartmentBoundingBox(csisComps[i], ref minOX, ref minOY, ref minOZ,
                            ref maxOX, ref maxOY, ref maxOZ);
                        // only compartments extending below the bottom of the cargo hold
                        if (minOZ < minZ)
                        {
                            csisOtherComps.Add(csisOtherComp);
                        }
                    }
                }
            }
            // Calculate the mass correction
            // 1. Add the mass of the cargo hold
            DNVRV5CompartmentLoad cargoLoad = CompartmentLoad(csisCargoComp,false);
            // A uniform lightship or water load gives mass as density times hold volume; any other
            // load type uses the stored bulk cargo mass. With no load found, M stays 0 before the
            // lower compartments are added.
            if (cargoLoad != null)
            {
                if (cargoLoad.LoadType == CompLoadTypeEnum.UniformLightship ||
                    cargoLoad.LoadType == CompLoadTypeEnum.UniformWater)
                {
                    double cargoVol = CompartmentsDSF.GetCSISCompartmentVolume(csisCargoComp);
                    double dens= cargoLoad.Density;
                    M = dens * cargoVol;
                }
                else
                {
                    M = cargoLoad.BulkCargoMass;
                }
            }
            // Half of b0 defines a band from -b0/2 to +b0/2 across the ship, and only the part of
            // each lower compartment inside this band counts. Example: b0 = 20 gives the band
            // -10..10, and a compartment spanning y 5..15 overlaps by min(10,15) - max(-10,5) = 5.
            double xAftPart = b0 / 2;
            foreach (CCompartment currObj in csisOtherComps)
            {
                DNVRV5CompartmentLoad cargoLoad2 = CompartmentLoad(currObj,false);
                if (cargoLoad2 != null)
                {
                    // Only uniform lightship loads and two further load-type codes add mass here;
                    // other load types of lower compartments are skipped.
                    if (cargoLoad2.LoadType == CompLoadTypeEnum.UniformLightship ||
                        cargoLoad2.LoadType == (CompLoadTypeEnum)53 ||
                        cargoLoad2.LoadType == (CompLoadTypeEnum)16 )
                    {
                        double dens = cargoLoad2.Density;
                        double minOX, minOY, minOZ, maxOX, maxOY, maxOZ;
                        minOX = 0; minOY = 0; minOZ = 0; maxOX = 0; maxOY = 0; maxOZ = 0;
                        CompartmentsDSF.GetCSISCompartmentBoundingBox(currObj, ref minOX, ref minOY, ref minOZ,
                            ref maxOX, ref maxOY, ref maxOZ);
                        double yPos = (minOY + maxOY) / 2;
                        // On a symmetric section, a compartment whose centre lies beyond y = 0.1
                        // is counted twice; one centred on or near y = 0 is counted once.
                        double symetryFactor = 1;
                        if (mCs != null && mCs.IsSymmetric)
                        {
                            if (yPos > 0.1)
                            {
                                symetryFactor = 2;
                            }
                        }
                        double xOver = Math.Min(xAftPart, maxOY) - Math.Max(-xAftPart, minOY);
                        if (xOver < 0)
                        {
                            xOver = 0;
                        }
                        // The vertical extent is only the depth below the hold bottom, and
                        // negative extents are clipped to zero. Example: density 1.025, overlap 5,
                        // depth 2 and length 30 give 1.025 * 5 * 2 * 30 = 307.5, or 615 with
                        // symmetry factor 2.
                        double BOver=Math.Max(minZ-minOZ,0);
                        double lOver = Math.Max(maxOX - minOX,0);
                        M += dens * xOver * BOver * lOver * symetryFactor;
                    }
                }

            }
            // Set aftmost cargo hold
            int holdNo = CompartmentsDSF.GetCSISCompartmentHoldNo(csisCargoComp);
            // Hold number 1 marks the foremost hold, and such a hold is never tested for aftmost.
            // Any other hold is aftmost only when it has the highest hold number among all cargo
            // holds and its centre lies aft of X.
            if (holdNo == 1)
            {
                foremostCH = true;
            }
            else
            {
                List<CCompartment> otherCargoHolds = UtilityMethods.GetCompartmentsOfType(_ship.CsisShip, CSRCompartmentTypeEnum.CargoHold);
                int maxHoldNo = 0;
                foreach (CCompartment comp in otherCargoHolds)
                {
                    maxHoldNo = Math.Max(maxHoldNo, CompartmentsDSF.GetCSISCompartmentHoldNo(comp));
                }
                if (holdNo == maxHoldNo)
                {
                    // the aftmost cargo hold - calculate X=LCF-LCH i.e. Lcf = Lbp - L, Lch=0.3L
                    double X = _ship.MainDimensions.Lbp - _ship.MainDimensions.L + 0.3 * _ship.MainDimensions.L;
                    if (xCenter < X)
                    {
                        aftmostCH = true;
                    }
                }
            }
            return true;
        }

		/// <summary>
		/// Returns the still water vertical bending moment at xPos for a scenario and a sag or hog
		/// side, read from the ship's stored curves. The scenario picks the curve condition and
		/// ship type, the side picks the curve branch, and a retry loop widens the search when
		/// nothing matches. Impact scenarios return 0, and unlisted scenarios throw.
		/// </summary>
		public override double GetStillWaterBendingMomentSA(CSRHLoadScenarioEnum loadScenario, CSRHSagHogEnum sagHog, double xPos)
		{
			int userCurveIndex = -1; // index in the list of user defined bending moment curves
			string shipTypeStr = (string)CSRCurveShipType.GALRETO;
			string conditionStr = "";

			// Load scenarios that correspond to seagoing bending moment curves
			switch (loadScenario)
			{
				case CSRHLoadScenarioEnum.Harbour_S:
				case CSRHLoadScenarioEnum.ExtremeSea_SD:
				case CSRHLoadScenarioEnum.BWExchange_SD:
				case CSRHLoadScenarioEnum.Flooding_S:
				case CSRHLoadScenarioEnum.Testing_S:
				case CSRHLoadScenarioEnum.Sloshing_SL:
                case CSRHLoadScenarioEnum.Operating_SD:

					// The condition value is spliced between quotes in the filter, so this text
					// expands to (mCondition = '<seagoing>' OR mCondition = '<transit>'), and a
					// row of either condition matches.
					conditionStr = (string)CSRCurveCondition.Seagoing + 
                        "' OR mCondition = '" + (string)CSRCurveCondition.Transit;

					break;

				case CSRHLoadScenarioEnum.Survival_SD:
				case CSRHLoadScenarioEnum.Survival_SD_BWExchange:
				case CSRHLoadScenarioEnum.Survival_Harbour_S:
				case CSRHLoadScenarioEnum.Survival_Flooding_S:
				case CSRHLoadScenarioEnum.Survival_Testing_S:

					// Survival has its own condition value. The loop below retries with seagoing
					// or transit when no survival row exists.
					conditionStr = (string)CSRCurveCondition.SeagoingSurvival;

					break;

				// A user special-operation curve is used only when its index is positive and a
				// matching row exists. Otherwise the seagoing/transit GALRETO curve is used and a
				// warning is added per loading condition.
				case CSRHLoadScenarioEnum.SpecialOperation_S:
				case CSRHLoadScenarioEnum.SpecialOperation_SD:

					shipTypeStr = (string)CSRCurveShipType.UserCurve;
					conditionStr = (string)CSRCurveCondition.SpecialOperations;

					if (sagHog == CSRHSagHogEnum.Sagging)
					{
						shipTypeStr = (string)CSRCurveShipType.UserCurve;
						bool speOpCurveExists;
						string speOpDescr = "sagging";
						// The user curve index is looked up by the name mStillWaterBMCurveSag. An
						// index of 0 or less, or no stored special-operation curve with that
						// index, counts as missing.
						userCurveIndex = UtilityMethods.GetHullGirderLoadCurveIndex(this, "mStillWaterBMCurveSag");
                        speOpCurveExists = userCurveIndex > 0 && UtilityMethods.HullGirderLoadCurveExist(_ship.CsisShip, CSRCurveShipType.UserCurve,
                                CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Stillwater, CSRCurveCondition.SpecialOperations,
                                CSRCurveHogOrSag.Sagging, userCurveIndex);
						if (!speOpCurveExists)
						{
							shipTypeStr = (string)CSRCurveShipType.GALRETO;
							conditionStr = (string)CSRCurveCondition.Seagoing + 
								"' OR mCondition = '" + (string)CSRCurveCondition.Transit;
							// Resetting the index to 0 keeps the mIndex clause out of the filter,
							// so any matching seagoing or transit rule row can be used.
							userCurveIndex = 0;
							// Each call that falls back adds one warning entry when the external
							// list exists; without that list the fallback is silent.
							if (_ship.Loads.ExternalWarnings != null)
							{
								_ship.Loads.ExternalWarnings.Add(new KeyValuePair<string, string>(
									"Loading condition " + this.Name,
									"No special operation curve was found for still water vertical bending moment, " +
									speOpDescr + ". Seagoing curve is used in calculations"));
							}
						}
					}
					else
					{
						shipTypeStr = (string)CSRCurveShipType.UserCurve; 
						bool speOpCurveExists;
						string speOpDescr = "hogging";
						// Same as the sagging branch, but uses the hogging index name and the
						// hogging user curve.
						userCurveIndex = UtilityMethods.GetHullGirderLoadCurveIndex(this, "mStillWaterBMCurveHog");
                        speOpCurveExists = userCurveIndex > 0 && UtilityMethods.HullGirderLoadCurveExist(_ship.CsisShip, CSRCurveShipType.UserCurve,
                                CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Stillwater, CSRCurveCondition.SpecialOperations,
                                CSRCurveHogOrSag.Hogging, userCurveIndex);
						if (!speOpCurveExists)
						{
							shipTypeStr = (string)CSRCurveShipType.GALRETO;
							conditionStr = (string)CSRCurveCondition.Seagoing +
								"' OR mCondition = '" + (string)CSRCurveCondition.Transit;
							userCurveIndex = 0;
							if (_ship.Loads.ExternalWarnings != null)
							{
								_ship.Loads.ExternalWarnings.Add(new KeyValuePair<string, string>(
									"Loading condition " + this.Name,
									"No special operation curve was found for still water vertical bending moment, " +
									speOpDescr + ". Seagoing curve is used in calculations"));
							}
						}
					}

					break;

				case CSRHLoadScenarioEnum.BottomSlamming_I:
				case CSRHLoadScenarioEnum.BowImpact_I:
				case CSRHLoadScenarioEnum.SternSlamming_I:
				
					// Not in use.
					return 0;


				default:

					// Any scenario not listed above throws instead of returning a value.
					throw new System.ApplicationException("No condition for still water bending moment is defined for load scenario '" + loadScenario.ToString() + "'.");
			}


            string sagHogStr = "";

			// Only the sagging side can be remapped; the hogging side always reads the hogging
			// branch.
			if (sagHog == CSRHSagHogEnum.Sagging)
			{
				// Container carriers not in harbour condition: still water bending moment must envelope sagging and minimum hogging
				if (_ship.ApplicableRules.IsContainerCarrier && conditionStr != (string)CSRCurveCondition.Harbour)
				{
					sagHogStr = (string)CSRCurveHogOrSag.MinHogging;
				}
				else
				{
					sagHogStr = (string)CSRCurveHogOrSag.Sagging;
				}
			}
			else
			{
				sagHogStr = (string)CSRCurveHogOrSag.Hogging;
			}

			// At most two lookups. The first uses the scenario's own ship type and condition.
			// After a miss, the second widens the ship type to GALRETO, user curve, HSLC or HSR and
			// keeps the condition.
			int numTries = 0;
			// Trace for a survival scenario with no survival rows: try 1 misses and numTries drops
			// back to 0, and try 2 searches seagoing or transit. On a miss there, a warning is
			// logged and the ship type is widened for try 3. A third miss logs again, ends the
			// loop and returns 0.
			while (numTries < 2)
			{
				numTries++;
				string filterStr = "(mShipType = '" + shipTypeStr + "') AND " +
					"mBendingOrShear = '" + (string)CSRCurveBendingOrShear.Bending + "' AND " +
					"mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Stillwater + "' AND " +
					"(mCondition = '" + conditionStr + "') AND " +
					"mHogOrSag = '" + sagHogStr + "'";
				// Only user curves carry a positive index, and the extra clause pins the match to
				// that one curve.
				if (userCurveIndex > 0)
				{
					filterStr += " AND mIndex = '" + userCurveIndex + "'";
				}

				bool curveFound;
				// The utility evaluates the curve chosen by the filter at xPos and reports through
				// curveFound whether one matched.
				double bendingMomentAtPos = UtilityMethods.GetCurveValue(_ship.CsisShip, filterStr, xPos, out curveFound);

				if (!curveFound && conditionStr == (string)CSRCurveCondition.SeagoingSurvival)
				{
					// Seagoing survival has no rule curve, try to use normal seagoing curve
					conditionStr = (string)CSRCurveCondition.Seagoing +
						"' OR mCondition = '" + (string)CSRCurveCondition.Transit;
					numTries--;
				}
				else if (!curveFound)
				{
                    // Positions outside 0..Lbp return 0 with no warning. If MainDimensions is
                    // null, the lifted comparison is false, so only negative positions take this
                    // exit.
                    if (xPos < 0 || xPos > _ship.MainDimensions?.Lbp)
                    {
                        return 0;
                    }
					// No curve found, report warning and return 0.
					string warningStr = "Please update the Hull Girder Loads. No rule curve found at x-pos " + xPos.ToString() +
						" for this row-filter: " + filterStr;

					if (_log == null)
					{
						// A log is created on demand, so the warning is kept even when none was
						// set; the new log stays on this object for later calls.
						_log = new MessageLog();
					}
					_log.AddWarning(warningStr, "Still water moment");

					// The widened value expands in the filter to an OR over four ship types, so
					// the retry can match rows of any of them with the same condition and branch.
					shipTypeStr = (string)CSRCurveShipType.GALRETO + "' OR mShipType = '" + (string)CSRCurveShipType.UserCurve + "' OR mShipType = '" + (string)CSRCurveShipType.HSLC + "' OR mShipType = '" + (string)CSRCurveShipType.HSR;
				}
				else
				{
					return bendingMomentAtPos;
				}
			}
			return 0;
		}
		/// <summary>
		/// Returns the still water torsional moment at xPos and reports through curveFound whether
		/// a curve matched. The condition comes from a helper, and a null from it gives 0 with
		/// curveFound false. Special operations try a user curve first, while harbour, flooding and
		/// testing borrow the ExtremeSea condition.
		/// </summary>
		public override double GetStillWaterTorsionalMomentSA(CSRHLoadScenarioEnum loadScenario, double xPos, out bool curveFound)
        {
            curveFound = false;
            int userCurveIndex = -1;
            string shipTypeStr = (string)CSRCurveShipType.GALRETO;
            string conditionStr = UtilityMethods.GetConditionForTorsionalMoment(loadScenario);
            if (conditionStr == null)
            {
                return 0;
            }
            if (loadScenario == CSRHLoadScenarioEnum.SpecialOperation_S || loadScenario == CSRHLoadScenarioEnum.SpecialOperation_SD)
            {
                shipTypeStr = (string)CSRCurveShipType.UserCurve;
                userCurveIndex = UtilityMethods.GetHullGirderLoadCurveIndex(this, "mStillwaterTorsionCurve");
                // This curveFound value only decides the fallback; the curve lookup below
                // overwrites it.
                curveFound = userCurveIndex > 0 && UtilityMethods.HullGirderLoadCurveExist(_ship.CsisShip, CSRCurveShipType.UserCurve,
                    CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Stillwater, CSRCurveCondition.SpecialOperations,
                    CSRCurveHogOrSag.Torsion, userCurveIndex);
                if (!curveFound)
                {
                    conditionStr = (string)CSRCurveCondition.Seagoing+
                        "' OR mCondition = '" + (string)CSRCurveCondition.Transit;
                    shipTypeStr = (string)CSRCurveShipType.GALRETO;
                    userCurveIndex = 0;
                    if (_ship.Loads.ExternalWarnings != null)
                    {
                        _ship.Loads.ExternalWarnings.Add(new KeyValuePair<string, string>(
                            "Loading condition " + this.Name,
                            "No special operation curve was found for still water torsional moment. Seagoing curve is used in calculations"));
                    }
                }
            }
            else if (loadScenario == CSRHLoadScenarioEnum.Harbour_S || loadScenario == CSRHLoadScenarioEnum.Flooding_S ||
                    loadScenario == CSRHLoadScenarioEnum.Testing_S)

            {
                // These scenarios take the condition used for ExtremeSea_SD, and a null there
                // still gives 0.
                conditionStr = UtilityMethods.GetConditionForTorsionalMoment(CSRHLoadScenarioEnum.ExtremeSea_SD);
                if (conditionStr == null)
                {
                    return 0;
                }
            }


            string filterStr = "mShipType = '" + shipTypeStr + "' AND " +
                "mBendingOrShear = '" + (string)CSRCurveBendingOrShear.Bending + "' AND " +
                "mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Stillwater + "' AND " +
                "(mCondition = '" + conditionStr + "') AND " +
                "mHogOrSag = '" + (string)CSRCurveHogOrSag.Torsion + "'";
            if (userCurveIndex > 0)
            {
                filterStr += " AND mIndex = '" + userCurveIndex + "'";
            }

            double torsionalMomentAtPos = UtilityMethods.GetCurveValue(_ship.CsisShip, filterStr, xPos, out curveFound);

            // The retry runs only when the condition text is exactly the seagoing value. It then
            // swaps that value for transit throughout the filter and reads again, without a
            // warning if that read also misses.
            if (!curveFound && conditionStr == (string)CSRCurveCondition.Seagoing)
            {
                filterStr = filterStr.Replace((string)CSRCurveCondition.Seagoing, (string)CSRCurveCondition.Transit);
                torsionalMomentAtPos = UtilityMethods.GetCurveValue(_ship.CsisShip, filterStr, xPos, out curveFound);
            }
            else if (!curveFound)
            {
                // No curve found, report warning and return 0.
                if (xPos < 0 || xPos > _ship.MainDimensions?.Lbp)
                {
                    return 0;
                }
                string warningStr = "Please update the Hull Girder Loads. No rule curve found at x-pos " + xPos.ToString() +
                    " for this row-filter: " + filterStr;
                // Torsion warnings are dropped when no log is set; no log is created here.
                if (_log != null)
                    _log.AddWarning(warningStr, "Torsional moment");
            }
            // After a miss inside 0..Lbp, the value returned is the one the utility gave along
            // with curveFound false.
            return torsionalMomentAtPos;

        }


        /// <summary>
        /// Get max still water torsional moment for the current condition
        /// </summary>
        /// <param name="loadScenario"></param>
        /// <returns></returns>
        public double GetMaxStillWaterTorsionalMoment(CSRHLoadScenarioEnum loadScenario)
        {

            // Use Lpp for load calculations.
            if (_ship.CsisShip.ShipData.CVesselPrincipleDataAttr.IsmLruleNull())
            {
                // If either length is unset, the result is 0 and no scan is made.
                return 0;
            }
            if (_ship.CsisShip.ShipData.CVesselPrincipleDataAttr.IsmLppNull())
            {
                return 0;
            }
            // The scan starts Lrule before Lpp and samples every 1 unit of x up to, but not
            // including, Lpp, keeping the largest absolute value. Example: Lpp = 200 and Lrule =
            // 195 give samples at x = 5, 6, ..., 199, which is 195 lookups.
            double x = (_ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mLpp -
              _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mLrule);

            double fret = 0;
            while (x < _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mLpp)
            {
                bool curveFound;
                double momentAti = GetStillWaterTorsionalMomentSA(loadScenario, x, out curveFound);
                fret = Math.Max(fret, Math.Abs(momentAti));
                x++;
            }


            return fret;
        }

		/// <summary>
		/// Returns the wave vertical bending moment at xPos from stored curves. Unlike the still
		/// water lookup, harbour, flooding, testing, impact and SpecialOperation_S scenarios are
		/// not listed and throw. Survival has no seagoing retry, and the sagging side is never
		/// remapped for container carriers.
		/// </summary>
		public override double GetUserSpecifiedWaveBendingMomentSA(CSRHLoadScenarioEnum loadScenario, CSRHSagHogEnum sagHog, double xPos)
		{
			int userCurveIndex = -1; // index in the list of user defined bending moment curves
			bool speOpCurveExists = true;
			string speOpDescr = "";
			string shipTypeStr = (string)CSRCurveShipType.GALRETO;
			string conditionStr = "";

			// Load scenarios that correspond to seagoing bending moment curves
			switch (loadScenario)
			{
				case CSRHLoadScenarioEnum.ExtremeSea_SD:
				case CSRHLoadScenarioEnum.BWExchange_SD:

					conditionStr = (string)CSRCurveCondition.Seagoing +
						"' OR mCondition = '" + (string)CSRCurveCondition.Transit;
					break;

                // Operating reads its own SeagoingOperating condition. The retry loop keeps this
                // condition and widens only the ship type.
                case CSRHLoadScenarioEnum.Operating_SD:

                    conditionStr = (string)CSRCurveCondition.SeagoingOperating;
                    break;

				case CSRHLoadScenarioEnum.Survival_SD:
				case CSRHLoadScenarioEnum.Survival_SD_BWExchange:

					conditionStr = (string)CSRCurveCondition.SeagoingSurvival;

					break;

				case CSRHLoadScenarioEnum.SpecialOperation_SD:

					shipTypeStr = (string)CSRCurveShipType.UserCurve;
					conditionStr = (string)CSRCurveCondition.SpecialOperations;

					if (sagHog == CSRHSagHogEnum.Sagging)
					{
						shipTypeStr = (string)CSRCurveShipType.UserCurve;
						speOpDescr = "sagging";
						userCurveIndex = UtilityMethods.GetHullGirderLoadCurveIndex(this, "mWaveBMCurveSag");
                        speOpCurveExists = userCurveIndex > 0 && UtilityMethods.HullGirderLoadCurveExist(_ship.CsisShip, CSRCurveShipType.UserCurve,
                                CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Wave, CSRCurveCondition.SpecialOperations,
                                CSRCurveHogOrSag.Sagging, userCurveIndex);
					}
					else
					{
						shipTypeStr = (string)CSRCurveShipType.UserCurve; 
						speOpDescr = "hogging";
						userCurveIndex = UtilityMethods.GetHullGirderLoadCurveIndex(this, "mWaveBMCurveHog");
                        speOpCurveExists = userCurveIndex > 0 && UtilityMethods.HullGirderLoadCurveExist(_ship.CsisShip, CSRCurveShipType.UserCurve,
                                CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Wave, CSRCurveCondition.SpecialOperations,
                                CSRCurveHogOrSag.Hogging, userCurveIndex);
					}

					// A single fallback serves both branches. speOpCurveExists starts true, so
					// only the special-operation case can reach it.
					if (!speOpCurveExists)
					{
						shipTypeStr = (string)CSRCurveShipType.GALRETO;
						conditionStr = (string)CSRCurveCondition.Seagoing +
							"' OR mCondition = '" + (string)CSRCurveCondition.Transit;
						userCurveIndex = 0;
						if (_ship.Loads.ExternalWarnings != null)
						{
							_ship.Loads.ExternalWarnings.Add(new KeyValuePair<string, string>(
								"Loading condition " + this.Name,
								"No special operation curve was found for wave vertical bending moment, " +
								speOpDescr + ". Seagoing curve is used in calculations"));
						}
					}
					break;

				default:

					throw new System.ApplicationException("No condition for wave bending moment is defined for load scenario '" + loadScenario.ToString() + "'.");
			}

			string sagHogStr = "";
			if (sagHog == CSRHSagHogEnum.Sagging)
			{
				sagHogStr = (string)CSRCurveHogOrSag.Sagging;
			}
			else
			{
				sagHogStr = (string)CSRCurveHogOrSag.Hogging;
			}

			int numTries = 0;
			// Up to two lookups: after a miss, the second widens the ship type to an OR of four
			// types and keeps the condition, as in the still water method.
			while (numTries < 2)
			{
				numTries++;

				string filterStr = "(mShipType = '" + shipTypeStr + "') AND " +
					"mBendingOrShear = '" + (string)CSRCurveBendingOrShear.Bending + "' AND " +
					"mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Wave + "' AND " +
					"(mCondition = '" + conditionStr + "') AND " +
					"mHogOrSag = '" + sagHogStr + "'";
				if (userCurveIndex > 0)
				{
					filterStr += " AND mIndex = '" + userCurveIndex + "'";
				}

				bool curveFound;
				double bendingMomentAtPos = UtilityMethods.GetCurveValue(_ship.CsisShip, filterStr, xPos, out curveFound);

				if (!curveFound)
				{
                    if (xPos < 0 || xPos > _ship.MainDimensions?.Lbp)
                    {
                        return 0;
                    }
                    // No curve found, report warning and return 0.
                    string warningStr = "Please update the Hull Girder Loads. No rule curve found at x-pos " + xPos.ToString() +
						" for this row-filter: " + filterStr;

					if (_log == null)
					{
						_log = new MessageLog();
					}
					_log.AddWarning(warningStr, "Wave bending moment");

					shipTypeStr = (string)CSRCurveShipType.GALRETO + "' OR mShipType = '" + (string)CSRCurveShipType.UserCurve + "' OR mShipType = '" + (string)CSRCurveShipType.HSLC + "' OR mShipType = '" + (string)CSRCurveShipType.HSR;
				}
				else
				{
					return bendingMomentAtPos;
				}
			}
			return 0;
		}

		/// <summary>
		/// Reads the wave horizontal moment at xPos with the filter shared by the ratio method
		/// below, so both refer to the same curve. Misses outside 0..Lbp return 0 silently; inside
		/// that range, a warning goes to the log if one is set.
		/// </summary>
		public override double GetUserSpecifiedWaveHorizontalMomentSA(CSRHLoadScenarioEnum loadScenario, double xPos)
        {
            string filterStr = GetCurveFilter_WaveHorizontalMomentSA(loadScenario);

            bool curveFound;
            double horMomentAtPos = UtilityMethods.GetCurveValue(_ship.CsisShip, filterStr, xPos, out curveFound);

            if (!curveFound)
            {
                // No curve found, report warning and return 0.
                if (xPos < 0 || xPos > _ship.MainDimensions?.Lbp)
                {
                    return 0;
                }

                string warningStr = "Please update the Hull Girder Loads. No rule curve found at x-pos " + xPos.ToString() +
                    " for this row-filter: " + filterStr;

                _log?.AddWarning(warningStr, "Wave horizontal moment");
            }
            return horMomentAtPos;

        }

        /// <summary>
        /// The utility computes the ratio of user curve to rule curve at xPos from the same filter
        /// the value lookup uses.
        /// </summary>
        public override double GetRelationUserVersusRuleCurve_WaveHorizontalMomentSA(CSRHLoadScenarioEnum loadScenario, 
            double xPos)
        {
            string filterStr = GetCurveFilter_WaveHorizontalMomentSA(loadScenario);
            return UtilityMethods.GetUserPrRuleCurveFactor(_ship.CsisShip, 
                filterStr, xPos);
        }

        /// <summary>
        /// Builds the row filter for the wave horizontal moment. Only ExtremeSea, BWExchange, the
        /// two survival scenarios and SpecialOperation_SD are accepted; any other scenario throws,
        /// and so do both callers. The special-operation user curve is looked up by the name
        /// mHorizontalWaveBMCurve.
        /// </summary>
        private string GetCurveFilter_WaveHorizontalMomentSA(CSRHLoadScenarioEnum loadScenario)
        {
            int userCurveIndex = -1;
            string shipTypeStr = (string)CSRCurveShipType.GALRETO;
            string conditionStr = "";

            switch (loadScenario)
            {
                case CSRHLoadScenarioEnum.ExtremeSea_SD:
                case CSRHLoadScenarioEnum.BWExchange_SD:

                    conditionStr = (string)CSRCurveCondition.Seagoing +
                        "' OR mCondition = '" + (string)CSRCurveCondition.Transit;
                    break;
                case CSRHLoadScenarioEnum.Survival_SD:
                case CSRHLoadScenarioEnum.Survival_SD_BWExchange:

                    conditionStr = (string)CSRCurveCondition.SeagoingSurvival;
                    break;
                case CSRHLoadScenarioEnum.SpecialOperation_SD:

                    shipTypeStr = (string)CSRCurveShipType.UserCurve;
                    conditionStr = (string)CSRCurveCondition.SpecialOperations;
                    userCurveIndex = UtilityMethods.GetHullGirderLoadCurveIndex(this, "mHorizontalWaveBMCurve");
                    bool curveFound = userCurveIndex > 0 &&
                        UtilityMethods.HullGirderLoadCurveExist(_ship.CsisShip, CSRCurveShipType.UserCurve,
                        CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Wave, CSRCurveCondition.SpecialOperations,
                        CSRCurveHogOrSag.Horizontal, userCurveIndex);
                    if (!curveFound)
                    {
                        shipTypeStr = (string)CSRCurveShipType.GALRETO;
                        conditionStr = (string)CSRCurveCondition.Seagoing +
                            "' OR mCondition = '" + (string)CSRCurveCondition.Transit;
                        userCurveIndex = 0;
                        if (_ship.Loads.ExternalWarnings != null)
                        {
                            _ship.Loads.ExternalWarnings.Add(new KeyValuePair<string, string>(
                                "Loading condition " + this.Name,
                                "No special operation curve was found for horizontal wave bending moment. Seagoing curve calculated at moulded draught (T) is used in calculations"));
                        }
                    }
                    break;

                default:

                    throw new System.ApplicationException("No condition for wave horizontal moment is defined for load scenario '" + loadScenario.ToString() + "'.");
            }

            // No mIndex clause is added unless a user curve index is positive, so fallback rows
            // match by ship type, condition and horizontal branch alone.
            string filterStr = "mShipType = '" + shipTypeStr + "' AND " +
                "mBendingOrShear = '" + (string)CSRCurveBendingOrShear.Bending + "' AND " +
                "mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Wave + "' AND " +
                "(mCondition = '" + conditionStr + "') AND " +
                "mHogOrSag = '" + (string)CSRCurveHogOrSag.Horizontal + "'";
            if (userCurveIndex > 0)
            {
                filterStr += " AND mIndex = '" + userCurveIndex + "'";
            }

            return filterStr;
        }

		/// <summary>
		/// Reads the wave torsional moment at xPos with the filter shared by the ratio method;
		/// misses are handled as for the horizontal moment.
		/// </summary>
		public override double GetUserSpecifiedWaveTorsionMomentSA(CSRHLoadScenarioEnum loadScenario, double xPos)
        {
            string filterStr = GetCurveFilter_WaveTorsionMomentSA(loadScenario);

            bool curveFound;
            double torsionMomentAtPos = UtilityMethods.GetCurveValue(_ship.CsisShip, filterStr, xPos, out curveFound);

            if (!curveFound)
            {
                // No curve found, report warning and return 0.
                if (xPos < 0 || xPos > _ship.MainDimensions?.Lbp)
                {
                    return 0;
                }

                string warningStr = "Please update the Hull Girder Loads. No rule curve found at x-pos " + xPos.ToString() +
                    " for this row-filter: " + filterStr;

                _log?.AddWarning(warningStr, "Wave torsional moment");
            }
            return torsionMomentAtPos;

        }

        /// <summary>
        /// Relation between user defined and rule curve longitudinal wave torsional moment in bending.
        /// </summary>
        /// <param name="loadScenario"></param>
        /// <param name="xPos"></param>
        /// <returns></returns>
        public override double GetRelationUserVersusRuleCurve_WaveTorsionMomentSA(CSRHLoadScenarioEnum loadScenario, 
            double xPos)
        {
            string filterStr = GetCurveFilter_WaveTorsionMomentSA(loadScenario);
            return UtilityMethods.GetUserPrRuleCurveFactor(_ship.CsisShip, 
                filterStr, xPos);
        }

        /// <summary>
        /// Same shape as the horizontal filter, but survival scenarios accept the seagoing or the
        /// survival condition, and the user curve name is mWaveTorsionCurve.
        /// </summary>
        private string GetCurveFilter_WaveTorsionMomentSA(CSRHLoadScenarioEnum loadScenario)
        {
            int userCurveIndex = -1;
            string shipTypeStr = (string)CSRCurveShipType.GALRETO;
            string conditionStr = "";            

            switch (loadScenario)
            {
                case CSRHLoadScenarioEnum.ExtremeSea_SD:
                case CSRHLoadScenarioEnum.BWExchange_SD:

                    conditionStr = (string)CSRCurveCondition.Seagoing +
                        "' OR mCondition = '" + (string)CSRCurveCondition.Transit;
                    break;
                case CSRHLoadScenarioEnum.Survival_SD:
                case CSRHLoadScenarioEnum.Survival_SD_BWExchange:

                    // Expands to (mCondition = '<seagoing>' OR mCondition = '<survival>'), so a
                    // ship with only seagoing rows still gets a value for survival.
                    conditionStr = (string)CSRCurveCondition.Seagoing+ 
                        "' OR mCondition = '" + (string)CSRCurveCondition.SeagoingSurvival;
                    break;
                case CSRHLoadScenarioEnum.SpecialOperation_SD:

                    shipTypeStr = (string)CSRCurveShipType.UserCurve;
                    conditionStr = (string)CSRCurveCondition.SpecialOperations;
                    userCurveIndex = UtilityMethods.GetHullGirderLoadCurveIndex(this, "mWaveTorsionCurve");
                    bool curveFound= userCurveIndex > 0 && UtilityMethods.HullGirderLoadCurveExist(_ship.CsisShip, CSRCurveShipType.UserCurve,
                            CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Wave, CSRCurveCondition.SpecialOperations,
                            CSRCurveHogOrSag.Torsion, userCurveIndex);
                    if (!curveFound)
                    {
                        conditionStr = (string)CSRCurveCondition.Seagoing +
                            "' OR mCondition = '" + (string)CSRCurveCondition.Transit;
                        shipTypeStr = (string)CSRCurveShipType.GALRETO;
                        userCurveIndex = 0;
                        if (_ship.Loads.ExternalWarnings != null)
                        {
                            _ship.Loads.ExternalWarnings.Add(new KeyValuePair<string, string>(
                                "Loading condition " + this.Name,
                                "No special operation curve was found for torsional wave bending moment. Seagoing curve calculated at moulded draught (T) is used in calculations"));
                        }
                    }
                    break;

                default:

                    throw new System.ApplicationException("No condition for wave torsion moment is defined for load scenario '" +
                       loadScenario.ToString() + "'.");
            }

            string filterStr = "mShipType = '" + shipTypeStr + "' AND " +
                "mBendingOrShear = '" + (string)CSRCurveBendingOrShear.Bending + "' AND " +
                "mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Wave + "' AND " +
                "(mCondition = '" + conditionStr + "') AND " +
                "mHogOrSag = '" + (string)CSRCurveHogOrSag.Torsion + "'";
            if (userCurveIndex > 0)
            {
                filterStr += " AND mIndex = '" + userCurveIndex + "'";
            }
            return filterStr;
        }

        /// <summary>
        /// The fatigue horizontal moment filter never depends on a scenario, and a miss inside
        /// 0..Lbp logs a warning only when a log is set.
        /// </summary>
        public override double GetUserSpecifiedWaveHorizontalMomentFA(double xPos)
        {
            string filterStr = GetCurveFilter_WaveHorizontalMomentFA();

            bool curveFound;
            double horMomentAtPos = UtilityMethods.GetCurveValue(_ship.CsisShip, filterStr, xPos, out curveFound);

            if (!curveFound)
            {
                // No curve found, report warning and return 0.
                if (xPos < 0 || xPos > _ship.MainDimensions?.Lbp)
                {
                    return 0;
                }
                string warningStr = "Please update the Hull Girder Loads. No rule curve found at x = " + xPos.ToString() +
                    " for this row-filter: " + filterStr;

                _log?.AddWarning(warningStr, "Wave horizontal moment for fatigue");
            }
            return horMomentAtPos;          
        }

        /// <summary>
        /// The ratio uses the same fatigue filter as the value lookup.
        /// </summary>
        public override double GetRelationUserVersusRuleCurve_WaveHorizontalMomentFA(double xPos)
        {
            string filterStr = GetCurveFilter_WaveHorizontalMomentFA();
            return UtilityMethods.GetUserPrRuleCurveFactor(_ship.CsisShip,
                filterStr, xPos);
        }

        /// <summary>
        /// Fatigue curves are always the GALRETO fatigue condition, with no user curve or fallback.
        /// </summary>
        private string GetCurveFilter_WaveHorizontalMomentFA()
        {
            string shipTypeStr = (string)CSRCurveShipType.GALRETO;
            string conditionStr = (string)CSRCurveCondition.Fatigue;
            // Both fatigue filters differ only in the branch: horizontal here, torsion in the
            // method below.
            string filterStr = "mShipType = '" + shipTypeStr + "' AND " +
                "mBendingOrShear = '" + (string)CSRCurveBendingOrShear.Bending + "' AND " +
                "mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Wave + "' AND " +
                "(mCondition = '" + conditionStr + "') AND " +
                "mHogOrSag = '" + (string)CSRCurveHogOrSag.Horizontal + "'";

            return filterStr;
        }

        /// <summary>
        /// Reads the fatigue wave torsional moment at xPos. A miss outside 0..Lbp gives 0; inside
        /// that range, a warning goes to the log if one is set.
        /// </summary>
        public override double GetUserSpecifiedWaveTorsionMomentFA(double xPos)
        {
            string filterStr = GetCurveFilter_WaveTorsionMomentFA();

            bool curveFound;
            double torsionMomentAtPos = UtilityMethods.GetCurveValue(_ship.CsisShip, filterStr, xPos, out curveFound);

            if (!curveFound)
            {
                // No curve found, report warning and return 0.
                if (xPos < 0 || xPos > _ship.MainDimensions?.Lbp)
                {
                    return 0;
                }
                string warningStr = "Please update the Hull Girder Loads. No rule curve found at x = " + xPos.ToString() +
                    "  for this row-filter: " + filterStr;

                _log?.AddWarning(warningStr, "Wave torsional moment for fatigue");
            }
            return torsionMomentAtPos;
        }

        /// <summary>
        /// Ratio of user curve to rule curve for the fatigue torsion filter.
        /// </summary>
        public override double GetRelationUserVersusRuleCurve_WaveTorsionMomentFA(double xPos)
        {
            string filterStr = GetCurveFilter_WaveTorsionMomentFA();
            return UtilityMethods.GetUserPrRuleCurveFactor(_ship.CsisShip, 
                filterStr, xPos);
        }

        /// <summary>
        /// Fixed filter: fatigue condition, torsion branch, no user curve and no index clause.
        /// </summary>
        private string GetCurveFilter_WaveTorsionMomentFA()
        {
            string shipTypeStr = (string)CSRCurveShipType.GALRETO;
            string conditionStr = (string)CSRCurveCondition.Fatigue;

            string filterStr = "mShipType = '" + shipTypeStr + "' AND " +
                "mBendingOrShear = '" + (string)CSRCurveBendingOrShear.Bending + "' AND " +
                "mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Wave + "' AND " +
                "(mCondition = '" + conditionStr + "') AND " +
                "mHogOrSag = '" + (string)CSRCurveHogOrSag.Torsion + "'";

            return filterStr;
        }

        /// <summary>
        /// Returns the still water vertical shear force at xPos for the positive or negative
        /// branch. Flooding, testing, sloshing, impact and survival flooding or testing scenarios
        /// return 0, and unlisted ones throw. Only one lookup is made, with no widened retry.
        /// </summary>
        public override double GetStillWaterShearForceSA(CSRHLoadScenarioEnum loadScenario, bool isPositive,
            double xPos, bool useHarbourCurve = false)
        {
            int userCurveIndex = -1;
            string shipTypeStr = (string)CSRCurveShipType.GALRETO;
            string conditionStr = "";
            bool speOpCurveExists = true;
            string speOpDescr = "";

            // Load scenarios that correspond to seagoing shear force curves
            switch (loadScenario)
            {
                case CSRHLoadScenarioEnum.Harbour_S:
                case CSRHLoadScenarioEnum.Survival_Harbour_S:
                    // Harbour scenarios read the harbour curve only when the caller asks for it
                    // and the ship's hull girder loads allow harbour still water loads; otherwise
                    // they read seagoing or transit rows.
                    if (useHarbourCurve && _ship.HullGirderLoads.IsHarbourStillWaterLoadsApplicable)  // If % of max permissible loads
                        conditionStr = (string)CSRCurveCondition.Harbour;     
                    else
                        conditionStr = (string)CSRCurveCondition.Seagoing +
                            "' OR mCondition = '" + (string)CSRCurveCondition.Transit;
                    break;

                case CSRHLoadScenarioEnum.Survival_SD:
                case CSRHLoadScenarioEnum.Survival_SD_BWExchange:

                    conditionStr = (string)CSRCurveCondition.SeagoingSurvival;

                    break;

                case CSRHLoadScenarioEnum.ExtremeSea_SD:
                case CSRHLoadScenarioEnum.BWExchange_SD:
                case CSRHLoadScenarioEnum.Operating_SD:

                    conditionStr = (string)CSRCurveCondition.Seagoing +
                    "' OR mCondition = '" + (string)CSRCurveCondition.Transit;

                    break;

                case CSRHLoadScenarioEnum.SpecialOperation_S:
                case CSRHLoadScenarioEnum.SpecialOperation_SD:

                    conditionStr = (string)CSRCurveCondition.SpecialOperations;
                    shipTypeStr = (string)CSRCurveShipType.UserCurve;

                    if (isPositive)
                    {
                        shipTypeStr = (string)CSRCurveShipType.UserCurve;
                        speOpDescr = "positive";
                        userCurveIndex = UtilityMethods.GetHullGirderLoadCurveIndex(this, "mVerticalStillwaterSFCurvePos");
                        // The positive branch looks up its user curve index by the name
                        // mVerticalStillwaterSFCurvePos, and the negative branch by
                        // mVerticalStillwaterSFCurveNeg.
                        speOpCurveExists = userCurveIndex > 0 &&
                            UtilityMethods.HullGirderLoadCurveExist(_ship.CsisShip, CSRCurveShipType.UserCurve,
                            CSRCurveBendingOrShear.Shear, CSRCurveStillwaterOrWave.Stillwater, CSRCurveCondition.SpecialOperations,
                            CSRCurveHogOrSag.Positive, userCurveIndex);
                    }
                    else
                    {
                        shipTypeStr = (string)CSRCurveShipType.UserCurve;
                        speOpDescr = "negative";
                        userCurveIndex = UtilityMethods.GetHullGirderLoadCurveIndex(this, "mVerticalStillwaterSFCurveNeg");
                        speOpCurveExists = userCurveIndex > 0 &&
                            UtilityMethods.HullGirderLoadCurveExist(_ship.CsisShip, CSRCurveShipType.UserCurve,
                            CSRCurveBendingOrShear.Shear, CSRCurveStillwaterOrWave.Stillwater, CSRCurveCondition.SpecialOperations,
                            CSRCurveHogOrSag.Negative, userCurveIndex);
                    }

                    // The fallback drops the user curve index, so the filter matches any seagoing
                    // or transit rule row of the chosen branch.
                    if (!speOpCurveExists)
                    {
                        conditionStr = (string)CSRCurveCondition.Seagoing+
                            "' OR mCondition = '" + (string)CSRCurveCondition.Transit;
                        shipTypeStr = (string)CSRCurveShipType.GALRETO;
                        userCurveIndex = 0;
                        if (_ship.Loads.ExternalWarnings != null)
                        {
                            _ship.Loads.ExternalWarnings.Add(new KeyValuePair<string, string>(
                                "Loading condition " + this.Name,
                                "No special operation curve was found for still water vertical shear force, " +
                                speOpDescr + ". Seagoing curve is used in calculations"));
                        }

                    }

                    break;

                case CSRHLoadScenarioEnum.Flooding_S:
                case CSRHLoadScenarioEnum.Testing_S:
                case CSRHLoadScenarioEnum.Sloshing_SL:
                case CSRHLoadScenarioEnum.BottomSlamming_I:
				case CSRHLoadScenarioEnum.BowImpact_I:
				case CSRHLoadScenarioEnum.SternSlamming_I:
                case CSRHLoadScenarioEnum.Survival_Flooding_S:
                case CSRHLoadScenarioEnum.Survival_Testing_S:

                    return 0;

                default:

                    throw new System.ApplicationException("No condition for still water shear force is defined for load scenario '" + loadScenario.ToString() + "'.");
            }


			string sagHogStr = "";
			if (isPositive)
			{
				sagHogStr = (string)CSRCurveHogOrSag.Positive;
			}
			else
			{
				sagHogStr = (string)CSRCurveHogOrSag.Negative;
			}



			// The ship type clause has no parentheses, so shipTypeStr must stay a single value
			// here; an OR inside it would bind against the AND clauses that follow.
			string filterStr = "mShipType = '" + shipTypeStr + "' AND " +
				"mBendingOrShear = '" + (string)CSRCurveBendingOrShear.Shear + "' AND " +
				"mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Stillwater + "' AND " +
				"(mCondition = '" + conditionStr + "') AND " +
				"mHogOrSag = '" + sagHogStr + "'";
			if (userCurveIndex > 0)
			{
				filterStr += " AND mIndex = '" + userCurveIndex + "'";
			}

			bool curveFound;
			double sheFo = UtilityMethods.GetCurveValue(_ship.CsisShip, filterStr, xPos, out curveFound);

			// A miss inside 0..Lbp logs a warning when a log is set and still returns the
			// utility's value.
			if (!curveFound)
			{
                // No curve found, report warning and return 0.
                if (xPos < 0 || xPos > _ship.MainDimensions?.Lbp)
                {
                    return 0;
                }

                string warningStr = "Please update the Hull Girder Loads. No rule curve found at x = " + xPos.ToString() +
					" for this row-filter: " + filterStr;

				_log?.AddWarning(warningStr, "Still water shear force");
			}
			return sheFo;

		}

        /// <summary>
        /// Ice curves are the seagoing GALRETO ice rows. Bending always uses the positive branch.
        /// </summary>
        public double GetIceBendingMomentSA(double xPos, out bool curveFound)
        {
            // curveFound is cleared first and then overwritten by the lookup.
            curveFound = false;
            // The condition is matched as seagoing only; transit rows are not part of this filter.
            string filterStr = "mShipType = '" + (string)CSRCurveShipType.GALRETO + "' AND " +
                "mBendingOrShear = '" + (string)CSRCurveBendingOrShear.Bending + "' AND " +
                "mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Ice + "' AND " +
                "mCondition = '" + (string)CSRCurveCondition.Seagoing + "' AND " +
                "mHogOrSag = '" + (string)CSRCurveHogOrSag.Positive + "'";

            double bendingMomentAtPos = UtilityMethods.GetCurveValue(_ship.CsisShip, filterStr, xPos, out curveFound);

            if (!curveFound)
            {
                // No curve found, report warning and return 0.
                if (xPos < 0 || xPos > _ship.MainDimensions?.Lbp)
                {
                    return 0;
                }
                string warningStr = "Please update the Hull Girder Loads. No ice bending moment curve found at x = " + xPos.ToString() + " m";

                _log?.AddWarning(warningStr, "Ice bending moment");
            }
            return bendingMomentAtPos;
        }

        /// <summary>
        /// Ice shear force picks the positive or negative branch from isPositive, and the same
        /// branch text appears in the warning.
        /// </summary>
        public double GetIceShearForceSA(bool isPositive,double xPos, out bool curveFound)
        {
            curveFound = false;
            string hogOrSagString = isPositive ? (string)CSRCurveHogOrSag.Positive : (string)CSRCurveHogOrSag.Negative;
            string filterStr = "mShipType = '" + (string)CSRCurveShipType.GALRETO + "' AND " +
                "mBendingOrShear = '" + (string)CSRCurveBendingOrShear.Shear + "' AND " +
                "mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Ice + "' AND " +
                "mCondition = '" + (string)CSRCurveCondition.Seagoing + "' AND " +
                "mHogOrSag = '" + hogOrSagString + "'";
            
            double shearForceAtPos = UtilityMethods.GetCurveValue(_ship.CsisShip, filterStr, xPos, out curveFound);

            if (!curveFound)
            {
                // No curve found, report warning and return 0.
                if (xPos < 0 || xPos > _ship.MainDimensions?.Lbp)
                {
                    return 0;
                }
                string warningStr = "Please update the Hull Girder Loads. No ice shear force curve found at x = " + xPos.ToString() + " m (" + hogOrSagString + ")";

                _log?.AddWarning(warningStr, "Ice shear force");
            }
            return shearForceAtPos;
        }

		/// <summary>
		/// Wave vertical shear force uses the same scenario table as the wave bending lookup,
		/// including Operating as SeagoingOperating, but makes a single lookup with no widened
		/// retry. Unlisted scenarios throw, with the position in the message.
		/// </summary>
		public override double GetUserSpecifiedWaveShearForceSA(CSRHLoadScenarioEnum loadScenario, bool isPositive, double xPos)
		{
			int userCurveIndex = -1;
			bool speOpCurveExists = true;
			string speOpDescr = "";
			string shipTypeStr = (string)CSRCurveShipType.GALRETO;
			string conditionStr = "";

			// Load scenarios that correspond to seagoing shear force curves

			switch (loadScenario)
			{
				case CSRHLoadScenarioEnum.ExtremeSea_SD:
				case CSRHLoadScenarioEnum.BWExchange_SD:

					conditionStr = (string)CSRCurveCondition.Seagoing +
						"' OR mCondition = '" + (string)CSRCurveCondition.Transit;

					break;

                case CSRHLoadScenarioEnum.Operating_SD:

                    conditionStr = (string)CSRCurveCondition.SeagoingOperating;

                    break;

				case CSRHLoadScenarioEnum.Survival_SD:
				case CSRHLoadScenarioEnum.Survival_SD_BWExchange:

					conditionStr = (string)CSRCurveCondition.SeagoingSurvival;

					break;

				case CSRHLoadScenarioEnum.SpecialOperation_SD:

					conditionStr = (string)CSRCurveCondition.SpecialOperations;
					shipTypeStr = (string)CSRCurveShipType.UserCurve;
					

					if (isPositive)
					{
						shipTypeStr = (string)CSRCurveShipType.UserCurve;
						speOpDescr = "positive";
						// User shear curves are looked up by mVerticalWaveSFCurvePos or
						// mVerticalWaveSFCurveNeg, depending on the branch.
						userCurveIndex = UtilityMethods.GetHullGirderLoadCurveIndex(this, "mVerticalWaveSFCurvePos");
						speOpCurveExists = userCurveIndex > 0 &&
							UtilityMethods.HullGirderLoadCurveExist(_ship.CsisShip, CSRCurveShipType.UserCurve,
							CSRCurveBendingOrShear.Shear, CSRCurveStillwaterOrWave.Wave, CSRCurveCondition.SpecialOperations,
							CSRCurveHogOrSag.Positive, userCurveIndex);
					}
					else
					{
						shipTypeStr = (string)CSRCurveShipType.UserCurve;
						speOpDescr = "negative";
						userCurveIndex = UtilityMethods.GetHullGirderLoadCurveIndex(this, "mVerticalWaveSFCurveNeg");
						speOpCurveExists = userCurveIndex > 0 &&
							UtilityMethods.HullGirderLoadCurveExist(_ship.CsisShip, CSRCurveShipType.UserCurve,
							CSRCurveBendingOrShear.Shear, CSRCurveStillwaterOrWave.Wave, CSRCurveCondition.SpecialOperations,
							CSRCurveHogOrSag.Negative, userCurveIndex);
					}

					if (!speOpCurveExists)
					{
						conditionStr = (string)CSRCurveCondition.Seagoing +
							"' OR mCondition = '" + (string)CSRCurveCondition.Transit;
						shipTypeStr = (string)CSRCurveShipType.GALRETO;
						userCurveIndex = 0;
						if (_ship.Loads.ExternalWarnings != null)
						{
							_ship.Loads.ExternalWarnings.Add(new KeyValuePair<string, string>(
								"Loading condition " + this.Name,
								"No special operation curve was found for wave vertical shear force, " +
								speOpDescr + ". Seagoing curve is used in calculations"));
						}
					}

					break;

				default:

					throw new System.ApplicationException("No condition for wave shear force is defined for load scenario '" +
										loadScenario.ToString() + "' at x = "+ xPos.ToString()+" ");
			}


			string sagHogStr = "";
			if (isPositive)
			{
				sagHogStr = (string)CSRCurveHogOrSag.Positive;
			}
			else
			{
				sagHogStr = (string)CSRCurveHogOrSag.Negative;
			}

			string filterStr = "mShipType = '" + shipTypeStr + "' AND " +
				"mBendingOrShear = '" + (string)CSRCurveBendingOrShear.Shear + "' AND " +
				"mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Wave + "' AND " +
				"(mCondition = '" + conditionStr + "') AND " +
				"mHogOrSag = '" + sagHogStr + "'";
			if (userCurveIndex > 0)
			{
				filterStr += " AND mIndex = '" + userCurveIndex + "'";
			}

			bool curveFound;
			double sheFo = UtilityMethods.GetCurveValue(_ship.CsisShip, filterStr, xPos, out curveFound);

			if (!curveFound)
			{
                // No curve found, report warning and return 0.
                if (xPos < 0 || xPos > _ship.MainDimensions?.Lbp)
                {
                    return 0;
                }

                string warningStr = "Please update the Hull Girder Loads. No rule curve found at x = " + xPos.ToString() +
					" for this row-filter: " + filterStr;

				_log?.AddWarning(warningStr, "Wave shear force");
			}
			return sheFo;
		}

        /// <summary>
        /// Reads the wave bi-moment for one of the eight OST and OSA load cases at xPos and
        /// estimates its slope along x. It returns whether the bi-moment curve was found. Any other
        /// load case leaves sagHog as Hogging, skips the lookup and returns false with both outputs
        /// 0.
        /// </summary>
        public bool GetUserSpecifiedDynamicBiMoment(double xPos, CSRHLoadCaseEnum loadCase, out double Msig_wt_LC, out double Mtau_wt_LC)
        {
            int userCurveIndex = -1;
            string conditionStr = "";
            string shipTypeStr = (string)CSRCurveShipType.GALRETO;
            string seagoingStr = (string)CSRCurveCondition.Seagoing + 
                "' OR mCondition = '" + (string)CSRCurveCondition.Transit;
            Msig_wt_LC = 0;
            Mtau_wt_LC = 0;
            bool curveFound = false;
            CSRCurveHogOrSag sagHog = CSRCurveHogOrSag.Hogging;
            switch (loadCase)
            {
                // Each case sets the curve branch and the name under which a special-operation
                // user curve index is looked up.
                case CSRHLoadCaseEnum.OST_1P: sagHog = CSRCurveHogOrSag.BiMoment_OST_1P; conditionStr = "mBiMoment_OST_1P"; break;
                case CSRHLoadCaseEnum.OST_2P: sagHog = CSRCurveHogOrSag.BiMoment_OST_2P; conditionStr = "mBiMoment_OST_2P"; break;
                case CSRHLoadCaseEnum.OST_1S: sagHog = CSRCurveHogOrSag.BiMoment_OST_1S; conditionStr = "mBiMoment_OST_1S"; break;
                case CSRHLoadCaseEnum.OST_2S: sagHog = CSRCurveHogOrSag.BiMoment_OST_2S; conditionStr = "mBiMoment_OST_2S"; break;
                case CSRHLoadCaseEnum.OSA_1P: sagHog = CSRCurveHogOrSag.BiMoment_OSA_1P; conditionStr = "mBiMoment_OSA_1P"; break;
                case CSRHLoadCaseEnum.OSA_2P: sagHog = CSRCurveHogOrSag.BiMoment_OSA_2P; conditionStr = "mBiMoment_OSA_2P"; break;
                case CSRHLoadCaseEnum.OSA_1S: sagHog = CSRCurveHogOrSag.BiMoment_OSA_1S; conditionStr = "mBiMoment_OSA_1S"; break;
                case CSRHLoadCaseEnum.OSA_2S: sagHog = CSRCurveHogOrSag.BiMoment_OSA_2S; conditionStr = "mBiMoment_OSA_2S"; break;
            }

            // Only conditions of type SpecialOperations try a user bi-moment curve; all others
            // read seagoing or transit rule rows.
            if (Condition == LoadingTypeEnum.SpecialOperations)
            {
                shipTypeStr = (string)CSRCurveShipType.UserCurve;
                seagoingStr = (string)CSRCurveCondition.SpecialOperations;
                userCurveIndex = UtilityMethods.GetHullGirderLoadCurveIndex(this, conditionStr);
                curveFound = userCurveIndex > 0 && UtilityMethods.HullGirderLoadCurveExist(_ship.CsisShip, CSRCurveShipType.UserCurve,
                        CSRCurveBendingOrShear.BiMoment, CSRCurveStillwaterOrWave.Wave, CSRCurveCondition.SpecialOperations,
                        sagHog, userCurveIndex);
                if (!curveFound)
                {
                    seagoingStr = (string)CSRCurveCondition.Seagoing +
                        "' OR mCondition = '" + (string)CSRCurveCondition.Transit;
                    shipTypeStr = (string)CSRCurveShipType.GALRETO;
                    userCurveIndex = 0;
                    if (_ship.Loads.ExternalWarnings != null)
                    {
                        // The warning names the branch text, so each bi-moment case reports
                        // separately.
                        _ship.Loads.ExternalWarnings.Add(new KeyValuePair<string, string>(
                            "Loading condition " + this.Name,
                            "No special operation curve was found for " + (string)sagHog + ". Seagoing curve is used in calculations"));
                    }
                }
            }
            
            // Hogging here is only the value the switch leaves for unsupported load cases; it
            // never selects a bi-moment curve.
            bool bmCurveFound = false;
            // positive bendingmoment only
            if (sagHog != CSRCurveHogOrSag.Hogging)
            {
                string filterStr = "mShipType = '" + shipTypeStr + "' AND " +
                "mBendingOrShear = '" + (string)CSRCurveBendingOrShear.BiMoment + "' AND " +
                "mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Wave + "' AND " +
                "(mCondition = '" + seagoingStr + "') AND " +
                "mHogOrSag = '" + (string)sagHog + "'";
                if (userCurveIndex > 0)
                {
                    filterStr += " AND mIndex = '" + userCurveIndex + "'";

                }
                Msig_wt_LC = UtilityMethods.GetCurveValue(_ship.CsisShip, filterStr, xPos, out bmCurveFound);
                if (bmCurveFound)
                {
                    // 0.1 m on each side.
                    const double deltaX = 0.1;
                    
                    // The slope uses points 0.1 either side: a central difference when both are
                    // found, else a one-sided difference from xPos. Example: 100 at x - 0.1 and
                    // 104 at x + 0.1 give (104 - 100) / 0.2 = 20. With neither neighbour found,
                    // Mtau_wt_LC stays 0.
                    double minPos = xPos - deltaX;
                    bool minCurveFound = false;
                    double momentAtMinPos = UtilityMethods.GetCurveValue(_ship.CsisShip, filterStr, minPos, out minCurveFound);
                    double maxPos = xPos + deltaX;
                    bool maxCurveFound = false;
                    double momentAtMaxPos = UtilityMethods.GetCurveValue(_ship.CsisShip, filterStr, maxPos, out maxCurveFound);

                    if (minCurveFound && maxCurveFound)
                    {
                        Mtau_wt_LC = (momentAtMaxPos - momentAtMinPos) / (2 * deltaX);
                    }
                    else if (minCurveFound)
                    {
                        Mtau_wt_LC = (Msig_wt_LC - momentAtMinPos) / deltaX;
                    }
                    else if (maxCurveFound)
                    {
                        Mtau_wt_LC = (momentAtMaxPos - Msig_wt_LC) / deltaX;
                    }
                }
            }
            return bmCurveFound;
        }

        /// <summary>
        /// Fatigue bi-moment exists only for the OST cases and always reads the seagoing/transit
        /// GALRETO curve. No slope is computed.
        /// </summary>
        public bool GetUserSpecifiedDynamicBiMomentFatigue(double xPos, CSRHLoadCaseEnum loadCase, out double Msig_wt_LC)
        {
            Msig_wt_LC = 0;
            bool curveFound = false;
            string conditionStr = "";
            switch (loadCase)
            {
                // Here the branch value itself is kept in conditionStr and used as mHogOrSag.
                case CSRHLoadCaseEnum.OST_1P: conditionStr = (string)CSRCurveHogOrSag.BiMoment_OST_1P; break;
                case CSRHLoadCaseEnum.OST_2P: conditionStr = (string)CSRCurveHogOrSag.BiMoment_OST_2P; break;
                case CSRHLoadCaseEnum.OST_1S: conditionStr = (string)CSRCurveHogOrSag.BiMoment_OST_1S; break;
                case CSRHLoadCaseEnum.OST_2S: conditionStr = (string)CSRCurveHogOrSag.BiMoment_OST_2S; break;
                // Other load cases leave the branch empty, skip the lookup and return false with
                // 0.
                default: conditionStr = ""; break;
            }
            if (conditionStr != "")
            {
                // positive bendingmoment only
                string filterStr = "mShipType = '" + (string)CSRCurveShipType.GALRETO + "' AND " +
                    "mBendingOrShear = '" + (string)CSRCurveBendingOrShear.BiMoment + "' AND " +
                    "mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Wave + "' AND " +
                    "(mCondition = '" + (string)CSRCurveCondition.Seagoing+ "' OR mCondition = '" + 
                    (string)CSRCurveCondition.Transit + "') AND " +
                    "mHogOrSag = '" + conditionStr + "'";

                Msig_wt_LC = UtilityMethods.GetCurveValue(_ship.CsisShip, filterStr, xPos, out curveFound);

            }
            return curveFound;
        }

        /// <summary>
        /// Accident and flooding factor (0.8)
        /// </summary>
        public double fe
        {
            get
            {
                double mRet = 0.8;
                // A stored value overrides the 0.8 default, a stored 0 included.
                if (!_loadCondition.IsmfeNull())
                {
                    return _loadCondition.mfe;
                }
                return mRet;

            }
        }
        /// <summary>
        /// Method to fetch a user specified fraction of the maximum
        /// permissible still water bending moment (MP_SWBM)
        /// </summary>
        public double FractionOfMaxPermissibleSWBM
        {
            get
            {
                double mRet = 1;
                // An unset fraction means the full permissible moment, factor 1.
                if (!_loadCondition.IsmFractionMaxPermissibleSWBMNull())
                {
                    mRet = _loadCondition.mFractionMaxPermissibleSWBM;
                }
                return mRet;
            }

        }

        /// <summary>
        /// Acceleration rows are used only for drilling, well intervention, production and storage
        /// units, ships with special operations, or container carriers with IGC loads included. Any
        /// other ship, a missing condition row or an empty row set gives null. Only the first row
        /// is read.
        /// </summary>
        public CAccelerationRow GetAccelerationRow()
        {
            if (!_ship.ApplicableRules.IsDrillingUnit && 
                !_ship.ApplicableRules.IsWellInterventionUnit &&
                !_ship.ApplicableRules.IsProductionAndStorageUnit &&
                !_ship.ApplicableRules.SpecialOperationsApplicable
                 &&
                !(_ship.ApplicableRules.IsContainerCarrier && _ship.ApplicableRules.IsIgcLoadsToBeIncluded))
            {
                return null;
            }
            if (_loadCondition == null)
            {
                return null;
            }
            CAccelerationRow[] rows = _loadCondition.GetCAccelerationRows();
            if (rows == null || rows.Length == 0)
            {
                return null;
            }

            return rows[0];
        }

        /// <summary>
        /// Surge is read once and cached. It is -1000 when no row or value exists, unless a
        /// collision case in an accidental or flooding analysis replaces it with the collision
        /// factor times 9.81.
        /// </summary>
        public override double UserSurgeAcceleration
        {
            get
            {
                if (!_userSurgeAcceleration.HasValue)
                {
                    _userSurgeAcceleration = -1000;

                    // Surge acceleration entered by user for special operations, drilling, production
                    CAccelerationRow accRow = GetAccelerationRow();
                    if (accRow != null && !accRow.IsmSurgeNull())
                    {
                        _userSurgeAcceleration = accRow.mSurge;
                    }

                    // Collision treatment
                    if (IsAccidentalOrFloodingScenario() &&
                            AdditionalLoadingConditionType == AdditionalDesignLoadTypeEnum.Collision)
                    {
                        // Collision takes priority over any entered surge. Example: a factor of
                        // 0.5 gives 4.905, and an unset factor gives 0.
                        _userSurgeAcceleration = CollisionLongitudinalAccelerationFactor * 9.81; // Specify 1.0 g in column for collision condition to override internal specification of longitudinal inertia forces
                    }
                    // Flooding heel take longitudinal acceleration from the design condition
                    // so we don't need to change here for flooding. It must come from GUI.
                }
                return _userSurgeAcceleration.Value;
            }
        }

        /// <summary>
        /// Sway, heave, pitch, roll and the two angles below follow one pattern: the first read
        /// caches the row value, or -1000 when there is no row or the field is unset.
        /// </summary>
        public override double UserSwayAcceleration
        {
            get
            {
                if (!_userSwayAcceleration.HasValue)
                {
                    // sway in [m/s^2] with direction. This means that it may be negative
                    // Sway acceleration entered by user for special operations, drilling, production
                    _userSwayAcceleration = -1000;
                    CAccelerationRow accRow = GetAccelerationRow();
                    if (accRow != null && !accRow.IsmSwayNull())
                    {
                        _userSwayAcceleration = accRow.mSway;
                    }
                }
                return _userSwayAcceleration.Value;
            }
        }

        public override double UserHeaveAcceleration
        {

            get
            {
                if (!_userHeaveAcceleration.HasValue)
                {
                    _userHeaveAcceleration = -1000;
                    // heave in [m/s^2] with direction. This means that it may be negative
                    // heave acceleration entered by user for special operations, drilling, production
                    CAccelerationRow accRow = GetAccelerationRow();
                    if (accRow != null && !accRow.IsmHeaveNull())
                    {
                        _userHeaveAcceleration = accRow.mHeave;
                    }
                }
                return _userHeaveAcceleration.Value;
            }
        }

        /// <summary>
        /// Cached like the others. An acceleration row read later with a new value does not change
        /// what this instance returns.
        /// </summary>
        public override double UserPitchAcceleration
        {

            get
            {
                if (!_userPitchAcceleration.HasValue)
                {
                    _userPitchAcceleration = -1000;
                    // Pitch in [rad/s^2] with direction. This means that it may be negative
                    // Pitch acceleration entered by user for special operations, drilling, production
                    CAccelerationRow accRow = GetAccelerationRow();
                    if (accRow != null && !accRow.IsmPitchNull())
                    {
                        _userPitchAcceleration = accRow.mPitch;
                    }
                }
                return _userPitchAcceleration.Value;
            }
        }

        public override double UserRollAcceleration
        {
            get
            {
                if (!_userRollAcceleration.HasValue)
                {
                    _userRollAcceleration = -1000;
                    // roll in [rad/s^2] with direction. This means that it may be negative
                    // roll acceleration entered by user for special operations, drilling, production
                    CAccelerationRow accRow = GetAccelerationRow();
                    if (accRow != null && !accRow.IsmRollNull())
                    {
                        _userRollAcceleration = accRow.mRoll;
                    }
                }
                return _userRollAcceleration.Value;
            }
        }

        public override double UserPitchAngle
        {
            get
            {
                if (!_userPitchAngle.HasValue)
                {
                    _userPitchAngle = -1000;
                    // pitch angle in [rad] with direction. This means that it may be negative
                    // pitch angle entered by user for special operations, drilling, production
                    CAccelerationRow accRow = GetAccelerationRow();
                    if (accRow != null && !accRow.IsmPitchAngleNull())
                    {
                        _userPitchAngle = accRow.mPitchAngle;
                    }
                }
                return _userPitchAngle.Value;
            }
        }

        /// <summary>
        /// Roll angle follows the same caching, plus a flooding override applied after the row
        /// value.
        /// </summary>
        public override double UserRollAngle
        {
            get
            {
                if (!_userRollAngle.HasValue)
                {
                    _userRollAngle = -1000;
                    // roll angle in [rad] with direction. This means that it may be negative
                    // roll angle entered by user for special operations, drilling, production
                    CAccelerationRow accRow = GetAccelerationRow();
                    if (accRow != null && !accRow.IsmRollAngleNull())
                    {
                        _userRollAngle = accRow.mRollAngle;
                    }
                    // Flooding heel take heel angle from the condition.
                    // Fill it into acceleration table so everything is perfect in GUI/Report
                    if (IsAccidentalOrFloodingScenario() &&
                           AdditionalLoadingConditionType == AdditionalDesignLoadTypeEnum.Flooding)
                    {
                        // For flooding in an accidental or flooding analysis, the heel angle
                        // replaces any entered roll angle. In that case HeelAngle returns the
                        // stored heel, or 0 when none is stored.
                        _userRollAngle = HeelAngle;
                    }
                }
                return _userRollAngle.Value;               
            }
        }

        #region special accelleration operations
        /// <summary>
        /// Method to fetch a dynamic external pressure factor
        /// </summary>
        /// <returns></returns>
        public override double GetDynamicExternalSeaPressureFactor()
        {
            // Factor 1 is the neutral result for ships without drilling, well intervention,
            // production and storage or special operations, and for a missing condition row, rows
            // or factor. Container carriers with IGC loads are not in this gate, unlike the
            // acceleration row.
            if (!_ship.ApplicableRules.IsDrillingUnit &&
                 !_ship.ApplicableRules.IsWellInterventionUnit &&
                 !_ship.ApplicableRules.IsProductionAndStorageUnit &&
                 !_ship.ApplicableRules.SpecialOperationsApplicable)
            {
                return 1;
            }
            if (_loadCondition == null)
            {
                return 1;
            }
            CDynamicSeaPressureRow[] rows = _loadCondition.GetCDynamicSeaPressureRows();
            if (rows == null || rows.Length == 0)
            {
                return 1;
            }

            CDynamicSeaPressureRow row = rows[0];
            if (row.IsmFactorNull())
            {
                return 1;
            }
            return row.mFactor;
        }

        /// <summary>
        /// Same gate and first-row rule as the factor above, but returns the row itself or null.
        /// </summary>
        public CDynamicSeaPressureRow GetDynamicPressureRow()
        {
            if (!_ship.ApplicableRules.IsDrillingUnit &&
                 !_ship.ApplicableRules.IsWellInterventionUnit &&
                 !_ship.ApplicableRules.IsProductionAndStorageUnit &&
                 !_ship.ApplicableRules.SpecialOperationsApplicable)
            {
                return null;
            }
            if (_loadCondition == null)
            {
                return null;
            }
            CDynamicSeaPressureRow[] rows = _loadCondition.GetCDynamicSeaPressureRows();
            if (rows == null || rows.Length == 0)
            {
                return null;
            }

            CDynamicSeaPressureRow row = rows[0];
            return row;
        }


        /// <summary>
        /// Returns the condition's distributed load rows as stored, or null when there is no
        /// condition row.
        /// </summary>
        public CDistributedLoadRow[] GetDeckLoadRows()
        {
            if (_loadCondition == null)
            {
                return null;
            }
            CDistributedLoadRow[] rows = _loadCondition.GetCDistributedLoadRows();
            return rows;

        }
        /// <summary>
        /// Method to fetch a max deck load from its entered values.
        /// </summary>
        /// <param name="xPosInmm"></param>
        /// <param name="yl"></param>
        /// <param name="zl"></param>
        /// <returns></returns>
        public double GetMaxDeckLoad(double xPosInmm, double yl, double zl)
        {
            // Returns the largest intensity among the rows that cover the point, starting from 0.
            // No rows, no match, or only negative intensities all give 0. xPosInmm is compared
            // directly with each row's x limits, and the y and z tests go to the helpers below.
            double retDeckLoad = 0;
            CDistributedLoadRow[] rows = GetDeckLoadRows();
            if (rows == null || rows.Length == 0)
            {
                return 0;            
            }
            
            foreach (CDistributedLoadRow deckLoadRow in rows)
            {
                double zPos = csisCompAndLoadsDSF.GetDeckLoadZPosInmm(deckLoadRow);
                double zTolerance = csisCompAndLoadsDSF.GetDeckLoadZPosToleranceInmm(deckLoadRow);
                double deckLoad = csisCompAndLoadsDSF.GetDeckLoadIntensity(deckLoadRow);
                double xMin = 0;
                double xMax = 0;
                double yMin = 0;
                double yMax = 0;
                bool horApp = true;
                // A row without a horizontal area gets limits of plus or minus 1,000,000, so any x
                // passes, and horApp false makes the y test pass too. Such a row is limited only
                // by its z position.
                if (!csisCompAndLoadsDSF.GetDeckLoadHorizontalApplicationArea(deckLoadRow,
                    out xMin, out xMax, out yMin, out yMax))
                {
                    xMin = -1000000;
                    xMax = 1000000;
                    yMin = -1000000;
                    yMax = 1000000;
                    horApp = false;
                }
                if (xPosInmm >= xMin && xPosInmm <= xMax)
                {
                    // Check point in z direction
                    if (IsPointInDeckLoadAreaZ(zl, zPos, zTolerance))
                    {
                        // Check point in y direction
                        if (IsPointInDeckLoadAreaY(yl, yMin, yMax, horApp))
                        {
                            retDeckLoad = Math.Max(retDeckLoad, deckLoad);
                        }
                    }
                }
            }
            return retDeckLoad;
        }

        /// <summary>
        /// Without a horizontal area, every y counts as inside. Otherwise the range is widened by
        /// 0.001 on each side, so a point exactly on yMin or yMax counts.
        /// </summary>
        private bool IsPointInDeckLoadAreaY(double yl, double yMin, double yMax, bool horizontalApplicationAreaSpecified)
        {
            if (!horizontalApplicationAreaSpecified)
            {
                return true;
            }
            return (yl > yMin - 0.001 && yl < yMax + 0.001);
        }

        /// <summary>
        /// A point matches when zl lies within the tolerance of the deck height, both ends
        /// included. A stored tolerance is used only if it is above 0.1 and below 100000. Otherwise
        /// the tolerance is half of B times 1000 times tan 5 degrees. Example: B = 32 gives 16000 *
        /// 0.0875, about 1400 mm.
        /// </summary>
        private bool IsPointInDeckLoadAreaZ(double zl, double deckLoadZ, double toleranceZ)
        {
            double allowedZTolerance = 50; // mm
            // Check to be sure that the value given by the user is reasonable
            if (toleranceZ > 0.100 && toleranceZ < 100000)
            {
                allowedZTolerance = toleranceZ;
            }
            else
            {
                // We were just passing all points before, instead of no deck loads so hopefully this is
                // more correct... temporarily just set tolerance to depend on breadth. This is clumsy but
                // it worked for the loading computer ship and the original test ship
                allowedZTolerance = this._ship.MainDimensions.B / 2 * 1000 * Math.Tan(5.0 * Math.PI / 180);
            }
            return (zl >= deckLoadZ - allowedZTolerance && zl <= deckLoadZ + allowedZTolerance);
        }

        #endregion

        #region further property methods

        /// <summary>
        /// Undefined when the field is unset.
        /// </summary>
        public AdditionalDesignLoadTypeEnum AdditionalLoadingConditionType
        {
            get
            {
                if (!_loadCondition.IsmAdditionalLoadTypeNull())
                {
                    return (AdditionalDesignLoadTypeEnum)_loadCondition.mAdditionalLoadType;
                }
                return AdditionalDesignLoadTypeEnum.Undefined;
            }
        }

        /// <summary>
        /// Returns the stored heel when no analysis type or additional load type is set, or when
        /// the analysis is accidental or flooding with a flooding or undefined additional type.
        /// Other combinations, and an unset heel, give 0.
        /// </summary>
        public double HeelAngle
        {
            get
            {
                if (_loadCondition.IsmHeelAngleNull())
                {
                    return 0;
                }
                if (_loadCondition.IsmAnalysisTypeNull() || _loadCondition.IsmAdditionalLoadTypeNull())
                {
                    return _loadCondition.mHeelAngle;
                }
                if (IsAccidentalOrFloodingScenario() &&
                    (AdditionalLoadingConditionType == AdditionalDesignLoadTypeEnum.Flooding ||
                    AdditionalLoadingConditionType == AdditionalDesignLoadTypeEnum.Undefined))
                {
                    return _loadCondition.mHeelAngle;
                }
                return 0;

            }
        }

        /// <summary>
        /// 0 when unset, which makes the collision surge 0.
        /// </summary>
        public double CollisionLongitudinalAccelerationFactor
        {
            get
            {
                if (!_loadCondition.IsmCollisionLongitudinalAccelerationFactorNull())
                {
                    return _loadCondition.mCollisionLongitudinalAccelerationFactor;
                }
                return 0;
            }
        }

        /// <summary>
        /// False unless the field is set and true.
        /// </summary>
        public bool IsFSRUmode
        {
            get
            {
                if (!_loadCondition.IsmIsFSRUModeNull() && _loadCondition.mIsFSRUMode)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Each IGC acceleration is null outside IGC filling conditions or when its field is unset.
        /// </summary>
        public double? LongitudinalAccelerationIGC
        {
            get
            {
                if (Condition == LoadingTypeEnum.IGC_Filling_Condition)
                {
                    if (!_loadCondition.IsmAcceleration_lNull())
                    {
                        return _loadCondition.mAcceleration_l;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        public double? TransverseAccelerationIGC
        {
            get
            {
                if (Condition == LoadingTypeEnum.IGC_Filling_Condition)
                {
                    if (!_loadCondition.IsmAcceleration_tNull())
                    {
                        return _loadCondition.mAcceleration_t;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        public double? VerticalAccelerationIGC
        {
            get
            {
                if (Condition == LoadingTypeEnum.IGC_Filling_Condition)
                {
                    if (!_loadCondition.IsmAcceleration_vNull())
                    {
                        return _loadCondition.mAcceleration_v;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Kr formatted to three decimals, or N/A in IGC filling conditions.
        /// </summary>
        public string KrString
        {
            get
            {
                if (Condition == LoadingTypeEnum.IGC_Filling_Condition)
                {
                    return "N/A";
                }
                else
                {
                    return Kr.ToString("0.000");
                }
            }
        }


        /// <summary>
        /// Yes or No only in IGC filling conditions; N/A otherwise.
        /// </summary>
        public string IsFSRUmodeString
        {
            get
            {
                if (Condition == LoadingTypeEnum.IGC_Filling_Condition)
                {
                    if (IsFSRUmode)
                    {
                        return "Yes";
                    }
                    return "No";
                }
                return "N/A";    
            }
        }

        /// <summary>
        /// The three IGC strings share one rule: N/A outside IGC filling conditions, empty text
        /// when the value is unset, else the value rounded to three decimals, so 0.12345 becomes
        /// 0.123.
        /// </summary>
        public string LongitudinalAccelerationIGCString
        {
            get
            {
                if (Condition == LoadingTypeEnum.IGC_Filling_Condition)
                {
                    if (LongitudinalAccelerationIGC.HasValue)
                    {
                        return Math.Round(LongitudinalAccelerationIGC.Value,3).ToString("0.000");
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "N/A";
                }
            }
        }

        public string TransverseAccelerationIGCString
        {
            get
            {
                if (Condition == LoadingTypeEnum.IGC_Filling_Condition)
                {
                    if (TransverseAccelerationIGC.HasValue)
                    {
                        return Math.Round(TransverseAccelerationIGC.Value,3).ToString("0.000");
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "N/A";
                }
            }
        }

        public string VerticalAccelerationIGCString
        {
            get
            {
                if (Condition == LoadingTypeEnum.IGC_Filling_Condition)
                {
                    if (VerticalAccelerationIGC.HasValue)
                    {
                        return Math.Round(VerticalAccelerationIGC.Value,3).ToString("0.000");
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "N/A";
                }
            }
        }


        /// <summary>
        /// Collects the loads of each compartment the utility finds at xPos, which is passed on
        /// unscaled. Compartments without a load are skipped, and the result is an empty list
        /// rather than null.
        /// </summary>
        public List<DNVRV5CompartmentLoad> CompartmentLoadsAtXPos(double xPos)
        {
            List<DNVRV5CompartmentLoad> csisCompLoads = new List<DNVRV5CompartmentLoad>();
            // collect compartment loads
            List<CCompartment> csisComps = UtilityMethods.GetCompartmentsAtXpos(_ship.CsisShip, xPos);
            if (csisComps == null || csisComps.Count <= 0)
            {
                return csisCompLoads;
            }
            foreach (CCompartment comp in csisComps)
            {
                DNVRV5CompartmentLoad csisCompLoad = CompartmentLoad(comp);
                if (csisCompLoad != null)
                {
                    csisCompLoads.Add(csisCompLoad);
                }
            }

            return csisCompLoads;
        }

        /// <summary>
        /// Method to determine if all tiers in all compartments at request x position are legal
        /// </summary>
        /// <param name="xPos"></param>
        /// <returns></returns>
        public bool HasCompLoadWithIllegalSteelCoilTierNoAtXPos(double xPos)
        {
            // Returns true as soon as any steel coil load has an invalid tier count n1: a value
            // below tolerance, or one that is neither 1.5 nor whole. Examples: 2 and 1.5 pass,
            // while 2.5 and 0 make the method return true. Other load types are not checked.
            List<DNVRV5CompartmentLoad> loads = CompartmentLoadsAtXPos(xPos);
            foreach (DNVRV5CompartmentLoad load in loads)
            {
                if (load.LoadType == CompLoadTypeEnum.SteelCoil)
                {
                    if (load.n1 < MConst.TOLERANCE)
                    {
                        return true;
                    }
                    if (Math.Abs(load.n1 - 1.5) > MConst.TOLERANCE)
                    {
                        int intTierNo = (int)Math.Floor(load.n1);
                        if (Math.Abs(load.n1 - intTierNo) > MConst.TOLERANCE)    // Indicates that it's not an integer
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Waterline breadth at currentTlc: unchanged when the breadth at T already equals B, or
        /// when currentTlc is at or below T. Above T it is interpolated linearly from the breadth
        /// at T up to B at depth D. Example: B = 32, breadth at T 30, T = 12, D = 20 and currentTlc
        /// 16 give 2/8 * 4 + 30 = 31.
        /// </summary>
        public double CalculateWaterlineBreadthAsPlateAndStiffener(double wlBreadthAtT, double currentTlc)
        {
            if (Math.Abs(wlBreadthAtT - _ship.MainDimensions.B) < MConst.TOLERANCE)
            {
                // Vertical sides above waterline
                return wlBreadthAtT;
            }
            else if (currentTlc <= _ship.MainDimensions.T)
            {
                return wlBreadthAtT;
            }
            else
            {
                // Side slanting 
                return ((_ship.MainDimensions.B - wlBreadthAtT) / (_ship.MainDimensions.D - _ship.MainDimensions.T)) * (currentTlc - _ship.MainDimensions.T) + wlBreadthAtT;
            }
        }

        #endregion
    }
}
