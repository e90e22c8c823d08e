/*
 * A user control whose XAML part is loaded by InitializeComponent. It exposes Expression,
 * DisplayUnit and StringFormat as dependency properties so they can be bound. Every change to
 * Expression raises the bubbling ExpressionChanged routed event, which lets ancestors in the
 * element tree react to edits without holding a reference to the control.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    public partial class DataGridLengthParameterEditor : UserControl
    {
        /// <summary>
        /// Bubbling routing lets parent elements attach handlers for this event through AddHandler.
        /// </summary>
        public static readonly RoutedEvent ExpressionChangedEvent = EventManager.RegisterRoutedEvent(
            "ExpressionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
            typeof(DataGridLengthParameterEditor));

        /// <summary>
        /// The change callback forwards to the instance's OnExpressionChanged. The validation
        /// callback accepts every value, including null.
        /// </summary>
        private static readonly DependencyProperty ExpressionProperty =
            DependencyProperty.Register("Expression", typeof(string), typeof(DataGridLengthParameterEditor),
                new PropertyMetadata(null, (d, e) => ((DataGridLengthParameterEditor)d).OnExpressionChanged(e)),
                ValidateExpressionChanged);

        /// <summary>
        /// Defaults to "mm" when no unit is set.
        /// </summary>
        private static readonly DependencyProperty DisplayUnitProperty =
            DependencyProperty.Register("DisplayUnit", typeof(string), typeof(DataGridLengthParameterEditor),
                new PropertyMetadata("mm"));

        private static readonly DependencyProperty StringFormatProperty = DependencyProperty.Register(
            "StringFormat", typeof(string), typeof(DataGridLengthParameterEditor),
            new PropertyMetadata(string.Empty));

        public DataGridLengthParameterEditor()
        {
            // Loads the XAML-defined children. Those elements do not exist before this call.
            this.InitializeComponent();
        }

        public string Expression
        {
            get => (string)this.GetValue(ExpressionProperty);
            set => this.SetValue(ExpressionProperty, value);
        }

        public string DisplayUnit
        {
            get => (string)this.GetValue(DisplayUnitProperty);
            set => this.SetValue(DisplayUnitProperty, value);
        }

        public string StringFormat
        {
            get => (string)this.GetValue(StringFormatProperty);
            set => this.SetValue(StringFormatProperty, value);
        }

        private static bool ValidateExpressionChanged(object value)
        {
            return true;
        }

        private void OnExpressionChanged(DependencyPropertyChangedEventArgs args)
        {
            // Raised on every value change, including a change to null. The args are built from
            // the routed event alone, so handlers read the new text from Expression.
            this.RaiseEvent(new ExpressionChangedEventArgs(ExpressionChangedEvent));   
        }

        /// <summary>
        /// A CLR wrapper that maps += and -= onto the routed event's handler list.
        /// </summary>
        public event RoutedEventHandler ExpressionChanged
        {
            add => this.AddHandler(ExpressionChangedEvent, value);
            remove => this.RemoveHandler(ExpressionChangedEvent, value);
        }
    }
}
