/*
 * Drives a modal WPF dialog that defines a vertically corrugated transversal bulkhead at a chosen
 * girder x position. At construction it finds the frame table, ship data and girders-and-bulkheads
 * model in the current workspace and fills the view model's sorted girder position list. Choosing
 * a position in the combo box turns its frame number into an x coordinate in metres and shows it
 * in TxtXPos. OK is refused while TxtXPos still shows the prompt text. The length handlers
 * recolour editors and recompute the view model's EnableOKButton, and the Add button opens the
 * girder positions window and then reloads the list.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for CreateVerticallyCorrugatedTransversalBulkheadDlg.xaml
    /// </summary>
    public partial class CreateVerticallyCorrugatedTransversalBulkheadDlg : Window
    {
        /// <summary>
        /// Assigned once in the constructor and used on selection to turn a frame number into a
        /// position; it stays null when no workspace service or FrameTable is found.
        /// </summary>
        private readonly FrameTable.Plugin.Model.FrameTable _frameTable;
        public CreateVerticallyCorrugatedTransversalBulkheadViewModel CreateVerticallyCorrugatedTransversalBulkheadViewModel { get; set; }
        private readonly GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads _girdersNBulkheads;
        /// <summary>
        /// The service is resolved as a field initializer, before the constructor body runs.
        /// </summary>
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

        public CreateVerticallyCorrugatedTransversalBulkheadDlg(CreateVerticallyCorrugatedTransversalBulkheadViewModel createVerticallyCorrugatedTransversalBulkhead)
        {
            // Returning here skips InitializeComponent, so the window has no controls or
            // DataContext.
            if (createVerticallyCorrugatedTransversalBulkhead == null)
            {
                return;
            }

            CreateVerticallyCorrugatedTransversalBulkheadViewModel = createVerticallyCorrugatedTransversalBulkhead;

            InitializeComponent();

            DataContext = CreateVerticallyCorrugatedTransversalBulkheadViewModel;
            // Raised after the DataContext is set, so bindings read the current XPositionSelected.
            CreateVerticallyCorrugatedTransversalBulkheadViewModel.NotifyProperties("XPositionSelected");

            if (_workspaceService == null)
            {
                return;
            }

            // Only the first child of each type in the workspace is used.
            _frameTable = _workspaceService.CurrentWorkspace.Children.OfType<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
            var shipData = _workspaceService.CurrentWorkspace.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            _girdersNBulkheads = _workspaceService.CurrentWorkspace.Children.OfType<GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault();

            // Without ship data or girders the girder list is not loaded, and the combo box keeps
            // whatever list the view model already had.
            if (shipData == null || _girdersNBulkheads == null)
            {
               return;
            }

           CrossPosNTransBulkPos localTransBulkPositions = new CrossPosNTransBulkPos
            {
                ShipDataDs = shipData.CsisShipData.DataSet,
                _transBulkPositionsDataTable = shipData.CsisShipData.DataSet.CTransBulkPositions
            };

            localTransBulkPositions.TransBulkPositionsList.Clear();
            // ToList stores a separate list in the view model, which BtnAdd_OnClick replaces in
            // the same way.
            CreateVerticallyCorrugatedTransversalBulkheadViewModel.GirderPosList =
                _girdersNBulkheads.GirderPositions.GetSortedLocationList().ToList();

        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {

            // TxtXPos holds this prompt until a selection writes XText into it, so OK needs a
            // chosen position.
            if (TxtXPos.Text != "Select frame number")
            {
                DialogResult = true;
            }
            else
            {
                MessageBox.Show("Please select a valid XPosition", "Not valid XPosition", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        private void OnLostFocusCorrHeight(object sender, RoutedEventArgs e)
        {
            if (CreateVerticallyCorrugatedTransversalBulkheadViewModel.VerticalCorrugationInput.Height == null) return;

            var flag = true;
            try
            {
                // The direct cast throws for any sender other than a LengthParameterEditor; the
                // catch then clears the flag, so no stool notification is sent.
                CreateVerticallyCorrugatedTransversalBulkheadViewModel.LowerStoolInput.WidthMid.Expression = ((LengthParameterEditor)sender)
                    .Expression;
                CreateVerticallyCorrugatedTransversalBulkheadViewModel.UpperStoolInput.WidthMid.Expression = ((LengthParameterEditor)sender)
                    .Expression;
            }
            catch (Exception)
            {
                flag = false;
            }

            if (!flag) return;
            // Both stool properties are announced so the bound stool editors redisplay the new
            // middle width.
            CreateVerticallyCorrugatedTransversalBulkheadViewModel.NotifyProperties("LowerStoolInput");
            CreateVerticallyCorrugatedTransversalBulkheadViewModel.NotifyProperties("UpperStoolInput");
        }
        /// <summary>
        /// Each validation handler overwrites EnableOKButton; a valid stool width enables OK only
        /// when the flange width is also valid.
        /// </summary>
        private void OnLostFocusCorrFlangeWidth(object sender, RoutedEventArgs e)
        {
            // Only LengthParameterEditor senders are checked; a GlobalParameterEditor leaves
            // colour and EnableOKButton unchanged.
            var textBox = sender as LengthParameterEditor;
            if (textBox == null)
                return;

            // This ensures that the dimension is given in this textbox before progressing
            if (CreateVerticallyCorrugatedTransversalBulkheadViewModel.VerticalCorrugationInput.WidthFlange != null && CreateVerticallyCorrugatedTransversalBulkheadViewModel.VerticalCorrugationInput.WidthFlange.ValueInMeter > Tolerance.Snap1D)
            {
                textBox.Background = Brushes.White;
                CreateVerticallyCorrugatedTransversalBulkheadViewModel.EnableOKButton = true;
                // Each EnableOKButton assignment is followed by a notification so the bound OK
                // button picks up the new state.
                CreateVerticallyCorrugatedTransversalBulkheadViewModel.NotifyProperties("EnableOKButton");
            }
            else
            {
                textBox.Background = Brushes.LightCoral;
                CreateVerticallyCorrugatedTransversalBulkheadViewModel.EnableOKButton = false;
                CreateVerticallyCorrugatedTransversalBulkheadViewModel.NotifyProperties("EnableOKButton");
            }
        }
        private void OnLostFocusStoolWidth(object sender, RoutedEventArgs e)
        {
            LengthInputChanged(sender);
        }
        private void LengthInputChanged(object sender)
        {
            // Starting false means any path that never reaches the comparison, including an
            // exception, marks the width invalid.
            var flag = false;

            var textBox = sender as LengthParameterEditor;
            if (textBox == null)
                return;

            // This ensures that the length parameter in each LengthParameterEditor is at least as long as 
            // the height of the corrugations
            try
            {
                // The expression is parsed through the LengthParameter constructor; with a height
                // of 0.8 m, an entry of 1.2 m passes and 0.5 m fails.
                var lengthInputChanged = new LengthParameter(textBox.Expression);
                if (lengthInputChanged.ValueInMeter >= CreateVerticallyCorrugatedTransversalBulkheadViewModel.VerticalCorrugationInput.Height.ValueInMeter)
                {
                    flag = true;
                }
            }
            catch (Exception)
            {
                flag = false;
            }

            if (flag)
            {

                textBox.Background = Brushes.White;
                // A valid stool width still enables OK only if the flange exceeds Snap1D; for
                // example, a 1.2 m width with a 0 m flange shows white but leaves OK disabled.
                CreateVerticallyCorrugatedTransversalBulkheadViewModel.EnableOKButton =
                    CreateVerticallyCorrugatedTransversalBulkheadViewModel.VerticalCorrugationInput.WidthFlange != null &&
                    CreateVerticallyCorrugatedTransversalBulkheadViewModel.VerticalCorrugationInput.WidthFlange.ValueInMeter > Tolerance.Snap1D;
                CreateVerticallyCorrugatedTransversalBulkheadViewModel.NotifyProperties("EnableOKButton");
            }
            else
            {
                textBox.Background = Brushes.LightCoral;
                CreateVerticallyCorrugatedTransversalBulkheadViewModel.EnableOKButton = false;
                CreateVerticallyCorrugatedTransversalBulkheadViewModel.NotifyProperties("EnableOKButton");
            }
        }

        private void btnCancel_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            // Setting DialogResult to false closes the dialog as cancelled.
            DialogResult = false;
        }

        private void CmbGirderPositions_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The ComboBox check is made on the sender, but the selected item is always read
                // from CmbGirderPositions.
                if (!(sender is System.Windows.Controls.ComboBox)) return;
                if (CmbGirderPositions.SelectedItem == null)
                {
                    return;
                }

                if (!(CmbGirderPositions.SelectedItem is GirderPosition selectedGirderPosition))
                {
                    return;
                }

                // A girder position with an empty XPosition is ignored and leaves the earlier
                // selection in place.
                if (selectedGirderPosition.XPosition != "")
                {
                    // The frame table position is divided by 1000 to get metres for
                    // XPositionSelected; a result of 12500 gives 12.5.
                    CreateVerticallyCorrugatedTransversalBulkheadViewModel.XCor =
                        (double)_frameTable.GetPosOfFrameNo(selectedGirderPosition.XPosition) / 1000.0;
                    // The display text joins name, frame number and metres, for example "G1, 25
                    // (12.5)".
                    CreateVerticallyCorrugatedTransversalBulkheadViewModel.XText = selectedGirderPosition.DynamicName + ", " +
                                                       selectedGirderPosition.XPosition + " (" +
                                                       CreateVerticallyCorrugatedTransversalBulkheadViewModel.XCor + ")";
                    TxtXPos.Text = CreateVerticallyCorrugatedTransversalBulkheadViewModel.XText;
                    CreateVerticallyCorrugatedTransversalBulkheadViewModel.XPos =
                        selectedGirderPosition.XPosition;
                    CreateVerticallyCorrugatedTransversalBulkheadViewModel.XPositionSelected.ValueInMeter =
                        CreateVerticallyCorrugatedTransversalBulkheadViewModel.XCor;
                    CreateVerticallyCorrugatedTransversalBulkheadViewModel.NotifyProperties("XText");
                }
            }
            catch (Exception exception)
            {
                // Failures during selection are only written to the console, and the previous
                // values stay in place.
                Console.WriteLine(exception.Message);
            }
        }

        private void BtnAdd_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            try
            {
                // The journal service is resolved before the girder positions window is created.
                IJournalService journalService = ServiceContainer.Current.Resolve<IJournalService>();

                var dlg = new GALDALOR.Commons.SurfaceGeometry.UserControls.GirderPositionsWindow()
                { Owner = Application.Current.MainWindow };
                // The girder positions window is shown modally over the main window.
                var returnValue = dlg.ShowDialog();
                
                // The condition holds for true, false and no result alike, so the list is reloaded
                // after any close and picks up positions added in the window.
                if (returnValue.GetValueOrDefault() || !returnValue.GetValueOrDefault())
                {
                    CreateVerticallyCorrugatedTransversalBulkheadViewModel.GirderPosList =
                        _girdersNBulkheads.GirderPositions.GetSortedLocationList().ToList();

                    return;
                }
            }
            catch (Exception exception)
            {
                // Exceptions from the window or the reload are only written to the console.
                Console.WriteLine(exception.Message);
            }
        }
    }
}
