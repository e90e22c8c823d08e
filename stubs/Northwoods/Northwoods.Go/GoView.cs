// Stand-in for Northwoods GoDiagram (Northwoods.Go, WinForms diagrams): the view control, its selection, the
// overview window and the event arguments, written from their callers. The view paints its document at
// DocScale, selects what is clicked and raises the selection, click and context-click events; the Allow*
// settings are held only (the stand-in does not drag, edit or copy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Northwoods.Go
{
    public class GoInputEventArgs : EventArgs
    {
        public GoInputEventArgs(MouseEventArgs mouseEventArgs)
        {
            MouseEventArgs = mouseEventArgs;
        }

        public MouseEventArgs MouseEventArgs { get; private set; }
    }

    public class GoObjectEventArgs : GoInputEventArgs
    {
        public GoObjectEventArgs(GoObject obj, MouseEventArgs mouseEventArgs) : base(mouseEventArgs)
        {
            GoObject = obj;
        }

        public GoObject GoObject { get; private set; }
    }

    public class GoSelectionEventArgs : EventArgs
    {
        public GoSelectionEventArgs(GoObject obj)
        {
            GoObject = obj;
        }

        public GoObject GoObject { get; private set; }
    }

    public delegate void GoObjectEventHandler(object sender, GoObjectEventArgs e);
    public delegate void GoSelectionEventHandler(object sender, GoSelectionEventArgs e);

    /// <summary>The view's selected objects; adding and removing raise the view's selection events.</summary>
    public class GoSelection : IEnumerable<GoObject>
    {
        private readonly List<GoObject> objects = new List<GoObject>();
        private readonly GoView view;

        internal GoSelection(GoView view)
        {
            this.view = view;
        }

        public int Count
        {
            get { return objects.Count; }
        }

        public void Add(GoObject obj)
        {
            if (obj == null || objects.Contains(obj)) return;
            objects.Add(obj);
            view.RaiseObjectGotSelection(new GoSelectionEventArgs(obj));
        }

        public void Remove(GoObject obj)
        {
            if (!objects.Remove(obj)) return;
            view.RaiseObjectLostSelection(new GoSelectionEventArgs(obj));
        }

        public IEnumerator<GoObject> GetEnumerator()
        {
            return objects.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class GoView : Control
    {
        private GoDocument document;
        private float docScale = 1;
        private PointF docPosition;
        private readonly ToolTip toolTip = new ToolTip();
        private GoNode toolTipNode;

        public GoView()
        {
            DoubleBuffered = true;
            Selection = new GoSelection(this);
            Document = new GoDocument();
        }

        public event GoSelectionEventHandler ObjectGotSelection;
        public event GoSelectionEventHandler ObjectLostSelection;
        public event GoObjectEventHandler ObjectDoubleClicked;
        public event GoObjectEventHandler ObjectContextClicked;

        public bool AllowCopy { get; set; } = true;
        public bool AllowDelete { get; set; } = true;
        public bool AllowDragOut { get; set; } = true;
        public bool AllowEdit { get; set; } = true;
        public bool AllowInsert { get; set; } = true;
        public bool AllowLink { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public float ArrowMoveLarge { get; set; } = 10;
        public float ArrowMoveSmall { get; set; } = 1;

        public GoSelection Selection { get; private set; }

        /// <summary>Objects removed from the document also leave the selection.</summary>
        public GoDocument Document
        {
            get { return document; }
            // The setter is internal here, so outside code cannot swap the document, unlike
            // GoDiagram, where GoView.Document can be set publicly.
            internal set
            {
                if (document != null) document.Changed -= OnDocumentChanged;
                document = value;
                document.Changed += OnDocumentChanged;
                OnDocumentChanged(document, EventArgs.Empty);
            }
        }

        public float DocScale
        {
            get { return docScale; }
            set { docScale = value; Invalidate(); }
        }

        /// <summary>
        /// Always true, and nothing is recorded; GoDiagram starts a transaction on the document's
        /// undo manager, if it has one.
        /// </summary>
        public bool StartTransaction()
        {
            return true;
        }

        /// <summary>
        /// The name is ignored and only a repaint follows; GoDiagram finishes the named transaction
        /// on the document's undo manager so that it can be undone.
        /// </summary>
        public void FinishTransaction(string name)
        {
            Invalidate();
        }

        /// <summary>Scales so that the whole document fits the view (never above 1) and shows it from its top-left.</summary>
        public void RescaleToFit()
        {
            RectangleF b = Document.Bounds;
            float scale = 1;
            if (b.Width > 0 && b.Height > 0 && ClientSize.Width > 0 && ClientSize.Height > 0)
            {
                scale = Math.Min(1, Math.Min(ClientSize.Width / b.Width, ClientSize.Height / b.Height));
            }
            docPosition = b.Location;
            DocScale = scale;
        }

        private PointF ConvertViewToDoc(Point p)
        {
            return new PointF(p.X / docScale + docPosition.X, p.Y / docScale + docPosition.Y);
        }

        /// <summary>The top-most object under a document point: a top-level object or the deepest part in it.</summary>
        private GoObject PickObject(PointF p)
        {
            List<GoLayer> layers = new List<GoLayer>(Document.Layers);
            for (int i = layers.Count - 1; i >= 0; i--)
            {
                List<GoObject> objects = new List<GoObject>(layers[i]);
                for (int j = objects.Count - 1; j >= 0; j--)
                {
                    GoObject o = objects[j];
                    if (!o.Visible || !o.ContainsPoint(p)) continue;
                    return o is GoGroup g ? g.Pick(p) : o;
                }
            }
            return null;
        }

        public void Print()
        {
            using (PrintDocument printDocument = CreatePrintDocument())
            using (PrintDialog dialog = new PrintDialog { Document = printDocument })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK) printDocument.Print();
            }
        }

        public void PrintPreview()
        {
            using (PrintDocument printDocument = CreatePrintDocument())
            using (PrintPreviewDialog dialog = new PrintPreviewDialog { Document = printDocument })
            {
                dialog.ShowDialog(this);
            }
        }

        private PrintDocument CreatePrintDocument()
        {
            PrintDocument printDocument = new PrintDocument();
            printDocument.PrintPage += (s, e) =>
            {
                RectangleF b = Document.Bounds;
                float scale = b.Width > 0 && b.Height > 0 ? Math.Min(1, Math.Min(e.MarginBounds.Width / b.Width, e.MarginBounds.Height / b.Height)) : 1;
                e.Graphics.TranslateTransform(e.MarginBounds.Left, e.MarginBounds.Top);
                e.Graphics.ScaleTransform(scale, scale);
                e.Graphics.TranslateTransform(-b.X, -b.Y);
                PaintDocument(e.Graphics);
            };
            return printDocument;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.ScaleTransform(docScale, docScale);
            e.Graphics.TranslateTransform(-docPosition.X, -docPosition.Y);
            PaintDocument(e.Graphics);
        }

        private void PaintDocument(Graphics g)
        {
            foreach (GoLayer layer in Document.Layers)
            {
                foreach (GoObject o in layer)
                {
                    if (o.Visible) o.Paint(g, this);
                }
            }
        }

        /// <summary>A left click selects the node under the mouse (added to the selection with Ctrl or Shift, else
        /// replacing it); a double click also raises ObjectDoubleClicked;
        /// a right click on an object raises ObjectContextClicked.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            GoObject picked = PickObject(ConvertViewToDoc(e.Location));
            GoObject selectable = picked?.ParentNode;
            if (e.Button == MouseButtons.Right)
            {
                if (picked != null) ObjectContextClicked?.Invoke(this, new GoObjectEventArgs(picked, e));
                return;
            }
            if (e.Button != MouseButtons.Left) return;
            if ((ModifierKeys & (Keys.Control | Keys.Shift)) == 0)
            {
                foreach (GoObject o in new List<GoObject>(Selection))
                {
                    if (o != selectable) Selection.Remove(o);
                }
            }
            if (selectable == null) return;
            if (e.Clicks > 1) ObjectDoubleClicked?.Invoke(this, new GoObjectEventArgs(picked, e));
            Selection.Add(selectable);
        }

        /// <summary>Hovering a node shows its ToolTipText.</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            GoNode node = PickObject(ConvertViewToDoc(e.Location))?.ParentNode as GoNode;
            if (node == toolTipNode) return;
            toolTipNode = node;
            toolTip.SetToolTip(this, node?.ToolTipText);
        }

        internal void RaiseObjectGotSelection(GoSelectionEventArgs e)
        {
            Invalidate();
            ObjectGotSelection?.Invoke(this, e);
        }

        internal void RaiseObjectLostSelection(GoSelectionEventArgs e)
        {
            Invalidate();
            ObjectLostSelection?.Invoke(this, e);
        }

        private void OnDocumentChanged(object sender, EventArgs e)
        {
            foreach (GoObject o in new List<GoObject>(Selection))
            {
                if (o.Document != document) Selection.Remove(o);
            }
            Invalidate();
        }
    }

    /// <summary>A small view showing the observed view's document, scaled by DocScale.</summary>
    public class GoOverview : GoView
    {
        private GoView observed;

        /// <summary>
        /// Held only, like ShowsNegativeCoordinates: this overview draws no box for the observed
        /// view's visible area and offers nothing to drag, both of which GoDiagram's GoOverview
        /// does.
        /// </summary>
        public bool DragsRealtime { get; set; }
        public bool ShowsNegativeCoordinates { get; set; } = true;

        public GoView Observed
        {
            get { return observed; }
            set
            {
                observed = value;
                if (observed != null) Document = observed.Document;
            }
        }
    }
}
