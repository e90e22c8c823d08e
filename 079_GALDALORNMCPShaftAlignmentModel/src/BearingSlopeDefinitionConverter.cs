/*
 * Offers the description strings of BearingSlopeDefinitionEnum as a closed drop-down, but only for
 * a Bearing in a data model with LubricationAnalysis on and DefineSlope set. GetStandardValues and
 * ValidateValue read the same EnumHelper description list, so any value the check accepts is one
 * the list shows.
 */
using System;
using System.ComponentModel;
using System.Linq;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    internal class BearingSlopeDefinitionConverter : StringConverter
    {
        /// <summary>
        /// Overrided and returns true to allow the editor to accept only strings defined in the enumeration.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
        /// <summary>
        /// Returns false for anything other than such a bearing, so no standard value list is
        /// offered.
        /// </summary>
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
            return new StandardValuesCollection(EnumHelper.GetDescriptions<BearingSlopeDefinitionEnum>());
        }

        /// <summary>
        /// The match is exact and case-sensitive, because Enumerable.Contains on strings uses
        /// default string equality.
        /// </summary>
        public static bool ValidateValue(string value)
        {
            return EnumHelper.GetDescriptions<BearingSlopeDefinitionEnum>().Contains(value);
        }
    }
}
