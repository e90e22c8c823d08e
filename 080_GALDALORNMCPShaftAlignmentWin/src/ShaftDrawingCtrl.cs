/*
 * Draws a scaled side view of a shaft line from DataModel. Each element is a rectangle laid end to
 * end, with dashed bore lines, diameter callouts on the longest elements, a flange dimension chain
 * along the top, a propeller and bearing dimension chain along the bottom, and bearing markers.
 * OnPaint and GetPictrue both go through GenerateGraphics, which hands DrawShaft the elements
 * sorted by length. DrawShaft does all the drawing on whatever Graphics it is given, and DrawArrow
 * draws every arrowhead. While DataModel is null nothing is drawn, not even the white background.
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
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ShaftAlignment.Model;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    using DoubleHelper = GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver.DoubleHelper;
    public class ShaftDrawingCtrl : UserControl
    {
        private IContainer components = null;

        /// <summary>
        /// Receives the BMP written by GetPictrue; the same stream object is kept and written to on
        /// every call.
        /// </summary>
        public Stream Image = new MemoryStream();

        public ShaftDrawingCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be assigned before painting gives any output; the control does not repaint by
        /// itself when this is set.
        /// </summary>
        public DataModel DataModel { get; set; }

        /// <summary>
        /// Renders off-screen at the control's current Width and Height through the same path as
        /// OnPaint, then encodes the result as BMP into Image.
        /// </summary>
        public void GetPictrue()
        {
            Bitmap bmp = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(bmp);
            GenerateGraphics(g);
            bmp.Save(Image, ImageFormat.Bmp);
            g.Dispose();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            GenerateGraphics(e.Graphics);
        }

        private void GenerateGraphics(Graphics g)
        {
            if (DataModel == null)
            {
                return;
            }
            // The sorted copy is used only to choose which elements get diameter labels; DrawShaft
            // still draws in the model's own element order.
            var shafts = DataModel.Elements.ToList();
            shafts.Sort((t1, t2) => t1.Length.CompareTo(t2.Length));
            DrawShaft(g, DataModel, Width, Height, shafts);
        }

        /// <summary>
        /// Fills a triangular head 12 px long and 6 px wide with its tip at p2, pointing away from
        /// p1; callers draw the stem themselves. Example: p1=(100,50), p2=(60,50) gives d=40,
        /// lengths negated to -28 and -40, atan 0, so the tip is (60,50) and the base corners are 3
        /// px above and below (72,50).
        /// </summary>
        private void DrawArrow(Graphics g, Pen pen, Brush brush, PointF p1, PointF p2)
        {
            float arrowSmall = p2.X > p1.X ? 3 : -3;
            float arrowLarge = (float)Math.Sqrt(Math.Pow(p2.X - p1.X, 2) + Math.Pow(p2.Y - p1.Y, 2)) - 12;
            float arrowTotal = arrowLarge + 12;
            float arrowLength = (float)Math.Sqrt(Math.Pow(arrowLarge, 2) + Math.Pow(arrowSmall, 2));
            // Math.Atan only returns angles in (-π/2, π/2), so arrows pointing left are handled by
            // negating the lengths, which mirrors the points through p1.
            if (arrowSmall < 0)
            {
                arrowLarge = -arrowLarge;
                arrowLength = -arrowLength;
                arrowTotal = -arrowTotal;
            }

            float atan = (float)Math.Atan((p2.Y - p1.Y) / (p2.X - p1.X));
            // With equal X the division above yields an infinite or NaN angle, so it is replaced.
            // Because arrowSmall is -3 here, the lengths are negated, and -π/2 puts the tip below
            // p1 when p2 is below.
            if (DoubleHelper.AreEqual(p2.X, p1.X))
            {
                if (p2.Y >= p1.Y)
                {
                    atan = (float)(-Math.PI / 2);
                }
                else
                {
                    atan = (float)(Math.PI / 2);
                }
            }
            // Half-angle of the head, added and subtracted from the direction to reach the two
            // base corners.
            float arrowAngel = (float)Math.Atan(Math.Abs(arrowSmall) / arrowLarge);
            var pBigEnd = new PointF(p1.X + arrowTotal * (float)Math.Cos(atan), p1.Y + arrowTotal * (float)Math.Sin(atan));
            var pArrowL = new PointF(p1.X + arrowLength * (float)Math.Cos(atan + arrowAngel), p1.Y + arrowLength * (float)Math.Sin(atan + arrowAngel));
            var pArrowR = new PointF(p1.X + arrowLength * (float)Math.Cos(atan - arrowAngel), p1.Y + arrowLength * (float)Math.Sin(atan - arrowAngel));
            PointF[] arrow = new PointF[3];
            arrow[0] = pBigEnd;
            arrow[1] = pArrowL;
            arrow[2] = pArrowR;
            g.FillPolygon(brush, arrow);
        }

        /// <summary>
        /// top5 must be sorted by ascending Length. All horizontal positions come from the running
        /// sum of scaled element lengths, so the elements are assumed to be contiguous in model
        /// order.
        /// </summary>
        public void DrawShaft(Graphics g, DataModel dataModel, int width, int height, List<Shaft> top5)
        {
            if (dataModel == null)
            {
                return;
            }
            g.FillRectangle(Brushes.White, new RectangleF(0, 0, width, height));
            Pen penLgr = new Pen(Color.LightGray, 2);
            Pen penLgrDash = new Pen(Color.LightGray, 2) { DashStyle = DashStyle.Dash };
            Pen penLgrDashDot = new Pen(Color.LightGray, 2) { DashStyle = DashStyle.DashDotDot };
            Pen penBlkArrow = new Pen(Color.Black);
            Pen penBlk = new Pen(Color.Black, 4);
            // Example: height 442 and MaxShaftDiameter 0.5 give h2h = 442 / 0.6 ≈ 736.7, so the
            // thickest element fills about 83% of the height. arrowH is then about 184 and
            // interval about 92, and both are used as pixel offsets.
            double h2w = width / dataModel.TotalLength;
            double h2h = height / (dataModel.MaxShaftDiameter * 1.2f);
            double arrowH = h2h / 4;
            double interval = h2h / 8;
            // fts is the running left edge of the current element. prevX, prevP, prevFlange and
            // prevBrng carry the previous link of each dimension chain across iterations.
            float fts = 0;
            int flangeCount = 0;
            Shaft prevFlange = null;
            float prevX = 0;
            int brngCount = 0;
            Bearing prevBrng = null;
            float prevP = 0;
            bool isPpSegment = false;
            foreach (Shaft shaft in dataModel.Elements)
            {
                #region Shaft rectangle
                // shaftY is the top edge that centres the element vertically. shaftX holds the
                // scaled outer diameter and serves as the rectangle height.
                float shaftY = 0.5f * (height - (float)(double)shaft.DiameterOuterAft * (float)h2h);
                float shaftW = (float)(double)shaft.Length * (float)h2w;
                float shaftX = (float)(double)shaft.DiameterOuterAft * (float)h2h;
                g.DrawRectangle(penLgr, fts, shaftY, shaftW, shaftX);
                float x0 = fts;
                float x1 = fts + (float)(double)shaft.Length * (float)h2w;
                float y0 = 0.5f * height - 0.5f * (float)(double)shaft.DiameterInner * (float)h2h;
                float y1 = y0 + (float)(double)shaft.DiameterInner * (float)h2h;
                if (shaft.DiameterInner.Amount > 0)
                {
                    g.DrawLine(penLgrDash, x0, y0, x1, y0);
                    g.DrawLine(penLgrDash, x0, y1, x1, y1);
                }
                #endregion

                #region Shaft diameter
                int pp = (int)(x0 + 0.5f * (x1 - x0));
                // Labels an element when there are at most five elements, or when it is at least
                // as long as the fifth-longest one. Ties at that length can label more than five.
                if (top5.Count > 5 && shaft.Length >= top5[top5.Count - 5].Length
                    || top5.Count <= 5)
                {
                    DrawArrow(g, penBlkArrow, Brushes.Black, new Point(pp, (int)(shaftY - interval)), new Point(pp, (int)shaftY));
                    g.DrawLine(penBlkArrow, pp, (int)shaftY, pp, (int)(shaftY - arrowH));
                    DrawArrow(g, penBlkArrow, Brushes.Black, new Point(pp, (int)(shaftY + shaftX + interval)), new Point(pp, (int)(shaftY + shaftX)));
                    g.DrawLine(penBlkArrow, pp, (int)(shaftY + shaftX + arrowH), pp, (int)(shaftY + shaftX));
                    // Text is drawn at the origin after a translate and a -90° rotation, so it
                    // reads upward beside the stem. ResetTransform clears this before the next
                    // drawing.
                    g.TranslateTransform((int)(pp - interval), (int)(shaftY + shaftX + arrowH + 0.5 * interval));
                    g.RotateTransform(-90);
                    g.DrawString("ø " + UnitSettingMgr.GetDisplayString(shaft.DiameterOuterAft, "Length (small)", true, false), Font, Brushes.Black, 0, 0);
                    g.RotateTransform(90);
                    g.ResetTransform();
                }
                #endregion

                if (shaft is Flange)
                {
                    flangeCount++;
                    #region Show flange pos
                    // The first flange is dimensioned from x=0 to its right edge and labelled with
                    // its absolute PositionFwd. Later flanges span from the previous flange edge
                    // and show the PositionFwd difference.
                    if (flangeCount == 1)
                    {
                        DrawArrow(g, penBlkArrow, Brushes.Black, new Point((int)(interval), (int)(2 * interval)), new Point(0, (int)(2 * interval)));
                        g.DrawLine(penBlkArrow, 0, (int)(2 * interval - 10), 0, (int)(2 * interval + 10));
                        g.DrawString(UnitSettingMgr.GetDisplayString(shaft.PositionFwd, "Length (large)", true, false), Font, Brushes.Black, (int)(0.5 * x1 - interval), (int)(interval));
                        g.DrawLine(penBlkArrow, 0, (int)(2 * interval), x1, (int)(2 * interval));
                    }
                    else
                    {
                        DrawArrow(g, penBlkArrow, Brushes.Black, new Point((int)(prevX + 0.5 * interval), (int)(2 * interval)), new Point((int)prevX, (int)(2 * interval)));
                        g.DrawLine(penBlkArrow, prevX, (int)(2 * interval - 10), prevX, (int)(2 * interval + 10));
                        g.DrawString(UnitSettingMgr.GetDisplayString(shaft.PositionFwd - prevFlange.PositionFwd, "Length (large)", true, false), Font, Brushes.Black, (int)(prevX + 0.5 * (x1 - prevX)), (int)(interval));
                        g.DrawLine(penBlkArrow, prevX, (int)(2 * interval), x1, (int)(2 * interval));
                    }
                    DrawArrow(g, penBlkArrow, Brushes.Black, new Point((int)(x1 - 0.5 * interval), (int)(2 * interval)), new Point((int)x1, (int)(2 * interval)));
                    prevFlange = shaft;
                    prevX = x1;
                    #endregion
                }

                #region PP Propeller position
                // A propeller element starts the bottom chain at its right edge. This happens only
                // when bearings exist, and isPpSegment is never cleared afterwards.
                if (shaft.Propeller != null && dataModel.Bearings.Count > 0)
                {
                    isPpSegment = true;
                    DrawArrow(g, penBlkArrow, Brushes.Black, new Point((int)(x1 + interval), (int)(height - 2 * interval)), new Point((int)x1, (int)(height - 2 * interval)));
                    g.DrawLine(penBlkArrow, x1, (int)(height - 2 * interval - 10), (int)x1, (int)(height - 2 * interval + 10));
                    prevP = x1;
                }
                #endregion
                // A bearing belongs to this element when its Position matches PositionFwd after
                // rounding to three decimals. Only the first match is drawn, at the element's
                // right edge x1.
                var brng = dataModel.Bearings.FirstOrDefault(b => DoubleHelper.AreEqual(Math.Round(b.Position.Amount - shaft.PositionFwd.Amount, 3), 0));
                if (brng != null)
                {
                    brngCount++;
                    #region Bearing extension
                    // Thick bars just above and below the outer contour show the bearing
                    // extension, centred on x1 and scaled horizontally.
                    float extensionW = (float)(double)brng.Extension * (float)h2w;
                    g.DrawLine(
                    penBlk,
                    (int)(x1 - 0.5 * extensionW),
                    (int)(shaftY - 2),
                    (int)(x1 + 0.5 * extensionW),
                    (int)(shaftY - 2));
                    g.DrawLine(
                        penBlk,
                        (int)(x1 - 0.5 * extensionW),
                        (int)(shaftY + shaftX + 3),
                        (int)(x1 + 0.5 * extensionW),
                        (int)(shaftY + shaftX + 3));
                    DrawArrow(g, penBlkArrow, Brushes.Black, new Point((int)x1, (int)(shaftY + shaftX + interval)), new Point((int)x1, (int)(shaftY + shaftX)));
                    g.DrawLine(penBlkArrow, x1, (int)(shaftY + shaftX + arrowH), x1, (int)(shaftY + shaftX));
                    g.TranslateTransform((int)(x1 - interval), (int)(shaftY + shaftX + arrowH + 0.5 * interval));
                    g.RotateTransform(-90);
                    // Descriptions longer than 10 characters are replaced by the bearing Name to
                    // keep the rotated label short.
                    g.DrawString(brng.Description.Length <= 10 ? brng.Description : brng.Name, Font, Brushes.Black, 0, 0);
                    g.RotateTransform(90);
                    g.ResetTransform();

                    g.TranslateTransform((int)x1, (int)(shaftY + shaftX + arrowH + 0.5 * interval));
                    g.RotateTransform(-90);
                    g.DrawString(UnitSettingMgr.GetDisplayString(brng.OffsetVertical, "Length (very small)", true, false), Font, Brushes.Black, 0, 0);
                    g.RotateTransform(90);
                    g.ResetTransform();

                    g.DrawString(UnitSettingMgr.GetDisplayString(brng.Extension, "Length (small)", true, false), Font, Brushes.Black, (int)(x1 - 0.5 * extensionW), (int)(shaftY - interval));

                    // The first bearing is dimensioned only when a propeller came before it; the
                    // span runs from the propeller edge and is labelled with the bearing's
                    // absolute Position. Otherwise it only becomes the chain's starting point.
                    // Later bearings show the Position difference from the previous bearing.
                    if (brngCount == 1)
                    {
                        if (isPpSegment)
                        {
                            g.DrawString(UnitSettingMgr.GetDisplayString(brng.Position, "Length (large)", true, false), Font, Brushes.Black, (int)(prevP + 0.5 * (x1 - prevP) - interval), (int)(height - interval));
                            g.DrawLine(penBlkArrow, prevP, (int)(height - 2 * interval), x1, (int)(height - 2 * interval));
                        }
                    }
                    else
                    {
                        DrawArrow(g, penBlkArrow, Brushes.Black, new Point((int)(prevP + 0.5 * interval), (int)(height - 2 * interval)), new Point((int)prevP, (int)(height - 2 * interval)));
                        g.DrawLine(penBlkArrow, prevP, (int)(height - 2 * interval - 10), prevP, (int)(height - 2 * interval + 10));
                        g.DrawString(UnitSettingMgr.GetDisplayString(brng.Position - prevBrng.Position, "Length (large)", true, false), Font, Brushes.Black, (int)(prevP + 0.5 * (x1 - prevP)), (int)(height - interval));
                        g.DrawLine(penBlkArrow, prevP, (int)(height - 2 * interval), x1, (int)(height - 2 * interval));
                    }
                    // The closing arrowhead is added only when a segment was actually drawn above.
                    if (isPpSegment || brngCount != 1)
                    {
                        DrawArrow(g, penBlkArrow, Brushes.Black, new Point((int)(x1 - 0.5 * interval), (int)(height - 2 * interval)), new Point((int)x1, (int)(height - 2 * interval)));
                    }

                    prevBrng = brng;
                    prevP = x1;
                    #endregion
                }
                // Advances to the next element's left edge; after the loop fts is the total drawn
                // width.
                fts = fts + (float)(double)shaft.Length * (float)h2w;
            }
            // Closing tick at the end of the last flange and, below, at the last bearing, since
            // each segment draws only its starting tick.
            if (prevFlange != null)
            {
                g.DrawLine(penBlkArrow, prevX, (int)(2 * interval - 10), prevX, (int)(2 * interval + 10));
            }
            if (prevBrng != null)
            {
                g.DrawLine(penBlkArrow, prevP, (int)(height - 2 * interval - 10), prevP, (int)(height - 2 * interval + 10));
            }
            // Dash-dot centre line across the full drawn length, painted last so it lies over the
            // shafts.
            g.DrawLine(penLgrDashDot, 0, height * 0.5f, fts, height * 0.5f);
        }

        /// <summary>
        /// Standard designer disposal of the components container before the base UserControl.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: font-based autoscaling and a default size of 923 by 442, which sets the
        /// bitmap size for GetPictrue unless the control is resized.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ShaftDrawingCtrl";
            this.Size = new Size(923, 442);
            this.ResumeLayout(false);
        }
    }
}
