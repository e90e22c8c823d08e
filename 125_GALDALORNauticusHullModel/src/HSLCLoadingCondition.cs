/*
 * Wraps rows of the CsisModel load-condition table for HSLC work and exposes compartment loads,
 * hull-girder still-water curve values and vessel identification fields built from them.
 * HSLCLoadingCondition holds one CLoadCondition row and the owning Ship. All of its
 * compartment-load lookups end in the internal CompartmentLoad(CCompartment, bool), which switches
 * to a referenced master condition when there is one and wraps the first matching CCompLoad. Its
 * still-water bending moment and shear force are read by turning the load scenario into a row
 * filter string and evaluating the selected curve at a longitudinal position.
 * HSLCPrescriptiveLoads rescans the ship's load condition table on every property access and
 * builds fresh wrapper lists, filtered by row state, condition type, loading type and flooding
 * application. IdData passes reads and writes straight through to the vessel row of the ship data.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.ShipRules.Common;


namespace GALDALOR.Nauticus.Hull.Model
{
	/// <summary>
	/// This class represents an HSLC loading condition.
	/// </summary>
	[RuleInterfaceVisible("HSLCLoadingCondition", "object", false, "The interface to HSLC loading condition")]
	public class HSLCLoadingCondition : LoadingCondition
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="lc">Reference to CsisModel's LoadCondition.</param>
		/// <param name="ship">The ship owner.</param>
        public HSLCLoadingCondition(CLoadCondition lc, Ship ship)
        {
            // No null checks are done here. PastOperation, DensityType,
            // FractionOfMaxPermissibleSWBM and HeelAngle read _loadCondition directly, so they
            // need a non-null row. The compartment lookups instead return null when the row is
            // missing.
            _loadCondition = lc;
            _ship = ship;
        }


		#region methods
        /// <summary>
        /// Gets the compartment load for the provided Csis compartment
        /// </summary>
        /// <param name="compData">Compartment data holding the Csis compartment in question</param>
        /// <returns>the compartment load for the provided Csis compartment</returns>
        public HSLCCompartmentLoad CompartmentLoadFromCompData(CompartmentData compData)
        {
            // A missing wrapper or a wrapper with no Csis compartment yields null. Otherwise the
            // call delegates with tryMirrored left false; the deleted-row test happens inside
            // CompartmentLoad.
            if ((compData == null) || (compData.CsisComp == null))
            {
                return null;
            }
            return CompartmentLoad(compData.CsisComp);
        }
        /// <summary>
        /// Gets the compartment load by a CCompartment.
        /// </summary>
        /// <param name="csisComp"></param>
        /// <returns></returns>
        public HSLCCompartmentLoad GetCompartmentLoad(CCompartment csisComp, bool tryMirrored = false)
        {
            // This is the only public overload that passes tryMirrored through to
            // UtilityMethods.GetCompartmentLoads; the other overloads always use the default
            // false.
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
            {
                return null;
            }

            return CompartmentLoad(csisComp, tryMirrored);
        }

        /// <summary>
        /// Gets the compartment load by a MCompartment3D.
        /// </summary>
        /// <param name="compData"></param>
        /// <returns></returns>
        public HSLCCompartmentLoad CompartmentLoad(MCompartment3D compData)
        {
            if (compData == null)
            {
                return null;
            }
            // Maps the 3D compartment to its CsisModel row through the ship. A null result makes
            // CompartmentLoad return null rather than throw.
            CCompartment csisComp = UtilityMethods.GetCCompartment(_ship.CsisShip, compData);

            return CompartmentLoad(csisComp);
        }

        /// <summary>
        /// Gets the compartment load by a C_OID.
        /// </summary>
        /// <param name="C_OID"></param>
        /// <returns></returns>
        public HSLCCompartmentLoad GetCompartmentLoad(string C_OID)
        {
            // Looks the compartment row up by OID first. A missing or deleted row, a missing ship
            // or a missing cross-section component each end the lookup with null.
            CCompartment csisComp = UtilityMethods.GetCsisCompartmentByOID(_ship, C_OID);
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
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

            // Resolves the 3D compartment only to detect a mirror. When its first cell is a mirror
            // object and a mirror compartment is known, the lookup switches to the CsisModel row
            // of that mirror compartment. That way loads are read from the compartment that
            // carries them rather than from its mirrored copy.
            MCompartment3D cleanedCompartment = UtilityMethods.GetMCompartment3DFromCSISComp(csisComp, _ship.CrossSectionComponent);
            if(cleanedCompartment != null && cleanedCompartment.Cells3D.Count > 0 && cleanedCompartment.Cells3D[0].IsMirrorObject && cleanedCompartment.MirrorCompartment != null)
            {
                //if a wbt mirror compartment use actual compartment
                csisComp = UtilityMethods.GetCCompartment(_ship.CsisShip, cleanedCompartment.MirrorCompartment);
            }
            // If no 3D compartment was found, or it is not a mirror, the compartment found by OID
            // is used unchanged.
            return CompartmentLoad(csisComp);
        }

		/// <summary>
		/// Gets the compartment load by a CCompartment.
		/// </summary>
		/// <param name="csisComp"></param>
		/// <returns></returns>
        internal HSLCCompartmentLoad CompartmentLoad(CCompartment csisComp, bool tryMirrored = false)
        {
            // cLoad stays null on every early exit and also when no load rows match, so callers
            // must handle null as "no load defined".
            HSLCCompartmentLoad cLoad = null;
            if (csisComp == null || csisComp.RowState == DataRowState.Deleted)
            {
                return cLoad;
            }
            
            if (_loadCondition == null)
            {
                return cLoad;
            }
            CLoadCondition loadCase = _loadCondition;
            // A condition that names a master by a non-null, non-empty OID reads its compartment
            // loads from that master row in the ship's CLoadConditionTable. As a result, dependent
            // conditions share the master's compartment loads instead of holding their own.
            if (!loadCase.IsmMasterC_OIDNull() && loadCase.mMasterC_OID != "")
            {
                loadCase = LoadConditionDSF.GetLoadConditionByOID(_ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable, loadCase.mMasterC_OID);
            }

            // Only the first returned load row is wrapped, and the ship is attached so the wrapper
            // can resolve ship data. Any further matching rows are ignored.
            CCompLoad [] loads = UtilityMethods.GetCompartmentLoads(loadCase, csisComp, tryMirrored);

            if (loads.Length > 0)
            {
                cLoad = new HSLCCompartmentLoad(loads[0]) { Ship = _ship };
            }

            return cLoad;
        }
		#endregion

		/// <summary>
		/// Gets the compartment load.
		/// </summary>
		/// <param name="csisComp"></param>
		/// <returns></returns>
		internal override CompartmentLoad CompartmentBaseLoad(CCompartment csisComp, bool tryMirrored = false)
		{
            // Base-class hook that returns the HSLC-specific load typed as the base
            // CompartmentLoad. Code that works against LoadingCondition therefore gets the same
            // result, including the master-condition redirect.
            return CompartmentLoad(csisComp, tryMirrored);
		}

		#region IHSLCLoadingCondition Members

        /// <summary>
        /// For readonly, if it is past operation condition
        /// </summary>
        public bool PastOperation
        {
            get
            {
                // A null column counts as false, so only an explicitly set true marks a
                // past-operation condition.
                if (!_loadCondition.IsmPastOperationNull() && _loadCondition.mPastOperation)
                    return true;
                else
                    return false;
            }
        }


		/// <summary>
		/// Checks if the load condition is dynamic.
		/// </summary>
		/// <param name="loadCase"></param>
		/// <returns></returns>
        public bool IsHSLCDynamicCondition(HSLCLoadCaseEnum loadCase)
        {
            // Every value other than Static counts as dynamic. The result depends only on the
            // argument, not on this condition's row.
            return loadCase == HSLCLoadCaseEnum.Static ? false : true;
        }

        [RuleInterfaceVisible("DensityType", "HSRDensityTypeEnum", false, "DensityType")]
        public HSRDensityTypeEnum DensityType
        {
            get {
                if (!_loadCondition.IsmDensityTypeNull())
                {
                    // The stored integer is cast to the enum without a range check. Only a null
                    // column maps to Undefined.
                    return (HSRDensityTypeEnum)_loadCondition.mDensityType;
                }
                else
                {
                    return HSRDensityTypeEnum.Undefined;
                }
            }
        }

        /// <summary>
        /// Gets still-water bending moment, return in tonne/metre
        /// </summary>
        public override double GetHSLCStillWaterBendingMomentSA(HSLCLoadScenarioEnum loadScenario, HSLCSagHogCreHolEnum sagHogCreHol, double xPos)
        {
            //find appropriate curve type
            int index = -1;

            string shipType = (string)CSRCurveShipType.HSLC;

            string condition = "";
            // Maps the scenario to a curve condition. ExtremeSea_SD, Harbour_SD, Flooding_SD and
            // Sloshing_SL all read the seagoing curve, so Harbour_SD never uses a harbour curve
            // for bending. The four impact scenarios return 0.0 without a curve lookup, and any
            // other value throws ApplicationException.
            switch (loadScenario)
            {
                case HSLCLoadScenarioEnum.ExtremeSea_SD:
                case HSLCLoadScenarioEnum.Harbour_SD:
                case HSLCLoadScenarioEnum.Flooding_SD:
                case HSLCLoadScenarioEnum.Sloshing_SL:
                    condition = (string)CSRCurveCondition.Seagoing;
                    break;
                case HSLCLoadScenarioEnum.BottomSlamming_I:
                case HSLCLoadScenarioEnum.BowImpact_I:
                case HSLCLoadScenarioEnum.WetDeckSlamming_I:
                case HSLCLoadScenarioEnum.PitchSlamming_I:
                    return 0.0;
                default:
                    throw new ApplicationException("No condition for still water bending moment is defined for load scenario '" + loadScenario.ToString() + "'.");
            }

            string sagOrHog = "";
            // Only Sagging and Hogging set a value. Any other enum value leaves sagOrHog empty,
            // and the filter then compares mHogOrSag with an empty string.
            if (sagHogCreHol == HSLCSagHogCreHolEnum.Sagging)
            {
                sagOrHog = (string)CSRCurveHogOrSag.Sagging;
            }
            else if (sagHogCreHol == HSLCSagHogCreHolEnum.Hogging)
            {
                sagOrHog = (string)CSRCurveHogOrSag.Hogging;
            }

            // Builds a DataTable-style row filter that is ANDed over ship type, bending, still
            // water, condition and sag/hog. For example, ExtremeSea_SD with Hogging selects the
            // HSLC still-water bending curve for the seagoing condition and the hogging side.
            string filter = "mShipType = '" + shipType +
                "' AND mBendingOrShear = '" + (string)CSRCurveBendingOrShear.Bending +
                "' AND mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Stillwater +
                "' AND mCondition = '" + condition +
                "' AND mHogOrSag = '" + sagOrHog + "'";
            if (index > 0)
            {
                filter += " AND mIndex = '" + index + "'";
            }
            bool extendedAtMaxEnd;
            // Evaluates the selected curve at xPos in the ship's Csis data. The flag telling
            // whether the value was extended at the curve's maximum end is discarded.
            return UtilityMethods.GetCurveValue(_ship.CsisShip, filter, xPos, out extendedAtMaxEnd);
        }

        /// <summary>
        /// Gets still-water shear force, return in tonne
        /// </summary>
        public override double GetHSLCStillWaterShearForceSA(HSLCLoadScenarioEnum loadScenario, bool isPositive, double xPos, bool useHarbourCurve = false)
        {
            //find appropriate curve type
            int index = 0;

            string shipType = (string)CSRCurveShipType.HSLC;

            string condition = "";
            // For shear, ExtremeSea_SD and Harbour_SD read the harbour curve only when the caller
            // asks for it and the ship's hull girder loads report harbour still-water loads as
            // applicable; otherwise they read the seagoing curve. Unlike bending moment,
            // Flooding_SD and Sloshing_SL return 0.0 here. Unlisted scenarios throw.
            switch (loadScenario)
            {
                case HSLCLoadScenarioEnum.ExtremeSea_SD:
                case HSLCLoadScenarioEnum.Harbour_SD:
                    if (useHarbourCurve && _ship.HullGirderLoads.IsHarbourStillWaterLoadsApplicable)
                    {
                        condition = (string)CSRCurveCondition.Harbour;
                    }
                    else
                    { 
                        condition = (string)CSRCurveCondition.Seagoing;
                    }
                    break;
                case HSLCLoadScenarioEnum.Flooding_SD:
                case HSLCLoadScenarioEnum.Sloshing_SL:
                case HSLCLoadScenarioEnum.BottomSlamming_I:
                case HSLCLoadScenarioEnum.BowImpact_I:
                case HSLCLoadScenarioEnum.WetDeckSlamming_I:
                case HSLCLoadScenarioEnum.PitchSlamming_I:
                    return 0.0;
                default:
                    throw new ApplicationException("No condition for still water shear force is defined for load scenario '" + loadScenario.ToString() + "'.");
            }

            string hogOrSag = "";
            // The shear sign is stored in the same mHogOrSag column that bending moment uses for
            // sagging or hogging, using its Positive and Negative values.
            if (isPositive)
            {
                hogOrSag = (string)CSRCurveHogOrSag.Positive;
            }
            else
            {
                hogOrSag = (string)CSRCurveHogOrSag.Negative;
            }

            string filter = "mShipType = '" + shipType +
                "' AND mBendingOrShear = '" + (string)CSRCurveBendingOrShear.Shear +
                "' AND mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Stillwater +
                "' AND mCondition = '" + condition +
                "' AND mHogOrSag = '" + hogOrSag + "'";
            if (index > 0)
            {
                filter += " AND mIndex = '" + index + "'";
            }
            
            bool extendedAtMaxEnd;
            // Same curve evaluation as for bending moment; the value is read at xPos and the
            // end-extension flag is dropped.
            return UtilityMethods.GetCurveValue(_ship.CsisShip, filter, xPos, out extendedAtMaxEnd);
        }

        public double FractionOfMaxPermissibleSWBM
        {
            get
            {
                // Defaults to 1.0, the full permissible value, when the column is null. A stored
                // value is returned as is, with no range check.
                double ret = 1.0;
                if (!_loadCondition.IsmFractionMaxPermissibleSWBMNull())
                {
                    ret = _loadCondition.mFractionMaxPermissibleSWBM;
                }

                return ret;
            }
        }

        public double HeelAngle
        {
            get
            {
                // A null column reads as 0.0. The setter writes straight into the row, so every
                // wrapper built over the same row sees the new angle.
                if (!_loadCondition.IsmHeelAngleNull())
                {
                    return _loadCondition.mHeelAngle;
                }
                else
                {
                    return 0.0;
                }
            }
            set
            {
                _loadCondition.mHeelAngle = value;
            }
        }

		#endregion
	}

    /// <summary>
    /// Typed list used as the return type of the HSLCPrescriptiveLoads queries; it adds no
    /// behaviour to List.
    /// </summary>
    public class ListHSLCLoadingCondition : List<HSLCLoadingCondition>
    {
        #region Constructors
        public ListHSLCLoadingCondition()
        {
        }
        #endregion
    }

    /// <summary>
    /// This class is the container for the HSLC loading conditions of a ship.
    /// </summary>
    public class HSLCPrescriptiveLoads
    {
        #region Constructors
        /// <summary>
        /// Every list property reaches the load condition table through this ship, so it must be
        /// set and hold Csis data before any property is read.
        /// </summary>
        Ship _ship;
        public HSLCPrescriptiveLoads(Ship ship)
        {
            _ship = ship;
        }

        #endregion

        #region Class properties

        /// <summary>
        /// Each read rescans the table and creates new wrapper objects. Reading it inside a loop
        /// therefore repeats the scan and returns distinct instances over the same rows.
        /// </summary>
        public ListHSLCLoadingCondition LoadingConditions
        {
            get
            {
                //harbour load condition is not used, all other masterful load conditions are added instead (separate with ContainerRoRoLoadingCondition)
                List<LoadingTypeEnum> removeThisCondition = new List<LoadingTypeEnum>() {LoadingTypeEnum.Harbour,
                        LoadingTypeEnum.Harbour580, LoadingTypeEnum.Harbour595, LoadingTypeEnum.Harbour585,
                        LoadingTypeEnum.IntactStability, LoadingTypeEnum.MaxReliant, LoadingTypeEnum.Lightship,
                        LoadingTypeEnum.Flooding580, LoadingTypeEnum.Flooding595, LoadingTypeEnum.Flooding585, 
                        LoadingTypeEnum.LoadingStability, LoadingTypeEnum.MaximumBendingMoment, LoadingTypeEnum.MaximumShearForce, 
                        LoadingTypeEnum.MaximumTorsionalMoment, LoadingTypeEnum.MaximumTotalMoment, LoadingTypeEnum.MinimumBendingMoment,
                        LoadingTypeEnum.MinimumShearForce, LoadingTypeEnum.MinimumTorsionalMoment, LoadingTypeEnum.MinimumTotalMoment,
                        LoadingTypeEnum.TryAndError 
                    };


                ListHSLCLoadingCondition list = new ListHSLCLoadingCondition();
                foreach (CLoadCondition lc in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    // Skips detached and deleted rows and rows whose type column is null, since
                    // mType is compared next.
                    if (!IsRowValid(lc))
                        continue;
                    // Keeps combined torsional and holding-down acceleration rows whose loading
                    // type is not in the exclusion list. Harbour, flooding, stability, lightship,
                    // extreme moment and force, and try-and-error types are dropped. Sloshing rows
                    // are not excluded, so they also appear here.
                    if (lc.mType == (int)LoadConditionTypeEnum.CombinedTorsionalAndHoldingDownAccelerationLoading &&
                        !removeThisCondition.Contains((LoadingTypeEnum)lc.mLoadingType))
                    {
                        list.Add(new HSLCLoadingCondition(lc, _ship));
                    }
                }
                return list;
            }
        }

        public ListHSLCLoadingCondition AllLoadingConditions
        {
            get
            {
                // Uses the same type test as LoadingConditions but without the exclusion list, so
                // harbour, lightship and the other excluded loading types are included.
                ListHSLCLoadingCondition allConditions = new ListHSLCLoadingCondition();
                foreach (CLoadCondition lc in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    if (IsRowValid(lc) && lc.mType == (int)LoadConditionTypeEnum.CombinedTorsionalAndHoldingDownAccelerationLoading)
                    {
                        allConditions.Add(new HSLCLoadingCondition(lc, _ship));
                    }
                }
                return allConditions;
            }
        }

        public ListHSLCLoadingCondition LoadingConditionsFlooding
        {
            get
            {
                ListHSLCLoadingCondition list = new ListHSLCLoadingCondition();
                foreach (CLoadCondition lc in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    // A flooding row with a null application column counts as standard. Such a row
                    // lands in this list and never in the transverse-bulkhead list.
                    if (IsRowValid(lc) && lc.mType == (int)LoadConditionTypeEnum.FloodingLoading)
                    {
                        // search for flooding condition that is not transverse BHD flooding
                        if (lc.IsmApplicationNull() || lc.mApplication == (int)StaticFloodingConditionApplication.Standard)
                        {
                            list.Add(new HSLCLoadingCondition(lc, _ship));
                        }
                    }
                }
                return list;
            }
        }
        public ListHSLCLoadingCondition LoadingConditionsFloodingTransverseBhd
        {
            get
            {
                ListHSLCLoadingCondition list = new ListHSLCLoadingCondition();
                foreach (CLoadCondition lc in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    // Requires a non-null application equal to TransverseBhd. A flooding row whose
                    // application is neither Standard nor TransverseBhd appears in neither
                    // flooding list.
                    if (IsRowValid(lc) && !lc.IsmApplicationNull() && lc.mType == (int)LoadConditionTypeEnum.FloodingLoading)
                    {
                        // search for flooding Transverse BHD flooding
                        if (lc.mApplication == (int)StaticFloodingConditionApplication.TransverseBhd)
                        {
                            list.Add(new HSLCLoadingCondition(lc, _ship));
                        }
                    }
                }
                return list;
            }
        }

        public ListHSLCLoadingCondition LoadingConditionsSloshing
        {
            get
            {
                // Only the Sloshing_SL loading type is accepted, and the row must also have the
                // combined torsional and holding-down type.
                List<int> conditions = new List<int>();
                conditions.Add((int)LoadingTypeEnum.Sloshing_SL);

                ListHSLCLoadingCondition list = new ListHSLCLoadingCondition();
                foreach (CLoadCondition lc in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    if (IsRowValid(lc) && lc.mType == (int)LoadConditionTypeEnum.CombinedTorsionalAndHoldingDownAccelerationLoading && conditions.Contains(lc.mLoadingType))
                    {
                        list.Add(new HSLCLoadingCondition(lc, _ship));
                    }
                }
                return list;
            }
        }
        #endregion

        #region Public methods
        public ListHSLCLoadingCondition GetLoadingConditions(LoadingTypeEnum condition, HSLCLoadScenarioEnum loadScenario)
        {
            ListHSLCLoadingCondition all = null;
            // Flooding_SD draws from the standard flooding list, and every other scenario draws
            // from LoadingConditions. Transverse-bulkhead flooding rows and excluded loading types
            // are therefore never returned.
            if (loadScenario == HSLCLoadScenarioEnum.Flooding_SD)
            {
                all = LoadingConditionsFlooding;
            }
            else
            {
                all = LoadingConditions;
            }
            
            ListHSLCLoadingCondition desired = new ListHSLCLoadingCondition();
            foreach (HSLCLoadingCondition lc in all)
            {
                // Keeps only the wrappers whose Condition equals the requested loading type. The
                // result is empty when none match.
                if (lc.Condition == condition)
                {
                    desired.Add(lc);
                }
            }

            return desired;
        }

        private bool IsRowValid(CLoadCondition lc)
        {
            // A row counts as usable only when it is attached, not deleted and has a type. All
            // table scans in this class apply this test first.
            return (lc.RowState != System.Data.DataRowState.Detached && lc.RowState != System.Data.DataRowState.Deleted && !lc.IsmTypeNull()); 
        }

        /// <summary>
        /// Gets a list of all the wheel loads for this load condition
        /// </summary>
        /// <param name="lc"></param>
        /// <returns></returns>
        public List<WheelLoad> GetWheelLoads(CLoadCondition lc)
        {
            // Returns an empty list for a null condition or one without wheel load rows. Otherwise
            // it creates one WheelLoad per child row, in row order, each bound to this container's
            // ship. The condition passed in does not have to come from this container's lists.
            List<WheelLoad> cWheelLoads = new List<WheelLoad>();
            if (lc != null)
            {
                CWheelLoadRow[] wheelLoads = lc.GetCWheelLoadRows();
                if (wheelLoads != null)
                {
                    foreach (CWheelLoadRow row in wheelLoads)
                    {
                        cWheelLoads.Add(new WheelLoad(_ship, row));
                    }
                }
            }
            return cWheelLoads;
        }

        #endregion
    }

    /// <summary>
    /// Thin accessor over the vessel row of the ship data. Nothing is cached, so every get and set
    /// goes to the row.
    /// </summary>
    public class IdData
    {
        Ship _ship;
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ship">the ship owner</param>
        public IdData(Ship ship)
        {
            _ship = ship;
        }

        #region Class properties

        /// <summary>
        /// Ship ID.
        /// </summary>
        [RuleInterfaceVisible("ShipID", "String", false, "Ship ID")]
        public string ShipID
        {
            // Unlike the other properties, ShipID has no null test before reading the column.
            get { return _ship.CsisShip.ShipData.CVessel.mShipID; }
            set { _ship.CsisShip.ShipData.CVessel.mShipID = value; }
        }

        /// <summary>
        /// Name.
        /// </summary>
        [RuleInterfaceVisible("Name", "String", false, "Name")]
        public string Name
        {
            // A null column reads as an empty string. Setting an empty string stores that string
            // rather than a null, so the null test is false afterwards.
            get { if (!_ship.CsisShip.ShipData.CVessel.IsmNameNull()) return _ship.CsisShip.ShipData.CVessel.mName; else return ""; }
            set { _ship.CsisShip.ShipData.CVessel.mName = value; }
        }

        /// <summary>
        /// Signature.
        /// </summary>
        [RuleInterfaceVisible("Signature", "String", false, "Signature")]
        public string Signature
        {
            // Same null-to-empty mapping and direct write-through as Name.
            get { if (!_ship.CsisShip.ShipData.CVessel.IsmSignatureNull()) return _ship.CsisShip.ShipData.CVessel.mSignature; else return ""; }
            set { _ship.CsisShip.ShipData.CVessel.mSignature = value; }
        }

        /// <summary>
        /// Date.
        /// </summary>
        [RuleInterfaceVisible("Date", "String", false, "Date")]
        public string Date
        {
            // The date is kept as a free string and returned exactly as stored; no date parsing or
            // formatting is done.
            get { if (!_ship.CsisShip.ShipData.CVessel.IsmDateNull()) return _ship.CsisShip.ShipData.CVessel.mDate; else return ""; }
            set { _ship.CsisShip.ShipData.CVessel.mDate = value; }
        }

        /// <summary>
        /// Comment.
        /// </summary>
        [RuleInterfaceVisible("Comment", "String", false, "Comment")]
        public string Comment
        {
            // Same pattern as the other fields: a null column reads as empty, and the setter
            // writes to the vessel row.
            get { if (!_ship.CsisShip.ShipData.CVessel.IsmCommentNull()) return _ship.CsisShip.ShipData.CVessel.mComment; else return ""; }
            set { _ship.CsisShip.ShipData.CVessel.mComment = value; }
        }
        #endregion
    }
}
