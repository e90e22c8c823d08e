/*
 * Reads, writes, looks up, copies and deletes compartment-load data held in a typed CompAndLoadsDS
 * dataset. Each load row (CCompLoad) sits under a load condition, names a compartment, and keeps
 * most numeric and text values in a child attribute row (CCompLoadAttr). Load conditions are found
 * either by analysis type among rows flagged as comp-load input, or by an id built from a fixed
 * prefix plus AnalysisType.ShortText; per-compartment counts and indexed lookups then walk that
 * condition's child loads. The generic getters and setters dispatch on an AttrCompLoad id and
 * first call CCompLoadAttr with creation enabled, so even a read can add an attribute row to the
 * dataset, while the GetCSISCompartmentLoad* readers use the first existing attribute row only and
 * fall back to 0 or an empty string. Copying duplicates, and deletion removes, a load's container
 * arrangement along with the load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Data;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
    /// <summary>
    /// Holds no state; every method takes the dataset or rows it works on, and
    /// CountCompartmentLoads is the only instance method.
    /// </summary>
    public class CompartmentLoadsDSF
    {
        /// <summary>
        /// Marks every row of CCompLoadTable active and returns how many rows it changed; rows that
        /// are already true are left untouched and not counted. Example: three loads with mIsActive
        /// null, false and true give a return of 2, and all three end up true.
        /// </summary>
        public static int SetAllCompLoadActive(CompAndLoadsDS ds)
        {
            int nRet = 0;

            foreach (CompAndLoadsDS.CCompLoad csisCompLoad in ds.CCompLoadTable)
            {
                //----------------------------------------------------------------------------
                // Set all comp load active		
                //----------------------------------------------------------------------------
                if (csisCompLoad.IsmIsActiveNull() || csisCompLoad.mIsActive == false)
                {
                    csisCompLoad.mIsActive = true;
                    nRet++;
                }
            }

            return nRet;
        }

        /// <summary>
        /// Creates an attribute row in the same dataset as the load, links it to the load as its
        /// parent and adds it to the table. It does not check whether the load already has an
        /// attribute row, so callers that want at most one should go through
        /// CCompLoadAttr(compLoad, true).
        /// </summary>
        public static CompAndLoadsDS.CCompLoadAttr NewCCompLoadAttr(CompAndLoadsDS.CCompLoad compLoad)
        {
            // Create
            CompAndLoadsDS.CCompLoadAttr compLoadAttr = ((CompAndLoadsDS)compLoad.Table.DataSet).CCompLoadAttrTable.NewCCompLoadAttr();
            // The parent is set before AddCCompLoadAttr, so the row enters the table already
            // related and GetCCompLoadAttrRows on the load finds it straight after this call.
            compLoadAttr.CCompLoad = compLoad;
            ((CompAndLoadsDS)compLoad.Table.DataSet).CCompLoadAttrTable.AddCCompLoadAttr(compLoadAttr);

            return compLoadAttr;
        }

        /// <summary>
        /// Lookup only: returns null, and never creates a row, when the load has no attribute row.
        /// </summary>
        public static CompAndLoadsDS.CCompLoadAttr CCompLoadAttr(CompAndLoadsDS.CCompLoad compLoad)
        {
            return CCompLoadAttr(compLoad, false);
        }

        /// <summary>
        /// Returns the first child attribute row; any further rows are ignored by this method and
        /// by every caller that goes through it. With createNewIfNoneExist true, a missing row is
        /// created through NewCCompLoadAttr, so the result is not null.
        /// </summary>
        public static CompAndLoadsDS.CCompLoadAttr CCompLoadAttr(CompAndLoadsDS.CCompLoad compLoad, bool createNewIfNoneExist)
        {
            CompAndLoadsDS.CCompLoadAttr[] rows = compLoad.GetCCompLoadAttrRows();
            if (rows.Length > 0)
            {
                return rows[0];
            }
            else if (createNewIfNoneExist)
            {
                return NewCCompLoadAttr(compLoad);
            }
            // Reached only when the load has no attribute rows and creation was not requested.
            return null;
        }

        /// <summary>
        /// Finds the load condition used as comp-load input for an analysis type. It returns the
        /// first row in table order that is neither detached nor deleted, has mIsCompLoadInput true
        /// and has mAnalysisType equal to the enum's integer value. Rows with a null flag or a null
        /// type are skipped, and null is returned when nothing matches.
        /// </summary>
        public static CompAndLoadsDS.CLoadCondition
            CLoadCondition(CompAndLoadsDS ds, AnalysisTypeEnum type)
        {

            for (int i = 0; i < ds.CLoadConditionTable.Count; i++)
            {
                CompAndLoadsDS.CLoadCondition dataRow = ds.CLoadConditionTable[i];

                // Deleted rows are skipped before any column is read, since a deleted DataRow
                // throws when its current values are accessed.
                if (dataRow.RowState != DataRowState.Detached &&
                    dataRow.RowState != DataRowState.Deleted)
                {
                    // The null check runs before the typed getter so that a DBNull flag never
                    // raises StrongTypingException.
                    if (!dataRow.IsmIsCompLoadInputNull() && dataRow.mIsCompLoadInput)
                    {
                        if (dataRow.IsmAnalysisTypeNull() == false)
                        {
                            // If several rows qualify for the same type, only the earliest one in
                            // table order is ever returned.
                            if (dataRow.mAnalysisType == (int)type)
                                return dataRow;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Looks up the condition whose mId is "Homogenious" followed by
        /// AnalysisType.ShortText(type). The prefix spelling is part of the key and must match the
        /// stored ids exactly.
        /// </summary>
        public static CompAndLoadsDS.CLoadCondition GetHomogeniousLoadCondition(CompAndLoadsDS ds, AnalysisTypeEnum type)
        {
            string Homogenious = "Homogenious" + AnalysisType.ShortText(type);
            return CLoadCondition(ds, Homogenious);
        }

        /// <summary>
        /// Uses the same id scheme as GetHomogeniousLoadCondition, with the prefix "Alternate".
        /// </summary>
        public static CompAndLoadsDS.CLoadCondition GetAlternateLoadCondition(CompAndLoadsDS ds, AnalysisTypeEnum type)
        {
            string alternate = "Alternate" + AnalysisType.ShortText(type);
            return CLoadCondition(ds, alternate);
        }

        /// <summary>
        /// Uses the same id scheme, with the prefix "Ballast".
        /// </summary>
        public static CompAndLoadsDS.CLoadCondition GetBallastLoadCondition(CompAndLoadsDS ds, AnalysisTypeEnum type)
        {
            string BallastStr = "Ballast" + AnalysisType.ShortText(type);
            return CLoadCondition(ds, BallastStr);
        }

        /// <summary>
        /// Uses the same id scheme, with the prefix "HeavyBallast".
        /// </summary>
        public static CompAndLoadsDS.CLoadCondition GetHeavyBallastLoadCondition(CompAndLoadsDS ds, AnalysisTypeEnum type)
        {
            String heavyBallast = "HeavyBallast" + AnalysisType.ShortText(type);
            return CLoadCondition(ds, heavyBallast);
        }

        /// <summary>
        /// Uses the same id scheme, with the prefix "FullLoad".
        /// </summary>
        public static CompAndLoadsDS.CLoadCondition GetFullLoadCondition(CompAndLoadsDS ds, AnalysisTypeEnum type)
        {
            string FullLoadStr = "FullLoad" + AnalysisType.ShortText(type);
            return CLoadCondition(ds, FullLoadStr);
        }

        /// <summary>
        /// Returns the first load condition whose mId equals id, or null. The comparison is ordinal
        /// and case-sensitive. Unlike the analysis-type overload, this one checks neither row state
        /// nor the comp-load input flag, so any row with a matching id qualifies.
        /// </summary>
        public static CompAndLoadsDS.CLoadCondition CLoadCondition(CompAndLoadsDS ds, String id)
        {
            for (int i = 0; i < ds.CLoadConditionTable.Count; i++)
            {
                CompAndLoadsDS.CLoadCondition dataRow = ds.CLoadConditionTable[i];
                // Rows with a null mId are passed over rather than read, because reading them
                // would throw StrongTypingException.
                if (!dataRow.IsmIdNull())
                {
                    if (dataRow.mId == id)
                        return dataRow;
                }
            }
            return null;
        }

        /// <summary>
        /// Counts the loads of one compartment under the input condition for the given analysis
        /// type. A compartment without an OID cannot be matched and yields 0.
        /// </summary>
        public static int CountCompLoads(CompAndLoadsDS ds, CompAndLoadsDS.CCompartment comp, AnalysisTypeEnum type)
        {
            if (comp.IsC_OIDNull())
                return 0;

            return CountCompLoads(ds, comp.C_OID, type);
        }

        /// <summary>
        /// Compares rComp with each load's rCompartment by string equality, and returns 0 when no
        /// input condition exists for the type.
        /// </summary>
        public static int CountCompLoads(CompAndLoadsDS ds, string rComp, AnalysisTypeEnum type)
        {
            int nRet = 0;
            CompAndLoadsDS.CLoadCondition csisLoadCondition = CLoadCondition(ds, type);
            if (csisLoadCondition == null)
                return nRet;

            // Only the children of the single condition picked by CLoadCondition(ds, type) are
            // counted, not loads under other conditions that share the type.
            foreach (CompAndLoadsDS.CCompLoad csisCompLoad in csisLoadCondition.GetCCompLoadRows())
            {
                if (csisCompLoad.rCompartment == rComp)
                    nRet++;
            }
            return nRet;
        }

        /// <summary>
        /// Overload keyed by the compartment row; it passes comp.C_OID straight through.
        /// </summary>
        public static CompAndLoadsDS.CCompLoad GetCompLoad(CompAndLoadsDS ds,
                                        CompAndLoadsDS.CCompartment comp, AnalysisTypeEnum type, int index)
        {
            return GetCompLoad(ds, comp.C_OID, type, index);
        }

        /// <summary>
        /// Returns the index-th load (zero-based) of compartment rComp in the input condition for
        /// the type, counting only that compartment's loads in GetCCompLoadRows order. Example:
        /// children for compartments A, B, A with rComp A and index 1 skip the first A, pass B
        /// without counting it, and return the third row. Index 2, or any negative index, returns
        /// null.
        /// </summary>
        public static CompAndLoadsDS.CCompLoad GetCompLoad(CompAndLoadsDS ds,
                                        string rComp, AnalysisTypeEnum type, int index)
        {
            int nRet = 0;
            CompAndLoadsDS.CLoadCondition csisLoadCondition = CLoadCondition(ds, type);
            if (csisLoadCondition == null)
                return null;

            foreach (CompAndLoadsDS.CCompLoad csisCompLoad in csisLoadCondition.GetCCompLoadRows())
            {
                if (csisCompLoad.rCompartment == rComp)
                {
                    // nRet holds the number of matches seen so far, so it is compared before it is
                    // incremented. Calling this with i from 0 to CountCompLoads − 1 visits every
                    // match once.
                    if (nRet == index)
                        return csisCompLoad;
                    nRet++;
                }
            }
            // Reached when the index is past the last match, or when the compartment has no loads
            // in this condition.
            return null;
        }

        /// <summary>
        /// Finds the load whose mId column equals id, delegating to Misc.FindSingleRow. The column
        /// name comes from the typed column, so it stays in step with the schema.
        /// </summary>
        public static CompAndLoadsDS.CCompLoad GetCompLoadById(CompAndLoadsDS ds, string id)
        {
            return (CompAndLoadsDS.CCompLoad)Misc.FindSingleRow(ds.CCompLoadTable,
                ds.CCompLoadTable.mIdColumn.ColumnName, id);

        }


        /// <summary>
        /// Same lookup as GetCompLoadById, but matched on the C_OID column.
        /// </summary>
        public static CompAndLoadsDS.CCompLoad GetCompLoadByOID(CompAndLoadsDS ds, string oid)
        {
            return (CompAndLoadsDS.CCompLoad)Misc.FindSingleRow(ds.CCompLoadTable,
                ds.CCompLoadTable.C_OIDColumn.ColumnName, oid);

        }


        /// <summary>
        /// Counts the loads of comp across every condition that is flagged as comp-load input and
        /// has a non-null, non-zero analysis type, so unlike CountCompLoads it sums over all
        /// analysis types. Example: two such conditions holding 2 and 1 loads of comp give 3, and a
        /// flagged condition with mAnalysisType 0 contributes nothing.
        /// </summary>
        public int CountCompartmentLoads(CompAndLoadsDS ds, CompAndLoadsDS.CCompartment comp)
        {
            int nRet = 0;
            for (int i = 0; i < ds.CLoadConditionTable.Count; i++)
            {
                CompAndLoadsDS.CLoadCondition dataRow = ds.CLoadConditionTable[i];

                if (dataRow.IsmIsCompLoadInputNull() == false && dataRow.mIsCompLoadInput)
                {
                    if (dataRow.IsmAnalysisTypeNull() == false)
                    {
                        if (dataRow.mAnalysisType != 0)
                        {
                            CompAndLoadsDS.CCompLoad[] csisComprLoadRows = dataRow.GetCCompLoadRows();
                            for (int j = 0; j < csisComprLoadRows.Length; j++)
                            {
                                if (csisComprLoadRows[j].rCompartment == comp.C_OID)
                                    nRet++;
                            }
                        }
                    }
                }
            }
            return nRet;
        }

        /// <summary>
        /// For the input condition of the given type, copies each load's rCompartment into its
        /// first attribute row's rCompBinding, so that the attribute row records the compartment it
        /// is bound to. Returns quietly when no such condition exists, and loads with a null
        /// rCompartment keep their current binding.
        /// </summary>
        public static void UpdateCompLoadsAttrBinding(CompAndLoadsDS ds, AnalysisTypeEnum type)
        {
            CompAndLoadsDS.CLoadCondition csisLoadCondition = CLoadCondition(ds, type);
            if (csisLoadCondition == null)
                return;

            foreach (CompAndLoadsDS.CCompLoad csisCompLoad in csisLoadCondition.GetCCompLoadRows())
            {
                if (csisCompLoad != null)
                {
                    // Only the first attribute row of each load is touched.
                    CompAndLoadsDS.CCompLoadAttr csisCompLoadAttr = csisCompLoad.GetCCompLoadAttrRows()[0];
                    if (csisCompLoadAttr != null)
                    {
                        if (csisCompLoad.IsrCompartmentNull() == false)
                        {
                            // The value is assigned only when the binding is null or differs, so
                            // rows whose binding already matches are not written.
                            if (csisCompLoadAttr.IsrCompBindingNull() || csisCompLoadAttr.rCompBinding != csisCompLoad.rCompartment)
                            {
                                csisCompLoadAttr.rCompBinding = csisCompLoad.rCompartment;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a boolean attribute by id: ISACTIVE comes from the load row and KEY_COIL from
        /// the attribute row. A DBNull value raises StrongTypingException, which is caught so the
        /// result stays false. An unknown id triggers the Trace.Assert and also returns false.
        /// </summary>
        public static bool GetBool(CompAndLoadsDS.CCompLoad compLoad, AttrCompLoad attributeId)
        {
            bool ret = false;
            // With creation enabled, this call adds an attribute row to the dataset whenever the
            // load lacks one, even though this method only reads.
            CompAndLoadsDS.CCompLoadAttr compAttr = CCompLoadAttr(compLoad, true);

            if (compLoad != null)          // Mandatory
            {
                // The try covers only the typed-column reads, whose DBNull case surfaces as
                // StrongTypingException.
                try
                {
                    switch (attributeId)
                    {
                        //----------------------------------------------------------------------
                        // BASIC BOOL ATTRIBUTES
                        //----------------------------------------------------------------------

                        case AttrCompLoad.IDAB_COMPLOAD_ISACTIVE:
                            {
                                ret = compLoad.mIsActive;
                            }
                            break;

                        case AttrCompLoad.IDAB_COMPLOAD_KEY_COIL:
                            {
                                ret = compAttr.mKeyCoil;
                            }
                            break;

                        default:
                            {
                                // Trace.Assert(false, …) always fails and reports the message
                                // through the registered trace listeners; execution then continues
                                // with ret unchanged.
                                Trace.Assert(false, "CompAndLoads.GetBool failed. Unknown attribute [" + attributeId.ToString() + "].");
                            }
                            break;
                    }
                }
                catch (StrongTypingException)
                {
                }
            }

            return ret;
        }

        /// <summary>
        /// Writes a boolean attribute and returns 0, or 1 for an id with no case. The attribute row
        /// is created first if missing, so KEY_COIL can always be written. There is no try here, so
        /// any exception from a column setter reaches the caller.
        /// </summary>
        public static int SetBool(CompAndLoadsDS.CCompLoad compLoad, AttrCompLoad attributeId, bool value)
        {
            int ret = 0;
            CompAndLoadsDS.CCompLoadAttr compAttr = CCompLoadAttr(compLoad, true);

            if (compLoad != null)          // Mandatory
            {
                switch (attributeId)
                {
                    //--------------------------------------------------------------------------
                    // BASIC BOOL ATTRIBUTES
                    //--------------------------------------------------------------------------

                    case AttrCompLoad.IDAB_COMPLOAD_ISACTIVE:
                        {
                            compLoad.mIsActive = value;
                        }
                        break;

                    case AttrCompLoad.IDAB_COMPLOAD_KEY_COIL:
                        {
                            compAttr.mKeyCoil = value;
                        }
                        break;

                    default:
                        {
                            Trace.Assert(false, "CompAndLoads.SetBool failed. Unknown attribute [" + attributeId.ToString() + "]. ");
                            // Returning 1 lets callers detect the unknown id from the return value
                            // alone, whatever the trace listeners do with the assert.
                            ret = 1;
                        }
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns one double attribute by id, read unscaled from the attribute row. The exception
        /// is PRESSURE_VALVE_SETTING_S, which goes through GetPressureValveSettingS and its
        /// compartment fallback. A DBNull column ends in a caught StrongTypingException and returns
        /// 0.0, as does an unknown id after the assert.
        /// </summary>
        public static double GetDouble(CompAndLoadsDS.CCompLoad compLoad, AttrCompLoad attributeId)
        {
            double ret = 0.0;
            CompAndLoadsDS.CCompLoadAttr compAttr = CCompLoadAttr(compLoad, true);

            try
            {
                switch (attributeId)
                {
                    //----------------------------------------------------------------------
                    // BASIC DOUBLE ATTRIBUTES
                    //----------------------------------------------------------------------

                    case AttrCompLoad.IDAD_COMPLOAD_ANGLE_OF_REPOSE:
                        {
                            ret = compAttr.mAngleOfRepose;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_BULK_CARGO_MASS:
                        {
                            ret = compAttr.mBulkCargoMass;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_DBLBOTT_STRESS_BOTTOM:
                        {
                            ret = compAttr.mDblBottomStressBottom;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_DBLBOTT_STRESS_INNER:
                        {
                            ret = compAttr.mDblBottomStressInner;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_DENSITY_STOW_RATE:
                        {
                            ret = compAttr.mDensityStowageRate;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_FILLHEIGHT_TOPHATCH:
                        {
                            ret = compAttr.mFillingHeightTopOfHatch;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_PERMEABILITY:
                        {
                            ret = compAttr.mPermeability;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_STILLWATER_BENDING_MOM:
                        {
                            ret = compAttr.mStillWaterBendMom;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_XCOG:
                        {
                            ret = compAttr.mCompLoadXcog;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_YCOG:
                        {
                            ret = compAttr.mCompLoadYcog;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_YFS:
                        {
                            ret = compAttr.mCompLoadYfs;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_ZCOG:
                        {
                            ret = compAttr.mCompLoadZcog;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_DENSITY_MAX:
                        {
                            ret = compAttr.mDensityMax;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_DENSITY_FATIGUE:
                        {
                            ret = compAttr.mDensityFatigue;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_STATIC_OVERPRESSURE_SD:
                        {
                            ret = compAttr.mStaticOverpressureSD;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_PRESSURE_VALVE_SETTING_S:
                        {
                            // This is the only case that does not read a single column: it may
                            // return the compartment geometry's mOverPressurePO instead of a value
                            // stored on the load.
                            ret = GetPressureValveSettingS(compLoad);
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_ROLL_RADIUS_OF_GYRATION:
                        {
                            ret = compAttr.mRollRadiusOfGyration;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_ROLL_PERIOD:
                        {
                            ret = compAttr.mRollPeriod;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_METACENTRIC_HEIGHT:
                        {
                            ret = compAttr.mMetacentricHeight;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_COIL_LENGTH:
                        {
                            ret = compAttr.mCoilLength;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_BREADTH_OF_DUNNAGE:
                        {
                            ret = compAttr.mBreadthOfDunnage;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_NO_OF_TIERS:
                        {
                            ret = compAttr.mNoOfTiers;
                        }
                        break;

                    default:
                        {
                            Trace.Assert(false, "CompAndLoads.GetDouble failed. Unknown attribute [" + attributeId.ToString() + "].");
                        }
                        break;
                }
            }
            catch (StrongTypingException)
            {
            }

            return ret;
        }

        /// <summary>
        /// Retrieves the Pressure Valve Setting S from Comp Load.
        /// If the Pressure Valve Setting S is not found there, falls back to looking it up in the compartment’s Geometry
        /// </summary>
        /// <param name="compLoad">The compartment load</param>
        /// <returns>The PVS at S</returns>
        private static double GetPressureValveSettingS(CompAndLoadsDS.CCompLoad compLoad)
        {
            // Both guards return 0.0, the same value as when neither the load nor the geometry
            // holds a setting, so callers cannot tell these cases apart.
            if (compLoad == null)
            {
                return 0.0;
            }

            // A load without an attribute row gets one added here. Its setting is then null, so
            // the geometry fallback below applies.
            CompAndLoadsDS.CCompLoadAttr compAttr = CCompLoadAttr(compLoad, true);
            if (compAttr == null)
            {
                return 0.0;
            }

            double result = 0.0;

            // A value stored on the load always wins, even 0; the geometry is consulted only when
            // the column is DBNull. Example: a stored 0.0 returns 0.0 even if the geometry holds
            // 0.25, while DBNull with geometry 0.25 returns 0.25.
            if (!compAttr.IsmPressureValveSettingSNull())
            {
                result = compAttr.mPressureValveSettingS;
            }
            else
            {
                // The compartment is looked up by rCompartment in the load's own dataset, so the
                // Table and DataSet checks must both pass before the cast.
                if (!compLoad.IsrCompartmentNull() && compLoad.Table != null && compLoad.Table.DataSet != null)
                {
                    CompAndLoadsDS.CCompartment csisComp = CompartmentsDSF.GetCompartmentByOID((CompAndLoadsDS)compLoad.Table.DataSet, compLoad.rCompartment);
                    if (csisComp != null)
                    {
                        CompAndLoadsDS.CCompGeometryAttr[] geomAttributes = csisComp.GetCCompGeometryAttrRows();
                        if (geomAttributes != null && geomAttributes.Length > 0)
                        {
                            // Only the first geometry attribute row is read, and a null
                            // mOverPressurePO leaves the result at 0.0.
                            CompAndLoadsDS.CCompGeometryAttr compGeometryAttr = geomAttributes[0];
                            if (!compGeometryAttr.IsmOverPressurePONull())
                            {
                                result = compGeometryAttr.mOverPressurePO;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Writes one double attribute into the attribute row, creating the row first if needed,
        /// and returns 0, or 1 for an id with no case. Unlike GetDouble, PRESSURE_VALVE_SETTING_S
        /// is stored directly on the attribute row. After such a write, the compartment geometry
        /// fallback no longer applies to that load.
        /// </summary>
        public static int SetDouble(CompAndLoadsDS.CCompLoad compLoad, AttrCompLoad attributeId, double value)
        {
            int ret = 0;
            CompAndLoadsDS.CCompLoadAttr compAttr = CCompLoadAttr(compLoad, true);

            try
            {
                switch (attributeId)
                {
                    //----------------------------------------------------------------------
                    // BASIC DOUBLE ATTRIBUTES
                    //----------------------------------------------------------------------

                    case AttrCompLoad.IDAD_COMPLOAD_ANGLE_OF_REPOSE:
                        {
                            compAttr.mAngleOfRepose = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_BULK_CARGO_MASS:
                        {
                            compAttr.mBulkCargoMass = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_DBLBOTT_STRESS_BOTTOM:
                        {
                            compAttr.mDblBottomStressBottom = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_DBLBOTT_STRESS_INNER:
                        {
                            compAttr.mDblBottomStressInner = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_DENSITY_STOW_RATE:
                        {
                            compAttr.mDensityStowageRate = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_FILLHEIGHT_TOPHATCH:
                        {
                            compAttr.mFillingHeightTopOfHatch = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_PERMEABILITY:
                        {
                            compAttr.mPermeability = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_STILLWATER_BENDING_MOM:
                        {
                            compAttr.mStillWaterBendMom = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_XCOG:
                        {
                            compAttr.mCompLoadXcog = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_YCOG:
                        {
                            compAttr.mCompLoadYcog = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_YFS:
                        {
                            compAttr.mCompLoadYfs = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_ZCOG:
                        {
                            compAttr.mCompLoadZcog = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_DENSITY_MAX:
                        {
                            compAttr.mDensityMax = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_DENSITY_FATIGUE:
                        {
                            compAttr.mDensityFatigue = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_STATIC_OVERPRESSURE_SD:
                        {
                            compAttr.mStaticOverpressureSD = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_PRESSURE_VALVE_SETTING_S:
                        {
                            compAttr.mPressureValveSettingS = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_ROLL_RADIUS_OF_GYRATION:
                        {
                            compAttr.mRollRadiusOfGyration = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_ROLL_PERIOD:
                        {
                            compAttr.mRollPeriod = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_METACENTRIC_HEIGHT:
                        {
                            compAttr.mMetacentricHeight = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_COIL_LENGTH:
                        {
                            compAttr.mCoilLength = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_BREADTH_OF_DUNNAGE:
                        {
                            compAttr.mBreadthOfDunnage = value;
                        }
                        break;
                    case AttrCompLoad.IDAD_COMPLOAD_NO_OF_TIERS:
                        {
                            compAttr.mNoOfTiers = value;
                        }
                        break;

                    default:
                        {
                            // The row is left unchanged, and the 1 returned below is the caller's
                            // signal that the id has no case here.
                            Trace.Assert(false, "CompAndLoads.SetDouble failed. Unknown attribute [" + attributeId.ToString() + "]. ");
                            ret = 1;
                        }
                        break;
                }
            }
            catch (StrongTypingException)
            {
            }

            return ret;
        }

        /// <summary>
        /// Returns an integer attribute by id. TYPE, NO_OF_DUNNAGES and DYNAMIC_ACC come from the
        /// attribute row, while ANALYSISTYPE, DATAVERSION and RULECODE come from the load row.
        /// DBNull values and unknown ids both give 0.
        /// </summary>
        public static int GetLong(CompAndLoadsDS.CCompLoad compLoad, AttrCompLoad attributeId)
        {
            int ret = 0;
            CompAndLoadsDS.CCompLoadAttr compAttr = CCompLoadAttr(compLoad, true);

            try
            {
                switch (attributeId)
                {
                    case AttrCompLoad.IDAL_COMPLOAD_TYPE:
                        {
                            ret = compAttr.mCompLoadType;
                        }
                        break;

                    case AttrCompLoad.IDAL_COMPLOAD_ANALYSISTYPE:
                        {
                            ret = compLoad.mAnalysisType;
                        }
                        break;

                    case AttrCompLoad.IDAL_COMPLOAD_DATAVERSION:
                        {
                            ret = compLoad.mDataVersion;
                        }
                        break;

                    case AttrCompLoad.IDAL_COMPLOAD_RULECODE:
                        {
                            ret = compLoad.mRuleCode;
                        }
                        break;

                    case AttrCompLoad.IDAL_COMPLOAD_NO_OF_DUNNAGES:
                        {
                            ret = compAttr.mNoOfDunnages;
                        }
                        break;

                    case AttrCompLoad.IDAL_COMPLOAD_DYNAMIC_ACC:
                        {
                            ret = compAttr.mDynamicAcc;
                        }
                        break;

                    default:
                        {
                            Trace.Assert(false, "CompAndLoads.GetLong failed. Unknown attribute [" + attributeId.ToString() + "].");
                        }
                        break;
                }
            }
            catch (StrongTypingException)
            {
            }
            return ret;
        }

        /// <summary>
        /// Integer counterpart of GetLong, without a try block, so a setter exception reaches the
        /// caller. IDAL_COMPLOAD_RULECODE has no case here, so writing it fires the assert and
        /// returns 1 without changing the row.
        /// </summary>
        public static int SetLong(CompAndLoadsDS.CCompLoad compLoad, AttrCompLoad attributeId, int value)
        {
            int ret = 0;
            CompAndLoadsDS.CCompLoadAttr compAttr = CCompLoadAttr(compLoad, true);

            switch (attributeId)
            {
                case AttrCompLoad.IDAL_COMPLOAD_TYPE:
                    {
                        compAttr.mCompLoadType = value;
                    }
                    break;

                case AttrCompLoad.IDAL_COMPLOAD_ANALYSISTYPE:
                    {
                        compLoad.mAnalysisType = value;
                    }
                    break;

                case AttrCompLoad.IDAL_COMPLOAD_DATAVERSION:
                    {
                        compLoad.mDataVersion = value;
                    }
                    break;

                case AttrCompLoad.IDAL_COMPLOAD_NO_OF_DUNNAGES:
                    {
                        compAttr.mNoOfDunnages = value;
                    }
                    break;

                case AttrCompLoad.IDAL_COMPLOAD_DYNAMIC_ACC:
                    {
                        compAttr.mDynamicAcc = value;
                    }
                    break;

                default:
                    {
                        Trace.Assert(false, "CompAndLoads.SetLong as dynamic attribute failed. [" + attributeId.ToString() + "]. ");
                        ret = 1;
                    }
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Returns a string attribute by id: the compartment reference and C_OID from the load, the
        /// container bay and arrangement references from the attribute row, or the parent load
        /// condition's C_OID. Any exception is swallowed and "" is returned, including the
        /// NullReferenceException raised for a load without a parent condition.
        /// </summary>
        public static string GetString(CompAndLoadsDS.CCompLoad compLoad, AttrCompLoad attributeId)
        {
            string ret = "";
            CompAndLoadsDS.CCompLoadAttr compAttr = CCompLoadAttr(compLoad, true);

            try
            {
                switch (attributeId)
                {
                    case AttrCompLoad.IDAS_COMPLOAD_COMPID:
                        {
                            ret = compLoad.rCompartment;
                        }
                        break;

                    case AttrCompLoad.IDAS_DBID:
                        {
                            ret = compLoad.C_OID;
                        }
                        break;


                    case AttrCompLoad.IDAS_COMPLOAD_CONTAINER_BAY:
                        {
                            ret = compAttr.rContainerBay;
                        }
                        break;

                    case AttrCompLoad.IDAS_COMPLOAD_CONTAINER_ARR:
                        {
                            ret = compAttr.rContainerArr;
                        }
                        break;

                    case AttrCompLoad.IDAS_COMPLOAD_LOADCOND_DBID:
                        {
                            // This reads through the parent relation, so the value belongs to the
                            // condition row that all of its loads share.
                            ret = compLoad.CLoadCondition.C_OID;
                        }
                        break;

                    default:
                        {
                            Trace.Assert(false, "CompAndLoads.GetString failed. Unknown attribute [" + attributeId.ToString() + "].");
                        }
                        break;
                }
            }
            catch (StrongTypingException)
            {
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// Writes a string attribute and returns 0. It returns 1 for an unknown id or when any
        /// exception is raised, and reports exceptions with Trace.WriteLine instead of letting them
        /// propagate.
        /// </summary>
        public static int SetString(CompAndLoadsDS.CCompLoad compLoad, AttrCompLoad attributeId, string value)
        {
            int ret = 0;

            CompAndLoadsDS.CCompLoadAttr compAttr = CCompLoadAttr(compLoad, true);

            try
            {
                switch (attributeId)
                {
                    case AttrCompLoad.IDAS_COMPLOAD_COMPID:
                        {
                            // Changing rCompartment moves the load to another compartment as far
                            // as CountCompLoads, GetCompLoad and DeleteCompartmentLoads are
                            // concerned, since they all match on this column.
                            compLoad.rCompartment = value;
                        }
                        break;

                    case AttrCompLoad.IDAS_DBID:
                        {
                            compLoad.C_OID = value;
                        }
                        break;


                    case AttrCompLoad.IDAS_COMPLOAD_CONTAINER_BAY:
                        {
                            compAttr.rContainerBay = value;
                        }
                        break;

                    case AttrCompLoad.IDAS_COMPLOAD_CONTAINER_ARR:
                        {
                            compAttr.rContainerArr = value;
                        }
                        break;

                    case AttrCompLoad.IDAS_COMPLOAD_LOADCOND_DBID:
                        {
                            // This writes the parent condition's own C_OID, so the change applies
                            // to every load under that condition rather than to this load alone.
                            compLoad.CLoadCondition.C_OID = value;
                        }
                        break;

                    default:
                        {
                            Trace.Assert(false, "CompAndLoads.SetString failed. Unknown attribute [" + attributeId.ToString() + "]. ");
                            ret = 1;
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // The exception message is included so the failing attribute and cause appear in
                // the trace output; the caller sees only the return code 1.
                System.Diagnostics.Trace.WriteLine("CompAndLoads.SetString failed. Attribute [" + attributeId.ToString() + "]. " + e.Message);
                ret = 1;
            }
            return ret;
        }


        /// <summary>
        /// Reads mCompLoadType from the first attribute row without creating one. It returns 0 for
        /// a null load, a load without attribute rows, or a null column; most readers below follow
        /// the same pattern.
        /// </summary>
        public static int GetCSISCompartmentLoadType(CompAndLoadsDS.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return 0;

            int mDataValue = 0;
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsmCompLoadTypeNull())
                {
                    mDataValue = dynAttrRows[0].mCompLoadType;
                }
            }
            return mDataValue;
        }

        /// <summary>
        /// Returns mDensityStowageRate as stored, without scaling.
        /// </summary>
        public static double GetCSISCompartmentLoadDensity(CompAndLoadsDS.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return 0;

            double result = 0;
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsmDensityStowageRateNull())
                {
                    result = dynAttrRows[0].mDensityStowageRate;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns mNoOfTiers as a double, using the same first-row and null rules.
        /// </summary>
        public static double GetCSISCompartmentLoadSteelCoilTierNo(CompAndLoadsDS.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return 0;

            double result = 0;
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsmNoOfTiersNull())
                {
                    result = dynAttrRows[0].mNoOfTiers;
                }
            }
            return result;
        }

        public static double GetCSISCompartmentLoadBulkCargoMass(CompAndLoadsDS.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return 0;

            double result = 0;
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsmBulkCargoMassNull())
                {
                    result = dynAttrRows[0].mBulkCargoMass;
                }
            }
            return result;
        }


        public static double GetCSISCompartmentLoadAngleOfRepose(CompAndLoadsDS.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return 0;

            double result = 0;
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsmAngleOfReposeNull())
                {
                    result = dynAttrRows[0].mAngleOfRepose;
                }
            }
            return result;
        }


        public static double GetCSISCompartmentLoadPermeability(CompAndLoadsDS.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return 0;

            double result = 0;
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsmPermeabilityNull())
                {
                    result = dynAttrRows[0].mPermeability;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns mFillingHeightTopOfHatch divided by 1000, while GetDouble returns the stored
        /// value as is. Example: a stored 12500 gives 12.5 here.
        /// </summary>
        public static double GetCSISCompartmentLoadFillingHeight(CompAndLoadsDS.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return 0;

            double result = 0;
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsmFillingHeightTopOfHatchNull())
                {
                    result = dynAttrRows[0].mFillingHeightTopOfHatch / 1000.0;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the stored setting only, without the compartment geometry fallback used by
        /// GetDouble. A null column therefore gives 0 here even when the geometry holds
        /// mOverPressurePO.
        /// </summary>
        public static double GetCSISCompartmentLoadPressureValveSettingS(CompAndLoadsDS.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return 0;

            double result = 0;
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsmPressureValveSettingSNull())
                {
                    result = dynAttrRows[0].mPressureValveSettingS;
                }
            }
            return result;
        }

        /// <summary>
        /// When shipdata.IsTankerForLiquefiedGas() is true, returns the larger of
        /// mPressureValveSettingS and mPressureValveSettingSAlt2, treating a null column as 0.
        /// Example: 0.25 and 0.7 give 0.7, a setting of 0.25 with a null Alt2 gives 0.25, and two
        /// nulls give 0.
        /// </summary>
        public static double GetCSISCompartmentLoadPressureValveSettingS_Harbour(CompAndLoadsDS.CCompLoad csisCompLoad, CsisShipData shipdata)
        {
            if (csisCompLoad == null)
                return 0;

            // With null shipdata or any other ship, the result is exactly the plain setting and
            // Alt2 is ignored.
            if ((shipdata == null) || (!shipdata.IsTankerForLiquefiedGas()))
            {
                return GetCSISCompartmentLoadPressureValveSettingS(csisCompLoad);
            }

            double alt_result = 0;
            double value = 0;
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsmPressureValveSettingSAlt2Null())
                {
                    alt_result = dynAttrRows[0].mPressureValveSettingSAlt2;
                }
                if (!dynAttrRows[0].IsmPressureValveSettingSNull())
                {
                    value = dynAttrRows[0].mPressureValveSettingS;
                }
            }
            // Each missing value defaults to 0, so a single negative stored value loses to the 0
            // of a null partner. Example: S = -0.1 with Alt2 null returns 0.
            return Math.Max(value, alt_result);
        }


        public static double GetCSISCompartmentLoadStaticOverpressureSD(CompAndLoadsDS.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return 0;

            double result = 0;
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsmStaticOverpressureSDNull())
                {
                    result = dynAttrRows[0].mStaticOverpressureSD;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the X centre of gravity divided by 1000; for example, a stored 45000 gives 45.0.
        /// The Y and Z readers below scale in the same way.
        /// </summary>
        public static double GetCSISCompartmentLoadCentreOfGarvityX(CompAndLoadsDS.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return 0;

            double result = 0;
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsmCompLoadXcogNull())
                {
                    result = dynAttrRows[0].mCompLoadXcog / 1000.0;
                }
            }
            return result;
        }

        public static double GetCSISCompartmentLoadCentreOfGarvityY(CompAndLoadsDS.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return 0;

            double result = 0;
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsmCompLoadYcogNull())
                {
                    result = dynAttrRows[0].mCompLoadYcog / 1000.0;
                }
            }
            return result;
        }

        public static double GetCSISCompartmentLoadCentreOfGarvityZ(CompAndLoadsDS.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return 0;

            double result = 0;
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsmCompLoadZcogNull())
                {
                    result = dynAttrRows[0].mCompLoadZcog / 1000.0;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads mCompLoadXfs, which has no case in GetDouble or SetDouble, and scales it by 1/1000
        /// like the centre-of-gravity readers.
        /// </summary>
        public static double GetCSISCompartmentLoadFreeSurfaceCentreX(CompAndLoadsDS.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return 0;

            double result = 0;
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsmCompLoadXfsNull())
                {
                    result = dynAttrRows[0].mCompLoadXfs / 1000.0;
                }
            }
            return result;
        }

        /// <summary>
        /// Here mCompLoadYfs is scaled by 1/1000, whereas GetDouble with IDAD_COMPLOAD_YFS returns
        /// the stored value. Example: a stored 3200 gives 3.2 here and 3200 there.
        /// </summary>
        public static double GetCSISCompartmentLoadFreeSurfaceCentreY(CompAndLoadsDS.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return 0;

            double result = 0;
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsmCompLoadYfsNull())
                {
                    result = dynAttrRows[0].mCompLoadYfs / 1000.0;
                }
            }
            return result;
        }
        /// <summary>
        /// Returned unscaled, as are the metacentric height, roll period and double-bottom stress
        /// readers that follow.
        /// </summary>
        public static double GetCSISCompartmentLoadRollRadiusOfGyration(CompAndLoadsDS.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return 0;

            double result = 0;
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsmRollRadiusOfGyrationNull())
                {
                    result = dynAttrRows[0].mRollRadiusOfGyration;
                }
            }
            return result;
        }

        public static double GetCSISCompartmentLoadMetacentricHeight(CompAndLoadsDS.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return 0;

            double result = 0;
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsmMetacentricHeightNull())
                {
                    result = dynAttrRows[0].mMetacentricHeight;
                }
            }
            return result;
        }
        public static double GetCSISCompartmentLoadPeriodOfRoll(CompAndLoadsDS.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return 0;

            double result = 0;
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsmRollPeriodNull())
                {
                    result = dynAttrRows[0].mRollPeriod;
                }
            }
            return result;
        }

        public static double GetCSISCompartmentLoadDblBottomStressBottom(CompAndLoadsDS.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return 0;

            double result = 0;
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsmDblBottomStressBottomNull())
                {
                    result = dynAttrRows[0].mDblBottomStressBottom;
                }
            }
            return result;
        }

        public static double GetCSISCompartmentLoadDblBottomStressInner(CompAndLoadsDS.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return 0;

            double result = 0;
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsmDblBottomStressInnerNull())
                {
                    result = dynAttrRows[0].mDblBottomStressInner;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the container arrangement's C_OID reference, or "" when the load, its attribute
        /// row or the column is missing. CopyCompartmentLoadAttributes uses it to find the
        /// arrangement to duplicate.
        /// </summary>
        public static string GetCSISCompartmentLoadContainerArrId(CompAndLoadsDS.CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return "";

            string result = "";
            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                if (!dynAttrRows[0].IsrContainerArrNull())
                {
                    result = dynAttrRows[0].rContainerArr;
                }
            }
            return result;
        }

        /// <summary>
        /// Writes into the first existing attribute row only. Unlike SetDouble, it creates nothing,
        /// so the call has no effect on a load without one.
        /// </summary>
        public static void SetCSISCompartmentLoadBulkCargoMass(CompAndLoadsDS.CCompLoad csisCompLoad, double mass)
        {
            if (csisCompLoad == null)
                return;

            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                dynAttrRows[0].mBulkCargoMass = mass;
            }
        }
        /// <summary>
        /// Follows the same no-create rule. A value stored here takes precedence over the
        /// compartment geometry in GetDouble.
        /// </summary>
        public static void SetCSISCompartmentLoadPressureValveSettingS(CompAndLoadsDS.CCompLoad csisCompLoad, double value)
        {
            if (csisCompLoad == null)
                return;

            CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = csisCompLoad.GetCCompLoadAttrRows();

            if (dynAttrRows != null
                && dynAttrRows.Length > 0)
            {
                dynAttrRows[0].mPressureValveSettingS = value;
            }
        }

        /// <summary>
        /// Copies one load's values onto another in three steps: load-row columns, then
        /// attribute-row columns, then, for a STOW load, a fresh copy of the container arrangement.
        /// Only non-null source values are written, so a null in the source leaves the target's
        /// value as it was rather than clearing it. Returns at once if either load is null.
        /// </summary>
        public static void CopyCompartmentLoadAttributes(CompAndLoadsDS csisDSCompAndLoads,
                                            CompAndLoadsDS.CCompLoad fromCompLoad,
                                            CompAndLoadsDS.CCompLoad toCompLoad)
        {
            if (fromCompLoad == null ||
                toCompLoad == null)
                return;

            ////-------------------------------------------------------------------------
            //// Copy base attributes
            ////-------------------------------------------------------------------------

            for (int i = 0; i < fromCompLoad.Table.Columns.Count; i++)
            {
                // Columns are read from the source row's table and written to the target by name,
                // which relies on both rows sharing the CCompLoad schema.
                string col = fromCompLoad.Table.Columns[i].ColumnName;

                // Keys, names, OIDs and the data version are skipped, so the target keeps its own
                // identity and stays under its own load condition.
                if (col == "CCompLoad_Id"
                    || col == "CLoadCondition_Id"
                    || col == "mName"
                    || col == "mId"
                    || col == "mMOID"
                    || col == "C_OID"
                    || col == "mDataVersion")
                    continue;

                // IsNull tests the column for DBNull directly, so the copy never goes through the
                // typed getters and raises no StrongTypingException.
                if (!fromCompLoad.IsNull(col))
                {
                    toCompLoad[col] = fromCompLoad[col];
                }
            }
            ////-------------------------------------------------------------------------
            //// Copy dynamic attributes
            ////-------------------------------------------------------------------------
            CompAndLoadsDS.CCompLoadAttr fromDynAttrRow = CCompLoadAttr(fromCompLoad);

            // Neither attribute row is created here, so if either load lacks one, the dynamic
            // attributes are not copied at all.
            CompAndLoadsDS.CCompLoadAttr toDynAttrRow = CCompLoadAttr(toCompLoad);

            if (fromDynAttrRow != null && toDynAttrRow != null)
            {
                for (int i = 0; i < fromDynAttrRow.Table.Columns.Count; i++)
                {
                    string col = fromDynAttrRow.Table.Columns[i].ColumnName;

                    // The attribute row's key, OID and load-condition columns are excluded.
                    // rContainerArr is copied, so the target points at the source's arrangement
                    // unless the STOW step below replaces the reference.
                    if (col == "CCompLoad_Id"
                        || col == "C_OID"
                        || col == "LoadConditionID"
                        || col == "LoadConditionLC")
                        continue;

                    if (!fromDynAttrRow.IsNull(col))
                    {
                        toDynAttrRow[col] = fromDynAttrRow[col];
                    }
                }
            }

            // The type is read from the target after the copy, so it normally matches the source
            // whenever the source's type column was set.
            if (GetCSISCompartmentLoadType(toCompLoad) == (int)eCompLoadBasedOn.STOW)
            {
                ////------------------------------------------------------------------------
                //// COPY Containers
                ////------------------------------------------------------------------------
                CompAndLoadsDS.CContainerArr csisContainerArr = csisCompAndLoadsDSF.GetContainerArrByCOID(csisDSCompAndLoads, GetCSISCompartmentLoadContainerArrId(fromCompLoad));

                // The source arrangement is found through the id in the source's attribute row.
                // When none is found, the target keeps whatever reference was copied above.
                if (csisContainerArr != null)
                {
                    // A new arrangement with a fresh Guid is created so the two loads do not share
                    // one. DeleteCompartmentLoad on either load then removes only that load's own
                    // arrangement.
                    CompAndLoadsDS.CContainerArr csisNewContainerArr = csisCompAndLoadsDSF.CreateContainerArrangement(csisDSCompAndLoads, Guid.NewGuid());
                    CompAndLoadsDS.CCompLoadAttr[] dynAttrRows = toCompLoad.GetCCompLoadAttrRows();

                    if (dynAttrRows != null
                        && dynAttrRows.Length > 0)
                    {
                        // This overwrites the reference copied from the source with the new
                        // arrangement's C_OID.
                        dynAttrRows[0].rContainerArr = csisNewContainerArr.C_OID;
                    }

                    // Arrangement-level attributes are copied before the containers, so the new
                    // arrangement is complete before it receives children.
                    csisCompAndLoadsDSF.CopyContainerArrAttributes(csisContainerArr, csisNewContainerArr);

                    CompAndLoadsDS.CContainer[] csisContainerRows = csisContainerArr.GetCContainerRows();
                    if (csisContainerRows != null)
                    {
                        foreach (CompAndLoadsDS.CContainer csisContainer in csisContainerRows)
                        {
                            // Deleted and detached containers are skipped, so only live containers
                            // are duplicated.
                            if (csisContainer != null
                                && csisContainer.RowState != DataRowState.Deleted
                                && csisContainer.RowState != DataRowState.Detached)
                            {
                                // Each new container gets its own Guid and is attached by parsing
                                // the new arrangement's C_OID back into a Guid, which requires
                                // that C_OID hold Guid text.
                                CompAndLoadsDS.CContainer csisNewContainer = csisCompAndLoadsDSF.CreateContainer(csisDSCompAndLoads, Guid.NewGuid(), new System.Guid(csisNewContainerArr.C_OID));
                                csisCompAndLoadsDSF.CopyContainerAttributes(csisContainer, csisNewContainer);
                            }
                        }
                    }
                }
            }



        }
        /// <summary>
        /// Deletes a load together with its first attribute row and the container arrangement that
        /// row references; a null ds or load makes this a no-op. The arrangement and the load are
        /// passed to DataRow.Delete, whereas the attribute row is removed from its table outright
        /// through RemoveCCompLoadAttr.
        /// </summary>
        public static void DeleteCompartmentLoad(CompAndLoadsDS ds, CompAndLoadsDS.CCompLoad compLoad)
        {
            if (compLoad == null)
            {
                return;
            }
            if (ds == null)
            {
                return;
            }

            CompAndLoadsDS.CLoadCondition csisLoadCondition = compLoad.CLoadCondition;
            CompAndLoadsDS.CCompLoadAttr csisCompLoadAttr = CCompLoadAttr(compLoad);
            if (csisCompLoadAttr != null)
            {
                // A null or empty reference means the load has no arrangement to delete.
                if (csisCompLoadAttr.IsrContainerArrNull() == false && csisCompLoadAttr.rContainerArr != "")
                {
                    CompAndLoadsDS.CContainerArr csisContainerArr = null;
                    // The whole arrangement table is scanned without stopping at a match. If
                    // several live rows share the C_OID, the last one found is the one deleted.
                    foreach (CompAndLoadsDS.CContainerArr container in ds.CContainerArrTable)
                    {



                        if (container != null
                            && container.RowState != DataRowState.Deleted
                            && container.RowState != DataRowState.Detached)
                        {
                            if (container.IsC_OIDNull() == false
                                && container.C_OID == csisCompLoadAttr.rContainerArr)
                            {
                                csisContainerArr = container;
                            }
                        }
                    }
                    // If no live arrangement matches, nothing is deleted here, and the attribute
                    // row is still removed below.
                    if (csisContainerArr != null)
                        csisContainerArr.Delete();
                }
                ds.CCompLoadAttrTable.RemoveCCompLoadAttr(csisCompLoadAttr);
            }

            // The load row is deleted last, after its attribute row has already left the table.
            compLoad.Delete();
        }


        /// <summary>
        /// Deletes every load whose rCompartment equals the compartment's C_OID, across all load
        /// conditions. Nothing changes for null arguments or for a compartment with no OID.
        /// </summary>
        public static void DeleteCompartmentLoads(CompAndLoadsDS ds, CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null)
            {
                return;
            }
            if (ds == null)
            {
                return;
            }
            if (csisComp.IsC_OIDNull())
            {
                return;
            }

            List<CompAndLoadsDS.CCompLoad> compLoads = new List<CompAndLoadsDS.CCompLoad>();
            // Select() with no filter returns an array of current rows. Loads already marked
            // deleted are therefore left out, and the matches are gathered before any deletion
            // changes the table.
            foreach (CompAndLoadsDS.CCompLoad rCompLoad in ds.CCompLoadTable.Select())
            {
                if (rCompLoad.IsrCompartmentNull() == false && rCompLoad.rCompartment == csisComp.C_OID)
                {
                    compLoads.Add(rCompLoad);
                }
            }
            // Deletion runs in a second pass over the collected list. Each load goes through
            // DeleteCompartmentLoad, so its attribute row and container arrangement are removed
            // with it.
            foreach (CompAndLoadsDS.CCompLoad c in compLoads)
            {
                DeleteCompartmentLoad(ds, c);
            }
        }
    }
}
