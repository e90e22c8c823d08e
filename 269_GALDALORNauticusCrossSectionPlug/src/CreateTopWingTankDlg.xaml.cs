namespace GALDALOR.Nauticus.CrossSection.Plugin
{
    using OBBEBEX.Sigma.ApplicationCore;
    using GALDALOR.Commons.Plugin.Messages;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using System.Windows;
    using System.Windows.Controls;
    using Key = System.Windows.Input.Key;
    using KeyEventArgs = System.Windows.Input.KeyEventArgs;

    public partial class CreateTopWingTankDlg
    {
        private IEventAggregator _eventAggregator;
        private SubscriptionToken _gridToken;
        private readonly CrossSectionCommands _commands;

        // Keep track of the current parameter to make it easier to link with the coordinate picker
        private LengthParameter _currentLengthParameter = null;
        public CreateTopWingTankViewModel CreateTopWingTankViewModel { get; set; }

        public CreateTopWingTankDlg(CreateTopWingTankViewModel createTopWingTankViewModel, CrossSectionCommands commands)
        {
            // Returning here also leaves _commands unset, so OK and Cancel would throw on
            // _commands.
            if (createTopWingTankViewModel == null)
                return;

            CreateTopWingTankViewModel = createTopWingTankViewModel;
            InitializeComponent();
            DataContext = CreateTopWingTankViewModel;
            _commands = commands;
        }

        /// <summary>
        /// Subscribes to picker changes and announces the new mode. Call DisableCoordinatePicker
        /// first, otherwise each call adds another subscription and Unloaded handler.
        /// </summary>
        public void EnableCoordinatePicker(GridPickerMode mode, ObjectPickerMode objectMode = ObjectPickerMode.Disabled)
        {
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

            _gridToken = _eventAggregator.Subscribe<CoordinatePickerModeChanged>(CoordinatePickerModeChanged);
            _eventAggregator.Publish(new CoordinatePickerModeChanged { Sender = this, Mode = mode, ObjectMode = objectMode });

            // The Unloaded handler turns the picker off when the dialog goes away.
            Unloaded += CreateTopWingTankDlg_Unloaded;
        }

        /// <summary>
        /// Disable the active coordinate picker when this window is closed.
        /// </summary>
        private void CreateTopWingTankDlg_Unloaded(object sender, RoutedEventArgs e)
        {
            DisableCoordinatePicker();
        }

        /// <summary>
        /// Announces ReturnToView and drops the subscription and Unloaded handler; the null checks
        /// make it a no-op before the first enable.
        /// </summary>
        private void DisableCoordinatePicker()
        {
            // Disable the coordinate picker
            _eventAggregator?.Publish(new CoordinatePickerModeChanged { Sender = this, Mode = GridPickerMode.ReturnToView, ObjectMode = ObjectPickerMode.Disabled });
            _eventAggregator?.Unsubscribe(_gridToken);

            Unloaded -= CreateTopWingTankDlg_Unloaded;
        }

        private void BtnOK_OnClick(object sender, RoutedEventArgs e)
        {
            _commands.AddTopWingTank();
        }

        private void BtnCancel_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            _commands.CancelTopWingTank();
        }

        /// <summary>
        /// Both keys are marked handled and base.OnKeyDown is not called, so they do not reach
        /// other handlers.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                BtnCancel_OnClick(this, null);
                e.Handled = true;
            }

            if (e.Key == Key.Enter)
            {
                BtnOK_OnClick(this, null);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Receives mode changes published by any sender, this dialog included.
        /// </summary>
        private void CoordinatePickerModeChanged(CoordinatePickerModeChanged message)
        {
            // Skips the dialog's own messages, including the ReturnToView sent when switching
            // picker type.
            if (Equals(message.Sender, this))
                return;

            // Another sender ended picking, so stop listening; the Unloaded handler is no longer
            // needed.
            if (message.Mode == GridPickerMode.ReturnToView)
            {
                _eventAggregator.Unsubscribe(_gridToken);
                Unloaded -= CreateTopWingTankDlg_Unloaded;
            }

            // When there is a selected object in 3D
            if (message.Mode == GridPickerMode.PickCoordinateString && _currentLengthParameter != null)
            {
                // Update the coordinate string from the selected point.
                _currentLengthParameter.Expression = message.Selected;
            }
        }

        /// <summary>
        /// Called when the control has loaded; clears the current parameter so picked points don't overwrite entered values.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Until a parameter editor gains focus, picked points must not write into any
            // parameter.
            _currentLengthParameter = null;
        }

        /// <summary>
        /// Change the picker type between global X,Y,Z.
        /// </summary>
        private void ChangePickerType(string direction)
        {
            // Use ReturnToView first, so we don't keep Subscribing multiple times.
            DisableCoordinatePicker();

            // Choose which direction based on the gotFocus parameter (textbox) 
            if (direction == "Y")
            {
                // Picking for the distance to centre line projects points onto a Y plane.
                EnableCoordinatePicker(GridPickerMode.ProjectToPlaneY);
            }
            else if (direction == "Z")
            {
                // Picking for the height above baseline projects points onto a Z plane.
                EnableCoordinatePicker(GridPickerMode.ProjectToPlaneZ);
            }
        }

        /// <summary>
        /// Event handler for when the HeightAboveBaseLine parameter is selected in the dialog (for 3D world point picking)
        /// </summary>
        private void GlobalParameterEditor_GotFocusZ(object sender, RoutedEventArgs e)
        {
            // Set before ChangePickerType so the next picked point lands in this parameter.
            _currentLengthParameter = CreateTopWingTankViewModel.HeightAboveBaseLine;
            ChangePickerType("Z");
        }

        /// <summary>
        /// Event handler for when the DistToCentreLine parameter is selected in the dialog (for 3D world point picking)
        /// </summary>
        private void GlobalParameterEditor_GotFocusY(object sender, RoutedEventArgs e)
        {
            _currentLengthParameter = CreateTopWingTankViewModel.DistToCentreLine;
            ChangePickerType("Y");
        }

        /// <summary>
        /// Event handler for when the No parameter is selected in the dialog (for 3D world point picking)
        /// </summary>
        private void GlobalParameterEditor_GotFocusNone(object sender, RoutedEventArgs e)
        {
            // Fields without a picker clear the target, and since ChangePickerType gets no
            // direction the picker stays off.
            _currentLengthParameter = null;
            ChangePickerType("");
        }
    }
}
