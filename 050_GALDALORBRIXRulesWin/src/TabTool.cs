/*
 * Frames one editor tab: a bold header label is docked at the top, and the current tool control
 * fills the space below it. Setting Tool first removes the previous control from the frame, so
 * only one tool is hosted at a time.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Rules.Win
{
    /// <summary>
    /// The frame of an editor tab: a header line above the tool control that fills the rest.
    /// </summary>
    public class TabTool : UserControl
    {
        private readonly Label _header = new Label();
        private Control _tool;

        public TabTool()
        {
            _header.Dock = DockStyle.Top;
            _header.Height = 24;
            _header.Font = new Font(Font.FontFamily, 10f, FontStyle.Bold);
            _header.TextAlign = ContentAlignment.MiddleLeft;
            Controls.Add(_header);
        }

        public string HeaderText
        {
            get { return _header.Text; }
            set { _header.Text = value; }
        }

        public Control Tool
        {
            get { return _tool; }
            set
            {
                if (_tool != null)
                    Controls.Remove(_tool);
                _tool = value;
                if (_tool != null)
                {
                    _tool.Dock = DockStyle.Fill;
                    Controls.Add(_tool);
                    // The tool is brought to the front so that, as the fill-docked control, it is
                    // laid out after the top-docked header and does not slide under it.
                    _tool.BringToFront();
                }
            }
        }
    }
}
