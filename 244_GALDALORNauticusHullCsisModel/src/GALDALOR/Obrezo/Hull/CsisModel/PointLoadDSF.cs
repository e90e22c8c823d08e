using System;
using System.Data;
using System.Diagnostics;
using Object = System.Object;

using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.Obrezo.Hull.CsisModel
{
    /// <summary>
    /// Point Loads
    /// </summary>
    public class PointLoadDSF
    {
        /// <summary>
        /// Fetch bool data for given attribute
        /// </summary>
        /// <param name="pointLoad">CPointLoad object for fetching</param>
        /// <param name="attributeId">Attribute ID for fetching</param>
        /// <returns></returns>
        public static bool GetBool(CPointLoad pointLoad, AttrPointLoad attributeId)
        {
            // Point loads have no boolean attribute, so any call returns false.
            bool result = false;
            // A null load returns false without the assert firing.
            if (pointLoad != null)
            {
                try
                {
                    Trace.Assert(false, "PointLoadDSF.GetBool failed. Unknown attribute [" + attributeId + "].");
                }
                catch (StrongTypingException)
                {
                }

            }

            return result;
        }

        /// <summary>
        /// Set Boolean value to the given PointLoad attribute.
        /// </summary>
        /// <param name="pointLoad">CPointLoad object</param>
        /// <param name="attributeId">AttrPointLoad unique Id</param>
        /// <param name="value">Boolean value to be set to the attribute</param>
        /// <returns>0 for success, 1 for failure</returns>
        public static int SetBool(CPointLoad pointLoad, AttrPointLoad attributeId, bool value)
        {
            // A null load gives 0 (success) while a real load gives 1, as in PointDSF.SetBool.
            int result = 0;

            if (pointLoad != null)
            {
                Trace.Assert(false, "PointLoadDSF.SetBool failed. Unknown attribute [" + attributeId + "]. ");
                result = 1;
            }

            return result;
        }

        /// <summary>
        /// Fetch double data for given attribute
        /// </summary>
        /// <param name="pointLoad">CPointLoad object for fetching</param>
        /// <param name="attributeId">Attribute ID for fetching</param>
        /// <returns></returns>
        public static double GetDouble(CPointLoad pointLoad, AttrPointLoad attributeId)
        {
            // 0.0 is returned on a null load, a null CPoint parent, a DBNull column or an unknown
            // id.
            double result = 0.0;
            try
            {
                // Position ids read through the parent CPoint row and force ids read the load row
                // itself.
                switch (attributeId)
                {
                    case AttrPointLoad.IDAD_POINTLOAD_X_POS:
                        // A missing parent point throws NullReferenceException, caught below, so
                        // the position reads as 0.0.
                        result = pointLoad.CPoint.mXPos;
                        break;
                    case AttrPointLoad.IDAD_POINTLOAD_Y_POS:
                        result = pointLoad.CPoint.mYPos;
                        break;
                    case AttrPointLoad.IDAD_POINTLOAD_Z_POS:
                        result = pointLoad.CPoint.mZPos;
                        break;
                    case AttrPointLoad.IDAD_POINTLOAD_XFORCE:
                        result = pointLoad.mXForce;
                        break;
                    case AttrPointLoad.IDAD_POINTLOAD_YFORCE:
                        result = pointLoad.mYForce;
                        break;
                    case AttrPointLoad.IDAD_POINTLOAD_ZFORCE:
                        result = pointLoad.mZForce;
                        break;
                    default:
                        Trace.Assert(false, "PointLoadDSF.GetDouble failed. Unknown attribute [" + attributeId + "].");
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
        /// Set double value to the given PointLoad attribute.
        /// </summary>
        /// <param name="pointLoad">CPointLoad object</param>
        /// <param name="attributeId">AttrPointLoad unique Id</param>
        /// <param name="value">Double value to be set to the attribute</param>
        /// <returns>0 for success, 1 for failure</returns>
        public static int SetDouble(CPointLoad pointLoad, AttrPointLoad attributeId, double value)
        {
            // A null load or parent point is swallowed and still returns 0, hiding the failed
            // write.
            int result = 0;

            try
            {
                switch (attributeId)
                {
                    // Position writes change the shared CPoint row, so every load on that point
                    // sees the new coordinates.
                    case AttrPointLoad.IDAD_POINTLOAD_X_POS:
                        pointLoad.CPoint.mXPos = value;
                        break;
                    case AttrPointLoad.IDAD_POINTLOAD_Y_POS:
                        pointLoad.CPoint.mYPos = value;
                        break;
                    case AttrPointLoad.IDAD_POINTLOAD_Z_POS:
                        pointLoad.CPoint.mZPos = value;
                        break;
                    case AttrPointLoad.IDAD_POINTLOAD_XFORCE:
                        pointLoad.mXForce = value;
                        break;
                    case AttrPointLoad.IDAD_POINTLOAD_YFORCE:
                        pointLoad.mYForce = value;
                        break;
                    case AttrPointLoad.IDAD_POINTLOAD_ZFORCE:
                        pointLoad.mZForce = value;
                        break;
                    default:
                        Trace.Assert(false, "PointLoadDSF.SetDouble failed. Unknown attribute [" + attributeId + "]. ");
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
        /// <param name="pointLoad">CPointLoad object for fetching</param>
        /// <param name="attributeId">Attribute ID for fetching</param>
        /// <returns></returns>
        public static int GetLong(CPointLoad pointLoad, AttrPointLoad attributeId)
        {
            // No integer attribute exists for a point load, so this always returns 0.
            int result = 0;
            try
            {
                // There is no null check here, so the assert fires even for a null load.
                Trace.Assert(false, "PointLoadDSF.GetLong failed. Unknown attribute [" + attributeId + "].");
            }
            catch (StrongTypingException)
            {
            }

            return result;
        }

        /// <summary>
        /// Set integer value to the given PointLoad attribute.
        /// </summary>
        /// <param name="pointLoad">CPointLoad object</param>
        /// <param name="attributeId">AttrPointLoad unique Id</param>
        /// <param name="value">Integer value to be set to the attribute</param>
        /// <returns>0 for success, 1 for failure</returns>
        public static int SetLong(CPointLoad pointLoad, AttrPointLoad attributeId, int value)
        {
            // Any call fails with 1 since no integer attribute exists for a point load.
            Trace.Assert(false, "PointLoadDSF.SetLong as dynamic attribute failed. [" + attributeId + "]. ");
            return 1;
        }

        /// <summary>
        /// Fetch string data for given attribute
        /// </summary>
        /// <param name="pointLoad">CPointLoad object for fetching</param>
        /// <param name="attributeId">Attribute ID for fetching</param>
        /// <returns></returns>
        public static string GetString(CPointLoad pointLoad, AttrPointLoad attributeId)
        {
            // "" covers a null load, a missing parent row, a DBNull column and an unknown id
            // alike.
            string result = "";
            try
            {
                switch (attributeId)
                {
                    case AttrPointLoad.IDAS_POINTLOAD_LOADOBJECTID:
                        // This goes two parents up, load to point to load object, and a gap at
                        // either level gives "".
                        result = pointLoad.CPoint.CLoadObject.mId;
                        break;
                    case AttrPointLoad.IDAS_POINTLOAD_NAME:
                        result = pointLoad.mName;
                        break;
                    case AttrPointLoad.IDAS_POINTLOAD_POINTID:
                        // POINTID returns the parent point's name, not its database id, so it must
                        // match names used elsewhere.
                        result = pointLoad.CPoint.mName;
                        break;
                    case AttrPointLoad.IDAS_CIBS_COMP_CODE:
                        result = pointLoad.mCibsComponentCode;
                        break;
                    case AttrPointLoad.IDAS_CIBS_FUNC_CODE:
                        result = pointLoad.mCibsFunctionCode;
                        break;
                    case AttrPointLoad.IDAS_DBID:
                        result = pointLoad.C_OID;
                        break;
                    default:
                        Trace.Assert(false, "PointLoadDSF.GetString failed. Unknown attribute [" + attributeId + "].");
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
        /// Set string value to the given PointLoad attribute.
        /// </summary>
        /// <param name="pointLoad">CPointLoad object</param>
        /// <param name="attributeId">AttrPointLoad unique Id</param>
        /// <param name="value">String value to be set to the attribute</param>
        /// <returns>0 for success, 1 for failure</returns>
        public static int SetString(CPointLoad pointLoad, AttrPointLoad attributeId, string value)
        {
            // Exceptions keep this 0, so a missing parent row reports success on a failed write.
            int result = 0;

            try
            {
                switch (attributeId)
                {
                    case AttrPointLoad.IDAS_POINTLOAD_LOADOBJECTID:
                        // This writes the id on the shared load object row, which changes it for
                        // every point and load under that object.
                        pointLoad.CPoint.CLoadObject.mId = value;
                        break;
                    case AttrPointLoad.IDAS_POINTLOAD_NAME:
                        pointLoad.mName = value;
                        break;
                    case AttrPointLoad.IDAS_POINTLOAD_POINTID:
                        // Renaming through a load renames the shared point for every load attached
                        // to it.
                        pointLoad.CPoint.mName = value;
                        break;
                    case AttrPointLoad.IDAS_CIBS_COMP_CODE:
                        pointLoad.mCibsComponentCode = value;
                        break;
                    case AttrPointLoad.IDAS_CIBS_FUNC_CODE:
                        pointLoad.mCibsFunctionCode = value;
                        break;
                    case AttrPointLoad.IDAS_DBID:
                        pointLoad.C_OID = value;
                        break;
                    default:
                        Trace.Assert(false, "PointLoadDSF.SetString failed. Unknown attribute [" + attributeId + "]. ");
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
    }
}
