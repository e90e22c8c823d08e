using System.Data;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// Base of the dialogs a link cell of a load grid opens: the grid hands it the cell's text and the
    /// row, shows it, and on OK writes getValue() back into the cell. A link dialog that opens another
    /// window overrides ShowLinkDialog.
    /// </summary>
    public class LinkDlg : Form
    {
        private string _value;

        public virtual DataRow DataRow { get; set; }

        /// <summary>Whether var is a valid cell text for this link.</summary>
        public virtual bool CheckFormat(string var) { return true; }

        public virtual void setValue(string var) { _value = var; }

        public virtual string getValue() { return _value; }

        /// <summary>The tool tip of a link cell showing text.</summary>
        public virtual string CellToolTipText(string text) { return text; }

        /// <summary>A new dialog of the same kind for another column or grid.</summary>
        public virtual LinkDlg copy() { return new LinkDlg(); }

        public virtual DialogResult ShowLinkDialog() { return base.ShowDialog(); }

        public new DialogResult ShowDialog() { return ShowLinkDialog(); }
    }
}
