/*
 * Shows a drawing as a zoomed background and paints shape nodes over it, such as rectangles,
 * ellipses, circles, pins and arrows, which the user can select, move, resize and delete with the
 * mouse and keyboard. Each CalculationNode keeps its position and size as fractions of the
 * control's client size, so Paint and HitTest both scale by Width and Height and the shapes follow
 * the control when it is resized. MouseDown uses HitTest to pick a node and a handle and sets the
 * shared _moving or _sizing flag and _hl. MouseMove then changes the selected node by the
 * fractional delta from _pt, and MouseUp normalises the shape, raises NodeChanged and clears the
 * flags. Host code learns of hovering, selection, changes, deletion and image drops through the
 * events, each carrying the node's GUID and Tag.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    /// <summary>
    /// Custom control that allows objects to be drawn and highlighted.
    /// </summary>
    public class DrawingHighlight : UserControl
    {
        /// <summary>
        /// Called when the cursor is over an object
        /// </summary>
        public event MouseOverHandler MouseOver;

        /// <summary>
        /// Called when the user clicks on an object
        /// </summary>
        public event SelectNodeHandler SelectNode;

        /// <summary>
        /// Called when a file is dragged onto the background control
        /// The event handler should check the file actually contains a drawing and then call SetBackgroundImage
        /// </summary>
        public event ImageDropHandler ImageDrop;

        /// <summary>
        /// Called when a node is moved or resized
        /// </summary>
        public event NodeChangedHandler NodeChanged;

        /// <summary>
        /// Called when a node is deleted
        /// </summary>
        public event NodeDeletedHandler NodeDeleted;

        #region enums and delegates

        /// <summary>
        /// Receives the raw drag arguments, so a handler can read the dropped file list itself; it
        /// is raised only after the control has already made the image its background.
        /// </summary>
        public delegate void ImageDropHandler(object sender, DragEventArgs e);

        /// <summary>
        /// The node events below all carry a DrawingHighlightEventArgs that identifies the node by
        /// GUID and Tag.
        /// </summary>
        public delegate void MouseOverHandler(object sender, DrawingHighlightEventArgs e);

        public delegate void NodeChangedHandler(object sender, DrawingHighlightEventArgs e);

        public delegate void NodeDeletedHandler(object sender, DrawingHighlightEventArgs e);

        public delegate void SelectNodeHandler(object sender, DrawingHighlightEventArgs e);

        #endregion

        #region "event invokers"

        /// <summary>
        /// Each invoker raises its event through a null-conditional call, so nothing happens when
        /// there are no subscribers; derived controls can override these to react to the events.
        /// </summary>
        protected virtual void OnMouseOver(DrawingHighlightEventArgs e) => MouseOver?.Invoke(this, e);

        protected virtual void OnSelectNode(DrawingHighlightEventArgs e) => SelectNode?.Invoke(this, e);

        protected virtual void OnImageDrop(DragEventArgs e) => ImageDrop?.Invoke(this, e);

        protected virtual void OnNodeChanged(DrawingHighlightEventArgs e) => NodeChanged?.Invoke(this, e);

        protected virtual void OnNodeDeleted(DrawingHighlightEventArgs e) => NodeDeleted?.Invoke(this, e);

        #endregion
        #region fields

        //where the node objects for the control are stored. The ArrayList holds
        //instances of CalculationNode objects
        private readonly ArrayList _nodes = new ArrayList();

        //hitspot fuzziness
        private int _fuzzy = 2;

        //bordercolour
        private Color _bordercolour = Color.Blue;

        //selectedbordercolour
        private Color _selectedbordercolour = Color.Red;

        //if we're currently moving the node
        private bool _moving;

        //if we're currently resizing a node
        private bool _sizing;

        //node that is currently selected
        private CalculationNode _selected;

        //used to record mouse movements
        private Point _pt;

        /// <summary>
        /// The border thickness used to mark links
        /// </summary>
        private const float _borderthickness = 2f;

        /// <summary>
        /// The highlight thickness used to mark links
        /// </summary>
        private const float _hotspotthickness = 1f;

        /// <summary>
        /// Handle grabbed at mouse-down while _sizing is set; MouseMove switches on it to decide
        /// which edges of the selected node follow the cursor.
        /// </summary>
        private HitLocation _hl;

        #endregion

        public DrawingHighlight()
        {
            // The control handles its own paint, mouse and key events rather than relying on a
            // parent form.
            Paint += DrawingHighlight_Paint;
            MouseMove += DrawingHighlight_MouseMove;
            MouseDown += DrawingHighlight_MouseDown;
            MouseUp += DrawingHighlight_MouseUp;
            KeyDown += DrawingHighlight_KeyDown;

            // Every drag step calls Invalidate, so double buffering keeps the repeated repaints
            // from flickering.
            DoubleBuffered = true;
            // Needed for OnDragOver and OnDragDrop to be called; both test AllowDrop again, so
            // clearing it later turns file drops off.
            AllowDrop = true;
            // Zoom keeps the drawing's aspect ratio, but node coordinates stay fractions of the
            // whole client area rather than of the drawn image.
            BackgroundImageLayout = ImageLayout.Zoom;
        }

        /// <summary>
        /// Delete removes the selected node and does nothing when no node is selected; locked nodes
        /// can be deleted too, because only selection is checked.
        /// </summary>
        private void DrawingHighlight_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && _selected != null)
            {
                // The event is raised before the node leaves the list, so handlers can still find
                // it; the position and button are zeroed because no mouse action is involved.
                OnNodeDeleted(new DrawingHighlightEventArgs(_selected.GUID, 0, 0, MouseButtons.None, _selected.Tag));
                _nodes.Remove(_selected);
                _selected = null;
                // Marks the key as consumed so it is not passed on for further default handling.
                e.Handled = true;
                Invalidate();
            }
        }

        /// <summary>
        /// Handle the OnDragDrop events.
        /// </summary>
        /// <param name="e"></param>
        
        protected override void OnDragDrop(DragEventArgs e)
        {
            // Exceptions from loading or checking the file, or from ImageDrop handlers, are
            // swallowed; a failure before the assignment leaves the current background in place.
            try
            {
                // FileNameW is the Windows Unicode file-name drop format, which carries a string
                // array of paths.
                if (AllowDrop && e.Data.GetDataPresent("FileNameW"))
                {
                    var list = (string[]) e.Data.GetData("FileNameW");
                    // Only the first file is used when several are dropped; Image.FromFile throws
                    // for files that are not images, which ends in the catch below.
                    var img = Image.FromFile(list[0]);
                    // AllowDrawing decides from the file path, the maximum drawing size and the
                    // GetDenyWarn value whether the file may be used; when it returns false
                    // nothing changes and ImageDrop is not raised.
                    if (img != null && Common.Win.Util.AllowDrawing(list[0], true, WorkflowManager.BL.Utility.GetMaximumDrawingSize(), WorkflowManager.BL.Utility.GetDenyWarn()))
                    {
                        BackgroundImage = img;
                        OnImageDrop(e);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles drag events so the user is allowed to drag files.
        /// </summary>
        /// <param name="e"></param>
        
        protected override void OnDragOver(DragEventArgs e)
        {
            // Copy is offered only for file drops whose source permits copying; anything else is
            // refused with DragDropEffects.None.
            if (AllowDrop && e.Data.GetDataPresent("FileNameW") && (e.AllowedEffect & DragDropEffects.Copy)
                == DragDropEffects.Copy)
                e.Effect = DragDropEffects.Copy;
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Clear all highlighted regions.
        /// </summary>
        public void Clear()
        {
            // No Invalidate is called here, so the removed nodes stay on screen until the next
            // repaint.
            _nodes.Clear();
            if (_selected != null)
            {
                _selected.Selected = false;
                _selected = null;
            }
        }

        private void DrawingHighlight_MouseUp(object sender, MouseEventArgs e)
        {
            // Only box-like shapes are normalised: pins and arrows keep signed Width and Height
            // because the signs give the line's direction, and a circle's X and Y are its centre.
            if (_sizing && _selected.Type != CalculationNodeType.Arrow && _selected.Type != CalculationNodeType.Pin
                && _selected.Type != CalculationNodeType.Circle)
            {
                //make sure that (x,y) of the rectangle is the top left corner
                if (_selected.Width < 0)
                {
                    // Dragging an edge past the opposite one leaves a negative size; for example X
                    // 0.5 with Width -0.2 becomes X 0.3 with Width 0.2, the same box stored with
                    // its corner at the top left.
                    _selected.X += _selected.Width;
                    _selected.Width = -_selected.Width;
                }

                if (_selected.Height < 0)
                {
                    _selected.Y += _selected.Height;
                    _selected.Height = -_selected.Height;
                }
            }

            // NodeChanged is raised once per drag, at release, even when the mouse did not move
            // between press and release.
            if (_sizing || _moving)
            {
                // _selected is not null here because MouseDown sets either flag only for a
                // selected, unlocked node.
                OnNodeChanged(new DrawingHighlightEventArgs(_selected.GUID, 0, 0, MouseButtons.None, _selected.Tag));
            }

            _sizing = false;
            _moving = false;
            // Releases the capture taken in MouseDown so that later mouse events go to whichever
            // control is under the cursor.
            if (Capture)
                Capture = false;
        }

        /// <summary>
        /// Converts the node to pixels and classifies pt as Outside, Inside or one of the resize
        /// handles, allowing _fuzzy pixels of tolerance on each side; a null node is always
        /// Outside.
        /// </summary>
        private HitLocation HitTest(Point pt, CalculationNode node)
        {
            if (node != null)
            {
                var x = Width * node.X;
                var y = Height * node.Y;
                var w = Width * node.Width; //used as height for the Circle
                var h = Height * node.Height;

                if (node.Type == CalculationNodeType.Circle)
                {
                    // For a circle X and Y are the centre and the scaled Width is the diameter,
                    // used on both axes so the circle stays round whatever the control's aspect;
                    // moving back by half the diameter gives the top-left of its bounding square.
                    x -= w / 2.0f;
                    y -= w / 2.0f;
                    // The whole square counts, so its corners outside the circle are Inside too;
                    // the only handle is CenterRight, within _fuzzy of the vertical middle and at
                    // or beyond the right edge minus _fuzzy.
                    if (pt.Y >= y - _fuzzy && pt.Y <= y + w + _fuzzy && pt.X >= x - _fuzzy && pt.X <= x + w + _fuzzy)
                        if (pt.Y >= y + w / 2f - _fuzzy && pt.Y <= y + w / 2f + _fuzzy && pt.X >= x + w - _fuzzy)
                            return HitLocation.CenterRight;
                        else
                            return HitLocation.Inside;
                    return HitLocation.Outside;
                }

                // A pin or arrow runs from (x, y) to (x + w, y + h), and w or h may be negative;
                // its start reports TopLeft and its end BottomRight whatever their screen
                // positions.
                if (node.Type == CalculationNodeType.Pin || node.Type == CalculationNodeType.Arrow)
                {
                    if (pt.Y >= y - _fuzzy && pt.Y <= y + _fuzzy && pt.X >= x - _fuzzy && pt.X <= x + _fuzzy)
                        return HitLocation.TopLeft;
                    if (pt.Y >= y + h - _fuzzy && pt.Y <= y + h + _fuzzy
                        && pt.X >= x + w - _fuzzy && pt.X <= x + w + _fuzzy) return HitLocation.BottomRight;
                    // Each axis accepts either order of the two ends, so this is the line's
                    // bounding box widened by _fuzzy, not the line itself; a point outside it
                    // falls through to the final Outside.
                    if ((pt.Y >= y - _fuzzy && pt.Y <= y + h + _fuzzy || pt.Y >= y + h - _fuzzy && pt.Y <= y + _fuzzy)
                        && (pt.X >= x - _fuzzy && pt.X <= x + w + _fuzzy ||
                            pt.X >= x + w - _fuzzy && pt.X <= x + _fuzzy)) return HitLocation.Inside;
                }
                else
                {
                    // Negative sizes left by a resize in progress are flipped, so the handles are
                    // found on the box as drawn.
                    if (w < 0)
                    {
                        x += w;
                        w = -w;
                    }

                    if (h < 0)
                    {
                        y += h;
                        h = -h;
                    }

                    // Corners are tested before edge midpoints, so on a box narrower than twice
                    // _fuzzy a top-edge click gives a corner. For example, a 500-pixel-wide
                    // control with X 0.1 and Width 0.2 gives x 50 and w 100; with _fuzzy 2 a
                    // top-edge click at X 149 is TopRight and one at X 101 is Top.
                    if (pt.X >= x - _fuzzy && pt.Y >= y - _fuzzy && pt.X <= x + w + _fuzzy && pt.Y <= y + h + _fuzzy)
                        if (pt.Y <= y + _fuzzy)
                            if (pt.X <= x + _fuzzy)
                                return HitLocation.TopLeft;
                            else if (pt.X >= x + w - _fuzzy)
                                return HitLocation.TopRight;
                            else if (pt.X >= x + w / 2f - _fuzzy && pt.X <= x + w / 2f + _fuzzy)
                                return HitLocation.Top;
                            else
                                return HitLocation.Inside;
                        else if (pt.Y >= y + h - _fuzzy)
                            if (pt.X <= x + _fuzzy)
                                return HitLocation.BottomLeft;
                            else if (pt.X >= x + w - _fuzzy)
                                return HitLocation.BottomRight;
                            else if (pt.X >= x + w / 2f - _fuzzy && pt.X <= x + w / 2f + _fuzzy)
                                return HitLocation.BottomCenter;
                            else
                                return HitLocation.Inside;
                        else if (pt.Y >= y + h / 2f - _fuzzy && pt.Y <= y + h / 2f + _fuzzy)
                            if (pt.X <= x + _fuzzy)
                                return HitLocation.Left;
                            else if (pt.X >= x + w - _fuzzy)
                                return HitLocation.CenterRight;
                            else
                                return HitLocation.Inside;
                        else
                            return HitLocation.Inside;
                }
            }

            return HitLocation.Outside;
        }

        /// <summary>
        /// Returns the first match in list order, so where nodes overlap the one added earliest
        /// wins; hidden nodes are never returned, and locked ones only when acceptlocked is true.
        /// </summary>
        private CalculationNode GetNodeAtPoint(Point pt, bool acceptlocked)
        {
            foreach (CalculationNode node in _nodes)
                if ((!node.Locked || acceptlocked) && node.Visible && HitTest(pt, node) != HitLocation.Outside)
                    return node;
            return null;
        }

        private void DrawingHighlight_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button selects or starts a drag; other buttons leave the selection and
            // the drag state untouched.
            if (e.Button != MouseButtons.Left)
                return;
            // Clears the Selected flag on every other node while keeping the current selection, so
            // afterwards at most this node is marked selected.
            var current = _selected;
            DeselectAll();
            _selected = current;
            if (current != null)
                _selected.Selected = true;
            // The current selection is tested first, so a click on it keeps it even where another
            // node earlier in the list overlaps it.
            var hitLocation = HitTest(e.Location, _selected); //test to see if the current node is hit
            if (hitLocation == HitLocation.Outside)
            {
                //this means a new node was selected (if not null)
                if (_selected != null)
                {
                    //deselect the current one
                    _selected.Selected = false;
                }

                // Unlocked nodes are preferred, so where an unlocked node overlaps a locked one
                // the click picks the node that can be moved.
                _selected = GetNodeAtPoint(e.Location, false); //try to find an unlocked node at this point
                if (_selected == null)
                {
                    _selected = GetNodeAtPoint(e.Location,
                        true); // see if there a node here, but it's locked (in which case we can only select it, not move it)
                }

                if (_selected != null)
                {
                    _selected.Selected = true;
                }

                Invalidate();
                // Repeats the test on the newly found node to learn which handle, if any, was hit.
                hitLocation = HitTest(e.Location, _selected);
            }

            if (hitLocation != HitLocation.Outside)
            {
                _pt = e.Location;
                // Locked nodes can be selected and reported but never start a move or resize;
                // Inside means move, and any handle means resize.
                if (_selected != null && !_selected.Locked)
                    if (hitLocation == HitLocation.Inside)
                    {
                        _moving = true;
                    }
                    else
                    {
                        _sizing = true;
                        _hl = hitLocation;
                    }

                // Capture keeps MouseMove and MouseUp arriving while the drag goes outside the
                // control.
                Capture = true;
                // SelectNode is raised on every left press that hits a node, including a press on
                // the node that is already selected.
                if (_selected != null) OnSelectNode(new DrawingHighlightEventArgs(_selected.GUID, 
                    e.X, e.Y, e.Button, _selected.Tag));
            }
            // Recorded even when nothing was hit, so the next MouseMove delta starts from this
            // press.
            _pt = e.Location;
        }

        private void DrawingHighlight_MouseMove(object sender, MouseEventArgs e)
        {
            if (_moving)
            {
                // Pixel movement becomes a fraction of the control size; for example, 20 pixels
                // right in a 400-pixel-wide control adds 0.05 to X.
                _selected.X += (e.X - _pt.X) / (float) Width;
                _selected.Y += (e.Y - _pt.Y) / (float) Height;

                Invalidate();
            }
            else
            {
                if (_sizing)
                {
                    // These deltas are the reverse of the mouse movement: dragging right by 10
                    // pixels in a 200-pixel-wide control gives deltaX -0.05, so BottomRight's
                    // Width -= deltaX adds 0.05, while the left-side handles add 0.05 to X and
                    // take it from Width, leaving the right edge in place.
                    var deltaX = (_pt.X - e.X) / (float) Width;
                    var deltaY = (_pt.Y - e.Y) / (float) Height;
                    switch (_hl)
                    {
                        // TopLeft moves X and Y with the cursor and changes Width and Height by
                        // the opposite amount, so the bottom-right corner stays fixed.
                        case HitLocation.TopLeft:
                            if (_selected != null)
                            {
                                _selected.X -= deltaX;
                                _selected.Y -= deltaY;
                                _selected.Width += deltaX;
                                _selected.Height += deltaY;
                            }

                            break;
                        case HitLocation.Top:
                            if (_selected != null)
                            {
                                _selected.Y -= deltaY;
                                _selected.Height += deltaY;
                            }

                            break;
                        case HitLocation.TopRight:
                            if (_selected != null)
                            {
                                _selected.Width -= deltaX;
                                _selected.Y -= deltaY;
                                _selected.Height += deltaY;
                            }

                            break;
                        case HitLocation.Left:
                            if (_selected != null)
                            {
                                _selected.X -= deltaX;
                                _selected.Width += deltaX;
                            }

                            break;
                        case HitLocation.CenterRight:
                            if (_selected != null)
                            {
                                // A circle's Width is its diameter around a fixed centre, so for
                                // the right edge to follow the cursor by 10 pixels the diameter
                                // has to grow by 20; hence the doubled delta.
                                if (_selected.Type == CalculationNodeType.Circle)
                                {
                                    deltaX *= 2f;
                                }

                                _selected.Width -= deltaX;
                            }

                            break;
                        case HitLocation.BottomLeft:
                            if (_selected != null)
                            {
                                _selected.X -= deltaX;
                                _selected.Width += deltaX;
                                _selected.Height -= deltaY;
                            }

                            break;
                        case HitLocation.BottomCenter:
                            if (_selected != null)
                            {
                                _selected.Height -= deltaY;
                            }

                            break;
                        case HitLocation.BottomRight:
                            if (_selected != null)
                            {
                                _selected.Width -= deltaX;
                                _selected.Height -= deltaY;
                            }

                            break;
                    }

                    Invalidate();
                }
                else
                {
                    //see if cursor is over a node (even a locked one)
                    var node = GetNodeAtPoint(e.Location, false);
                    // Unlocked nodes are tried first, matching the order MouseDown uses when it
                    // searches for a node to select.
                    if (node == null) //if it's not over an unlocked node, see if it's over a locked node
                        node = GetNodeAtPoint(e.Location, true);
                    if (node != null)
                    {
                        // Locked nodes leave the cursor unchanged; pins and arrows report only
                        // TopLeft, BottomRight or Inside, so they get diagonal or move cursors.
                        if (!node.Locked)
                            switch (HitTest(e.Location, node))
                            {
                                case HitLocation.TopLeft:
                                    Cursor = Cursors.SizeNWSE;
                                    break;
                                case HitLocation.Top:
                                    Cursor = Cursors.SizeNS;
                                    break;
                                case HitLocation.TopRight:
                                    Cursor = Cursors.SizeNESW;
                                    break;
                                case HitLocation.Left:
                                    Cursor = Cursors.SizeWE;
                                    break;
                                case HitLocation.CenterRight:
                                    Cursor = Cursors.SizeWE;
                                    break;
                                case HitLocation.BottomLeft:
                                    Cursor = Cursors.SizeNESW;
                                    break;
                                case HitLocation.BottomCenter:
                                    Cursor = Cursors.SizeNS;
                                    break;
                                case HitLocation.BottomRight:
                                    Cursor = Cursors.SizeNWSE;
                                    break;
                                case HitLocation.Inside:
                                    Cursor = Cursors.SizeAll;
                                    break;
                            }

                        // Raised on every mouse move over a visible node, locked or not.
                        OnMouseOver(new DrawingHighlightEventArgs(node.GUID, e.X, e.Y, e.Button, node.Tag));
                    }
                    else
                    {
                        Cursor = Cursors.Arrow;
                    }
                }
            }

            // Updated after every move, so each delta above covers only the last step and not the
            // distance from the press.
            _pt = e.Location;
        }

        /// <summary>
        /// Returns the direction in radians, in the sense Math.Cos and Math.Sin use on screen
        /// coordinates, that points from (x2, y2) back towards (x1, y1); Paint uses it to aim the
        /// arrowhead. For a line from (0, 0) to (10, 0), dx is 10 and dy is 0, so the result is PI
        /// and the head lines point left of the tip.
        /// </summary>
        private double AngleFromPoints(float x1, float y1, float x2, float y2)
        {
            var dx = x2 - x1;
            var dy = y2 - y1;

            // A vertical line would divide by zero in the arctangent, so fixed values are returned
            // instead: PI when dy is negative, otherwise 0.
            if (dx == 0.0)
            {
                if (dy < 0.0)
                {
                    return Math.PI;
                }

                return 0.0;
            }

            var length = Math.Sqrt(dx * (double) dx + dy * (double) dy);
            // The length divides both terms and cancels, leaving atan(|dy| / |dx|), the acute
            // angle to the horizontal; the branches below move it into the quadrant of (-dx, -dy).
            var angle = Math.Atan(Math.Abs(dy / length) / Math.Abs(dx / length));
            if (dx > 0.0 && dy < 0.0)
            {
                angle = Math.PI - angle;
            }
            else if (dx > 0.0 && dy >= 0.0)
            {
                angle = Math.PI + angle;
            }
            else if (dx <= 0.0 && dy >= 0.0)
            {
                angle = 2.0 * Math.PI - angle;
            }

            return angle;
        }

        private void DrawingHighlight_Paint(object sender, PaintEventArgs e)
        {
            //define a couple of range markers so we don't keep on creating them
            var pen = new Pen(_bordercolour)
            {
                Width = 2.0f
            };
            // pen outlines unselected nodes, pen2 outlines selected ones and pen3 outlines the
            // handle boxes.
            var pen2 = new Pen(_selectedbordercolour)
            {
                Width = 2.0f
            };
            var pen3 = new Pen(Color.Black)
            {
                Width = 1.0f
            };
            //if we haven't got a background image then draw some text that tells the user to
            //drop the drawing in
            if (BackgroundImage == null)
            {
                // Without a background image a centred prompt asks for a drop; nodes are still
                // drawn over it.
                var brush = Brushes.DarkGray;
                var font = new Font("Verdana", 11f, FontStyle.Bold);
                var sizeF = e.Graphics.MeasureString("DRAG AND DROP DRAWINGS TO THIS AREA", font);
                // Half the measured text size is taken off the control's centre, so the middle of
                // the text lands at the centre.
                float textX = Width / 2f - sizeF.Width / 2f;
                var textY = Height / 2f - sizeF.Height / 2f;
                e.Graphics.DrawString("DRAG AND DROP DRAWINGS TO THIS AREA", font, brush,
                    new PointF(textX, textY));
            }

            //draw the highlight rectangles
            foreach (CalculationNode node in _nodes)
            {
                // Hidden nodes are skipped here just as GetNodeAtPoint skips them, so they are
                // neither drawn nor found by a click.
                if (!node.Visible) continue;
                // Fractions become pixels exactly as in HitTest, so the drawn shapes and their hit
                // areas line up.
                var nodeLeft = Width * node.X;
                var nodeTop = Height * node.Y;
                var nodeWidth = Width * node.Width;
                var nodeHeight = Height * node.Height;

                if (node.Type == CalculationNodeType.Circle)
                {
                    // A circle's X and Y are its centre; half the diameter is taken off both to
                    // get the top-left of its bounding square.
                    nodeLeft -= nodeWidth / 2f;
                    nodeTop -= nodeWidth / 2f;
                }

                switch (node.Type)
                {
                    case CalculationNodeType.Rectangle:

                        // Negative sizes occur while a resize drags past the opposite edge; they
                        // are flipped so the shape is drawn where it is, and MouseUp stores the
                        // normalised values afterwards.
                        if (nodeWidth < 0f)
                        {
                            nodeLeft += nodeWidth;
                            nodeWidth = -nodeWidth;
                        }

                        if (nodeHeight < 0f)
                        {
                            nodeTop += nodeHeight;
                            nodeHeight = -nodeHeight;
                        }

                        e.Graphics.DrawRectangle(node.Selected ? pen2 : pen, nodeLeft, nodeTop, nodeWidth, nodeHeight);
                        break;
                    case CalculationNodeType.Ellipse:

                        if (nodeWidth < 0f)
                        {
                            nodeLeft += nodeWidth;
                            nodeWidth = -nodeWidth;
                        }

                        if (nodeHeight < 0f)
                        {
                            nodeTop += nodeHeight;
                            nodeHeight = -nodeHeight;
                        }

                        e.Graphics.DrawEllipse(node.Selected ? pen2 : pen, nodeLeft, nodeTop, nodeWidth, nodeHeight);
                        break;
                    case CalculationNodeType.Circle:
                        // Width is passed for both sizes so the circle stays round.
                        e.Graphics.DrawEllipse(node.Selected ? pen2 : pen, nodeLeft, nodeTop, nodeWidth, nodeWidth);
                        break;
                    case CalculationNodeType.Pin:
                        // A pin is a line from (X, Y) to its end with a 10-pixel dot centred on
                        // the end, filled with the node's Colour, or with the selected border
                        // colour when the node is selected.
                        e.Graphics.DrawLine(node.Selected ? pen2 : pen, nodeLeft, nodeTop, nodeLeft + nodeWidth, nodeTop + nodeHeight);
                        e.Graphics.FillEllipse(new SolidBrush(node.Selected ? pen2.Color : node.Colour),
                            nodeLeft + nodeWidth - 5f, nodeTop + nodeHeight - 5f, 10f, 10f);
                        break;
                    case CalculationNodeType.Arrow:
                        e.Graphics.DrawLine(node.Selected ? pen2 : pen, nodeLeft, nodeTop, nodeLeft + nodeWidth, nodeTop + nodeHeight);
                        // The angle points from the tip back along the shaft; the two head lines
                        // are 10 pixels long and sit 45 degrees either side of it.
                        var x1 = AngleFromPoints(nodeLeft, nodeTop, nodeLeft + nodeWidth, nodeTop + nodeHeight);
                        e.Graphics.DrawLine(node.Selected ? pen2 : pen, nodeLeft + nodeWidth, nodeTop + nodeHeight,
                            nodeLeft + nodeWidth + (float) (10.0 * Math.Cos(x1 - Math.PI / 4.0)),
                            nodeTop + nodeHeight + (float) (10.0 * Math.Sin(x1 - Math.PI / 4.0)));
                        e.Graphics.DrawLine(node.Selected ? pen2 : pen, nodeLeft + nodeWidth, nodeTop + nodeHeight,
                            nodeLeft + nodeWidth + (float) (10.0 * Math.Cos(x1 + Math.PI / 4.0)),
                            nodeTop + nodeHeight + (float) (10.0 * Math.Sin(x1 + Math.PI / 4.0)));
                        break;
                    // Cloud and Text nodes draw nothing here, though HitTest and MouseUp still
                    // treat them as boxes.
                    case CalculationNodeType.Cloud:
                        break;
                    case CalculationNodeType.Text:
                        break;
                }

                // Handles appear only on a selected, unlocked node, matching MouseDown, which
                // resizes only unlocked nodes.
                if (!node.Locked)
                    if (node.Selected)
                    {
                        if (node.Type == CalculationNodeType.Circle)
                        {
                            // A circle has a single handle, at the right end of its horizontal
                            // diameter. This matches HitLocation.CenterRight in HitTest.
                            e.Graphics.FillRectangle(Brushes.White, nodeLeft + nodeWidth - 1f, nodeTop + nodeWidth / 2f - 1f, 2f, 2f);
                            e.Graphics.DrawRectangle(pen3, nodeLeft + nodeWidth - 2f, nodeTop + nodeWidth / 2f - 2f, 3f, 3f);
                        }
                        else if (node.Type == CalculationNodeType.Pin || node.Type == CalculationNodeType.Arrow)
                        {
                            // Handles sit at the start and end points, the TopLeft and BottomRight
                            // that HitTest reports for lines.
                            e.Graphics.FillRectangle(Brushes.White, nodeLeft - 1f, nodeTop - 1f, 2f, 2f);
                            e.Graphics.DrawRectangle(pen3, nodeLeft - 2f, nodeTop - 2f, 3f, 3f);
                            e.Graphics.FillRectangle(Brushes.White, nodeLeft + nodeWidth - 1f, nodeTop + nodeHeight - 1f, 2f, 2f);
                            e.Graphics.DrawRectangle(pen3, nodeLeft + nodeWidth - 2f, nodeTop + nodeHeight - 2f, 3f, 3f);
                        }
                        else
                        {
                            // Eight handles at the corners and edge midpoints, one for each resize
                            // location HitTest can return for a box; each is a small white fill
                            // inside a black outline.
                            e.Graphics.FillRectangle(Brushes.White, nodeLeft - 1f, nodeTop - 1f, 2f, 2f);
                            e.Graphics.DrawRectangle(pen3, nodeLeft - 2f, nodeTop - 2f, 3f, 3f);
                            e.Graphics.FillRectangle(Brushes.White, nodeLeft + nodeWidth / 2f - 1f, nodeTop - 1f, 2f, 2f);
                            e.Graphics.DrawRectangle(pen3, nodeLeft + nodeWidth / 2f - 2f, nodeTop - 2f, 3f, 3f);
                            e.Graphics.FillRectangle(Brushes.White, nodeLeft + nodeWidth - 1f, nodeTop - 1f, 2f, 2f);
                            e.Graphics.DrawRectangle(pen3, nodeLeft + nodeWidth - 2f, nodeTop - 2f, 3f, 3f);
                            e.Graphics.FillRectangle(Brushes.White, nodeLeft - 1f, nodeTop + nodeHeight / 2f - 1f, 2f, 2f);
                            e.Graphics.DrawRectangle(pen3, nodeLeft - 2f, nodeTop + nodeHeight / 2f - 2f, 3f, 3f);
                            e.Graphics.FillRectangle(Brushes.White, nodeLeft + nodeWidth - 1f, nodeTop + nodeHeight / 2f - 1f, 2f, 2f);
                            e.Graphics.DrawRectangle(pen3, nodeLeft + nodeWidth - 2f, nodeTop + nodeHeight / 2f - 2f, 3f, 3f);
                            e.Graphics.FillRectangle(Brushes.White, nodeLeft - 1f, nodeTop + nodeHeight - 1f, 2f, 2f);
                            e.Graphics.DrawRectangle(pen3, nodeLeft - 2f, nodeTop + nodeHeight - 2f, 3f, 3f);
                            e.Graphics.FillRectangle(Brushes.White, nodeLeft + nodeWidth / 2f - 1f, nodeTop + nodeHeight - 1f, 2f, 2f);
                            e.Graphics.DrawRectangle(pen3, nodeLeft + nodeWidth / 2f - 2f, nodeTop + nodeHeight - 2f, 3f, 3f);
                            e.Graphics.FillRectangle(Brushes.White, nodeLeft + nodeWidth - 1f, nodeTop + nodeHeight - 1f, 2f, 2f);
                            e.Graphics.DrawRectangle(pen3, nodeLeft + nodeWidth - 2f, nodeTop + nodeHeight - 2f, 3f, 3f);
                        }
                    }
            }
        }

        /// <summary>
        /// Creates a 0.2 by 0.2 node and repaints; the default position centres it, so a rectangle
        /// spans 0.4 to 0.6 on each axis.
        /// </summary>
        private CalculationNode AddNode(Guid guid, CalculationNodeType type)
        {
            var x = 0.4f;
            var y = 0.4f;
            if (type == CalculationNodeType.Circle)
            {
                // A circle's X and Y are its centre, so 0.5 places it in the middle of the
                // control.
                x = 0.5f;
                y = 0.5f;
            }

            var calculationNode = new CalculationNode(x, y, 0.2f, 0.2f, guid, type);
            _nodes.Add(calculationNode);
            Invalidate();
            return calculationNode;
        }

        #region properties

        /// <summary>
        /// Indicates how far away from a hotspot the cursor can be before it triggers
        /// </summary>

        [Description("Indicates how far away from a hotspot the cursor can be before it triggers")]
        public int Fuzzy
        {
            // In pixels whatever the control size; HitTest reads it on every call, so a change
            // applies from the next mouse event.
            get => _fuzzy;
            set => _fuzzy = value;
        }

        /// <summary>
        /// Colour of the object's border when the node is unselected
        /// </summary>

        [Description("Colour of the object's border when the node is unselected")]
        public Color BorderColour
        {
            // Read at each paint; setting it does not repaint, so the new colour appears at the
            // next Paint.
            get => _bordercolour;
            set => _bordercolour = value;
        }

        /// <summary>
        /// Colour of the object's border when the node is selected
        /// </summary>

        [Description("Colour of the object's border when the node is selected")]
        public Color SelectedBorderColour
        {
            get => _selectedbordercolour;
            set => _selectedbordercolour = value;
        }

        #endregion

        private void DeselectAll()
        {
            // Clears every node's flag and the selection reference; MouseDown restores its saved
            // selection straight after calling this.
            foreach (CalculationNode node in _nodes)
                node.Selected = false;
            _selected = null;
        }

        /// <summary>
        /// Set the background image.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="orientation"></param>
        public void SetBackgroundImage(byte[] data, Models.DrawingOrientation orientation)
        {
            // A null array clears the background, after which Paint shows the drop prompt.
            if (data == null)
            {
                BackgroundImage = null;
                return;
            }

            try
            {
                // The stream is left open because an image made by Image.FromStream needs its
                // stream for the image's lifetime.
                var img = Image.FromStream(new System.IO.MemoryStream(data));
                // Each rotation is clockwise and done in place; other orientation values leave the
                // image as stored.
                switch (orientation)
                {
                    case Models.DrawingOrientation.Rot90:
                        img.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        break;
                    case Models.DrawingOrientation.Rot180:
                        img.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        break;
                    case Models.DrawingOrientation.Rot270:
                        img.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        break;
                }
                BackgroundImage = img;
            }
            catch
            {
                // Data that cannot be decoded clears the background instead of throwing, so the
                // drop prompt is shown.
                BackgroundImage = null;
            }
        }
    }

    /// <summary>
    /// Holds one shape's geometry as fractions of the host control, along with its flags and a Tag
    /// that is passed back in events. For boxes X and Y are a corner, for circles the centre, and
    /// for pins and arrows the start point.
    /// </summary>
    public class CalculationNode
    {
        //colour of the background if the node is locked
        private System.Drawing.Color _backgroundcolour = Color.White;

        //highlighted border colour
        private System.Drawing.Color _colour = Color.Blue;

        //calculation node type
        private CalculationNodeType _type;

        //if the node is visible or not
        private bool _visible = true;

        /// <summary>
        /// No range check is made: values outside 0 to 1 place the shape partly or wholly beyond
        /// the control, and Width and Height may be negative.
        /// </summary>
        public CalculationNode(float x, float y, float w, float h, Guid guid, CalculationNodeType type)
        {
            X = x;
            Y = y;
            Width = w;
            Height = h;
            GUID = guid;
            _type = type;
        }

        /// <summary>
        /// the GUID associated with this node
        /// </summary>

        public Guid GUID { get; set; }

        /// <summary>
        /// X is stored as a proportion of the width so it will scale across sizes  
        /// </summary>

        public float X { get; set; }

        /// <summary>
        /// Y is stored as a proportion of the height so it will scale across sizes  
        /// </summary>

        public float Y { get; set; }

        /// <summary>
        /// longth of the highlight rectangle
        /// </summary>

        public float Width { get; set; }

        /// <summary>
        /// Height of the highlight rectangle
        /// </summary>

        public float Height { get; set; }

        /// <summary>
        /// Hidden nodes are not painted and are not returned by GetNodeAtPoint.
        /// </summary>
        public bool Visible
        {
            get => _visible;
            set => _visible = value;
        }

        /// <summary>
        /// Set by the control; Paint uses it to choose the pen and to decide whether to draw
        /// handles.
        /// </summary>
        public bool Selected { get; set; }

        public CalculationNodeType Type
        {
            get => _type;
            set => _type = value;
        }

        /// <summary>
        /// A locked node can still be selected, reported and deleted with the Delete key, but it
        /// cannot be moved or resized.
        /// </summary>
        public bool Locked { get; set; }

        /// <summary>
        /// Fills a pin's end dot when the node is not selected; borders use the control's colours
        /// instead.
        /// </summary>
        public Color Colour
        {
            get => _colour;
            set => _colour = value;
        }

        /// <summary>
        /// Passed back unchanged in each DrawingHighlightEventArgs raised for this node.
        /// </summary>
        public object Tag { get; set; }
    }

    /// <summary>
    /// Records one event's node GUID, mouse position, button and the node's Tag; events raised by
    /// the Delete key or at mouse release pass 0, 0 and MouseButtons.None.
    /// </summary>
    public class DrawingHighlightEventArgs : EventArgs
    {
        private MouseButtons _button;
        private Guid _guid;
        private object _tag;
        private int _x;
        private int _y;

        public DrawingHighlightEventArgs(Guid _guid, int _x, int _y, MouseButtons _button, object tag)
        {
            this._guid = _guid;
            this._x = _x;
            this._y = _y;
            this._button = _button;
            _tag = tag;
        }
    }
}
