using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// WinForms control showing a report FlowDocument; the screens write into FlowDocumentControl.
    /// </summary>
    public class FlowDocumentReportWapper : UserControl
    {
        public FlowDocumentReportWapper()
        {
            FlowDocumentControl = new FlowDocument();
            Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = new System.Windows.Controls.FlowDocumentScrollViewer { Document = FlowDocumentControl } });
        }

        public FlowDocument FlowDocumentControl { get; private set; }
    }
}
