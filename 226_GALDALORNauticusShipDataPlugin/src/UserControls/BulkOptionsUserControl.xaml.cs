/*
 * Hosts a set of bulk-carrier options whose inner grid, gridBulkControls, is bound to an object
 * supplied through BulkControlDataContext and is switched on or off by multi-user check-out state.
 * A parent uses the dependency properties to toggle parts of the view and to supply the notation
 * list. DefaultValue is computed from that list, so it is announced through PropertyChanged
 * whenever the list changes or the grid loads. On load the grid takes its data context, and the
 * control takes a starting enabled state from the workspace. Later MultiUserMessage events from
 * the event aggregator switch the grid, and changing the notation selection runs the view model's
 * grab command.
 */
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Nauticus.ShipData.Plugin.Annotations;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for BulkOptionsUserControl.xaml
    /// </summary>
    public partial class BulkOptionsUserControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// These are registered with no metadata, so the bool properties start as false; the
        /// constructor turns three of them on and leaves ShowBulkCombo off.
        /// </summary>
        public static readonly DependencyProperty ShowBulkComboProperty = DependencyProperty.Register("ShowBulkCombo", typeof(bool), typeof(BulkOptionsUserControl), null);
        public static readonly DependencyProperty HoldsEnabledProperty = DependencyProperty.Register("HoldsEnabled", typeof(bool), typeof(BulkOptionsUserControl), null);
        public static readonly DependencyProperty BallastHoldsEnabledProperty = DependencyProperty.Register("BallastHoldsEnabled", typeof(bool), typeof(BulkOptionsUserControl), null);
        /// <summary>
        /// This is the only property here with a change callback, and the callback exists to
        /// refresh the computed DefaultValue.
        /// </summary>
        public static readonly DependencyProperty BulkComboSourceProperty = DependencyProperty.Register("BulkComboSource", typeof(CachedDictionaryHolder<BulkClassNotation>), typeof(BulkOptionsUserControl), new PropertyMetadata(BulkComboSourcePropertyChanged));
        public static readonly DependencyProperty BulkControlDataContextProperty = DependencyProperty.Register("BulkControlDataContext", typeof(object), typeof(BulkOptionsUserControl), null);
        public static readonly DependencyProperty ShowGrabProperty = DependencyProperty.Register("ShowGrab", typeof(bool), typeof(BulkOptionsUserControl), null);
        public static readonly DependencyProperty BulkCarrierChangedProperty = DependencyProperty.Register("BulkCarrierChanged", typeof(System.Windows.Input.ICommand), typeof(BulkOptionsUserControl), null);

        /// <summary>
        /// The three flags are set after InitializeComponent so they start true. The subscription
        /// lets later check-out messages toggle the grid.
        /// </summary>
        public BulkOptionsUserControl()
        {
            InitializeComponent();
            HoldsEnabled = true;
            ShowGrab = true;
            BallastHoldsEnabled = true;
            ServiceContainer.Current.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>().Subscribe<MultiUserMessage>(MultiUserMessage);
        }

        public System.Windows.Input.ICommand BulkCarrierChanged
        {
            get { return (System.Windows.Input.ICommand)GetValue(BulkCarrierChangedProperty); }
            set { SetValue(BulkCarrierChangedProperty, value); }
        }

        public bool ShowBulkCombo
        {
            get { return (bool)GetValue(ShowBulkComboProperty); }
            set { SetValue(ShowBulkComboProperty, value); }
        }

        public bool HoldsEnabled
        {
            get { return (bool)GetValue(HoldsEnabledProperty); }
            set { SetValue(HoldsEnabledProperty, value); }
        }

        public bool BallastHoldsEnabled
        {
            get { return (bool)GetValue(BallastHoldsEnabledProperty); }
            set { SetValue(BallastHoldsEnabledProperty, value); }
        }

        public bool ShowGrab
        {
            get { return (bool)GetValue(ShowGrabProperty); }
            set { SetValue(ShowGrabProperty, value); }
        }

        /// <summary>
        /// The value is derived from BulkComboSource rather than stored, so bindings only see it
        /// change through explicit OnPropertyChanged calls. It is the key of the first entry that
        /// is not NAN, or null when no source is set; with keys NAN, X, Y in that order it yields
        /// X.
        /// </summary>
        public object DefaultValue
        {
            get
            {
                return BulkComboSource != null ? BulkComboSource.FirstOrDefault(element => element.Key != BulkClassNotation.NAN).Key : null;

            }
        }

        public CachedDictionaryHolder<BulkClassNotation> BulkComboSource
        {
            get { return (CachedDictionaryHolder<BulkClassNotation>)GetValue(BulkComboSourceProperty); }
            set { SetValue(BulkComboSourceProperty, value); }
        }

        private static void BulkComboSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var bulkOptionsUserControl = d as BulkOptionsUserControl;
            if (bulkOptionsUserControl != null)
            {
                bulkOptionsUserControl.OnPropertyChanged(nameof(DefaultValue)); 
            }
        }

        public object BulkControlDataContext
        {
            get { return GetValue(BulkControlDataContextProperty); }
            set { SetValue(BulkControlDataContextProperty, value); }
        }

        /// <summary>
        /// BulkControlDataContext is copied to the grid once, when the grid loads. Because that
        /// property has no change callback, setting it later does not reach the grid. DefaultValue
        /// is then announced so its bindings read the current source.
        /// </summary>
        private void GridBulkControls_OnLoaded(object sender, RoutedEventArgs e)
        {
            gridBulkControls.DataContext = BulkControlDataContext;
            OnPropertyChanged(GALDALOR.Commons.ModelCore.ExpressionUtilities.GetName<object>(() => DefaultValue));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The grab command runs with the string argument "checked" on every selection change, but
        /// only when the data context implements IApplicableRulesBulkControlViewModel.
        /// </summary>
        private void CmbCSRBNotation_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (BulkControlDataContext is IApplicableRulesBulkControlViewModel viewModel)
            {
                viewModel.GrabSelectedCommand.Execute("checked");
            }
        }

        /// <summary>
        /// The grid is always disabled when multi-user storage is on. Otherwise, for a workspace
        /// using shared ship data, it is enabled only while checked out to the current user. A
        /// workspace without shared data leaves IsEnabled as it was.
        /// </summary>
        private void BulkOptionsUserControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (PluginStorageService.IsMultiUserEnabled)
            {
                gridBulkControls.IsEnabled = false;
            }
            else
            {
                var workspace = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>().CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace;

                if (workspace.UseSharedShipDataAndLibraries)
                {
                    string userName;
                    if (workspace.IsCheckedOutToCurrentUser(out userName))
                    {
                        gridBulkControls.IsEnabled = true;
                    }
                    else
                    {
                        gridBulkControls.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Messages whose item group holds no ShipData are ignored. NotCheckedOut disables the
        /// grid, CheckedOutCompleted enables it, and any other action leaves it unchanged.
        /// </summary>
        private void MultiUserMessage(MultiUserMessage message)
        {
            if (!message.ItemGroup.Any(item => item is Model.ShipData))
            {
                return;
            }

            switch (message.Action)
            {
                case GALDALOR.Commons.Plugin.Messages.EnumMultiUserAction.NotCheckedOut:
                    gridBulkControls.IsEnabled = false;
                    break;
                case GALDALOR.Commons.Plugin.Messages.EnumMultiUserAction.CheckedOutCompleted:
                    gridBulkControls.IsEnabled = true;
                    break;
            }
        }
    }
}
