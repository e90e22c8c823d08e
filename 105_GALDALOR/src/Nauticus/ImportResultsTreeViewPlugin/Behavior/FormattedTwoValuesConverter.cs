using System;
using System.Globalization;
using System.Windows.Data;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Behavior
{
   /// <summary>
   /// Utility converter used when data needs to be displayed in the DataGrid with formatted strings
   /// that are made up from two double values. 
   /// For example: Moment[99] = 23.12(-234.42 / 234.12)
   /// </summary>
   public class FormattedTwoValuesConverter : IValueConverter
   {
      /// <summary>
      /// This returns null for every input, so any clipboard binding that uses this converter
      /// copies empty content.
      /// </summary>
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         return null;
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         return null;
      }
   }
}
