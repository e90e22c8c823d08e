/*
 * Builds a standalone crankshaft model from the selected shaft elements and stores it in the
 * crankshaft engine library. The constructor lays out three text boxes and wires OK to Copy. Copy
 * calls CreatePartModel, checks that a library is available, serializes the part to XML bytes,
 * fills a file record from the text boxes and passes both to the library. The dialog closes with
 * OK only when the library accepts the file; every other path shows a message and leaves the
 * dialog open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    /// <summary>
    /// Copies the selected shaft elements (a crankshaft), with the bearings on them and the
    /// operating conditions, as a model of their own into the engine library.
    /// </summary>
    public class DlgCopyToEngineLibrary : Form
    {
        /// <summary>
        /// Only the Guid entries in this list are used, because CreatePartModel filters it with
        /// OfType&lt;Guid&gt;.
        /// </summary>
        private readonly List<object> _selectedOids;
        private readonly DataModel _model;
        private readonly TextBox _engineType = new TextBox { Location = new Point(130, 12), Width = 220 };
        private readonly TextBox _drawingNo = new TextBox { Location = new Point(130, 40), Width = 220 };
        private readonly TextBox _crankShaftType = new TextBox { Location = new Point(130, 68), Width = 220 };

        public DlgCopyToEngineLibrary(List<object> selectedOids, DataModel model, string engineType)
        {
            _selectedOids = selectedOids;
            _model = model;
            Text = "Export crankshaft model to Engine Library";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(364, 140);
            _engineType.Text = engineType;
            // The OK button has no DialogResult, so pressing it never closes the dialog by itself;
            // only a successful Copy sets DialogResult.OK.
            var ok = new Button { Text = "OK", Location = new Point(194, 104) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(278, 104), Width = 72 };
            ok.Click += (s, e) => Copy();
            Controls.AddRange(new Control[]
            {
                new Label { Text = "Engine type:", Location = new Point(12, 15), AutoSize = true }, _engineType,
                new Label { Text = "Drawing no.:", Location = new Point(12, 43), AutoSize = true }, _drawingNo,
                new Label { Text = "Crankshaft type:", Location = new Point(12, 71), AutoSize = true }, _crankShaftType, ok, cancel
            });
            AcceptButton = ok;
            CancelButton = cancel;
            Common.Win.CellStyles.FormatDialog(this);
        }

        /// <summary>
        /// The selected elements as a model of their own, laid from position 0, with the bearings
        /// that lie on them; null when no element is selected.
        /// </summary>
        public static DataModel CreatePartModel(DataModel model, IEnumerable<object> selectedOids)
        {
            // Entries that are not Guids are dropped, and duplicate Guids collapse into one.
            var oids = new HashSet<Guid>(selectedOids.OfType<Guid>());
            // The first and last of these matches give the start and end below, so the order of
            // ElementsByPosition decides the span.
            var selected = model.ElementsByPosition.Where(e => oids.Contains(e.Oid)).ToList();
            if (selected.Count == 0)
                return null;
            // Example: selected elements running 2.0 to 3.5 and 3.5 to 5.0 give start 2.0 and end
            // 5.0.
            double start = selected[0].Position.Amount, end = selected[selected.Count - 1].PositionFwd.Amount;
            // All removals and position shifts below are made on this clone, part.
            var part = model.Clone();
            // ToList takes a snapshot so that elements can be removed from the collection while
            // looping over it.
            foreach (var e in part.Elements.Where(e => !oids.Contains(e.Oid)).ToList())
                part.Elements.Remove(e);
            foreach (var b in part.Bearings.ToList())
            {
                // The 1e-9 tolerance keeps bearings that sit exactly on an end despite rounding.
                // With start 2.0 and end 5.0, a bearing at 4.2 is kept and moves to 2.2, while one
                // at 6.0 is removed.
                if (b.Position.Amount < start - 1e-9 || b.Position.Amount > end + 1e-9)
                    part.Bearings.Remove(b);
                else
                    b.Position = new Length(b.Position.Amount - start);
            }
            // The propeller is kept only when one of the remaining elements still carries one.
            if (part.Propeller != null && !part.Elements.Any(e => e.Propeller != null))
                part.Propeller = null;
            // This runs after the trimming, so it sees only the kept elements and the shifted
            // bearings.
            part.UpdateShaftProperties(false);
            return part;
        }

        /// <summary>
        /// Each failure shows a message and returns without setting DialogResult, so the user can
        /// correct the input and press OK again.
        /// </summary>
        private void Copy()
        {
            var part = CreatePartModel(_model, _selectedOids);
            if (part == null)
            {
                MessageBox.Show("Select the shaft elements of the crankshaft first.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            var library = ObjectContainer.GenerateExcitationLibrary(ExcitationLibraryType.CrankShaft);
            if (library == null)
            {
                MessageBox.Show("Engine library does not support offline functionality", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            byte[] content;
            // The serialized model becomes the file content stored in the library.
            using (var stream = ObjectXMLSerializer<DataModel>.Save(part))
            {
                // Rewinds first, because the stream returned by Save may be positioned at its end.
                stream.Seek(0, SeekOrigin.Begin);
                content = new byte[stream.Length];
                stream.Read(content, 0, content.Length);
            }
            // The three text boxes are passed on as typed, including empty text.
            var file = ServiceContainer.Current.GetObject<ICrankShaftFile>();
            file.EngineType = _engineType.Text;
            file.DrawingNo = _drawingNo.Text;
            file.CrankShaftType = _crankShaftType.Text;
            file.FileType = "CrankShaftFile";
            file.FileName = "Nauticus crankshaft file";
            file.DataFormat = "XML";
            file.LastModifiedBy = Environment.UserName;
            file.LastModifiedDate = DateTime.Now;
            // AddFile reports success as a bool; only true closes the dialog.
            if (library.AddFile(file, content, content))
                DialogResult = DialogResult.OK;
            else
                MessageBox.Show("Failed to copy the crankshaft model to the engine library.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
