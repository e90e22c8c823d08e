namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Converts lists on to lists of other types.
    /// </summary>
    /// <typeparam name="T">The target type.</typeparam>
    public class ListConverter<T> : IValueConverter
    {
        /// <summary>
        /// The item typeConverter.
        /// </summary>
        private readonly IValueConverter itemConverter;

        /// <summary>
        /// Initializes a new instance of the <see cref="ListConverter{T}"/> class.
        /// </summary>
        /// <param name="itemConverter">The item typeConverter.</param>
        public ListConverter(IValueConverter itemConverter)
        {
            // The item converter is used for every element, so it has to turn each source item
            // into a T.
            this.itemConverter = itemConverter;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // A null source gives an empty list instead of null, so the binding target always gets
            // a list.
            var result = new List<T>();                        
           
            if (value != null)
            {
                foreach (var item in (IEnumerable)value)
                {
                    // The cast throws when the item converter returns something that is not a T,
                    // such as an unset value, and that exception ends the whole conversion.
                    result.Add((T)this.itemConverter.Convert(item, typeof(T), parameter, culture));
                }
            }

            return result;
        }

        /// <summary>
        /// Converting back is not supported.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// Never returns.
        /// </returns>
        /// <exception cref="System.NotSupportedException">Always thrown.</exception>
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
