/*
 * WPF value converter that turns a position string into the frame number at that position, using
 * the frame table returned by a static GetFrameTable method on a configurable provider type.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;

namespace GALDALOR.Nauticus.FrameTable.Plugin.Utils
{
    public class FrameTablePositionConverter : IValueConverter
    {
        public Type FrameTableProvider { get; set; }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A replacement type must expose a public static parameterless GetFrameTable method,
            // because it is invoked with no target and no arguments.
            Type providerType = FrameTableProvider ?? typeof(FrameTableProvider);
            
            var method = providerType.GetMethod(nameof(Utils.FrameTableProvider.GetFrameTable));
            var frameTable = method.Invoke(null, null) as IFrameTableModel;
            // Without a valid frame table the input passes through unchanged; a non-string value
            // then yields null.
            if (frameTable == null || !frameTable.IsValid())
                return value;

            if (!(value is string strValue))
                return null;

            // Bare numbers are treated as millimetres, so "5000" becomes "5000mm"; strings
            // starting with "#" stay frame positions.
            if (!strValue.StartsWith("#") && !FrameUtils.ValidatePositionInMm(strValue))
            {
                strValue = strValue + "mm";
            }

            if (!FrameUtils.ValidatePosition(strValue) && !FrameUtils.ValidatePositionInMm(strValue))
                return value;

            double position = frameTable.TryEvaluateXPosString(strValue);
            var frameNo = frameTable.GetFrameNoAtPos(position);
                
            return frameNo;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The same forward conversion runs in both directions.
            return Convert(value, targetType, parameter, culture);
        }
    }
}
