/*
 * Converts between an employee and its signature text for WPF bindings. An employee shows as its
 * signature, a plain string passes through unchanged, and anything else shows as empty. Converting
 * back asks the service container for an employee built from the entered string.
 */
using System;
using GALDALOR.NMCP.Common.Core;
using System.Globalization;
using System.Windows.Data;
using GALDALOR.NMCP.WorkflowManager.Models;


namespace GALDALOR.NMCP.Explorer.Services
{
    public class EmployeeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IEmployee employee && employee != null)
            {
                return employee.Signature;
            }
            else if (value is string scannedEmployeeSignature)
            {
                return scannedEmployeeSignature;
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string stringValue)
            {
                return ServiceContainer.Current.GetObject<IEmployee>(new object[] { stringValue });
            }
            // Null or any non-string value converts back to null.
            return null;
        }
    }
}
