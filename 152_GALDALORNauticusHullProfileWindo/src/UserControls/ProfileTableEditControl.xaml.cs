/*
 * Table editor for profiles whose grid events are handed to a ProfileTableEditViewModel. The view
 * model is the data context before InitializeComponent, and afterwards the control passes itself
 * to the view model through ProfSelectControl. Cell edit end, edit start and preview key presses
 * are forwarded with their sender and args, so the view model handles the grid logic.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using log4net;
using GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.UserControls
{
    /// <summary>
    /// Interaction logic for ProfileTableEditControl.xaml
    /// </summary>
    public partial class ProfileTableEditControl : UserControl
    {
        public ProfileTableEditViewModel ViewModel { get; private set; }

        public ProfileTableEditControl()
        {
            // Construct the view model on window creation
            ViewModel = new ProfileTableEditViewModel();

            // Make the view model the data context
            this.DataContext = ViewModel;

            InitializeComponent();

            // This assignment comes after InitializeComponent so the view model receives the
            // control with its XAML elements already built.
            ViewModel.ProfSelectControl = this;
        }

        private void ProfilesDataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            ViewModel.SelectedDimModified(sender, e);
        }

        private void ProfilesDataGrid_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            String propName = e.Property.Name;
        }

        private void ProfilesDataGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            var editAction = e.EditAction;
        }

        private void ProfilesDataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
        }

        private void ProfilesDataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // The view model receives the args, which WPF uses to let a handler cancel the edit
            // through e.Cancel.
            ViewModel.ProfilesDataGridBeginningEdit(sender, e);
        }

        private void ProfilesDataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown tunnels before the grid handles the key, so marking it Handled in the
            // view model stops the grid's own key handling.
            ViewModel.ProfilesDataGridPreviewKeyDown(sender, e);
        }
    }

}
