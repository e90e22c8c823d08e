/*
 * Shows a torsional vibration model as nodes, links between node pairs and node groups, and lets
 * the user pan, zoom, select and drag them with mouse and keys. ReBuild fills the three shape
 * lists from DataModel, and OnPaint draws them under an offset (_dx, _dy) and zoom (_scaleRatio)
 * that GetScaledPoint inverts for every hit test and for DragPosition. Mouse down, move and up
 * share _startpoint, _prevpoint, _selecting and _moving to run rubber-band selection and dragging,
 * and a finished drag is reported to Controller. All selection goes through SelectShape, which
 * needs Controller to be set. GetImage renders the same shapes to a bitmap for the clipboard and
 * for printing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.TorsionalVibration.Controller;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Win.View
{
    public sealed class TorsionalVibrationModeller : UserControl
    {
        /// <summary>
        /// Groups are drawn last, over nodes and links, and are checked last when hover state is
        /// updated.
        /// </summary>
        private readonly List<NodeGroup> _groups = new List<NodeGroup>();
        private readonly List<Node> _nodes = new List<Node>();
        private readonly List<Link> _links = new List<Link>();

        /// <summary>
        /// True from a left press on empty space without Ctrl until the left button is released;
        /// while set, mouse moves draw the rubber-band frame and do not update hover.
        /// </summary>
        private bool _selecting;
        /// <summary>
        /// True from a left press on a node, link or group until mouse up; while set (and
        /// DisableMoving is false), mouse moves shift the selected nodes.
        /// </summary>
        private bool _moving;
        /// <summary>
        /// Offset added after zoom when painting: screen = model * _scaleRatio + offset. GetImage
        /// also writes its own offset here, in model units.
        /// </summary>
        private int _dx;
        private int _dy;
        /// <summary>
        /// Control-space point of the last press. Panning and dragging move it to each handled
        /// mouse location, so every move applies only the change since the previous event.
        /// </summary>
        private Point _startpoint;
        /// <summary>
        /// End corner of the rubber-band frame drawn last, clamped to the client area.
        /// </summary>
        private Point _prevpoint;

        public event MouseUpElementHandler MouseUpElement;
        public event MouseOverElementHandler MouseOverElement;
        public event EventHandler SelectChanged;
        /// <summary>
        /// Last hovered shapes. OnMouseMove compares fresh hit tests against them so highlight
        /// changes and MouseOverElement fire only when the hovered shape changes.
        /// </summary>
        private Node _mouseovernode;
        private Link _mouseoverlink;
        private NodeGroup _mouseoverGroup;

        private Point _dragPosition;

        private IContainer components = null;

        public delegate void MouseUpElementHandler(object sender, MouseUpElementEventArgs e);

        public delegate void MouseOverElementHandler(object sender, MouseOverElementEventArgs e);


        /// <summary>
        /// When false, OnPaint draws no shapes.
        /// </summary>
        private bool _redraw = true;

        public bool Redraw
        {
            get { return _redraw; }
            set
            {
                _redraw = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Converted with the offset and zoom current when the property is read, not those at drop
        /// time. For example, with _dx = 40 and zoom 2, a drop at control x = 140 reads as model x
        /// = 50.
        /// </summary>
        public Point DragPosition
        {
            get { return GetScaledPoint(_dragPosition); }
        }

        private float _scaleRatio = 1.0f;

        /// <summary>
        /// Setting this does not repaint; a caller must invalidate, for example through Redraw.
        /// </summary>
        public float ScaleRatio
        {
            get { return _scaleRatio; }
            set
            {
                _scaleRatio = value;
            }
        }

        public int DX
        {
            get { return _dx; }
            set { _dx = value; } //Do no invalidate so offset will not be lost.
        }

        public int DY
        {
            get { return _dy; }
            set { _dy = value; } //Do no invalidate so offset will not be lost.
        }

        /// <summary>
        /// Sets the view back to no offset and zoom 1 without repainting.
        /// </summary>
        public void Reset()
        {
            _dx = 0;
            _dy = 0;
            _scaleRatio = 1.0f;
        }

        public StyleManager StyleManager { get; set; }

        public ITvcModel DataModel { get; set; }

        public ViewController Controller { get; set; }

        private void OnMouseUpElement(MouseUpElementEventArgs e)
        {
            if (MouseUpElement != null)
            {
                MouseUpElement(this, e);
            }
        }

        private void OnMouseOverElement(MouseOverElementEventArgs e)
        {
            if (MouseOverElement != null)
            {
                MouseOverElement(this, e);
            }
        }

        public void OnSelectChanged(EventArgs e)
        {
            if (SelectChanged != null)
            {
                SelectChanged(this, e);
            }
        }

        public TorsionalVibrationModeller()
        {
            // Double buffering must be on before painting starts, so OnPaint's full redraws on
            // each mouse move do not flicker.
            DoubleBuffered = true;

            InitializeComponent();
            StyleManager = new StyleManager(this);
            // The wheel is wired here in code, while KeyDown is wired in InitializeComponent.
            MouseWheel += TorsionalVibrationModeller_MouseWheel;
        }

        /// <summary>
        /// Nodes come first (by Index), then links (by Index), then groups in list order.
        /// </summary>
        public IList<Shape> SelectedShapes
        {
            get
            {
                var result = SelectedNodes.Cast<Shape>().ToList();
                result.AddRange(SelectedLinks.Cast<Shape>());
                result.AddRange(SelectedGroups.Cast<Shape>());
                return result;
            }
        }

        public IList<Node> SelectedNodes
        {
            get
            {
                // Sorting by Index gives callers a stable order. OnMouseUp depends on this,
                // because it reads SelectedNodes three times and pairs the lists element by
                // element.
                var result = _nodes.Where(node => node.Selected).ToList();
                result.Sort((n1, n2) => n1.Index.CompareTo(n2.Index));
                return result;
            }
        }

        public IList<Link> SelectedLinks
        {
            get
            {
                var result = _links.Where(link => link.Selected).ToList();
                result.Sort((l1, l2) => l1.Index.CompareTo(l2.Index));
                return result;
            }
        }

        public IList<Link> AllLinks
        {
            get
            {
                var result = _links.ToList();
                result.Sort((l1, l2) => l1.Index.CompareTo(l2.Index));
                return result;
            }
        }

        public IList<Node> AllNodes
        {
            get
            {
                var result = _nodes.ToList();
                result.Sort((l1, l2) => l1.Index.CompareTo(l2.Index));
                return result;
            }
        }

        public IList<NodeGroup> SelectedGroups
        {
            get { return _groups.Where(nodeGroup => nodeGroup.Selected).ToList(); }
        }

        /// <summary>
        /// True only when exactly one group is selected, its Data is a DieselEngine, and the number
        /// of selected nodes equals the engine's ListInertiaOid count. For example, an engine with
        /// 6 entries and 6 selected nodes gives true, and 5 selected nodes gives false.
        /// </summary>
        public bool IsSingleDieselSelected()
        {
            bool result = false;
            if (SelectedGroups.Count == 1 && (SelectedGroups[0].Data as DieselEngine) != null
                      && (SelectedGroups[0].Data as DieselEngine).ListInertiaOid.Count == SelectedNodes.Count
               )
            {
                result = true;
            }

            return result;
        }

        public IList<NodeGroup> AllGroups
        {
            get { return _groups.ToList(); }
        }

        public bool DisableMoving { get; set; }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Any size change causes a full repaint.
            Invalidate();
        }

        public bool HasMultipleBranches
        {
            get
            {
                // Both conditions must hold. Three gear-mesh links with 12 nodes gives false,
                // while two gear-mesh links with 16 nodes gives true.
                return _links.Count(l => l.LinkType == LinkType.GearMesh) >= 2 && _nodes.Count > 15;
            }
        }

        public RectangleF TotalNodeBounds
        {
            get
            {
                // An empty model gives RectangleF.Empty rather than a union that includes the
                // origin.
                if (_nodes.Count == 0)
                    return RectangleF.Empty;

                // Starting from the first node's bounds keeps the result tight around the nodes,
                // with no extra area reaching back to (0,0).
                var result = _nodes[0].NodeBounds;
                for (int i = 1; i < _nodes.Count; i++)
                {
                    result = RectangleF.Union(result, _nodes[i].NodeBounds);
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the vertical room, in model units, needed for the tallest stiffness label.
        /// GetImage uses it as top and bottom padding.
        /// </summary>
        private int GetStiffnessLabelHeight()
        {
            // With no links it returns BallSize * 5, without the 10-unit margin added on the
            // measured path.
            if (_links.Count == 0)
            {
                return Node.BallSize * 5;
            }
            // The longest label is picked by character count, not by measured width, and only that
            // one string is measured.
            string maxStiffnessString = _links[0].StiffnessLabel;
            for (int i = 1; i < _links.Count; i++)
            {
                string stiffnessString = _links[i].StiffnessLabel;
                if (stiffnessString.Length > maxStiffnessString.Length)
                {
                    maxStiffnessString = stiffnessString;
                }
            }

            float labelHeight = Node.BallSize * 5;
            using (var g = CreateGraphics())
            {
                //Though the font is set to Rotate the string, MeasureString does not consider this fact.
                //Therefore, set the height to what we want to be printed.
                labelHeight = g.MeasureString(maxStiffnessString, StyleManager.StiffnessFont).Width;
            }
            // Adds 10 units of margin. For example, a label measured at 63.7 units wide gives 73.
            return (int)(labelHeight) + 10;
        }

        public void SaveToClipboard()
        {
            try
            {
                // Any exception from clearing the clipboard, rendering or SetImage is replaced by
                // a plain Exception with a fixed message, and the original exception is not kept.
                Clipboard.Clear();
                Clipboard.SetImage(GetImage());
            }
            catch
            {
                throw new System.Exception("Failed to copy image to clipboard. Please make sure the image size is not too large for the clipboard.");
            }
        }

        /// <summary>
        /// Renders all shapes to a white bitmap sized to the node bounds plus padding, drawn
        /// without selection marks. It overwrites _dx and _dy with the image offset, and those
        /// values stay in place for the next on-screen paint.
        /// </summary>
        private Image GetImage()
        {
            if (_nodes.Count == 0)
            {
                // An empty model gives a 1x1 bitmap, so callers always get an image.
                return new Bitmap(1, 1);
            }
            const int additionalUnits = 2; //pad every figure with 2 units space (both horizontal and vertical directions).
            const int additionalXPadding = 50; //ensure that there is always a 50 units space to the left.
            int additionalYPadding = GetStiffnessLabelHeight();
            var rect = TotalNodeBounds;
            var x = rect.Left;
            var y = rect.Top;
            var right = rect.Right;
            var bottom = rect.Bottom;
            
            var imageScale = ControlHelper.GetScalingSize();
            // Moves the leftmost node to 52 units from the left edge. For example, bounds starting
            // at x = 100 give _dx = 2 + 50 - 100 = -48.
            _dx = (int)(additionalUnits + additionalXPadding - x);
            _dy = (int)(additionalUnits + additionalYPadding - y);
            // Bounds 400 units wide give 400 + 100 + 4 = 504 units. The height adds twice the
            // label height plus 4 in the same way.
            int width = (int)(right - x) + 2 * additionalXPadding + 2 * additionalUnits;
            int height = (int)(bottom - y) + 2 * additionalYPadding + 2 * additionalUnits;

            // Three times the factor from ControlHelper.GetScalingSize. With a factor of 1, a
            // 504-unit width becomes a 1512-pixel-wide bitmap.
            float multiplier = 3.0f * imageScale;
            var imageWidth = (int)(width * multiplier);
            var imageHeight = (int)(height * multiplier);
            var bitmap = new Bitmap(imageWidth, imageHeight);
            // Sets the DPI to match the scaling factor, so a factor of 1.5 gives 144 DPI.
            bitmap.SetResolution(96.0f * imageScale, 96.0f * imageScale);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                
                g.Clear(Color.White);
                // Scale is set first and the translation is prepended, so model points are shifted
                // by the offset and then multiplied: pixel = (model + offset) * multiplier. This
                // is the reverse of the order OnPaint uses.
                g.ScaleTransform(multiplier, multiplier);
                g.TranslateTransform(_dx, _dy);
                // Nodes are drawn first, then links, then groups, so each later kind is drawn over
                // the earlier ones.
                DrawNodes(g, false);
                DrawLinks(g);
                DrawNodeGroups(g, false);
            }
            return bitmap;
        }

        /// <summary>
        /// Renders in the detailed print style and returns a bitmap rotated a quarter turn as BMP
        /// data. The stream position is left after the written data, so a reader must rewind it
        /// first.
        /// </summary>
        public MemoryStream GetPrintImage()
        {
            MemoryStream image = new MemoryStream();
            // Saves the current styles so the on-screen style can be put back after rendering.
            NodeStyle nodeStyle = StyleManager.NodeStyle;
            LinkStyle linkStyle = StyleManager.LinkStyle;
            bool useCompactValueFonts = StyleManager.UseCompactValueFonts;
            StyleManager.NodeStyle = NodeStyle.Advanced;
            StyleManager.LinkStyle = LinkStyle.Advanced;
            // Compact value fonts are used only for models that HasMultipleBranches reports as
            // branched.
            StyleManager.UseCompactValueFonts = HasMultipleBranches;
            Image img = GetImage();
            // The rotation happens before saving, so the BMP in the stream is already turned.
            img.RotateFlip(RotateFlipType.Rotate90FlipNone);
            img.Save(image, ImageFormat.Bmp);
            StyleManager.NodeStyle = nodeStyle;
            StyleManager.LinkStyle = linkStyle;
            StyleManager.UseCompactValueFonts = useCompactValueFonts;
            return image;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_redraw)
            {
                Graphics g = e.Graphics;
                // Translation is set first and scale is prepended, so screen = model * _scaleRatio
                // + (_dx, _dy). GetScaledPoint inverts exactly this mapping.
                g.TranslateTransform(_dx, _dy);
                g.ScaleTransform(_scaleRatio, _scaleRatio);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;

                // The true argument draws selection and hover marks on screen; GetImage passes
                // false to leave them out.
                DrawNodes(g, true);
                DrawLinks(g);
                DrawNodeGroups(g, true);
            }
        }

        /// <summary>
        /// If the size of the model is bigger than the size of the
        /// control set enable the scroll bars.
        /// </summary>
        private void CheckScrollbars()
        {
            float maxWidth = 0.0f;
            float maxHeight = 0.0f;
            foreach (var node in _nodes)
            {
                if (node.X + node.NodeBounds.Width > maxWidth)
                {
                    maxWidth = node.X + node.NodeBounds.Width;
                }
                if (node.Y + node.NodeBounds.Height > maxHeight)
                {
                    maxHeight = node.Y + node.NodeBounds.Height;
                }
            }
            if (maxWidth > Width || maxHeight > Height)
            {
                AutoScroll = true;
                AutoScrollMinSize = new Size((int)maxWidth, (int)maxHeight);
            }
            else
            {
                AutoScroll = false;
            }
        }

        private void DrawNodes(Graphics g, bool drawselections)
        {
            foreach (var node in _nodes)
            {
                node.Draw(g, drawselections);
            }
        }

        private void DrawLinks(Graphics g)
        {
            foreach (var link in _links)
            {
                // Null entries in the link list are skipped when drawing; the hit test and hover
                // loops do not skip them.
                if (link != null)
                    link.Draw(g);
            }
        }

        private void DrawNodeGroups(Graphics g, bool drawselections)
        {
            foreach (var nodeGroup in _groups)
            {
                nodeGroup.Draw(g, drawselections);
            }
        }

        /// <summary>
        /// Returns the closest link whose ViewHelper.Distance to the point is under 5 model units,
        /// or null. Because the point is unscaled first, the radius in pixels grows with zoom: at
        /// zoom 2 it is about 10 pixels.
        /// </summary>
        private Link LinkHitTest(Point pt)
        {
            pt = GetScaledPoint(pt);
            const float hitTestRadius = 5.0f;

            var minsofar = 10000.0f;
            Link result = null;

            foreach (var link in _links)
            {
                var dist = ViewHelper.Distance(link.Org, link.Dst, pt);
                if (dist < hitTestRadius && dist < minsofar)
                {
                    minsofar = dist;
                    result = link;
                }
            }
            return result;
        }

        private NodeGroup GroupHitTest(Point pt)
        {
            pt = GetScaledPoint(pt);
            // Returns the first group in list order whose bounds contain the point, not the one
            // drawn on top.
            return _groups.FirstOrDefault(group => group.GroupBounds.Contains(pt));
        }

        private Node NodeHitTest(Point pt)
        {
            pt = GetScaledPoint(pt);

            // When node bounds overlap, the node that comes first in the list wins.
            return _nodes.FirstOrDefault(node => node.NodeBounds.Contains(pt));
        }

        /// <summary>
        /// Maps a control-space point to model space. For example, _dx = 40 and zoom 2 turn x = 140
        /// into (140 - 40) / 2 = 50. The cast truncates toward zero, so results within one unit of
        /// the origin round toward it.
        /// </summary>
        private Point GetScaledPoint(Point pt)
        {
            var result = pt;
            result.X = (int)((result.X - _dx) / _scaleRatio);
            result.Y = (int)((result.Y - _dy) / _scaleRatio);

            return result;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Dragging with the right button pans the view. The offset changes by the mouse
                // distance divided by zoom, so at zoom 2 a 20-pixel drag moves the offset by 10.
                var deltax = e.X - _startpoint.X;
                var deltay = e.Y - _startpoint.Y;

                _dx += (int)(deltax / _scaleRatio);
                _dy += (int)(deltay / _scaleRatio);
                _startpoint = e.Location;
                Invalidate();
            }

            // Panning can run together with one of the branches below; only rubber-band selection,
            // node dragging and hover tracking exclude one another.
            if (_selecting)
            {
                // Draws the frame again at the previous end point before drawing the new one, so
                // the helper is always called in pairs. _prevpoint must hold the end of the last
                // frame drawn.
                CommonViewHelper.RubberBandRectangle(PointToScreen(_startpoint), PointToScreen(_prevpoint));
                var endpoint = e.Location;
                // The end corner is clamped to the client area, so the frame and the later
                // selection bounds cannot go past the visible control.
                if (endpoint.X < 0)
                    endpoint.X = 0;
                if (endpoint.X >= Width)
                    endpoint.X = Width - 1;
                if (endpoint.Y < 0)
                    endpoint.Y = 0;
                if (endpoint.Y >= Height)
                    endpoint.Y = Height - 1;
                CommonViewHelper.RubberBandRectangle(PointToScreen(_startpoint), PointToScreen(endpoint));
                _prevpoint = endpoint;
            }
            else if (_moving && !DisableMoving)
            {
                var deltax = e.X - _startpoint.X;
                var deltay = e.Y - _startpoint.Y;
                foreach (var node in _nodes)
                {
                    if (node.Selected)
                    {
                        // Each selected node moves by the mouse change divided by zoom, so it
                        // stays under the cursor at any zoom. Coordinates are clamped at zero, so
                        // nodes cannot be dragged to negative positions.
                        node.X += (deltax / _scaleRatio);
                        node.Y += (deltay / _scaleRatio);
                        if (node.X < 0) node.X = 0;
                        if (node.Y < 0) node.Y = 0;
                    }
                }
                _startpoint = e.Location;
                Invalidate();
            }
            else
            {
                // Set when any hover state changes. It also stops a link or group from being
                // highlighted when an earlier check in the same move already changed something.
                var mouseoverelement = false;
                // find if a node is moused over and change selectionstate for oldmouseovernode and mouseovernode
                var mouseovernode = NodeHitTest(e.Location);
                if (mouseovernode != _mouseovernode)
                {
                    // Every node is reset before the new one is marked, so at most one node shows
                    // the mouse-over state.
                    foreach (var node in _nodes)
                    {
                        node.SelectionState = SelectionStateEnum.MouseNotOver;
                    }
                    if (mouseovernode != null)
                    {
                        mouseovernode.SelectionState = SelectionStateEnum.MouseOver;
                        OnMouseOverElement(new MouseOverElementEventArgs(mouseovernode, ElementTypeEnum.Node));
                    }                     
                    _mouseovernode = mouseovernode;
                    mouseoverelement = true;
                }

                // find if a link is moused over and change selectionstate for oldmouseoverlink and mouseoverlink
                var mouseoverlink = LinkHitTest(e.Location);
                if (mouseoverlink != _mouseoverlink)
                {
                    foreach (var link in _links)
                    {
                        link.SelectionState = SelectionStateEnum.MouseNotOver;
                    }
                    // A link gets the highlight only if the node check above changed nothing
                    // during this move, so a change in node hover takes priority.
                    if (!mouseoverelement && mouseoverlink != null)
                    {
                        mouseoverlink.SelectionState = SelectionStateEnum.MouseOver;
                        OnMouseOverElement(new MouseOverElementEventArgs(mouseoverlink, ElementTypeEnum.Link));
                    }                       
                    _mouseoverlink = mouseoverlink;
                    mouseoverelement = true;
                }

                // find if a group is moused over and change selectionstate for oldmouseovergroup and mouseovergroup
                var mouseovergroup = GroupHitTest(e.Location);
                if (mouseovergroup != _mouseoverGroup)
                {
                    foreach (var group in _groups)
                    {
                        group.SelectionState = SelectionStateEnum.MouseNotOver;
                    }
                    if (!mouseoverelement && mouseovergroup != null)
                    {
                        mouseovergroup.SelectionState = SelectionStateEnum.MouseOver;
                        OnMouseOverElement(new MouseOverElementEventArgs(mouseovergroup, ElementTypeEnum.Group));
                    }
                    _mouseoverGroup = mouseovergroup;
                    mouseoverelement = true;
                }
                // Over empty space, MouseOverElement fires with no element on every move, and the
                // control repaints each time.
                if (mouseovernode == null && mouseoverlink == null && mouseovergroup == null)
                {
                    OnMouseOverElement(new MouseOverElementEventArgs(null, ElementTypeEnum.None));
                    mouseoverelement = true;
                }

                if (mouseoverelement)
                    Invalidate();
            }
        }

        /// <summary>
        /// Clears the selection and then selects every shape whose Data is in the list. Shapes
        /// whose Data is not engaged are skipped by SelectShape, and SelectChanged fires once for
        /// each deselect pass plus once at the end.
        /// </summary>
        public void SelectElementsByData(IList<Element> elements)
        {
            DeselectAllShapes();
            foreach (var node in _nodes)
            {
                if (elements.Contains(node.Data))
                {
                    SelectShape(node, true);
                }
            }
            foreach (var link in _links)
            {
                if (elements.Contains(link.Data))
                {
                    SelectShape(link, true);
                }
            }
            foreach (var group in _groups)
            {
                if (elements.Contains(group.Data))
                {
                    SelectShape(group, true);
                }
            }
            OnSelectChanged(new EventArgs());
            Invalidate();
        }

        /// <summary>
        /// Raises SelectChanged three times, once for each shape kind.
        /// </summary>
        public void DeselectAllShapes() { DeselectAllNodes(); DeselectAllLink(); DeselectAllGroups(); }
        private void DeselectAllNodes()
        {
            foreach (var n in _nodes)
            {
                SelectShape(n, false);
            }
            OnSelectChanged(new EventArgs());
        }
        private void DeselectAllGroups()
        {
            foreach (var group in _groups)
            {
                SelectShape(group, false);
            }
            OnSelectChanged(new EventArgs());
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Takes focus so the KeyDown shortcuts reach this control after a click.
            Focus();
            if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Left)
            {
                // Both buttons record the start point: a right press begins panning, and a left
                // press begins a drag or a rubber band.
                _startpoint = e.Location;
            }

            if (e.Button != MouseButtons.Left)
                return;

            var pt = e.Location;

            // All three hit tests run, but the checks below apply them in the order node, link,
            // group.
            var group = GroupHitTest(pt);
            var node = NodeHitTest(pt);
            var link = LinkHitTest(pt);
            var control = (ModifierKeys & Keys.Control) == Keys.Control;
            if (node != null)
            {
                // A plain click on an already selected node keeps the current selection, so a
                // group of selected nodes can be dragged together. Ctrl toggles only the clicked
                // node.
                if (!node.Selected && !control)
                    DeselectAllShapes();
                if (control)
                {
                    SelectShape(node, !node.Selected);
                }
                else
                {
                    SelectShape(node, true);
                }
                OnSelectChanged(new EventArgs());
                _moving = true;
            }
            else if (link != null)
            {
                // Clicking an unselected link always clears selected nodes and groups, and clears
                // other links unless Ctrl is held.
                if (!link.Selected)
                {
                    if (!control)
                        DeselectAllLink();

                    //Deselect other elements
                    DeselectAllNodes();
                    DeselectAllGroups();
                }
                if (control)
                {
                    SelectShape(link, !link.Selected);
                }
                else
                {
                    SelectShape(link, true);
                }
                OnSelectChanged(new EventArgs());
                _moving = true;
            }
            else if (group != null)
            {
                // Clicking a group always selects it; Ctrl does not toggle groups.
                if (!group.Selected)
                    DeselectAllShapes();
                SelectShape(group, true);
                OnSelectChanged(EventArgs.Empty);
                _moving = true;
            }
            else if (!control)
            {
                // A plain click on empty space clears the selection and starts a rubber band. A
                // Ctrl click there changes nothing.
                DeselectAllShapes();
                _prevpoint = e.Location;
                _selecting = true;
            }
            Invalidate();
            // Capturing the mouse keeps move and up events coming while the pointer is outside the
            // control, so a drag or rubber band always finishes in OnMouseUp.
            Capture = true;
            return;
        }

        /// <summary>
        /// Every selection change passes through here. Shapes whose Data is not engaged are left
        /// unchanged.
        /// </summary>
        public void SelectShape(Shape shape, bool selected)
        {
            if (!shape.Data.Enagaged)
            {
                return;
            }
            // When no node is selected yet, the controller is told about the first element before
            // its flag is set. This also runs for links and groups, and the count covers nodes
            // only. Because the non-short-circuit operator is used, SelectedNodes is built even
            // when deselecting.
            if (SelectedNodes.Count == 0 & selected)
            {
                Controller.SelectFirstElement(shape.Data);
            }
            shape.Selected = selected;
        }

        private void DeselectAllLink()
        {
            foreach (var link in _links)
            {
                SelectShape(link, false);
            }
            OnSelectChanged(new EventArgs());
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            // Records a drop position only when the dropped data holds a string; DragPosition
            // converts it to model space later.
            if (e.Data.GetDataPresent(typeof(string)))
            {
                _dragPosition = PointToClient(new Point(e.X, e.Y));
            }
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            // Every drag over the control is offered as a copy, whatever data it carries.
            e.Effect = DragDropEffects.Copy;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            MouseUpElementEventArgs args = null;

            if (_moving)
            {
                _moving = false;
                // The drag result is sent even after a plain click with no movement. Positions are
                // truncated to ints and listed in Index order, matching the element list.
                if (SelectedNodes.Count > 0)
                {
                    //collect test data
                    List<Element> elements = ViewHelper.GetModelElements(SelectedNodes).ToList();
                    List<int> newXs = SelectedNodes.Select(node => (int)node.X).ToList();
                    List<int> newYs = SelectedNodes.Select(node => (int)node.Y).ToList();
                    Controller.MoveInertiaToPosition(elements, newXs, newYs);
                }
            }
            else if (_selecting && e.Button == MouseButtons.Left)
            {
                //  Select nodes inside rectangle
                var p = _startpoint;
                // Swaps coordinates so _startpoint becomes the top-left corner and _prevpoint the
                // bottom-right, for frames drawn in any direction. The swap permanently changes
                // both fields.
                if (_prevpoint.X < _startpoint.X)
                {
                    _startpoint.X = _prevpoint.X;
                    _prevpoint.X = p.X;
                }
                if (_prevpoint.Y < _startpoint.Y)
                {
                    _startpoint.Y = _prevpoint.Y;
                    _prevpoint.Y = p.Y;
                }
                var boundpoint1 = GetScaledPoint(_startpoint);
                var boundpoint2 = GetScaledPoint(_prevpoint);
                foreach (var node in _nodes)
                {
                    if (!node.Grouped && node.Selectable)
                    {
                        // A node is selected when its X, Y position lies in the frame, not its
                        // whole bounds. Grouped and unselectable nodes are skipped, so they can be
                        // chosen only through their group.
                        if (node.X >= (boundpoint1.X) && node.X <= (boundpoint2.X) && node.Y >= (boundpoint1.Y) && node.Y <= (boundpoint2.Y))
                        {
                            SelectShape(node, true);
                        }
                    }
                }
                foreach (var group in _groups)
                {
                    var rect = group.GroupBounds;
                    // A group is selected only when its bounds lie completely inside the frame.
                    if (boundpoint1.X <= rect.Left && boundpoint2.X >= rect.Right && boundpoint1.Y <= rect.Top && boundpoint2.Y >= rect.Bottom)
                    {
                        SelectShape(group, true);
                    }
                }
                // Links are checked after nodes and groups because a link is selected only when
                // both of its end nodes are now selected.
                foreach (var link in _links)
                {
                    var org = link.Org;
                    var dst = link.Dst;
                    if (!link.Selected && link.Selectable && org.Selected && dst.Selected)
                    {
                        SelectShape(link, true);
                    }
                }
                OnSelectChanged(new EventArgs());
                _selecting = false;
            }

            // Hit tests run again at the release point. Only nodes and links produce
            // MouseUpElement, so releasing over a group raises no event.
            var node1 = NodeHitTest(e.Location);
            var link1 = LinkHitTest(e.Location);

            if (node1 != null)
            {
                args = new MouseUpElementEventArgs(node1, e.Button, ElementTypeEnum.Node);
                // Right-releasing over an unselected node adds it to the current selection without
                // clearing it, so a context action applies to it too.
                if (!node1.Selected && e.Button == MouseButtons.Right)
                {
                    SelectShape(node1, true);
                    OnSelectChanged(new EventArgs());
                }
            }
            else if (link1 != null)
            {
                args = new MouseUpElementEventArgs(link1, e.Button, ElementTypeEnum.Link);
                if (!link1.Selected && e.Button == MouseButtons.Right)
                {
                    SelectShape(link1, true);
                    OnSelectChanged(new EventArgs());
                }
            }

            Invalidate();

            // The event is raised after the repaint is requested, so handlers see the final
            // selection state.
            if (args != null)
                OnMouseUpElement(args);
        }

        private void CleanupGroups()
        {
            // Walks backward so removing an entry does not skip the one after it.
            for (int i = _groups.Count - 1; i >= 0; i--)
            {
                var group = _groups[i];
                if (group.IsEmpty)
                {
                    _groups.Remove(group);
                }
            }
        }

        /// <summary>
        /// Puts every selected node into a new group, adds the group only if it holds at least one
        /// node, and returns it either way.
        /// </summary>
        public NodeGroup GroupSelectedNodes()
        {
            var group = new NodeGroup(null, this);
            foreach (var node in _nodes)
            {
                if (node.Selected)
                {
                    group.AddNode(node);
                }
            }

            // Runs after the nodes are added, so any existing group that was left with no nodes is
            // removed.
            CleanupGroups();
            if (!group.IsEmpty)
            {
                SelectShape(group, true);
                _groups.Add(group);
                OnSelectChanged(new EventArgs());
            }

            // The new group is deselected again right after it is added.
            DeselectAllGroups();
            Invalidate();

            return group;
        }

        /// <summary>
        /// Returns the bounds of all selected nodes. It starts from a rectangle whose right and
        /// bottom edges sit at -10000, so the first node's bounds fully replace it. With no
        /// selected nodes, the start rectangle is returned unchanged.
        /// </summary>
        private RectangleF GetSelectedNodesRectangle()
        {
            var rect = new RectangleF(10000.0f, 10000.0f, -20000.0f, -20000.0f);
            foreach (var n in _nodes)
            {
                if (n.Selected)
                {
                    var noderect = n.NodeBounds;
                    if (noderect.Left < rect.Left)
                    {
                        // Grows the width as the left edge moves, so the right edge stays where it
                        // was. For first bounds starting at x = 100, the width becomes -20000 +
                        // 9900 = -10100, which keeps Right at -10000 until the check below.
                        rect.Width += rect.Left - noderect.Left;
                        rect.X = noderect.X;
                    }
                    if (noderect.Top < rect.Top)
                    {
                        rect.Height += rect.Top - noderect.Top;
                        rect.Y = noderect.Y;
                    }
                    if (noderect.Right > rect.Right)
                    {
                        rect.Width += noderect.Right - rect.Right;
                    }
                    if (noderect.Bottom > rect.Bottom)
                    {
                        rect.Height += noderect.Bottom - rect.Bottom;
                    }
                }
            }
            return rect;
        }

        private void TorsionalVibrationModeller_MouseWheel(object sender, MouseEventArgs e)
        {
            // One standard wheel step of 120 changes the zoom by 0.1. The result is clamped to
            // 0.3–3.0, and the zoom changes around the current offset, not around the cursor.
            _scaleRatio += e.Delta / 1200.0f;
            if (_scaleRatio < 0.3)
            {
                _scaleRatio = 0.3f;
            }
            if (_scaleRatio > 3.0f)
            {
                _scaleRatio = 3.0f;
            }
            Invalidate();
        }

        private void TorsionalVibrationModellerKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Ctrl+Up sets every selected node's Y to the vertical center of their joint
                // bounds plus half a ball size. For bounds at Y = 100 with height 60 and BallSize
                // 10, that gives 135.
                case Keys.Up:
                    if (!e.Control) break;
                    var rect = GetSelectedNodesRectangle();
                    float avgY = rect.Y + rect.Height / 2.0f;
                    foreach (var node in _nodes)
                    {
                        if (node.Selected)
                        {
                            node.Y = avgY + Node.BallSize / 2.0f;
                        }
                    }
                    Invalidate();
                    break;
                // Ctrl+Left sets every selected node's X to the horizontal center of their joint
                // bounds, with no ball-size shift.
                case Keys.Left:
                    if (!e.Control) break;
                    var rect2 = GetSelectedNodesRectangle();
                    float avgX = rect2.X + rect2.Width / 2.0f;
                    foreach (var node in _nodes)
                    {
                        if (node.Selected)
                        {
                            node.X = avgX;
                        }
                    }
                    Invalidate();
                    break;
                case Keys.G:
                    GroupSelectedNodes();
                    Invalidate();
                    break;
                // U takes the selected nodes out of their groups, and then groups left with no
                // nodes are removed.
                case Keys.U:
                    foreach (var node in _nodes)
                    {
                        if (node.Selected)
                        {
                            node.Group = null;
                        }
                    }
                    CleanupGroups();
                    Invalidate();
                    break;
            }
        }

        /// <summary>
        /// Rebuilds every shape from DataModel. Nodes must be built first because links and groups
        /// are generated from the new node list. The change arguments are used only for nodes, and
        /// elements whose generator returns null are left out.
        /// </summary>
        public void ReBuild(DataModelChangedEventArgs e)
        {
            _nodes.Clear();
            _links.Clear();
            _groups.Clear();
            foreach (var element in DataModel.GetElements<Inertia>())
            {
                Node node = ViewHelper.GenerateNode((Inertia)element, this, e);
                if (node != null)
                {
                    _nodes.Add(node);
                }
            }
            foreach (var element in DataModel.GetElements<Stiffness>())
            {
                Link node = ViewHelper.GenerateLink((Stiffness)element, this, _nodes);
                if (node != null)
                {
                    _links.Add(node);
                }
            }
            foreach (var element in DataModel.GetElements<BaseComponent>())
            {
                NodeGroup node = ViewHelper.GenerateNodeGroup((BaseComponent)element, this, _nodes);
                if (node != null)
                {
                    _groups.Add(node);
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // TorsionalVibrationModeller
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            Name = "TorsionalVibrationModeller";
            Size = new Size(365, 252);
            KeyDown += TorsionalVibrationModellerKeyDown;
            ResumeLayout(false);
        }

        #endregion
    }
}
