/*
 * Reads and writes single columns of a typed load-condition row through AttrLoadCondition ids, and
 * finds, copies and duplicates load-condition rows inside a CompAndLoadsDS data set. Each Get
 * method maps an id to one typed column. It falls back to false, 0 or an empty string when the id
 * hits the default case or the column is DBNull, because the StrongTypingException that the typed
 * getter throws is caught. Each Set method returns 1 after a failed Trace assertion for an
 * unhandled id, and 0 otherwise. The three lookup methods delegate to Misc.FindSingleRow with a
 * column name, while GetSlaveLoadingConditions and GetLoadCondIdForLoadObject walk rows and
 * relations directly. DuplicateLoadingCondition creates a new condition, fills it through
 * CopyLoadingConditionAttributes, then recreates each kind of child row against the new
 * condition's OID, and copies point-load objects only when a heavy-unit interface is supplied.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using System.Data;





namespace GALDALOR.Nauticus.Hull.CsisModel
{
    //###################################################################
    /// <summary>
    /// This class contains functionality that operates on the CIDBModel.LoadConditionTable.
    /// </summary>
    public class LoadConditionDSF
    {
        #region Generic Get and Set

        /// <summary>
        /// Gets boolean atribute for specified LoadCondition.
        /// </summary>
        /// <param name="loadCond">LoadCondition.</param>
        /// <param name="attributeId">Attribute Id.</param>
        /// <returns>Attribute value.</returns>
        public static bool GetBool(CompAndLoadsDS.CLoadCondition loadCond, AttrLoadCondition attributeId)
        {
            // The default result is false, and it is what comes back for a null row, for an id
            // that reaches the default case and for a DBNull column whose typed getter throws
            // StrongTypingException.
            bool val = false;

            // A null row skips the switch entirely, so no assertion fires even for an unknown id,
            // and false is returned.
            if (loadCond != null)
            {
                try
                {
                    // Only the four ids for harbour, sagging, past operation and ignore mean
                    // stresses are boolean here; a double, long or string id passed by mistake
                    // falls into the default case.
                    switch (attributeId)
                    {
                        case AttrLoadCondition.IDAB_LOADCOND_HARBOUR:
                            val = loadCond.mHarbourCondition;
                            break;

                        case AttrLoadCondition.IDAB_LOADCOND_SAGGING:
                            val = loadCond.mSaggingCondition;
                            break;

                        case AttrLoadCondition.IDAB_LOADCOND_PAST_OPERATION:
                            val = loadCond.mPastOperation;
                            break;

                        case AttrLoadCondition.IDAB_LOADCOND_IGNORE_MEAN_STRESSES:
                            val = loadCond.mIgnoreMeanStresses;
                            break;

                        default:
                            // Trace.Assert(false) reports the message through the Trace listeners
                            // and then execution continues, so the caller still gets false rather
                            // than an exception.
                            Trace.Assert(false, "LoadConditionDSF.GetBool failed. Unknown attribute [" + attributeId.ToString() + "].");
                            break;
                    }
                }
                catch (System.Data.StrongTypingException) { } // Ignore errors
            }

            return val;
        }


        /// <summary>
        /// Sets boolean atribute for specified LoadCondition.
        /// </summary>
        /// <param name="loadCond">LoadCondition.</param>
        /// <param name="attributeId">Attribute Id.</param>
        /// <param name="value">Value to set.</param>
        /// <returns>0 For Success</returns>
        public static int SetBool(CompAndLoadsDS.CLoadCondition loadCond, AttrLoadCondition attributeId, bool value)
        {
            // The value stays 0 unless the default branch runs, so a null row also reports 0 even
            // though nothing was written.
            int retCode = 0;

            if (loadCond != null)
            {
                // These ids match the ones read in GetBool, so a value written here reads back
                // unchanged; assigning through the typed setter replaces any DBNull in the column.
                switch (attributeId)
                {
                    case AttrLoadCondition.IDAB_LOADCOND_HARBOUR:
                        loadCond.mHarbourCondition = value;
                        break;

                    case AttrLoadCondition.IDAB_LOADCOND_SAGGING:
                        loadCond.mSaggingCondition = value;
                        break;

                    case AttrLoadCondition.IDAB_LOADCOND_PAST_OPERATION:
                        loadCond.mPastOperation = value;
                        break;

                    case AttrLoadCondition.IDAB_LOADCOND_IGNORE_MEAN_STRESSES:
                        loadCond.mIgnoreMeanStresses = value;
                        break;

                    default:
                        Trace.Assert(false, "LoadConditionDSF.SetBool failed. Unknown attribute [" + attributeId.ToString() + "]. ");
                        // Returning 1 tells the caller that no column was written for this id.
                        retCode = 1;
                        break;
                }
            }

            return retCode;
        }

        /// <summary>
        /// Gets double atribute for specified LoadCondition.
        /// </summary>
        /// <param name="loadCond">LoadCondition.</param>
        /// <param name="attributeId">Attribute Id.</param>
        /// <returns>Attribute value.</returns>
        public static double GetDouble(CompAndLoadsDS.CLoadCondition loadCond, AttrLoadCondition attributeId)
        {
            // Zero is the fallback for both DBNull columns and unknown ids, so callers cannot tell
            // a stored 0.0 from a missing value by the result alone.
            double val = 0;

            // The try covers every case: reading a typed double property whose column is DBNull
            // throws StrongTypingException, and the catch below turns that into the default 0.
            try
            {
                // Twenty-one ids map one to one onto double columns, and SetDouble lists the same
                // ids in the same order, so a new double attribute must be added to both switches
                // to stay readable and writable.
                switch (attributeId)
                {
                    case AttrLoadCondition.IDAD_LOADCOND_DECKPRESSURE:
                        val = loadCond.mDeckPressure;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_DRAUGHT:
                        val = loadCond.mDraught;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_GM:
                        val = loadCond.mGM;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_HATCHPRESSURE:
                        val = loadCond.mHatchPressure;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_ROLLRADIUSGYRATION:
                        val = loadCond.mRollRadiusOfGyration;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_SWBM:
                        val = loadCond.mStillWaterBM;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_TR:
                        val = loadCond.mTr;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_ASSESSMENTPOS:
                        val = loadCond.mAssessmentPos;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_CB_LC:
                        val = loadCond.mCB_LC;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_CORRLOAD_AFT:
                        val = loadCond.mCorLoadAft;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_CORRLOAD_FWD:
                        val = loadCond.mCorLoadFwd;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_CORRLOAD_MIDDLE:
                        val = loadCond.mCorLoadMid;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_FAT_PARTOFTIME:
                        val = loadCond.mFatiguePartOfTime;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_FECARGOMODEL_AFT:
                        val = loadCond.mFemExtAft;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_FECARGOMODEL_FWD:
                        val = loadCond.mFemExtFwd;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_HORZ_BENDMOM_ENDS:
                        val = loadCond.mBendMomEndHorz;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_VERT_BENDMOM_ENDS:
                        val = loadCond.mBendMomEndVert;
                        break;

                    // The AP and FP ids read the separate aft and forward draught columns mTAft
                    // and mTForward, not the single mDraught column used by IDAD_LOADCOND_DRAUGHT.
                    case AttrLoadCondition.IDAD_LOADCOND_DRAUGHT_AP:
                        val = loadCond.mTAft;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_DRAUGHT_FP:
                        val = loadCond.mTForward;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_HEEL_ANGLE:
                        val = loadCond.mHeelAngle;
                        break;
                    // IDAD_LOADCOND_FE reads the lowercase mfe column, which is distinct from the
                    // two FECARGOMODEL ids backed by mFemExtAft and mFemExtFwd.
                    case AttrLoadCondition.IDAD_LOADCOND_FE:
                        val = loadCond.mfe;
                        break;

                    default:
                        // For an unhandled id the assertion is reported and val remains 0.
                        Trace.Assert(false, "LoadConditionDSF.GetDouble failed. Unknown attribute [" + attributeId.ToString() + "].");
                        break;
                }
            }
            catch (System.Data.StrongTypingException) { } // Ignore errors

            return val;
        }


        /// <summary>
        /// Sets double atribute for specified LoadCondition.
        /// </summary>
        /// <param name="loadCond">LoadCondition.</param>
        /// <param name="attributeId">Attribute Id.</param>
        /// <param name="value">Value to set.</param>
        /// <returns>0 For Success</returns>
        public static int SetDouble(CompAndLoadsDS.CLoadCondition loadCond, AttrLoadCondition attributeId, double value)
        {
            // The return code starts at 0 and becomes 1 only in the default branch below.
            int retCode = 0;

            // Only StrongTypingException is caught, so any other exception raised by an assignment
            // propagates to the caller.
            try
            {
                // Each case writes one double column; keep this list aligned with GetDouble so
                // that every readable id is also writable.
                switch (attributeId)
                {
                    case AttrLoadCondition.IDAD_LOADCOND_DECKPRESSURE:
                        loadCond.mDeckPressure = value;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_DRAUGHT:
                        loadCond.mDraught = value;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_GM:
                        loadCond.mGM = value;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_HATCHPRESSURE:
                        loadCond.mHatchPressure = value;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_ROLLRADIUSGYRATION:
                        loadCond.mRollRadiusOfGyration = value;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_SWBM:
                        loadCond.mStillWaterBM = value;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_TR:
                        loadCond.mTr = value;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_ASSESSMENTPOS:
                        loadCond.mAssessmentPos = value;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_CB_LC:
                        loadCond.mCB_LC = value;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_CORRLOAD_AFT:
                        loadCond.mCorLoadAft = value;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_CORRLOAD_FWD:
                        loadCond.mCorLoadFwd = value;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_CORRLOAD_MIDDLE:
                        loadCond.mCorLoadMid = value;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_FAT_PARTOFTIME:
                        loadCond.mFatiguePartOfTime = value;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_FECARGOMODEL_AFT:
                        loadCond.mFemExtAft = value;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_FECARGOMODEL_FWD:
                        loadCond.mFemExtFwd = value;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_HORZ_BENDMOM_ENDS:
                        loadCond.mBendMomEndHorz = value;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_VERT_BENDMOM_ENDS:
                        loadCond.mBendMomEndVert = value;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_DRAUGHT_AP:
                        loadCond.mTAft = value;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_DRAUGHT_FP:
                        loadCond.mTForward = value;
                        break;

                    case AttrLoadCondition.IDAD_LOADCOND_HEEL_ANGLE:
                        loadCond.mHeelAngle = value;
                        break;
                    case AttrLoadCondition.IDAD_LOADCOND_FE:
                        loadCond.mfe = value;
                        break;

                    default:
                        Trace.Assert(false, "LoadConditionDSF.SetDouble failed. Unknown attribute [" + attributeId.ToString() + "]. ");
                        // The 1 tells the caller that the id matched none of the twenty-one double
                        // columns and nothing was written.
                        retCode = 1;
                        break;
                }
            }
            catch (System.Data.StrongTypingException) { } // Ignore errors
            return retCode;
        }

        /// <summary>
        /// Gets long atribute for specified LoadCondition.
        /// </summary>
        /// <param name="loadCond">LoadCondition.</param>
        /// <param name="attributeId">Attribute Id.</param>
        /// <returns>Attribute value.</returns>
        public static int GetLong(CompAndLoadsDS.CLoadCondition loadCond, AttrLoadCondition attributeId)
        {
            // The result is a 32-bit int; 0 is returned for DBNull columns and for ids that reach
            // the default case.
            int val = 0;

            try
            {
                switch (attributeId)
                {
                    case AttrLoadCondition.IDAL_LOADCOND_SEAPRESSURE:
                        // mSeaPressure is the only column in this getter read through an explicit
                        // int cast; if the stored value is fractional, for example 2.7, the
                        // fraction is dropped and 2 is returned.
                        val = (int)loadCond.mSeaPressure;
                        break;

                    case AttrLoadCondition.IDAL_LOADCOND_PRESSURE_TYPE:
                        val = loadCond.mPressureType;
                        break;

                    case AttrLoadCondition.IDAL_LOADCOND_TYPE:
                        val = loadCond.mType;
                        break;

                    case AttrLoadCondition.IDAL_LOADCOND_DATAVERSION:
                        val = loadCond.mDataVersion;
                        break;

                    case AttrLoadCondition.IDAL_LOADCOND_ASSESSMENTPROCEDURE:
                        val = loadCond.mAssessmenProc;
                        break;

                    case AttrLoadCondition.IDAL_LOADCOND_FAT_NO:
                        val = loadCond.mFatigueNo;
                        break;

                    case AttrLoadCondition.IDAL_LOADCOND_FRAMEPOS_AFT:
                        val = loadCond.mFramePosAft;
                        break;

                    case AttrLoadCondition.IDAL_LOADCOND_FRAMEPOS_FWD:
                        val = loadCond.mFramePosFwd;
                        break;

                    case AttrLoadCondition.IDAL_LOADCOND_FRAMEPOS_MIDDLE:
                        val = loadCond.mFramePosMid;
                        break;

                    case AttrLoadCondition.IDAL_LOADCOND_LOADINGPATTERN:
                        val = loadCond.mLoadingPattern;
                        break;


                    // IDAL_LOADCOND_CONDITION reads the mLoadingType column, not a column named
                    // after the id.
                    case AttrLoadCondition.IDAL_LOADCOND_CONDITION:
                        val = loadCond.mLoadingType;
                        break;


                    default:
                        // For an unhandled id the assertion is reported and val remains 0.
                        Trace.Assert(false, "LoadConditionDSF.GetLong failed. Unknown attribute [" + attributeId.ToString() + "].");
                        break;
                }
            }
            catch (System.Data.StrongTypingException) { } // Ignore errors

            return val;
        }

        /// <summary>
        /// Sets long atribute for specified LoadCondition.
        /// </summary>
        /// <param name="loadCond">LoadCondition.</param>
        /// <param name="attributeId">Attribute Id.</param>
        /// <param name="value">Value to set.</param>
        /// <returns>0 For Success</returns>
        public static int SetLong(CompAndLoadsDS.CLoadCondition loadCond, AttrLoadCondition attributeId, int value)
        {
            // Returns 0 on success and 1 when the id is not one of the eleven handled below; the
            // eleven ids are the same ones GetLong reads.
            int retCode = 0;

            // Unlike the getters, there is no try block here, so any exception raised by a row
            // assignment reaches the caller.
            switch (attributeId)
            {
                case AttrLoadCondition.IDAL_LOADCOND_SEAPRESSURE:
                    // The int is assigned straight to mSeaPressure, the column that GetLong reads
                    // back through an explicit int cast.
                    loadCond.mSeaPressure = value;
                    break;

                case AttrLoadCondition.IDAL_LOADCOND_PRESSURE_TYPE:
                    loadCond.mPressureType = value;
                    break;

                case AttrLoadCondition.IDAL_LOADCOND_TYPE:
                    loadCond.mType = value;
                    break;

                case AttrLoadCondition.IDAL_LOADCOND_DATAVERSION:
                    // mDataVersion is one of the columns CopyLoadingConditionAttributes skips, so
                    // a copied condition keeps its own version unless this setter changes it
                    // explicitly.
                    loadCond.mDataVersion = value;
                    break;

                case AttrLoadCondition.IDAL_LOADCOND_ASSESSMENTPROCEDURE:
                    loadCond.mAssessmenProc = value;
                    break;

                case AttrLoadCondition.IDAL_LOADCOND_FAT_NO:
                    loadCond.mFatigueNo = value;
                    break;

                case AttrLoadCondition.IDAL_LOADCOND_FRAMEPOS_AFT:
                    loadCond.mFramePosAft = value;
                    break;

                case AttrLoadCondition.IDAL_LOADCOND_FRAMEPOS_FWD:
                    loadCond.mFramePosFwd = value;
                    break;

                case AttrLoadCondition.IDAL_LOADCOND_FRAMEPOS_MIDDLE:
                    loadCond.mFramePosMid = value;
                    break;

                case AttrLoadCondition.IDAL_LOADCOND_LOADINGPATTERN:
                    loadCond.mLoadingPattern = value;
                    break;

                case AttrLoadCondition.IDAL_LOADCOND_CONDITION:
                    loadCond.mLoadingType = value;
                    break;

                default:
                    // The message differs from the other setters, but the effect is the same: an
                    // assertion is reported and 1 is returned.
                    Trace.Assert(false, "LoadConditionDSF.SetLong as dynamic attribute failed. [" + attributeId.ToString() + "]. ");
                    retCode = 1;
                    break;
            }

            return retCode;
        }

        /// <summary>
        /// Gets string atribute for specified LoadCondition.
        /// </summary>
        /// <param name="loadCond">LoadCondition.</param>
        /// <param name="attributeId">Attribute Id.</param>
        /// <returns>Attribute value.</returns>
        public static string GetString(CompAndLoadsDS.CLoadCondition loadCond, AttrLoadCondition attributeId)
        {
            // An empty string, not null, is the fallback for DBNull columns and for ids that reach
            // the default case.
            string val = "";

            // The try turns the StrongTypingException thrown by a typed getter on a DBNull column
            // into the empty-string result.
            try
            {
                switch (attributeId)
                {
                    case AttrLoadCondition.IDAS_LOADCOND_DYNAMIC_CASE:
                        val = loadCond.mDynamicCase;
                        break;

                    case AttrLoadCondition.IDAS_LOADCOND_FAT_DESCRIPTION:
                        val = loadCond.mFatigueDescription;
                        break;

                    case AttrLoadCondition.IDAS_LOADCOND_LOADS_FILENAME:
                        val = loadCond.mLoadsFileName;
                        break;

                    case AttrLoadCondition.IDAS_LOADCOND_MODELID:
                        // IDAS_LOADCOND_MODELID reads the mAssemblyId column.
                        val = loadCond.mAssemblyId;
                        break;

                    case AttrLoadCondition.IDAS_LOADCOND_NAME:
                        val = loadCond.mName;
                        break;

                    case AttrLoadCondition.IDAS_LOADCOND_SWSF:
                        // The still-water shear force is held as a string column, whereas the
                        // still-water bending moment is read as a double in GetDouble; its curve
                        // is a separate string column below.
                        val = loadCond.mStillWaterSF;
                        break;

                    case AttrLoadCondition.IDAS_LOADCOND_AFT_PAR_MIDSHIP:
                        val = loadCond.mAftEndParMidship;
                        break;

                    case AttrLoadCondition.IDAS_LOADCOND_FORE_PAR_MIDSHIP:
                        val = loadCond.mForwEndParMidship;
                        break;

                    case AttrLoadCondition.IDAS_LOADCOND_STILL_WATER_BM_CURVE:
                        val = loadCond.mStillWaterBMCurve;
                        break;

                    // Database cross reference to OraCIBS
                    case AttrLoadCondition.IDAS_CIBS_COMP_CODE:
                        val = loadCond.mCibsComponentCode;
                        break;

                    case AttrLoadCondition.IDAS_CIBS_FUNC_CODE:
                        val = loadCond.mCibsFunctionCode;
                        break;

                    case AttrLoadCondition.IDAS_DBID:
                        // IDAS_DBID returns the row's C_OID, the same column GetLoadConditionByOID
                        // searches and DuplicateLoadingCondition parses as a Guid for child rows.
                        val = loadCond.C_OID;
                        break;

                    default:
                        // For an unhandled id the assertion is reported and the empty string is
                        // returned.
                        Trace.Assert(false, "LoadConditionDSF.GetString failed. Unknown attribute [" + attributeId.ToString() + "].");
                        break;
                }
            }
            catch (System.Data.StrongTypingException) { } // Ignore errors

            return val;
        }

        /// <summary>
        /// Sets string atribute for specified LoadCondition.
        /// </summary>
        /// <param name="loadCond">LoadCondition.</param>
        /// <param name="attributeId">Attribute Id.</param>
        /// <param name="value">Value to set.</param>
        /// <returns>0 For Success</returns>
        public static int SetString(CompAndLoadsDS.CLoadCondition loadCond, AttrLoadCondition attributeId, string value)
        {
            // The return code becomes 1 only in the default branch; the cases mirror GetString one
            // for one.
            int retCode = 0;

            switch (attributeId)
            {
                case AttrLoadCondition.IDAS_LOADCOND_DYNAMIC_CASE:
                    loadCond.mDynamicCase = value;
                    break;

                case AttrLoadCondition.IDAS_LOADCOND_FAT_DESCRIPTION:
                    loadCond.mFatigueDescription = value;
                    break;

                case AttrLoadCondition.IDAS_LOADCOND_LOADS_FILENAME:
                    loadCond.mLoadsFileName = value;
                    break;

                case AttrLoadCondition.IDAS_LOADCOND_MODELID:
                    loadCond.mAssemblyId = value;
                    break;

                case AttrLoadCondition.IDAS_LOADCOND_NAME:
                    loadCond.mName = value;
                    break;

                case AttrLoadCondition.IDAS_LOADCOND_SWSF:
                    loadCond.mStillWaterSF = value;
                    break;

                case AttrLoadCondition.IDAS_LOADCOND_AFT_PAR_MIDSHIP:
                    loadCond.mAftEndParMidship = value;
                    break;

                case AttrLoadCondition.IDAS_LOADCOND_FORE_PAR_MIDSHIP:
                    loadCond.mForwEndParMidship = value;
                    break;

                case AttrLoadCondition.IDAS_LOADCOND_STILL_WATER_BM_CURVE:
                    loadCond.mStillWaterBMCurve = value;
                    break;

                // Database cross reference to OraCIBS
                case AttrLoadCondition.IDAS_CIBS_COMP_CODE:
                    loadCond.mCibsComponentCode = value;
                    break;

                case AttrLoadCondition.IDAS_CIBS_FUNC_CODE:
                    loadCond.mCibsFunctionCode = value;
                    break;

                case AttrLoadCondition.IDAS_DBID:
                    // DuplicateLoadingCondition builds child rows from this value, and
                    // CopyLoadingConditionAttributes never copies it, so changing it changes the
                    // key other rows are created against.
                    loadCond.C_OID = value;
                    break;

                default:
                    Trace.Assert(false, "LoadConditionDSF.SetString failed. Unknown attribute [" + attributeId.ToString() + "]. ");
                    // The 1 tells the caller that nothing was written for this id.
                    retCode = 1;
                    break;
            }

            return retCode;
        }

        #endregion


        #region Other

        /// <summary>
        /// Finds LoadCondition in specified table.
        /// </summary>
        /// <param name="table">CLoadConditionDataTable.</param>
        /// <param name="name">Name for LoadCondition to find.</param>
        /// <returns>The found LoadCondition. null if not found.</returns>
        public static CompAndLoadsDS.CLoadCondition GetLoadConditionByName(CompAndLoadsDS.CLoadConditionDataTable table, string name)
        {
            // The search key is the mName column's name; the result of Misc.FindSingleRow is
            // reference-cast, so null passes through as null, while a row of another type would
            // throw InvalidCastException.
            return (CompAndLoadsDS.CLoadCondition)Misc.FindSingleRow(table, table.mNameColumn.ColumnName, name);
        }


        /// <summary>
        /// Gets LoadCondition with specified ID.
        /// </summary>
        /// <param name="table">LoadCondition table.</param>
        /// <param name="id">ID of the LoadCondition to find.</param>
        /// <returns>The found LoadCondition. null if not found.</returns>
        public static CompAndLoadsDS.CLoadCondition GetLoadConditionById(CompAndLoadsDS.CLoadConditionDataTable table, string id)
        {
            // This is the same lookup keyed on mId; mId is excluded from
            // CopyLoadingConditionAttributes, so a duplicate does not take over the source's id.
            return (CompAndLoadsDS.CLoadCondition)Misc.FindSingleRow(table, table.mIdColumn.ColumnName, id);
        }

        /// <summary>
        /// Gets LoadCondition with specified OID.
        /// </summary>
        /// <param name="table">LoadCondition table.</param>
        /// <param name="OID">OID of the LoadCondition to find.</param>
        /// <returns>The found LoadCondition. null if not found.</returns>
        public static CompAndLoadsDS.CLoadCondition GetLoadConditionByOID(CompAndLoadsDS.CLoadConditionDataTable table, string OID)
        {
            // The lookup is keyed on C_OID, the value that GetString returns for IDAS_DBID.
            return (CompAndLoadsDS.CLoadCondition)Misc.FindSingleRow(table, table.C_OIDColumn.ColumnName, OID);
        }

        /// <summary>
        /// Finds and returns all slave loading conditions for master loding condition
        /// </summary>
        /// <param name="table">table of loading conditions</param>
        /// <param name="masterOID">OID of the master loading condition</param>
        /// <returns>list of slave loading conditions of master</returns>
        public static List<CompAndLoadsDS.CLoadCondition> GetSlaveLoadingConditions(CompAndLoadsDS.CLoadConditionDataTable table, string masterOID)
        {
            // A list is always returned, empty when no row names masterOID as its master.
            List<CompAndLoadsDS.CLoadCondition> listSlaveLoadingCond = new List<CompAndLoadsDS.CLoadCondition>();
            // DataTable.Select() with no filter returns the current rows, so rows marked as
            // deleted are not visited.
            foreach (CompAndLoadsDS.CLoadCondition cond in table.Select())
            {
                // The null test must come first, because reading mMasterC_OID on a DBNull column
                // throws StrongTypingException; the == comparison is ordinal and case-sensitive,
                // so OIDs differing only in letter case do not match.
                if (!cond.IsmMasterC_OIDNull() && cond.mMasterC_OID == masterOID)
                {
                    listSlaveLoadingCond.Add(cond);
                }
            }
            return listSlaveLoadingCond;
        }

        /// <summary>
        /// Copies all loading condition attributes except the exception attributes
        /// from specified loading ctondition to the other loading condition.
        /// </summary>
        /// <param name="fromLoadCond">Source LoadCondition.</param>
        /// <param name="toLoadCond">Destination LoadCondition.</param>
        public static void CopyLoadingConditionAttributes(CompAndLoadsDS.CLoadCondition fromLoadCond, CompAndLoadsDS.CLoadCondition toLoadCond)
        {
            // Copies all CLoadCondition attributes - except for:
            // CLoadCondition_Id, mName, C_OID, mDataVersion, mId, mMOID

            if ((fromLoadCond == null) || (toLoadCond == null)) return;

            string id;
            // The loop walks the source row's table columns and uses each name as an index into
            // toLoadCond, so the destination must belong to a table with the same column names or
            // the indexer throws.
            for (int i = 0; i < fromLoadCond.Table.Columns.Count; i++)
            {
                id = fromLoadCond.Table.Columns[i].ColumnName;

                // The six excluded columns hold names, keys and the data version, which the
                // destination keeps. DBNull source values are also skipped, so the destination
                // keeps its existing value in those columns instead of being cleared.
                if ((id != "CLoadCondition_Id") &&
                    (id != "mName") &&
                    (id != "C_OID") &&
                    (id != "mDataVersion") &&
                    (id != "mId") &&
                    (id != "mMOID") &&
                    !fromLoadCond.IsNull(id))
                {
                    // mMasterC_OID is not excluded, so copying a slave condition also copies its
                    // master OID, and GetSlaveLoadingConditions will then return the copy as a
                    // slave of the same master.
                    toLoadCond[id] = fromLoadCond[id];
                }
            }
        }

        /// <summary>
        /// Duplicates a loading condition and all appropriate "childs".
        /// Note. Application handling is needed also.
        /// </summary>
        /// <param name="sourceLoadCond">Loading condition to duplicate.</param>
        /// <param name="csisDSCompAndLoads">The work CompAndLoadsDS.</param>
        /// <param name="vesselId">Vessel id.</param>
        /// <param name="dataVersion">Data version for the new copy.</param>
        /// <returns></returns>
        public static CompAndLoadsDS.CLoadCondition DuplicateLoadingCondition(CompAndLoadsDS.CLoadCondition sourceLoadCond, CompAndLoadsDS csisDSCompAndLoads, string vesselId, int dataVersion, string newName, GALDALOR.Nauticus.Hull.CsisModel.Interfaces.IHeavyUnitLoadSupportPoints heavyUnitDlg)
        {
            // A null source returns null before any row is created in the data set.
            if (sourceLoadCond == null)
                return null;

            // Create new load condition
            CompAndLoadsDS.CLoadCondition theNewLoadCond = csisCompAndLoadsDSF.CreateLoadCondition(csisDSCompAndLoads, Guid.NewGuid(), vesselId, sourceLoadCond.mType, newName, dataVersion);

            // The copy runs after CreateLoadCondition, so whatever creation stored in the six
            // excluded columns survives, while every non-null source column replaces what creation
            // set.
            CopyLoadingConditionAttributes(sourceLoadCond, theNewLoadCond);

            // CCompLoad
            CompAndLoadsDS.CCompLoad[] oldCompLoadArray = sourceLoadCond.GetCCompLoadRows();
            // An empty child array simply skips the loop; each child kind below follows the same
            // pattern of create first, linked to the new condition, then fill from the source.
            if (oldCompLoadArray != null)
            {
                // Compartment loads whose rCompartment does not resolve to a compartment in this
                // data set are left out of the duplicate rather than recreated.
                foreach (CompAndLoadsDS.CCompLoad source in oldCompLoadArray)
                {
                    // Note! Correlate must be made at VirtualDB level so skip loads without compartments
                    if (CompartmentsDSF.GetCompartmentByOID(csisDSCompAndLoads, source.rCompartment) != null)
                    {
                        // new Guid parses the string OIDs, so a C_OID or rCompartment that is not
                        // in GUID form throws FormatException and stops the duplication partway.
                        CompAndLoadsDS.CCompLoad theNewCompLoad = csisCompAndLoadsDSF.CreateCompLoad(csisDSCompAndLoads, Guid.NewGuid(), new Guid(theNewLoadCond.C_OID), new Guid(source.rCompartment));
                        // The attributes are copied onto the freshly created row, which already
                        // points to the new condition and the source's compartment.
                        CompartmentLoadsDSF.CopyCompartmentLoadAttributes(csisDSCompAndLoads, source, theNewCompLoad);
                    }
                }
            }

            // CHatchCoverLoad
            CompAndLoadsDS.CHatchCoverLoad[] oldHatchCoverLoadArray = sourceLoadCond.GetCHatchCoverLoadRows();
            if (oldHatchCoverLoadArray != null)
            {
                foreach (CompAndLoadsDS.CHatchCoverLoad source in oldHatchCoverLoadArray)
                {
                    // Hatch cover loads keep the source's hatch cover reference, parsed from
                    // rHatchCoverArr, but get a new OID and the new parent; unlike compartment
                    // loads, they are not filtered by whether that reference resolves.
                    CompAndLoadsDS.CHatchCoverLoad theNewHatchCoverLoad = csisCompAndLoadsDSF.CreateHatchCoverLoad(csisDSCompAndLoads, Guid.NewGuid(), new Guid(theNewLoadCond.C_OID), new Guid(source.rHatchCoverArr));
                    csisCompAndLoadsDSF.CopyHatchCoverLoadAttributes(csisDSCompAndLoads, source, theNewHatchCoverLoad);
                }
            }

            // CHatchCoverReactionForce
            CompAndLoadsDS.CHatchCoverReactionForceRow[] oldHatchCoverReactArray = sourceLoadCond.GetCHatchCoverReactionForceRows();
            if (oldHatchCoverReactArray != null)
            {
                foreach (CompAndLoadsDS.CHatchCoverReactionForceRow source in oldHatchCoverReactArray)
                {
                    // Reaction forces are created from the new condition's OID alone, as are the
                    // distributed, acceleration, sea-pressure and crane rows below.
                    CompAndLoadsDS.CHatchCoverReactionForceRow theNewHatchCoverReact = csisCompAndLoadsDSF.CreateHatchCoverReactionForce(csisDSCompAndLoads, new Guid(theNewLoadCond.C_OID));
                    csisCompAndLoadsDSF.CopyHatchCoverReactionForceAttributes(csisDSCompAndLoads, source, theNewHatchCoverReact);
                }
            }


            // CDistributedLoad
            CompAndLoadsDS.CDistributedLoadRow[] oldDeckLoadArray = sourceLoadCond.GetCDistributedLoadRows();
            if (oldDeckLoadArray != null)
            {
                foreach (CompAndLoadsDS.CDistributedLoadRow source in oldDeckLoadArray)
                {
                    CompAndLoadsDS.CDistributedLoadRow theNewDeckLoad = csisCompAndLoadsDSF.CreateDeckLoad(csisDSCompAndLoads, new Guid(theNewLoadCond.C_OID));
                    csisCompAndLoadsDSF.CopyDeckLoadAttributes(csisDSCompAndLoads, source, theNewDeckLoad);
                }
            }

            // CWheelLoad
            CompAndLoadsDS.CWheelLoadRow[] oldWheelLoadArray = sourceLoadCond.GetCWheelLoadRows();
            if (oldWheelLoadArray != null)
            {
                foreach (CompAndLoadsDS.CWheelLoadRow source in oldWheelLoadArray)
                {
                    // Each wheel load is created and filled first, because its application areas
                    // below are attached to this new row.
                    CompAndLoadsDS.CWheelLoadRow theNewWheelLoad = csisCompAndLoadsDSF.CreateWheelLoad(csisDSCompAndLoads, new Guid(theNewLoadCond.C_OID));
                    csisCompAndLoadsDSF.CopyWheelLoadAttributes(csisDSCompAndLoads, source, theNewWheelLoad);

                    // CWheelLoadApplicationArea
                    CompAndLoadsDS.CWheelLoadApplicationAreaRow[] oldWheelLoadApplAreaArray = source.GetCWheelLoadApplicationAreaRows();
                    if (oldWheelLoadApplAreaArray != null)
                    {
                        foreach (CompAndLoadsDS.CWheelLoadApplicationAreaRow sourceApplArea in oldWheelLoadApplAreaArray)
                        {
                            // Application areas are created against the new wheel-load row instead
                            // of an OID, so each source area ends up under the copy of its own
                            // wheel load.
                            CompAndLoadsDS.CWheelLoadApplicationAreaRow theNewWheelLoadApplArea = csisCompAndLoadsDSF.CreateWheelLoadApplicationArea(csisDSCompAndLoads, theNewWheelLoad);
                            csisCompAndLoadsDSF.CopyWheelLoadApplicationAreaAttributes(csisDSCompAndLoads, sourceApplArea, theNewWheelLoadApplArea);
                        }
                    }
                }
            }

            // Acc_Table
            CompAndLoadsDS.CAccelerationRow[] oldAccArray = sourceLoadCond.GetCAccelerationRows();
            if (oldAccArray != null)
            {
                foreach (CompAndLoadsDS.CAccelerationRow source in oldAccArray)
                {
                    CompAndLoadsDS.CAccelerationRow theNewAcc = csisCompAndLoadsDSF.CreateAcceleration(csisDSCompAndLoads, new Guid(theNewLoadCond.C_OID));
                    csisCompAndLoadsDSF.CopyAccelerationAttributes(csisDSCompAndLoads, source, theNewAcc);
                }
            }

            // Dynamic_Sea_pressure
            CompAndLoadsDS.CDynamicSeaPressureRow[] oldDynSeaPressArray = sourceLoadCond.GetCDynamicSeaPressureRows();
            if (oldDynSeaPressArray != null)
            {
                foreach (CompAndLoadsDS.CDynamicSeaPressureRow source in oldDynSeaPressArray)
                {
                    CompAndLoadsDS.CDynamicSeaPressureRow theNewDynSeaPress = csisCompAndLoadsDSF.CreateDynamicSeaPressure(csisDSCompAndLoads, new Guid(theNewLoadCond.C_OID));
                    csisCompAndLoadsDSF.CopyDynamicSeaPressureAttributes(csisDSCompAndLoads, source, theNewDynSeaPress);
                }
            }

            // Act only when the heavy unit dlg is existent (i.e. it is thought that it won't exist outside the heavy unit dlg)
            if (heavyUnitDlg != null)
            {
                // CPointLoad
                CompAndLoadsDS.CPointLoad[] oldPointLoadArray = sourceLoadCond.GetCPointLoadRows();
                // Several point loads can reach the same load object through their CPoint rows,
                // and HashSet.Add returns false for one already seen, so each load object is
                // copied once per duplication. DataRow does not override equality, so membership
                // is decided by row reference.
                HashSet<CompAndLoadsDS.CLoadObject> copiedLoadObjects = new HashSet<CompAndLoadsDS.CLoadObject>();
                // This loop creates no point-load rows itself: it copies only the load objects
                // behind them and hands support copying to heavyUnitDlg.
                foreach (CompAndLoadsDS.CPointLoad source in oldPointLoadArray)
                {
                    // Detached and deleted rows are skipped, because reading fields of a deleted
                    // DataRow throws DeletedRowInaccessibleException.
                    if (source.RowState != DataRowState.Detached && source.RowState != DataRowState.Deleted)
                    {

                        // The null-conditional chain yields null when a point load has no CPoint
                        // parent or its point has no load object, and such point loads are
                        // skipped.
                        CompAndLoadsDS.CLoadObject sourceLoadObj = source.CPoint?.CLoadObject;

                        if (sourceLoadObj != null && copiedLoadObjects.Add(sourceLoadObj))
                        {
                            // NewCLoadObject creates a detached row with the table's schema; the
                            // row joins the table only at AddCLoadObject below.
                            CompAndLoadsDS.CLoadObject newLoadObj = csisDSCompAndLoads.CLoadObjectTable.NewCLoadObject();
                            // A fresh Guid string gives the copy its own OID, distinct from the
                            // source load object's.
                            newLoadObj.C_OID = Guid.NewGuid().ToString();
                            newLoadObj.mRuleCode = sourceLoadCond.CLoadCondition_Id;


                            // Copy load object attributes to the new load object
                            if (!sourceLoadObj.IsmAssemblyIdNull()) newLoadObj.mAssemblyId = sourceLoadObj.mAssemblyId;
                            // Each column is copied only when set, because the typed getters throw
                            // StrongTypingException on DBNull; columns left unset keep the new
                            // row's defaults.
                            if (!sourceLoadObj.IsmMassNull()) newLoadObj.mMass = sourceLoadObj.mMass;
                            if (!sourceLoadObj.IsmXcogNull()) newLoadObj.mXcog = sourceLoadObj.mXcog;
                            if (!sourceLoadObj.IsmYcogNull()) newLoadObj.mYcog = sourceLoadObj.mYcog;
                            if (!sourceLoadObj.IsmZcogNull()) newLoadObj.mZcog = sourceLoadObj.mZcog;
                            // The row is added before the support copy, so heavyUnitDlg receives a
                            // load object that is already in CLoadObjectTable.
                            csisDSCompAndLoads.CLoadObjectTable.AddCLoadObject(newLoadObj);

                            // The interface implementation receives the data set, the new
                            // condition and both load objects, and copies the supports between
                            // them.
                            heavyUnitDlg.CopySupportsFromOldToNewLoadObject(csisDSCompAndLoads, theNewLoadCond, sourceLoadObj, newLoadObj);

                            // mName is assigned only after the supports are copied, separately
                            // from the attributes copied above.
                            newLoadObj.mName = sourceLoadObj.mName;
                        }

                    }
                }

            }


            // CCraneLoads
            CompAndLoadsDS.CCraneLoadsRow[] oldCraneLoadArray = sourceLoadCond.GetCCraneLoadsRows();
            if (oldCraneLoadArray != null)
            {
                foreach (CompAndLoadsDS.CCraneLoadsRow source in oldCraneLoadArray)
                {
                    // Crane loads are recreated last, after the optional point-load block, using
                    // the same create-then-copy pattern.
                    CompAndLoadsDS.CCraneLoadsRow theNewCraneLoad = csisCompAndLoadsDSF.CreateCraneLoad(csisDSCompAndLoads, new Guid(theNewLoadCond.C_OID));
                    csisCompAndLoadsDSF.CopyCraneLoadAttributes(csisDSCompAndLoads, source, theNewCraneLoad);
                }
            }



            // The new condition is returned whether or not any child rows were copied.
            return theNewLoadCond;
        }

        /// <summary>
        /// Finds the load condition Id for a specified load object.
        /// </summary>
        /// <param name="loadObj">LoadObject.</param>
        /// <returns>LoadCondition Id.</returns>
        public static string GetLoadCondIdForLoadObject(CompAndLoadsDS.CLoadObject loadObj)
        {
            // The empty string is returned when the object has no points, the first point has no
            // point loads, that load has no parent condition, or the condition's C_OID is DBNull.
            string val = "";
            // The typed child-row getter returns the related CPoint rows, as an empty array when
            // there are none, which the Length test below relies on.
            CompAndLoadsDS.CPoint[] cPoints = loadObj.GetCPointRows();
            // Only the first point and its first point load are examined, so if other points
            // belonged to different conditions, only the first one's OID would be returned.
            if (cPoints.Length > 0)
            {
                // Find appropriate load condition id
                CompAndLoadsDS.CPointLoad[] cPointLoads = cPoints[0].GetCPointLoadRows();
                if (cPointLoads.Length > 0)
                {
                    // CLoadCondition is the typed parent-row property, and it is null when the
                    // point load has no matching parent row.
                    if (cPointLoads[0].CLoadCondition != null)
                    {
                        // IsC_OIDNull is tested first, to avoid the StrongTypingException the
                        // typed C_OID getter throws on DBNull.
                        if (!cPointLoads[0].CLoadCondition.IsC_OIDNull()) val = cPointLoads[0].CLoadCondition.C_OID;
                    }
                }
            }

            return val;
        }

        #endregion

    }
}
