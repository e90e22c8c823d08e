/*
 * Converts longitudinal positions to frame-number text and back through an IFrameTable. Doubles
 * and numeric strings are treated as metres and scaled by 1000 before the lookup, while ints are
 * passed through as millimetres. Each result is cut at its first dot. ConvertBack evaluates frame
 * text through the table and returns metres or millimetres depending on the bound property's type.
 * The table is shared by every instance and is either assigned through the setter or looked up in
 * the current workspace.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;

    using OBBEBEX.Sigma.ApplicationCore;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Nauticus.Commons.PresentationCore.Annotations;

    public class MeterToFrameConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Static, so the setter affects all converter instances at once.
        /// </summary>
        private static IFrameTable _frameTable;

        public static IFrameTable FrameTable
        {
            get
            {
                if (_frameTable == null)
                {
                    // The table found here is returned but not stored, so each read repeats the
                    // lookup until the setter assigns one. The result is null when the workspace
                    // has no frame table.
                    var ws = ServiceContainer.Current.Resolve<IWorkspaceService>();
                    if (ws != null)
                    {
                        return ((PluginWorkspace)ws.CurrentWorkspace).Children.OfType<IFrameTable>().FirstOrDefault();
                    }
                }
                return _frameTable;
            }
            set { _frameTable = value; }
        }

        public object Convert(object value, Type targetType, object parameter,
        CultureInfo culture)
        {
            if (value is double dblValue)
            {
                if (FrameTable != null)
                {
                    // Metres are converted to millimetres, so 12.5 is looked up as 12500.
                    var sb = FrameTable.GetFrameNoAtPos(1000 * dblValue);
                    var i = sb.IndexOf('.');
                    // Keeps only the text before the first dot, so "25.3" gives "25". A dot at
                    // index 0 leaves the text whole.
                    if (i > 0)
                    {
                        sb = sb.Substring(0, i);
                    }
                    return sb;
                }
            }

            if (value is int intValue)
            {
                if (FrameTable != null)
                {
                    // Int values are passed as-is, matching the int-as-millimetres convention
                    // stated in the ConvertBack exception.
                    string result = FrameTable.GetFrameNoAtPos(intValue);
                    var i = result.IndexOf('.');
                    if (i > 0)
                    {
                        result = result.Substring(0, i);
                    }
                    return result;
                }
            }

            // String input is parsed with the current culture and treated as metres, like the
            // double branch.
            if (value is string txt && FrameTable != null && double.TryParse(txt, out var xValue))
            {
                string result = FrameTable.GetFrameNoAtPos(1000 * xValue);
                var i = result.IndexOf('.');
                if (i > 0)
                {
                    result = result.Substring(0, i);
                }
                return result;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
        CultureInfo culture)
        {
            // Only the evaluated position is used; the other out values are discarded.
            if (value is string txt && FrameTable != null && FrameTable.TryEvaluateXPosString(txt, out _, out var xValue, out _))
            {
                if (targetType == typeof(double))
                {
                    // Dividing by 1000 turns the evaluated millimetres into metres.
                    return xValue / 1000;
                }
                if (targetType == typeof(int))
                {
                    return xValue;
                }
                // Any target other than double or int throws instead of falling back.
                throw new Exception("Unknown target type for MeterToFrameConverter. Property with binding should be double (m) or int (mm)");
            }

            // Text the table cannot evaluate is returned unchanged.
            return value;
        }
    }
}
