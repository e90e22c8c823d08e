/*
 * Decides from a Shaft's concentrated mass whether a value may be converted in, and turns any
 * incoming value into its string form.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;

using GALDALOR.Brix.Units;

using GALDALOR.NMCP.ShaftAlignment.Solver;
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    internal class ConcentratedMassTypeConvert : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if(context.Instance is Shaft)
            {
                Shaft shaft = context.Instance as Shaft;
                // Needs a non-null mass whose Amount DoubleHelper does not treat as equal to zero,
                // so a mass of 0 makes the check false.
                if (shaft.MassConcentrated != null && !DoubleHelper.AreEqual(shaft.MassConcentrated.Amount, 0d))
                    return true;
                else
                    return false;
            }
            return false;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The culture argument is not used, and a null value becomes an empty string rather
            // than null.
            if (value != null)
            {
                return value.ToString();
            }
            else
            {
                return string.Empty;
            }

        }
        
    }
}
