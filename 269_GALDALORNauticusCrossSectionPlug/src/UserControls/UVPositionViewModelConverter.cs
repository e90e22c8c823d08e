using System;
using System.Globalization;
using System.Windows.Data;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// The edit popup's view model of a grid row's node or segment (the first value) while the popup is open (the second):
    /// a new one at each opening, so that the popup edits the node or segment as it is then and a cancelled edit is gone.
    /// </summary>
    public class UVPositionViewModelConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (!Equals(values[1], true))
            {
                return null;
            }
            if (values[0] is UVNode uvNode)
            {
                return new UVNodePositionViewModel(uvNode);
            }
            if (values[0] is UVSegment uvSegment)
            {
                return new UVSegmentPositionViewModel(uvSegment);
            }
            return null;
        }

        /// <summary>
        /// This is a one-way binding only.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
