/*
 * Hosts the profile list window: it builds a New3DBeamProfManInputViewModel as its data context
 * and then wires in the view models of its child panels (material, dimension input, general
 * dimensions, geometry, properties). Each toolbar button forwards to a matching OnXxxButtonPressed
 * method on the view model. Where a command changes the current profile, the handler then calls
 * OnRowSelectionChanged with the same four panels so they show the selected row. Where a command
 * changes row contents, the handler refreshes DataGrid1. Grid selection changes take the same
 * OnRowSelectionChanged path, so every route that moves the selection updates the panels in the
 * same way.
 */
using System;
using GALDALOR.Nauticus.Hull.Basis.Interfaces;
using System.Windows.Controls;
using System.Windows;
using GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel;
using GALDALOR.Nauticus.Hull.ProfileWindows.ProfileSelector;
using GALDALOR.Nauticus.Hull.ProfileWindows.UserControls;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.UserControls
{
    /// <summary>
    /// Interaction logic for ProfileListViewControl.xaml
    /// </summary>
    public partial class ProfileListViewControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The logger is named after this class, because GetCurrentMethod() runs in the static
        /// initializer whose declaring type is this control.
        /// </summary>
        static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public New3DBeamProfManInputViewModel ViewModel { get; private set; }

        /// <summary>
        /// DataContext is set before InitializeComponent so XAML bindings resolve against the view
        /// model as they are created. The child panels only exist after InitializeComponent, so
        /// every step that reads them has to come after it.
        /// </summary>
        public ProfileListViewControl()
        {
            // Construct the view model on window creation
            ViewModel = new New3DBeamProfManInputViewModel();
            // Make the view model the data context
            DataContext = ViewModel;
            InitializeComponent();
            Log.DebugFormat("ProfileListViewControl initialized");

            // The list view model and the material panel share one material view model instance,
            // so a selection pushed by the list shows up in the panel.
            ViewModel.MaterialViewModel = this.ProfMaterialControl.ViewModel;

            ViewModel.MaterialViewModel.IsInputEnabled = false;

            // The panels start read-only. Any exception from this initial sync is logged and
            // swallowed, so the control is still constructed.
            try
            {
                this.DimInputControl.ViewModel.EnableValueInput = false;
                this.GenDimInpControl.GenViewModel.EnableValueInput = false;
                ViewModel.OnRowSelectionChanged(DimInputControl.ViewModel, GenDimInpControl.GenViewModel,
                    ProfGeomControl, ProfPropControl.ViewModel);
                ViewModel.SelectProfileInGrid();
            }
            catch (Exception ex)
            {
                Log.InfoFormat("ProfileListViewControl. Exception: {0}: ", ex);
            }
        }

        private void NewButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.OnNewButtonPressed();
            // After a new profile is created, the panels are refreshed and the grid selection is
            // moved to the selected profile.
            ViewModel.OnRowSelectionChanged(DimInputControl.ViewModel, GenDimInpControl.GenViewModel,
                ProfGeomControl, ProfPropControl.ViewModel);
            ViewModel.SelectProfileInGrid();
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.OnEditButtonPressed();
            ViewModel.OnRowSelectionChanged(DimInputControl.ViewModel, GenDimInpControl.GenViewModel,
                ProfGeomControl, ProfPropControl.ViewModel);
            // Items.Refresh regenerates the grid's rows, so edited values are redrawn even if the
            // item objects raised no change notification.
            this.DataGrid1.Items.Refresh();
        }

        private void CloneButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.OnCloneButtonPressed();
            this.DataGrid1.Items.Refresh();
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.OnDeleteButtonPressed();
            this.DataGrid1.Items.Refresh();
        }

        private void PrintButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.OnPrintButtonPressed(this.ProfGeomControl);
            // PrintButton is a toggle button, so it is unchecked again after printing to behave
            // like a push button.
            PrintButton.IsChecked = false;
        }

        private void ImportButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.OnImportButtonPressed();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.OnExportButtonPressed();
        }

        private void HintButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.OnHintButtonPressed();
        }

        private void UndoButton_Click(object sender, RoutedEventArgs e)
        {
            // Undo receives the same panels as OnRowSelectionChanged so the view model can put the
            // restored state back into them.
            this.ViewModel.OnUndoButtonPressed(DimInputControl.ViewModel, GenDimInpControl.GenViewModel,
                ProfGeomControl, ProfPropControl.ViewModel);
            this.DataGrid1.Items.Refresh();
        }

        private void RedoButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.OnRedoButtonPressed(DimInputControl.ViewModel, GenDimInpControl.GenViewModel,
                ProfGeomControl, ProfPropControl.ViewModel);
            this.DataGrid1.Items.Refresh();
        }

        private void DataGrid1_SelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            // This handler skips events raised while these child controls are not yet assigned.
            if (this.DimInputControl == null || this.ProfPropControl == null)
                return;
            ViewModel.OnRowSelectionChanged(DimInputControl.ViewModel, GenDimInpControl.GenViewModel,
                ProfGeomControl, ProfPropControl.ViewModel);
        }

        private void DockPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // The flag is copied on Loaded rather than in the constructor, so a value set on
            // ViewModel after construction is still passed to the dimension input view model.
            if (ViewModel != null && DimInputControl != null && DimInputControl.ViewModel != null)
                DimInputControl.ViewModel.IsRunningFromRCPSMTab = ViewModel.IsRunningFromRCPSMTab;
        }
    }
}
