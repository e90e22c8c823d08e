/*
 * Hosts the design-parameter grid and forwards its user events to a
 * DesignParametersControlViewModel, which it creates as its own DataContext. When the constructor
 * runs, it subscribes to edit-view selection of DesignParameters objects and keeps the returned
 * token; Dispose uses that token to unsubscribe. A _isEditing flag is set when a cell enters edit
 * mode and cleared when the edit ends. The Delete-key handler reads that flag to tell deleting
 * text inside a cell apart from deleting a whole row.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.DataGrid;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.DesignParameters.Plugin.Model;
using GALDALOR.Nauticus.DesignParameters.Plugin.ViewModels;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.DesignParameters.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for DesignParametersControl.xaml
    /// </summary>
    public partial class DesignParametersControl : UserControl, IUserControl, IDisposable
    {
        private bool _isEditing;
        private SubscriptionToken? _subscriptionToken;
        private bool _disposed = false;

        public DesignParametersControl()
        {
            InitializeComponent();
            DataContext = new DesignParametersControlViewModel();
            _subscriptionToken = EditViewSelectionHandler.Attach<Model.DesignParameters>();
        }

        /// <summary>
        /// Supplies the grid's new row. The view model pre-fills it with the group of the currently
        /// selected row. If the DataContext is not that view model, NewItem is left for the grid to
        /// decide.
        /// </summary>
        private void AddNewDesignParameter(object sender, AddingNewItemEventArgs e)
        {
            var designParametersControlViewModel = DataContext as DesignParametersControlViewModel;
            if (designParametersControlViewModel == null) return;

            e.NewItem = designParametersControlViewModel.NewParameterGroupEntry();
        }

        /// <summary>
        /// The flag is cleared before the column check, so every edit ending resets it, not only
        /// edits in the name columns.
        /// </summary>
        private void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            _isEditing = false;
            var textBox = e.EditingElement as TextBox;
            // Columns are matched by their header text. For example, "hull length" typed in the
            // DynamicName or Group column becomes "hull_length", while other columns are left as
            // typed.
            if (!string.Equals(e.Column.Header.ToString(), "DynamicName", StringComparison.InvariantCulture) &&
                !string.Equals(e.Column.Header.ToString(), "Group", StringComparison.InvariantCulture))
                return;
            if (textBox != null)
                textBox.Text = textBox.Text.Replace(" ", "_");
        }

        private void ParameterGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection change that only removes items keeps the previous SelectedRow, so new
            // rows still default to that row's group.
            if (e.AddedItems.Count == 0) return;
            var dataGrid = sender as ThemedDataGrid;
            if (dataGrid != null)
            {
                var vm = dataGrid.DataContext as DesignParametersControlViewModel;
                if (vm != null) vm.SelectedRow = e.AddedItems[0] as ParameterGridEntry;
            }
        }

        private void ParameterGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While a cell is being edited, Delete edits text, so the confirmation is skipped.
            // Answering No marks the key as handled, which stops the grid from removing the row.
            if (e.Key != Key.Delete || _isEditing) return;
            var message = MessageBox.Show("Do you really wish to delete this design parameter?",
                                          "Delete", MessageBoxButton.YesNo);
            if (message == MessageBoxResult.No)
                e.Handled = true;
        }

        private void ParameterGrid_OnPreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            _isEditing = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls harmless, and the token is only unsubscribed
            // once.
            if (_disposed) return;
            if (disposing && _subscriptionToken.HasValue)
            {
                // Unsubscribe from global event
                ServiceContainer.Current.Resolve<IEventAggregator>().Unsubscribe(_subscriptionToken.Value);
            }
            _disposed = true;
        }
    }
}
