/*
 * Offers OilFilmAnalysis.ViscosityGrade as an exclusive drop-down for a Bearing that has a data
 * model and LubricationAnalysis on, the same condition LubricationTypeConverter applies.
 * ValidateValue checks a string against that same list.
 */
using System;
using System.ComponentModel;
using System.Linq;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.ShaftAlignment.Solver;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    internal class ViscosityGradeConverter : StringConverter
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
            // Any instance other than a single Bearing, or a bearing outside a data model or
            // without lubrication analysis, gets no list, so no grade can be picked.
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
        public override System.ComponentModel.TypeConverter.StandardValuesCollection
                                GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(OilFilmAnalysis.ViscosityGrade);
        }

        /// <summary>
        /// The match against the list entries is exact and case-sensitive.
        /// </summary>
        public static bool ValidateValue(string value)
        {
            return OilFilmAnalysis.ViscosityGrade.Contains(value);
        }
    }
}
