/*
 * Shows a drawing in a picture box and overlays numbered circular hotspots, one per load case,
 * which the user selects and drags with the left mouse button. Node centres and sizes are stored
 * as fractions of the control size, so every hit test, drag step and paint converts between those
 * fractions and pixels. SetCases rebuilds the nodes from load cases; mouse down hit-tests and
 * starts a drag, mouse move shifts and clamps the selected node and raises MouseOver, and mouse up
 * ends the drag and raises NodeChanged. _selected, _moving and _prevMouseLocation carry the drag
 * state between the three mouse handlers. The control also sizes itself against its parent so a
 * panel can scroll, and accepts a dropped image file after a size check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using GALDALOR.NMCP.ShaftFatigue.Data;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    public partial class DrawingHotSpot : PictureBox
    {
        public delegate void MouseOverHandler(object sender, DrawingHotSpotEventArgs e);
        public delegate void SelectNodeHandler(object sender, DrawingHotSpotEventArgs e);
        public delegate void ImageDropHandler(object sender, DragEventArgs e);
        public delegate void NodeChangedHandler(object sender, DrawingHotSpotEventArgs e);
        public delegate void NodeDeletedHandler(object sender, DrawingHotSpotEventArgs e);
        public delegate void NodeCreatedHandler(object sender, NodeCreatedEventArgs e);

        /// <summary>
        /// These brushes and pens are static, so every instance shares them; selected nodes draw in
        /// red at alpha 200 and the rest in green.
        /// </summary>
        private static Brush NodeNormalBackBrush = Brushes.Transparent;
        private static Brush NodeNormalForeColor = Brushes.Green;
        private static Pen NodeNormalPen = new Pen(Color.Green, 2);
        private static Pen NodeDottedLinePen = new Pen(Color.Green, 2) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot };
        private static Brush NodeSelectionForeColor = new SolidBrush(Color.FromArgb(200, Color.Red));
        private static Pen NodeSelectionPen = new Pen(Color.FromArgb(200, Color.Red), 2);
        private static Pen NodeDottedLineSelectionPen = new Pen(Color.FromArgb(200, Color.Red), 2) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot };
        private static StringFormat NodeStringFormat = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
        /// <summary>
        /// Measured in pixels by GetDistance; smaller pointer moves neither shift the node nor
        /// reset the reference point.
        /// </summary>
        private static float MinimumMoveDistance = 1.0f; // Minimum distance to move
        public event MouseOverHandler MouseOver;
        public event SelectNodeHandler SelectNode;
        public event ImageDropHandler ImageDrop;
        public event NodeChangedHandler NodeChanged;
        public event NodeDeletedHandler NodeDeleted;
        public event NodeCreatedHandler NodeCreated;

        private List<CalculationNode> _nodes = new List<CalculationNode>();
        private List<LoadCase> _cases;
        private bool _moving;
        private CalculationNode _selected;
        private Point _prevMouseLocation;
        /// <summary>
        /// Pixel tolerance added around a node's square in HitTest, so a click up to 2 px outside
        /// the circle's box still hits.
        /// </summary>
        private int _fuzzy = 2;

        public DrawingHotSpot()
        {
            // The control handles its own mouse events; double buffering keeps the repaints
            // triggered during a drag from flickering.
            MouseMove += new MouseEventHandler(PicDrawingHotSpot_MouseMove);
            MouseDown += new MouseEventHandler(PicDrawingHotSpot_MouseDown);
            MouseUp += new MouseEventHandler(PicDrawingHotSpot_MouseUp);

            DoubleBuffered = true;
            this.AllowDrop = true;
        }

        /// <summary>
        /// Resizes at once for the new parent and again on each later parent resize.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            var p = Parent;
            if (p != null)
            {
                ResizePictureBox();
                p.Resize += OnParentResize;
            }
        }

        private void OnParentResize(object sender, EventArgs e)
        {
            ResizePictureBox();
        }
        /// <summary>
        /// With no image or no parent the control just fills its parent. If the image fits on both
        /// axes it fills and centres the image; otherwise the control takes the image size so the
        /// parent can scroll, stretching to the parent on any axis where the parent is larger and
        /// centring there. Example: parent 800x500, image 1200x400 gives 1200x500 with CenterImage;
        /// if the image exceeds both axes SizeMode stays AutoSize.
        /// </summary>
        public void ResizePictureBox()
        {
            if (Drawing != null && Parent != null)
            {
                int panelW = Parent.Width;
                int panelH = Parent.Height;
                int imageW = Drawing.Width;
                int imageH = Drawing.Height;
                this.SizeMode = PictureBoxSizeMode.AutoSize;

                if (Drawing.Width <= panelW && Drawing.Height <= panelH)
                {
                    this.Dock = DockStyle.Fill;
                    this.SizeMode = PictureBoxSizeMode.CenterImage;
                    return;
                }
                if (panelW > Drawing.Width)
                {
                    imageW = panelW;
                    this.SizeMode = PictureBoxSizeMode.CenterImage;
                }
                if (panelH > Drawing.Height)
                {
                    imageH = panelH;
                    this.SizeMode = PictureBoxSizeMode.CenterImage;
                }
                this.Dock = DockStyle.None;
                this.Width = imageW;
                this.Height = imageH;
            }
            else
            {
                this.Dock = DockStyle.Fill;
            }
        }


        /// <summary>
        /// Keeps the list reference and immediately rebuilds every hotspot from it.
        /// </summary>
        public void SetCases(List<LoadCase> cases)
        {
            _cases = cases;
            UpdateHotspots();
        }

        public Image Drawing
        {
            get
            {
                return Image;
            }
            // Only a different image does anything; it scrolls a parent Panel back to the top-left
            // so the new drawing is not shown at the old offset, then refits the control.
            set
            {
                if ((this.Image != value))
                {
                    this.Image = value;
                    Panel PictureArea = this.Parent as Panel;
                    if (PictureArea != null)
                    {
                        PictureArea.AutoScrollPosition = new Point(0, 0);
                    }
                    ResizePictureBox();
                }
            }
        }

        /// <summary>
        /// Accepts only the Windows file-name list format and uses the first file. The image is
        /// loaded first, then kept only if the shared utility approves it against the configured
        /// maximum drawing size and deny/warn setting; it becomes the BackgroundImage, not the
        /// Drawing, and ImageDrop follows. Exceptions from loading, the check or the handlers are
        /// swallowed, so a failed drop shows no error.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            try
            {
                if (AllowDrop && (e.Data.GetDataPresent("FileNameW")))
                {

                    string[] saFileNames = (string[])e.Data.GetData("FileNameW");
                    Image picture = Image.FromFile(saFileNames[0]);
                    if (picture != null && GALDALOR.NMCP.Common.Win.Util.AllowDrawing(saFileNames[0], true, WorkflowManager.BL.Utility.GetMaximumDrawingSize(), WorkflowManager.BL.Utility.GetDenyWarn()))
                    {
                        this.BackgroundImage = picture;
                        OnImageDrop(e);
                    }
                }
            }
            catch { } // ignore
        }

        /// <summary>
        /// Offers Copy only when the source allows copying and carries a file-name list, matching
        /// what OnDragDrop will accept.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            if (AllowDrop && e.Data.GetDataPresent("FileNameW") && ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        protected virtual void OnMouseOver(DrawingHotSpotEventArgs e)
        {
            if (MouseOver != null)
                MouseOver(this, e);
        }

        protected virtual void OnNodeCreated(NodeCreatedEventArgs e)
        {
            if (NodeCreated != null)
                NodeCreated(this, e);
        }

        protected virtual void OnNodeSelected(DrawingHotSpotEventArgs e)
        {
            if (SelectNode != null)
                SelectNode(this, e);
        }

        protected virtual void OnImageDrop(DragEventArgs e)
        {
            if (ImageDrop != null)
                ImageDrop(this, e);
        }

        protected virtual void OnNodeChanged(DrawingHotSpotEventArgs e)
        {
            if (NodeChanged != null)
                NodeChanged(this, e);
        }

        protected virtual void OnNodeDeleted(DrawingHotSpotEventArgs e)
        {
            if (NodeDeleted != null)
                NodeDeleted(this, e);
        }

        /// <summary>
        /// Clears every node's flag and selects the one at the given list position, also setting
        /// its Visible; an out-of-range index leaves nothing selected. Raises no event.
        /// </summary>
        public void SelectNodeIndex(int index, bool visible)
        {
            // Remove selection from existing node
            if (_selected != null)
            {
                _selected.Selected = false;
                _selected = null;
            }
            int i = 0;
            foreach (CalculationNode node in _nodes)
            {
                node.Selected = false;
                if (index == i)
                {
                    node.Selected = true;
                    node.Visible = visible;
                    _selected = node;
                }
                i++;
            }
            Invalidate();
        }


        /// <summary>
        /// node.X, node.Y and node.Width are fractions, so d is the diameter in pixels from the
        /// control width and minX/minY the top-left of the node's box. Example: control 600x400,
        /// node (0.5, 0.5, 0.035) gives d = 21, minX = 289.5, minY = 193. A point inside the box
        /// widened by _fuzzy returns Left if it is near the right edge at mid height, otherwise
        /// Top; callers here only test for NONE.
        /// </summary>
        private HitLocation HitTest(Point pt, CalculationNode node)
        {
            if (node != null)
            {
                float d = Width * node.Width;
                float minX = Width * (node.X - node.Width / 2);
                float minY = Height * (node.Y - node.Width / 2);

                // A negative width shifts the box by d and flips d positive; a miss falls through
                // to the general test with the flipped values.
                if (d < 0)
                {
                    minX += d;
                    minY += d;
                    d = -d;

                    if ((pt.X >= minX - _fuzzy) && (pt.Y >= minY - _fuzzy) && (pt.X <= minX + d + _fuzzy) && (pt.Y <= minY + d + _fuzzy))
                        // Over body
                        if (pt.X <= (minX + _fuzzy))
                            return HitLocation.Left;
                        else
                            return HitLocation.Top;
                }
                if ((pt.Y >= minY - _fuzzy) && (pt.Y <= minY + d + _fuzzy) && (pt.X >= minX - _fuzzy) && (pt.X <= minX + d + _fuzzy))
                {
                    // Over body
                    if ((pt.Y >= (minY + d / 2 - _fuzzy)) && (pt.Y <= (minY + d / 2 + _fuzzy)) && (pt.X >= (minX + d - _fuzzy)))
                        return HitLocation.Left;
                    else
                        return HitLocation.Top;
                }
            }
            return HitLocation.NONE;
        }

        /// <summary>
        /// Returns the first unlocked, visible node hit in list order, so earlier nodes win where
        /// hotspots overlap; locked nodes are drawn but cannot be picked.
        /// </summary>
        private CalculationNode GetNodeAtPoint(Point pt)
        {
            foreach (CalculationNode node in _nodes)
            {
                if (!node.Locked)
                {
                    if ((node.Visible) && (HitTest(pt, node) != HitLocation.NONE))
                    {
                        return node;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// NodeChanged fires whenever a drag was started on a node, even if the pointer never
        /// moved, and carries the node's fractional X and Y.
        /// </summary>
        private void PicDrawingHotSpot_MouseUp(object sender, MouseEventArgs e)
        {
            if (_selected != null && _moving)
            {
                OnNodeChanged(new DrawingHotSpotEventArgs(_selected.GUID, _selected.X, _selected.Y, _nodes.IndexOf(_selected)));
            }

            _moving = false;

            // Release the mouse capture
            if (Capture)
            {
                Capture = false;
            }
            this.Cursor = Cursors.Default;
        }

        private void PicDrawingHotSpot_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            SelectNodeUsingMouse(e.Location);
        }

        /// <summary>
        /// Places the new node at the centre of the control.
        /// </summary>
        public void CreateNode(Guid oid)
        {
            CreateNodeUsingMouse(new Point(Width / 2, Height / 2), oid);
        }

        /// <summary>
        /// Converts the pixel point to fractions and gives the node a diameter of 0.035 of the
        /// control width. NodeCreated is raised before SelectNode, so handlers can store the
        /// hotspot before reacting to the selection.
        /// </summary>
        private void CreateNodeUsingMouse(Point mouseLocation, Guid oid)
        {
            CalculationNode node = new CalculationNode((float)mouseLocation.X / Width, (float)mouseLocation.Y / Height, 0.035f, oid);
            _nodes.Add(node);
            node.Selected = true;
            Invalidate();
            OnNodeCreated(new NodeCreatedEventArgs(node));
            OnNodeSelected(new DrawingHotSpotEventArgs(IndexOf(node)));
        }

        /// <summary>
        /// Matches by GUID and returns the first match or -1, unlike List.IndexOf used elsewhere,
        /// which compares references.
        /// </summary>
        private int IndexOf(CalculationNode node)
        {
            for (int i = 0; i < _nodes.Count; i++)
            {
                if (_nodes[i].GUID == node.GUID)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Every node is deselected first, so a click on empty space clears the selection and
        /// reports index -1. A hit starts a drag: the mouse is captured so moves outside the
        /// control keep arriving, and the press point becomes the reference for the first delta.
        /// The SelectNode event here carries pixel coordinates, while the other node events carry
        /// fractions.
        /// </summary>
        private void SelectNodeUsingMouse(Point mouseLocation)
        {
            foreach (CalculationNode node in _nodes)
            {
                node.Selected = false;
            }
            _selected = GetNodeAtPoint(mouseLocation);
            if (_selected != null)
            {
                _moving = true;
                _prevMouseLocation = mouseLocation;
                Capture = true;
                _selected.Selected = true;
                OnNodeSelected(new DrawingHotSpotEventArgs(_selected.GUID, mouseLocation.X, mouseLocation.Y, _nodes.IndexOf(_selected)));
            }
            else
            {
                OnNodeSelected(new DrawingHotSpotEventArgs(-1));
            }
            Invalidate();
        }

        /// <summary>
        /// Euclidean distance in pixels; points 3 and 4 px apart on the axes give 5.
        /// </summary>
        private float GetDistance(Point point1, Point point2)
        {
            return (float)Math.Sqrt(Math.Pow(point1.X - point2.X, 2) + Math.Pow(point1.Y - point2.Y, 2));
        }

        /// <summary>
        /// Moves the selected node only while dragging with the left button held and after at least
        /// MinimumMoveDistance of travel.
        /// </summary>
        private void PicDrawingHotSpot_MouseMove(object sender, MouseEventArgs e)
        {
            if (_selected == null)
                return;

            if ((_moving) && (e.Button == MouseButtons.Left) && (GetDistance(e.Location, _prevMouseLocation) >= MinimumMoveDistance))
            {
                this.Cursor = Cursors.Hand;

                // Outside the control the node stays put and the reference point is not updated,
                // so the first move back inside applies the whole gap at once.
                if (e.X < 0 || e.X > Width || e.Y > Height || e.Y < 0)
                    return;

                // The pixel delta becomes a fraction of the control size: on a 600 px wide
                // control, 30 px right adds 0.05 to X.
                _selected.X += ((float)(e.X - _prevMouseLocation.X)) / Width;
                _selected.Y += ((float)(e.Y - _prevMouseLocation.Y)) / Height;

                // Clamps the centre so it stays at least half a node width from each edge, keeping
                // the circle inside the drawing area.
                if (_selected.X < _selected.Width / 2)
                    _selected.X = _selected.Width / 2;
                if (_selected.X > (1 - _selected.Width / 2))
                    _selected.X = 1 - _selected.Width / 2;

                if (_selected.Y < _selected.Width / 2)
                    _selected.Y = _selected.Width / 2;
                if (_selected.Y > ((float)Height / Height) - _selected.Width / 2)
                    _selected.Y = ((float)Height / Height) - _selected.Width / 2;

                OnMouseOver(new DrawingHotSpotEventArgs(_selected.GUID, _selected.X, _selected.Y, _nodes.IndexOf(_selected)));
                // Updated only after applying the delta so each step measures from the last
                // applied position.
                _prevMouseLocation = e.Location;
                Invalidate();
            }
        }

        /// <summary>
        /// With no image, a centred placeholder message is drawn on white. Each visible node gets a
        /// circle and a dotted line running two-thirds of the control height down from its bottom
        /// edge.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int count = 0;
            if (this.Image == null)
            {
                e.Graphics.Clear(Color.White);
                Brush TextBrush = Brushes.DarkGray;
                Font TextFont = new Font("Verdana", 11.0f, FontStyle.Bold);
                SizeF Measure = e.Graphics.MeasureString("DRAG AND DROP DRAWINGS TO THIS AREA", TextFont);

                float horizMargin = (((float)Width / 2) - (Measure.Width / 2));
                float vertMargin = (((float)Height / 2) - (Measure.Height / 2));
                e.Graphics.DrawString("DRAG AND DROP DRAWINGS TO THIS AREA", TextFont, TextBrush, new PointF(horizMargin, vertMargin));
            }

            float dotLength = ((float)Height * 2) / 3;

            foreach (CalculationNode node in _nodes)
            {
                // Counting before the visibility check ties each label to the node's list
                // position, so hidden nodes still use up a number.
                count++;
                string numberText = Convert.ToString(count);
                if (node.Visible)
                {
                    float d = Width * node.Width;
                    float minX = Width * (node.X - node.Width / 2);
                    float minY = Height * (node.Y - node.Width / 2);

                    e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    e.Graphics.FillEllipse(NodeNormalBackBrush, minX, minY, d, d);
                    e.Graphics.DrawEllipse(node.Selected ? NodeSelectionPen : NodeNormalPen, minX, minY, d, d);
                    e.Graphics.DrawLine(node.Selected ? NodeDottedLineSelectionPen : NodeDottedLinePen, minX + (d / 2), minY + (d), minX + (d / 2), minY + (d + dotLength));

                    // Labels need a diameter above 12 px; the pixel font size is d - 12, so d = 21
                    // gives a 9 px font, centred in the circle by its measured size.
                    if (d - 12 <= 0)
                        continue;
                    Font localFont = new Font("Arial", d - 12, FontStyle.Regular, GraphicsUnit.Pixel);
                    //tweak font size to get it as close to filling rectangle of graphic with strings typically 2 chars long.
                    SizeF Measure = e.Graphics.MeasureString(numberText, localFont);
                    RectangleF rectF = new RectangleF(minX + (d / 2) - (Measure.Width / 2), minY + (d / 2) - (Measure.Height / 2), Measure.Width, Measure.Height);
                    e.Graphics.DrawString(numberText, localFont, node.Selected ? NodeSelectionForeColor : NodeNormalForeColor, rectF, NodeStringFormat);
                }
            }
        }

        /// <summary>
        /// Appends without repainting or raising events; callers repaint when they are done adding.
        /// </summary>
        public CalculationNode AddNode(float x, float y, float w, Guid guid)
        {
            var cn = new CalculationNode(x, y, w, guid);
            _nodes.Add(cn);
            return cn;
        }

        /// <summary>
        /// Clears only the stored selection and does not repaint.
        /// </summary>
        public void ClearSelection()
        {
            if (_selected != null)
            {
                _selected.Selected = false;
                _selected = null;
            }
        }

        /// <summary>
        /// Discards all nodes and recreates one per load case from its hotspot point, width, Oid
        /// and ShowHotSpot flag. A previous selection survives the rebuild by GUID: the matching
        /// new node replaces the old object in _selected and is marked selected.
        /// </summary>
        public void UpdateHotspots()
        {
            if (_nodes != null)
            {
                _nodes.Clear();
                Invalidate();
            }
            if (_cases == null) return;

            foreach (var c in _cases)
            {
                var cn = AddNode((float)c.Hotspot.Point.X, (float)c.Hotspot.Point.Y, (float)c.Hotspot.Width, c.Oid);
                cn.Selected = false;
                cn.Visible = c.ShowHotSpot;
                if (_selected == null) continue;
                if (cn.GUID == _selected.GUID)
                {
                    _selected = cn;
                    _selected.Selected = true;
                }
            }
            Invalidate();
        }
    }

    /// <summary>
    /// X and Y are the centre as fractions of control width and height, Width the diameter as a
    /// fraction of control width; nodes start visible, unselected and unlocked.
    /// </summary>
    public class CalculationNode
    {
        private bool _selected;
        private bool _locked;

        public Guid GUID { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        bool _visible = true;

        public CalculationNode(float x, float y, float w, Guid guid)
        {
            X = x;
            Y = y;
            Width = w;
            this.GUID = guid;
        }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
            }
        }

        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
            }
        }

        public bool Locked
        {
            get { return _locked; }
            set
            {
                _locked = value;
            }
        }
    }

    /// <summary>
    /// Copies the node's position, width and GUID at creation time, so later drags do not change
    /// these arguments.
    /// </summary>
    public class NodeCreatedEventArgs : EventArgs
    {
        public NodeCreatedEventArgs(CalculationNode node)
        {
            Hotspot = new Data.Hotspot(new PointF((float)node.X, (float)node.Y), (float)node.Width);
            Oid = node.GUID;
        }
        public Data.Hotspot Hotspot { get; private set; }
        public Guid Oid { get; private set; }
    }
}
