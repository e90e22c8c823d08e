using System;
using System.Globalization;
using System.Windows.Data;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Behavior
{
   /// <summary>
   /// Utility converter used when a double value needs to be displayed in the Datagrid
   /// as a string formatted with the format given as converter parameter.
   /// </summary>
   /// <seealso cref="System.Windows.Data.IValueConverter" />
   public class FormattedDoubleConverter : IValueConverter
   {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         // The value must be a boxed double and the parameter a string format. The result uses the
         // current culture rather than the culture argument passed in.
         double dblVal = (double)value;
         string format = (string)parameter;
         return dblVal.ToString(format);
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         return null;
      }
   }
}
