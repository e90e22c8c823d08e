// Stand-in for ActiproSoftware's WPF Ribbon (not served by a registry): the ribbon check box, a WPF check box
// carrying the ribbon label.
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>A check box whose Label is its text.</summary>
    public class CheckBox : System.Windows.Controls.CheckBox
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(CheckBox),
            new PropertyMetadata((d, e) => ((CheckBox)d).Content = e.NewValue));

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>Raised after a click has toggled the box, with the ribbon's event data, as the ribbon's buttons raise it.</summary>
        public new event System.EventHandler<ExecuteRoutedEventArgs> Click;

        protected override void OnClick()
        {
            base.OnClick();
            Click?.Invoke(this, new ExecuteRoutedEventArgs());
        }
    }
}
