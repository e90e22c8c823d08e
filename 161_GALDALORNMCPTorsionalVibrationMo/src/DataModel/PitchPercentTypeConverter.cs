/*
 * Allows the pitch percentage of a propeller to be converted from input only for controllable
 * pitch propellers, as reported by Utility.IsControllablePitch; every other instance returns
 * false.
 */
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using System;
using System.ComponentModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    internal sealed class PitchPercentTypeConverter : TvcTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Propeller propeller)
            {
                if (Utility.IsControllablePitch(propeller))
                    return true;
            }
            return false;
        }
    }
}
