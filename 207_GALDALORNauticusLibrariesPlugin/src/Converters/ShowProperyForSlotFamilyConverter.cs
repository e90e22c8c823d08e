/*
 * Multi-binding converter that returns true or false for whether a property name, passed as the
 * second value, applies to the slot template passed as the first, judged by the template's slot
 * family.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Libraries.Plugin.Converters
{
    public class ShowProperyForSlotFamilyConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length >= 2)
            {
                SlotTemplate template = values[0] as SlotTemplate;
                if (template != null)
                {
                    string str = values[1] as string;
                    if (str != null)
                    {
                        // Each listed family allows a fixed subset of D3, D4 and D5: for example,
                        // family DL with D4 gives false, while DLa rejects every name.
                        switch (template.mSlotFamily)
                        {
                            case "Da":
                            case "Sa":
                            case "D":
                            case "S":
                                return str == "D3" || str == "D4" || str == "D5";
                            case "DL":
                                return str == "D5";
                            case "DLa":
                                return false;
                            case "LL":
                                return str == "D3" || str == "D4" || str == "D5";
                            case "LLa":
                                return str == "D4" || str == "D5";
                            // Families not listed here allow every name, so an unknown family
                            // gives true.
                            default:
                                return true;
                        }
                    }
                }
            }
            // Fewer than two values, a first value that is not a template, or a second value that
            // is not a string all give false.
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
