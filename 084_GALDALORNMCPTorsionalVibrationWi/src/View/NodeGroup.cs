/*
 * Groups nodes and draws a frame around their combined area. AddNode, RemoveNode and ClearNodes
 * keep each member's Group pointing back at this group, so the membership list and the
 * back-references stay in step. GroupBounds joins the members' NodeBounds and pads the result.
 * Draw copies the style manager's node style first, so the padding matches the current style
 * before the frame is drawn.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Win.View
{
    public class NodeGroup : Shape
    {
        /// <summary>
        /// Horizontal padding added on each side of the joined node bounds.
        /// </summary>
        private const int _xOffset = 10;
        /// <summary>
        /// Vertical padding added above and below, and once more below in the Advanced style.
        /// </summary>
        private const int _yOffset = 20;
        private NodeStyle _nodeStyle;
        private readonly List<Node> _nodes = new List<Node>();

        public NodeGroup(BaseComponent data, TorsionalVibrationModeller modeller)
            : base(data, modeller)
        {
        }

        public NodeStyle NodeStyle
        {
            get { return _nodeStyle; }
            set { _nodeStyle = value; }
        }

        public void AddNode(Node node)
        {
            // A node that is already a member is ignored, so it is never added twice.
            if (!_nodes.Contains(node))
            {
                _nodes.Add(node);
                node.Group = this;
            }
        }

        public void RemoveNode(Node node)
        {
            if (_nodes.Contains(node))
            {
                _nodes.Remove(node);
                node.Group = null;
            }
        }

        public void ClearNodes()
        {
            // Loops over a copy, because removing from _nodes while looping over it directly would
            // throw.
            foreach (var item in _nodes.ToList())
            {
                if (_nodes.Contains(item))
                {
                    _nodes.Remove(item);
                    item.Group = null;
                }
            }
        }

        public RectangleF GroupBounds
        {
            get
            {
                // With no nodes this rectangle is returned as is: origin (10000, 10000) with a
                // width and height of -20000.
                var result = (RectangleF)new Rectangle(10000, 10000, -20000, -20000);
                if (_nodes.Count > 0)
                {
                    float left = _nodes[0].NodeBounds.Left;
                    float top = _nodes[0].NodeBounds.Top;
                    float right = _nodes[0].NodeBounds.Right;
                    float bottom = _nodes[0].NodeBounds.Bottom;

                    for (var i = 1; i < _nodes.Count; i++)
                    {
                        if (left > _nodes[i].NodeBounds.Left)
                            left = _nodes[i].NodeBounds.Left;
                        if (top > _nodes[i].NodeBounds.Top)
                            top = _nodes[i].NodeBounds.Top;
                        if (right < _nodes[i].NodeBounds.Right)
                            right = _nodes[i].NodeBounds.Right;
                        if (bottom < _nodes[i].NodeBounds.Bottom)
                            bottom = _nodes[i].NodeBounds.Bottom;
                    }

                    // For example, one node with bounds (0, 0, 50, 30) gives X -10, Y -20, width
                    // 70 and height 70.
                    left -= _xOffset;
                    top -= _yOffset;
                    right += _xOffset;
                    bottom += _yOffset;

                    // The Advanced style adds another 20 below, so the same example's height
                    // becomes 90.
                    if (_nodeStyle == NodeStyle.Advanced)
                        bottom += _yOffset;

                    result.X = left;
                    result.Y = top;
                    result.Width = right - left;
                    result.Height = bottom - top;
                }
                return result;
            }
        }

        public bool IsEmpty
        {
            get { return _nodes.Count == 0; }
        }

        public IList<Node> Nodes
        {
            get { return _nodes; }
        }

        public override bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                foreach (var item in _nodes)
                    item.Selected = value;
            }
        }

        public void Draw(Graphics g, bool drawselections)
        {
            // Refreshes the style before GroupBounds is read, so the extra Advanced padding
            // follows the current setting.
            NodeStyle = _styleManager.NodeStyle;
            var bound = GroupBounds;
            // The selection frame replaces the dashed black frame only when selections are drawn
            // and the group is selected.
            if (drawselections && Selected)
            {
                ViewHelper.DrawSelectionFrame(g, bound);
            }
            else
            {
                var framePen = new Pen(Color.Black) { DashStyle = DashStyle.Dash };
                g.DrawRectangle(framePen, bound.X, bound.Y, bound.Width, bound.Height);
                framePen.Dispose();
            }
        }
    }
}
