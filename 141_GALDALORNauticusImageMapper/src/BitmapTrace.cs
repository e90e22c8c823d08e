/*
 * Finds the outline of the same-coloured area around a clicked pixel and returns it as a list of
 * pixel points, or paints it red on a copy of the image. The colour under the click defines the
 * region, and BitmapBgra32.CheckPixel matches it within its tolerance. FindBoundaryBgra32 scans
 * right from the click, row by row, to the first pixel that does not match, then walks along the
 * region's edge one neighbour at a time. TraceBoundaryPoints uses a winding-angle test to check
 * that the outline encloses the click. When it does not, it restarts from the far right of that
 * outline on the click's row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GALDALOR.Nauticus.ImageMapper
{
    public class BitmapTrace
    {
        //  boundary color detection tolerance
        private static byte[] m_Tolerance = { 15, 15, 15, 15 };

        #region stuffs

        /// <summary>
        /// Paints the traced outline red on a Bgra32 copy of the image and returns that copy; an
        /// empty outline leaves the copy unchanged.
        /// </summary>
        internal static BitmapSource TraceBoundary(BitmapSource source, Point point)
        {
            BitmapBgra32 bmp = new BitmapBgra32(source);


            List<Point> pts = TraceBoundaryPoints(bmp, point);
            foreach (var pt in pts)
            {
                bmp.SetPixel(pt.X, pt.Y, Colors.Red);

            }
            return bmp.ResultSource();

        }

        public static List<Point> TraceBoundaryPoints(BitmapSource source, Point point) => TraceBoundaryPoints(new BitmapBgra32(source), point);


        private static List<Point> TraceBoundaryPoints(BitmapBgra32 bmp, Point point)
        {
            // The click's own colour defines the region, so every pixel within the tolerance of it
            // counts as inside.
            Color backColor = bmp.GetPixel(point.X, point.Y);

            int cnt = 10;  //  How many tries

            // The first trace can land on an island of another colour inside the region; that
            // island's outline does not enclose the click, so the loop moves past it and traces
            // again.
            List<Point> boundary = FindBoundaryBgra32(bmp, point, backColor);
            while (IsPointInsidePolygon(boundary, point) == false)
            {
                // The island's rightmost boundary pixel on the click's row lies past the island,
                // so the next scan starts beyond it. A negative X means no such point exists, e.g.
                // when the scan found nothing.
                Point p = FindRightMostPointOnY(boundary, point);
                if (p.X < 0)
                    return new List<Point>();

                boundary = FindBoundaryBgra32(bmp, p, backColor);

                // Each retrace lowers cnt from 10; when it drops below zero, on the eleventh
                // retrace, the search gives up with an empty list.
                if (--cnt < 0)
                    return new List<Point>();

            }
            return boundary;
        }


        /// <summary>
        /// will find right most locating in y index
        /// </summary>
        private static Point FindRightMostPointOnY(List<Point> points, Point point)
        {
            // Rows are compared as truncated integers, and only points strictly to the right of
            // the click are kept.
            List<Point> pts = points.FindAll(p => (int)p.Y == (int)point.Y && p.X > point.X);
            if (pts.Count > 0)
            {
                double x = pts.Max(p => p.X);
                if (x > point.X)
                {
                    return new Point { X = x, Y = point.Y };
                }

            }
            // (-1, -1) is the not-found result, which TraceBoundaryPoints detects through its
            // negative X.
            return new Point { X = -1, Y = -1 };



        }

        private static List<Point> FindBoundaryBgra32(BitmapBgra32 bmp, Point pt, Color backColor)
        {
            List<Point> boundaryPixels = new List<Point>();
            int i;
            int x = (int)pt.X; int y = (int)pt.Y;
            // Raster scan that moves right and wraps to the start of the next row at the right
            // edge; if it runs off the bottom without a mismatch, the list stays empty.
            while (y < bmp.Height && bmp.CheckPixel(x, y, backColor) == true)  // check backcolor 
            {
                x++;
                if (x == bmp.Width)
                {
                    x = 0;
                    y = y + 1;
                }
            }

            if (y < bmp.Height)
            {
                #region initialize
                // The stop point is the pixel above the first non-matching pixel. The walk starts
                // at the pixel scanned just before it, which is inside the region.
                int y0 = y - 1; int x0 = x;
                // When the mismatch is in column 0, the pixel scanned just before it is the last
                // one of the previous row; e.g. with Width 100, a mismatch at (0, 7) starts the
                // walk at (99, 6).
                if (x == 0) { x = bmp.Width; y = y - 1; }
                x = x - 1; boundaryPixels.Add(new Point(x, y));

                int dx = 0;
                int dy = 1;

                // The walk ends on reaching the stop point or after 500000 points, which bounds
                // the loop if the outline never closes.
                while ((x != x0 || y != y0) && boundaryPixels.Count < 500000)
                {
                    i = 8;
                    // Turns the probe clockwise on screen, from top left (-1,-1) to top (0,-1),
                    // top right (1,-1), right (1,0) and so on, until it points at a region pixel;
                    // it throws after more than a full turn with none found.
                    while (IsRegionPixel(bmp, x + dx, y + dy, backColor) == false)  // check backcolor
                    {
                        if (dx == -1 && dy == -1)
                        {
                            dx++;
                        }
                        else if (dx == 0 && dy == -1)
                        { dx++; }
                        else if (dx == 1 && dy == -1)
                        { dy++; }
                        else if (dx == 1 && dy == 0)
                        { dy++; }
                        else if (dx == 1 && dy == 1)
                        { dx--; }
                        else if (dx == 0 && dy == 1)
                        { dx--; }
                        else if (dx == -1 && dy == 1)
                        { dy--; }
                        else if (dx == -1 && dy == 0)
                        { dy--; }

                        // Neighbours outside the image count as not matching the region colour.
                        if (i-- < 0)
                            throw new Exception("Boundary not found.");
                    }
                    i = 8;
                    // Then turns the probe the other way, anticlockwise on screen, e.g. right
                    // (1,0) to top right (1,-1), until it points at a pixel outside the region or
                    // outside the image.
                    while (IsRegionPixel(bmp, x + dx, y + dy, backColor) == true)
                    {
                        if (dx == -1 && dy == -1)  // top left to top
                        {
                            dy++;
                        }
                        else if (dx == 0 && dy == -1)  // top to top right
                        {
                            dx--;
                        }
                        else if (dx == 1 && dy == -1)  // top right to right
                        {
                            dx--;
                        }
                        else if (dx == 1 && dy == 0)  // right to bottom right
                        {
                            dy--;
                        }
                        else if (dx == 1 && dy == 1)   // bottom right to bottom 
                        {
                            dy--;
                        }
                        else if (dx == 0 && dy == 1)   // bottom to bottom left
                        {
                            dx++;
                        }
                        else if (dx == -1 && dy == 1)  // bottom left to left
                        {
                            dx++;
                        }
                        else if (dx == -1 && dy == 0)  // left to top left
                        {
                            dy++;
                        }
                        if (i-- < 0)
                            throw new Exception("Boundary not found.");
                    }



                    // One clockwise step back from that outside pixel gives the last region
                    // neighbour seen, which becomes the next boundary pixel; this keeps the
                    // outside on the same side of the walk.
                    if (dx == -1 && dy == -1)
                    {
                        dx++;
                    }
                    else if (dx == 0 && dy == -1)
                    { dx++; }
                    else if (dx == 1 && dy == -1)
                    { dy++; }
                    else if (dx == 1 && dy == 0)
                    { dy++; }
                    else if (dx == 1 && dy == 1)
                    { dx--; }
                    else if (dx == 0 && dy == 1)
                    { dx--; }
                    else if (dx == -1 && dy == 1)
                    { dy--; }
                    else if (dx == -1 && dy == 0)
                    { dy--; }


                    x = x + dx; y = y + dy;  // move to next.


                    // Reaching the first boundary pixel again means the outline has closed, so
                    // that pixel is not added a second time.
                    if (new Point(x, y) == boundaryPixels[0])  // already passed point
                        break;
                    boundaryPixels.Add(new Point(x, y));



                }
                #endregion
            }
            return boundaryPixels;
        }


        /// <summary>
        /// Pixels outside the image count as not in the region, so where the region touches the
        /// image edge the walk follows that edge.
        /// </summary>
        private static bool IsRegionPixel(BitmapBgra32 bmp, int x, int y, Color backColor)
        {
            return x >= 0 && y >= 0 && x < bmp.Width && y < bmp.Height && bmp.CheckPixel(x, y, backColor);
        }

        /// <summary>
        /// Winding test that sums the signed angle each edge subtends at p. An outline around p
        /// adds up to about ±2π and one beside it to about 0, so π is the cut-off.
        /// </summary>
        private static bool IsPointInsidePolygon(List<Point> polygon, Point p)
        {
            if (polygon.Count < 3) return false;

            double totalAngle = 0;

            Point counterClockWisePnt = new Point();
            Point clockWisePnt = new Point();

            for (int i = 0, l = polygon.Count - 1; i < l; i++)
            {
                // get the angle between the point and the
                // two points making up the edge
                counterClockWisePnt.Y = polygon[i].Y - p.Y;
                counterClockWisePnt.X = polygon[i].X - p.X;
                clockWisePnt.Y = polygon[(i + 1) % l].Y - p.Y;
                clockWisePnt.X = polygon[(i + 1) % l].X - p.X;

                // The arguments are passed Y before X, which mirrors every angle and flips the
                // sign of the total; the absolute value taken below gives the same result.
                double angle = Angle2D(
                    counterClockWisePnt.Y,
                    counterClockWisePnt.X,
                    clockWisePnt.Y,
                    clockWisePnt.X);
                totalAngle += angle;


            }

            if (Math.Abs(totalAngle) < Math.PI)
                return false;
            return true;
        }

        /// <summary>
        /// Returns theta2 - theta1 wrapped into the range -π to π, the smaller turn between the two
        /// directions; e.g. going from 170° to -170° gives -340°, which wraps to 20°.
        /// </summary>
        private static double Angle2D(double x1, double y1, double x2, double y2)
        {
            double theta1 = Math.Atan2(y1, x1);
            double theta2 = Math.Atan2(y2, x2);
            double dtheta = theta2 - theta1;
            while (dtheta > Math.PI)
                dtheta -= (Math.PI * 2);
            while (dtheta < -Math.PI)
                dtheta += (Math.PI * 2);

            return dtheta;
        }

        #endregion stuffs
    }

}
