// Stand-in for the PropertyTools library (PropertyTools.Wpf.RadioButtonList, ColorToBrushConverter, DelegateCommand):
// small controls and helpers that the grid factories use, built on plain WPF.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace PropertyTools.Wpf
{
    /// <summary>A list of an enum's values, one radio button each (its text through the description converter); the button of
    /// the value held is checked, and checking a button sets the value.</summary>
    public class RadioButtonList : ItemsControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(object), typeof(RadioButtonList), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((RadioButtonList)d).CheckValue()));

        private Type enumType;

        public object Value
        {
            get { return this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        public Type EnumType
        {
            get { return this.enumType; }
            set
            {
                this.enumType = value;
                this.ItemsSource = value != null && value.IsEnum ? Enum.GetValues(value) : null;
            }
        }

        public IValueConverter DescriptionConverter { get; set; }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadioButton { Margin = new Thickness(0, 1, 0, 1) };
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            var button = (RadioButton)element;
            button.Content = this.DescriptionConverter != null ? this.DescriptionConverter.Convert(item, typeof(string), null, CultureInfo.CurrentCulture) : item;
            button.IsChecked = Equals(item, this.Value);
            button.Checked += (s, e) => this.SetCurrentValue(ValueProperty, item);
        }

        private void CheckValue()
        {
            foreach (var item in this.Items)
            {
                var button = this.ItemContainerGenerator.ContainerFromItem(item) as RadioButton;
                if (button != null)
                {
                    button.IsChecked = Equals(item, this.Value);
                }
            }
        }
    }

    [ValueConversion(typeof(Color), typeof(Brush))]
    public class ColorToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Color ? new SolidColorBrush((Color)value) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var brush = value as SolidColorBrush;
            return brush != null ? (object)brush.Color : DependencyProperty.UnsetValue;
        }
    }

    public class DelegateCommand : ICommand
    {
        private readonly Action execute;

        private readonly Func<bool> canExecute;

        public DelegateCommand(Action execute, Func<bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return this.canExecute == null || this.canExecute();
        }

        public void Execute(object parameter)
        {
            this.execute();
        }
    }
}
