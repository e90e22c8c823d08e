/*
 * Chooses between two SaUtilities checks by instance type and returns the result unchanged. A
 * single Bearing goes to CheckSingleBearingTypeConverter, and any other instance goes to
 * CheckBearingGroupTypeConverter.
 */
using System;
using System.ComponentModel;

using GALDALOR.NMCP.Common.MVVM.Converters;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class BearingKinematicViscosityTypeConverter : UnitTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Bearing)
            {
                return SaUtilities.CheckSingleBearingTypeConverter(context);
            }
            else
            {
                return SaUtilities.CheckBearingGroupTypeConverter(context);
            }
        }
    }
}
