/*
 * Hosts the inner-side creation panel. It binds to the given view model, sends OK and Cancel (the
 * buttons, or Enter and Escape) to the shared commands, and joins a coordinate-picker exchange
 * over the event aggregator. EnableCoordinatePicker subscribes and announces a mode. Picks from
 * other senders in CreateNew mode go to the view model, and the picker is switched off again on
 * unload or when another sender disables it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for CreateInnerSideDlg.xaml
    /// </summary>
    public partial class CreateInnerSideDlg : UserControl
    {
        /// <summary>
        /// Resolved only in EnableCoordinatePicker; the unload and message handlers that use it are
        /// attached there too, so they never run before it is set.
        /// </summary>
        private IEventAggregator _eventAggregator;
        private SubscriptionToken _gridToken;
        readonly private CrossSectionCommands _commands;        

        public CreateInnerSideViewModel CreateInnerSideViewModel { get; set; }

        public CreateInnerSideDlg(CreateInnerSideViewModel createInnerSideViewModel, CrossSectionCommands commands)
        {
            if (createInnerSideViewModel == null)
            {
                // With a null view model the control is left uninitialised: no XAML content,
                // DataContext or commands.
                return;
            }
             
            CreateInnerSideViewModel = createInnerSideViewModel;         

            InitializeComponent();

            DataContext = CreateInnerSideViewModel;

            _commands = commands;
        }

        public void EnableCoordinatePicker(GridPickerMode mode, ObjectPickerMode objectMode = ObjectPickerMode.GridFirst)
        {
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // If the aggregator delivers this control's own announcement back, the handler drops
            // it by its Sender check.
            _gridToken = _eventAggregator.Subscribe<CoordinatePickerModeChanged>(CoordinatePickerModeChanged);

            _eventAggregator.Publish(new CoordinatePickerModeChanged()
            {
                Sender = this,
                Mode = mode,
                ObjectMode = objectMode
            });

            Unloaded += CreateInnerSideDlg_Unloaded;
        }

        /// <summary>
        /// Announces Disabled to the other listeners, then drops the subscription and the Unloaded
        /// hook, so a later unload does not publish again.
        /// </summary>
        private void DisableCoordinatePicker()
        {
            _eventAggregator.Publish(new CoordinatePickerModeChanged()
            {
                Sender = this,
                Mode = GridPickerMode.Disabled,
                ObjectMode = ObjectPickerMode.GridFirst
            });
            _eventAggregator.Unsubscribe(_gridToken);
            Unloaded -= CreateInnerSideDlg_Unloaded;
        }

        private void CreateInnerSideDlg_Unloaded(object sender, RoutedEventArgs e)
        {
            DisableCoordinatePicker();
        }

        private void BtnOK_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            _commands.AddInnerSide();
        }

        private void BtnCancel_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            _commands.CancelInnerSide();
        }   

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Null event args are passed; the click handlers do not read them.
                BtnCancel_OnClick(this, null);
                e.Handled = true;
            }
            else if (e.Key == Key.Enter)
            {
                BtnOK_OnClick(this, null);
                e.Handled = true;
            }

        }
        
        private void CoordinatePickerModeChanged(CoordinatePickerModeChanged message)
        {
            if (Equals(message.Sender, this))
            {
                return;
            }

            // Another sender disabling the picker ends this control's part: it stops listening and
            // will not publish Disabled on unload.
            if (message.Mode == GridPickerMode.Disabled)
            {
                _eventAggregator.Unsubscribe(_gridToken);
                Unloaded -= CreateInnerSideDlg_Unloaded;
            }

            // Only CreateNew picks are handled; the whole message is handed to the view model.
            if (message.Mode == GridPickerMode.CreateNew)
            {
                CreateInnerSideViewModel.SetCoordinatePickerValue(message);
            }
            
        }
    }
}
