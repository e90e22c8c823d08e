/*
 * Dialog window for creating a new transverse bulkhead or editing an existing one; its Title and
 * defaults depend on the edit flag. The supplied view model serves as DataContext and holds all
 * state. The Create button and the Enter key both close the dialog with a true result only after
 * the view model's CheckAllParams passes. Cancel and Escape close it with a false result.
 */
using System.Windows;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.ViewModels;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for NewTransverseBulkheadDialog.xaml
    /// </summary>
    public partial class NewTransverseBulkheadDialog : Window
    {
        public NewTransverseBulkheadDialog(NewTransverseBulkheadViewModel viewModel, bool edit)
        {
            InitializeComponent();
            // A null argument leaves the get-only property unassigned, so the later steps then
            // work on a null view model.
            if (viewModel != null) NewTransverseBulkheadViewModel = viewModel;
            Title = edit ? "Transverse bulkhead properties" : "New transverse bulkhead";
            InitializeComponent();

            DataContext = NewTransverseBulkheadViewModel;
            // For a new bulkhead, the two import choices are set so that exactly one is on:
            // intersecting the 3D model when IsAnyGlobal holds, and importing scantlings
            // otherwise.
            if (!edit)
            {
                if (NewTransverseBulkheadViewModel.IsAnyGlobal)
                {
                    NewTransverseBulkheadViewModel.Intersect3DModel = true;
                    NewTransverseBulkheadViewModel.ImportScantlings = false;
                }
                else
                {
                    NewTransverseBulkheadViewModel.Intersect3DModel = false;
                    NewTransverseBulkheadViewModel.ImportScantlings = true;
                }
            }
            else
            {
                // In edit mode, all four options are cleared, so no global or scantling source is
                // offered or applied.
                NewTransverseBulkheadViewModel.IsAnyGlobal = false;
                NewTransverseBulkheadViewModel.IsAnyScantling = false;
                NewTransverseBulkheadViewModel.Intersect3DModel = false;
                NewTransverseBulkheadViewModel.ImportScantlings = false;
            }
        }

        private NewTransverseBulkheadViewModel NewTransverseBulkheadViewModel { get; }

        private void BtnCancel_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void BtnCreate_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // On a failed check, the dialog stays open and shows the view model's ErrorString,
            // with Owner as the message box owner.
            if (NewTransverseBulkheadViewModel.CheckAllParams())
            {
                DialogResult = true;
            }
            else
            {
                MessageBox.Show(Owner, NewTransverseBulkheadViewModel.ErrorString, "Can not create transverse bulkhead");
            }
        }

        private void NewTrvBhdPartDialog_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+F is detected from the current keyboard state rather than e.Key, and only the
            // left Ctrl key counts.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.F))
            {
                GlobalCommands.OpenFrameConverter.Execute(this, null);
            }
            else if (e.Key == Key.Enter)
            {
                // Enter applies the same validation as the Create button.
                if (NewTransverseBulkheadViewModel.CheckAllParams())
                {
                    DialogResult = true;
                }
                else
                {
                    MessageBox.Show(Owner, NewTransverseBulkheadViewModel.ErrorString, "Can not create transverse bulkhead");
                }
            }
            else if (e.Key == Key.Escape)
            {
                DialogResult = false;
            }
            else
            {
                // Every other key is passed on to the Window's default key handling.
                base.OnKeyDown(e);
            }

        }

        private void cbBulkheads_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The index is passed as is, and it is -1 when nothing is selected; the view model
            // maps it to a frame number.
            NewTransverseBulkheadViewModel.SetBulkheadFrameNo(cbBulkheads.SelectedIndex);
        }

        private void cbScantlings_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            NewTransverseBulkheadViewModel.SetScantlingsFrameNo(cbScantlings.SelectedIndex);
        }
    }
}
