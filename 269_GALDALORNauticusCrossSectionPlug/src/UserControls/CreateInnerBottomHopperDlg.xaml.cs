/*
 * Handles the code for an inner-bottom hopper dialog whose length-parameter editors can be filled
 * by picking coordinates. When an editor gets focus, its handler records which view-model
 * LengthParameter is the target and calls ChangePickerType. ChangePickerType turns the picker off
 * and back on in the Y or Z direction that the parameter needs. While subscribed, a Selected
 * message from another sender writes its Selected value into the target's Expression. Unloaded, or
 * a Disabled message from another sender, ends the subscription, and Enter and Escape map onto the
 * OK and Cancel commands.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for CreateInnerBottomHopperDlg.xaml
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "RedundantExtendsListEntry")]
    public partial class CreateInnerBottomHopperDlg
    {
        public CreateInnerBottomHopperViewModel CreateInnerBottomHopperViewModel { get; set; }
        private IEventAggregator _eventAggregator;
        private readonly CrossSectionCommands _commands;
        private SubscriptionToken _gridToken;
        /// <summary>
        /// This is the parameter that a picked coordinate is written into; null means picks are
        /// ignored. The GotFocus handlers set it, and it is cleared on load and when an editor
        /// without a coordinate target gets focus.
        /// </summary>
        private LengthParameter _currentLengthParameter;


        public CreateInnerBottomHopperDlg(CreateInnerBottomHopperViewModel createInnerBottomHopperViewModel, CrossSectionCommands commands)
        {
            if (createInnerBottomHopperViewModel == null)
            {
                return;
            }

            CreateInnerBottomHopperViewModel = createInnerBottomHopperViewModel;
            InitializeComponent();
            DataContext = CreateInnerBottomHopperViewModel;
            _commands = commands;
        }
        public void EnableCoordinatePicker(GridPickerMode mode, ObjectPickerMode objectMode = ObjectPickerMode.Disabled)
        {
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            _gridToken = _eventAggregator.Subscribe<CoordinatePickerModeChanged>(this.CoordinatePickerModeChanged);
            _eventAggregator.Publish(new CoordinatePickerModeChanged { Sender = this, Mode = mode, ObjectMode = objectMode });
            Unloaded += CreateInnerBottomHopperDlg_Unloaded;
        }

        private void CreateInnerBottomHopperDlg_Unloaded(object sender, RoutedEventArgs e)
        {
            DisableCoordinatePicker();
        }

        private void DisableCoordinatePicker()
        {
            // The null-conditional is needed because ChangePickerType calls this before any
            // EnableCoordinatePicker has resolved the aggregator, for example on the first editor
            // focus. Removing an Unloaded handler that was never added has no effect.
            _eventAggregator?.Publish(new CoordinatePickerModeChanged { Sender = this, Mode = GridPickerMode.Disabled, ObjectMode = ObjectPickerMode.Disabled });
            _eventAggregator?.Unsubscribe(_gridToken);
            Unloaded -= CreateInnerBottomHopperDlg_Unloaded;
        }
        private void CoordinatePickerModeChanged(CoordinatePickerModeChanged message)
        {
            // Messages this control publishes itself also arrive here. Without this check, the
            // Disabled message sent by DisableCoordinatePicker would reach the unsubscribe branch
            // below.
            if (Equals(message.Sender, this))
            {
                return;
            }

            // Another control has turned the picker off. This dialog stops listening and drops its
            // Unloaded hook, so unloading later publishes nothing more.
            if (message.Mode == GridPickerMode.Disabled)
            {
                _eventAggregator.Unsubscribe(_gridToken);
                Unloaded -= CreateInnerBottomHopperDlg_Unloaded;
            }

            // For example, after the ZKnuckle1 editor gets focus, a Selected message from another
            // sender sets the view model's ZKnuckle1.Expression to message.Selected.
            if (message.Mode == GridPickerMode.Selected && _currentLengthParameter!=null)
            {
                _currentLengthParameter.Expression = message.Selected;
            }
        }

        private void BtnOK_OnClick(object sender, RoutedEventArgs e)
        {
            _commands.AddInnerBottomHopper();
        }
       
        private void BtnCancel_OnClick(
                 object sender,
                 ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            _commands.CancelInnerBottomHopper();
        }

        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // Escape cancels and Enter confirms. The handlers do not read their args, so null is
            // passed, and the key is marked handled.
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

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This clears any target left from an earlier display, so a pick that arrives before
            // an editor gets focus changes nothing.
            _currentLengthParameter = null;
        }

        private void ChangePickerType(string direction)
        {
            // Disabling first removes the old subscription and Unloaded hook before
            // EnableCoordinatePicker adds new ones, so only one of each stays active. Any
            // direction other than "Y" or "Z", such as "", leaves the picker turned off.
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

        private void GlobalParameterEditor_GotFocusZ_HeightCentreline(object sender, RoutedEventArgs e)
        {
            // HeightCentreline and the Z knuckles use the Z picker, and YKnuckle1 uses the Y
            // picker. Each handler sets the target before switching, so picks after the switch
            // land in the new parameter.
            _currentLengthParameter = this.CreateInnerBottomHopperViewModel.HeightCentreline;
            ChangePickerType("Z");
        }

        private void GlobalParameterEditor_GotFocusZ_ZKnuckle1(object sender, RoutedEventArgs e)
        {
            _currentLengthParameter = this.CreateInnerBottomHopperViewModel.ZKnuckle1;
            ChangePickerType("Z");

        }
        private void GlobalParameterEditor_GotFocusZ_ZKnuckle2(object sender, RoutedEventArgs e)
        {
            _currentLengthParameter = this.CreateInnerBottomHopperViewModel.ZKnuckle2;
            ChangePickerType("Z");

        }
        private void GlobalParameterEditor_GotFocusY_YKnuckle1(object sender, RoutedEventArgs e)
        {
            _currentLengthParameter = this.CreateInnerBottomHopperViewModel.YKnuckle1;
            ChangePickerType("Y");

        }


        private void GlobalParameterEditor_GotFocusNone(object sender, RoutedEventArgs e)
        {
            // This editor has no coordinate target, so the target is cleared and the picker is
            // turned off.
            _currentLengthParameter = null;

            ChangePickerType("");


        }
    }
}
