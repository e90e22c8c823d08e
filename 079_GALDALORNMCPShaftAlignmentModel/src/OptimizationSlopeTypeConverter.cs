/*
 * Allows slope limits to be entered only for a Shaft that has a data model and SetSlopeLimits on.
 * Any other instance, including an array of several shafts, returns false whatever the sourceType.
 */
using System;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class OptimizationSlopeTypeConverter : SaTypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            if (context.Instance is Shaft)
            {
                var shaft = context.Instance as Shaft;
                if (shaft.DataModel == null)
                {
                    return false;
                }
                else
                {
                    if (shaft.SetSlopeLimits == true)
                    {
                        return true;
                    }
                }

                return false;
            }
            return false;
        }
    }
}
