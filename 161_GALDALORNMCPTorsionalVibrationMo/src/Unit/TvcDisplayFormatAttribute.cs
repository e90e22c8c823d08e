/*
 * Attribute that carries a format string and a scope, and turns values into display text. Doubles
 * and quantity amounts use the format; quantities take their full unit text from the current data
 * model when one exists. Anything else falls back to ToString.
 */
using System;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Unit
{
	public class TvcDisplayFormatAttribute : Attribute
	{
		public string DisplayFormat { get; set; }

		public string Scope { get; set; }

        public string GetDisplayString(object value)
        {
            return GetDisplayString(value, DisplayFormat);
        }

        public static string GetDisplayString(object value, string displayFormat)
        {
            // A null value throws here. This ToString result is the answer for types that are
            // neither double nor Quantity.
            var displayString = value.ToString();
            if (value is double)
            {
                displayString = ((double)value).ToString(displayFormat);
            }
            else if (value is Quantity)
            {
                // This amount-only text survives only when no current data model exists; otherwise
                // the unit system's full name replaces it.
                displayString = (value as Quantity).Amount.ToString(displayFormat);

                if (TvcDataModel.Current != null)
                {
                    var quanitity = value as Quantity;
                    displayString = TvcDataModel.Current.UnitSystem.GetFullUnitName(quanitity, displayFormat);
                }
            }
            return displayString;
        }
	}
}
