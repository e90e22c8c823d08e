/*
 * Makes a CheckBox stand for a value of any type, bound through IsCheckedSource, by passing the
 * work to a BooleanConversionHandler created in the constructor. The explicit interface events
 * forward to the CheckBox's own Checked, Unchecked, Loaded and Click events, so the handler can
 * subscribe without knowing the concrete control. A change of IsCheckedSource reaches the
 * handler's static ValueChanged callback, which sets IsChecked. A change of the check state makes
 * the handler write a value back to IsCheckedSource. Both directions set the shared IsEditing flag
 * around their write, so neither side echoes the other's update.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters
{
    public class BooleanConversionCheckBox : CheckBox, IBooleanConversionControl
    {
        public bool RememberPreviousSelection
        {
            get => (bool)GetValue(RememberPreviousSelectionProperty);
            set => SetValue(RememberPreviousSelectionProperty, value);
        }

        /// <summary>
        /// The handler subscribes to Loaded here and attaches its Checked and Unchecked handlers
        /// only when the control loads.
        /// </summary>
        public BooleanConversionCheckBox()
        {
            _booleanConversionHandler = new BooleanConversionHandler(this);
        }

        /// <summary>
        /// BooleanConversionHandler looks this field up by reflection under the exact name
        /// IsCheckedSourceProperty, so renaming it stops write-back. Its callback updates IsChecked
        /// whenever the source changes.
        /// </summary>
        public static readonly DependencyProperty IsCheckedSourceProperty = DependencyProperty.Register(
            "IsCheckedSource", typeof(object),
            typeof(BooleanConversionCheckBox),
            new PropertyMetadata(BooleanConversionHandler.ValueChanged));

        /// <summary>
        /// The handler uses this when the box is checked while the source holds its type's default
        /// value and no earlier value was remembered.
        /// </summary>
        public static readonly DependencyProperty InitialValueProperty =
            DependencyProperty.Register("InitialValue", typeof(object),
                typeof(BooleanConversionCheckBox));

        /// <summary>
        /// Defaults to true, so unchecking keeps the old source value for the next check.
        /// </summary>
        public static readonly DependencyProperty RememberPreviousSelectionProperty =
            DependencyProperty.Register("RememberPreviousSelection", typeof(bool),
                typeof(BooleanConversionCheckBox), new PropertyMetadata(true));

        event RoutedEventHandler IBooleanConversionControl.Checked
        {
            add { Checked += value; }
            remove { Checked -= value; }
        }

        event RoutedEventHandler IBooleanConversionControl.Unchecked
        {
            add { Unchecked += value; }
            remove { Unchecked -= value; }
        }

        event RoutedEventHandler IBooleanConversionControl.Loaded
        {
            add { Loaded += value; }
            remove { Loaded -= value; }
        }

        event RoutedEventHandler IBooleanConversionControl.Click
        {
            add { Click += value; }
            remove { Click -= value; }
        }

        /// <summary>
        /// This field holds a reference to the handler created in the constructor.
        /// </summary>
        private BooleanConversionHandler _booleanConversionHandler;

        public object InitialValue
        {
            get {
                return (object) GetValue(InitialValueProperty);
            }
            set {
                SetValue(InitialValueProperty, value);
            }
        }

        /// <summary>
        /// This is a plain flag rather than a dependency property. It is true only while the
        /// handler is pushing a value in either direction.
        /// </summary>
        public bool IsEditing { get; set; }

        public object IsCheckedSource
        {
            get => GetValue(IsCheckedSourceProperty);
            set => SetValue(IsCheckedSourceProperty, value);
        }
    }
}
