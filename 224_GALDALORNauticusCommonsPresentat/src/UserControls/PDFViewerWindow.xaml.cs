/*
 * Opens a window that points PDFBrowser at the given URI, or at nothing when it is null, and shows
 * it straight from the constructor.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    /// <summary>
    /// Interaction logic for PDFViewerWindow.xaml
    /// </summary>
    public partial class PDFViewerWindow
    {
        public PDFViewerWindow(string URI)
        {
            InitializeComponent();
            this.PDFBrowser.Source = URI != null ? new System.Uri(URI) : null;
            Show();
        }
    }
}
