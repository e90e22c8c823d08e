/*
 * Draws one inertia of the torsional model as a vertical bar with a ball at each end, coloured
 * from the Inertia data's engagement, hover state and moment of inertia. Position is copied from
 * the data once and then kept in X and Y. NodeBounds is derived from position, Weight and index;
 * Link uses it to place gear-mesh lines and handles, and Draw uses it for frames. The advanced
 * node style adds a symbol under the lower ball plus rotated inertia and damping values, and the
 * index is always written above the top ball.
 */
#region Using Directives
#endregion
namespace GALDALOR.NMCP.TorsionalVibration.Win.View
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using GALDALOR.NMCP.Common.Core;
    using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

    /// <summary>
    /// This class would probably be better called 'Weight' or similar.
    /// It represents a weight on a shaft.
    /// </summary>
    public class Node : Shape
    {
        #region Bitmap size constants

        private int _index;

        private float _cx;
        private float _cy;
        private bool _grouped;
        private NodeGroup _group;
        private bool _selectable = true;
        /// <summary>
        /// HeightFactor 0.75 gives a bar of about 35.6 pixels (see Weight).
        /// </summary>
        public Node(Inertia data, TorsionalVibrationModeller modeller)
            : base(data, modeller)
        {
            X = data.X;
            Y = data.Y;
            InertiaDescription = "";
            Logical = true;
            Moveable = true;
            HeightFactor = 0.75;
        }

        #endregion

        #region Identity Methods and Properties

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        #endregion

        #region Location & Dimensional properties

        public float X
        {
            get { return _cx; }
            set
            {
                _cx = value;
            }
        }

        public float Y
        {
            get { return _cy; }
            set
            {
                _cy = value;
            }
        }

        public bool Grouped
        {
            get { return _grouped; }
            set
            {
                _grouped = value;
            }
        }

        /// <summary>
        /// Setting a group first detaches the node from its previous group, then sets Grouped to
        /// true for a non-null group and false for null.
        /// </summary>
        public NodeGroup Group
        {
            get { return _group; }
            set
            {
                if (_group != null)
                {
                    _group.RemoveNode(this);
                }
                _group = value;
                _grouped = (_group != null);
            }
        }

        public RectangleF NodeBounds
        {
            get
            {
                // With BallSize 13, XOffset 4 and YOffset 8, the box starts 10.5 left of X and is
                // 21 wide. Its top is the top ball's edge minus 8, raised 6 more (13/2 in
                // integers) for any index other than 0, and its height is 50 + Weight. For
                // example, Weight 35.6 at index 0 gives top Y - 38.8 and height 85.6.
                return new RectangleF(_cx - BallSize / 2f - XOffset, _cy - BallSize - Weight / 2 - YOffset - (_index != 0 ? BallSize / 2 : 0), BallSize + 2 * XOffset, 2 * BallSize + 3 * YOffset + Weight);
            }
        }

        /// <summary>
        /// The bar height grows logarithmically with HeightFactor: 1 gives 50, 0.75 about 35.6 and
        /// 2 about 84.7. A factor of 0 gives negative infinity and a negative one NaN.
        /// </summary>
        public float Weight => (float)(50 + 50 * Math.Log(HeightFactor));

        public Color Colour
        {
            get
            {
                // Gray when disengaged; otherwise green for positive inertia and red for zero or
                // negative, in darker shades while the mouse is over the node.
                var c = (this.Data.Enagaged == false) ? Color.Gray : ((_state == SelectionStateEnum.MouseOver) ? ((InertiaValue > 0) ? Color.DarkGreen : Color.DarkRed) : ((InertiaValue > 0) ? Color.LightGreen : Color.Red));
                return c;
            }
        }

        public double HeightFactor { get; set; }
        #endregion

        #region Behaviour properties

        public bool Moveable { get; set; }

        public bool Logical { get; set; }

        public bool Selectable
        {
            get { return _selectable; }
            set { _selectable = value; }
        }
        #endregion

        #region Other public data

        public object Tag { get; set; }

        public string InertiaDescription { get; set; }

        #endregion

        #region Display properties

        public double InertiaValue => InertiaData.MomentOfInertia.GetDisplayUnitAmount();

        /// <summary>
        /// Uses the same rule as the link's damping value, but with AbsDamping and for cylinders
        /// under a simplified-damping diesel.
        /// </summary>
        public double DampingValue
        {
            get
            {
                var cylinder = InertiaData as Cylinder;
                if (cylinder != null)
                {
                    if (Cylinder.ParentDiesel(cylinder) != null && Cylinder.ParentDiesel(cylinder).DampingModel ==  EnumHelper.Description( EngineDampingModelEnum.Simplified))
                    {
                        return 0;
                    }
                    return InertiaData.AbsDamping.Amount > 0 ? InertiaData.AbsDamping.GetDisplayUnitAmount() : (InertiaData.DynamicMagnifier> 0? -InertiaData.DynamicMagnifier : 0);
                }
                return InertiaData.AbsDamping.Amount > 0 ? InertiaData.AbsDamping.GetDisplayUnitAmount() : (InertiaData.DynamicMagnifier > 0 ? -InertiaData.DynamicMagnifier : 0);
            }
        }

        #endregion

        #region Constants

        public static int BallSize => 13;

        public static int XOffset => 4;

        public static int YOffset => 8;
        public static Color FontColour => Color.Black;

        #endregion
        public Inertia InertiaData => (Inertia)Data;
        public void Draw(Graphics g, bool drawselections)
        {
            var h = Weight;
            g.DrawLine(Pens.Black, X, Y - h / 2, X, Y + h / 2);
            // r1 is the top ball and r3 the bottom ball, each BallSize square, placed just beyond
            // the ends of the bar centred on Y.
            var r1 = new RectangleF(X - BallSize / 2f, Y - BallSize - h / 2, BallSize, BallSize);
            var r3 = new RectangleF(X - BallSize / 2f, Y + h / 2, BallSize, BallSize);
            var brush1 = new LinearGradientBrush(r1, Color.White, this.Colour, LinearGradientMode.Vertical);
            var brush3 = new LinearGradientBrush(r3, Color.White, this.Colour, LinearGradientMode.Vertical);
            var pen = Pens.Black;
            if (InertiaData.GetType() == typeof(Cylinder) || InertiaData.GetType() == typeof(PumpCylinder))
            {
                pen = new Pen(Color.Black, 2);
            }
            g.FillEllipse(brush1, r1);
            g.DrawEllipse(pen, r1);
            g.FillEllipse(brush3, r3);
            g.DrawEllipse(pen, r3);
            brush1.Dispose();
            brush3.Dispose();
            // Other powered inertias get a dashed frame around NodeBounds; in the advanced style
            // the frame extends 16 pixels further down.
            if (InertiaData is PoweredInertia && InertiaData.GetType() != typeof(Cylinder) && InertiaData.GetType() != typeof(PumpCylinder))
            {
                using (var drawpen = new Pen(Color.Black) { DashStyle = DashStyle.Dash })
                {
                    var bounds = NodeBounds;
                    if (_styleManager.NodeStyle == NodeStyle.Advanced)
                    {
                        bounds.Height += 2 * YOffset;
                    }
                    g.DrawRectangle(drawpen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
                }
            }
            if (_styleManager.NodeStyle == NodeStyle.Advanced)
            {
                // The symbol under the lower ball is a 10-pixel stem, then a box two-thirds of a
                // ball wide between y+10 and y+15 whose sides start at y+8, then a stem to y+20
                // and a ball-wide base line.
                var x = X;
                var y = Y + h / 2 + BallSize;
                g.DrawLine(Pens.Black, x, y, x, y + 10.0f);
                g.DrawLine(Pens.Black, x - BallSize / 3.0f, y + 10.0f, x + BallSize / 3.0f, y + 10.0f);
                g.DrawLine(Pens.Black, x - BallSize / 3.0f, y + 8.0f, x - BallSize / 3.0f, y + 15.0f);
                g.DrawLine(Pens.Black, x + BallSize / 3.0f, y + 8.0f, x + BallSize / 3.0f, y + 15.0f);
                g.DrawLine(Pens.Black, x - BallSize / 3.0f, y + 15.0f, x + BallSize / 3.0f, y + 15.0f);
                g.DrawLine(Pens.Black, x, y + 15.0f, x, y + 20.0f);
                g.DrawLine(Pens.Black, x - BallSize / 2.0f, y + 20.0f, x + BallSize / 2.0f, y + 20.0f);
                if (DampingValue != 0)
                {
                    // In the -90 degree rotated space a position (x', y') lands at screen (y',
                    // -x'). The second coordinate is therefore the screen x centred on the bar,
                    // and the first is a negated screen y. Each rotation is undone right after its
                    // text is drawn.
                    g.RotateTransform(-90);
                    var size = g.MeasureString(DampingValue.ToString("F2"), _styleManager.IndexFont);
                    g.DrawString(DampingValue.ToString("F2"), _styleManager.DampingFont, Brushes.Black, h - BallSize * 3 - y - 24 - size.Width, x - size.Height / 2);
                    g.RotateTransform(90);
                }
                g.RotateTransform(-90);
                var size1 = g.MeasureString(InertiaValue.ToString("F3"), _styleManager.IndexFont);
                g.DrawString(InertiaValue.ToString("F3"), _styleManager.InertiaFont, Brushes.Black, h + BallSize * 3 - y, x - size1.Height / 2);
                g.RotateTransform(90);
            }
            if (drawselections && this.Selected)
            {
                // The frame grows by 4 pixels on every side: X and Y move back by XOffset, and
                // width and height grow by YOffset.
                var bounds = NodeBounds;
                bounds.X -= XOffset;
                bounds.Y -= XOffset;
                bounds.Width += YOffset;
                bounds.Height += YOffset;
                ViewHelper.DrawSelectionFrame(g, bounds);
            }

            // The index is blue unless the node style has its default value, and sits one font
            // height above the top ball.
            var indexBrush = _styleManager.NodeStyle == default(NodeStyle) ? Brushes.Black : Brushes.Blue;
            g.DrawString(Index.ToString(),_styleManager.IndexFont,indexBrush, X - BallSize / 2f,Y - BallSize - h / 2 - _styleManager.IndexFont.Height);
        }
    }
}
