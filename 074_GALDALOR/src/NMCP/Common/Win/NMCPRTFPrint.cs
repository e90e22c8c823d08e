using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// A read-only rich text view of a result that can be shown in a print preview; RichText is
    /// the RTF, Text the plain text.
    /// </summary>
    public class NMCPRTFPrint : UserControl
    {
        private readonly RichTextBox _box = new RichTextBox
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            WordWrap = false,
            BorderStyle = BorderStyle.None,
            BackColor = SystemColors.Window
        };

        public NMCPRTFPrint()
        {
            Controls.Add(_box);
        }

        public string RichText
        {
            get { return _box.Rtf; }
            set { _box.Rtf = value; }
        }

        public override string Text
        {
            get { return _box.Text; }
            set { _box.Text = value; }
        }

        /// <summary>
        /// Shows the text, page by page in the view's font, in a print preview of the given size.
        /// </summary>
        public void ShowPrintPreviewDialog(int width, int height)
        {
            string[] lines = _box.Lines;
            int next = 0;
            using (var document = new PrintDocument())
            {
                document.BeginPrint += (s, e) => next = 0;
                document.PrintPage += (s, e) =>
                {
                    float y = e.MarginBounds.Top;
                    float lineHeight = _box.Font.GetHeight(e.Graphics);
                    while (next < lines.Length && y + lineHeight <= e.MarginBounds.Bottom)
                    {
                        e.Graphics.DrawString(lines[next++], _box.Font, Brushes.Black, e.MarginBounds.Left, y);
                        y += lineHeight;
                    }
                    e.HasMorePages = next < lines.Length;
                };
                using (var dialog = new PrintPreviewDialog { Document = document, Width = width, Height = height })
                {
                    dialog.ShowDialog();
                }
            }
        }
    }
}
