using System;
using System.Data;
using System.Diagnostics;
namespace GALDALOR.Nauticus.Hull.CsisModel
{
    /// <summary>
    /// Data format for CurveValues table.
    /// </summary>
    public class CurveValuesDSF
    {
        /// <summary>
        /// Get the bool value of an attribute from the CurveValues table.
        /// </summary>
        /// <param name="curveValue">CurveValue to use.</param>
        /// <param name="attributeId">Attribute to get.</param>
        /// <returns>Return false if the data is not ready.</returns>
        public static bool GetBool(ShipDataDS.CCurveValues curveValue, AttrShip attributeId)
        {
            // The default stays false whenever the switch has no matching case, so callers cannot
            // tell an unset value from a real false.
            bool retVal = false;
            try
            {
                switch (attributeId)
                {
                    default:
                        // No bool attribute is mapped, so every call lands here and returns false.
                        Trace.Assert(false, "CurveValuesDSF.GetBool failed. Unknown attribute [" + attributeId + "].");
                        break;
                }
            }
            catch (StrongTypingException)
            {
                // Do nothing, the dataset value was not set yet.
            }
            return retVal;
        }

        /// <summary>
        /// Set the bool value of an attribute in the CurveValues table.
        /// </summary>
        /// <param name="curveValue">CurveValues to use.</param>
        /// <param name="attributeId">Attribute to set.</param>
        /// <param name="value">Value to set for the attribute.</param>
        /// <returns>Return 1 since no bool attribute is supported.</returns>
        public static int SetBool(ShipDataDS.CCurveValues curveValue, AttrShip attributeId, bool value)
        {
            // The error code 1 is returned unconditionally because no bool attribute has a setter.
            int retVal = 1;
            Trace.Assert(false, "CurveValuesDSF.SetBool failed. Unknown attribute [" + attributeId + "]. ");
            return retVal;
        }

        /// <summary>
        /// Get the double value of an attribute from the CurveValues table.
        /// </summary>
        /// <param name="curveValue">CurveValue to use.</param>
        /// <param name="attributeId">Attribute to get.</param>
        /// <returns>Return 0 if the data is not ready.</returns>
        public static double GetDouble(ShipDataDS.CCurveValues curveValue, AttrShip attributeId)
        {
            // Returned unchanged when the typed accessor throws StrongTypingException for a DBNull
            // cell, so an unset moment reads as 0.0.
            double retVal = 0.0;
            try
            {
                switch (attributeId)
                {
                    // Only these two bending moment attributes are mapped; any other id asserts
                    // and yields 0.0.
                    case AttrShip.IDAD_SHIP_BENDING_MOMENT_XAP:
                        retVal = curveValue.mXAP;
                        break;
                    case AttrShip.IDAD_SHIP_BENDING_MOMENT_K:
                        retVal = curveValue.mK;
                        break;
                    default:
                        Trace.Assert(false, "CurveValuesDSF.GetDouble failed. Unknown attribute [" + attributeId + "].");
                        break;
                }
            }
            catch (StrongTypingException)
            {
                // Do nothing, the dataset value was not set yet.
            }
            return retVal;
        }

        /// <summary>
        /// Set the double value of an attribute in the CurveValues table.
        /// </summary>
        /// <param name="curveValue">CurveValue to use.</param>
        /// <param name="attributeId">Attribute to set.</param>
        /// <param name="value">Value to set for the attribute.</param>
        /// <returns>Return 1 if the attribute is unknown, otherwise 0.</returns>
        public static int SetDouble(ShipDataDS.CCurveValues curveValue, AttrShip attributeId, double value)
        {
            // Stays 0 on a StrongTypingException, so a caught setter failure still reports
            // success.
            int retVal = 0;
            try
            {
                switch (attributeId)
                {
                    case AttrShip.IDAD_SHIP_BENDING_MOMENT_XAP:
                        curveValue.mXAP = value;
                        break;
                    case AttrShip.IDAD_SHIP_BENDING_MOMENT_K:
                        curveValue.mK = value;
                        break;
                    default:
                        Trace.Assert(false, "CurveValuesDSF.SetDouble failed. Unknown attribute [" + attributeId + "]. ");
                        // Only an unmapped attribute sets the failure code; both mapped cases
                        // return 0.
                        retVal = 1;
                        break;
                }
            }
            catch (StrongTypingException)
            {
                // Do nothing, the dataset value was not set yet.
            }
            return retVal;
        }

        /// <summary>
        /// Get the integer value of an attribute from the CurveValues table.
        /// </summary>
        /// <param name="curveValue">CurveValue to use.</param>
        /// <param name="attributeId">Attribute to get.</param>
        /// <returns>Return 0 if the data is not ready.</returns>
        public static int GetLong(ShipDataDS.CCurveValues curveValue, AttrShip attributeId)
        {
            // No integer attribute is mapped, so this always returns 0 after the assert.
            int retVal = 0;
            try
            {
                switch (attributeId)
                {
                    default:
                        Trace.Assert(false, "CurveValuesDSF.GetLong failed. Unknown attribute [" + attributeId + "].");
                        break;
                }
            }
            catch (StrongTypingException)
            {
                // Do nothing, the dataset value was not set yet.
            }
            return retVal;
        }

        /// <summary>
        /// Set the integer value of an attribute in the CurveValues table.
        /// </summary>
        /// <param name="curveValue">CurveValue to use.</param>
        /// <param name="attributeId">Attribute to set.</param>
        /// <param name="value">Value to set for the attribute.</param>
        /// <returns>Return 1 since no integer attribute is supported.</returns>
        public static int SetLong(ShipDataDS.CCurveValues curveValue, AttrShip attributeId, int value)
        {
            // The error code 1 is returned unconditionally because no integer attribute has a
            // setter.
            int retVal = 1;
            Trace.Assert(false, "CurveValuesDSF.SetLong as dynamic attribute failed. [" + attributeId + "]. ");
            return retVal;
        }

        /// <summary>
        /// Get the string value of an attribute from the CurveValues table.
        /// </summary>
        /// <param name="curveValue">CurveValue to use.</param>
        /// <param name="attributeId">Attribute to get.</param>
        /// <returns>Return an empty string if the data is not ready.</returns>
        public static String GetString(ShipDataDS.CCurveValues curveValue, AttrShip attributeId)
        {
            // No string attribute is mapped, so this always returns the empty default after the
            // assert.
            String retVal = "";
            try
            {
                switch (attributeId)
                {
                    default:
                        Trace.Assert(false, "CurveValuesDSF.GetString failed. Unknown attribute [" + attributeId + "].");
                        break;
                }
            }
            catch (StrongTypingException)
            {
                // Do nothing, the dataset value was not set yet.
            }
            return retVal;
        }

        /// <summary>
        /// Set the string value of an attribute in the CurveValues table.
        /// </summary>
        /// <param name="curveValue">CurveValue to use.</param>
        /// <param name="attributeId">Attribute to set.</param>
        /// <param name="value">Value to set for the attribute.</param>
        /// <returns>Return 1 since no string attribute is supported.</returns>
        public static int SetString(ShipDataDS.CCurveValues curveValue, AttrShip attributeId, String value)
        {
            // The error code 1 is returned unconditionally because no string attribute has a
            // setter.
            int retVal = 1;
            Trace.Assert(false, "CurveValuesDSF.SetString failed. Unknown attribute [" + attributeId + "]. ");
            return retVal;
        }
    }
}
