/*
 * Maps a tree node status to a point list in a 16 by 16 box. NotComplete gets the right triangle
 * below the diagonal, and Error gets a smaller triangle with its apex at the top. Every other
 * status gets the full square, and non-status values give UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Converters
{
    public class ResultsTreeStatusToPolygonPointsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TreeNodeStatus status;
            if (value is TreeNodeStatus)
            {
                status = (TreeNodeStatus)value;
            }
            else
            {
                return DependencyProperty.UnsetValue;
            }

            switch (status)
            {
                case TreeNodeStatus.NotComplete:
                    return "0,16 16,16, 16,0";
                case TreeNodeStatus.Error:
                    return "2,13 13,13, 8,2";
                // Every status without its own case, including Ok and NotOk, is drawn as the full
                // 16 by 16 square.
                default:
                    return "0,0 0,16 16,16, 16,0";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
