/*
 * Allows conversion only for a Bearing that is attached to a data model and has
 * LubricationAnalysis switched on. ViscosityGradeConverter uses the same test before it offers its
 * list.
 */
using System;

using System.ComponentModel;
using System.Drawing.Design;


namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    internal class LubricationTypeConverter : SaTypeConverter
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

                return true;
            }
            return false;
        }
    }
}
