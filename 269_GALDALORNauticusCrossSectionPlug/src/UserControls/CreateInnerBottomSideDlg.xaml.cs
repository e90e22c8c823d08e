/*
 * Handles the code for an inner-bottom side dialog in which focusing a length-parameter editor
 * lets the user fill it by picking a grid coordinate. Each GotFocus handler stores the matching
 * view-model LengthParameter as the current target and calls ChangePickerType. ChangePickerType
 * publishes Disabled, drops the old subscription, then subscribes again and announces Y or Z mode.
 * Selected messages from other senders write their Selected value into the target's Expression.
 * Unloading, or a Disabled message from another sender, ends the subscription, and Enter and
 * Escape run the OK and Cancel commands.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for CreateInnerBottomSideDlg.xaml
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "RedundantExtendsListEntry")]
    public partial class CreateInnerBottomSideDlg
    {
        public CreateInnerBottomSideViewModel CreateInnerBottomSideViewModel { get; set; }
        private IEventAggregator _eventAggregator;
        private readonly CrossSectionCommands _commands;
        private SubscriptionToken _gridToken;
        /// <summary>
        /// This is the target for picked coordinates, and it stays null until an editor with a
        /// coordinate direction gets focus. While it is null, Selected messages are ignored.
        /// </summary>
        private LengthParameter _currentLengthParameter;


        public CreateInnerBottomSideDlg(CreateInnerBottomSideViewModel createInnerBottomSideViewModel, CrossSectionCommands commands)
        {
            if (createInnerBottomSideViewModel == null)
            {
                return;
            }

            CreateInnerBottomSideViewModel = createInnerBottomSideViewModel;
            InitializeComponent();
            DataContext = CreateInnerBottomSideViewModel;
            _commands = commands;
        }
        public void EnableCoordinatePicker(GridPickerMode mode, ObjectPickerMode objectMode = ObjectPickerMode.Disabled)
        {
            // The aggregator is resolved again on every enable. Each call adds one subscription
            // and one Unloaded hook, which DisableCoordinatePicker removes.
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            _gridToken = _eventAggregator.Subscribe<CoordinatePickerModeChanged>(this.CoordinatePickerModeChanged);
            _eventAggregator.Publish(new CoordinatePickerModeChanged { Sender = this, Mode = mode, ObjectMode = objectMode });
            Unloaded += CreateInnerBottomSideDlg_Unloaded;
        }

        private void CreateInnerBottomSideDlg_Unloaded(object sender, RoutedEventArgs e)
        {
            DisableCoordinatePicker();
        }

        private void DisableCoordinatePicker()
        {
            // The null checks cover the first ChangePickerType call, which reaches this method
            // before any enable has set _eventAggregator. Detaching an Unloaded handler that was
            // never attached does nothing.
            _eventAggregator?.Publish(new CoordinatePickerModeChanged { Sender = this, Mode = GridPickerMode.Disabled, ObjectMode = ObjectPickerMode.Disabled });
            _eventAggregator?.Unsubscribe(_gridToken);
            Unloaded -= CreateInnerBottomSideDlg_Unloaded;
        }

        private void BtnOK_OnClick(object sender, RoutedEventArgs e)
        {
            _commands.AddInnerBottomSide();
        }
       
        private void BtnCancel_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            _commands.CancelInnerBottomSide();
        }



        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // Both keys call the click handlers directly with null args, which they do not use.
            // The key is then marked handled.
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                BtnCancel_OnClick(this, null);
                e.Handled = true;
            }

            if (e.Key == System.Windows.Input.Key.Enter)
            {
                BtnOK_OnClick(this, null);
                e.Handled = true;
            }

        }

        private void CoordinatePickerModeChanged(CoordinatePickerModeChanged message)
        {
            // The aggregator also delivers this control's own Enable and Disable announcements.
            // They are skipped so the control does not treat its own Disabled message as another
            // control taking over.
            if (Equals(message.Sender, this))
            {
                return;
            }

            // Another sender has turned the picker off. This control unsubscribes and removes the
            // Unloaded hook, leaving nothing to undo on unload.
            if (message.Mode == GridPickerMode.Disabled)
            {
                _eventAggregator.Unsubscribe(_gridToken);
                Unloaded -= CreateInnerBottomSideDlg_Unloaded;
            }

            // For example, with YKnuckle2 focused, a Selected message from another control copies
            // message.Selected into the view model's YKnuckle2.Expression.
            if (message.Mode == GridPickerMode.Selected && _currentLengthParameter != null)
            {
                _currentLengthParameter.Expression = message.Selected;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Each load starts with no target, so a pick cannot write into a parameter chosen
            // during an earlier display.
            _currentLengthParameter = null;
        }

        private void GlobalParameterEditor_GotFocusZ_HeightCentreline(object sender, RoutedEventArgs e)
        {
            // The vertical parameters (HeightCentreline, ZKnuckle1, ZKnuckle2) use the Z picker,
            // and YKnuckle1 and YKnuckle2 use the Y picker. The target is assigned before
            // switching so that the next pick goes to it.
            _currentLengthParameter = this.CreateInnerBottomSideViewModel.HeightCentreline;
            ChangePickerType("Z");
        }

        private void GlobalParameterEditor_GotFocusZ_ZKnuckle1(object sender, RoutedEventArgs e)
        {
            _currentLengthParameter = this.CreateInnerBottomSideViewModel.ZKnuckle1;
            ChangePickerType("Z");

        }
        private void GlobalParameterEditor_GotFocusZ_ZKnuckle2(object sender, RoutedEventArgs e)
        {
            _currentLengthParameter = this.CreateInnerBottomSideViewModel.ZKnuckle2;
            ChangePickerType("Z");

        }
        private void GlobalParameterEditor_GotFocusY_YKnuckle1(object sender, RoutedEventArgs e)
        {
            _currentLengthParameter = this.CreateInnerBottomSideViewModel.YKnuckle1;
            ChangePickerType("Y");

        }
        private void GlobalParameterEditor_GotFocusY_YKnuckle2(object sender, RoutedEventArgs e)
        {
            _currentLengthParameter = this.CreateInnerBottomSideViewModel.YKnuckle2;
            ChangePickerType("Y");

        }

        private void GlobalParameterEditor_GotFocusNone(object sender, RoutedEventArgs e)
        {
            // This is for an editor with no coordinate direction. Passing "" makes
            // ChangePickerType disable the picker without enabling it again.
            _currentLengthParameter = null;

            ChangePickerType("");

        }


        private void ChangePickerType(string direction)
        {
            // Turning the picker off before turning it on again keeps at most one subscription
            // alive. Directions other than "Y" and "Z" stop after the disable.
            DisableCoordinatePicker();
            if (direction == "Y")
            {
                EnableCoordinatePicker(GridPickerMode.EnabledY);
            }
            else if (direction == "Z")
            {
                EnableCoordinatePicker(GridPickerMode.EnabledZ);
            }
        }

    }
}
