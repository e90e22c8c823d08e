/*
 * Forwards each line written through the ClientTextBuffer overrides to DocumentHandler together
 * with a WPF FlowDocument, so the handler fills the document. Flush empties the document's blocks,
 * and SetDocumentDefault sets font size 12 and line height 3 with MaxHeight line stacking.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public class ClientTextBufferFlowDoc : ClientTextBuffer
    {
        FlowDocument _document = new FlowDocument();
        public FlowDocument Document { get { return _document; } set { _document = value; } }

        public void NotifyDocumentHandler(string line)
        {
            // With no handler attached, lines are dropped silently.
            if (DocumentHandler != null)
            {
                DocumentHandler(this.Document, line);
            }
        }

        protected override void AppendLine()
        {
            NotifyDocumentHandler("");
        }

        protected override void AppendLine(string line)
        {
            NotifyDocumentHandler(line);
        }

        public override void SetDocumentDefault()
        {
            _document.FontSize = 12;
            _document.LineHeight = 3;
            _document.LineStackingStrategy = LineStackingStrategy.MaxHeight;
        }

        public override void Flush()
        {
            _document.Blocks.Clear();
        }
    }
}
