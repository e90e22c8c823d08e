/*
 * Dialog that collects the settings for a new cross section, or shows an existing one's properties
 * when opened in edit mode. The constructor binds the window to the supplied view model and fills
 * its GirderPosList with "none" followed by the sorted girder X positions from the workspace's
 * girders-and-bulkheads item. The add button may first unlock shared ship data, then opens the
 * girder positions window and rebuilds that list. The update button recomputes positions from the
 * current value. Create, Enter, Cancel and Escape close the dialog by setting DialogResult, and
 * Create and Enter close it only after CheckAllParams passes.
 */
using System;
using System.CodeDom;
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for NewCrossectionPartDialog.xaml
    /// </summary>
    public partial class NewCrossectionPartDialog : Window
    {
        /// <summary>
        /// Girders-and-bulkheads item that the constructor finds in the current workspace;
        /// BtnAdd_OnClick reads its positions again after the girder positions window closes.
        /// </summary>
        private readonly GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads _girdersNBulkheads;
        private readonly IWorkspaceService _workspaceService;
        public CreateCrossSectionPartViewModel CreateCrossSectionPartViewModel { get; set; }

        public NewCrossectionPartDialog(CreateCrossSectionPartViewModel viewModel, bool edit)
        {
            // Resolved first so the workspace lookup below can run; if the service is null, the
            // girder list is cleared and then left empty.
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            InitializeComponent();
            if (viewModel != null)
            {
                CreateCrossSectionPartViewModel = viewModel;
            }
            // One window serves both creating and editing; only the title, the update button and
            // the intersect check box differ between the two modes.
            Title = edit ? "Cross section properties" : "New cross section";

            InitializeComponent();

            DataContext = CreateCrossSectionPartViewModel;

            // Cleared before refilling so that a view model reused across openings of the dialog
            // does not collect the same positions twice.
            CreateCrossSectionPartViewModel.GirderPosList.Clear();

            if (_workspaceService != null)
            {
                _girdersNBulkheads = ((PluginWorkspace)_workspaceService.CurrentWorkspace).Children.OfType<GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault();
                if (_girdersNBulkheads != null)
                {
                    // "none" goes in first, ahead of the positions; if the workspace has no
                    // girders-and-bulkheads item, the list stays completely empty, without even
                    // this entry.
                    CreateCrossSectionPartViewModel.GirderPosList.Add("none");

                    foreach (GirderPosition pos in _girdersNBulkheads.GirderPositions.GetSortedLocationList())
                    {
                        CreateCrossSectionPartViewModel.GirderPosList.Add(pos.XPosition);
                    }

                    // Signals a change of GirderPosList by name, because the list was refilled in
                    // place.
                    CreateCrossSectionPartViewModel.NotifyProperties("GirderPosList");
                }
            }

            if (edit)
            {
                // In edit mode the update button appears and the intersect check box can no longer
                // be changed.
                btnUpdate.Visibility = Visibility.Visible;
                CheckBoxIntersect.IsEnabled = false;
            }
        }

        /// <summary>
        /// Lets the user edit girder positions. When shared ship data is in use, the
        /// girders-and-bulkheads item must be checked out to the current user. Otherwise the user
        /// is offered an unlock, and the method returns early if unlocking is not allowed, is
        /// declined, or does not yield that item. Any exception is written to the console and the
        /// dialog stays open.
        /// </summary>
        private void BtnAdd_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            try
            {
                var ws = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
                if (ws?.UseSharedShipDataAndLibraries == true)
                {
                    string userName;

                    var girdersNBulkheads =
                                ws.Children.OfType<GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault();
                    // userName is filled by these calls and appears in the refusal message below.
                    if (!ws.IsCheckedOutToCurrentUser(girdersNBulkheads, out userName))
                    {
                        if (!ws.CanUnlockSharedShipData(out userName))
                        {
                            if (Application.Current.MainWindow != null)
                                MessageBox.Show(Application.Current.MainWindow,
                                    $"Can't edit main structural positions.\n{userName}", "Shared ship data");
                            return;
                        }

                        // If there is no main window, no question is asked and the unlock goes
                        // ahead.
                        if (Application.Current.MainWindow != null &&
                            MessageBox.Show(Application.Current.MainWindow,
                                $"Shared ship data is locked.\nWould you like to unlock?",
                                "Shared ship data", MessageBoxButton.YesNo)
                            != MessageBoxResult.Yes)
                            return;

                        var checkedOutItems = ws.UnlockSharedShipData();

                        if (!checkedOutItems.Contains(girdersNBulkheads))
                        {
                            if (Application.Current.MainWindow != null)
                                MessageBox.Show(Application.Current.MainWindow,
                                    "Could not unlock main structural positions.",
                                    "Shared ship data");
                            return;
                        }

                        // Publishes the items checked out by this unlock so that other listeners
                        // learn of them.
                        ServiceContainer.Current.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>()
                                .Publish(new MultiUserMessage
                                             {
                                                     Action = EnumMultiUserAction.Checkout,
                                                     ItemGroup = checkedOutItems
                                             });
                    }
                }

                var gpWindow = new GALDALOR.Commons.SurfaceGeometry.UserControls.GirderPositionsWindow()
                                   {
                                       Owner = Application.Current.MainWindow
                                   };
                var ok = gpWindow.ShowDialog();
                // ShowDialog returns a nullable bool; the list is rebuilt when the window reports
                // either result, accepted or cancelled.
                if (ok == true || ok == false)
                {
                    CreateCrossSectionPartViewModel.GirderPosList.Clear();
                    CreateCrossSectionPartViewModel.GirderPosList.Add("none");
                    foreach (GirderPosition pos in _girdersNBulkheads.GirderPositions.GetSortedLocationList())
                    {
                        CreateCrossSectionPartViewModel.GirderPosList.Add(pos.XPosition);
                    }

                    // FindPositions is run again with the current position in metres, against the
                    // refreshed list.
                    CreateCrossSectionPartViewModel.FindPositions(CreateCrossSectionPartViewModel.Position.ValueInMeter);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void BtnUpdate_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            try
            {
                CreateCrossSectionPartViewModel.FindPositions(CreateCrossSectionPartViewModel.Position.ValueInMeter);
            }
            catch (Exception ex)
            {
                // Unlike the add button, this handler sends failures to the log service.
                LogService.ErrorMessage("Modelling", ex.Message, true);
            }
        }

        private void BtnCancel_Click(object sender, ExecuteRoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void BtnCreate_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // The errors gathered by CheckAllParams are shown from ErrorString, and the dialog
            // stays open so they can be corrected.
            if (CreateCrossSectionPartViewModel.CheckAllParams())
            {
                DialogResult = true;
            }
            else
            {
                MessageBox.Show(Owner, CreateCrossSectionPartViewModel.ErrorString, "Can not create cross section");
            }
        }

        // Open FrameConverter on key press
        private void NewCrossectionPartDialog_OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Ctrl+F is read from the keyboard state, so it fires whichever of the two keys raised
            // the event; only the left Ctrl key counts.
            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) && System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.F))
            {
                GlobalCommands.OpenFrameConverter.Execute(this, null);
                return;
            }
            // Enter takes the same validate-then-close path as the create button.
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                if (CreateCrossSectionPartViewModel.CheckAllParams())
                {
                    DialogResult = true;
                }
                else
                {
                    MessageBox.Show(Owner, CreateCrossSectionPartViewModel.ErrorString, "Can not create cross section");
                }
                return;
            }
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                DialogResult = false;
                return;
            }
            base.OnKeyDown(e);
        }
    }
}
