/*
 * Decides whether bearing offset limits can be entered, for a single Bearing or for an array of
 * selected objects. The answer depends on the bearing's position and on SetOffsetLimits, which
 * SetOffsetLimitsTypeConverter clears for the first bearing.
 */
using System;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class OptimizationOffsetTypeConverter : SaTypeConverter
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
                    //The offset of the first bearing can not be modified.
                    var Index = bearing.DataModel.Bearings.IndexOf(bearing);
                    // Querying the first bearing also pins its limits to its current offset. With
                    // an offset of 2.5, both MinOffsetVertical and MaxOffsetVertical become 2.5,
                    // and this write happens on every such call.
                    if (Index == 0)
                    {
                        bearing.MinOffsetVertical = bearing.OffsetVertical;
                        bearing.MaxOffsetVertical = bearing.OffsetVertical;
                        return false;
                    }
                    else
                    {
                        if (bearing.SetOffsetLimits == true)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            else if (context.Instance is Array)
            {
                var bearings = (IScriptableObject[])context.Instance;
                foreach (var item in bearings)
                {
                    var bearing = item as Bearing;
                    if (bearing == null)
                    {
                        return false;
                    }

                    // In the array path the first bearing is recognised by its Index property
                    // being 1, not by its list position. Every element must be a Bearing with
                    // SetOffsetLimits on, and an empty array returns true.
                    if (bearing.Index == 1)
                    {
                        return false;
                    }

                    if (!bearing.SetOffsetLimits)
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
