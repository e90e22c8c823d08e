/*
 * Code-behind for a report cover page control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for WindowReportCoverPage.xaml
    /// </summary>

    public partial class WindowReportCoverPage : UserControl
    {
        public WindowReportCoverPage()
        {
            InitializeComponent();
        }
    }
}
