/*
 * Builds the editor control for one reflected property of a bound object and sets it as this
 * field's Content. Enum properties get a combo box of their values and display names when
 * writable, or a text box showing the current value's display name when read-only. Boolean
 * properties get a check box. Other types get a text box whose binding writes back only on an
 * explicit update, with a quantity converter and a raw-value format rule for number or quantity
 * types. Text boxes also join the inherited validation scope when the property names one.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;
using System.Windows.Controls.Primitives;

namespace GALDALOR.NMCP.Common.MVVM
{
    /// <summary>
    /// Interaction logic for Content.xaml
    /// </summary>
    public partial class Content : FieldBase
    {
        public Content()
        {
            InitializeComponent();
        }

        #region Overrides
        /// <summary>
        /// Load key data from data artifact
        /// </summary>
        /// <param name="target">Data grid</param>
        /// <param name="propertyInfo">Property info</param>
        protected override void LoadData(object target, PropertyInfo propertyInfo)
        {
            // A null property leaves Content as it was; the control for the property is built only
            // after this check.
            if (propertyInfo != null)
            {
                // The read-only flag selects the enum control and sets the binding mode and
                // editability of the other controls.
                bool readOnly = ReflectionHelper.IsReadOnly(propertyInfo);
                FrameworkElement content = null;
                Type type = propertyInfo.PropertyType;
                Type enumType;
                // IsEnum hands back the enum type through its out parameter, and the rest of this
                // branch lists and describes values from enumType rather than from type.
                if (type != null && ReflectionHelper.IsEnum(type, out enumType))
                {
                    if (!readOnly)
                    {
                        // SelectedIndex 0 is only a starting state; the SelectedValue set below
                        // replaces it with the property's current value.
                        ComboBox comboBox = new ComboBox
                        {
                            SelectedIndex = 0
                        };

                        // Get all the values in a given enum
                        Array values = enumType.GetEnumValues();
                        List<EnumerationMember> enumerations = new List<EnumerationMember>();
                        foreach (Object value in values)
                            {
                                var enumerationMember = new EnumerationMember {
                                    Value = value,
                                    Description = ReflectionHelper.GetEnumDisplayName(enumType, value)
                                };
                                enumerations.Add(enumerationMember);
                            }

                        // Each item is an EnumerationMember, so the list shows Description but
                        // selects and binds by the raw enum Value.
                        comboBox.ItemsSource       = enumerations;
                        comboBox.DisplayMemberPath = "Description";
                        comboBox.SelectedValuePath = "Value";
                        comboBox.IsReadOnly        = readOnly;
                        comboBox.SetValue(
                            ScrollViewer.HorizontalScrollBarVisibilityProperty,
                            ScrollBarVisibility.Hidden);
                        comboBox.SetValue(
                            ScrollViewer.VerticalScrollBarVisibilityProperty,
                            ScrollBarVisibility.Hidden);
                        content = comboBox;

                        // The binding has no Source, so it resolves the property name against the
                        // inherited DataContext and writes back on every selection change.
                        Binding binding = new Binding
                        {
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                            Path = new PropertyPath(propertyInfo.Name),
                            Mode = BindingMode.TwoWay
                        };
                        comboBox.SetBinding(Selector.SelectedValueProperty, binding);

                        // The current value is read straight from target, and the handler below
                        // writes straight back to target, in addition to the binding.
                        comboBox.SelectedValue = propertyInfo.GetValue(target, null);
                        comboBox.SelectionChanged += (sender, e) =>
                        {
                            // SelectedIndex is -1 when nothing is selected, for example when the
                            // value is not among the items, and then nothing is written back.
                            if (comboBox.SelectedIndex >= 0)
                            {
                                propertyInfo.SetValue(target, comboBox.SelectedValue, null);
                            }
                        };
                    }
                    else
                    {
                        NumberTextBox numberTextBox = new NumberTextBox();
                        // When no description is found, content stays null and the field ends up
                        // with empty Content.
                        EnumDescription enumDescription = ReflectionHelper.GetEnumDescription(enumType, propertyInfo.GetValue(target, null));
                        if (enumDescription != null)
                        {
                            numberTextBox.Text = enumDescription.DisplayName;
                            numberTextBox.IsReadOnly = readOnly;
                            content = numberTextBox;
                        }
                    }
                }
                else if (ReflectionHelper.IsBoolean(type))
                {
                    CheckBox checkBox = new CheckBox
                    {
                        IsEnabled = !readOnly
                    };
                    // A read-only property gets a one-way binding and a disabled box, so it can't
                    // be toggled.
                    checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding(propertyInfo.Name)
                    {
                        Mode = readOnly ? BindingMode.OneWay : BindingMode.TwoWay
                    });
                    string displayName = ReflectionHelper.GetBooleanDisplayName(propertyInfo);
                    // The display name is the label when it is non-empty; otherwise the property's
                    // description name is used.
                    checkBox.Content = !string.IsNullOrEmpty(displayName) ? displayName : ReflectionHelper.GetDescriptionName(propertyInfo);
                    content = checkBox;
                }
                else 
                {

                    TextBox textBox;
                    // Strings also get a NumberTextBox, but only number or quantity types are
                    // right-aligned.
                    if (ReflectionHelper.IsNumberOrQuantity(type) || type == typeof(string))
                    {
                        textBox = new NumberTextBox();
                        if (ReflectionHelper.IsNumberOrQuantity(type))
                        {
                            textBox.TextAlignment = TextAlignment.Right;
                        }
                    }
                    else
                    {
                        textBox = new TextBox();
                    }
                    // With an Explicit trigger, typing alone never updates the source; something
                    // must call UpdateSource on the binding expression.
                    Binding binding = new Binding
                    {
                        UpdateSourceTrigger = UpdateSourceTrigger.Explicit
                    };
                    textBox.Tag = propertyInfo;
                    binding.Path = new PropertyPath(propertyInfo.Name);
                    binding.Mode = readOnly ? BindingMode.OneWay : BindingMode.TwoWay;
                    // Errors from the source's IDataErrorInfo indexer and exceptions from
                    // conversion or the setter both show as validation errors.
                    binding.ValidatesOnDataErrors = true;
                    binding.ValidatesOnExceptions = true;
                    binding.ConverterCulture = CultureInfo.CurrentCulture;
                    // Only number or quantity types get a converter; for other types the binding
                    // keeps its default conversion.
                    SetConverter(binding, propertyInfo.PropertyType, ReflectionHelper.GetStringFormat(propertyInfo));
                    textBox.SetBinding(TextBox.TextProperty, binding);
                    textBox.IsReadOnly = readOnly;
                    ConfigureValidationScope(propertyInfo, textBox);
                    content = textBox;
                }
                // Content is set even when content is null.
                Content = content;
            }
        }

        private void ConfigureValidationScope(PropertyInfo propertyInfo, TextBox textBox)
        {
            // Registration happens only when the property names a non-empty scope and an inherited
            // ValidationScope exists; otherwise the text box is left unscoped.
            string scopeName = ReflectionHelper.GetValidationScope(propertyInfo);
            ValidationScope validationScope = ValidationScope;
            if (!string.IsNullOrEmpty(scopeName) && validationScope != null)
            {
                // The scope records the text box's Text binding under the scope name, and the two
                // attached values link the box back to that scope and name.
                validationScope.AddBindingTarget(scopeName, new BindingTarget(TextBox.TextProperty, textBox));
                textBox.SetValue(ValidationScopeProperty, validationScope);
                textBox.SetValue(ScopeNameProperty, scopeName);
            }
        }

        private void SetConverter(Binding binding, Type propertyType, string displayFormat)
        {
            // For types other than number or quantity, the binding is returned untouched.
            if (ReflectionHelper.IsNumberOrQuantity(propertyType))
            {
                binding.Converter          = new QuantityConverter(displayFormat);
                // The same CalculationContext goes to the converter as its parameter and to the
                // validation rule.
                binding.ConverterParameter = CalculationContext;

                /***
                 * Using RawProposedValue as validation instead of the custom formatting,isNumber etc routine
                 * Sometimes the value could be 19.55^ m and Validations fail, but its an acceptable value
                 */

                binding.ValidationRules.Add(new FormatValidationRule(propertyType, CalculationContext)
                {
                    ValidationStep = ValidationStep.RawProposedValue
                });
            }
        }
        #endregion
    }
}
