/*
 * Shows the corrosion addition input window and logs its start time. OK and Cancel both just close
 * the window, so nothing here returns a result or tells the caller which button was pressed.
 */
using System;
using System.Reflection;
using System.Windows;
using GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel;
using LogManagerWrapper = GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel.LogManagerWrapper;

namespace GALDALOR.Nauticus.Hull.ProfileWindows
{
    /// <summary>
    /// Form for input of corrosion additions
    /// </summary>
    public partial class CorrosionAdditionForm : Window
    {
        private static readonly log4net.ILog Log = LogManagerWrapper.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public CorrosionAdditionForm()
        {
            InitializeComponent();
            Log.InfoFormat("---------------------- Starting CorrosionAdditionForm ---------------------");
            Log.InfoFormat(DateTime.Now.ToString("f"));
        }
      
        private void btnOkClosed_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnCanceled_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
