/*
 * Turns a Message into Visible when it carries a reference object or a related exception, so there
 * are extra details to show, and into Collapsed for anything else, including null or non-Message
 * values; conversion back throws.
 */
using System;
using System.Windows;
using System.Windows.Data;
using GALDALOR.Common;

namespace GALDALOR.Commons.Plugin.Container
{
    public class MessageHaveMoreInfo_VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Message message = value as Message;

            if (message != null)
                return (message.ReferenceObject != null || message.RelatedException != null) ? Visibility.Visible : Visibility.Collapsed;

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
