/*
 * Draws bearing load diagrams for a set of bearings, five to a row, under a headline and above a
 * legend. Each diagram shows the load direction on a circle, followed by a table of offsets,
 * clearance, angle, force and pressure. SetResultantBearingForce copies the caller's parallel
 * arrays and fixes GraphicWidth and GraphicHeight. Painting of the control and of its inner panel
 * goes through GenerateGraphics, which calls DrawHeadline, then DrawCoordination once per bearing,
 * then DrawParameterExplanation. GetPicture renders the same drawing into a bitmap and saves it as
 * BMP into Image, so it needs SetResultantBearingForce first, while the graphic size is still
 * zero.
 */
using GALDALOR.Brix.Rules;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ShaftAlignment.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
	using DoubleHelper = GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver.DoubleHelper;
	public class ResultantBearingForceChartCtrl : UserControl
	{
		/// <summary>
		/// These nine arrays are parallel: index i of each describes the same bearing.
		/// GenerateGraphics loops over the length of _id and indexes the others, so each must be at
		/// least that long.
		/// </summary>
		private double[] _floadVertical;
		private double[] _floadHorizontal;
		private double[] _resultantPressure;
		private double[] _offsetVertical;
		private double[] _offsetHorizontal;
		private double[] _clearance;
		private string[] _description;

		private int[] _id;
		private int[] _ocIndex;

		/// <summary>
		/// Each GetPicture call replaces this with a new MemoryStream. The stream's position is
		/// left where Bitmap.Save finished writing.
		/// </summary>
		public Stream Image;

		/// <summary>
		/// Set in the constructor to 100 scaled units + Diameter + 2 * RadiusExtension + 200 scaled
		/// units. Taking Diameter 100 and RadiusExtension 15 as unscaled, a row is 100 + 100 + 30 +
		/// 200 = 430. This covers the title, the circle with its axes, and the eight-line value
		/// table.
		/// </summary>
		private int ChartRowHeight;
		private int LeftStartPosition = ControlHelper.GetScaledValue(30);
		/// <summary>
		/// RightPad0 and RightPad1 are x offsets from a diagram's left edge for the colon and the
		/// value columns of its table. RightPad2 is the description column of the legend.
		/// </summary>
		private int RightPad0 = ControlHelper.GetScaledValue(20);
		private int RightPad1 = ControlHelper.GetScaledValue(40);
		private int RightPad2 = ControlHelper.GetScaledValue(60);
		private int Diameter = ControlHelper.GetScaledValue(100);
		private int RadiusExtension = ControlHelper.GetScaledValue(15);
		/// <summary>
		/// Set to 9 font heights in SetResultantBearingForce. The legend's six lines, starting one
		/// 1.2-height interval down, end at 7.2 font heights, which fits inside this.
		/// </summary>
		private int ParameterExplanationHeight;
		/// <summary>
		/// Top of the first diagram row. SetResultantBearingForce resets it, and DrawHeadline
		/// enlarges it when the note line is shown. Because DrawHeadline runs before the row loop,
		/// the same paint already uses the larger value.
		/// </summary>
		private int HeadlineHeight;

		/// <summary>
		/// Bearing i goes to row i / 5 and column i % 5.
		/// </summary>
		private const int bearingsPerRow = 5;
		private IContainer components;
		private Panel panel1;

		public ResultantBearingForceChartCtrl()
		{
			InitializeComponent();
			// ChartRowHeight depends on Diameter and RadiusExtension, which field initializers
			// have already set by the time the constructor body runs.
			ChartRowHeight = ControlHelper.GetScaledValue(100) + Diameter + (2 * RadiusExtension) + ControlHelper.GetScaledValue(200);
		}

		public DataModel DataModel { get; set; }

		public int GraphicHeight { get; private set; }
		public int GraphicWidth { get; private set; }

		/// <summary>
		/// None of the arrays may be null, because Clone is called on each. The copies leave the
		/// control unaffected by later changes to the caller's arrays.
		/// </summary>
		public void SetResultantBearingForce(
            int[] id, string[] description, double[] offsetVertical, double[] offsetHorizontal, double[] clearance, 
            double[] floadVertical, double[] floadHorizontal, double[] resultantPressure, int[] ocIndex)
		{
			_id = (int[])id.Clone();
			_description = (string[])description.Clone();
			_offsetVertical = (double[])offsetVertical.Clone();
			_offsetHorizontal = (double[])offsetHorizontal.Clone();
			_clearance = (double[])clearance.Clone();
			_floadVertical = (double[])floadVertical.Clone();
			_floadHorizontal = (double[])floadHorizontal.Clone();
			_resultantPressure = (double[])resultantPressure.Clone();
			_ocIndex = (int[])ocIndex.Clone();

			HeadlineHeight = ControlHelper.GetScaledValue(100);
			// Font height is read here, so a later font change does not resize the legend area
			// until this method runs again.
			ParameterExplanationHeight = 9 * Font.Height;

			GraphicWidth = ControlHelper.GetScaledValue(820);
			// Row count is (count - 1) / 5 + 1. For 7 bearings that is 6 / 5 + 1 = 2 rows. For an
			// empty array, C# integer division gives -1 / 5 = 0, so one row is still reserved.
			GraphicHeight =LeftStartPosition + ChartRowHeight * ((_id.Count() - 1) / bearingsPerRow + 1) + ParameterExplanationHeight;

			// Passing true also invalidates child controls, so panel1 repaints and its Paint
			// handler draws the chart.
			Invalidate(true);
		}

		private void DrawHeadline(Graphics graphics)
		{
			// Collects the distinct operating-condition indexes in the order they first appear.
			List<int> ocIndexList = new List<int>();
			foreach (int idx in _ocIndex)
			{
				if (!ocIndexList.Contains(idx))
				{
					ocIndexList.Add(idx);
				}
			}
			// Appends " ," after each index, and the Substring below removes the final comma.
			// Indexes 1 and 2 give "...condition 1 ,2 ".
			string strToShow = ocIndexList.Aggregate("Bearing loads seen from aftward - operating condition ", (current, idx) => current + idx.ToString() + " ,");
			strToShow = strToShow.Substring(0, strToShow.Length - 1);
			var size = graphics.MeasureString(strToShow, Font);
			// Centers the text horizontally within GraphicWidth.
			var offset = (GraphicWidth - size.Width) / 2;
            graphics.DrawString(strToShow, Font, Brushes.Black, offset, Font.Height + 2);

			if(DataModel != null && DataModel.UseShaftCenterAsBearingVerticalOffsetRef)
			{
                const string NOTE = "NOTE: Shaft center is used as reference point for bearing vertical offset (OffsetVertical)";
                // Makes room for the second headline line by pushing all diagram rows down by 1.2
                // font heights.
                HeadlineHeight = ControlHelper.GetScaledValue(100) + (int)(1.2 * Font.Height);
				size = graphics.MeasureString(NOTE, Font);
				offset = (GraphicWidth - size.Width) / 2;
				graphics.DrawString(NOTE, Font, Brushes.Black, offset, Font.Height * 2 + 2);
			}

			// Index 0 is read below, so an empty array returns here.
			if (_ocIndex.Length == 0) return;
			var firstIdx = _ocIndex[0];
			foreach (var idx in _ocIndex)
			{
				if (idx == firstIdx) continue;
                // Drawn in red at the same height as the headline, one third across the control's
                // current Width rather than GraphicWidth. The return that follows means it is
                // drawn once, at the first index that differs from the first.
                graphics.DrawString("Warning: Bearing loads seen from aftward cannot be shown correctly in multiple operating conditions.", Font, Brushes.Red, Width / 3, Font.Height + 2);
				return;
			}
		}

		/// <summary>
		/// Lays out one bearing in a square of side Diameter + 2 * RadiusExtension at (left, top).
		/// The title sits 50 scaled units above, and the axes extend RadiusExtension past the
		/// circle on each side. The table below starts 5 * RadiusExtension under the circle's
		/// bottom edge.
		/// </summary>
		private void DrawCoordination(Graphics graphics, int top, int left, double fh, double fv, double resultantPressure, string description, double clearance, double offsetHorizontal, double offsetVertical)
		{
			var black = new Pen(Brushes.Black);
			// Title for the bearing
			graphics.DrawString(description, Font, Brushes.Black, left, top - ControlHelper.GetScaledValue(50));

            Rectangle rect = new Rectangle(left + RadiusExtension, top + RadiusExtension, Diameter, Diameter);
            graphics.DrawEllipse(black, rect);
			int centerY = top + RadiusExtension + Diameter / 2;
			int xAxisStartX = left;
			int xAxisEndX = xAxisStartX + Diameter + 2 * RadiusExtension;
			graphics.DrawLine(black, xAxisStartX, centerY, xAxisEndX, centerY);
			int centerX = left + RadiusExtension + Diameter / 2;
			int yAxisStartY = top;
			int yAxisEndY = yAxisStartY + Diameter + 2 * RadiusExtension;
			graphics.DrawLine(black, centerX, yAxisStartY, centerX, yAxisEndY);
			// The guard also keeps forceLength nonzero for the divisions below. With no load, only
			// the circle, axes, zero-sweep arc and table are drawn.
			if (!DoubleHelper.AreEqual(fh, 0.0) || !DoubleHelper.AreEqual(fv, 0.0))
			{
				const double loadDrawingScale = 1.7;
				// The arrow is 0.85 * Diameter long, 1.7 times the radius, so its tail lies
				// outside the circle. For fh = 3, fv = 4 and Diameter 100: forceLength = 5,
				// xLength = 51, yLength = 68. Screen y grows downward, so positive fv places the
				// tail below center.
				double length = Diameter * loadDrawingScale / 2;
				double forceLength = Math.Sqrt(fh * fh + fv * fv);
				double xLength = length * fh / forceLength;
				double yLength = length * fv / forceLength;
				double startx = left + RadiusExtension + Diameter / 2 + xLength;
				double starty = top + RadiusExtension + Diameter / 2 + yLength;
				int endX = left + RadiusExtension + Diameter / 2;
				int endY = top + RadiusExtension + Diameter / 2;
                // The shaft runs from the tail to the center, and the arrowhead is drawn at the
                // tail.
                graphics.DrawLine(black, (int)startx, (int)starty, endX, endY);
				DecorateArrow(graphics, startx, starty, xLength, yLength);
				// When the arrow points left or up, the label is shifted back by its approximate
				// size so it does not overlap the line.
				double forceDrawstartX = xLength >= 0 ? startx : startx - 0.5 * Font.Height;
				double forceDrawstartY = yLength >= 0 ? starty : starty - Font.Height;
                graphics.DrawString("F", Font, Brushes.Black, (float)forceDrawstartX, (float)forceDrawstartY);

				// If fh fv both not zero, draw the components
				if (Math.Abs(fh / fv) >= 0.25 && Math.Abs(fh / fv) <= 4)
				{
					// dx and dy are the parts of the arrow outside the circle. With the numbers
					// above: dx = 51 - 50 * 0.6 = 21 and dy = 68 - 50 * 0.8 = 28. ArrowStart is
					// center + (xLength, yLength) / 1.7, the point where the force line crosses
					// the circle, here center + (30, 40). The component arrows run from there to
					// the tail's x and to the tail's y. They are drawn only when |fh / fv| is
					// between 0.25 and 4.
					double dx = xLength - (Diameter / 2) * fh / forceLength;
					double dy = yLength - (Diameter / 2) * fv / forceLength;
					double ArrowStartX = startx - xLength * (loadDrawingScale - 1) / loadDrawingScale;
					double ArrowStartY = starty - yLength * (loadDrawingScale - 1) / loadDrawingScale;
					if (!DoubleHelper.AreEqual(fh, 0.0))
					{
                        graphics.DrawLine(black, (int)ArrowStartX, (int)ArrowStartY, (int)(ArrowStartX + dx), (int)ArrowStartY);
						DecorateArrow(graphics, ArrowStartX + dx, ArrowStartY, xLength > 0 ? 1 : -1, 0);
					}
					if (!DoubleHelper.AreEqual(fv, 0.0))
					{
						graphics.DrawLine(black, (int)ArrowStartX, (int)ArrowStartY, (int)ArrowStartX, (int)(ArrowStartY + dy));
						DecorateArrow(graphics, ArrowStartX, ArrowStartY + dy, 0, yLength > 0 ? 1 : -1);
					}
					// The Fh label sits near the tail's x at the crossing point's height. The Fv
					// label sits near the crossing point's x at the tail's height.
					double forceHornstartX = xLength >= 0 ? startx : startx - Font.Height;
					double forceHornstartY = ArrowStartY - 0.5 * Font.Height;
					double forceVorstartX = ArrowStartX - 0.5 * Font.Height;
					double forceVorstartY = yLength >= 0 ? starty : starty - Font.Height;

                    graphics.DrawString("Fh", Font, Brushes.Black, (float)forceHornstartX, (float)forceHornstartY);
                    graphics.DrawString("Fv", Font, Brushes.Black, (float)forceVorstartX, (float)forceVorstartY);
				}
				// The Y,Z, C and φ axis labels go on the side of the center opposite to the
				// arrow's horizontal direction.
				double hoscalex = xLength <= 0 ? left + RadiusExtension + Diameter / 2 + 0.2 * Font.Height : left + RadiusExtension + Diameter / 2 - 1.5 * Font.Height;
				int hoscaley = top + RadiusExtension + Diameter / 2 - Font.Height;
                graphics.DrawString("Y,Z", Font, Brushes.Black, (float)hoscalex, hoscaley);

				double voscalex = xLength <= 0 ? left + RadiusExtension + Diameter / 2 + 1.3 * Font.Height : left + RadiusExtension + Diameter / 2 - 2 * Font.Height;
				int voscaley = top + RadiusExtension + Diameter / 2;
                graphics.DrawString("C", Font, Brushes.Black, (float)voscalex, voscaley);

				double zoscalex = xLength <= 0 ? left + RadiusExtension + Diameter / 2 + 0.2 * Font.Height : left + RadiusExtension + Diameter / 2 - 0.8 * Font.Height;
				double zoscaley = top + RadiusExtension + 0.75 * Diameter - 0.5 * Font.Height;
                graphics.DrawString("φ", Font, Brushes.Black, (float)zoscalex, (float)zoscaley);
			}

			// theta is the load angle in degrees, measured from straight down and positive toward
			// +fh, in the range (-180, 180]. fh = 3, fv = 4 gives 36.87. fh = 3, fv = -4 gives 180
			// - 36.87 = 143.13. When fh is zero, theta stays 0 whatever fv is.
			double theta = 0.0;
			if (fh > 0)
			{
				if (fv > 0)
					theta = (Math.Atan(fh / fv) * Angle.Radian).ConvertTo(Angle.Degree);
				else if (fv < 0)
					theta = 180.0 + (Math.Atan(fh / fv) * Angle.Radian).ConvertTo(Angle.Degree);
				else
					theta = 90.0;
			}
			else if (fh < 0)
			{
				if (fv > 0)
					theta = (Math.Atan(fh / fv) * Angle.Radian).ConvertTo(Angle.Degree);
				else if (fv < 0)
					theta = -180.0 + (Math.Atan(fh / fv) * Angle.Radian).ConvertTo(Angle.Degree);
				else
					theta = -90.0;
			}


            // The arc has half the circle's diameter. It starts at 90 degrees, which is straight
            // down because GDI+ angles run clockwise from +x. Its sweep is -theta, so positive
            // theta sweeps toward +x, where a positive fh puts the tail.
            Rectangle smallrect = new Rectangle(left + RadiusExtension + Diameter / 4, top + RadiusExtension + Diameter / 4, Diameter / 2, Diameter / 2);
            graphics.DrawArc(black, smallrect, 90, (float)-theta);

			// Eight table lines at 1.2 font-height spacing. Offsets and clearance are multiplied
			// by 1000 and tagged as millimetres, so they are taken to be in metres. Forces are in
			// newtons and pressure is in pascals. UnitSettingMgr formats each value by its
			// category name.
			double verticalInterval = 1.2 * Font.Height;
            graphics.DrawString("Y", Font, Brushes.Black, left, (float)(top + 5 * RadiusExtension + Diameter + 0 * verticalInterval));
            graphics.DrawString(":", Font, Brushes.Black, left + RightPad0, (float)(top + 5 * RadiusExtension + Diameter + 0 * verticalInterval));
            graphics.DrawString(UnitSettingMgr.GetDisplayString(offsetHorizontal * 1000 * Length.Millimeter, "Length (very small)", false, false).PadRight(20), Font, Brushes.Black, left + RightPad1, (float)(top + 5 * RadiusExtension + Diameter + 0 * verticalInterval));
            graphics.DrawString("Z", Font, Brushes.Black, left, (float)(top + 5 * RadiusExtension + Diameter + 1 * verticalInterval));
            graphics.DrawString(":", Font, Brushes.Black, left + RightPad0, (float)(top + 5 * RadiusExtension + Diameter + 1 * verticalInterval));
            graphics.DrawString(UnitSettingMgr.GetDisplayString(offsetVertical * 1000 * Length.Millimeter, "Length (very small)", false, false).PadRight(20), Font, Brushes.Black, left + RightPad1, (float)(top + 5 * RadiusExtension + Diameter + verticalInterval));
            graphics.DrawString("C", Font, Brushes.Black, left, (float)(top + 5 * RadiusExtension + Diameter + 2 * verticalInterval));
            graphics.DrawString(":", Font, Brushes.Black, left + RightPad0, (float)(top + 5 * RadiusExtension + Diameter + 2 * verticalInterval));
            graphics.DrawString(UnitSettingMgr.GetDisplayString(clearance * 1000 * Length.Millimeter, "Length (very small)", false, false).PadRight(20), Font, Brushes.Black, left + RightPad1, (float)(top + 5 * RadiusExtension + Diameter + 2 * verticalInterval));
            graphics.DrawString("φ", Font, Brushes.Black, left, (float)(top + 5 * RadiusExtension + Diameter + 3 * verticalInterval));
            graphics.DrawString(":", Font, Brushes.Black, left + RightPad0, (float)(top + 5 * RadiusExtension + Diameter + 3 * verticalInterval));
            graphics.DrawString((theta.ToString("F2") + " deg").PadRight(20), Font, Brushes.Black, left + RightPad1, (float)(top + 5 * RadiusExtension + Diameter + 3 * verticalInterval));
            // This is the same magnitude as forceLength, but it is computed here for the zero-load
            // case too, where it gives 0.
            double resultantForce = Math.Sqrt(fh * fh + fv * fv);
            graphics.DrawString("F", Font, Brushes.Black, left, (float)(top + 5 * RadiusExtension + Diameter + 4 * verticalInterval));
            graphics.DrawString(":", Font, Brushes.Black, left + RightPad0, (float)(top + 5 * RadiusExtension + Diameter + 4 * verticalInterval));
            graphics.DrawString(UnitSettingMgr.GetDisplayString(resultantForce * Force.Newton, "Forces and loads", false, false).PadRight(20), Font, Brushes.Black, left + RightPad1, (float)(top + 5 * RadiusExtension + Diameter + 4 * verticalInterval));
            graphics.DrawString("P", Font, Brushes.Black, left, (float)(top + 5 * RadiusExtension + Diameter + 5 * verticalInterval));
            graphics.DrawString(":", Font, Brushes.Black, left + RightPad0, (float)(top + 5 * RadiusExtension + Diameter + 5 * verticalInterval));
            graphics.DrawString(UnitSettingMgr.GetDisplayString(resultantPressure * Pressure.Pa, "Pressure", false, false).PadRight(20), Font, Brushes.Black, left + RightPad1, (float)(top + 5 * RadiusExtension + Diameter + 5 * verticalInterval));
            graphics.DrawString("Fh", Font, Brushes.Black, left, (float)(top + 5 * RadiusExtension + Diameter + 6 * verticalInterval));
            graphics.DrawString(":", Font, Brushes.Black, left + RightPad0, (float)(top + 5 * RadiusExtension + Diameter + 6 * verticalInterval));
            graphics.DrawString(UnitSettingMgr.GetDisplayString(fh * Force.Newton, "Forces and loads", false, false).PadRight(20), Font, Brushes.Black, left + RightPad1, (float)(top + 5 * RadiusExtension + Diameter + 6 * verticalInterval));
            graphics.DrawString("Fv", Font, Brushes.Black, left, (float)(top + 5 * RadiusExtension + Diameter + 7 * verticalInterval));
            graphics.DrawString(":", Font, Brushes.Black, left + RightPad0, (float)(top + 5 * RadiusExtension + Diameter + 7 * verticalInterval));
            graphics.DrawString(UnitSettingMgr.GetDisplayString(fv * Force.Newton, "Forces and loads", false, false).PadRight(20), Font, Brushes.Black, left + RightPad1, (float)(top + 5 * RadiusExtension + Diameter + 7 * verticalInterval));
		}

		/// <summary>
		/// Fills a 45-degree pie wedge of radius 6 whose apex is at (startX, startY) and which
		/// opens opposite to (dx, dy), so it reads as a head pointing along (dx, dy). Only the
		/// signs and ratio of dx and dy matter. Adding 180 for dx &gt; 0 and using Atan directly
		/// for dx &lt; 0 both give the reverse direction, because Atan alone loses the quadrant.
		/// </summary>
		private void DecorateArrow(Graphics graphics, double startX, double startY, double dx, double dy)
		{
			int radius = 6;
			double arrowAngle = 45;
			Rectangle rectangle = new Rectangle((int)startX - radius, (int)startY - radius, 2 * radius, 2 * radius);
			double startAngle;
			if (dx > 0)
			{
				startAngle = Math.Atan(dy / dx) * 180 / Math.PI + 180 - arrowAngle / 2;
			}
			else if (dx < 0)
			{
				startAngle = Math.Atan(dy / dx) * 180 / Math.PI - arrowAngle / 2;
			}
			else
			{
				// A vertical direction has no slope. dy < 0, pointing up, opens the wedge downward
				// around 90 degrees. Otherwise it opens upward around 270 degrees.
				startAngle = dy < 0 ? 90 - arrowAngle / 2 : 270 - arrowAngle / 2;
			}
            graphics.FillPie(Brushes.Black, rectangle, (float)startAngle, (float)arrowAngle);
		}

		private void GenerateGraphics(Graphics graphics, int width, int height)
		{
			// 每张图片的背景涂成白色
            graphics.FillRectangle(Brushes.White, 0, 0, width, height);

			if (_ocIndex != null)
			{
				DrawHeadline(graphics);
				for (int i = 0; i < _id.Count(); i++)
				{
					var rowTop = HeadlineHeight + ChartRowHeight * (i / bearingsPerRow);
					// Each column is 30 scaled units + Diameter + 2 * RadiusExtension wide.
					// Unscaled that is 160, so column 4 starts at 30 + 640 = 670 and ends at 800,
					// inside the 820 GraphicWidth.
					var left = LeftStartPosition + (ControlHelper.GetScaledValue(30) + Diameter + (2 * RadiusExtension)) * (i % bearingsPerRow);
					DrawCoordination(graphics, rowTop, left, _floadHorizontal[i], _floadVertical[i], _resultantPressure[i], _description[i],
						_clearance[i], _offsetHorizontal[i], _offsetVertical[i]);
				}
				DrawParameterExplanation(graphics);
			}

            graphics.DrawString(string.Empty, Font, Brushes.Black, 0, 0);
		}

        private void DrawParameterExplanation(Graphics graphics)
        {
            // Anchored to the bottom of the graphic, so the legend follows the last row whatever
            // the row count.
            var top = GraphicHeight - ParameterExplanationHeight;
            double intervalV = 1.2 * Font.Height;
            //Y
            graphics.DrawString("Y,Z", Font, Brushes.Black, LeftStartPosition, (float)(top + 1 * intervalV));
            graphics.DrawString("Bearing offset in horizontal and vertical", Font, Brushes.Black, LeftStartPosition + RightPad2, (float)(top + 1 * intervalV));
            //C
            graphics.DrawString("C", Font, Brushes.Black, LeftStartPosition, (float)(top + 2 * intervalV));
            graphics.DrawString("Bearing clearance (including bearing wear)", Font, Brushes.Black, LeftStartPosition + RightPad2, (float)(top + 2 * intervalV));
            //φ
            graphics.DrawString("φ", Font, Brushes.Black, LeftStartPosition, (float)(top + 3 * intervalV));
            graphics.DrawString("Reaction point angle", Font, Brushes.Black, LeftStartPosition + RightPad2, (float)(top + 3 * intervalV));
            //F
            graphics.DrawString("F", Font, Brushes.Black, LeftStartPosition, (float)(top + 4 * intervalV));
            graphics.DrawString("Resultant bearing load", Font, Brushes.Black, LeftStartPosition + RightPad2, (float)(top + 4 * intervalV));
            //P
            graphics.DrawString("P", Font, Brushes.Black, LeftStartPosition, (float)(top + 5 * intervalV));
            graphics.DrawString("Resultant bearing pressure", Font, Brushes.Black, LeftStartPosition + RightPad2, (float)(top + 5 * intervalV));
            //Fh
            graphics.DrawString("Fh,Fv", Font, Brushes.Black, LeftStartPosition, (float)(top + 6 * intervalV));
            graphics.DrawString("Bearing load in horizontal and vertical", Font, Brushes.Black, LeftStartPosition + RightPad2, (float)(top + 6 * intervalV));
        }

		/// <summary>
		/// Uses the same GenerateGraphics path as on-screen painting, so the bitmap matches what
		/// the control shows.
		/// </summary>
		public void GetPicture()
		{
			var bitmap = new Bitmap(GraphicWidth, GraphicHeight);
			var bitmapGraphics = Graphics.FromImage(bitmap);
			GenerateGraphics(bitmapGraphics, GraphicWidth, GraphicHeight);
			Image = new MemoryStream();
			bitmap.Save(Image, ImageFormat.Bmp);
			bitmapGraphics.Dispose();
		}

		/// <summary>
		/// Routes to the overload that also serves panel1's Paint event, so both surfaces draw the
		/// chart. base.OnPaint is not called, so the control's own Paint event is not raised.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			OnPaint(this, e);
		}

		private void OnPaint(object sender, PaintEventArgs e)
		{
			// Sizing the panel before the null check keeps it matched to the graphic even when
			// nothing is drawn. With AutoScroll on the control, a graphic taller or wider than the
			// control gets scrollbars.
			panel1.Height = GraphicHeight;
			panel1.Width = GraphicWidth;

			if (_ocIndex == null || _id == null)
			{
				return;
			}
			GenerateGraphics(e.Graphics, GraphicWidth, GraphicHeight);
		}

		protected override void Dispose(bool disposing)
		{
			// components holds designer-created components and is null unless the designer added
			// any.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Compoenet Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(700, 300);
			this.panel1.TabIndex = 1;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			// 
			// ResultantBearingForceChartCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.panel1);
			this.MinimumSize = new System.Drawing.Size(100, 100);
			this.Name = "ResultantBearingForceChartCtrl";
			this.ResumeLayout(false);

		}

		#endregion
	}
}
