using System.Windows;
using System.Windows.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Asks for one value (a split or align position) of a SetValueViewModel; a coordinate picked in the drawing fills
    /// it in. Result tells whether the value was accepted when the dialog closes.
    /// </summary>
    public partial class SetValueView : UserControl
    {
        private IEventAggregator _eventAggregator;
        private SubscriptionToken _gridToken;

        public SetValueView()
        {
            InitializeComponent();
        }

        public bool Result { get; private set; }

        /// <summary>Lets a click on the drawing's grid (or an object) give the value until the dialog unloads.</summary>
        public void EnableCoordinatePicker(GridPickerMode mode, ObjectPickerMode objectMode)
        {
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            _gridToken = _eventAggregator.Subscribe<CoordinatePickerModeChanged>(CoordinatePickerModeChanged);
            _eventAggregator.Publish(new CoordinatePickerModeChanged { Sender = this, Mode = mode, ObjectMode = objectMode });
            Unloaded += SetValueView_Unloaded;
        }

        private void SetValueView_Unloaded(object sender, RoutedEventArgs e)
        {
            _eventAggregator.Publish(new CoordinatePickerModeChanged { Sender = this, Mode = GridPickerMode.Disabled, ObjectMode = ObjectPickerMode.Disabled });
            _eventAggregator.Unsubscribe(_gridToken);
            Unloaded -= SetValueView_Unloaded;
        }

        private void CoordinatePickerModeChanged(CoordinatePickerModeChanged message)
        {
            if (Equals(message.Sender, this) || !(DataContext is SetValueViewModel viewModel) || string.IsNullOrEmpty(message.Selected))
                return;
            viewModel.UIExpression.ExpressionUI = message.Selected;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Result = true;
            Window.GetWindow(this)?.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Result = false;
            Window.GetWindow(this)?.Close();
        }
    }
}
