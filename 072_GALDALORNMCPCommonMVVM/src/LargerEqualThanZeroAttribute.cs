/*
 * Fails only Quantity, double or int values that are below zero and passes everything else, null
 * included. Zero is valid, so 0.0 passes and -1 fails. The error message names the member and asks
 * for a value larger than or equal to zero.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GALDALOR.NMCP.Common.MVVM
{
    public class LargerEqualThanZeroAttribute:ValidationAttribute
    {
        public override string FormatErrorMessage(string name)
        {
            return string.Format("{0} must be larger than or equal to zero", name);
        }

        public override bool IsValid(object value)
        {
            if (value == null)
            {
                return true;
            }
            Type valueType = value.GetType();
            if (ReflectionHelper.IsQuantity(valueType) && ((Brix.Units.Quantity)value).Amount < 0)
            {
                return false;
            }
            if (ReflectionHelper.IsDouble(valueType) && ((double)value) < 0)
            {
                return false;
            }
            if (ReflectionHelper.IsInteger(valueType) && ((int)value) < 0)
            {
                return false;
            }
            return true;
        }
    }
}
