/*
 * Enables viscosity parameters for a single Bearing only when the SaUtilities single-bearing check
 * passes and its OilType equals the second entry of LubricationAnalysis.OilType. Any other
 * instance goes to CheckBearingGroupTypeConverter, and that answer is returned.
 */
using System;
using System.ComponentModel;

using System.Drawing.Design;

using GALDALOR.Brix.Units;

using GALDALOR.NMCP.ShaftAlignment.Solver;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class ViscosityParameterTypeConverter : SaTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Bearing)
            {
                var bearing = context.Instance as Bearing;
                if (!SaUtilities.CheckSingleBearingTypeConverter(context))
                {
                    return false;
                }
                else
                {
                    // A bearing whose OilType holds the first entry, or any other value, returns
                    // false.
                    if (bearing.OilType == Solver.LubricationAnalysis.OilType[1])
                    {
                        return true;
                    }
                }
                return false;
            }

            return SaUtilities.CheckBearingGroupTypeConverter(context);
        }
    }
}
