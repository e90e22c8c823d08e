/*
 * Allows the speed for the bollard condition to be converted from input only for ice class
 * propellers, as reported by Utility.IsIceClass; any other instance returns false.
 */
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using System;
using System.ComponentModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    internal sealed class SpeedBollardCondtionConverter : TvcTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Propeller propeller &&Utility.IsIceClass(propeller))
            {
                return true;
            }
            return false;
        }
    }
}
