/*
 * WPF value converter that decides whether a bracket's material field is shown. For
 * single-attachment brackets, only HBB and HSCUB give Visible and every other bracket type gives
 * Collapsed. Any other input gives Visible, including double or SinglePlus attachments, null and
 * non-bracket values. The binding is one-way, so converting back throws.
 */
using System;
using System.Windows.Data;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System.Windows;

namespace GALDALOR.Nauticus.Libraries.Plugin.Converters
{
    public class BracketMaterialVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            BracketTemplate b = value as BracketTemplate;
            if (b != null && b.mAttachmentType == StiffenerAttachmentTypes.Single)
            {
                switch (b.mBracketType)
                {
                    case BracketTypes.HBB:
                    case BracketTypes.HSCUB:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;
                }
            }
            else
            {
                return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
