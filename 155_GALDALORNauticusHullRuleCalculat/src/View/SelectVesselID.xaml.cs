/*
 * Shows a modal vessel picker that fills two list boxes from a GetCsrhAndRv5Vessels lookup started
 * when the window loads. Its Rv5 and Csrh events both feed the selectable list, other vessels go
 * to a read-only list, and the completion event adds placeholders. Each callback goes through
 * Dispatcher.Invoke, so the list boxes are changed on the window's own thread whatever thread
 * raises the event. Picking an entry stores it in VesselId and enables OK, and OK or a
 * double-click then closes the dialog with a true result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.View
{
    /// <summary>
    /// Interaction logic for SelectVesselID.xaml
    /// </summary>
    public partial class SelectVesselId : System.Windows.Window
    {
        public SelectVesselId()
        {
            InitializeComponent();
        }

        public string VesselId { get; set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Clearing first keeps entries from a previous load out of the lists before the new
            // results arrive.
            ValidVesselsListBox1.Items.Clear();
            NotValidVesselsListBox.Items.Clear();

            GetCsrhAndRv5Vessels vesselListResults = new GetCsrhAndRv5Vessels();
            vesselListResults.NotifyRv5VesselEvent += NewValidVessel;
            vesselListResults.NotifyCsrhVesselEvent += NewValidVessel;
            vesselListResults.NotifyOtherVesselEvent += NewNonValidVessel;
            vesselListResults.NotifyCompleteEvent += AllVesselsReceived;
            vesselListResults.Start();
        }

        private void AllVesselsReceived()
        {
            // The placeholder check has to wait for completion, because until then an empty list
            // only means no results have come in yet.
            this.Dispatcher.Invoke(() =>
            {
                if (ValidVesselsListBox1.Items.Count == 0)
                {
                    ValidVesselsListBox1.Items.Add("<none>");
                    ValidVesselsListBox1.IsEnabled = false;
                }
                else
                {
                    ValidVesselsListBox1.IsEnabled = true;
                }

                if (NotValidVesselsListBox.Items.Count == 0)
                {
                    NotValidVesselsListBox.Items.Add("<none>");
                }
            });
        }

        private void NewNonValidVessel(string newVessel)
        {
            this.Dispatcher.Invoke(() =>
            {
                NotValidVesselsListBox.Items.Add(newVessel);
            });
        }

        private void NewValidVessel(string newVessel)
        {
            this.Dispatcher.Invoke(() =>
            {
                ValidVesselsListBox1.Items.Add(newVessel);
            });
        }

        #region Event Handlers
        private void listBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is null when the selection is cleared, so VesselId becomes null and OK
            // is disabled.
            VesselId = ValidVesselsListBox1.SelectedItem as string;
            buttonOK.IsEnabled = !string.IsNullOrWhiteSpace(VesselId);
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void listBox1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The dialog closes with whatever VesselId the last selection change stored.
            DialogResult = true;
        }
        #endregion
    }
}
