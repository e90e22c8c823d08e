/*
 * Allows the knuckle point of a propeller to be converted from input only when Utility.IsVariable
 * holds for it; every other case, including a non-propeller instance, returns false.
 */
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using System;
using System.ComponentModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    internal sealed class KnucklePointTypeConverter : TvcTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Propeller propeller && Utility.IsVariable(propeller))
            {
                return true;
            }
            return false;
        }
    }
}
