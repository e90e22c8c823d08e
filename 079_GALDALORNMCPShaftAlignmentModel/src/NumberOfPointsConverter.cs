/*
 * Offers SaUtilities.NumberOfPoints as a closed list of strings for a Flange that has a data model
 * and SetFlangeLimits on, the same condition OptimizationFlangeTypeConverter uses. ValidateValue
 * checks a string against that same list, so it accepts exactly what the drop-down shows.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class NumberOfPointsConverter : StringConverter
    {
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// A non-Flange instance, a flange without a data model and a flange with SetFlangeLimits
        /// off all get no standard list.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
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
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(SaUtilities.NumberOfPoints);
        }

        public static bool ValidateValue(string value)
        {
            return SaUtilities.NumberOfPoints.Contains(value);
        }
    }
}
