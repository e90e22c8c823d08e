/*
 * Keeps a toggle button's check state in step with a source value of arbitrary type. A source
 * equal to its type's default value means unchecked, and any other value means checked. The static
 * ValueChanged callback pushes the source into IsChecked. The instance handler, attached on
 * Loaded, pushes check changes back. Unchecking writes the default value and may remember the old
 * one. Checking restores, in order: the remembered value, InitialValue, a DefaultValueAttribute
 * value, or the first enum member that is not the default.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters
{
    public class BooleanConversionHandler
    {
        private readonly IBooleanConversionControl _control;

        public BooleanConversionHandler(IBooleanConversionControl control)
        {
            _control = control;
            // Only Loaded is hooked in the constructor, and the check handlers wait until the
            // control loads.
            _control.Loaded += BooleanConversionControlBase_Loaded;
        }

        private void BooleanConversionControlBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Forgets any remembered value on each load, so a reloaded control never restores a
            // value from before.
            _previousValue = null;
            // Detaching first keeps repeated Loaded events from stacking duplicate handlers.
            DetachEvents();
            AttachEvents();
        }

        private void AttachEvents()
        {
            _control.Checked += BoolConversionCheckBox_OnClick;
            _control.Unchecked += BoolConversionCheckBox_OnClick;
        }

        private void DetachEvents()
        {
            _control.Checked -= BoolConversionCheckBox_OnClick;
            _control.Unchecked -= BoolConversionCheckBox_OnClick;
        }

        /// <summary>
        /// Returns null when the source is null, which makes the click handler do nothing, because
        /// no default value can be derived without a type.
        /// </summary>
        private Type GetIsCheckedPropertyType()
        {
            Type type = null;
            if (_control.IsCheckedSource != null)
            {
                type = _control.IsCheckedSource.GetType();
            }
            return type;
        }

        /// <summary>
        /// Holds the source value captured at the last uncheck, only when RememberPreviousSelection
        /// is on.
        /// </summary>
        private object _previousValue = null;

        protected void BoolConversionCheckBox_OnClick(object sender, RoutedEventArgs e)
        {
            var toggleButton = sender as ToggleButton;
            var isCheckedPropertyType = GetIsCheckedPropertyType();
            // Skips write-back for non-toggle senders, for changes made while IsEditing is set,
            // for OneWay bindings and for a null source.
            if (toggleButton == null || _control.IsEditing || CheckIfOneWayBinding(toggleButton) || isCheckedPropertyType == null)
                return;

            object newValue;
            // Only an explicit false counts as unchecked; an indeterminate null falls into the
            // checked branch.
            if (toggleButton.IsChecked.HasValue && !toggleButton.IsChecked.Value)
            {
                if (_control.RememberPreviousSelection)
                {
                    _previousValue = _control.IsCheckedSource;
                }

                newValue = CreateTypesDefaultValue(isCheckedPropertyType);
            }
            else
            {
                var defaultValue = CreateTypesDefaultValue(isCheckedPropertyType);
                // A source that is already non-default already means checked, so nothing is
                // written.
                if (!Equals(_control.IsCheckedSource, defaultValue))
                    return;

                // Example: for an enum with None as its zero member and A next, a source of None
                // with nothing remembered and no InitialValue gives A. If every fallback is null,
                // the current default source is written back unchanged.
                newValue = _previousValue ?? GetInitialValue(defaultValue, isCheckedPropertyType) ?? _control.IsCheckedSource;
            }
            // An indeterminate state yields "unchecked", because GetValueOrDefault returns false.
            toggleButton.CommandParameter = toggleButton.IsChecked.GetValueOrDefault() ? "checked" : "unchecked";
            try
            {
                // With IsEditing set, the ValueChanged callback raised by this write returns at
                // once. The finally block clears the flag even if the setter throws.
                _control.IsEditing = true;
                _control.IsCheckedSource = newValue;
            }
            finally
            {
                _control.IsEditing = false;
            }
        }

        /// <summary>
        /// Reads the static IsCheckedSourceProperty field from the control's runtime type. A value
        /// that is not a DependencyProperty counts as one-way, which blocks write-back. A missing
        /// binding or any mode other than OneWay allows the write.
        /// </summary>
        private static bool CheckIfOneWayBinding(Control control)
        {
            var dependencyProperty =
                control.GetType().GetField("IsCheckedSourceProperty").GetValue(null) as DependencyProperty;
            if (dependencyProperty == null)
                return true;
            var bindingExpression = control.GetBindingExpression(dependencyProperty);
            return bindingExpression != null && bindingExpression.ParentBinding.Mode == BindingMode.OneWay;
        }

        private object GetInitialValue(object defaultValue, Type type)
        {
            if (_control.InitialValue != null)
            {
                return _control.InitialValue;
            }
            var attribute = type.GetAttribute<System.ComponentModel.DefaultValueAttribute>();
            if (attribute == null && type.IsEnum)
            {
                #pragma warning disable CS8603 // Possible null reference return.
                // Enum defaults are the zero value, so this picks the first declared member not
                // equal to zero, or null if there is none.
                return type.GetEnumValues().Cast<object>().FirstOrDefault(element => !Equals(element, defaultValue));
                #pragma warning restore CS8603 // Possible null reference return.
            }

            // Non-enum types with no attribute give null here.
            return attribute?.Value;
        }

        public static void ValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var control = dependencyObject as IBooleanConversionControl;
            var toggleButton = dependencyObject as ToggleButton;
            var checkedValue = e.NewValue;
            // A null new value leaves IsChecked as it was.
            if (control == null || control.IsEditing || toggleButton == null || checkedValue == null)
                return;
            var defaultValue = CreateTypesDefaultValue(e.NewValue.GetType());
            control.IsEditing = true;
            try
            {
                // Examples: "" and 0 uncheck the box, while "abc" and 5 check it.
                toggleButton.IsChecked = !Equals(checkedValue, defaultValue);
            }
            finally
            {
                control.IsEditing = false;
            }
        }

        /// <summary>
        /// A string gives an empty string, a value type gives its zero instance, and any other
        /// reference type gives null. For those other reference types, any non-null source
        /// therefore means checked.
        /// </summary>
        private static object CreateTypesDefaultValue(Type typeOfValue)
        {
            if (typeOfValue == typeof(string))
            {
                return string.Empty;
            }
            object result = null;
            if (typeOfValue.IsValueType)
            {
                result = Activator.CreateInstance(typeOfValue);
            }

            return result;
        }

    }
}
