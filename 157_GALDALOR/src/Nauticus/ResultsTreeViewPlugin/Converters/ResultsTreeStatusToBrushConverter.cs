/*
 * Maps a tree node status to a background brush. Ok and NotOk use translucent green and red, with
 * alphas of 75 and 55. NotComplete uses an opaque colour, and Error uses the shared red brush.
 * Undefined, NotSet and any value that is not a status give UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Converters
{
    public class ResultsTreeStatusToBrushConverter : IValueConverter
    {
        /// <summary>
        /// The alpha values are 75, 255 and 55 out of 255, so only the NotComplete colour is fully
        /// opaque.
        /// </summary>
        readonly Color _colorIsOk = Color.FromArgb(75, 0, 255, 0);
        readonly Color _colorIsNotComplete = Color.FromArgb(255, 10, 200, 100);
        readonly Color _colorIsNotOk = Color.FromArgb(55, 255, 0, 0);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TreeNodeStatus status)
            {
                switch (status)
                {
                    case TreeNodeStatus.Undefined:
                    case TreeNodeStatus.NotSet:
                        // Undefined and NotSet break out of the switch and fall through to
                        // UnsetValue.
                        break;
                    case TreeNodeStatus.Ok:
                        return new SolidColorBrush(_colorIsOk);
                    case TreeNodeStatus.NotComplete:
                        return new SolidColorBrush(_colorIsNotComplete);
                    case TreeNodeStatus.NotOk:
                        return new SolidColorBrush(_colorIsNotOk);
                    case TreeNodeStatus.Error:
                        // Error returns the shared frozen Brushes.Red instead of a new brush.
                        return Brushes.Red;
                }
            }
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
