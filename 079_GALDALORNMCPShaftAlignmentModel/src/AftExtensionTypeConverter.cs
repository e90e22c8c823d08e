/*
 * Lets a value be converted in only for a Bearing whose IsSymmetrical flag is false. Any other
 * instance, and every symmetrical bearing, gets false whatever the sourceType.
 */
using System;
using System.ComponentModel;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    internal class AftExtensionTypeConverter : SaTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Bearing)
            {
                var bearing = context.Instance as Bearing;
                if (bearing.IsSymmetrical == false)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
