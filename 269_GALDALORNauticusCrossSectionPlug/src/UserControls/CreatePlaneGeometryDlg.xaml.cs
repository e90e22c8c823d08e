/*
 * Backs a panel that creates deck or longitudinal plane bulkhead entries in the XPositions grid,
 * acting according to whether DataContext is a CreateDecksViewModel or a
 * CreateLongitudinalPlaneBulkheadsViewModel. EnableCoordinatePicker subscribes to the event
 * aggregator and announces a picker mode. Picks from other senders in CreateNew mode become new
 * rows, and unload or another sender's Disabled message ends the subscription. Create removes
 * duplicate and empty rows before handing the list to the shared commands. Cancel, Escape and
 * Enter map to the same handlers, and grid rows with a blank expression are not committed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Messages;

using GALDALOR.Nauticus.Hull.CsisModel;

using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for CreatePlaneGeometryDlg.xaml
    /// </summary>
    public partial class CreatePlaneGeometryDlg : UserControl
    {
        /// <summary>
        /// Set only by EnableCoordinatePicker, which also attaches the handlers that use it.
        /// </summary>
        private IEventAggregator _eventAggregator;
        private SubscriptionToken _gridToken;
        readonly private CrossSectionCommands _commands;

        public CreatePlaneGeometryDlg(CrossSectionCommands commands)
        {
            InitializeComponent();

            // The control starts as its own DataContext; the view-model branches below act only if
            // DataContext is one of the two view models.
            DataContext = this;

            _commands = commands;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            
            // Puts the keyboard focus in the first grid row; any exception from this is swallowed
            // and loading carries on.
            try
            {
                XPositions.Focus();
                XPositions.SelectedIndex = 0;
                XPositions.CurrentCell = XPositions.SelectedCells.FirstOrDefault();
            }
            catch { }
        }

        /// <summary>
        /// Enables coordinate selection in 3d view that will be copied into currently selected cell.
        /// </summary>
        /// <param name="mode"></param>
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

            Unloaded += CreatePlaneGeometryDlg_Unloaded;
        }

        /// <summary>
        /// Announces Disabled so other listeners can react, then unsubscribes and removes this hook
        /// so it runs once per EnableCoordinatePicker call.
        /// </summary>
        private void CreatePlaneGeometryDlg_Unloaded(object sender, RoutedEventArgs e)
        {
            _eventAggregator.Publish(new CoordinatePickerModeChanged()
            {
                Sender = this,
                Mode = GridPickerMode.Disabled,
                ObjectMode = ObjectPickerMode.GridFirst
            });
            _eventAggregator.Unsubscribe(_gridToken);

            Unloaded -= CreatePlaneGeometryDlg_Unloaded;
        }

        private void CoordinatePickerModeChanged(CoordinatePickerModeChanged message)
        {
            if (Equals(message.Sender, this))
            {
                return;
            }

            // Another sender disabling the picker ends this control's part; it also stops
            // publishing Disabled on unload.
            if (message.Mode == GridPickerMode.Disabled)
            {
                _eventAggregator.Unsubscribe(_gridToken);
                Unloaded -= CreatePlaneGeometryDlg_Unloaded;
            }

            if (message.Mode == GridPickerMode.CreateNew)
            {
                // The selected row counts only when it is a real item; on the grid's new-item
                // placeholder selectedRow stays -1 and lastSelectedEntry null, so the new entry is
                // appended.
                var selectedRow = -1;
                PlaneTwoPointsAxis lastSelectedEntry = null;
                if (!Equals(XPositions.SelectedItem, CollectionView.NewItemPlaceholder))
                {
                    selectedRow = XPositions.SelectedIndex;
                    lastSelectedEntry = (PlaneTwoPointsAxis) XPositions.SelectedItem;
                }
                
                var viewModel = DataContext as CreateDecksViewModel;
                var viewModel2 = DataContext as CreateLongitudinalPlaneBulkheadsViewModel;
                // A pick becomes a new DeckEntry only if it is non-blank and no plane already has
                // that exact expression.
                if (viewModel != null && !string.IsNullOrWhiteSpace(message.Selected) && viewModel.PlaneList.FirstOrDefault(p => p.PositionStartParameter.Expression == message.Selected) == null)
                {
                    var deckEntry = new DeckEntry();
                    deckEntry.PositionStartParameter.Expression = message.Selected;
                    var newEntry = deckEntry;
                    
                    // Insertion happens only at a selected row after the first whose expression is
                    // still empty, e.g. a blank row 2 gives Insert(2), pushing that blank row
                    // down; row 0 or a filled row gives Add.
                    if (selectedRow > 0 && lastSelectedEntry != null && string.IsNullOrEmpty(lastSelectedEntry.PositionStartParameter.Expression))
                    {
                        viewModel.PlaneList.Insert(selectedRow, newEntry);
                    }
                    else
                    {
                        viewModel.PlaneList.Add(newEntry);
                    }

                    // Ends any edit in progress in the grid without committing it.
                    XPositions.CancelEdit();
                }
                // Longitudinal bulkheads:
                else if (viewModel2 != null && !string.IsNullOrWhiteSpace(message.Selected) && viewModel2.PlaneList.FirstOrDefault(p => p.PositionStartParameter.Expression == message.Selected) == null)
                {
                    var lbhdEntry = new LongitudinalPlaneBulkheadEntry();
                    lbhdEntry.PositionStartParameter.Expression = message.Selected;
                    var newEntry = lbhdEntry;

                    if (selectedRow > 0 && lastSelectedEntry != null && string.IsNullOrEmpty(lastSelectedEntry.PositionStartParameter.Expression))
                    {
                        viewModel2.PlaneList.Insert(selectedRow, newEntry);
                    }
                    else
                    {
                        viewModel2.PlaneList.Add(newEntry);
                    }

                    XPositions.CancelEdit();
                }

                // Each call gets null for the view model that is not active and returns at once;
                // after an entry has just been added, UpdateEntry's duplicate check also returns.
                UpdateEntry(viewModel != null ? viewModel.PlaneList.OfType<PlaneTwoPointsAxis>().ToList() : null, message.Selected);
                UpdateEntry(viewModel2 != null ? viewModel2.PlaneList.OfType<PlaneTwoPointsAxis>().ToList() : null, message.Selected);
            }
        }

        /// <summary>
        /// Writes expression into one existing row: the first with an empty ID, or else the last
        /// row. The list comes from ToList but holds the same entry objects, so the change reaches
        /// the view model. Nothing happens for a null or empty list, a blank expression, or an
        /// expression some row already has.
        /// </summary>
        private void UpdateEntry(List<PlaneTwoPointsAxis> planes, string expression)
        {
            if (planes == null || !planes.Any() || string.IsNullOrWhiteSpace(expression))
            {
                return;
            }

            var existingEntry = planes.FirstOrDefault(p => p.PositionStartParameter.Expression == expression);
            if (existingEntry != null)
            {
                // Entry already exists, skip.
                return;
            }

            // If an empty row exists update that with the new value, otherwise update the last row in the DataGrid:
            PlaneTwoPointsAxis entryEdited = planes.FirstOrDefault(item => string.IsNullOrEmpty(item.ID));
            if (entryEdited != null)
            {
                entryEdited.PositionStartParameter.Expression = expression;
            }
            else
            {
                planes.Last().PositionStartParameter.Expression = expression;
            }
        }

        private void BtnCreate_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            var createDecksViewModel = DataContext as CreateDecksViewModel;
            if (createDecksViewModel != null)
            {
                // Keeps the first entry per ID; the loop then leaves emptyLBhd at the last entry
                // with an empty or null ID, and only that one is removed. Example: IDs A, "", A,
                // B, "" become A, "", B after RemoveDuplicates and A, B after the removal.
                RemoveDuplicates(createDecksViewModel.PlaneList);

                DeckEntry emptyLBhd = null;
                foreach (var lbhd in createDecksViewModel.PlaneList.Where(lbhd => string.IsNullOrEmpty(lbhd.ID)))
                {
                    emptyLBhd = lbhd;
                }
                if (emptyLBhd != null && string.IsNullOrEmpty(emptyLBhd.ID))
                {
                    createDecksViewModel.PlaneList.Remove(emptyLBhd);
                }
                // The cleaned list is passed on and the method returns, so the bulkhead branch is
                // not tried.
                _commands.AddDecks(createDecksViewModel.PlaneList);
                return;
            }

            var createLongitudinalBulkheadsViewModel = DataContext as CreateLongitudinalPlaneBulkheadsViewModel;
            if (createLongitudinalBulkheadsViewModel != null)
            {
                RemoveDuplicates(createLongitudinalBulkheadsViewModel.PlaneList);

                LongitudinalPlaneBulkheadEntry emptyLBhd = null;
                foreach (var lbhd in createLongitudinalBulkheadsViewModel.PlaneList.Where(lbhd => string.IsNullOrEmpty(lbhd.ID)))
                {
                    emptyLBhd = lbhd;
                }
                if (emptyLBhd != null && string.IsNullOrEmpty(emptyLBhd.ID))
                {
                    createLongitudinalBulkheadsViewModel.PlaneList.Remove(emptyLBhd);
                }

                _commands.AddPlaneLongitudinalBulkheads(createLongitudinalBulkheadsViewModel.PlaneList);
            }
        }

        /// <summary>
        /// Keeps the first entry of each ID group in list order and removes the rest; null IDs and
        /// empty IDs form separate groups. Removals are gathered first and applied after the
        /// grouping loop.
        /// </summary>
        private void RemoveDuplicates(ICollection<DeckEntry> entries)
        {
            var remove = new List<DeckEntry>();

            foreach (var group in entries.GroupBy(x => x.ID))
            {
                var itemsInGroup = group.ToList();
                if (itemsInGroup.Count > 1)
                {
                    for (int i = 1; i < itemsInGroup.Count; i++)
                    {
                        remove.Add(itemsInGroup[i]);
                    }
                }
            }
            foreach (var item in remove)
            {
                entries.Remove(item);
            }
        }

        /// <summary>
        /// Bulkhead counterpart of the deck overload, with the same rule.
        /// </summary>
        private void RemoveDuplicates(ICollection<LongitudinalPlaneBulkheadEntry> entries)
        {
            var remove = new List<LongitudinalPlaneBulkheadEntry>();

            foreach (var group in entries.GroupBy(x => x.ID))
            {
                var itemsInGroup = group.ToList();
                if (itemsInGroup.Count > 1)
                {
                    for (int i = 1; i < itemsInGroup.Count; i++)
                    {
                        remove.Add(itemsInGroup[i]);
                    }
                }
            }
            foreach (var item in remove)
            {
                entries.Remove(item);
            }
        }

        private void BtnCancel_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {

            // Clears the open flag of whichever view model is active; with neither, nothing
            // happens.
            if (DataContext is CreateDecksViewModel)
            {
                _commands.IsCreateDecksOpen = false;
            }
            else if (DataContext is CreateLongitudinalPlaneBulkheadsViewModel)
            {
                _commands.IsCreatePlaneLongitudinalBulkheadsOpen = false;
            } 
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Null event args are passed; neither click handler reads them.
                BtnCancel_Click(this, null);
                e.Handled = true;
            }
            else if (e.Key == Key.Enter)
            {
                BtnCreate_OnClick(this, null);
                e.Handled = true;
            }

        }

        private void XPositions_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            // Acts only on a commit whose binding group commits, so the row's values have reached
            // the item before its expression is checked.
            if (e.EditAction == DataGridEditAction.Commit && e.Row.BindingGroup != null && e.Row.BindingGroup.CommitEdit())
            {
                var plane = (PlaneTwoPointsAxis)e.Row.Item;
                // A blank expression cancels both the row commit and the grid's edit.
                if (string.IsNullOrWhiteSpace(plane.PositionStartParameter.Expression))
                {
                    e.Cancel = true;
                    ((DataGrid)sender).CancelEdit();
                }
            }
        }
    }
}
