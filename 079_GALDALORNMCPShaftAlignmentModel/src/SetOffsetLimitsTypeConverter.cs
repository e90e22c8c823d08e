/*
 * Decides whether the SetOffsetLimits boolean can be changed and returns the same answer from
 * CanConvertFrom and GetStandardValuesSupported. It is refused for the model's first bearing, and
 * OptimizationOffsetTypeConverter enables offset limits only while this flag is set.
 */
using System;
using System.ComponentModel;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class SetOffsetLimitsTypeConverter : BoolenTypeConvert
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return BizLogic(context);
        }
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return BizLogic(context);
        }
        private bool BizLogic(ITypeDescriptorContext context)
        {
            if (context.Instance is Bearing)
            {
                var bearing = context.Instance as Bearing;
                if (bearing.DataModel == null || bearing.DataModel.Bearings.IndexOf(bearing) == 0)
                {
                    // Besides refusing, this clears the flag on the bearing whenever the check
                    // runs for a bearing without a data model or at list position 0.
                    bearing.SetOffsetLimits = false;
                    return false;
                }
                else
                {
                    return true;
                }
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

                    // The array path identifies the first bearing by Index 1 and changes no flag.
                    // An empty array returns true.
                    if (bearing.Index == 1)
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
