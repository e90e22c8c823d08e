/*
 * Multi-value converter deciding whether a property row is shown for a bracket. values[0] must be
 * the BracketTemplate and values[1] the property's display key. The result is true only when that
 * key is in the list allowed for the bracket's attachment type combined with its bracket type.
 * Fewer than two values, a non-bracket first value, a non-string key, or an unlisted attachment or
 * bracket type all give false. Keys are compared exactly and case-sensitively, so the trailing "
 * *" in "Thickness *" and "Material *" must match the caller's text. Converting back throws.
 */
using System;
using System.Windows.Data;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Libraries.Plugin.Converters
{
    public class ShowProperyForBracketConverter : IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length >= 2)
            {
                var bracket = values[0] as BracketTemplate;
                if (bracket != null)
                {
                    var propKey = values[1] as string;
                    if (propKey != null)
                    {
                        // Each inner switch returns in all its branches. Only attachment types
                        // other than Single, Double and SinglePlus reach the final false.
                        switch (bracket.mAttachmentType)
                        {
                            case StiffenerAttachmentTypes.Single:
                                switch (bracket.mBracketType)
                                {
                                    case BracketTypes.FS:
                                    case BracketTypes.SNIPE:
                                        // Example: an FS bracket with key "Radius" returns true.
                                        // With key "Toe length" it returns false, because toe
                                        // length is listed only for double attachments.
                                        return (propKey == "Thickness *" ||
                                                       propKey == "Material *" ||
                                                       propKey == "Toe height" ||
                                                       propKey == "Length" ||
                                                       propKey == "Radius" ||
                                                       propKey == "Height");
                                    // These two types offer only thickness, material and height;
                                    // toe, length and radius rows stay hidden.
                                    case BracketTypes.RCHB:
                                    case BracketTypes.LRCHB:
                                        return (propKey == "Thickness *" ||
                                                       propKey == "Material *" ||
                                                       propKey == "Height");
                                    case BracketTypes.HBB:
                                    case BracketTypes.HSCUB:
                                        // HBB and HSCUB show only the radius row, and the same
                                        // rule is repeated for SinglePlus attachments below.
                                        return (propKey == "Radius");
                                    default:
                                        return false;
                                }
                            case StiffenerAttachmentTypes.Double:
                                switch (bracket.mBracketType)
                                {
                                    case BracketTypes.STR:
                                    case BracketTypes.WST:
                                        // STR and WST list the toe geometry but neither thickness
                                        // nor material.
                                        return (propKey == "Toe height" ||
                                                       propKey == "Toe length" ||
                                                       propKey == "Toe radius" ||
                                                       propKey == "Length" ||
                                                       propKey == "Radius" ||
                                                       propKey == "Height");
                                    case BracketTypes.AMS:
                                    case BracketTypes.SPTSAMS:
                                        // AMS and SPTSAMS show nothing but the length row.
                                        return propKey == "Length";
                                    default:
                                        return false;
                                }
                            case StiffenerAttachmentTypes.SinglePlus:
                                switch (bracket.mBracketType)
                                {
                                    case BracketTypes.HBB:
                                    case BracketTypes.HSCUB:
                                        return propKey == "Radius";
                                    default:
                                        return false;
                                }

                        }
                    }
                }
            }
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
