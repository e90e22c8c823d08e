/*
 * Lets the user edit one bool, string, long or double value. The constructor records the type,
 * makes the window its own binding source, and shows either the checkbox bound to Check or the
 * text input bound to Value; long and double values start out as their formatted text. GetValue
 * later turns Check or Value back into an object of the recorded type, so the same type drives
 * both steps.
 */
using System;
using System.Windows;
using System.ComponentModel;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    /// <summary>
    /// The PCInputWindow can be used for bool, string, long and double values
    /// and returns the value as an object of that type
    /// through the GetValue() method
    /// </summary>
    public partial class PCInputWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Set once in the constructor and read again by GetValue to pick the conversion.
        /// </summary>
        private System.Type _type;

        private string _inputText;
        public string InputText
        {
            get { return _inputText; }
            set
            {
                _inputText = value;
                RaisePropertyChanged("InputText");
            }
        }

        private string _value;
        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                RaisePropertyChanged("Value");
            }
        }

        private bool _check;
        public bool Check
        {
            get { return _check; }
            set
            {
                _check = value;
                RaisePropertyChanged("Check");
            }
        }

        private Visibility _showCheckBox;
        public Visibility ShowCheckBox
        {
            get { return _showCheckBox; }
            set
            {
                _showCheckBox = value;
                RaisePropertyChanged("ShowCheckBox");
            }
        }
        private Visibility _showTextInput;
        public Visibility ShowTextInput
        {
            get { return _showTextInput; }
            set
            {
                _showTextInput = value;
                RaisePropertyChanged("ShowTextInput");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public PCInputWindow(string inputText, object value, System.Type type)
        {
            InitializeComponent();

            // Binding the window to itself lets the XAML reach InputText, Value, Check and the two
            // visibility properties, each of which raises PropertyChanged when set.
            this.DataContext = this;
            InputText = inputText;

            _type = type;

            if (_type == typeof(bool))
            {
                // The value must be a boxed bool here, because the unboxing cast fails on null or
                // any other type.
                Check = (bool)value;
                this.Width = 200;

                ShowCheckBox = Visibility.Visible;
                ShowTextInput = Visibility.Collapsed;
            }
            else if (_type == typeof(string))
            {
                // Any non-string value becomes null through the as cast.
                Value = value as string;
                textBox.SelectedText = Value;
                textBox.Focus();
                this.Width = 300;

                ShowCheckBox = Visibility.Collapsed;
                ShowTextInput = Visibility.Visible;
            }
            else if (_type == typeof(long))
            {
                // A long such as 42 becomes the text "42", which GetValue later parses back to
                // 42L.
                string strValue = string.Format("{0}", value);
                Value = strValue;
                textBox.SelectedText = Value;
                textBox.Focus();
                this.Width = 300;

                ShowCheckBox = Visibility.Collapsed;
                ShowTextInput = Visibility.Visible;
            }
            else if (_type == typeof(double))
            {
                // Formats with the current culture, so 1.5 may show as "1,5"; double.Parse in
                // GetValue uses the current culture as well, so the text round-trips.
                string strValue = string.Format("{0}", value);
                Value = strValue;
                textBox.SelectedText = Value;
                textBox.Focus();
                this.Width = 300;

                ShowCheckBox = Visibility.Collapsed;
                ShowTextInput = Visibility.Visible;
            }
        }

        public object GetValue()
        {
            // Stays null for any type other than the four handled.
            object result = null;

            if (_type == typeof(bool))
            {
                result = Check;
            }
            else if (_type == typeof(string))
            {
                result = Value;
            }
            else if (_type == typeof(long))
            {
                // Parse throws if the user typed non-numeric text or a number outside the long
                // range.
                result = long.Parse(Value);
            }
            else if (_type == typeof(double))
            {
                result = double.Parse(Value);
            }

            return result;
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // A true DialogResult tells a ShowDialog caller that the value was confirmed.
            DialogResult = true;
            Close();
        }

    }
}
