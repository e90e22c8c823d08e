/*
 * A simpler user control exposing string Expression, DisplayUnit and StringFormat as dependency
 * properties. It raises a bubbling ExpressionChanged routed event, carrying
 * ExpressionChangedEventArgs, whenever Expression changes. It has no converter, validation rules
 * or unit rendering in code; those values are only stored for its XAML to use.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    public partial class LengthParameterEditor : UserControl
    {
        public static readonly RoutedEvent ExpressionChangedEvent =
            EventManager.RegisterRoutedEvent("ExpressionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
                typeof(LengthParameterEditor));

        /// <summary>
        /// The validate callback accepts every value. Change handling happens in the
        /// property-changed callback.
        /// </summary>
        private static readonly DependencyProperty ExpressionProperty =
            DependencyProperty.Register("Expression", typeof(string), typeof(LengthParameterEditor),
                new PropertyMetadata(null, (d, e) => { ((LengthParameterEditor) d).OnExpressionChanged(e); },
                    null), ValidateExpressionChanged);

        /// <summary>
        /// Defaults to "m" when no unit is supplied.
        /// </summary>
        private static readonly DependencyProperty DisplayUnitProperty =
            DependencyProperty.Register("DisplayUnit", typeof(string), typeof(LengthParameterEditor),
                new PropertyMetadata("m"));

        private static readonly DependencyProperty StringFormatProperty =
            DependencyProperty.Register("StringFormat", typeof(string), typeof(LengthParameterEditor),
                new PropertyMetadata(string.Empty));

        public LengthParameterEditor()
        {
            InitializeComponent();
        }

        public event RoutedEventHandler ExpressionChanged
        {
            add => AddHandler(ExpressionChangedEvent, value);
            remove => RemoveHandler(ExpressionChangedEvent, value);
        }

        public string Expression
        {
            get => (string) GetValue(ExpressionProperty);
            set => SetValue(ExpressionProperty, value);
        }

        public string DisplayUnit
        {
            get => (string) GetValue(DisplayUnitProperty);
            set => SetValue(DisplayUnitProperty, value);
        }

        public string StringFormat
        {
            get => (string) GetValue(StringFormatProperty);
            set => SetValue(StringFormatProperty, value);
        }

        /// <summary>
        /// Always true, so any value, including null, can be stored.
        /// </summary>
        private static bool ValidateExpressionChanged(object value)
        {
            return true;
        }

        private void OnExpressionChanged(DependencyPropertyChangedEventArgs args)
        {
            // Raised without comparing values. WPF calls this only when the stored value actually
            // changes, so setting the same string again raises nothing.
            RaiseEvent(new ExpressionChangedEventArgs(ExpressionChangedEvent));
        }

    }
}
