/*
 * Same checks as the larger-or-equal rule, except that zero also fails: 0 and -2.5 are rejected,
 * 0.1 passes. Null and values of any other type pass, and the message asks for a value larger than
 * zero.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GALDALOR.NMCP.Common.MVVM
{
    public class LargerThanZeroAttribute:ValidationAttribute
    {
        public override string FormatErrorMessage(string name)
        {
            return string.Format("{0} must be larger than zero", name);
        }

        public override bool IsValid(object value)
        {
            if (value == null)
            {
                return true;
            }
            Type valueType = value.GetType();
            if(ReflectionHelper.IsQuantity(valueType)&&((Brix.Units.Quantity)value).Amount<=0)
            {
                return false;
            }
            if (ReflectionHelper.IsDouble(valueType) && ((double)value) <= 0)
            {
                return false;
            }
            if (ReflectionHelper.IsInteger(valueType) && ((int)value) <= 0)
            {
                return false;
            }
            return true;
        }
    }
}
