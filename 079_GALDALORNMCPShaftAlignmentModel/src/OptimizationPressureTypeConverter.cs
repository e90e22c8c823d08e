/*
 * Allows pressure limits to be entered when SetPressureLimits is on. A single Bearing also needs a
 * data model, while for an array of selected objects every element must be a Bearing with the flag
 * set.
 */
using System;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class OptimizationPressureTypeConverter : SaTypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            if (context.Instance is Bearing)
            {
                var bearing = context.Instance as Bearing;
                if (bearing.DataModel == null)
                {
                    return false;
                }
                else
                {
                    if (bearing.SetPressureLimits == true)
                    {
                        return true;
                    }
                }

                return false;
            }
            else if (context.Instance is Array)
            {
                var bearings = (IScriptableObject[])context.Instance;
                // The array path makes no data-model check. The first non-Bearing element or
                // cleared flag returns false, and an empty array returns true.
                foreach (var item in bearings)
                {
                    var bearing = item as Bearing;
                    if (bearing == null)
                    {
                        return false;
                    }

                    if (!bearing.SetPressureLimits)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;

        }
    }
}
