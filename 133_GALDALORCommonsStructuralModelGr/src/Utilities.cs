using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.StructuralModel.Graphics
{
    /// <summary>
    /// Utilities class
    /// </summary>
    public class Utilities
    {
        #region Fields

        private readonly GrStiffener _grStiffener;

        #endregion

        /// <summary>
        /// Holds the stiffener whose counters NumberBottom and NumberTop are raised by
        /// CreateFineMeshCurvePointList and whose profile data MakeProfileFromMStiffener reads.
        /// </summary>
        public Utilities(GrStiffener grStiffener)
        {
            _grStiffener = grStiffener;
        }

        /// <summary>
        /// Gets a new point with Y-coordinate of the Web Root in the curve point of the stiffener 
        /// </summary>
        /// <param name="pWebRoot">Web Root Point</param>
        /// <param name="mainFrameYValue">Web Root Main Frame Y value</param>
        /// <returns>Point3D</returns>
        public static Point3D GetNewPointWithModifiedYvalue(Point3D pWebRoot, double mainFrameYValue)
        {
            return new Point3D(pWebRoot.X, mainFrameYValue, pWebRoot.Z);
        }

        /// <summary>
        /// Gets the Upper Radius value
        /// </summary>
        /// <param name="mainFrameYValue">Web Root Main Frame Y value</param>
        /// <param name="point">Curve Point</param>
        /// <param name="tbTop">The top value of Stiffener web</param>
        /// <param name="angleUpper">The Upper angle</param>
        /// <returns>Radius value</returns>
        public static double GetUpperRadiusValue(double mainFrameYValue, CurvePoint point, double tbTop, double angleUpper)
        {
            // The first line is horizontal at height tbTop in the (Y, Z) plane, running from
            // mainFrameYValue back one unit in Y.
            var pointA = new Point2D();
            pointA.X = mainFrameYValue;
            pointA.Y = tbTop;

            var pointB = new Point2D { X = mainFrameYValue - 1, Y = tbTop };
            var pointC = new Point2D { X = point.Y, Y = point.Z };
            // The second line leaves the curve point pointing back in Y and down in Z at
            // angleUpper degrees; with angleUpper 0 it is horizontal and parallel to the first
            // line.
            var pointD = new Point2D { X = point.Y - Math.Cos(angleUpper / 180 * Math.PI), Y = point.Z - Math.Sin(angleUpper / 180 * Math.PI) };
            // Parallel lines give a null intersection, so the next line throws when angleUpper is
            // 0 or 180.
            var intersectionPoint = LineIntersectionPoint(pointA, pointB, pointC, pointD);

            // LineIntersectionPoint returns its coordinates swapped, so the intersection's Y holds
            // its horizontal coordinate.
            return mainFrameYValue - intersectionPoint.Y + 1;
        }

        /// <summary>
        /// Gets the Lower Radius value
        /// </summary>
        /// <param name="mainFrameYValue">Web Root Main Frame Y value</param>
        /// <param name="point">Curve Point</param>
        /// <param name="tbBottom">The bottom value of Stiffener web</param>
        /// <param name="angleLower">The Lower angle</param>
        /// <returns>Radius value</returns>
        public double GetLowerRadiusValue(double mainFrameYValue, CurvePoint point, double tbBottom, double angleLower)
        {
            var pointA = new Point2D();
            pointA.X = mainFrameYValue;
            pointA.Y = tbBottom;

            var pointB = new Point2D { X = mainFrameYValue - 1, Y = tbBottom };
            var pointC = new Point2D { X = point.Y, Y = point.Z };
            // Mirrors the upper case except that the line rises in Z, towards the bottom edge of
            // the web.
            var pointD = new Point2D { X = point.Y - Math.Cos(angleLower / 180 * Math.PI), Y = point.Z + Math.Sin(angleLower / 180 * Math.PI) };
            var intersectionPoint = LineIntersectionPoint(pointA, pointB, pointC, pointD);

            return mainFrameYValue - intersectionPoint.Y + 1;
        }

        /// <summary>
        /// Calculate the <see cref="Point2D"/> of intersection between two lines.
        /// If the two given lines are parallel null value will be returned.
        /// </summary>
        /// <param name="pointStart1">Start <see cref="Point2D"/> of first line</param>
        /// <param name="pointEnd1">End <see cref="Point2D"/> of first line</param>
        /// <param name="pointStart2">Start <see cref="Point2D"/> of second line</param>
        /// <param name="pointEnd2">End <see cref="Point2D"/> of second line</param>
        /// <returns>Returns the intersection <see cref="Point2D"/></returns>
        public static Point2D LineIntersectionPoint(Point2D pointStart1, Point2D pointEnd1, Point2D pointStart2, Point2D pointEnd2)
        {
            // Each line is written as A*x + B*y = C; for (0,0) to (1,0) that is A=0, B=-1, C=0.
            var A1 = pointEnd1.Y - pointStart1.Y;
            var B1 = pointStart1.X - pointEnd1.X;
            var C1 = (A1 * pointStart1.X) + (B1 * pointStart1.Y);

            var A2 = pointEnd2.Y - pointStart2.Y;
            var B2 = pointStart2.X - pointEnd2.X;
            var C2 = (A2 * pointStart2.X) + (B2 * pointStart2.Y);

            // Cramer's rule: a determinant below Tolerance.Default means the lines are parallel or
            // one of them has zero length.
            var determ = (A1 * B2) - (A2 * B1);

            if (Math.Abs(determ) < Tolerance.Default)
            {
                return null;
            }

            // Crossing y=0 with x=2 gives A1=0, B1=-1, C1=0 and A2=1, B2=0, C2=2, so determ=1; the
            // coordinates come back swapped, as (0, 2), which the radius methods read.
            return new Point2D { Y = ((B2 * C1) - (B1 * C2)) / determ, X = ((A1 * C2) - (A2 * C1)) / determ };
        }

        /// <summary>
        /// Circles the curve.
        /// </summary>
        /// <param name="zValue">The z value.</param>
        /// <param name="radiusUpper">The radius upper.</param>
        /// <param name="upperCurveStartPoint">The upper curve start point.</param>
        /// <param name="radiusLower">The radius lower.</param>
        /// <param name="lowerCurveStartPoint">The lower curve start point.</param>
        /// <returns>Return the offset of the circle curve at the given z value.</returns>
        public double CircleCurve(double zValue, double radiusUpper, double upperCurveStartPoint, double radiusLower, double lowerCurveStartPoint)
        {
            // Below the lower start the offset is the sag of a circle of radiusLower; diffZ 3 with
            // radius 5 gives 5 - 4 = 1.
            if (zValue < lowerCurveStartPoint)
            {
                var diffZ = lowerCurveStartPoint - zValue;
                return radiusLower - Math.Sqrt((radiusLower * radiusLower) - (diffZ * diffZ));
            }
            // If diffZ exceeds the radius, Math.Sqrt of the negative value returns NaN.
            if (zValue > upperCurveStartPoint)
            {
                var diffZ = zValue - upperCurveStartPoint;
                return radiusUpper - Math.Sqrt((radiusUpper * radiusUpper) - (diffZ * diffZ));
            }
            // Between the two start points the curve is straight, so the offset is zero.
            return 0;
        }

        /// <summary>
        /// Creates the fine mesh curve point list.
        /// </summary>
        /// <param name="curvePointList">The curve point list.</param>
        /// <param name="tbUpper">The tb upper.</param>
        /// <param name="tbLower">The tb lower.</param>
        /// <returns>Return a fine list of curve points</returns>
        public List<CurvePoint> CreateFineMeshCurvePointList(List<CurvePoint> curvePointList, double tbUpper, double tbLower)
        {
            var finerCurvePointList = new List<CurvePoint>();

            // Bands tbLower above the first point and tbUpper below the last point get refined;
            // the list must be non-empty and ordered by Z.
            var tbLowerZValue = curvePointList[0].Z + tbLower;
            var tbUpperZValue = curvePointList.Last().Z - tbUpper;

            for (var counter = 0; counter < curvePointList.Count; counter++)
            {
                // The last point is never refined from below because it has no following
                // neighbour.
                if (curvePointList[counter].Z < tbLowerZValue && counter < curvePointList.Count - 1)
                {
                    var curveList = InterpolateCurveBetweenTwoCurvePoints(curvePointList[counter], curvePointList[counter + 1]);
                    finerCurvePointList.AddRange(curveList);
                    // Each refined segment adds nine points in place of one, so the counter grows
                    // by eight.
                    _grStiffener.NumberBottom = _grStiffener.NumberBottom + curveList.Count - 1;
                }
                else if (curvePointList[counter].Z > tbUpperZValue && counter < curvePointList.Count && counter > 0)
                {
                    var curveList = InterpolateCurveBetweenTwoCurvePoints(curvePointList[counter - 1], curvePointList[counter]);
                    finerCurvePointList.AddRange(curveList.Skip(1));
                    finerCurvePointList.Add(curvePointList[counter]);
                    _grStiffener.NumberTop = _grStiffener.NumberTop + curveList.Count - 1;
                }
                else
                {
                    finerCurvePointList.Add(curvePointList[counter]);
                }
            }
            return finerCurvePointList;
        }

        /// <summary>
        /// Interpolates the curve between two curve points.
        /// </summary>
        /// <param name="curvePoint1">The curve point1.</param>
        /// <param name="curvePoint2">The curve point2.</param>
        /// <returns>Return a interpolated curve between point 1 and 2</returns>
        public List<CurvePoint> InterpolateCurveBetweenTwoCurvePoints(CurvePoint curvePoint1, CurvePoint curvePoint2)
        {
            // Returns curvePoint1 and eight points at tenths 1 to 8; curvePoint2 and the ninth
            // tenth are left out, so callers add the end point themselves.
            var listSideCurveSmallerZValue = new List<CurvePoint> { new CurvePoint(curvePoint1) };

            var dX = (curvePoint2.X - curvePoint1.X) / 10;
            var dY = (curvePoint2.Y - curvePoint1.Y) / 10;
            var dZ = (curvePoint2.Z - curvePoint1.Z) / 10;

            for (var i = 1; i < 9; i++)
            {
                // Copying curvePoint1 keeps its other fields, and only the coordinates are
                // replaced.
                CurvePoint curvePoint = new CurvePoint(curvePoint1) { X = curvePoint1.X + (dX * i), Y = curvePoint1.Y + (dY * i), Z = curvePoint1.Z + (dZ * i) };
                listSideCurveSmallerZValue.Add(curvePoint);
            }

            return listSideCurveSmallerZValue;
        }

        /// <summary>
        /// Add new Vector in Bottom of the list.
        /// </summary>
        /// <param name="directionVectors">The direction vectors.</param>
        /// <returns>List of normals.</returns>
        public List<Vector3D> AddNewVectorInBottomOfList(List<Vector3D> directionVectors)
        {
            // Changes the caller's list in place and returns the same instance; an empty list
            // throws.
            directionVectors.Insert(0, new Vector3D(directionVectors[0].X, directionVectors[0].Y, directionVectors[0].Z));
            return directionVectors;
        }

        /// <summary>
        /// Add new Vector in Top of the list.
        /// </summary>
        /// <param name="directionVectors">The direction vectors.</param>
        /// <returns>List of normals.</returns>
        public List<Vector3D> AddNewVectorInTopOfList(List<Vector3D> directionVectors)
        {
            directionVectors.Add(new Vector3D(directionVectors.Last().X, directionVectors.Last().Y, directionVectors.Last().Z));
            return directionVectors;
        }

        /// <summary>
        /// Makes a list of cartesian points bended for both first and last points in the list
        /// </summary>
        /// <param name="curvePointList">The list of curve points.</param>
        /// <param name="lbUpper">The length of upper bracket.</param>
        /// <param name="angleUpper">The angle of upper bracket.</param>
        /// <param name="lbLower">The length of lower bracket.</param>
        /// <param name="angleLower">The angle of lower bracket.</param>
        /// <param name="webHeight">The Stiffener Web Height.</param>
        /// <returns>List of curve points.</returns>
        public List<CurvePoint> BendFirstAndLastNode(List<CurvePoint> curvePointList, double lbUpper, double angleUpper, double lbLower, double angleLower, double webHeight)
        {
            // Degrees are converted to radians; lbLower 100, webHeight 50 and angleLower 45 leave
            // 50.
            var diffHwByLb1 = lbLower - (webHeight * Math.Tan(angleLower / 180 * Math.PI));

            //If negative lb is larger than hw
            if (diffHwByLb1 < 0)
            {
                // A negative remainder is replaced by the full web height.
                diffHwByLb1 = webHeight;
            }

            // The first point moves in place along the lower bracket direction, down in Z and back
            // in Y.
            curvePointList[0].Y = curvePointList[0].Y - (diffHwByLb1 * Math.Sin(angleLower / 180 * Math.PI));
            curvePointList[0].Z = curvePointList[0].Z - (diffHwByLb1 * Math.Cos(angleLower / 180 * Math.PI));

            // As in the lower case, the remainder is the bracket length less the web-height term.
            var diffHwByLb2 = lbUpper - (webHeight * Math.Tan((angleUpper / 180) * Math.PI));

            //If negative lb is larger than hw
            if (diffHwByLb2 < 0)
            {
                diffHwByLb2 = webHeight;
            }

            // The last point moves up in Z; the caller's points are changed in place.
            curvePointList[^1].Y = curvePointList[^1].Y - (diffHwByLb2 * Math.Sin(angleUpper / 180 * Math.PI));
            curvePointList[^1].Z = curvePointList[^1].Z + (diffHwByLb2 * Math.Cos(angleUpper / 180 * Math.PI));
            return curvePointList;
        }

        /// <summary>
        /// Extend the curve with copies of its first and last points.
        /// </summary>
        /// <param name="curvePointList">The list of curve points.</param>
        /// <returns>List of curve points.</returns>
        public static List<CurvePoint> ExtendedCurvePointList(List<CurvePoint> curvePointList)
        {
            // Only the two end copies are new objects; the inner entries are the caller's own
            // instances.
            var newCurvePointList = new List<CurvePoint> { new CurvePoint(curvePointList[0]) };
            newCurvePointList.AddRange(curvePointList);
            newCurvePointList.Add(new CurvePoint(curvePointList[^1]));

            return newCurvePointList;
        }

        /// <summary>
        /// Logs a list of indices.
        /// </summary>
        /// <param name="indices">List of integers</param>
        public void LogIndices(List<int> indices)
        {
            foreach (var index in indices)
            {
                // Written at error level, so the output appears under ordinary log filtering.
                LogService.ErrorFormat("indicies {0}", index);
            }
        }

        /// <summary>
        /// Logs a list of Vector3D normals
        /// </summary>
        /// <param name="normals"></param>
        public void LogVector3DNormals(List<Vector3D> normals)
        {
            foreach (var normalVector in normals)
            {
                LogService.ErrorFormat("normalVector X {0} Y {1} Z {2}", Math.Round(normalVector.X, 2), Math.Round(normalVector.Y, 2), Math.Round(normalVector.Z, 2));
            }
        }

        /// <summary>
        /// Logs a list of vertices coordinates
        /// </summary>
        /// <param name="vertexList">Point3D</param>
        public void LogVertexList(List<Point3D> vertexList)
        {
            for (var count = 0; count < vertexList.Count; count++)
            {
                var vertex = vertexList[count];
                LogService.ErrorFormat("Vertex{0} = Point({1}m, {2}m, {3}m);", count, Math.Round(vertex.X, 2), Math.Round(vertex.Y, 2), Math.Round(vertex.Z, 2));
            }
        }

        /// <summary>
        /// Gets the profile from <see cref="Stiffener"/> using <see cref="Library.GetProfile"/> method
        /// </summary>
        /// <returns> <see cref="StiffenerProfile"/>.</returns>
        public StiffenerProfile MakeProfileFromMStiffener()
        {
            var mStffnEntry = _grStiffener.Stiffener;

            // Only the first profile property entry is used, so an empty list throws; the empty
            // string is passed as the second identification field.
            var library = Library.GetProfile(new IdentificationData((ProfileType)mStffnEntry.ProfilePropertyEntries[0].Properties.ProfileType,
                                                                    "",
                                                                    mStffnEntry.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMillimeter,
                                                                     mStffnEntry.ProfilePropertyEntries[0].Properties.FlangeBreadth.ValueInMillimeter,
                                                                     mStffnEntry.ProfilePropertyEntries[0].Properties.WebThickness.ValueInMillimeter,
                                                                     mStffnEntry.ProfilePropertyEntries[0].Properties.FlangeThickness.ValueInMillimeter));

            // A forward flange is set at 90 degrees to the web, any other orientation at 270.
            if (mStffnEntry.FlangeOrientationValue == FlangeOrientations.Right)
            {
                library.FlangeToWebAngleInDegrees = 90;
            }
            else
            {
                library.FlangeToWebAngleInDegrees = 270;
            }
            return library;
        }
    }
}
