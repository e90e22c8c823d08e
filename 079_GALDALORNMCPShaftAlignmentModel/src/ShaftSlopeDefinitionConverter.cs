/*
 * Offers the description strings of ShaftSlopeDefinitionEnum as an exclusive drop-down. The list
 * is enabled by the same Bearing test as in BearingSlopeDefinitionConverter: a data model,
 * LubricationAnalysis on and DefineSlope set. A Shaft or any other instance gets no list.
 */
using System;
using System.ComponentModel;
using System.Linq;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    internal class ShaftSlopeDefinitionConverter : StringConverter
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
            {
                var bearing = context.Instance as Bearing;
                if (bearing.DataModel == null || !bearing.LubricationAnalysis)
                {
                    return false;
                }
                else
                {
                    if (bearing.DefineSlope == true)
                    {
                        return true;
                    }
                }
                return false;
            }

            return false;
        }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection
                                GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(EnumHelper.GetDescriptions<ShaftSlopeDefinitionEnum>());
        }
        /// <summary>
        /// Checks a string against the same EnumHelper descriptions that GetStandardValues returns,
        /// using case-sensitive equality, so only an exact listed description passes.
        /// </summary>
        public static bool ValidateValue(string value)
        {
            return EnumHelper.GetDescriptions<ShaftSlopeDefinitionEnum>().Contains(value);
        }
    }
}
