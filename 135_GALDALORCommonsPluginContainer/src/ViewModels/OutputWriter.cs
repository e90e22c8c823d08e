/*
 * TextWriter that turns Console-style writes into Runs and LineBreaks in one paragraph of a
 * FlowDocument. Each write is posted with BeginInvoke to the dispatcher of the thread that created
 * the writer. Writes from any thread therefore return at once and are applied on that thread in
 * posting order.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Documents;

namespace GALDALOR.Commons.Plugin.Container.ViewModels
{
    public class OutputWriter : TextWriter
    {
        public FlowDocument Document { get; } = new FlowDocument();

        private Paragraph Paragraph { get; } = new Paragraph();

        public OutputWriter()
        {
            Document.Blocks.Add(Paragraph);
        }

        public override void Write(char value)
        {
            Paragraph.Dispatcher.BeginInvoke((Action)(() =>
            {
                // Each character becomes its own Run.
                Paragraph.Inlines.Add(new Run(value.ToString()));
            }));
        }

        public override void Write(char[] values)
        {
            this.Write(new string(values));
        }

        public override void Write(string value)
        {
            Paragraph.Dispatcher.BeginInvoke((Action)(() =>
            {
                Paragraph.Inlines.Add(new Run(value));
            }));
        }

        public override void WriteLine()
        {
            Paragraph.Dispatcher.BeginInvoke((Action)(() =>
            {
                Paragraph.Inlines.Add(new LineBreak());
            }));
        }

        /// <summary>
        /// Runs on the dispatcher thread, called from WriteLine(string), so the text and its line
        /// break are added in one posted action.
        /// </summary>
        private void WriteLineDo(string value)
        {
            Paragraph.Inlines.Add(new Run(value));
            Paragraph.Inlines.Add(new LineBreak());
        }

        public override void WriteLine(string value)
        {
            Paragraph.Dispatcher.BeginInvoke((Action)(() =>
            {
                WriteLineDo(value);
            }));
        }

        public override Encoding Encoding
        {
            get
            {
                return Encoding.Default;
            }
        }

        public void Clear()
        {
            // Posted like the writes, so it runs after any writes already queued.
            Paragraph.Dispatcher.BeginInvoke((Action)(() =>
            {
                Paragraph.Inlines.Clear();
            }));
        }
    }
}
