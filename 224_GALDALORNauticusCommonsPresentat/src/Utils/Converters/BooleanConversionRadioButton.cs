/*
 * Makes a RadioButton stand for a value of any type bound through IsCheckedSource, with the same
 * shape as the check box variant. The constructor creates a BooleanConversionHandler. The explicit
 * interface events forward the RadioButton's Checked, Unchecked, Loaded and Click events to that
 * handler. Source changes flow through the static ValueChanged callback into IsChecked, and check
 * changes flow back into IsCheckedSource. The IsEditing flag is set during each push, so the two
 * directions do not trigger each other.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters
{
    public class BooleanConversionRadioButton : RadioButton, IBooleanConversionControl
    {
        public bool RememberPreviousSelection
        {
            get => (bool)GetValue(RememberPreviousSelectionProperty);
            set => SetValue(RememberPreviousSelectionProperty, value);
        }

        public BooleanConversionRadioButton()
        {
            // Construction only hooks Loaded; the Checked and Unchecked handlers attach once the
            // button loads.
            _booleanConversionHandler = new BooleanConversionHandler(this);
        }

        /// <summary>
        /// The handler finds this field by reflection under the name IsCheckedSourceProperty, so
        /// the name must stay as it is for write-back to work.
        /// </summary>
        public static readonly DependencyProperty IsCheckedSourceProperty = DependencyProperty.Register(
            "IsCheckedSource", typeof(object),
            typeof(BooleanConversionRadioButton),
            new PropertyMetadata(BooleanConversionHandler.ValueChanged));

        /// <summary>
        /// This value is used on check when the source holds its type's default value and there is
        /// no remembered value.
        /// </summary>
        public static readonly DependencyProperty InitialValueProperty =
            DependencyProperty.Register("InitialValue", typeof(object), typeof(BooleanConversionRadioButton));

        /// <summary>
        /// The default of true keeps the value present at uncheck time so it can be restored on the
        /// next check.
        /// </summary>
        public static readonly DependencyProperty RememberPreviousSelectionProperty =
            DependencyProperty.Register("RememberPreviousSelection", typeof(bool),
                typeof(BooleanConversionRadioButton), new PropertyMetadata(true));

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
        /// This field holds a reference to the handler built in the constructor.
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
        /// This is a plain CLR flag that is raised only while the handler writes in either
        /// direction.
        /// </summary>
        public bool IsEditing { get; set; }

        public object IsCheckedSource
        {
            get => GetValue(IsCheckedSourceProperty);
            set => SetValue(IsCheckedSourceProperty, value);
        }
    }
}
