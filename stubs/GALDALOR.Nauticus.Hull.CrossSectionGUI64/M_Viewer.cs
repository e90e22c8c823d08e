// Stand-in for the classic cross-section GUI's debug viewer (GALDALOR.Nauticus.Hull.CrossSectionGUI64.dll, which no part
// holds): a window that lists the cross sections of a cross-section component and the panels of each.
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public class M_Viewer : Form
    {
        private readonly TreeView _tree = new TreeView { Dock = DockStyle.Fill };
        private CrossSectionComponent _csc;

        public M_Viewer()
        {
            Controls.Add(_tree);
        }

        public CrossSectionComponent CSC
        {
            get { return _csc; }
            set
            {
                _csc = value;
                _tree.Nodes.Clear();
                foreach (var extent in _csc.CrossSectionExtents)
                {
                    foreach (var section in extent.CrossSections)
                    {
                        var node = _tree.Nodes.Add(section.Name);
                        foreach (MPanel panel in section.Panels)
                            node.Nodes.Add(panel.Name);
                    }
                }
            }
        }
    }
}
