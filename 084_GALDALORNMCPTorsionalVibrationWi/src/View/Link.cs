/*
 * Draws one stiffness element of the torsional model as a connection between two Node shapes, and
 * derives the values it shows from the Stiffness data it wraps. Draw takes its colour from
 * engagement and IsLinkDataValid and its pen from LinkType. It then draws either an arrow-headed
 * line between node centres or, for gear meshes, a line between the facing balls of the two nodes.
 * The advanced link style adds a zigzag with the stiffness label and a box-shaped damping glyph
 * with its value, and a selected link gets small square handles.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

#endregion

namespace GALDALOR.NMCP.TorsionalVibration.Win.View
{
    /// <summary>
    /// The Link.
    /// </summary>
    public class Link : Shape
    {
        /// <summary>
        /// Copied from the Stiffness data at construction, so later changes to data.Index do not
        /// reach this link.
        /// </summary>
        private readonly int _index;

        /// <summary>
        /// Source and destination nodes are fixed for the link's lifetime; Draw does nothing while
        /// either is null.
        /// </summary>
        private readonly Node _src;

        private readonly Node _dst;

        private LinkType _linktype;
        #region public Identification properties

        /// <summary>
        /// Links start out selectable and logical.
        /// </summary>
        public Link(Stiffness data, TorsionalVibrationModeller modeller, Node src, Node dst)
            : base(data, modeller)
        {
            Selectable = true;
            Logical = true;
            _src = src;
            _dst = dst;
            _index = data.Index;
        }

        public int Index
        {
            get { return _index; }
        }

        #endregion

        #region public Dimensional properties

        /// <summary>
        /// Returns the source node that was passed to the constructor.
        /// </summary>
        public Node Org
        {
            get { return _src; }
        }

        public Node Dst
        {
            get { return _dst; }
        }

        #endregion

        #region public Behaviour properties

        public bool Logical { get; set; }

        public bool Selectable { get; set; }

        #endregion

        #region Other public data

        public object Tag { get; set; }

        #endregion

        #region Display properties

        public double StiffnessValue
        {
            get
            {
                // Reading this property changes the data: a missing TorsionalStiffness is replaced
                // by a new RotationalStiffness before its display-unit amount is read.
                if (StiffnessData.TorsionalStiffness == null)
                {
                    StiffnessData.TorsionalStiffness = new RotationalStiffness();
                }
                return StiffnessData.TorsionalStiffness.GetDisplayUnitAmount();
            }
        }

        public double RpmRatioValue
        {
            get { return StiffnessData.RpmRatio; }
        }

        public double DampingValue
        {
            get
            {
                // A crankthrow reports zero only when its parent diesel uses the simplified
                // damping model; every other link, crankthrow or not, uses the same rule below.
                var engine = StiffnessData as Crankthrow;
                if (engine != null)
                {
                    if (Crankthrow.ParentDiesel(engine) != null && Crankthrow.ParentDiesel(engine).DampingModel ==
                        EnumHelper.Description(EngineDampingModelEnum.Simplified))
                    {
                        return 0;
                    }
                    // RelDamping is used when it is positive. Otherwise a positive
                    // DynamicMagnifier is returned negated, so RelDamping 0 with DynamicMagnifier
                    // 25 gives -25 and a negative result means the value is a magnifier. With
                    // neither positive the result is 0.
                    return StiffnessData.RelDamping.Amount > 0
                               ? StiffnessData.RelDamping.GetDisplayUnitAmount()
                               : (StiffnessData.DynamicMagnifier > 0 ? -StiffnessData.DynamicMagnifier : 0);
                }
                return StiffnessData.RelDamping.Amount > 0
                           ? StiffnessData.RelDamping.GetDisplayUnitAmount()
                           : (StiffnessData.DynamicMagnifier > 0 ? -StiffnessData.DynamicMagnifier : 0);
            }
        }

        public double DiameterValue { get; set; }

        public bool ShowIndexText { get; set; }

        public LinkType LinkType { get => _linktype; set => _linktype = value; }

        public Stiffness StiffnessData
        {
            get { return (Stiffness)Data; }
        }

        public string StiffnessLabel
        {
            get
            {
                // Stiffness is shown in exponent form and flexibility with three decimals; 1500000
                // and 0.6667 become "1.500E+006 (0.667)" in a culture using '.' as decimal
                // separator. If either value is NaN, the fixed zero text is returned instead.
                if (!double.IsNaN(StiffnessValue) && StiffnessData != null && !double.IsNaN(StiffnessData.TorsionalFlexibility))
                {
                    return string.Format("{0:E3} ({1:F3})", StiffnessValue,StiffnessData.TorsionalFlexibility);
                }
                return "0.000E+000 (0.000)";
            }
        }

        #endregion

        /// <summary>
        /// Validates the link data to determine if rendering errors are warranted.
        /// </summary>
        /// <returns></returns>
        private bool IsLinkDataValid()
        {

            // A non-positive rpm ratio makes any link type invalid, before stiffness is looked at.
            if (RpmRatioValue <= 0) return false;

            // For viscous damper links whose data is a DamperStiffness, the dynamic model needs a
            // positive stiffness or a positive damping. Other models accept a custom stiffness
            // alone, or a custom damping together with a positive stiffness. If the data is not a
            // DamperStiffness, the general positive-stiffness rule below applies.
            if (LinkType == LinkType.ViscousDamperStiffness)
            {
                var ds = StiffnessData as DamperStiffness;
                if (ds != null)
                {
                    if (ds.DampingModel == EnumHelper.Description(ViscousDampingModelEnum.Dynamic))
                    {
                        return StiffnessValue > 0 || DampingValue > 0;
                    }
                    else
                    {
                        return ds.IsCustomStiffness || (ds.IsCustomDamping && StiffnessValue > 0);
                    }
                }
            }
            return StiffnessValue > 0;
        }

        private System.Drawing.Color GetLinkColor()
        {
            // Disengaged data is gray whether or not it is valid; engaged data is black when valid
            // and red otherwise. GetLinkBrush makes the same choice with brushes.
            var c = Data.Enagaged ? (IsLinkDataValid() ? Color.Black : Color.Red) : Color.Gray;
            return c;
        }

        private Pen GetLinkPen()
        {
            var c = GetLinkColor();
            // The default LinkType gets a 1-pixel pen and every other type 2 pixels. The switch
            // then changes only the dash style, except Crankthrow, which gets a fresh 2-pixel
            // solid pen.
            var pen = LinkType == default(LinkType) ? new Pen(c) : new Pen(c, 2);
            switch (LinkType)
            {
                case LinkType.OtherDamperStiffness:
                    pen.DashStyle = DashStyle.Dot;
                    break;
                case LinkType.ViscousDamperStiffness:
                    pen.DashStyle = DashStyle.Dot;
                    break;
                case LinkType.Coupling:
                    pen.DashStyle = DashStyle.Dash;
                    break;
                case LinkType.Crankthrow:
                    pen = new Pen(c, 2);
                    pen.DashStyle = DashStyle.Solid;
                    break;
                case LinkType.GearMesh:
                    break;
                default:
                    break;
            }

            return pen;
        }

        private Brush GetLinkBrush()
        {
            var c = Data.Enagaged ? (IsLinkDataValid() ? Brushes.Black : Brushes.Red) : Brushes.Gray;

            return c;
        }

        public void Draw(Graphics g)
        {
            if (_dst == null || _src == null) return;
            // Gear meshes get no arrow and no labels, and join the nodes' facing balls instead of
            // their centres.
            if (LinkType != LinkType.GearMesh)
            {
                var pen = GetLinkPen();
                var brush = GetLinkBrush();
                // The arrow uses node centres truncated to int, while the line itself is drawn
                // with the float coordinates.
                ViewHelper.DrawArrow(g, pen, brush, new Point((int)_src.X, (int)_src.Y), new Point((int)_dst.X, (int)_dst.Y));
                g.DrawLine(pen, _src.X, _src.Y, _dst.X, _dst.Y);
                if (_styleManager.LinkStyle == LinkStyle.Advanced)
                {
                    WriteStifnessDampingValue(g);
                }
            }
            else
            {
                var pen = GetLinkPen();
                var srcbounds = _src.NodeBounds;
                var dstbounds = _dst.NodeBounds;


                // Screen y grows downward, so the node whose bounds have the smaller Top is the
                // upper one. The line runs from Bottom - BallSize + 2 of the upper bounds to Top +
                // BallSize of the lower bounds.
                if (srcbounds.Top < dstbounds.Top)
                {
                    g.DrawLine(pen, _src.X, srcbounds.Bottom - Node.BallSize + 2, _dst.X, dstbounds.Top + Node.BallSize);
                }
                else
                {
                    g.DrawLine(pen, _dst.X, dstbounds.Bottom - Node.BallSize + 2, _src.X, srcbounds.Top + Node.BallSize);
                }
            }

            // Handles are 4x4 squares. On ordinary links there is one at the centre of each node's
            // bounds, moved down by half the handle height (2 pixels).
            if (Selected)
            {
                var sb = _src.NodeBounds;
                var db = _dst.NodeBounds;
                if (LinkType != LinkType.GearMesh)
                {
                    var pen = new Pen(Color.LightGray, 1) { DashStyle = DashStyle.Dot };
                    var size = new Size(4, 4);
                    var rect = new Rectangle(new Point((int)(sb.X + sb.Width / 2) - size.Width / 2, (int)(sb.Y + sb.Height / 2) + size.Height / 2), size);

                    g.DrawRectangle(pen, rect);
                    g.FillRectangle(Brushes.Black, rect);
                    rect = new Rectangle(new Point((int)(db.X + db.Width / 2) - size.Width / 2, (int)(db.Y + db.Height / 2) + size.Height / 2), size);
                    g.DrawRectangle(pen, rect);
                    g.FillRectangle(Brushes.Black, rect);
                }
                else
                {
                    var pen = new Pen(Color.Black, 1) { DashStyle = DashStyle.Solid };
                    var size = new Size(4, 4);
                    // Gear-mesh handles follow the drawn line: one at the upper node's lower end,
                    // one halfway between the facing edges and centres, and one at the lower
                    // node's upper end.
                    var srcadjacent = (sb.Top < db.Top) ? sb : db;
                    var dstadjacent = (sb.Top < db.Top) ? db : sb;

                    var rect = new Rectangle(new Point((int)(srcadjacent.X + srcadjacent.Width / 2) - size.Width / 2, (int)(srcadjacent.Bottom - Node.BallSize + 2)), size);
                    g.FillRectangle(Brushes.Black, rect);
                    g.DrawRectangle(pen, rect);
                    rect = new Rectangle(
                        new Point((int)
                        (((srcadjacent.X + srcadjacent.Width / 2) +
                          (dstadjacent.X + dstadjacent.Width / 2)) / 2) - size.Width / 2, (int)(srcadjacent.Bottom + dstadjacent.Top) / 2),
                                         size);
                    g.FillRectangle(Brushes.Black, rect);
                    g.DrawRectangle(pen, rect);
                    rect = new Rectangle(new Point((int)(dstadjacent.X + dstadjacent.Width / 2) - size.Width / 2, (int)dstadjacent.Top + Node.BallSize - 2), size);
                    g.FillRectangle(Brushes.Black, rect);
                    g.DrawRectangle(pen, rect);

                }
            }
        }

        void WriteStifnessDampingValue(Graphics g)
        {
            // With both values zero there is nothing to annotate, so no zigzag, glyph or text is
            // drawn.
            if (StiffnessValue == 0 && DampingValue == 0)
            {
                return;
            }
            var w = _dst.X - _src.X;
            var h = _dst.Y - _src.Y;
            // w and h give the vector from source to destination and r its length; a comes from
            // ViewHelper.AngleOfLine and feeds the sines and cosines below.
            var a = ViewHelper.AngleOfLine(w, h);
            var r = Math.Sqrt(w * w + h * h);
            var radius = Node.BallSize;
            if (StiffnessValue != 0)
            {
                // There is one zigzag vertex per 10 pixels of length plus both ends, so r = 100
                // gives pieces = 10 and 12 points spaced w/11 and h/11 apart. Since sin(x + πi)
                // flips sign with each i, the 5-pixel offset switches side at every point, and the
                // whole zigzag is raised by BallSize.
                var pieces = (int)r / 10;
                var points = new Point[pieces + 2];
                for (int i = 0; i < pieces + 2; i++)
                {
                    points[i].X = (int)(_src.X + i * w / (pieces + 1) + 5 * Math.Sin(-a + Math.PI * i));
                    points[i].Y = (int)(_src.Y - Node.BallSize + i * h / (pieces + 1) + 5 * Math.Cos(-a + Math.PI * i));
                }
                g.DrawLines(Pens.DarkGray, points);
                var size = g.MeasureString(StiffnessLabel, _styleManager.StiffnessFont);
                // The label is drawn in a space rotated by -90 degrees, where a position (x', y')
                // lands at screen (y', -x'). So labelX is the negated screen y (the midpoint
                // raised by two ball sizes) and labelY is the screen x centred on the link.
                // Rotating by 90 afterwards restores the orientation for the drawing that follows.
                g.RotateTransform(-90);
                var labelX = -(float)(_src.Y - radius * 2 + h / 2);
                var labelY = (float)(_src.X + (w - size.Height) / 2);
                g.DrawString(StiffnessLabel, _styleManager.StiffnessFont, Brushes.Purple, labelX, labelY);
                g.RotateTransform(90);
            }
            if (DampingValue != 0)
            {
                // The damping glyph sits at the link's middle. A line runs from the source
                // (lowered by BallSize) to 5 pixels short of the midpoint, where a 10-pixel
                // crossbar is drawn with half-extent xv, yv. Two 10-pixel sides run along the link
                // from the bar's ends, a second bar lies halfway along them, and a final line goes
                // from that bar's centre to the destination.
                var x = (r / 2 - 5) * Math.Cos(a);
                var y = (r / 2 - 5) * Math.Sin(a);
                g.DrawLine(Pens.DarkGray, _src.X, _src.Y + Node.BallSize, (float)(_src.X + x), (float)(_src.Y + y + Node.BallSize));
                var xv = 5 * Math.Sin(-a);
                var yv = 5 * Math.Cos(-a);
                g.DrawLine(Pens.DarkGray, (float)(_src.X + x - xv), (float)(_src.Y + y + Node.BallSize - yv), (float)(_src.X + x + xv), (float)(_src.Y + y + Node.BallSize + yv));
                var xv1 = 10 * Math.Cos(a);
                var yv1 = 10 * Math.Sin(a);
                g.DrawLine(Pens.DarkGray, (float)(_src.X + x - xv), (float)(_src.Y + y + Node.BallSize - yv), (float)(_src.X + x - xv + xv1), (float)(_src.Y + y + Node.BallSize - yv + yv1));
                g.DrawLine(Pens.DarkGray, (float)(_src.X + x + xv), (float)(_src.Y + y + Node.BallSize + yv), (float)(_src.X + x + xv + xv1), (float)(_src.Y + y + Node.BallSize + yv + yv1));
                g.DrawLine(Pens.DarkGray, (float)(_src.X + x - xv + xv1 / 2), (float)(_src.Y + y + Node.BallSize - yv + yv1 / 2), (float)(_src.X + x + xv + xv1 / 2), (float)(_src.Y + y + Node.BallSize + yv + yv1 / 2));
                g.DrawLine(Pens.DarkGray, (float)(_src.X + x + xv1 / 2), (float)(_src.Y + y + Node.BallSize + yv1 / 2), _dst.X, _dst.Y + Node.BallSize);
                // The damping text uses the default number format and is not rotated; it is
                // centred on the link and lowered by three ball sizes.
                var size1 = g.MeasureString(DampingValue.ToString(), _styleManager.DampingFont);
                var labelX = (float)(_src.X + (w - size1.Width) / 2);
                var labelY = (float)(_src.Y + radius * 3 + (h - size1.Height) / 2);
                g.DrawString(DampingValue.ToString(), _styleManager.DampingFont, Brushes.DarkRed, labelX, labelY);
            }
        }
    }
}
