using System;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Windows.Data;

namespace GALDALOR.NMCP.Explorer.Services
{
    public class CalculationStatusToStringConverter : IValueConverter
    {
        public CalculationStatusToStringConverter()
        {
        }

        /// <summary>
        /// Used for displaying string value in xaml combobox.
        /// </summary>
        public object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            //should go one way and value is enum
            if (value is CalculationStatus)
            {
                CalculationStatus status = (CalculationStatus)value;
                return Enum.GetName(typeof(CalculationStatus), status);
            }
            //other way is string to enum (enum to string might be blank if no such label in enum list)
            else if (value is String)
            {
                // Strings pass through unchanged, so a string-bound property also shows in the
                // combo box.
                return value as String;
            }

            return null;
        }

        /// <summary>
        /// Used for getting updated value from xaml combobox back to underlying string property.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string stringValue = value as string;
            // Null or empty text maps to Draft.
            if (string.IsNullOrEmpty(stringValue)) return WorkflowManager.Models.CalculationStatus.Draft;

            CalculationStatus result;
            // Case-sensitive parse that also accepts numeric text; anything unparseable falls back
            // to Draft.
            if (Enum.TryParse(stringValue, out result))
            {
                return result;
            }

            return WorkflowManager.Models.CalculationStatus.Draft;
        }
    }
}
