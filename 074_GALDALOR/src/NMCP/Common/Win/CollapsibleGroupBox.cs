using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// Group box whose caption toggles it between its full height and just the caption line.
    /// </summary>
    public class CollapsibleGroupBox : GroupBox
    {
        private const int CollapsedHeight = 20;
        private bool _isCollapsed;
        private int _expandedHeight;

        [Category("Appearance")]
        public string Caption
        {
            get => Text;
            set => Text = value;
        }

        /// <summary>
        /// Whether a trash-can button stands beside the caption; kept for the designer.
        /// </summary>
        [DefaultValue(false)]
        public bool ContainsTrashCan { get; set; }

        [DefaultValue(false)]
        public bool IsCollapsed
        {
            get => _isCollapsed;
            set
            {
                if (_isCollapsed == value)
                    return;
                _isCollapsed = value;
                if (value)
                {
                    _expandedHeight = Height;
                    Height = CollapsedHeight;
                }
                else
                    Height = _expandedHeight;
                foreach (Control c in Controls)
                    c.Visible = !value;
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (new Rectangle(0, 0, Width, CollapsedHeight).Contains(e.Location))
                IsCollapsed = !IsCollapsed;
        }
    }
}
