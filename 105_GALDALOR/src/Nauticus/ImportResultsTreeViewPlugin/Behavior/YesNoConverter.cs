using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Behavior
{
   /// <summary>
   /// Utility converter for the import odysee results.
   /// Used to convert "No!" into "No", this is an oddity
   /// that exists in odyssee
   /// </summary>
   /// <seealso cref="System.Windows.Data.IValueConverter" />
   public class YesNoConverter : IValueConverter
   {
      public object Convert(object value, Type targetType, object parameter, 
      System.Globalization.CultureInfo culture)
      {
         // Casting a non-string, non-null value throws here. A null value passes through
         // unchanged.
         if ((string)value == "No!")
         {
            return "No";
         }
         return value;
      }
      public object ConvertBack(object value, Type targetType, object parameter, 
         System.Globalization.CultureInfo culture)
      
      {
         // The column is display-only, so no value is ever written back.
         return null;
      }
   }
}
