/*
 * Attribute that carries a numeric format string and a unit name for a property. GetDisplayString
 * formats doubles with the format string, Quantity values through UnitSettingMgr with the unit
 * name, and any other value with ToString.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;
using System;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class SaDisplayFormatAttribute : Attribute
    {
        public string DisplayFormat { get; set; }
        public string UnitName { get; set; }

        public string GetDisplayString(object value)
        {
            return GetDisplayString(value, DisplayFormat);
        }

        public string GetDisplayString(object value, string displayFormat)
        {
            if (value is double)
            {
                // For example, 3.14159 with format "F2" gives "3.14".
                return ((double)value).ToString(displayFormat);
            }
            else if (value is Quantity)
            {
                return UnitSettingMgr.GetDisplayString((value as Quantity), UnitName, false, false);
            }
            return value.ToString();
        }
    }
}
