using GALDALOR.Nauticus.Hull.CsisModel;
using System.Diagnostics;
using System.Data;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
    /// <summary>
    /// Accessor class for reading and writing load object attributes.
    /// </summary>
    public class LoadObjectDSF
    {
        #region Public static methods

        /// <summary>
        /// Gets a boolean value for the specified LoadObject object.
        /// If an error occurs the default boolean value is returned.
        /// </summary>
        /// <param name="loadObj">The LoadObject to get the attribute from.</param>
        /// <param name="attributeId">The attribute ID to get the boolean value for.</param>
        /// <returns>
        /// The boolean value of the LoadObject attribute specified by the attribute ID.
        /// </returns>
        public static bool GetBool(CompAndLoadsDS.CLoadObject loadObj, AttrLoadObject attributeId)
        {
            // Starts at false, which is the result for every call, since no attribute ID is mapped
            // to a field here.
            bool value = false;

            // A null load object skips the assert and returns false without reporting anything.
            if (loadObj != null)
            {
                try
                {                    
                    // Every attribute ID lands here; the assert reports it as unknown and the
                    // method still returns false.
                    Trace.Assert(false, "LoadObject.GetBool failed. Unknown attribute [" + attributeId.ToString() + "].");
                }
                catch (StrongTypingException)
                {
                    // Ignore this...
                }
            }

            return value;
        }

        /// <summary>
        /// Sets the boolean attribute value for the specified LoadObject object.
        /// </summary>
        /// <param name="loadObj">The LoadObject to set the attribute for.</param>
        /// <param name="attributeId">The attribute ID to set the value for.</param>
        /// <param name="value">The value to set.</param>
        /// <returns>
        /// 0 if attribute was set successfully.
        /// 1 if attribute was not set and an error occurred.
        /// </returns>
        public static int SetBool(CompAndLoadsDS.CLoadObject loadObj, AttrLoadObject attributeId, bool value)
        {
            // Starts at 0, so a null load object returns 0 (success) even though nothing was set.
            int retVal = 0;

            if (loadObj != null)
            {
                // No boolean attribute is mapped, so every non-null call asserts and returns 1.
                Trace.Assert(false, "LoadObject.SetBool failed. Unknown attribute ["+ attributeId.ToString() +"]. ");
                retVal = 1;
            }

            return retVal;
        }

        /// <summary>
        /// Gets a double value for the specified LoadObject object. If the 
        /// specified attribute has no value or an error occurs the default value is returned.
        /// </summary>
        /// <param name="loadObj">The LoadObject to get the attribute from.</param>
        /// <param name="attributeId">The attribute ID to get the double value for.</param>
        /// <returns>
        /// The double value of the LoadObject attribute specified by the AttributeID.
        /// </returns>
        public static double GetDouble(CompAndLoadsDS.CLoadObject loadObj, AttrLoadObject attributeId)
        {
            // Returned unchanged for an unknown ID or when the typed row throws
            // StrongTypingException, so a result of 0.0 can also mean the field is DBNull.
            double value = 0.0;
                        
            // Unlike GetBool there is no null check, so a null load object throws
            // NullReferenceException out of this method.
            try
            {
                // Only mass and the three centre-of-gravity coordinates are mapped; any other ID
                // asserts and gives 0.0.
                switch (attributeId)
                {
                    case AttrLoadObject.IDAD_LOADOBJECT_MASS:
                        value = loadObj.mMass;
                        break;
                    case AttrLoadObject.IDAD_LOADOBJECT_X_COG:
                        value = loadObj.mXcog;
                        break;
                    case AttrLoadObject.IDAD_LOADOBJECT_Y_COG:
                        value = loadObj.mYcog;
                        break;
                    case AttrLoadObject.IDAD_LOADOBJECT_Z_COG:
                        value = loadObj.mZcog;
                        break;                                                     
                    default:
                        Trace.Assert(false, "LoadObject.GetDouble failed. Unknown attribute [" + attributeId.ToString() + "].");
                        break;
                }
            }
            catch (StrongTypingException)
            {
            }

            return value;
        }

        /// <summary>
        /// Sets the double attribute value for the specified LoadObject object.
        /// </summary>
        /// <param name="loadObj">The LoadObject to set the attribute for.</param>
        /// <param name="attributeId">The attribute ID to set the value for.</param>
        /// <param name="value">The value to set.</param>
        /// <returns>
        /// 0 if attribute was set successfully.
        /// 1 if attribute was not set and an error occurred.
        /// </returns>
        public static int SetDouble(CompAndLoadsDS.CLoadObject loadObj, AttrLoadObject attributeId, double value)
        {
            int retVal = 0;
                        
            // StrongTypingException is caught here but still gives 0; a failed write is therefore
            // reported as success.
            try
            {
                // The cases must cover the same IDs as GetDouble so that a value written here can
                // be read back.
                switch (attributeId)
                {
                    case AttrLoadObject.IDAD_LOADOBJECT_MASS:
                        loadObj.mMass = value;
                        break;
                    case AttrLoadObject.IDAD_LOADOBJECT_X_COG:
                        loadObj.mXcog = value;
                        break;
                    case AttrLoadObject.IDAD_LOADOBJECT_Y_COG:
                        loadObj.mYcog = value;
                        break;
                    case AttrLoadObject.IDAD_LOADOBJECT_Z_COG:
                        loadObj.mZcog = value;
                        break;
                    default:
                        Trace.Assert(false, "LoadObject.SetDouble failed. Unknown attribute [" + attributeId.ToString() + "]. ");
                        // Only an unmapped ID gives 1; a null load object throws instead of
                        // returning 1.
                        retVal = 1;
                        break;
                }                
            }
            catch (StrongTypingException)
            {
                // Ignore this...
            }

            return retVal;
        }

        /// <summary>
        /// Gets a long value for the specified LoadObject object.
        /// </summary>
        /// <param name="loadObj">The LoadObject to get the attribute from.</param>
        /// <param name="attributeId">The attribute ID to get the long value for.</param>
        /// <returns>
        /// The long value of the LoadObject attribute specified by the attribute ID.
        /// </returns>
        public static int GetLong(CompAndLoadsDS.CLoadObject loadObj, AttrLoadObject attributeId)
        {
            // Declared int although the method is named GetLong; every call returns 0 because no
            // attribute is mapped.
            int value = 0;            

            try
            {
                // Always asserts, for any ID and even for a null load object.
                Trace.Assert(false, "LoadObject.GetLong failed. Unknown attribute [" + attributeId.ToString() + "].");
            }
            catch (StrongTypingException)
            {
                // Ignore this...
            }

            return value;
        }

        /// <summary>
        /// Sets the long attribute value for the specified LoadObject object.
        /// </summary>
        /// <param name="loadObj">The LoadObject to set the attribute for.</param>
        /// <param name="attributeId">The attribute ID to set the value for.</param>
        /// <param name="value">The value to set.</param>
        /// <returns>
        /// 1, the attribute is not set.
        /// </returns>
        public static int SetLong(CompAndLoadsDS.CLoadObject loadObj, AttrLoadObject attributeId, int value)
        {
            // Always asserts and returns 1, whatever the arguments; the value is ignored.
            Trace.Assert(false, "LoadObject.SetLong as dynamic attribute failed. [" + attributeId.ToString() + "]. ");
            return 1;
        }

        /// <summary>
        /// Gets a string value for the specified LoadObject object.
        /// If the specified attribute has no value or the found
        /// attribute has no value, an empty string is returned.
        /// </summary>
        /// <param name="loadObj">The LoadObject to get the attribute from.</param>
        /// <param name="attributeId">The attribute ID to get the string for.</param>
        /// <returns>
        /// The string value of the LoadObject attribute specified by the attribute ID.
        /// </returns>
        public static string GetString(CompAndLoadsDS.CLoadObject loadObj, AttrLoadObject attributeId)
        {
            // Starts as an empty string, so an unknown ID or a DBNull field
            // (StrongTypingException) gives "".
            string objValue = "";

            try
            {                
                // Has no null check; a null load object throws NullReferenceException.
                switch (attributeId)
                {                    
                    case AttrLoadObject.IDAS_LOADOBJECT_MODELID:
                        objValue = loadObj.mAssemblyId;
                        break;
                    case AttrLoadObject.IDAS_CIBS_COMP_CODE:
                        objValue = loadObj.mCibsComponentCode;
                        break;
                    case AttrLoadObject.IDAS_CIBS_FUNC_CODE:
                        objValue = loadObj.mCibsFunctionCode;
                        break;
                    case AttrLoadObject.IDAS_LOADOBJECT_NAME:
                        objValue = loadObj.mName;
                        break;
                    case AttrLoadObject.IDAS_DBID:
                        // IDAS_DBID reads the C_OID column, not mId.
                        objValue = loadObj.C_OID;
                        break;
                    default:
                        Trace.Assert(false, "LoadObject.GetString failed. Unknown attribute [" + attributeId.ToString() + "].");
                        break;
                }
            }
            catch (StrongTypingException)
            {
                // Ignore this...
            }

            return objValue;
        }

        /// <summary>
        /// Sets the string attribute value for the specified LoadObject object.
        /// </summary>
        /// <param name="loadObj">The LoadObject to set the attribute for.</param>
        /// <param name="attributeId">The attribute ID to set the value for.</param>
        /// <param name="value">The value to set.</param>
        /// <returns>
        /// 0 if attribute was set successfully.
        /// 1 if attribute was not set and an error occurred.
        /// </returns>
        public static int SetString(CompAndLoadsDS.CLoadObject loadObj, AttrLoadObject attributeId, string value)
        {
            // Has no try/catch and no null check, so exceptions from the typed row reach the
            // caller.
            int retVal = 0;

            // The mapped IDs must match GetString; only an unknown ID returns 1.
            switch (attributeId)
            {
                case AttrLoadObject.IDAS_LOADOBJECT_MODELID:
                    loadObj.mAssemblyId = value;
                    break;
                case AttrLoadObject.IDAS_CIBS_COMP_CODE:
                    loadObj.mCibsComponentCode = value;
                    break;
                case AttrLoadObject.IDAS_CIBS_FUNC_CODE:
                    loadObj.mCibsFunctionCode = value;
                    break;
                case AttrLoadObject.IDAS_LOADOBJECT_NAME:
                    loadObj.mName = value;
                    break;
                case AttrLoadObject.IDAS_DBID:
                    loadObj.C_OID = value;
                    break;
                default:
                    Trace.Assert(false, "LoadObject.SetString failed. Unknown attribute [" + attributeId.ToString() + "]. ");
                    retVal = 1;
                    break;
            }

            return retVal;
        }

        #endregion


        #region Public methods

        /// <summary>
        /// Delete all load objects from the specified dataset.
        /// </summary>
        /// <param name="ds">The data set</param>
        public static void DeleteAllLoadObjects(CompAndLoadsDS ds)
        {
            // Clear removes the rows outright, without marking them Deleted, so no row-state
            // changes are left for a later update.
            ds.CLoadObjectTable.Clear();
        }

        /// <summary>
        /// Deletes a load element with the id ‘Id’.
        /// </summary>
        /// <param name="ds">The data set</param>
        /// <param name="id">The id value</param>
        /// <returns>True if load element was deleted, otherwise false</returns>
        public static bool DeleteLoadObject(CompAndLoadsDS ds, string id)
        {
            // First try to find the load element searching in the  OID column
            CompAndLoadsDS.CLoadObject loadObj = (CompAndLoadsDS.CLoadObject)Misc.FindSingleRow(ds.CLoadObjectTable, ds.CLoadObjectTable.C_OIDColumn.ColumnName, id);
            // C_OID is tried before mId; if an id matches the OID of one row and the mId of
            // another, the OID row is deleted.
            if (loadObj != null)
            {
                // Delete only marks an added row as removed or a loaded row as Deleted; the row
                // stays in the table until AcceptChanges.
                loadObj.Delete();
                return true;
            }

            // Then try searching in the Id column
            loadObj = (CompAndLoadsDS.CLoadObject)Misc.FindSingleRow(ds.CLoadObjectTable, ds.CLoadObjectTable.mIdColumn.ColumnName, id);
            if (loadObj != null)
            {
                loadObj.Delete();
                return true;
            }

            return false;
        }
        /// <summary>
        /// Gets a load element with the id ‘Id’.
        /// </summary>
        /// <param name="table">The data table</param>
        /// <param name="id">The id value</param>
        /// <returns>A LoadElement</returns>
        public static CompAndLoadsDS.CLoadObject GetLoadObjectById(
            CompAndLoadsDS.CLoadObjectDataTable table,
            string id)
        {
            // Looks up by mId only; use GetLoadObjectByOID for the C_OID column.
            return (CompAndLoadsDS.CLoadObject)Misc.FindSingleRow(table, table.mIdColumn.ColumnName, id);
        }

        /// <summary>
        /// Gets a load element with the OID ‘Id’.
        /// </summary>
        /// <param name="table">The data table</param>
        /// <param name="OID">The OID value</param>
        /// <returns>A LoadElement</returns>
        public static CompAndLoadsDS.CLoadObject GetLoadObjectByOID(
            CompAndLoadsDS.CLoadObjectDataTable table,
            string OID)
        {
            return (CompAndLoadsDS.CLoadObject)Misc.FindSingleRow(table, table.C_OIDColumn.ColumnName, OID);
        }

        #endregion
    }
}
