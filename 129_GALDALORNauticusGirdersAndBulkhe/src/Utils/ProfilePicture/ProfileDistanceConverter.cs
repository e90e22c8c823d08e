/*
 * A one-way multi-binding converter that turns a distance (values[0]) into a pixel offset, using
 * the profile unit adapter in values[1]. A null distance gives 0. A missing adapter, or any
 * conversion failure such as an unconvertible value, gives null. A distance the adapter rejects as
 * out of range also gives 0. The result is a double unless the binding target is a string.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture
{
    public class ProfileDistanceConverter : DependencyObject, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] == null)
            {
                // A null distance is placed at offset 0 rather than failing the binding.
                return 0d;
            }

            var girderProfileParameters = values[1] as IProfilePictureUnitAdapter;
            if (girderProfileParameters == null)
            {
                return null;
            }

            try
            {
                var valueToRescale = System.Convert.ToDouble(values[0]);

                double rescaleDistance;
                try
                {
                    rescaleDistance = girderProfileParameters.RescaleDistance(valueToRescale);
                }
                catch (InvalidDistanceException)
                {
                    // Should not throw exception when do scale for stringer position exceeds builing parameter length.
                    // We only need to show figure along frame table plot.
                    return 0d;
                }

                if (targetType == typeof (double))
                {
                    return rescaleDistance;
                }
                if (targetType == typeof (string))
                {
                    // Invariant formatting keeps a dot as the decimal separator whatever the UI
                    // culture.
                    return rescaleDistance.ToString(CultureInfo.InvariantCulture);
                }

                return rescaleDistance;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only; a binding that pushes values back will throw here.
            throw new NotImplementedException();
        }
    }
}
