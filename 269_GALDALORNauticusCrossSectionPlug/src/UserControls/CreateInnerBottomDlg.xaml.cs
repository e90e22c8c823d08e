/*
 * Handles the code for a dialog that gathers inner-bottom input through a view model and passes OK
 * and Cancel on to the shared cross-section commands. The constructor makes the view model the
 * data context. EnableCoordinatePicker resolves the event aggregator, subscribes to picker mode
 * messages and announces the requested mode. It also hooks Unloaded so the picker is turned off
 * when the control leaves the visual tree. A Selected message from another sender goes to the view
 * model, and a Disabled one ends the subscription.
 */
using System;
using System.Windows;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    using System.Diagnostics.CodeAnalysis;
    using GALDALOR.Sesam.Commons.ApplicationCore;

    /// <summary>
    /// Interaction logic for CreateInnerBottomDlg.xaml
    /// </summary>
    [SuppressMessage("ReSharper", "RedundantExtendsListEntry")]
    public partial class CreateInnerBottomDlg
    {
        public CreateInnerBottomViewModel CreateInnerBottomViewModel { get; set; }

        private IEventAggregator _eventAggregator;

        private SubscriptionToken _gridToken;

        private readonly CrossSectionCommands _commands;

        public CreateInnerBottomDlg(CreateInnerBottomViewModel createInnerBottomViewModel, CrossSectionCommands commands)
        {
            // If the view model is null, the constructor returns before InitializeComponent, so
            // the control gets no content, data context or commands.
            if (createInnerBottomViewModel == null)
            {
                return;
            }

            CreateInnerBottomViewModel = createInnerBottomViewModel;
            InitializeComponent();
            DataContext = CreateInnerBottomViewModel;
            _commands = commands;
        }

        public void EnableCoordinatePicker(GridPickerMode mode, ObjectPickerMode objectMode = ObjectPickerMode.Disabled )
        {
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // The token is kept so that DisableCoordinatePicker, or a Disabled message from
            // another sender, can remove this exact subscription later.
            _gridToken = _eventAggregator.Subscribe<CoordinatePickerModeChanged>(this.CoordinatePickerModeChanged);
            _eventAggregator.Publish(new CoordinatePickerModeChanged{ Sender = this, Mode = mode, ObjectMode = objectMode});
            Unloaded += CreateInnerBottomDlg_Unloaded;
        }
        /// <summary>
        /// This runs only as the Unloaded handler, which EnableCoordinatePicker attaches after it
        /// sets _eventAggregator, so the aggregator is not null here. Disabled is announced to
        /// other listeners before the subscription and the Unloaded hook are dropped.
        /// </summary>
        private void DisableCoordinatePicker()
        {
            _eventAggregator.Publish(new CoordinatePickerModeChanged {Sender = this, Mode = GridPickerMode.Disabled, ObjectMode = ObjectPickerMode.Disabled });
            _eventAggregator.Unsubscribe(_gridToken);
            Unloaded -= CreateInnerBottomDlg_Unloaded;
        }

        private void CreateInnerBottomDlg_Unloaded(object sender, RoutedEventArgs e)
        {
            DisableCoordinatePicker();
        }

        private void btnOK_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            _commands.AddInnerBottom();
        }

        private void BtnCancel_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            _commands.CancelInnerBottom();
        }

        private void UserControl_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The click handlers ignore their event args, so null is passed. Marking the key
            // handled stops it from going on to other handlers.
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                BtnCancel_OnClick(this, null);
                e.Handled = true;
            }

            if (e.Key == System.Windows.Input.Key.Enter)
            {
                btnOK_OnClick(this, null);
                e.Handled = true;
            }

        }

        private void CoordinatePickerModeChanged(CoordinatePickerModeChanged message)
        {
            // The aggregator also delivers this control's own announcements here. They are skipped
            // so that its own Disabled message does not unsubscribe it a second time.
            if (Equals(message.Sender, this))
            {
                return;
            }

            // Another control has switched the picker off. Stop listening and detach Unloaded so
            // that a later unload does not publish Disabled again.
            if (message.Mode == GridPickerMode.Disabled)
            {
                _eventAggregator.Unsubscribe(_gridToken);
                Unloaded -= CreateInnerBottomDlg_Unloaded;
            }

            if (message.Mode == GridPickerMode.Selected)
            {
                // The whole message goes to the view model, which decides which value the pick
                // fills.
                this.CreateInnerBottomViewModel.SetCoordinatePickerValue(message);
            }
        }


    }
}
