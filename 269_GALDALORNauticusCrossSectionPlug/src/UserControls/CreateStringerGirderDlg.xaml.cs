/*
 * A WPF user control that collects stringer or girder start positions in a grid and passes them to
 * CrossSectionCommands, acting on whichever of CreateStringersViewModel or CreateGirdersViewModel
 * is its DataContext. EnableCoordinatePicker must be called first: it resolves the event
 * aggregator, subscribes to CoordinatePickerModeChanged, announces the requested picker mode and
 * attaches the Unloaded cleanup. Coordinates picked elsewhere arrive through that subscription and
 * become new rows unless a row already has the same start expression. Create removes rows with an
 * empty ID before handing the list on, and Enter and Escape on the control trigger create and
 * cancel.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using ButtonBase = ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ButtonBase;
using CheckBox = System.Windows.Controls.CheckBox;
using DataGrid = ActiproSoftware.Windows.Controls.DataGrid.ThemedDataGrid;
using IEventAggregator = GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator;
using SubscriptionToken = GALDALOR.Sesam.Commons.ApplicationCore.SubscriptionToken;
using UserControl = System.Windows.Controls.UserControl;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for CreateStringerGirderDlg.xaml
    /// </summary>
    public partial class CreateStringerGirderDlg : UserControl
    {
        /// <summary>
        /// Stays null until EnableCoordinatePicker resolves it; the Unloaded handler that uses it
        /// is only attached there too.
        /// </summary>
        private IEventAggregator _eventAggregator;
        /// <summary>
        /// Released either on Unloaded or as soon as another sender announces that the picker is
        /// disabled.
        /// </summary>
        private SubscriptionToken _gridToken;

        private readonly CrossSectionCommands _commands;

        public CreateStringerGirderDlg(CrossSectionCommands commands)
        {
            InitializeComponent();
            _commands = commands;
        }

        /// <summary>
        /// The published message carries this control as Sender, so its own handler ignores the
        /// echo of this announcement.
        /// </summary>
        public void EnableCoordinatePicker(GridPickerMode mode, ObjectPickerMode objectMode = ObjectPickerMode.Disabled)
        {
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

            _gridToken = _eventAggregator.Subscribe<CoordinatePickerModeChanged>(CoordinatePickerModeChanged);
            _eventAggregator.Publish(new CoordinatePickerModeChanged { Sender = this, Mode = mode, ObjectMode = objectMode });

            Unloaded += CreateStringerGirderDlg_Unloaded;
        }

        /// <summary>
        /// Selects the first row and makes its first selected cell current so keyboard input starts
        /// in the grid; any exception from focusing or selecting is swallowed so loading is not
        /// interrupted.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                datagridPositions.Focus();
                datagridPositions.SelectedIndex = 0;

                // The count check guards SelectedCells[0] when nothing was selected.
                if (datagridPositions.SelectedCells.Count > 0)
                    datagridPositions.CurrentCell = datagridPositions.SelectedCells[0];
            }
            catch
            {
            }
        }

        /// <summary>
        /// Announces Disabled for both grid and object picking, then unsubscribes and detaches
        /// itself so the cleanup runs once.
        /// </summary>
        private void CreateStringerGirderDlg_Unloaded(object sender, RoutedEventArgs e)
        {
            _eventAggregator.Publish(new CoordinatePickerModeChanged
            {
                Sender = this,
                Mode = GridPickerMode.Disabled,
                ObjectMode = ObjectPickerMode.Disabled
            });

            _eventAggregator.Unsubscribe(_gridToken);

            Unloaded -= CreateStringerGirderDlg_Unloaded;
        }

        private void CoordinatePickerModeChanged(CoordinatePickerModeChanged message)
        {
            // Ignores messages this control published itself.
            if (Equals(message.Sender, this))
                return;

            // Another sender turning the picker off ends this control's subscription and removes
            // its Unloaded handler, so no Disabled message is published when it unloads later.
            if (message.Mode == GridPickerMode.Disabled)
            {
                _eventAggregator.Unsubscribe(_gridToken);
                Unloaded -= CreateStringerGirderDlg_Unloaded;
            }

            else if (message.Mode == GridPickerMode.Coordinate)
            {
                // The girder view model is tried before the stringer one; a blank or whitespace
                // Selected adds nothing.
                var creategirderview = DataContext as CreateGirdersViewModel;
                var createstringerview = DataContext as CreateStringersViewModel;
                if (creategirderview != null && !string.IsNullOrWhiteSpace(message.Selected))
                {
                    // Duplicates are found by exact string match on the start expression: picking
                    // "12" twice adds one row, while "12" and "12.0" add two.
                    var entry = creategirderview.PlaneList.FirstOrDefault(p => p.PositionStartParameter.Expression == message.Selected);
                    if (entry == null)
                    {
                        // The nested initializer assigns Expression on the entry's existing
                        // PositionStartParameter object instead of replacing that object.
                        creategirderview.PlaneList.Add(new GirderEntry { PositionStartParameter = { Expression = message.Selected } });
                    }
                }
                else if (createstringerview != null && !string.IsNullOrWhiteSpace(message.Selected))
                {
                    var entry = createstringerview.PlaneList.FirstOrDefault(p => p.PositionStartParameter.Expression == message.Selected);
                    if (entry == null)
                    {
                        createstringerview.PlaneList.Add(new StringerEntry { PositionStartParameter = { Expression = message.Selected } });
                    }
                }
            }
        }

        private static T GetVisualChild<T>(System.Windows.Media.Visual parent) where T : System.Windows.Media.Visual
        {
            T child = null;

            var numVisuals = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);
            for (var cnt = 0; cnt < numVisuals; cnt++)
            {
                var v = (System.Windows.Media.Visual)System.Windows.Media.VisualTreeHelper.GetChild(parent, cnt);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }

                if (child != null)
                    break;
            }

            return child;
        }

        /// <summary>
        /// The event args are not read, which lets UserControl_KeyDown pass null.
        /// </summary>
        private void BtnCreate_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            var stringerView = DataContext as CreateStringersViewModel;
            var girderView = DataContext as CreateGirdersViewModel;
            if (stringerView != null)
            {
                // Rows are removed from the bound collection itself, so the grid loses them too
                // before the command receives the list.
                RemoveEmptyRowsStringers(stringerView.PlaneList);
                _commands.AddSideStringers(stringerView.PlaneList);
                
            }
            else if (girderView != null)
            {
                RemoveEmptyRowsGirders(girderView.PlaneList);
                _commands.AddDoubleBottomGirders(girderView.PlaneList);
            }
        }

        private void RemoveEmptyRowsGirders(ObservableCollection<GirderEntry> entries)
        {
            // ToList takes a snapshot of the matches so Remove does not change the collection
            // while it is being enumerated; null and "" count as empty, whitespace-only IDs are
            // kept.
            foreach (var entry in entries.Where(entry => string.IsNullOrEmpty(entry.ID)).ToList())
            {
                entries.Remove(entry);
            }
        }

        private void RemoveEmptyRowsStringers(ObservableCollection<StringerEntry> entries)
        {
            // Same rule as the girder version, applied to stringer rows.
            foreach (var entry in entries.Where(entry => string.IsNullOrEmpty(entry.ID)).ToList())
            {
                entries.Remove(entry);
            }
        }

        /// <summary>
        /// If DataContext is neither view model, no command is called.
        /// </summary>
        private void BtnCancel_Click(object sender, ExecuteRoutedEventArgs e)
        {
            var stringerView = DataContext as CreateStringersViewModel;
            var girderView = DataContext as CreateGirdersViewModel;
            if (stringerView != null)
            {
                _commands.CancelSideStringers();
            }
            else if (girderView != null)
            {
                _commands.CancelDoubleBottomGirders();
            }
        }

        /// <summary>
        /// Handled stops further routing of the key once it has triggered cancel or create.
        /// </summary>
        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                BtnCancel_Click(this, null);
                e.Handled = true;
            }
            else if (e.Key == Key.Enter)
            {
                BtnCreate_OnClick(this, null);
                e.Handled = true;
            }
        }
    }
}
