using System;
using System.Windows.Data;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// Converts type of an object to its icon.
    /// </summary>
    public class ObjectTypeToImageConverter : IValueConverter
    {
		/// <summary>
		/// Converts type of an object to its icon.
		/// </summary>
		/// <param name="value">The object to get the type.</param>
		/// <param name="targetType">The type of the target.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>Icon of the object type.</returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null)
			{
				return null;
			}

			// The icon is chosen by the runtime type of the bound object, not by the binding's
			// target type; a null value shows no image.
			return IconProvider.GetConceptIcon(value.GetType());
		}

		/// <summary>
		/// Converting back is not supported.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="targetType">Type of the target.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>Nothing; always throws.</returns>
		/// <exception cref="System.NotSupportedException"></exception>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The converter is one-way; a two-way binding through it throws on write-back.
			throw new NotSupportedException();
		}
    }
}
