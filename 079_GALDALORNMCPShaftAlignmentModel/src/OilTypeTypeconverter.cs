/*
 * Supplies LubricationAnalysis.OilType as an exclusive drop-down, gated by the same SaUtilities
 * single-bearing or group check that BearingKinematicViscosityTypeConverter uses. ValidateValue
 * tests membership in that same list with case-sensitive string equality.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class OilTypeTypeConverter : StringConverter
    {
        /// <summary>
        /// Overrided and returns true to allow the editor to accept only strings defined in the enumeration.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }


        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            if (context.Instance is Bearing)
                return SaUtilities.CheckSingleBearingTypeConverter(context);
            else
                return SaUtilities.CheckBearingGroupTypeConverter(context);
        }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection
                                GetStandardValues(ITypeDescriptorContext context)
        {
            // ViscosityParameterTypeConverter compares a bearing's OilType with the second entry
            // of this list, so reordering the list also changes that converter's answer.
            return new StandardValuesCollection(Solver.LubricationAnalysis.OilType);
        }

        public static bool ValidateValue(string value)
        {
            return Solver.LubricationAnalysis.OilType.Contains(value);
        }
    }
}
