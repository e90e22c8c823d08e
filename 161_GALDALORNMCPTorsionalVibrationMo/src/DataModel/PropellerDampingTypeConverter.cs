/*
 * Allows the propeller damping to be converted from input when the propeller is manual or variable
 * according to Utility; a propeller that is neither, or an instance that is not a propeller,
 * returns false.
 */
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using System;
using System.ComponentModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    internal sealed class PropellerDampingTypeConverter : TvcTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Propeller propeller)
            {
                if (Utility.IsManual(propeller) || Utility.IsVariable(propeller))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
