using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
    /// <summary>
    /// Provides converter that can be used as a base for custom converter
    /// Converter stores input values in first culture invariant and them converts them using cultures
    /// </summary>
    public abstract class GlobalParameterConverter : DependencyObject, IValueConverter
    {
        /// <summary>
        /// Stored numeric strings are always written and read with this culture, so saved data does
        /// not depend on the locale.
        /// </summary>
        protected readonly CultureInfo InternalCulture = CultureInfo.InvariantCulture;

        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public abstract object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);

        /// <summary>
        /// Initializes a converter state.
        /// </summary>
        /// <param name="state"></param>
        protected internal virtual void InitializeState(GlobalParameterEditorState state)
        {
        }

        /// <summary>
        /// Override this to provide a list of <see cref="ValidationRule"/> implementing a bridge between the input string and the underlying source
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerable<ValidationRule> GetValidationRules()
        {
            yield break;
        }
    }
}
