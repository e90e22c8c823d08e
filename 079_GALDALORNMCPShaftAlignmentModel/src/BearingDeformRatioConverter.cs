/*
 * Allows conversion only for a Bearing that is in a data model, has LubricationAnalysis on and
 * does not define its slope. BearingSlopeDefinitionConverter enables its list only when
 * DefineSlope is set, so the two never both report true for one bearing.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    internal class BearingDeformRatioConverter : SaTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Bearing)
            {
                var bearing = context.Instance as Bearing;
                if (bearing.DataModel == null || !bearing.LubricationAnalysis)
                {
                    return false;
                }
                else
                {
                    if (bearing.DefineSlope == false)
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
