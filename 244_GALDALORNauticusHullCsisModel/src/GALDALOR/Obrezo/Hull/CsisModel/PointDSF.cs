using System;
using System.Data;
using System.Diagnostics;
using Object = System.Object;

using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.Obrezo.Hull.CsisModel
{
    /// <summary>
    /// CompAndLoadsDS.CPoint DataSource Field Interface implementation
    /// </summary>
    public class PointDSF
    {
        /// <summary>
        /// Fetch bool data for given attribute
        /// </summary>
        /// <param name="point">CPoint object for fetching</param>
        /// <param name="attributeId">Attribute ID for fetching</param>
        /// <returns></returns>
        public static bool GetBool(CPoint point, AttrPoint attributeId)
        {
            // No boolean attribute exists on a point, so every call ends here and returns false
            // whatever the id.
            bool result = false;
            // A null point skips the assert and returns false silently; only a real point reports
            // the unknown attribute.
            if (point != null)
            {
                try
                {
                    // Trace.Assert raises no StrongTypingException, so this catch never runs; the
                    // assert alone reports the bad id.
                    Trace.Assert(false, "PointDSF.GetBool failed. Unknown attribute [" + attributeId + "].");
                }
                catch (StrongTypingException)
                {
                }

            }

            return result;
        }

        /// <summary>
        /// Set Boolean value to the given Point attribute.
        /// </summary>
        /// <param name="point">CPoint object</param>
        /// <param name="attributeId">AttrPoint unique Id</param>
        /// <param name="value">Boolean value to be set to the attribute</param>
        /// <returns>0 for success, 1 for failure</returns>
        public static int SetBool(CPoint point, AttrPoint attributeId, bool value)
        {
            // Stays 0 for a null point, so a null point reports success while a real point reports
            // failure.
            int result = 0;

            if (point != null)
            {
                // Every id is unknown for booleans, so any non-null point yields 1.
                Trace.Assert(false, "PointDSF.SetBool failed. Unknown attribute [" + attributeId + "]. ");
                result = 1;
            }

            return result;
        }

        /// <summary>
        /// Fetch double data for given attribute
        /// </summary>
        /// <param name="point">CPoint object for fetching</param>
        /// <param name="attributeId">Attribute ID for fetching</param>
        /// <returns></returns>
        public static double GetDouble(CPoint point, AttrPoint attributeId)
        {
            // A null point, a DBNull column or an unknown id all return 0.0, which can't be told
            // apart from a real zero coordinate.
            double result = 0.0;
            try
            {
                // Only the three coordinates are doubles; any other id asserts and falls through
                // with 0.0.
                switch (attributeId)
                {
                    case AttrPoint.IDAD_POINT_X_POS:
                        result = point.mXPos;
                        break;
                    case AttrPoint.IDAD_POINT_Y_POS:
                        result = point.mYPos;
                        break;
                    case AttrPoint.IDAD_POINT_Z_POS:
                        result = point.mZPos;
                        break;
                    default:
                        Trace.Assert(false, "PointDSF.GetDouble failed. Unknown attribute [" + attributeId + "].");
                        break;
                }

            }
            catch (StrongTypingException)
            {
            }
            catch (NullReferenceException)
            {
            }

            return result;
        }

        /// <summary>
        /// Set double value to the given Point attribute.
        /// </summary>
        /// <param name="point">CPoint object</param>
        /// <param name="attributeId">AttrPoint unique Id</param>
        /// <param name="value">Double value to be set to the attribute</param>
        /// <returns>0 for success, 1 for failure</returns>
        public static int SetDouble(CPoint point, AttrPoint attributeId, double value)
        {
            // Exceptions leave this at 0, so a null point or a failed column write reports success
            // though nothing was stored.
            int result = 0;

            try
            {
                // Writes go straight to the row columns, so the change shows in the owning table
                // at once.
                switch (attributeId)
                {
                    case AttrPoint.IDAD_POINT_X_POS:
                        point.mXPos = value;
                        break;
                    case AttrPoint.IDAD_POINT_Y_POS:
                        point.mYPos = value;
                        break;
                    case AttrPoint.IDAD_POINT_Z_POS:
                        point.mZPos = value;
                        break;
                    default:
                        Trace.Assert(false, "PointDSF.SetDouble failed. Unknown attribute [" + attributeId + "]. ");
                        result = 1;
                        break;
                }

            }
            catch (StrongTypingException)
            {
            }
            catch (NullReferenceException)
            {
            }

            return result;
        }

        /// <summary>
        /// Fetch long data for given attribute
        /// </summary>
        /// <param name="point">CPoint object for fetching</param>
        /// <param name="attributeId">Attribute ID for fetching</param>
        /// <returns></returns>
        public static int GetLong(CPoint point, AttrPoint attributeId)
        {
            // No integer attribute exists on a point, so this always returns 0, with or without a
            // point.
            int result = 0;
            try
            {
                // Unlike GetBool there is no null check, so the assert fires even for a null
                // point.
                Trace.Assert(false, "PointDSF.GetLong failed. Unknown attribute [" + attributeId + "].");
            }
            catch (StrongTypingException)
            {
            }

            return result;
        }

        /// <summary>
        /// Set integer value to the given Point attribute.
        /// </summary>
        /// <param name="point">CPoint object</param>
        /// <param name="attributeId">AttrPoint unique Id</param>
        /// <param name="value">Integer value to be set to the attribute</param>
        /// <returns>0 for success, 1 for failure</returns>
        public static int SetLong(CPoint point, AttrPoint attributeId, int value)
        {
            // Asserts and fails for any point, null included, since no integer attribute exists.
            Trace.Assert(false, "PointDSF.SetLong failed. Unknown attribute [" + attributeId + "]. ");
            return 1;
        }

        /// <summary>
        /// Fetch string data for given attribute
        /// </summary>
        /// <param name="point">CPoint object for fetching</param>
        /// <param name="attributeId">Attribute ID for fetching</param>
        /// <returns></returns>
        public static string GetString(CPoint point, AttrPoint attributeId)
        {
            // Empty string is the fallback for a null point, a DBNull column or an unknown id.
            string result = "";
            try
            {
                // A DBNull column throws StrongTypingException from the typed accessor; it is
                // swallowed and "" is returned.
                switch (attributeId)
                {
                    case AttrPoint.IDAS_POINT_NAME:
                        result = point.mName;
                        break;
                    case AttrPoint.IDAS_POINT_POINTREF:
                        result = point.mPointRef;
                        break;
                    case AttrPoint.IDAS_CIBS_COMP_CODE:
                        result = point.mCibsComponentCode;
                        break;
                    case AttrPoint.IDAS_CIBS_FUNC_CODE:
                        result = point.mCibsFunctionCode;
                        break;
                    // IDAS_DBID maps to C_OID, the row's database id, kept apart from the
                    // user-visible name.
                    case AttrPoint.IDAS_DBID:
                        result = point.C_OID;
                        break;
                    default:
                        Trace.Assert(false, "PointDSF.GetString failed. Unknown attribute [" + attributeId + "].");
                        break;
                }

            }
            catch (StrongTypingException)
            {
            }
            catch (NullReferenceException)
            {
            }

            return result;
        }

        /// <summary>
        /// Set string value to the given Point attribute.
        /// </summary>
        /// <param name="point">CPoint object</param>
        /// <param name="attributeId">AttrPoint unique Id</param>
        /// <param name="value">String value to be set to the attribute</param>
        /// <returns>0 for success, 1 for failure</returns>
        public static int SetString(CPoint point, AttrPoint attributeId, string value)
        {
            // As in SetDouble, a caught exception keeps this 0, so 0 does not prove the value was
            // stored.
            int result = 0;

            try
            {
                // A null value is passed on as given; what the typed setter does with it is up to
                // the dataset.
                switch (attributeId)
                {
                    case AttrPoint.IDAS_POINT_NAME:
                        point.mName = value;
                        break;
                    case AttrPoint.IDAS_POINT_POINTREF:
                        point.mPointRef = value;
                        break;
                    case AttrPoint.IDAS_CIBS_COMP_CODE:
                        point.mCibsComponentCode = value;
                        break;
                    case AttrPoint.IDAS_CIBS_FUNC_CODE:
                        point.mCibsFunctionCode = value;
                        break;
                    case AttrPoint.IDAS_DBID:
                        point.C_OID = value;
                        break;
                    default:
                        Trace.Assert(false, "PointDSF.SetString failed. Unknown attribute [" + attributeId + "]. ");
                        result = 1;
                        break;
                }

            }
            catch (StrongTypingException)
            {
            }
            catch (NullReferenceException)
            {
            }

            return result;
        }

        /// <summary>
        /// Get a point by its id from a CPointDataTable
        /// </summary>
        /// <param name="table">CPointDataTable</param>
        /// <param name="id">ID of a point</param>
        /// <returns>Point that matches the given ID</returns>
        public static CPoint GetPointById(CPointDataTable table, string id)
        {
            // The lookup goes by the name of mIdColumn, not mName, so callers must pass the id,
            // not the point name.
            return (CPoint)Misc.FindSingleRow(table, table.mIdColumn.ColumnName, id);
        }
    }
}
