/*
 * Two converters decide whether a propeller's entrained water inertia values, the normal one and
 * the one at zero pitch, accept input. Both run the same test, so the two values are always
 * enabled or disabled together.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using System;
using System.ComponentModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    internal sealed class InertiaOfEntrainedWaterTypeConverter : TvcTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Propeller propeller)
            {
                // The result is true unless the propeller is Schwaneke and also uses the Schwaneke
                // entrained water model. For example, a Schwaneke propeller with another model
                // still returns true, and so does any non-Schwaneke propeller.
                if (!Utility.IsSchwaneke(propeller) || !Utility.IsSchwanekeEntrainedWaterModel(propeller))
                {
                    return true;
                }
            }
            return false;
        }
    }

    internal sealed class InertiaOfEntrainedWater0PitchTypeConverter : TvcTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Propeller propeller)
            {
                // This test is kept identical to the one in InertiaOfEntrainedWaterTypeConverter.
                if (!Utility.IsSchwaneke(propeller) || !Utility.IsSchwanekeEntrainedWaterModel(propeller))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
