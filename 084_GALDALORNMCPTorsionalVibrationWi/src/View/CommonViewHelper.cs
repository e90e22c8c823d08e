using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.NMCP.TorsionalVibration.Win.View
{
    internal static class CommonViewHelper
    {
        /// <summary>Draws (or, drawn again, erases) the dashed selection band between two screen points.</summary>
        public static void RubberBandRectangle(Point p1, Point p2)
        {
            var rect = Rectangle.FromLTRB(System.Math.Min(p1.X, p2.X), System.Math.Min(p1.Y, p2.Y), System.Math.Max(p1.X, p2.X), System.Math.Max(p1.Y, p2.Y));
            ControlPaint.DrawReversibleFrame(rect, Color.Black, FrameStyle.Dashed);
        }
    }
}
