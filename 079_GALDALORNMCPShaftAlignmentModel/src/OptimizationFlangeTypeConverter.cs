/*
 * Allows conversion only for a Flange that has a data model and SetFlangeLimits on.
 * NumberOfPointsConverter enables its point list under the same condition, so the flange limit
 * values and the point count become editable together.
 */
using System;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class OptimizationFlangeTypeConverter : SaTypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            if (context.Instance is Flange)
            {
                var flange = context.Instance as Flange;
                if (flange.DataModel == null)
                {
                    return false;
                }
                else
                {
                    if (flange.SetFlangeLimits == true)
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
