/*
 * Code-behind for an editor control whose inner TextBox is bound two-way to the control's own
 * Expression dependency property through a replaceable GlobalParameterConverter, with a unit label
 * shown in a second grid column. Rebind builds that binding from scratch, including converter and
 * min/max validation rules. It runs whenever the converter, culture, bounds or error message
 * change, and when the trigger is set through its CLR setter. One GlobalParameterEditorState
 * instance is shared with the converter, both as the converter parameter and through
 * InitializeState. Its DisplayedUnitText notifications redraw the unit label, and any Expression
 * change raises the bubbling ExpressionChangedA event.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters;
using QuantityTypes;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    public partial class GlobalParameterEditor
    {
        /// <summary>
        /// Changing the converter rebuilds the TextBox binding, because the converter is copied
        /// into the Binding object when it is built.
        /// </summary>
        public static readonly DependencyProperty ConverterProperty =
            DependencyProperty.Register("Converter", typeof(GlobalParameterConverter),
                typeof(GlobalParameterEditor),
                new PropertyMetadata(null, ConverterChangedCallback));

        /// <summary>
        /// Lives as long as the control, so the converter always receives the same state object
        /// across rebinds.
        /// </summary>
        private readonly GlobalParameterEditorState state = new GlobalParameterEditorState();
        
        public GlobalParameterEditor()
        {
            // Created first, since RefreshUnitDisplay dereferences it and can be reached from
            // property-change callbacks.
            TranslationConverter = new GlobalParameterEditorTranslationConverter();
            InitializeComponent();
            DataObject.AddPastingHandler(TextBox, OnPaste);
            TextBox.PreviewTextInput += TextBoxOnPreviewTextInput;
            // Default metadata values never fire their change callbacks, so the default unit
            // column width of 35 and the visibility rule that depends on it have to be applied
            // here by hand. This must come after InitializeComponent, which creates InnerGrid.
            ResizeInnerGrid(UnitAreaWidth);
            // Subscribed after the state has already set its initial empty text, so the unit label
            // is first drawn by Rebind or by later unit changes.
            State.PropertyChanged+=ConverterOnPropertyChanged;
        }

        /// <summary>
        /// CLR wrapper that adds and removes handlers on the routed event, so handlers also receive
        /// events bubbling from nested editors.
        /// </summary>
        public event RoutedEventHandler ExpressionChangedA
        {
            add { AddHandler(ExpressionChangedEvent, value); }
            remove { RemoveHandler(ExpressionChangedEvent, value); }
        }

        public static readonly RoutedEvent ExpressionChangedEvent =
        EventManager.RegisterRoutedEvent("ExpressionChangedA", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
        typeof(GlobalParameterEditor));

        public GlobalParameterConverter Converter
        {
            get => (GlobalParameterConverter) GetValue(ConverterProperty);
            set => SetValue(ConverterProperty, value);
        }

        public static readonly DependencyProperty DisplayCultureProperty =
            DependencyProperty.Register("DisplayCulture", typeof(CultureInfo), typeof(GlobalParameterEditor),
                new PropertyMetadata(CultureInfo.InvariantCulture, DisplayCultureProprtyChangedCallback));

        public string CustomDisplayUnit
        {
            // Reads the shared state rather than CustomDisplayUnitProperty, so the value reflects
            // whatever unit the converter last set.
            get => State?.DisplayedUnitText ?? string.Empty;
            set
            {
                // Null, empty or whitespace text is ignored, so the current unit stays. This
                // differs from the dependency-property callback, which forwards any string.
                if (string.IsNullOrWhiteSpace(value) || value == string.Empty)
                {
                    return;
                }
                State?.UpdateDisplayUnitText(value);
            }
        }

        public static readonly DependencyProperty UnitAreaVisibilityProperty =
            DependencyProperty.Register("UnitAreaVisibility", typeof(Visibility), typeof(GlobalParameterEditor),
                new PropertyMetadata(DefaultUnitAreaVisibility, UnitAreaVisibilityPropertyChangedCallback));

        public static readonly DependencyProperty UnitAreaWidthProperty =
            DependencyProperty.Register("UnitAreaWidth", typeof(double), typeof(GlobalParameterEditor),
                new PropertyMetadata(DefaultUnitCellWidth, UnitAreaWidthPropertyChangedCallback));

        public static readonly DependencyProperty UnitSpecialFontSizeProperty =
            DependencyProperty.Register("UnitSpecialFontSize", typeof(int), typeof(GlobalParameterEditor),
                new PropertyMetadata(9, SpecialFontSizeChangedCallback));

        /// <summary>
        /// The field is private, but the public CLR wrapper and the PropertyPath in Rebind both use
        /// it. The validate callback blocks the Binding.DoNothing sentinel from being stored.
        /// </summary>
        private static readonly DependencyProperty ExpressionProperty =
            DependencyProperty.Register("Expression", typeof(object), typeof(GlobalParameterEditor),
                new PropertyMetadata(
                    null,
                    (d, e) => { ((GlobalParameterEditor) d).OnExpressionChanged(e); },
                    null),
                ValidateExpressionChanged);

        public object Expression
        {
            get => GetValue(ExpressionProperty);
            set => SetValue(ExpressionProperty, value);
        }

        public CultureInfo DisplayCulture
        {
            get => (CultureInfo) GetValue(DisplayCultureProperty);
            set => SetValue(DisplayCultureProperty, value);
        }

        public Visibility UnitAreaVisibility
        {
            get => (Visibility) GetValue(UnitAreaVisibilityProperty);
            set => SetValue(UnitAreaVisibilityProperty, value);
        }

        public double UnitAreaWidth
        {
            get => (double) GetValue(UnitAreaWidthProperty);
            set => SetValue(UnitAreaWidthProperty, value);
        }

        public int UnitSpecialFontSize
        {
            get => (int) GetValue(UnitSpecialFontSizeProperty);
            set => SetValue(UnitSpecialFontSizeProperty, value);
        }

        /// <summary>
        /// Turns unit text into a sequence of inlines, taking the special font size as its
        /// parameter.
        /// </summary>
        private IValueConverter TranslationConverter { get; set; }

        private const double DefaultUnitCellWidth = 35;
        private const Visibility DefaultUnitAreaVisibility = Visibility.Visible;
        public GlobalParameterEditorState State => state;

        public HorizontalAlignment HorizontalContentAlignment
        {
            get { return (HorizontalAlignment)GetValue(HorizontalContentAlignmentProperty); }
            set { SetValue(HorizontalContentAlignmentProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// Defaults to Right alignment. The callback pushes each new value onto the inner TextBox.
        /// </summary>
        public static readonly DependencyProperty HorizontalContentAlignmentProperty =
                                              DependencyProperty.Register("HorizontalContentAlignment", typeof(HorizontalAlignment),
                                              typeof(GlobalParameterEditor), new PropertyMetadata(HorizontalAlignment.Right, HorizontalContentAlignmentPropertyChanged));

        /// <summary>
        /// Forwarded to the inner TextBox by its change callback. It does not affect the binding or
        /// validation.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(GlobalParameterEditor), 
            new PropertyMetadata(false, IsReadOnlyPropertyChanged));

        public static readonly DependencyProperty CustomDisplayUnitProperty = DependencyProperty.Register(
            "CustomDisplayUnit", typeof(string), typeof(GlobalParameterEditor),
            new PropertyMetadata(string.Empty, CustomDisplayUnitPropertyChanged));

        private static void UpdateSourceTriggerEditorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
           
        }

        /// <summary>
        /// The trigger is copied into a new Binding, so changing it requires the rebind done here.
        /// </summary>
        public UpdateSourceTrigger UpdateSourceTriggerEditor
        {
            get { return (UpdateSourceTrigger)GetValue(UpdateSourceTriggerEditorProperty); }
            set
            {
                SetValue(UpdateSourceTriggerEditorProperty, value);
                Rebind();
            }
        }

        /// <summary>
        /// Setting the property in XAML or through a binding bypasses the CLR setter. The callback
        /// re-enters the setter with the value already stored, so SetValue raises no further change
        /// and only Rebind runs.
        /// </summary>
        private static void MaxBoundValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GlobalParameterEditor editor)
            {
                editor.MaxBoundValue = (double)e.NewValue;
            }
        }

        public double MaxBoundValue
        {
            get { return (double)GetValue(MaxBoundValueProperty); }
            set
            {
                SetValue(MaxBoundValueProperty, value);
                Rebind();
            }
        }

        private static void MinBoundValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GlobalParameterEditor editor)
            {
                editor.MinBoundValue = (double)e.NewValue;
            }
        }

        public double MinBoundValue
        {
            get { return (double)GetValue(MinBoundValueProperty); }
            set
            {
                SetValue(MinBoundValueProperty, value);
                Rebind();
            }
        }

        private static void DefaultBoundValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GlobalParameterEditor editor)
            {
                editor.DefaultBoundValue = (double)e.NewValue;
            }
        }

        public double DefaultBoundValue
        {
            get { return (double)GetValue(DefaultBoundValueProperty); }
            set
            {
                SetValue(DefaultBoundValueProperty, value);
                Rebind();
            }
        }

        private static void ErrorMessageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GlobalParameterEditor editor)
            {
                editor.ErrorMessage = (string)e.NewValue;
            }
        }

        public string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set
            {
                SetValue(ErrorMessageProperty, value);
                Rebind();
            }
        }

        public static readonly DependencyProperty UpdateSourceTriggerEditorProperty = DependencyProperty.Register(
            "UpdateSourceTriggerEditor", typeof(UpdateSourceTrigger), typeof(GlobalParameterEditor),
            new PropertyMetadata(UpdateSourceTrigger.LostFocus, UpdateSourceTriggerEditorChanged));

        /// <summary>
        /// All three bounds default to NaN, which Rebind reads as "not set". The default error
        /// message is empty, which lets the rule build its own text.
        /// </summary>
        public static readonly DependencyProperty MaxBoundValueProperty = DependencyProperty.Register("MaxBoundValue", typeof(double), typeof(GlobalParameterEditor), new PropertyMetadata(double.NaN, MaxBoundValueChanged));
        public static readonly DependencyProperty MinBoundValueProperty = DependencyProperty.Register("MinBoundValue", typeof(double), typeof(GlobalParameterEditor), new PropertyMetadata(double.NaN, MinBoundValueChanged));
        public static readonly DependencyProperty DefaultBoundValueProperty = DependencyProperty.Register("DefaultBoundValue", typeof(double), typeof(GlobalParameterEditor), new PropertyMetadata(double.NaN, DefaultBoundValueChanged));
        public static readonly DependencyProperty ErrorMessageProperty = DependencyProperty.Register("ErrorMessage", typeof(string), typeof(GlobalParameterEditor), new PropertyMetadata("", ErrorMessageChanged));

        private static bool ValidateExpressionChanged(object value)
        {
            // WPF rejects a value for which this returns false, so setting Expression to
            // Binding.DoNothing fails instead of storing the sentinel.
            return value != Binding.DoNothing;
        }

        private void OnExpressionChanged(DependencyPropertyChangedEventArgs args)
        {
            // Both values are typed object, so this is a reference comparison, and equal but
            // separately boxed values still raise the event.
            if (args.OldValue != args.NewValue)
            {
                RaiseEvent(new ExpressionChangedEventArgs(ExpressionChangedEvent));
            }
        }

        private void TextBoxOnPreviewTextInput(object sender, TextCompositionEventArgs textCompositionEventArgs)
        {
           
        }

        private void OnPaste(object sender, DataObjectPastingEventArgs dataObjectPastingEventArgs)
        {
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // Moves keyboard focus into the inner TextBox whenever the control itself receives
            // focus, so typing goes straight to the text.
            TextBox.Focus();
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Moves focus to the next element in tab order. With the default LostFocus trigger, this
        /// commits the typed text through the converter into Expression.
        /// </summary>
        public void LeaveFocus()
        {
            var request = new TraversalRequest(FocusNavigationDirection.Next);
            TextBox.MoveFocus(request);
        }

        /// <summary>
        /// Pushes the current text through the converter and validation into Expression whatever
        /// the trigger is. It does nothing if the TextBox has no binding yet.
        /// </summary>
        public void ForceRefreshExpression()
        {
            var tbb = TextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            tbb?.UpdateSource();
        }

        private static void ConverterChangedCallback(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            (dependencyObject as GlobalParameterEditor)?.Rebind();
        }

        private static void DisplayCultureProprtyChangedCallback(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            (dependencyObject as GlobalParameterEditor)?.Rebind();
        }

        /// <summary>
        /// Replaces the TextBox binding completely, so rules and settings from the previous binding
        /// are discarded rather than merged. The Source is the control itself, which makes
        /// Expression the far end of a two-way binding.
        /// </summary>
        private void Rebind()
        {
            var binding = new Binding
            {
                Converter = Converter,
                ConverterCulture = DisplayCulture ?? CultureInfo.InvariantCulture,
                ConverterParameter = State,
                Source = this,
                Path = new PropertyPath(ExpressionProperty),
                Mode = BindingMode.TwoWay,
                NotifyOnValidationError = true,
                UpdateSourceTrigger = UpdateSourceTriggerEditor
            };
            if (Converter != null)
            {
                // The converter's own rules are added before the bounds rule, so they run first
                // within the same validation step.
                foreach (var validationRule in Converter.GetValidationRules())
                {
                    binding.ValidationRules.Add(validationRule);
                }
                // A bounds rule is added only when both Min and Max are set. For example, Min 0
                // with Max NaN adds no bounds rule at all.
                if (!double.IsNaN(MinBoundValue) && !double.IsNaN(MaxBoundValue))
                {
                    // If a default is also set, the default value is accepted even when it lies
                    // outside the range. For example, Min 10, Max 100, Default 0 accepts 0.
                    if (!double.IsNaN(DefaultBoundValue))
                    {
                        binding.ValidationRules.Add(
                            new ValidationRuleMinMaxDefaultValue(MinBoundValue, MaxBoundValue, DefaultBoundValue, ErrorMessage)
                            {
                                ValidationStep = ValidationStep.UpdatedValue,
                                ValidatesOnTargetUpdated = true
                            });
                    }
                    else
                    {
                        binding.ValidationRules.Add(
                            new ValidationRuleMinMaxValue(MinBoundValue, MaxBoundValue, ErrorMessage)
                            {
                                ValidationStep = ValidationStep.UpdatedValue,
                                ValidatesOnTargetUpdated = true
                            });
                    }
                }
            }
            TextBox?.SetBinding(System.Windows.Controls.TextBox.TextProperty, binding);
            if (Converter != null)
            {
                // Lets the converter fill the shared state, such as the unit text, after the new
                // binding is in place.
                Converter.InitializeState(State);
                 RefreshUnitDisplay(State.DisplayedUnitText);
            }
            else 
            {
                // With no converter, a fixed placeholder text is shown in the unit area.
                RefreshUnitDisplay("#CNV#");
            }
        }

        /// <summary>
        /// Listens to the shared state, not the converter. Only unit-text changes redraw, and the
        /// state raises one on every assignment, even when the text is unchanged.
        /// </summary>
        private void ConverterOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DisplayedUnitText")
            {
                string unitText = State.DisplayedUnitText;
                RefreshUnitDisplay(unitText);
            }
        }

        private void RefreshUnitDisplay(string unitText)
        {
            UnitTextBlock.Inlines.Clear();
            // The translation converter must return an IEnumerable<Inline> for this cast to
            // succeed. The old inlines are cleared first, so the label never shows two units.
            UnitTextBlock.Inlines.AddRange((System.Collections.Generic.IEnumerable<Inline>) 
                TranslationConverter.Convert(unitText, typeof(System.Collections.Generic.IEnumerable<Inline>),
                    UnitSpecialFontSize, DisplayCulture));
        }

        private static void SpecialFontSizeChangedCallback(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            (dependencyObject as GlobalParameterEditor)?.RefreshUnitDisplay(((GlobalParameterEditor)dependencyObject).State.DisplayedUnitText);
        }

        private static void UnitAreaVisibilityPropertyChangedCallback(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            (dependencyObject as GlobalParameterEditor)?.ApplyUnitAreaVisibility((Visibility) e.NewValue);
        }

        private static void UnitAreaWidthPropertyChangedCallback(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            (dependencyObject as GlobalParameterEditor)?.ResizeInnerGrid((double) e.NewValue);
        }

        private void ApplyUnitAreaVisibility(Visibility newValue)
        {
            // A unit column narrower than 1 forces Collapsed, whatever visibility was requested.
            // For example, width 0.5 with Visible gives Collapsed, while width 35 gives Visible.
            UnitTextBlock.Visibility = InnerGrid.ColumnDefinitions[1].Width.Value < 1 ? Visibility.Collapsed : newValue;
        }

        private void ResizeInnerGrid(double newValue)
        {
            // Column 1 is the unit column. The visibility is re-applied because its rule depends
            // on this width.
            InnerGrid.ColumnDefinitions[1].Width = new GridLength(newValue);
            ApplyUnitAreaVisibility(UnitAreaVisibility);
        }

        protected override void OnStyleChanged(Style oldStyle, Style newStyle)
        {
            base.OnStyleChanged(oldStyle, newStyle);

        }

        private static void HorizontalContentAlignmentPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            (dependencyObject as GlobalParameterEditor).TextBox.HorizontalContentAlignment = (HorizontalAlignment)e.NewValue;
        }

        private static void IsReadOnlyPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            (dependencyObject as GlobalParameterEditor).TextBox.IsReadOnly = (bool)e.NewValue;
        }

        private static void CustomDisplayUnitPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            (dependencyObject as GlobalParameterEditor)?.State?.UpdateDisplayUnitText((string) e.NewValue);
        }
    }
}
