/*
 * Static helpers that the hull model uses to read compartment rows and hull-girder load curves out
 * of the CSIS data sets. Most curve lookups follow one path: GetShipType turns the rule category
 * into a curve ship type, a private switch turns a CSRH, HSLC or RUNAV load scenario into a
 * condition string, and a DataTable row filter is built from ship type, bending or shear, still
 * water or wave, condition and hog/sag. The first row of CMomentAndShearForceCurvesTable that
 * matches is then read at a longitudinal position through BendingMomentSetDSF, using either its
 * rule curve or its user curve. Scenario mappings return null for impact scenarios, which callers
 * turn into 0.0, and throw for scenarios they do not list. Compartment lookups by id go through a
 * static cache that stays filled until ClearCompartmentCache is called. The remaining members are
 * small interval, interpolation, enum and file-name helpers, plus wrappers around the
 * damage-waterline provider that turn exceptions into zero or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CrossSection; // for CrossSectionComponent
// MSegment positions are the cross-section enums, not the CSIS ones of the same name.
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Global methods
    /// </summary>
    public class UtilityMethods
    {

        /// <summary>
        /// Static cache from compartment id to row, filled by GetCCompartment and emptied only by
        /// ClearCompartmentCache. It is keyed by id alone and shared by every CsisShip passed in,
        /// so after switching to another data set it must be cleared before the next lookup, or
        /// rows from the earlier data set are returned. A null lookup result is stored as well, so
        /// a miss stays a miss until the cache is cleared.
        /// </summary>
        private static readonly Dictionary<int, CCompartment> cCompartments = new Dictionary<int, CCompartment>();
       
        /// <summary>
        /// Returns the load rows of a load condition whose rCompartment equals the compartment's
        /// C_OID. Returns null when either row is null, deleted or detached, or when the condition
        /// has no load rows. When tryMirroerd is set and no row matches directly, the search is
        /// repeated for the mirrored compartment that CompartmentsDSF finds, so a compartment
        /// without its own loads can reuse those of its counterpart. Otherwise an empty array means
        /// no loads.
        /// </summary>
        internal static CCompLoad[] GetCompartmentLoads(CLoadCondition loadCondition, CCompartment compartment, bool tryMirroerd = false)
        {
            if (loadCondition == null || loadCondition.RowState == System.Data.DataRowState.Deleted || loadCondition.RowState == System.Data.DataRowState.Detached)
                return null;
            if (compartment == null || compartment.RowState == System.Data.DataRowState.Deleted || compartment.RowState == System.Data.DataRowState.Detached)
                return null;
            var loads = loadCondition.GetCCompLoadRows();
            CCompLoad[] retVal = null;
            if (loads != null)
            {
                // Rows with a null compartment reference are filtered out before the comparison,
                // because the typed rCompartment accessor cannot read a DBNull value.
                retVal = loads.Where(load => load != null && !load.IsrCompartmentNull() && load.rCompartment == compartment.C_OID).ToArray();
                // The mirror search runs only when the direct search found nothing, so direct
                // loads always win over mirrored ones.
                if((retVal == null || retVal.Length ==0) && tryMirroerd) 
                {
                    // The cast assumes that the compartment's table belongs to a CompAndLoadsDS; a
                    // data set of another type throws an InvalidCastException here.
                    var mirrorComp = CompartmentsDSF.GetMirroredCSISCompartment((CompAndLoadsDS)compartment.Table.DataSet, compartment);
                    if( mirrorComp != null )
                    {
                        retVal = loads.Where(load => load != null && !load.IsrCompartmentNull() && load.rCompartment == mirrorComp.C_OID).ToArray();
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Classifies a CSRH load scenario: still-water, survival still-water, sloshing and
        /// bottom-slamming scenarios return false, and the listed seagoing-type scenarios return
        /// true. Any value without a case, for example BowImpact_I or SternSlamming_I, falls to the
        /// default and also counts as dynamic, so a new enum value is dynamic unless a case is
        /// added for it.
        /// </summary>
        public static bool IsDynamicLoadScenario(CSRHLoadScenarioEnum loadScenario)
        {
            switch (loadScenario)
            {
                case CSRHLoadScenarioEnum.Harbour_S: //    STILL_WATER_LC              
                case CSRHLoadScenarioEnum.Flooding_S: //   STILL_WATER_LC              
                case CSRHLoadScenarioEnum.Testing_S: //    STILL_WATER_LC             
                case CSRHLoadScenarioEnum.SpecialOperation_S: // STILL_WATER_LC               
                case CSRHLoadScenarioEnum.Survival_Harbour_S: //SURVIVAL_STILL_WATER_LC    
                case CSRHLoadScenarioEnum.Survival_Flooding_S:  //   SURVIVAL_STILL_WATER_LC  
                case CSRHLoadScenarioEnum.Survival_Testing_S:    // SURVIVAL_STILL_WATER_LC  
                case CSRHLoadScenarioEnum.Sloshing_SL: //    SLOSHIN_LC                
                case CSRHLoadScenarioEnum.BottomSlamming_I: //  BOTTOM_SLAMMING_LC                
                    return false;
                case CSRHLoadScenarioEnum.ExtremeSea_SD: //    GENERAL_COND            
                case CSRHLoadScenarioEnum.BWExchange_SD: //   GENERAL_COND             
                case CSRHLoadScenarioEnum.Operating_SD: //   OPERATING_WITH_NO_BW_COND             
                case CSRHLoadScenarioEnum.Harbour_SD: //    HARBOUR_COND            
                case CSRHLoadScenarioEnum.Flooding_SD: //   FLOODING_COND            
                case CSRHLoadScenarioEnum.Survival_SD: //    SURVIVAL_COND            
                case CSRHLoadScenarioEnum.Survival_SD_BWExchange: //   SURVIVAL_BW_COND           
                case CSRHLoadScenarioEnum.SpecialOperation_SD: // SPECIAL_OPERATION_COND  
                    return true;
                default:
                    return true;
            }
        }

        /// <summary>
        /// HSLC version of the classification. Only the seven listed scenarios are non-dynamic, and
        /// any other value returns true. Unlike the CSRH method, ExtremeSea_SD, Harbour_SD and
        /// Flooding_SD count as non-dynamic here.
        /// </summary>
        public static bool IsHSLCDynamicLoadScenario(HSLCLoadScenarioEnum loadScenario)
        {
            switch (loadScenario)
            {
                case HSLCLoadScenarioEnum.ExtremeSea_SD:
                case HSLCLoadScenarioEnum.Harbour_SD:
                case HSLCLoadScenarioEnum.Flooding_SD:
                case HSLCLoadScenarioEnum.Sloshing_SL:
                case HSLCLoadScenarioEnum.BottomSlamming_I:
                case HSLCLoadScenarioEnum.BowImpact_I:
                case HSLCLoadScenarioEnum.PitchSlamming_I:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// RUNAV version of the classification. It matches the HSLC method except that
        /// ExtremeSea_SD has no case, so it falls to the default and counts as dynamic.
        /// </summary>
        public static bool IsRUNAVDynamicLoadScenario(RUNAVLoadScenarioEnum loadScenario)
        {
            switch (loadScenario)
            {
                case RUNAVLoadScenarioEnum.Harbour_SD:
                case RUNAVLoadScenarioEnum.Flooding_SD:
                case RUNAVLoadScenarioEnum.Sloshing_SL:
                case RUNAVLoadScenarioEnum.BottomSlamming_I:
                case RUNAVLoadScenarioEnum.BowImpact_I:
                case RUNAVLoadScenarioEnum.PitchSlamming_I:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Appends the seagoing ballast hold numbers stored in the vessel class notation attributes
        /// to ballastHolds. The list is not cleared first, so existing entries stay and repeated
        /// calls add duplicates. A null list, ship, ship data or attribute row, or a null field
        /// value, leaves the list unchanged.
        /// </summary>
        public static void GetHoldsAssignedAsBallastHoldsSeagoing(CsisShip csisShip, List<int> ballastHolds)
        {
            if (ballastHolds == null)
                return;
            if (csisShip == null || csisShip.ShipData == null || csisShip.ShipData.CVesselClassNotationsAttr == null)
                return;
            if (!csisShip.ShipData.CVesselClassNotationsAttr.IsmWaterBallastHoldsSeaNull())
                GetEmptyHoldsFromString(csisShip.ShipData.CVesselClassNotationsAttr.mWaterBallastHoldsSea, ballastHolds);
        }

        /// <summary>
        /// Turns a comma-separated string into hold numbers by keeping only the characters 0 to 9
        /// in each piece. Example: "1, 3a ,x,1-2" yields 1, 3 and 12. "x" has no digits and is
        /// skipped, and "1-2" becomes 12 because non-digits are dropped rather than treated as
        /// separators. Duplicates are kept.
        /// </summary>
        private static void GetEmptyHoldsFromString(string emptyHoldsString, List<int> emptyHolds)
        {
            // An empty string returns before splitting, so the list is left as it is.
            if (emptyHoldsString.Length <= 0)
                return;
            if (emptyHolds == null)
                return;
            char[] delim = {','};
            var splitHolds = emptyHoldsString.Split(delim);
            if (splitHolds != null && splitHolds.Length > 0)
            {
                for (int loop = 0; loop < splitHolds.Length; loop++)
                {
                    string con = "";
                    foreach (char c in splitHolds[loop])
                    {
                        if (c >= '0' && c <= '9')
                            con += c;
                    }
                    if (con.Length > 0)
                    {
                        int i = Convert.ToInt32(con);
                        emptyHolds.Add(i);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the static compartment cache so that the next GetCCompartment calls read rows
        /// from the data set again. Call it whenever another CompAndLoads data set comes into use.
        /// </summary>
        public static void ClearCompartmentCache()
        {
            cCompartments.Clear();
        }

        /// <summary>
        /// Looks the row up by the 3D compartment's CSISCompID through the cached id lookup; a null
        /// compartment throws a NullReferenceException at this point.
        /// </summary>
        public static CCompartment GetCCompartment(CsisShip csisShip, MCompartment3D compartment)
        {
            return GetCCompartment(csisShip, compartment.CSISCompID);
        }

        /// <summary>
        /// Returns the compartment row for an id, reading through the cache. Ids of -1 or lower
        /// stand for "no compartment" and return null without touching the cache. On a cache miss
        /// the row is looked up in csisShip's CompAndLoads data set and stored, even when that
        /// lookup returns null.
        /// </summary>
        public static CCompartment GetCCompartment(CsisShip csisShip, int cCompartmentId)
        {
            if (cCompartmentId <= -1)
                return null;
            
            // A cache hit returns whatever was stored for this id, no matter which ship is passed
            // in now.
            if (cCompartments.ContainsKey(cCompartmentId))
                return cCompartments[cCompartmentId];

            var compartment = CompartmentsDSF.GetCompartmentByCCompartment_Id(csisShip.CompAndLoads.DataSet, cCompartmentId);
            cCompartments.Add(cCompartmentId, compartment);
            return compartment;
        }

        /// <summary>
        /// Finds the 3D compartment whose CSISCompID equals the row's CCompartment_Id by scanning
        /// the compartments of every extent of the cross-section component. Returns null for null
        /// inputs, for a null id column or when nothing matches.
        /// </summary>
        public static MCompartment3D GetMCompartment3DFromCSISComp(CCompartment csisComp, CrossSectionComponent crossSectionComponent)
        {
            if (csisComp == null)
                return null;
            if (crossSectionComponent == null)
                return null;
            // The IsNull check guards the typed CCompartment_Id accessor, which cannot read a
            // DBNull value.
            if (csisComp.IsNull("CCompartment_Id"))
                return null;

            MCompartment3D theCompartment = null;
            foreach (MCrossSectionExtent extent in crossSectionComponent.CrossSectionExtents)
            {
                // The extra theCompartment == null test ends each inner loop once a match is
                // found, so the first match in extent order is kept. The outer loop still visits
                // the remaining extents, but their inner loops do not run.
                for (int loop = 0; loop < extent.Compartments3D.Count && theCompartment == null; loop++)
                {
                    MCompartment3D compartment3D = extent.Compartments3D[loop];
                    if (compartment3D != null && compartment3D.CSISCompID == csisComp.CCompartment_Id)
                    {
                        theCompartment = compartment3D;
                    }
                }
            }
            return theCompartment;
        }

        /// <summary>
        /// Returns all compartments between which the xPos
        /// is located (<=xPos and >= xPos)
        /// If more than one compartment is found 
        /// all compartments which are not starting at xPos
        /// are returned.
        /// </summary>
        /// <param name="xPos">The boundes (min/max x pos) of the compartments are compared against this location</param>
        /// <returns>List of CompartmentsDS.CCompartment containing all compartments matching the condition</returns>
        public static List<CompAndLoadsDS.CCompartment> GetCompartmentsAtXpos(CsisShip csisShip, double xPos)
        {
            List<CompAndLoadsDS.CCompartment> compartments = new List<CompAndLoadsDS.CCompartment>();
            List<CompAndLoadsDS.CCompartment> compartmentsEndingInXPos = new List<CompAndLoadsDS.CCompartment>();

            // Select() with no filter returns the table's current rows, so rows marked deleted are
            // not visited.
            foreach(CCompartment cComp in csisShip.CompAndLoads.DataSet.CCompartmentTable.Select())
            {   
                // Compartments without a bounding box are skipped and so are never returned.
                CBoundingBox bbox = CompartmentsDSF.CBoundingBox(cComp,false);
                if(bbox != null)
                {
                    // Both bounds are inclusive, so a compartment that starts exactly at xPos
                    // counts as spanning it.
                    if(bbox.mBBoxMinX <= xPos && bbox.mBBoxMaxX >= xPos)
                    {
                        // A tolerance of 1 in the bounding-box units marks compartments that end
                        // at xPos. Example with xPos = 50: a box from 30 to 50.4 goes to the
                        // ending list, a box from 50 to 80 goes to the main list, and only the
                        // second is returned.
                        if(Math.Abs(bbox.mBBoxMaxX - xPos) < 1)
                        {
                            compartmentsEndingInXPos.Add(cComp);
                        }
                        else
                        {
                            compartments.Add(cComp);
                        }
                    }
                }
            }

            // The ending list is a fallback. It is returned only when no other compartment spans
            // xPos, which happens at a position where compartments only end.
            if(compartments.Count ==0)
                return compartmentsEndingInXPos;
            else
                return compartments;
            
        }

        /// <summary>
        /// Collects the compartment rows whose CSR type code from CompartmentsDSF equals the
        /// integer value of the given enum. A null ship gives an empty list rather than null.
        /// </summary>
        public static List<CCompartment> GetCompartmentsOfType(CsisShip csisShip, CSRCompartmentTypeEnum type)
        {
            List<CCompartment> retVal = new List<CCompartment>();

            if (csisShip == null)
                return retVal;

            foreach (CCompartment cComp in csisShip.CompAndLoads.DataSet.CCompartmentTable)
            {
                if (cComp == null)
                    continue;
                // Deleted rows are skipped before CompartmentsDSF reads their type, because
                // reading the field values of a deleted row throws.
                if (cComp.RowState == System.Data.DataRowState.Detached ||
                    cComp.RowState == System.Data.DataRowState.Deleted)
                   continue;

                int compType = CompartmentsDSF.GetCSISCompartmentCSRType(cComp);
                if (compType == (int)type)
                {
                    retVal.Add(cComp);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns the compartment's mName for an OID, or "" when the ship is null or the name
        /// field is null. The IsmNameNull check is needed because the typed mName accessor cannot
        /// return DBNull.
        /// </summary>
        public static string GetCompartmentNameFromId(Ship theShip, string oid)
        {
            if (theShip == null)
                return "";

             var cComp = CompartmentsDSF.GetCompartmentByOID(theShip.CsisShip.CompAndLoads.DataSet, oid);
             if (cComp.IsmNameNull() == false)
             {
                 return cComp.mName;
             }
             return "";
        }

        /// <summary>
        /// A null, empty or blank OID returns null without a query; any other value is passed to
        /// CompartmentsDSF.
        /// </summary>
        public static CCompartment GetCsisCompartmentByOID(Ship theShip, string comp_C_OID)
        {
            if (String.IsNullOrWhiteSpace(comp_C_OID))
                return null;

            return CompartmentsDSF.GetCompartmentByOID(theShip.CsisShip.CompAndLoads.DataSet, comp_C_OID);
        }

        /// <summary>
        /// Tests whether any curve row matches all five attributes. Each argument is spliced into
        /// the filter through its string form. The index adds an mIndex test only when it is
        /// greater than zero, so the default 0 accepts rows of any index.
        /// </summary>
        public static bool HullGirderLoadCurveExist(CsisShip csisShip, CSRCurveShipType shipType, CSRCurveBendingOrShear bedingOrShear,
                                                    CSRCurveStillwaterOrWave stillwaterOrWave, CSRCurveCondition condition, 
                                                    CSRCurveHogOrSag hogOrSag, int index = 0)
        {
            string rowFilter = "mShipType = '" + shipType + "' AND mBendingOrShear = '" + bedingOrShear + "' AND mStillWaterOrWave = '"
                                + stillwaterOrWave + "' AND mCondition = '" + condition + "' AND mHogOrSag = '" + hogOrSag + "'";
            if (index > 0)
                rowFilter += " AND mIndex = '" + index + "'";

            var curveRows = csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select(rowFilter);
            return curveRows.Length != 0;
        }

        /// <summary>
        /// Reads the user curve (column 1) of the first matching row at xPos. With no matching row
        /// it returns 0.0 and sets bFound to false. Otherwise bFound comes from
        /// Get_BM_SF_CurveValueAtX. When several rows match, only the first is used.
        /// </summary>
        public static double GetCurveValue(CsisShip csisShip, string rowFilter, double xPos, out bool bFound)
        {
            var curveRows = csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select(rowFilter);
            bFound = true;

            if (curveRows.GetLength(0) < 1)
            {
                bFound = false;
                return 0.0;
            }
            //in prepost always the user curve
            return BendingMomentSetDSF.Get_BM_SF_CurveValueAtX((CMomentAndShearForceCurves)curveRows[0], 1, xPos, out bFound);
        }

        /// <summary>
        /// Returns the user defined value relativ to the rule defined value
        /// E.g. Rule-Value = 200, UserDefined-Value = 100, Function Result = 0.5
        /// </summary>
        public static double GetUserPrRuleCurveFactor(CsisShip csisShip, string rowFilter, double xPos)
        {
            // Any case where the ratio cannot be formed returns 1.0, which treats the user value
            // as equal to the rule value. These cases are: no matching row, a missing or zero rule
            // value, no user curve on the row, or no user value at xPos.
            var curveRows = csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select(rowFilter);
            if (curveRows.GetLength(0) < 1)
            {
                return 1.0;
            }
            CMomentAndShearForceCurves cur = (CMomentAndShearForceCurves)curveRows[0];

            bool bFound;
            double ruleValue = BendingMomentSetDSF.Get_BM_SF_CurveValueAtX(cur, 0, xPos, out bFound);
            // if no rule value is found the user defined value is returned as rule defined value
            if ((bFound == false) || (ruleValue == 0.0) || (BendingMomentSetDSF.BM_SF_UserCurveExists(cur) == false))
            {
                // Returning 1.0 for a zero rule value also avoids the division by zero further
                // down.
                return 1.0;
            }

            double usrValue = BendingMomentSetDSF.Get_BM_SF_CurveValueAtX(cur, 1, xPos, out bFound);
            if (bFound == false)
            {
                return 1.0;
            }

            // Signs cancel in the ratio. Example: rule -400 and user -100 give 0.25, while rule
            // 200 and user -100 give -0.5.
            return (usrValue/ruleValue);
        }

        /// <summary>
        /// Works like GetCurveValue, but the caller picks the curve: rule0user1 = 0 reads the rule
        /// curve and 1 reads the user curve. The number is passed to Get_BM_SF_CurveValueAtX
        /// unchanged.
        /// </summary>
        public static double GetRuleOrUserCurveValue(CsisShip csisShip, string rowFilter, int rule0user1, double xPos, out bool bFound)
        {
            var curveRows = csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select(rowFilter);
            bFound = true;

            if (curveRows.GetLength(0) < 1)
            {
                bFound = false;
                return 0.0;
            }
            return BendingMomentSetDSF.Get_BM_SF_CurveValueAtX((CMomentAndShearForceCurves)curveRows[0], rule0user1 , xPos, out bFound);
        }

        /// <summary>
        /// Reports whether a user-curve wave bending row exists for the condition derived from the
        /// scenario and for the chosen hog or sag. Only the existence of a row is tested, not a
        /// value at a position.
        /// </summary>
        public static bool WaveBendingMomentUserCurveExist(CsisShip csisShip, CSRHLoadScenarioEnum loadScenario, CSRHSagHogEnum sagHog, double xPos)
        {
            CSRCurveShipType shipType = CSRCurveShipType.UserCurve;
            CSRCurveBendingOrShear bendingOrShear = CSRCurveBendingOrShear.Bending;
            CSRCurveStillwaterOrWave stillwaterOrWave = CSRCurveStillwaterOrWave.Wave;
            CSRCurveHogOrSag hogOrSag = CSRCurveHogOrSag.Sagging;
            if (sagHog == CSRHSagHogEnum.Hogging)
                hogOrSag = CSRCurveHogOrSag.Hogging;
            // Scenarios without a case, such as Harbour_SD, leave the condition empty, so the
            // filter asks for mCondition = '' and matches only rows stored with an empty
            // condition.
            string condition = "";
            switch (loadScenario)
            {
                case CSRHLoadScenarioEnum.Operating_SD:
                    condition = CSRCurveCondition.SeagoingOperating;
                    break;
                case CSRHLoadScenarioEnum.Survival_SD:
                case CSRHLoadScenarioEnum.Survival_SD_BWExchange:
                    condition = CSRCurveCondition.SeagoingSurvival;
                    break;
                case CSRHLoadScenarioEnum.SpecialOperation_SD:
                    shipType = CSRCurveShipType.UserCurve;
                    condition = CSRCurveCondition.SpecialOperations;
                    break;
                case CSRHLoadScenarioEnum.ExtremeSea_SD:
                case CSRHLoadScenarioEnum.BWExchange_SD:
                    // This string is spliced into the filter between quotes, so it widens the
                    // match to mCondition = Seagoing OR mCondition = Transit. The parentheses in
                    // the filter keep the OR inside the condition test, so the other attribute
                    // tests apply to both branches.
                    condition = CSRCurveCondition.Seagoing + "' OR mCondition = '" + CSRCurveCondition.Transit;
                    break;
            }
            // With the spliced condition, the filter reads "... AND (mCondition = '<Seagoing>' OR
            // mCondition = '<Transit>') AND mHogOrSag = ...". Either condition then satisfies the
            // test, and the other attributes must still match.
            string rowFilter = "mShipType = '" + shipType + "' AND mBendingOrShear = '" + bendingOrShear +
                "' AND mStillWaterOrWave = '" + stillwaterOrWave + "' AND (mCondition = '" + condition +
                "') AND mHogOrSag = '" + hogOrSag + "'";
            var curveRows = csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select(rowFilter);
            bool bFound = true;

            if (curveRows.GetLength(0) < 1)
            {
                bFound = false;
            }
            return bFound;
        }

        /// <summary>
        /// Shear-force counterpart of WaveBendingMomentUserCurveExist. It uses the same scenario
        /// mapping, the same OR splice and the same Sagging or Hogging values, and differs only in
        /// the bending-or-shear attribute.
        /// </summary>
        public static bool WaveShearForceUserCurveExist(CsisShip csisShip, CSRHLoadScenarioEnum loadScenario, CSRHSagHogEnum sagHog, double xPos)
        {
            CSRCurveShipType shipType = CSRCurveShipType.UserCurve;
            CSRCurveBendingOrShear bendingOrShear = CSRCurveBendingOrShear.Shear;
            CSRCurveStillwaterOrWave stillwaterOrWave = CSRCurveStillwaterOrWave.Wave;
            CSRCurveHogOrSag hogOrSag = CSRCurveHogOrSag.Sagging;
            if (sagHog == CSRHSagHogEnum.Hogging)
                hogOrSag = CSRCurveHogOrSag.Hogging;
            string condition = "";
            switch (loadScenario)
            {
                case CSRHLoadScenarioEnum.Operating_SD:
                    condition = CSRCurveCondition.SeagoingOperating;
                    break;
                case CSRHLoadScenarioEnum.Survival_SD:
                case CSRHLoadScenarioEnum.Survival_SD_BWExchange:
                    condition = CSRCurveCondition.SeagoingSurvival;
                    break;
                case CSRHLoadScenarioEnum.SpecialOperation_SD:
                    shipType = CSRCurveShipType.UserCurve;
                    condition = CSRCurveCondition.SpecialOperations;
                    break;
                case CSRHLoadScenarioEnum.ExtremeSea_SD:
                case CSRHLoadScenarioEnum.BWExchange_SD:
                    // The same OR splice as in the bending variant, kept inside the condition
                    // test by the parentheses in the filter.
                    condition = CSRCurveCondition.Seagoing + "' OR mCondition = '" + CSRCurveCondition.Transit;
                    break;
            }

            string rowFilter = "mShipType = '" + shipType + "' AND mBendingOrShear = '" + bendingOrShear +
                "' AND mStillWaterOrWave = '" + stillwaterOrWave + "' AND (mCondition = '" + condition +
                "') AND mHogOrSag = '" + hogOrSag + "'";
            var curveRows = csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select(rowFilter);
            bool bFound = true;

            if (curveRows.GetLength(0) < 1)
            {
                bFound = false;
            }
            return bFound;
        }

        /// <summary>
        /// Returns the mDescription of the first curve row that matches the ship's curve type and
        /// the given attributes. Returns an empty string when the ship is null, since GetShipType
        /// then yields null, or when no row matches.
        /// </summary>
        public static string GetCurveDescription(CsisShip csisShip, string bendOrShear, string stillOrWave, string loadCond, string hogOrSag)
        {
            string shipType = GetShipType(csisShip);

            if (shipType == null)
            {
                return string.Empty;
            }

            // For offshore ships, Seagoing is widened to Seagoing OR Transit through the quote
            // splice. This relies on the parentheses placed around the condition test in the
            // filter.
            if (loadCond == CSRCurveCondition.Seagoing && csisShip.ShipData.IsOBBEBEX_Offshore())
            {
                loadCond = CSRCurveCondition.Seagoing + "' OR mCondition = '" + CSRCurveCondition.Transit;
            }

            string rowFilter = "mShipType = '" + shipType + "' AND mBendingOrShear = '"
                               + bendOrShear + "' AND mStillWaterOrWave = '" + stillOrWave
                               + "' AND (mCondition = '" + loadCond +
                               "') AND mHogOrSag = '" + hogOrSag + "'";
            var curveRows = csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select(rowFilter);

            if (curveRows.GetLength(0) < 1)
            {
                return string.Empty;
            }

            CMomentAndShearForceCurves curve = (CMomentAndShearForceCurves)curveRows[0];
            if (curve != null)
                return curve.mDescription;
            return string.Empty;
        }

        /// <summary>
        /// Lists the string values of each public static field of CSRCurveCondition that holds a
        /// CSRCurveCondition. Fields of any other type fail the is test and are left out. The order
        /// follows reflection, which the runtime does not guarantee to match declaration order.
        /// </summary>
        public static List<string> GetCSRCurveConditionList()
        {
            List<string> retVal = new List<string>();

            System.Reflection.FieldInfo[] fieldInfos = typeof(CSRCurveCondition).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            foreach (System.Reflection.FieldInfo info in fieldInfos)
            {
                if (info.GetValue(null) is CSRCurveCondition)
                {
                    // The value is added to a list of strings through its StringEnum form.
                    retVal.Add(info.GetValue(null) as StringEnum);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Same reflection scan as the condition list, applied to the fields of CSRCurveHogOrSag.
        /// </summary>
        public static List<string> GetCSRCurveHogOrSagList()
        {
            List<string> retVal = new List<string>();

            System.Reflection.FieldInfo[] fieldInfos = typeof(CSRCurveHogOrSag).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            foreach (System.Reflection.FieldInfo info in fieldInfos)
            {
                if (info.GetValue(null) is CSRCurveHogOrSag)
                {
                    retVal.Add(info.GetValue(null) as StringEnum);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Getting the stillwater bending moment from given load scenario, sagging or hogging and position.
        /// </summary>
        public static double GetStillWaterBendingMomentSA(CsisShip csisShip, CSRHLoadScenarioEnum loadScenario, CSRHSagHogEnum sagHog, double xPos)
        {
            string shipType = GetShipType(csisShip);
            if (shipType==null)
            {
                return 0.0;
            }

            // Impact scenarios map to null and give 0.0. Scenarios the mapping does not list make
            // it throw ApplicationException, which reaches the caller uncaught.
            string condition = GetConditionForStillWaterBendingMoment(loadScenario);
            if (condition==null)
            {
                return 0.0;
            }

            // sagging and hogging for bending moment
            string hogOrSag = GetHogOrSag(sagHog);

            // special treatment for container ships: minimum hogging instead of sagging outside harbour condition
            if (sagHog == CSRHSagHogEnum.Sagging)
            {
                // For container ships, a sagging request outside Harbour reads the MinHogging
                // curve instead. The widened Seagoing OR Transit string also differs from Harbour,
                // so ExtremeSea_SD, BWExchange_SD, Sloshing_SL and Operating_SD take this path
                // too.
                if  (
                        (csisShip.ShipData.IsContainer() == true) && 
                        (condition != CSRCurveCondition.Harbour)                                                        //only mobil offshore and container show this "mininmum hogging" phenomen
                    )       
                {
                    hogOrSag = CSRCurveHogOrSag.MinHogging;
                }
            }

            // The parentheses around the condition test are needed because the condition may carry
            // the OR splice. Without them AND binds tighter than OR, and any Transit row with a
            // matching hog or sag would match regardless of ship type, bending kind or still-water
            // kind.
            string rowFilter = "mShipType = '" + shipType + "' AND mBendingOrShear = '"
                               + CSRCurveBendingOrShear.Bending + "' AND mStillWaterOrWave = '"
                               + CSRCurveStillwaterOrWave.Stillwater +
                               "' AND (mCondition = '" + condition +
                               "') AND mHogOrSag = '" + hogOrSag + "'";
            bool bFound;
            // GetCurveValue reads the user curve; when no row matches it returns 0.0, and bFound
            // is not passed on.
            return GetCurveValue(csisShip, rowFilter, xPos, out bFound);
        }

        /// <summary>
        /// HSLC still-water bending lookup. The HSLC mapping never returns the OR splice, so this
        /// filter needs no parentheses around the condition. Hog or sag values other than Sagging
        /// and Hogging select UserDefined curves.
        /// </summary>
        public static double GetHSLCStillWaterBendingMomentSA(CsisShip csisShip, HSLCLoadScenarioEnum loadScenario, HSLCSagHogCreHolEnum sagHog, double xPos)
        {
            string shipType = GetShipType(csisShip);
            if (shipType == null)
            {
                return 0.0;
            }

            string condition = GetHSLCConditionForBendingMoment(loadScenario);
            if (condition == null)
            {
                return 0.0;
            }

            // sagging and hogging for bending moment
            string hogOrSag = GetHSLCHogOrSag(sagHog);

            string rowFilter = "mShipType = '" + shipType + "' AND mBendingOrShear = '"
                               + CSRCurveBendingOrShear.Bending + "' AND mStillWaterOrWave = '"
                               + CSRCurveStillwaterOrWave.Stillwater +
                               "' AND mCondition = '" + condition +
                               "' AND mHogOrSag = '" + hogOrSag + "'";
            bool bFound;
            return GetCurveValue(csisShip, rowFilter, xPos, out bFound);
        }

        /// <summary>
        /// RUNAV still-water bending lookup. It follows the HSLC flow, using the RUNAV mapping and
        /// the RUNAV hog or sag mapping.
        /// </summary>
        public static double GetRUNAVStillWaterBendingMomentSA(CsisShip csisShip, RUNAVLoadScenarioEnum loadScenario, RUNAVSagHogCreHolEnum sagHog, double xPos)
        {
            string shipType = GetShipType(csisShip);
            if (shipType == null)
            {
                return 0.0;
            }

            string condition = GetRUNAVConditionForBendingMoment(loadScenario);
            if (condition == null)
            {
                return 0.0;
            }

            // sagging and hogging for bending moment
            string hogOrSag = GetRUNAVHogOrSag(sagHog);

            string rowFilter = "mShipType = '" + shipType + "' AND mBendingOrShear = '"
                               + CSRCurveBendingOrShear.Bending + "' AND mStillWaterOrWave = '"
                               + CSRCurveStillwaterOrWave.Stillwater +
                               "' AND mCondition = '" + condition +
                               "' AND mHogOrSag = '" + hogOrSag + "'";
            bool bFound;
            return GetCurveValue(csisShip, rowFilter, xPos, out bFound);
        }

        /// <summary>
        /// Fatigue still-water bending is always read with the Fatigue condition. A sagging request
        /// on a container ship reads MinHogging; there is no Harbour exception here, unlike the
        /// strength variant. Any value other than Sagging reads Hogging.
        /// </summary>
        public static double GetStillWaterBendingMomentFatigue(CsisShip csisShip, CSRHSagHogEnum sagHog, double xPos)
        {
            string shipType = GetShipType(csisShip);
            if (shipType == null)
            {
                return 0.0;
            }

            string condition = CSRCurveCondition.Fatigue;
            // sagging and hogging for bending moment
            string hogOrSag = "";
            if (sagHog == CSRHSagHogEnum.Sagging)
            {
                if (csisShip.ShipData.IsContainer() == true)
                {
                    hogOrSag = CSRCurveHogOrSag.MinHogging;
                }
                else
                {
                    hogOrSag = CSRCurveHogOrSag.Sagging;
                }
            }
            else
            {
                hogOrSag = CSRCurveHogOrSag.Hogging;
            }

            string rowFilter = "mShipType = '" + shipType + "' AND mBendingOrShear = '"
                               + CSRCurveBendingOrShear.Bending + "' AND mStillWaterOrWave = '"
                               + CSRCurveStillwaterOrWave.Stillwater + "' AND mCondition = '" + condition +
                               "' AND mHogOrSag = '" + hogOrSag + "'";
            bool bFound;
            return GetCurveValue(csisShip, rowFilter, xPos, out bFound);
        }

        /// <summary>
        /// Fixed lookup of the HSR still-water sagging bending curve for the HULS condition. It
        /// does not depend on the ship's rule category, and it returns the user-curve value, or 0.0
        /// when no row matches.
        /// </summary>
        public static double GetStillWaterBendingMomentHulsScenarioB(CsisShip csisShip, double xPos)
        {
            // HSR, Bending, Stillwater, HoldLoadAndBottomLoss, Sagging
            string rowFilter = "mShipType = '" + CSRCurveShipType.HSR + "' AND mBendingOrShear = '"
                               + CSRCurveBendingOrShear.Bending + "' AND mStillWaterOrWave = '"
                               + CSRCurveStillwaterOrWave.Stillwater + "' AND mCondition = '"
                               + CSRCurveCondition.HULS +
                               "' AND mHogOrSag = '" + CSRCurveHogOrSag.Sagging + "'";
            bool bFound;
            return GetCurveValue(csisShip, rowFilter, xPos, out bFound);
        }

        /// <summary>
        ///Getting the stillwater shear force (positive or negative) from given load scenario and position.
        /// </summary>
        public static double GetStillWaterShearForceSA(CsisShip csisShip, CSRHLoadScenarioEnum loadScenario, bool isPositive, double xPos)
        {
            string shipType = GetShipType(csisShip);
            if (shipType == null)
            {
                return 0.0;
            }

            string condition;
            // Flooding_S and Sloshing_SL map to null for shear and give 0.0 here, although they
            // have bending conditions. Survival scenarios have no shear case and throw.
            condition = GetConditionForShearForce(loadScenario);
            
            if (condition == null)
            {
                return 0.0;
            }
            // For offshore ships a Seagoing request is tried as Transit first.
            // GetHullGirderLoadValue widens only the exact Seagoing string, so this first call
            // searches Transit rows only.
            if (condition == CSRCurveCondition.Seagoing && csisShip.ShipData.IsOBBEBEX_Offshore())
            {
                condition = CSRCurveCondition.Transit;
            }

            // Shear curves keep their positive or negative branch in the hog/sag column, so the
            // sign is matched there.
            string posOrNeg = GetPosOrNeg(isPositive);

            double shearForce;
            if (!GetHullGirderLoadValue(csisShip, xPos, false, CSRCurveBendingOrShear.Shear,
                CSRCurveStillwaterOrWave.Stillwater, condition, posOrNeg, out shearForce))
            {
                // If nothing is found for Transit, the request is retried with Seagoing, which
                // GetHullGirderLoadValue widens to Seagoing OR Transit. The result of the second
                // call is returned whether or not it finds a value.
                if (condition == CSRCurveCondition.Transit)
                {
                    condition = CSRCurveCondition.Seagoing;
                    GetHullGirderLoadValue(csisShip, xPos, false, CSRCurveBendingOrShear.Shear,
                        CSRCurveStillwaterOrWave.Stillwater, condition, posOrNeg, out shearForce);
                }
            }
            // When no row matches, shearForce holds the 0.0 that GetRuleOrUserCurveValue returns
            // for an empty selection. The user curve is always read, because getRuleValue is
            // passed as false.
            return shearForce;
        }

        /// <summary>
        /// Follows the CSRH shear flow with the HSLC shear mapping, under which ExtremeSea_SD,
        /// Harbour_SD and Flooding_SD all read FloodingSea curves.
        /// </summary>
        public static double GetHSLCStillWaterShearForceSA(CsisShip csisShip, HSLCLoadScenarioEnum loadScenario, bool isPositive, double xPos)
        {
            string shipType = GetShipType(csisShip);
            if (shipType == null)
            {
                return 0.0;
            }

            string condition;
            condition = GetHSLCConditionForShearForce(loadScenario);

            if (condition == null)
            {
                return 0.0;
            }
            if (condition == CSRCurveCondition.Seagoing && csisShip.ShipData.IsOBBEBEX_Offshore())
            {
                condition = CSRCurveCondition.Transit;
            }

            string posOrNeg = GetPosOrNeg(isPositive);

            double shearForce;
            if (!GetHullGirderLoadValue(csisShip, xPos, false, CSRCurveBendingOrShear.Shear,
                CSRCurveStillwaterOrWave.Stillwater, condition, posOrNeg, out shearForce))
            {
                if (condition == CSRCurveCondition.Transit)
                {
                    condition = CSRCurveCondition.Seagoing;
                    GetHullGirderLoadValue(csisShip, xPos, false, CSRCurveBendingOrShear.Shear,
                        CSRCurveStillwaterOrWave.Stillwater, condition, posOrNeg, out shearForce);
                }
            }
            return shearForce;
        }

        /// <summary>
        /// Follows the CSRH shear flow with the RUNAV shear mapping, which, like the HSLC one,
        /// sends ExtremeSea_SD, Harbour_SD and Flooding_SD to FloodingSea.
        /// </summary>
        public static double GetRUNAVStillWaterShearForceSA(CsisShip csisShip, RUNAVLoadScenarioEnum loadScenario, bool isPositive, double xPos)
        {
            string shipType = GetShipType(csisShip);
            if (shipType == null)
            {
                return 0.0;
            }

            string condition;
            condition = GetRUNAVConditionForShearForce(loadScenario);

            if (condition == null)
            {
                return 0.0;
            }
            if (condition == CSRCurveCondition.Seagoing && csisShip.ShipData.IsOBBEBEX_Offshore())
            {
                condition = CSRCurveCondition.Transit;
            }

            string posOrNeg = GetPosOrNeg(isPositive);

            double shearForce;
            if (!GetHullGirderLoadValue(csisShip, xPos, false, CSRCurveBendingOrShear.Shear,
                CSRCurveStillwaterOrWave.Stillwater, condition, posOrNeg, out shearForce))
            {
                if (condition == CSRCurveCondition.Transit)
                {
                    condition = CSRCurveCondition.Seagoing;
                    GetHullGirderLoadValue(csisShip, xPos, false, CSRCurveBendingOrShear.Shear,
                        CSRCurveStillwaterOrWave.Stillwater, condition, posOrNeg, out shearForce);
                }
            }
            return shearForce;
        }

        /// <summary>
        /// Returns the loading condition's fatigue wave bending moment at xPos, or null when the
        /// loading condition reports none. A null loadingCondition throws.
        /// </summary>
        public static double? GetVerticalWaveBendingMomentFA(LoadingCondition loadingCondition, double xPos)
        {
            double waveBM_Fatigue;
            if (loadingCondition.GetWaveBendingMometForFatigue(xPos, out waveBM_Fatigue))
            {
                return waveBM_Fatigue;
            }
            return null;
        }
        
        /// <summary>
        /// Reads a GALRETO wave bending value only for offshore ships; for any other ship it
        /// returns 0.0. SagHog is compared with "hog" ignoring case, and any other text means
        /// sagging. Condition "", "Seagoing" or "Transit" searches Seagoing OR Transit rows, and
        /// any other text searches SeagoingSurvival.
        /// </summary>
        public static double GetVerticalWaveBeningMomentHULS(Ship ship, double xAPInm, string SagHog, string Condition)
        {
            double theValue = 0.0;
            bool bFound;
            CSRCurveHogOrSag theHogOrSag = CSRCurveHogOrSag.Sagging;
            if (SagHog.ToLower() == "hog")
            {
                theHogOrSag = CSRCurveHogOrSag.Hogging;
            }
            if (ship.ApplicableRules.IsOBBEBEX_Offshore)
            {
                string theCondition = "";
                if (Condition == "" || Condition == "Seagoing" || Condition == "Transit")
                {
                    theCondition = CSRCurveCondition.Seagoing + "' OR mCondition = '" + CSRCurveCondition.Transit;
                }
                else
                {
                    theCondition = CSRCurveCondition.SeagoingSurvival;
                }
                string rowFilter = "";

                rowFilter = "mShipType = '" + CSRCurveShipType.GALRETO + "' AND mBendingOrShear = '" +
                            CSRCurveBendingOrShear.Bending + "' AND mStillWaterOrWave = '" +
                            CSRCurveStillwaterOrWave.Wave + "' AND (mCondition = '" +
                            theCondition + "') AND mHogOrSag = '" + theHogOrSag + "'";

                // The user curve is tried first and the rule curve only if the user curve gives no
                // value. When neither is found, the result of the rule-curve call is returned,
                // which is 0.0 when no row matches.
                theValue = GetRuleOrUserCurveValue(ship.CsisShip, rowFilter, 1, xAPInm, out bFound);
                if (!bFound)
                {
                    theValue = GetRuleOrUserCurveValue(ship.CsisShip, rowFilter, 0, xAPInm, out bFound);
                }
            }
            return theValue;
        }

        /// <summary>
        /// Reads a RUNAV wave bending value only when the ship is under the RUNAV rules, and
        /// otherwise returns 0.0. The condition is fixed to Seagoing and not widened to Transit.
        /// Like the offshore variant, it tries the user curve first and then the rule curve.
        /// </summary>
        public static double GetRUNAVVerticalWaveBeningMomentHULS(Ship ship, double xAPInm, string SagHog, string Condition)
        {
            double theValue = 0.0;
            bool bFound;
            CSRCurveHogOrSag theHogOrSag = CSRCurveHogOrSag.Sagging;
            if (SagHog.ToLower() == "hog")
            {
                theHogOrSag = CSRCurveHogOrSag.Hogging;
            }
            if (ship.ApplicableRules.IsOBBEBEX_RUNAV)
            {
                string theCondition = "";
                theCondition = CSRCurveCondition.Seagoing;                
                string rowFilter = "";

                rowFilter = "mShipType = '" + CSRCurveShipType.RUNAV + "' AND mBendingOrShear = '" +
                            CSRCurveBendingOrShear.Bending + "' AND mStillWaterOrWave = '" +
                            CSRCurveStillwaterOrWave.Wave + "' AND (mCondition = '" +
                            theCondition + "') AND mHogOrSag = '" + theHogOrSag + "'";

                theValue = GetRuleOrUserCurveValue(ship.CsisShip, rowFilter, 1, xAPInm, out bFound);
                if (!bFound)
                {
                    theValue = GetRuleOrUserCurveValue(ship.CsisShip, rowFilter, 0, xAPInm, out bFound);
                }
            }
            return theValue;
        }

        /// <summary>
        /// Sets factor to 0.0 and returns false for a null ship. Otherwise it stores the factor
        /// from HullGirderLoads and returns true whatever that factor is.
        /// </summary>
        public static bool GetOffshoreDynamicHullLoadsFactor(Ship ship, string condition, double xAPInm, out double factor)
        {
            factor = 0.0;
            if (ship == null)
                return false;
            factor = ship.HullGirderLoads.OffshoreDynamicHullLoadsFactor( condition, xAPInm);
            return true;
        }

        /// <summary>
        /// Returns false for a null ship; otherwise the answer comes from HullGirderLoads.
        /// </summary>
        public static bool GetOffshoreDynamicHullLoadsFactorApplicable(Ship ship, string condition, string hogOrSag, bool isBending, bool isWave)
        {
            if (ship == null)
                return false;
            return ship.HullGirderLoads.OffshoreDynamicHullLoadsFactorApplicable(condition, hogOrSag, isBending, isWave);
        }

        /// <summary>
        /// Returns an empty string for a null ship; otherwise the name comes from HullGirderLoads.
        /// </summary>
        public static string GetOffshoreDynamicHullLoadsFactorName(Ship ship, string condition, string hogOrSag, bool isBending, bool isWave)
        {
            if (ship == null)
                return string.Empty;
            return ship.HullGirderLoads.OffshoreDynamicHullLoadsFactorName(condition, hogOrSag, isBending, isWave);   
        }

        /// <summary>
        /// Computes Cw from the HSLC service code, the two patrol flags and the rule length mLrule.
        /// Returns 0 for a null ship or null ship data.
        /// </summary>
        public static double GetHSLCCw(Ship ship)
        {
            if (ship == null)
                return 0;
            var csisShipData = ship.CsisShip.ShipData;
            if (csisShipData is null)
                return 0.0;
            return csisShipDataDSF.CalculateCw(csisShipData.HSLCServiceCode,
            csisShipData.IsPatrolM, csisShipData.IsPatrolS, csisShipData.CVesselPrincipleDataAttr.mLrule);
        }


        // For test of script
        public static double testy(Ship ship)
        {
            return -1;
        }

        /// <summary>
        /// Same Cw calculation as GetHSLCCw, but based on the RUNAV service code.
        /// </summary>
        public static double GetRUNAVCw(Ship ship)
        {
            if (ship == null)
                return 0;
            var csisShipData = ship.CsisShip.ShipData;
            if (csisShipData is null)
                return 0.0;
            return csisShipDataDSF.CalculateCw(csisShipData.RUNAVServiceCode,
            csisShipData.IsPatrolM, csisShipData.IsPatrolS, csisShipData.CVesselPrincipleDataAttr.mLrule);
        }

        /// <summary>
        /// Shared lookup for the shear and report paths. It builds the filter, widens Seagoing to
        /// Seagoing OR Transit for offshore ships, and reads the rule curve (column 0) when
        /// getRuleValue is true, otherwise the user curve (column 1). It returns false with NaN
        /// only when no ship type is found. Otherwise the value comes from GetRuleOrUserCurveValue,
        /// and a missing row gives false with 0.0.
        /// </summary>
        private static bool GetHullGirderLoadValue(CsisShip csisShip, double xPos, bool getRuleValue, string bendingOrShear, string stillOrWave, string loadingCondition, string hogOrSag, out double curveValue)
        {
            curveValue = double.NaN;
            string shipType = GetShipType(csisShip);

            if (shipType == null)
            {
                return false;
            }

            // The widening happens here, so a caller that passes Seagoing for an offshore ship
            // also matches Transit rows, while a caller that passes Transit matches Transit rows
            // only.
            if (loadingCondition == CSRCurveCondition.Seagoing && csisShip.ShipData.IsOBBEBEX_Offshore())
            {
                loadingCondition = CSRCurveCondition.Seagoing + "' OR mCondition = '" + CSRCurveCondition.Transit;
            }

            string rowFilter = "mShipType = '" + shipType + "' AND mBendingOrShear = '"
                               + bendingOrShear + "' AND mStillWaterOrWave = '" + stillOrWave
                               + "' AND (mCondition = '" + loadingCondition +
                               "') AND mHogOrSag = '" + hogOrSag + "'";            
            bool bFound = false;
            int rule0user1 = (getRuleValue == true) ? 0 : 1;
            curveValue = GetRuleOrUserCurveValue(csisShip, rowFilter, rule0user1, xPos, out bFound);

            return bFound;
        }

        /// <summary>
        /// Turns the exact, case-sensitive words "Rule" and "User" into the curve choice. Any other
        /// text returns false with NaN and reads nothing.
        /// </summary>
        public static bool GetRuleOrUserMomOrShearAtPos(CsisShip csisShip, string bendOrShear, string StillOrWave, string loadCond, string hogOrSag, string RuleOrUser, double xPosInM, out double curveValue)
        {
            bool getRuleValue;
            if (RuleOrUser == "Rule")
            {
                getRuleValue = true;

            }
            else if (RuleOrUser == "User")
            {
                getRuleValue = false;
            }
            else
            {
                curveValue = Double.NaN;
                return false;
            }

            return GetHullGirderLoadValue(csisShip, xPosInM, getRuleValue, bendOrShear, StillOrWave, loadCond, hogOrSag, out curveValue);
        }

        /// <summary>
        /// Report variant of the lookup for offshore ships. Seagoing is refused with NaN and false.
        /// Transit is tried as Transit first and then as Seagoing, which GetHullGirderLoadValue
        /// widens to match either condition. For any other ship or condition the call is passed
        /// through unchanged.
        /// </summary>
        public static bool GetRuleOrUserMomOrShearAtPosForReport(CsisShip csisShip, string bendOrShear, string StillOrWave, string loadCond, string hogOrSag, string RuleOrUser, double xPosInM, out double curveValue)
        {
            if (loadCond == CSRCurveCondition.Seagoing && csisShip.ShipData.IsOBBEBEX_Offshore())
            {
                curveValue = Double.NaN;
                return false; //we don't handle seagoing for report
            }

            if (loadCond == CSRCurveCondition.Transit && csisShip.ShipData.IsOBBEBEX_Offshore())
            {
                if (GetRuleOrUserMomOrShearAtPos(csisShip, bendOrShear, StillOrWave, loadCond, hogOrSag, RuleOrUser, xPosInM, out curveValue) == true)
                {
                    return true;
                }
                return GetRuleOrUserMomOrShearAtPos(csisShip, bendOrShear, StillOrWave, CSRCurveCondition.Seagoing, hogOrSag, RuleOrUser, xPosInM, out curveValue);
            }
            return GetRuleOrUserMomOrShearAtPos(csisShip, bendOrShear, StillOrWave, loadCond, hogOrSag, RuleOrUser, xPosInM, out curveValue);


        }
        /// <summary>
        /// Returns true only when the first matching curve row has a user curve, as
        /// BendingMomentSetDSF decides. A null ship or no matching row returns false. Offshore
        /// Seagoing is widened as in the other lookups.
        /// </summary>
        public static bool UserMomOrShearTableExists(CsisShip csisShip, string bendOrShear, string StillOrWave, string loadCond, string hogOrSag)
        {
            if (csisShip == null)
            {
                return false;
            }

            string shipType = GetShipType(csisShip);
            if (shipType == null)
            {
                return false;
            }

            if (loadCond == CSRCurveCondition.Seagoing && csisShip.ShipData.IsOBBEBEX_Offshore())
            {
                loadCond = CSRCurveCondition.Seagoing + "' OR mCondition = '" + CSRCurveCondition.Transit;
            }

            string rowFilter = "mShipType = '" + shipType + "' AND mBendingOrShear = '"
                    + bendOrShear + "' AND mStillWaterOrWave = '" + StillOrWave
                    + "' AND (mCondition = '" + loadCond +
                    "') AND mHogOrSag = '" + hogOrSag + "'";
            var curveRows = csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select(rowFilter);

            if (curveRows.GetLength(0) < 1)
            {
                return false;
            }

            return BendingMomentSetDSF.BM_SF_UserCurveExists((CMomentAndShearForceCurves)curveRows[0]);
        }

        /// <summary>
        /// A rule curve counts as present only when the first matching row has mAllowRuleCurve set
        /// to true; a row alone is not enough. A null ship or no matching row returns false.
        /// </summary>
        public static bool RuleMomOrShearTableExists(CsisShip csisShip, string bendOrShear, string StillOrWave, string loadCond, string hogOrSag)
        {
            if (csisShip == null)
            {
                return false;
            }

            string shipType = GetShipType(csisShip);
            if (shipType == null)
            {
                return false;
            }

            if (loadCond == CSRCurveCondition.Seagoing && csisShip.ShipData.IsOBBEBEX_Offshore())
            {
                loadCond = CSRCurveCondition.Seagoing + "' OR mCondition = '" + CSRCurveCondition.Transit;
            }

            string rowFilter = "mShipType = '" + shipType + "' AND mBendingOrShear = '"
                     + bendOrShear + "' AND mStillWaterOrWave = '" + StillOrWave
                     + "' AND (mCondition = '" + loadCond +
                     "') AND mHogOrSag = '" + hogOrSag + "'";
            var curveRows = csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select(rowFilter);

            if (curveRows.GetLength(0) < 1)
            {
                return false;
            }
            CMomentAndShearForceCurves curve = (CMomentAndShearForceCurves)curveRows[0];
            // IsmAllowRuleCurveNull is tested first because the typed accessor cannot read DBNull,
            // and the && stops the second test when the field is null.
            return !curve.IsmAllowRuleCurveNull() && curve.mAllowRuleCurve;
        }

        /// <summary>
        /// Returns the first row that matches a filter built by the caller, or null when none
        /// matches.
        /// </summary>
        public static ShipDataDS.CMomentAndShearForceCurves GetTheCurve(CsisShip csisShip, string rowFilter)
        {
            var curveRows = csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select(rowFilter);

            if (curveRows.GetLength(0) == 0)
                return null;

            return curveRows[0] as ShipDataDS.CMomentAndShearForceCurves;
        }

        /// <summary>
        /// Maps the numeric rule category to a curve ship type; any unlisted category falls back to
        /// MELVENIX1A1. Returns null only for a null ship.
        /// </summary>
        private static string GetShipType(CsisShip csisShip)
        {
            string shipType=null;

            if (csisShip != null)
            {
                switch (csisShipDataDSF.GetRuleCategory(csisShip.ShipData.DataSet))
                {
                    case 30:
                        shipType = CSRCurveShipType.Tank;
                        break;

                    case 40:
                        shipType = CSRCurveShipType.Bulk;
                        break;

                    case 50:
                        shipType = CSRCurveShipType.HSR;
                        break;

                    // Categories 60 and 70 share the GALRETO curves.
                    case 60:
                    case 70:
                        shipType = CSRCurveShipType.GALRETO;
                        break;

                    case 80: // HSC
                        shipType = CSRCurveShipType.HSLC;
                        break;

                    case 90: // RUNAV
                        shipType = CSRCurveShipType.RUNAV;
                        break;

                    case 100: // RUYACHT
                        shipType = CSRCurveShipType.RUYACHT;
                        break;

                    default:
                        shipType = CSRCurveShipType.MELVENIX1A1;
                        break;
                }
            }
            return shipType;
        }

        /// <summary>
        /// Maps a CSRH scenario to the condition used for still-water bending. The four
        /// seagoing-type scenarios get the Seagoing OR Transit splice for every ship, whereas shear
        /// widens Seagoing only for offshore ships. All survival scenarios map to SeagoingSurvival,
        /// impact scenarios map to null, and a scenario without a case throws ApplicationException.
        /// </summary>
        private static string GetConditionForStillWaterBendingMoment(CSRHLoadScenarioEnum loadScenario)
        {
            string condition = null;
            switch (loadScenario)
            {
                case CSRHLoadScenarioEnum.Harbour_S: //    STILL_WATER_LC              
                case CSRHLoadScenarioEnum.Harbour_SD: //    HARBOUR_COND            
                case CSRHLoadScenarioEnum.Testing_S: //    STILL_WATER_LC             
                    condition = CSRCurveCondition.Harbour;
                    break;

                case CSRHLoadScenarioEnum.ExtremeSea_SD: //    GENERAL_COND            
                case CSRHLoadScenarioEnum.BWExchange_SD: //   GENERAL_COND             
                case CSRHLoadScenarioEnum.Sloshing_SL: //    SLOSHIN_LC                
                case CSRHLoadScenarioEnum.Operating_SD: //   OPERATING_WITH_NO_BW_COND             
                    // The returned text works only inside "(mCondition = '...')" with the caller
                    // supplying the outer quotes and parentheses; used in a filter without the
                    // parentheses it changes what the filter matches.
                    condition = CSRCurveCondition.Seagoing + "' OR mCondition = '" + CSRCurveCondition.Transit;
                    break;

                case CSRHLoadScenarioEnum.Survival_Harbour_S: //    SURVIVAL_STILL_WATER_LC
                case CSRHLoadScenarioEnum.Survival_Flooding_S: //   SURVIVAL_STILL_WATER_LC
                case CSRHLoadScenarioEnum.Survival_Testing_S: //    SURVIVAL_STILL_WATER_LC

                case CSRHLoadScenarioEnum.Survival_SD: //    SURVIVAL_COND            
                case CSRHLoadScenarioEnum.Survival_SD_BWExchange: //   SURVIVAL_BW_COND           
                    condition = CSRCurveCondition.SeagoingSurvival;
                    break;

                case CSRHLoadScenarioEnum.SpecialOperation_S: // STILL_WATER_LC               
                case CSRHLoadScenarioEnum.SpecialOperation_SD: // SPECIAL_OPERATION_COND  
                    condition = CSRCurveCondition.SpecialOperations;
                    break;

                case CSRHLoadScenarioEnum.Flooding_S: //   STILL_WATER_LC              
                case CSRHLoadScenarioEnum.Flooding_SD: //   FLOODING_COND            
                    condition = CSRCurveCondition.FloodingSea;
                    break;

                case CSRHLoadScenarioEnum.BottomSlamming_I: //  BOTTOM_SLAMMING_LC                
                case CSRHLoadScenarioEnum.BowImpact_I: //   BOW_IMPACT_LC                    
                case CSRHLoadScenarioEnum.SternSlamming_I: //   AFT_SLAMMING_LC 
                    condition = null;
                    break;
                default:
                    throw new ApplicationException("No condition for bending moment is defined for load scenario '" + loadScenario.ToString() + "'.");
            }
            return condition;
        }

        /// <summary>
        /// HSLC bending mapping. Harbour_SD and Sloshing_SL read plain Seagoing curves, Flooding_SD
        /// reads FloodingSea, impact scenarios give null, and any other value throws.
        /// </summary>
        private static string GetHSLCConditionForBendingMoment(HSLCLoadScenarioEnum loadScenario)
        {
            string condition = null;

            switch (loadScenario)
            {
                case HSLCLoadScenarioEnum.ExtremeSea_SD:
                case HSLCLoadScenarioEnum.Harbour_SD:
                case HSLCLoadScenarioEnum.Sloshing_SL:
                    condition = CSRCurveCondition.Seagoing;
                    break;

                case HSLCLoadScenarioEnum.Flooding_SD:
                    condition = CSRCurveCondition.FloodingSea;
                    break;

                case HSLCLoadScenarioEnum.BottomSlamming_I:
                case HSLCLoadScenarioEnum.BowImpact_I:
                case HSLCLoadScenarioEnum.PitchSlamming_I:
                    condition = null;
                    break;
                default:
                    throw new ApplicationException("No condition for bending moment is defined for load scenario '" + loadScenario.ToString() + "'.");
            }

            return condition;
        }

        /// <summary>
        /// RUNAV bending mapping, with the same cases and results as the HSLC bending mapping.
        /// </summary>
        private static string GetRUNAVConditionForBendingMoment(RUNAVLoadScenarioEnum loadScenario)
        {
            string condition = null;

            switch (loadScenario)
            {
                case RUNAVLoadScenarioEnum.ExtremeSea_SD:
                case RUNAVLoadScenarioEnum.Harbour_SD:
                case RUNAVLoadScenarioEnum.Sloshing_SL:
                    condition = CSRCurveCondition.Seagoing;
                    break;

                case RUNAVLoadScenarioEnum.Flooding_SD:
                    condition = CSRCurveCondition.FloodingSea;
                    break;

                case RUNAVLoadScenarioEnum.BottomSlamming_I:
                case RUNAVLoadScenarioEnum.BowImpact_I:
                case RUNAVLoadScenarioEnum.PitchSlamming_I:                    
                    condition = null;
                    break;
                default:
                    throw new ApplicationException("No condition for bending moment is defined for load scenario '" + loadScenario.ToString() + "'.");
            }

            return condition;
        }

        /// <summary>
        /// Public mapping for torsional moment. Unlike the bending mapping, Flooding_S maps to
        /// Harbour and Seagoing is not widened to Transit.
        /// </summary>
        public static string GetConditionForTorsionalMoment(CSRHLoadScenarioEnum loadScenario)
        {
            // Returns plain condition strings without the OR splice, so they can be used in
            // filters with or without parentheses.
            string condition = null;
            switch (loadScenario)
            {
                case CSRHLoadScenarioEnum.Harbour_S: //    STILL_WATER_LC              
                case CSRHLoadScenarioEnum.Flooding_S: //   STILL_WATER_LC              
                case CSRHLoadScenarioEnum.Testing_S: //    STILL_WATER_LC    
                    condition = CSRCurveCondition.Harbour;
                    break;

                case CSRHLoadScenarioEnum.ExtremeSea_SD: //    GENERAL_COND            
                case CSRHLoadScenarioEnum.BWExchange_SD: //   GENERAL_COND             
                case CSRHLoadScenarioEnum.Sloshing_SL: //    SLOSHIN_LC                
                case CSRHLoadScenarioEnum.Operating_SD: //   OPERATING_WITH_NO_BW_COND             
                    condition = CSRCurveCondition.Seagoing;
                    break;

                case CSRHLoadScenarioEnum.SpecialOperation_S: // STILL_WATER_LC               
                case CSRHLoadScenarioEnum.SpecialOperation_SD: // SPECIAL_OPERATION_COND  
                    condition = CSRCurveCondition.SpecialOperations;
                    break;

                case CSRHLoadScenarioEnum.BottomSlamming_I: //  BOTTOM_SLAMMING_LC                
                case CSRHLoadScenarioEnum.BowImpact_I: //   BOW_IMPACT_LC                    
                case CSRHLoadScenarioEnum.SternSlamming_I: //   AFT_SLAMMING_LC 
                    condition = null;
                    break;

                case CSRHLoadScenarioEnum.Survival_SD: //    SURVIVAL_COND              
                case CSRHLoadScenarioEnum.Survival_SD_BWExchange: //   SURVIVAL_BW_COND    
                case CSRHLoadScenarioEnum.Survival_Harbour_S: //    SURVIVAL_STILL_WATER_LC              
                case CSRHLoadScenarioEnum.Survival_Flooding_S: //   SURVIVAL_STILL_WATER_LC              
                case CSRHLoadScenarioEnum.Survival_Testing_S: //    SURVIVAL_STILL_WATER_LC             
                    condition = CSRCurveCondition.SeagoingSurvival;
                    break;
                default:
                    throw new ApplicationException("No condition for torsional moment is defined for load scenario '" + loadScenario.ToString() + "'.");
            }
            return condition;
        }

        /// <summary>
        /// CSRH shear mapping. Seagoing stays plain here and is widened later by
        /// GetHullGirderLoadValue, but only for offshore ships. Flooding_S and Sloshing_SL give
        /// null, unlike in the bending mapping. No survival scenario has a case, so each one
        /// reaches the default and throws ApplicationException.
        /// </summary>
        private static string GetConditionForShearForce(CSRHLoadScenarioEnum loadScenario)
        {
            string condition = null;
            switch (loadScenario)
            {
                case CSRHLoadScenarioEnum.Harbour_S: //    STILL_WATER_LC              
                case CSRHLoadScenarioEnum.Harbour_SD: //    HARBOUR_COND            
                case CSRHLoadScenarioEnum.Testing_S: //    STILL_WATER_LC             
                    condition = CSRCurveCondition.Harbour;
                    break;

                case CSRHLoadScenarioEnum.ExtremeSea_SD: //    GENERAL_COND            
                case CSRHLoadScenarioEnum.BWExchange_SD: //   GENERAL_COND             
                case CSRHLoadScenarioEnum.Operating_SD: //   OPERATING_WITH_NO_BW_COND             
                    condition = CSRCurveCondition.Seagoing;
                    break;

                case CSRHLoadScenarioEnum.SpecialOperation_S: // STILL_WATER_LC               
                case CSRHLoadScenarioEnum.SpecialOperation_SD: // SPECIAL_OPERATION_COND  
                    condition = CSRCurveCondition.SpecialOperations;
                    break;

                case CSRHLoadScenarioEnum.Flooding_SD: //   FLOODING_COND            
                    condition = CSRCurveCondition.FloodingSea;
                    break;

                case CSRHLoadScenarioEnum.Flooding_S: //   STILL_WATER_LC              
                case CSRHLoadScenarioEnum.Sloshing_SL: //    SLOSHIN_LC                
                case CSRHLoadScenarioEnum.BottomSlamming_I: //  BOTTOM_SLAMMING_LC                
                case CSRHLoadScenarioEnum.BowImpact_I: //   BOW_IMPACT_LC                    
                case CSRHLoadScenarioEnum.SternSlamming_I: //   AFT_SLAMMING_LC 
                    condition = null;
                    break;
                default:
                    throw new ApplicationException("No condition for shear force is defined for load scenario '" + loadScenario.ToString() + "'.");
            }
            return condition;
        }

        /// <summary>
        /// ExtremeSea_SD and Harbour_SD also map to FloodingSea here. Any scenario not listed
        /// throws.
        /// </summary>
        private static string GetHSLCConditionForShearForce(HSLCLoadScenarioEnum loadScenario)
        {
            string condition = null;
            switch (loadScenario)
            {
                case HSLCLoadScenarioEnum.ExtremeSea_SD:
                case HSLCLoadScenarioEnum.Harbour_SD:
                case HSLCLoadScenarioEnum.Flooding_SD:
                    condition = CSRCurveCondition.FloodingSea;
                    break;

                // Sloshing_SL gives no shear condition here, although the HSLC bending mapping
                // sends it to Seagoing.
                case HSLCLoadScenarioEnum.Sloshing_SL:                
                case HSLCLoadScenarioEnum.BottomSlamming_I:
                case HSLCLoadScenarioEnum.BowImpact_I:
                case HSLCLoadScenarioEnum.PitchSlamming_I:
                    condition = null;
                    break;
                default:
                    throw new ApplicationException("No condition for shear force is defined for load scenario '" + loadScenario.ToString() + "'.");
            }
            return condition;
        }

        /// <summary>
        /// RUNAV shear mapping, with the same cases and results as the HSLC shear mapping.
        /// </summary>
        private static string GetRUNAVConditionForShearForce(RUNAVLoadScenarioEnum loadScenario)
        {
            string condition = null;
            switch (loadScenario)
            {
                case RUNAVLoadScenarioEnum.ExtremeSea_SD:
                case RUNAVLoadScenarioEnum.Harbour_SD:
                case RUNAVLoadScenarioEnum.Flooding_SD:
                    condition = CSRCurveCondition.FloodingSea;
                    break;

                case RUNAVLoadScenarioEnum.Sloshing_SL:
                case RUNAVLoadScenarioEnum.BottomSlamming_I:
                case RUNAVLoadScenarioEnum.BowImpact_I:
                case RUNAVLoadScenarioEnum.PitchSlamming_I:
                    condition = null;
                    break;
                default:
                    throw new ApplicationException("No condition for shear force is defined for load scenario '" + loadScenario.ToString() + "'.");
            }
            return condition;
        }

        /// <summary>
        /// Any value other than Sagging, including ones added later, reads Hogging curves.
        /// </summary>
        private static string GetHogOrSag(CSRHSagHogEnum hogOrSag)
        {
            // sagging and hogging for bending moment
            if (hogOrSag == CSRHSagHogEnum.Sagging)
            {
                return CSRCurveHogOrSag.Sagging;
            }
            return CSRCurveHogOrSag.Hogging;
        }

        /// <summary>
        /// Values other than Sagging and Hogging select the UserDefined curves instead of falling
        /// back to hogging.
        /// </summary>
        private static string GetHSLCHogOrSag(HSLCSagHogCreHolEnum hogOrSag)
        {
            // sagging and hogging for bending moment
            if (hogOrSag == HSLCSagHogCreHolEnum.Sagging)
            {
                return CSRCurveHogOrSag.Sagging;
            }
            else if (hogOrSag == HSLCSagHogCreHolEnum.Hogging)
            {
                return CSRCurveHogOrSag.Hogging;
            }
            return CSRCurveHogOrSag.UserDefined;
        }

        /// <summary>
        /// Same three-way mapping as the HSLC one, applied to the RUNAV enum.
        /// </summary>
        private static string GetRUNAVHogOrSag(RUNAVSagHogCreHolEnum hogOrSag)
        {
            // sagging and hogging for bending moment
            if (hogOrSag == RUNAVSagHogCreHolEnum.Sagging)
            {
                return CSRCurveHogOrSag.Sagging;
            }
            else if (hogOrSag == RUNAVSagHogCreHolEnum.Hogging)
            {
                return CSRCurveHogOrSag.Hogging;
            }
            return CSRCurveHogOrSag.UserDefined;
        }

        /// <summary>
        /// The positive and negative shear branches are values of the hog/sag column, which is why
        /// they come from CSRCurveHogOrSag.
        /// </summary>
        private static string GetPosOrNeg(bool isPositive)
        {
            if (isPositive)
            {
                return CSRCurveHogOrSag.Positive;
            }
            return CSRCurveHogOrSag.Negative;
        }

        /// <summary>
        /// Returns the same values as GetPosOrNeg.
        /// </summary>
        private static string GetHSLCPosOrNeg(bool isPositive)
        {
            if (isPositive)
            {
                return CSRCurveHogOrSag.Positive;
            }
            return CSRCurveHogOrSag.Negative;
        }

        /// <summary>
        /// Reads a comma-separated value from the named column of the loading condition row and
        /// returns its fourth field as an integer. Example: "a,b,c,7" gives 7. Three or five
        /// fields, a fourth field that is not an integer, a null value, a missing column or a null
        /// condition all give -1.
        /// </summary>
        public static int GetHullGirderLoadCurveIndex(LoadingCondition loadingCondition, string column)
        {
            int curveIndex = -1;
            if (loadingCondition != null && loadingCondition.CsisLoadingCondition != null && loadingCondition.CsisLoadingCondition.Table.Columns.Contains(column))
            {
                if (!loadingCondition.CsisLoadingCondition.IsNull(column))
                {
                    string str = loadingCondition.CsisLoadingCondition[column].ToString();
                    if (!String.IsNullOrEmpty(str))
                    {
                        char[] delim = { ',' };
                        string[] splitStr = str.Split(delim);
                        if (splitStr.Length == 4)
                        {
                            // int.TryParse sets its out value to 0 when parsing fails, so -1 is
                            // restored to keep -1 as the "not found" value.
                            if (!int.TryParse(splitStr[3], out curveIndex))
                                curveIndex = -1;
                        }
                    }
                }
            }
            return curveIndex;
        }

        #region Rule edition number
        /// <summary>
        /// Reads the number as year times 100 plus month and returns the month name, a space and
        /// the year. The month is the remainder after removing the year, so last two digits of 00
        /// or above 12 give "", and so does a number that is not positive.
        /// </summary>
        public static string RuleEditionFromNumber(int ruleEdNo)
        {
            string dateString = "";
            if (ruleEdNo > 0)
            {
                string[] editionMonthNames = { "January ", "February ", "March ", "April ", "May ", "June ", "July ", "August ", "September ", "October ", "November ", "December " };
                int year = ruleEdNo / 100;
                string yearString = year.ToString();
                int month = ruleEdNo - (year * 100);
                if (month > 0 && month <= editionMonthNames.Length)
                    dateString = editionMonthNames[month - 1] + yearString;
            }
            return dateString;
        }
        #endregion
        #region general

        /// <summary>
        /// Length of the overlap of two intervals, with the end points of each in any order. It
        /// adds both lengths, subtracts the span from the smallest start to the largest end, and
        /// clamps at 0. Example: (0,10) and (20,5) give 10 + 15 - 20 = 5. The disjoint pair (0,2)
        /// and (5,8) gives 2 + 3 - 8 = -3, clamped to 0, and intervals that only touch also give 0.
        /// </summary>
        public static double GetOverlapLength(double s1, double e1, double s2, double e2)
        {
            double stmp1 = Math.Min(s1, e1);
            double etmp1 = Math.Max(s1, e1);
            double stmp2 = Math.Min(s2, e2);
            double etmp2 = Math.Max(s2, e2);
            double s = Math.Min(stmp1, stmp2);
            double e = Math.Max(etmp1, etmp2);
            double overlap = Math.Max((etmp1 - stmp1) + (etmp2 - stmp2) - (e - s), 0);
            return overlap;
        }

        /// <summary>
        /// Linear interpolation between two points. Example: positions 0 and 10 with values 100 and
        /// 200 give 125 at 2.5. Equal positions return val1 to avoid dividing by zero, and
        /// positions outside the interval are extrapolated along the same line.
        /// </summary>
        public static double InterpolateValue(double pos1, double pos2, double val1, double val2, double pos)
        {
            double value = val1;
            if (Math.Abs(pos1 - pos2) > 0)
                value = val1 + (pos - pos1) / (pos2 - pos1) * (val2 - val1);
            return value;
        }

        #endregion

        #region Cargo area
        /// <summary>
        /// Forms one X range from the smallest minimum to the largest maximum over the compartments
        /// whose type code is in the list below, and tests xPosm against that range with both ends
        /// inclusive. Gaps between such compartments therefore count as inside. Without any
        /// matching compartment the range stays from double.MaxValue to double.MinValue and every
        /// position returns false.
        /// </summary>
        public static bool IsPositionInCargoArea(Ship ship, double xPosm)
        {
            if (ship == null)
                return false;

            List<int> cargoCompartments = new List<int>();
            cargoCompartments.Add(17); //NS-94665; = Oil Tank; CSRCompartmentTypeEnum
            cargoCompartments.Add(20); //NS-94668 = Ore
            cargoCompartments.Add(12); //NS-94660; = Ballast Water Tank
            cargoCompartments.Add(2); //NS-94650     = Bulk Hold
            cargoCompartments.Add(16); //NS-94661; = Cargo Tank (Non Oil)
            cargoCompartments.Add(15); //NS-94664; = Cargo Hold (Closed)
            cargoCompartments.Add(3); //NS-94651     = Cargo Hold (Open)
            cargoCompartments.Add(19); //NS-94663; = Dry Cargo Hold
            cargoCompartments.Add(21); //NS-94669; = Ore / Oil
            cargoCompartments.Add(18); //NS-94666; = Oil and Ore

            double minXPos = double.MaxValue;
            double maxXPos = double.MinValue;

            List<CCompartment> compartments = ship.Compartments.CSISCompartments();
            foreach (CCompartment cComp in compartments)
            {
                // The list holds integer type codes compared with the value from
                // GetCSISCompartmentCSRType, so the codes must match that numbering.
                if (cargoCompartments.Contains(CompartmentsDSF.GetCSISCompartmentCSRType(cComp)))
                {
                    double minX = 0.0, minY = 0.0, minZ = 0.0, maxX = 0.0, maxY = 0.0, maxZ = 0.0;
                    CompartmentsDSF.GetCSISCompartmentBoundingBox(cComp, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
                    minXPos = Math.Min(minXPos, minX);
                    maxXPos = Math.Max(maxXPos, maxX);
                }
            }
            return (xPosm >= minXPos && xPosm <= maxXPos);
        }

        #endregion

        /// <summary>
        /// Finds the compartment next to a side segment at a given elevation. Side segments are
        /// collected, with bilge segments as a fallback when there are none. Only segments whose
        /// start point has positive Y are used. The first segment whose Z range contains the
        /// elevation decides the answer, and null is returned when no segment does.
        /// </summary>
        public static CCompartment GetCSISCompartmentAdjacentToTheInnerSide(Ship theShip, MCrossSection crossSection, double elevation)
        {
            List<MSegment> segments = new List<MSegment>();
            CrossSectionUtils.GetCrossSectionSegments(crossSection, MEnumLevel1.SIDE, MEnumLevel2.Undefined, segments);
            if (segments.Count == 0)
            {
                CrossSectionUtils.GetCrossSectionSegments(crossSection, MEnumLevel1.BILGE, MEnumLevel2.Undefined, segments);
            }

            foreach (MSegment segment in segments)
            {
                if (segment.StartPoint.Y > 0)
                {
                    double cSegElevationMin = Math.Min(segment.StartPoint.Z, segment.EndPoint.Z);
                    double cSegElevationMax = Math.Max(segment.StartPoint.Z, segment.EndPoint.Z);
                    // The Z range is open below and closed above, so an elevation exactly at a
                    // segment's lower end belongs to the segment beneath it.
                    if ((cSegElevationMin < elevation) && (elevation <= cSegElevationMax))
                    {
                        CCompartment cCompLeft = GetCCompartment(theShip.CsisShip, segment.GetLeftCsisCompartmentId());
                        CCompartment cCompRight = GetCCompartment(theShip.CsisShip, segment.GetRightCsisCompartmentId());
                        // If only one side resolves to a row, that row is returned; if neither
                        // does, the right-hand lookup returns null.
                        if (cCompLeft == null)
                        {
                            return cCompRight;
                        }
                        if (cCompRight == null)
                        {
                            return cCompLeft;
                        }
                        double cCompLeftCogY = CompartmentsDSF.GetCSISCompartmentCentreOfGravityY(cCompLeft);
                        double cCompRightCogY = CompartmentsDSF.GetCSISCompartmentCentreOfGravityY(cCompRight);

                        // Of the two compartments, the one with the smaller centre-of-gravity Y is
                        // returned, which is the inboard one when both lie on the positive-Y side.
                        CCompartment compartmentAdjacentToTheInnerSide = (cCompLeftCogY < cCompRightCogY ? cCompLeft : cCompRight);
                        return compartmentAdjacentToTheInnerSide;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces each character that System.IO.Path reports as invalid in file names with an
        /// underscore. Example: "a/b" becomes "a_b", because '/' is invalid on every platform. The
        /// set of invalid characters depends on the operating system.
        /// </summary>
        public static string GetValidFileNameString(string proposedFileNameString)
        {
            string validFileNameString = proposedFileNameString;

            foreach (char invalidFileNameCharecter in System.IO.Path.GetInvalidFileNameChars())
            {
                validFileNameString = validFileNameString.Replace(invalidFileNameCharecter, '_');
            }
            return validFileNameString;
        }

        /// <summary>
        /// The position arguments are in millimetres, and the breadth B is multiplied by 1000 to
        /// pass it on the same scale. A missing provider gives 0.0. Any exception, whether from the
        /// provider or from reaching it through the ship, is swallowed and also gives 0.0, so a
        /// zero result cannot be told apart from a failure.
        /// </summary>
        public static double GetDeepestEqWLDamageInCL(Ship ship, double xPosInmm, double yPosInmm)
        {
            try
            {
                if (ship.GeneralShipData.DeepestEqWLDamageProvider != null)
                {
                    return ship.GeneralShipData.DeepestEqWLDamageProvider.GetDeepestEqWLDamageInCL(xPosInmm, yPosInmm, ship.MainDimensions.B * 1000);
                }
                else
                    return 0.0;
            }
            catch
            {
                return 0.0;
            }
        }

        /// <summary>
        /// With no provider the result is false with an empty warning. Any exception gives false
        /// with a fixed message about the missing provider, whatever the real cause was.
        /// </summary>
        public static bool IsDeepestEquilibriumWaterlineInputOk_xPos(Ship ship, double xPosInmm, out string warning)
        {
            try
            {
                warning = "";
                if (ship.GeneralShipData.DeepestEqWLDamageProvider != null)
                    return ship.GeneralShipData.DeepestEqWLDamageProvider.IsDeepestEquilibriumWaterlineInputOk_xPos(xPosInmm, out warning);
                else
                    return false;
            }
            catch
            {
                warning = "Deepest equilibrium waterline damage provider not set.";
                return false;
            }
        }

        /// <summary>
        /// Follows the same provider pattern as GetDeepestEqWLDamageInCL, with millimetre positions
        /// and the breadth scaled by 1000. A missing provider or any exception gives 0.0.
        /// </summary>
        public static double GetHeelAngle(Ship ship, double xPosInmm, double yPosInmm)
        {
            try
            {
                if (ship.GeneralShipData.DeepestEqWLDamageProvider != null)
                {
                    return ship.GeneralShipData.DeepestEqWLDamageProvider.GetHeelAngle(xPosInmm, yPosInmm, ship.MainDimensions.B * 1000);
                }
                else
                    return 0.0;
            }
            catch
            {
                return 0.0;
            }
        }

        /// <summary>
        /// T must be an enum type, otherwise Enum.GetValues throws ArgumentException. The values
        /// come back sorted by their underlying numbers, and values that share a number each appear
        /// in the list.
        /// </summary>
        public static void GetEnumList<T>(out List<T> enumList)
        {
            enumList = Enum.GetValues(typeof(T)).Cast<T>().ToList();
        }

    }

}
