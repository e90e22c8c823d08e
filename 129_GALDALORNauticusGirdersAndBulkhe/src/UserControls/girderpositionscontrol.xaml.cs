/*
 * Code-behind for the girder positions editor, which shows positions in a transverse bulkhead
 * grid, a deep equivalent grid and a stringer grid bound to one GirderPositionsViewModel.
 * Selection made by cell in either position grid is mirrored into the other, and the view model's
 * CurrentItem follows the transverse grid. Edit rights are set once on load from the workspace and
 * multi-user state. Later check-in and check-out messages reapply them through SetReadOnly, which
 * locks the popup, two buttons and all three grids together.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.ViewModel;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.UserControls {
  /// <summary>
  /// Interaction logic for GirderPositionsControl.xaml
  /// </summary>
  public partial class GirderPositionsControl : UserControl, IUserControl {
    
    private IUndoRedoService _undoRedoService;
    private readonly IWorkspaceService _workspaceService;
    private readonly IJournalService _journalService;
    private readonly GirderPositionsViewModel _vm;
    public GirderPositionsControl() {
      _undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
      _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
      _journalService = ServiceContainer.Current.Resolve<IJournalService>();
      InitializeComponent();
      // The view model gets its own FrameTableProvider instance and also serves as the control's
      // DataContext, so bindings and handlers share one object.
      DataContext = _vm = new GirderPositionsViewModel(new FrameTableProvider());
      // An empty template replaces the grids' row validation error marker, so invalid rows show no
      // row-level error glyph.
      StringerGrid.RowValidationErrorTemplate = new ControlTemplate();
      TrvBhdGrid.RowValidationErrorTemplate = new ControlTemplate();
      // Only check-in and check-out messages that include the girders-and-bulkheads model change
      // state; see MultiUserMessage below.
      ServiceContainer.Current.Resolve<IEventAggregator>().Subscribe<MultiUserMessage>(MultiUserMessage);
    }

    object IUserControl.Tag => base.Tag;

    /// <summary>
    /// Loads the event for user control
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void UserControl_Loaded(object sender, RoutedEventArgs e) {
      // Show the id column if shift-control is pressed
      colDynName.Visibility = colDynNameStringer.Visibility = Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Shift) ? Visibility.Visible : Visibility.Collapsed;
      // With multi-user enabled, the control starts read-only and only a CheckedOut message
      // unlocks it. Without shared ship data, no read-only state is set here.
      if (PluginStorageService.IsMultiUserEnabled) {
        SetReadOnly(true);
      } else {
        var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
        if (workspace.UseSharedShipDataAndLibraries) {
          if (workspace.IsCheckedOutToCurrentUser(out var _)) {
            SetReadOnly(false);
          } else {
            SetReadOnly(true);
          }
        }
      }
    }

    /// <summary>
    /// Called when [adding new item]
    /// Creates a new BHD position element (no stringers)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TrvBhdGrid_AddingNewItem(object sender, AddingNewItemEventArgs e) {
      // If the DataContext is not the view model, NewItem stays unset.
      if (TrvBhdGrid.DataContext is GirderPositionsViewModel) {
        e.NewItem = (TrvBhdGrid.DataContext as GirderPositionsViewModel)?.CreateGirderPosition(string.Empty, "");
      }
    }

    /// <summary>
    /// Called when [adding new item]
    /// Creates a new stringer position element
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void StringerGrid_AddingNewItem(object sender, AddingNewItemEventArgs e) {
      // A new stringer is created by the row selected in the transverse grid, so it belongs to
      // that bulkhead position.
      if (TrvBhdGrid.SelectedItem is GirderPosition) {
        e.NewItem = (TrvBhdGrid.SelectedItem as GirderPosition)?.CreateNewStringerPosition();
      }
    }

    /// <summary>
    /// Closes the button populate close. Closes the popupmenu.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
    private void ButtonPopulateClose_Click(object sender, RoutedEventArgs e) {
      populatePopUp.IsPopupOpen = false;
    }

    /// <summary>
    /// Handles the SelectedCellsChanged event of the transverse bulkhead grid.
    /// Updates the current item and selects the matching row in the deep equivalent grid.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="SelectedCellsChangedEventArgs"/> instance containing the event data.</param>
    private void TrvBhdGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e) {
      _vm.CurrentItem = TrvBhdGrid.SelectedCells?.Count > 0 ? TrvBhdGrid.SelectedCells[0].Item : null;
      // SelectedIndex < 0 means cells are selected without a whole row. Only then is the deep
      // equivalent grid driven, and only if it contains the same position object.
      if ((_vm.CurrentItem is GirderPosition currentPos) && TrvBhdGrid.SelectedIndex < 0) {
        var targetIndex = DeepEqGrid.Items.IndexOf(currentPos);
        if (targetIndex >= 0) {
          DeepEqGrid.SelectedCells.Clear();
          DeepEqGrid.SelectedIndex = targetIndex;
          DeepEqGrid.ScrollIntoView(currentPos);
        } else {
          DeepEqGrid.SelectedCells.Clear();
        }
      }
    }

    /// <summary>
    /// Mirror of the handler above in the other direction. A position missing from the transverse
    /// grid leaves that grid untouched.
    /// </summary>
    private void DeepEqGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e) {
      var currentPos = DeepEqGrid.SelectedCells?.Count > 0 ? DeepEqGrid.SelectedCells[0].Item : null;
      if ((currentPos != null) && DeepEqGrid.SelectedIndex < 0) {
        var targetIndex = TrvBhdGrid.Items.IndexOf(currentPos);
        if (targetIndex >= 0) {
          TrvBhdGrid.SelectedCells.Clear();
          TrvBhdGrid.SelectedIndex = targetIndex;
          TrvBhdGrid.ScrollIntoView(currentPos);
        }
      }
    }

    private void TrvBhdGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e) {
      try {
        if (e.EditAction == DataGridEditAction.Commit) {
          // The last item is the grid's new-item row, so this matches a commit of the last real
          // row. Example: three positions plus the new-item row give Count 4; committing index 2
          // targets rowIndex 3.
          if (e.Row.Item == TrvBhdGrid.Items[TrvBhdGrid.Items.Count-2]) {
            var newItem = TrvBhdGrid.Items[TrvBhdGrid.Items.Count-1];
            var rowIndex = TrvBhdGrid.Items.IndexOf(newItem);
            // Deferred at Background priority so the grid finishes its commit first. Bounds are
            // checked again because Items may change before the callback runs.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, (DispatcherOperationCallback) (param => {
              if ((rowIndex >= 0) && (rowIndex < TrvBhdGrid.Items.Count) && (TrvBhdGrid.Columns.Count > 0)) {
                TrvBhdGrid.CurrentCell = new DataGridCellInfo(TrvBhdGrid.Items[rowIndex], TrvBhdGrid.Columns[0]);
                TrvBhdGrid.SelectedCells.Clear();
                TrvBhdGrid.SelectedCells.Add(TrvBhdGrid.CurrentCell);
              }
              return null;
            }));          
          }
        }
      } catch (Exception ex) {
        // Any exception here is only written to the console, so the edit still proceeds.
        Console.WriteLine(ex.Message);
      }
    }

    #region IMULTIUSERPLUGIN

    private void MultiUserMessage(MultiUserMessage message) {
      // Messages for other item groups are ignored; actions other than CheckedIn and CheckedOut
      // leave the state unchanged.
      if (!message.ItemGroup.Any(item => item is Model.GirdersAndBulkheads)) return;
      switch (message.Action) {
        case EnumMultiUserAction.CheckedIn:
          SetReadOnly(true);
          break;
        case EnumMultiUserAction.CheckedOut:
          SetReadOnly(false);
          break;
      }
    }

    /// <summary>
    /// Every edit entry point is switched in one place so the buttons and grids cannot get out of
    /// step.
    /// </summary>
    private void SetReadOnly(bool readOnly) {
      populatePopUp.IsEnabled = !readOnly;
      btnDeleteUndefined.IsEnabled = !readOnly;
      btnCopyAllStringers.IsEnabled = !readOnly;

      TrvBhdGrid.IsReadOnly = readOnly;
      DeepEqGrid.IsReadOnly = readOnly;
      StringerGrid.IsReadOnly = readOnly;
    }


    #endregion IMULTIUSERPLUGIN
  }
}
