/*
 * Draws a side view of a pinion or wheel as a row of stepped segments, one per entry in an
 * ObjectGeometry's Geometry list. Callers set Data or Result, then Object, and optionally Full.
 * OnPaint picks the geometry and scales every segment by one factor so the shape fits the control.
 * Resizing repaints, but the property setters only store values and do not trigger a repaint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.ZALRELIO.GearFaceloadDistribution.Win;


namespace GALDALOR.NMCP.GearFaceloadDistribution.Win
{
   public class ucGeometryImage : UserControl
   {

      public ucGeometryImage()
      {
         // A size change invalidates the control so the drawing is rescaled to the new area.
         this.SizeChanged += new EventHandler(ucGeometryImage_SizeChanged);
      }

      void ucGeometryImage_SizeChanged(object sender, EventArgs e)
      {
         this.Invalidate();
      }

      private Data _data;

      public Data Data
      {
         get { return _data; }
         set { _data = value; }
      }

      private Result _result;

      public Result Result
      {
         get { return _result; }
         set { _result = value; }
      }

      private Object _object;

      public Object Object
      {
         get { return _object; }
         set { _object = value; }
      }


      /// <summary>
      /// When true, the section is drawn symmetric about the axis. When false, only the half below
      /// the centre line is drawn.
      /// </summary>
      private bool _full = true;

      public bool Full
      {
         get { return _full; }
         set { _full = value; }
      }

      protected override void OnPaint(PaintEventArgs e)
      {
         //White background
         e.Graphics.FillRectangle(Brushes.White, e.ClipRectangle);

         //Surrounding rectangle
         e.Graphics.DrawRectangle(Pens.Black, 0, 0, Width - 1, Height - 1);

         // Data takes precedence over Result. With neither set, only the frame is painted.
         ObjectGeometry og =
            _data != null ? (_object == Object.Pinion ? _data.PinionGeometry : _data.WheelGeometry)
            : _result != null ? (_object == Object.Pinion ? _result.Data.PinionGeometry : _result.Data.WheelGeometry)
            : null;

         if (og == null)
            return;

         // len is the total axial length and maxOuter the largest outer diameter, which sets the
         // vertical scale.
         double len = 0;
         double maxOuter = 0;
         foreach (Geometry gi in og.Geometry)
         {
            len += gi.Length;
            maxOuter = gi.Outer > maxOuter ? gi.Outer : maxOuter;
         }

         // This guard prevents division by zero in the scale factors.
         if (len > 0 && maxOuter > 0)
         {
            double x = 0;
            double y = Height / 2;
            double w = 0.9 * Height;
            double xScale = 0.9 * Width / len;
            double yScale = w / maxOuter;

            // A single scale keeps the proportions. For example, with Width 400, Height 200, len
            // 200 and maxOuter 50, xScale is 1.8 and yScale is 3.6, so scale is 1.8 and the
            // 360-pixel drawing starts at x = 20.
            double scale = Math.Min(xScale, yScale);

            // Center horizontally
            x = (Width - len * scale) / 2;

            // Draw the profiles
            Color cp = Color.DarkGray;
            HatchBrush hbm = new HatchBrush(HatchStyle.BackwardDiagonal, cp, Color.White);
            HatchBrush hbp = new HatchBrush(HatchStyle.ForwardDiagonal, cp, Color.White);

            SolidBrush sb = new SolidBrush(cp);
            Pen p = new Pen(Color.Black, 1f);
            p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

            Pen pp = new Pen(Color.Black, 1f);
            pp.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;


            int i = 0;
            Rectangle rect = new Rectangle();
            // Each segment starts where the previous one ended, so the segments abut along the
            // axis.
            foreach (Geometry gi in og.Geometry)
            {
               rect.X = (int)x;
               rect.Width = (int)(gi.Length * scale);
               rect.Y = (int)(_full ? y - gi.Outer * scale / 2 : y);
               rect.Height = (int)(_full ? gi.Outer * scale : gi.Outer * scale / 2);
               e.Graphics.FillRectangle(sb, rect);
               // A positive Inner draws dotted bore lines. The upper line is drawn only in full
               // mode.
               if (gi.Inner > 0)
               {
                  if (_full)
                  {
                     e.Graphics.DrawLine(p, (float)x, (float)(y - gi.Inner * scale / 2), (float)(x + gi.Length * scale), (float)(y - gi.Inner * scale / 2));
                  }
                  e.Graphics.DrawLine(p, (float)x, (float)(y + gi.Inner * scale / 2), (float)(x + gi.Length * scale), (float)(y + gi.Inner * scale / 2));
               }
               x += gi.Length * scale;
               i++;
            }

            // Outlines go in a second pass so that later fills do not cover edges shared with
            // earlier segments.
            x = (Width - len * scale) / 2;
            foreach (Geometry gi in og.Geometry)
            {
               rect.X = (int)x;
               rect.Width = (int)(gi.Length * scale);
               rect.Y = (int)(_full ? y - gi.Outer * scale / 2 : y);
               rect.Height = (int)(_full ? gi.Outer * scale : gi.Outer * scale / 2);

               e.Graphics.DrawRectangle(Pens.Black, rect);
               x += gi.Length * scale;
            }

            x = (Width - len * scale) / 2;
            // A dash-dot centre line spans the whole scaled length.
            e.Graphics.DrawLine(pp, (float)x, (float)y, (float)(x + len * scale), (float)y);
         }
      }
   }
}
