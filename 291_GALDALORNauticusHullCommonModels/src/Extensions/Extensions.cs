using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using System;
using System.Collections.Generic;
using System.Linq;
using INCsisModel = GALDALOR.Nauticus.Hull.CsisModel.Interfaces;
using MCrossSection = GALDALOR.Nauticus.Hull.CrossSection.MCrossSection;
using MPoint = GALDALOR.Nauticus.Hull.CrossSection.MPoint;
using MSegmentedObject = GALDALOR.Nauticus.Hull.CrossSection.MSegmentedObject;
using Point3D = OBBEBEX.One.Geometry.Point3D;

namespace GALDALOR.Nauticus.Hull.CommonModels.Extensions
{
    public static class Extensions
    {
        const double RADIUS_TOLERANCE = 0.05; // minimum size on circles [meter]

        public static bool AlmostEqual(this double d1, double d2)
        {
            return Math.Abs(d1 - d2) < 1e-6;
        }

        /// <summary>
        /// Replaces PANEL completely. Metres become millimetres, geometry X maps to LX Y and
        /// geometry Y maps to LX Z. Panels with no segments are skipped, and the first curve point
        /// of each panel becomes its NODE.
        /// </summary>
        public static void AddPanels(this Section2DLX xCrossSection, Intersection2D geometry)
        {
            // Add new panles
            List<Section2DLXPANEL> lxPanels = new List<Section2DLXPANEL>();

            foreach (var geomPanel in geometry.Panels)
            {
                if (geomPanel.Segments.Count == 0)
                    continue;
                var lxPanel = new Section2DLXPANEL
                {
                    Name = geomPanel.Name,
                    ExternalName = geomPanel.SurfaceName,
                    BENDEFF = 100,
                    SHEAREFF = 100,
                    SHAPE = new Section2DLXPANELSHAPE()
                    {
                        NODE = new Section2DLXPANELSHAPENODE()
                        {
                            // Note: PANEL geometry is always given in meters, while LX input is in mm.
                            Y = geomPanel.Segments[0].CurvePoints.First().X * 1000,	// Note: y and z is intentionally swapped!
                            Z = geomPanel.Segments[0].CurvePoints.First().Y * 1000	// Note: y and z is intentionally swapped!
                        }
                    }
                };

                var points = new List<Section2DLXPANELSHAPESEGMENT>();

                foreach (Segment2D seg in geomPanel.Segments.OfType<Segment2D>())
                {
                    // Check if the segment is actually a straight line or circle segment.
                    double radius;

                    // A straight or circular segment becomes one LX segment to its last point. Any
                    // other segment becomes one LX segment per curve point.
                    if (IsSegmentStraightOrCircle(seg, out radius))
                    {
                        points.Add(new Section2DLXPANELSHAPESEGMENT()
                        {
                            Y = seg.CurvePoints.Last().X * 1000,	// Note: y and z is intentionally swapped!
                            Z = seg.CurvePoints.Last().Y * 1000,	// Note: y and z is intentionally swapped!
                            Position = 0,
                            Girder = 0,
                            Radius = radius * 1000,
                            __SegmentInfo = seg.SegmentInfo
                        });
                    }
                    else
                    {
                        for (int i = 1; i < seg.CurvePoints.Count; i++)
                        {
                            points.Add(new Section2DLXPANELSHAPESEGMENT()
                            {
                                Y = seg.CurvePoints[i].X * 1000,	// Note: y and z is intentionally swapped!
                                Z = seg.CurvePoints[i].Y * 1000,	// Note: y and z is intentionally swapped!
                                Position = 0,
                                Girder = 0,
                                Radius = 1000 * GetRadiusFromTwoPoints(seg.CurvePoints[i - 1], seg.CurvePoints[i]) ?? 0,
                                __SegmentInfo = seg.SegmentInfo
                            });
                        }
                    }
                }

                lxPanel.SHAPE.SEGMENT = points.ToArray();
                lxPanels.Add(lxPanel);
            }
            xCrossSection.PANEL = lxPanels.ToArray();
        }

        private static bool IsSegmentStraightOrCircle(ISegment2D seg, out double radius)
        {
            radius = 0;

            // Curve points are only calculated for bezier curves so statment below is valid.
            if (seg.BezierSegments == null || seg.CurvePoints.Count <= 2) return true;
            var r = GetRadiusOfCircle(seg.CurvePoints);
            radius = r ?? 0;
            return r != null;
        }

        /// <summary>
        /// Calculate the average radius of the given circle formed by all the points given in the list. 
        /// </summary>
        /// <returns>Returns the radius rounded to 3 decinal points</returns>
        private static double? GetRadiusOfCircle(IEnumerable<IPoint2D> points)
        {
            // Zip pairs each point with the next one, so n points give up to n-1 radius estimates.
            // Pairs that return null are dropped.
            var radiusList = points.Zip(points.Skip(1), GetRadiusFromTwoPoints)
                                   .Where(r => r != null)
                                   .Select(r => r.Value)
                                   .ToList();

            if (!radiusList.Any()) return null;
            var averageRadius = radiusList.Average();

            // Is reasonable radius?
            if (Math.Abs(averageRadius) < RADIUS_TOLERANCE) return null;

            // Does all values lie within the markins of error?
            if (radiusList.Any(r => Math.Abs(r - averageRadius) > RADIUS_TOLERANCE)) return null;

            return Math.Round(averageRadius, 3); // 1 mm precision.
        }

        /// <summary>
        /// Calculates the radius between two given points
        /// </summary>
        /// <param name="point1">first point to be used in the radius calculation</param>
        /// <param name="point2">second point to be used in the radius calculation</param>
        /// <returns>radius of the circle defined by the points. null if it is not possible to find radius</returns>
        private static double? GetRadiusFromTwoPoints(IPoint2D point1, IPoint2D point2)
        {
            return GetRadiusFromTwoPoints(point1, point2, RADIUS_TOLERANCE);
        }
        /// <summary>
        /// Calculates the radius between two given points
        /// </summary>
        /// <param name="ipoint1">first point to be used in the radius calculation</param>
        /// <param name="ipoint2">second point to be used in the radius calculation</param>
        /// <param name="radiusTolerance">defines how percise the radius must be calculated, meassured in meters.</param>
        /// <returns>radius of the circle defined by the points. null if it is not possible to find radius</returns>
        private static double? GetRadiusFromTwoPoints(IPoint2D ipoint1, IPoint2D ipoint2, double radiusTolerance)
        {
            Point2D point1 = ipoint1 as Point2D;
            Point2D point2 = ipoint2 as Point2D;
            // Only Point2D carries the normals Nx/Ny that the radius estimate needs. Any other
            // IPoint2D yields null, which callers treat as no radius.
            if (point1 == null || point2 == null) return null; // can't calculate radius without normals

            // With the default tolerance of 0.05 m this is 1 mm. It is used both as the minimum
            // point spacing and as the intersection tolerance.
            double minDist = 0.02 * radiusTolerance;

            // Not possible to calculate intersection point if the two points are to close
            if (point1.DistanceTo(point2) < minDist) return null;

            // Each point's normal is cast up to 15 m, so centres farther away than 15 m are not
            // found.
            Point2D intersectionPoint = GetIntersectionPoint(point1, point2, minDist, 15); // 15 is max radius to be calculated.
            // Normals that do not meet within reach are treated as a straight piece, radius 0,
            // rather than as unknown (null).
            if (intersectionPoint == null) return 0;

            var radius1 = point1.DistanceTo(intersectionPoint);
            var radius2 = point2.DistanceTo(intersectionPoint);

            // The two distances to the centre must agree within the tolerance. Otherwise the two
            // points are not on one circle.
            if (Math.Abs(radius1 - radius2) / 2 > radiusTolerance) return 0; // return radius 0, if the two radii are not close enough, meaning they are not same the circle
            var radius = (radius1 + radius2) / 2;

            if (radius < radiusTolerance || radius > 15) return 0;

            var v1 = new Vector3DS { X = point1.Nx, Y = point1.Ny };
            var v2 = new Vector3DS { X = point2.Nx, Y = point2.Ny };
            // The sign of the cross product of the normals gives the turning direction, so the
            // returned radius is signed.
            var determinant = Vector3D.CrossProduct(v1, v2).Z;

            return Math.Sign(determinant) * radius;
        }

        private static Point2D GetIntersectionPoint(Point2D point1, Point2D point2, double tolerance, double maxRadius)
        {
            Point3D intersection = default;

            if (!Poly3D.IntersectTwoLines2DIterative(GetStraightLine(point1, maxRadius), GetStraightLine(point2, maxRadius), tolerance, EnumProjection.XY, out intersection))
            {
                return null;
            }

            return new Point2D { X = intersection.X, Y = intersection.Y };
        }

        private static StraightLine GetStraightLine(Point2D point, double minLenght)
        {
            return new StraightLine { 
                Start = new Point3D(point.X, point.Y, 0), 
                End = new Point3D(point.X - minLenght * point.Nx, point.Y - minLenght * point.Ny, 0)
            };
        }

        public static void ReduceSegments(this Section2DLX xCrossSection)
        {
            foreach (var panel in xCrossSection.PANEL.Where(panel => panel.SHAPE.SEGMENT != null && panel.SHAPE.SEGMENT.Length >= 2))
            {
                // Add node first in segments to get homgeneous list of nodes
                var segList = new[] { new Section2DLXPANELSHAPESEGMENT() }.Concat(panel.SHAPE.SEGMENT).ToArray();

                // Add node first in points to get homgeneous list of points
                var ptsList = new[] { ToPoint(panel.SHAPE.NODE) }.Concat(panel.SHAPE.SEGMENT.Select(ToPoint)).ToArray();

                var index = ptsList.Count() - 1;

                // Walks backwards, with index as the far end of the run being merged. A removed
                // segment's end point drops out, so the segment at index then spans from point
                // i-1. Only non-removed segments reset index, which keeps ptsList and segList
                // aligned by position.
                for (int i = segList.Length - 2; i >= 1; i--)
                {
                    var currSeg = segList[i];
                    var lastSeg = segList[index];

                    // Both segments count as straight when the absolute radius is under 50 mm. Any real arc
                    // has a radius of at least 50 mm, since arc radii below RADIUS_TOLERANCE (0.05
                    // m) are turned into 0.
                    if (Math.Abs(currSeg.Radius) < 50 && Math.Abs(lastSeg.Radius) < 50)
                    {
                        // A straight run collapses only if every intermediate point stays within
                        // 50 mm of the chord from ptsList[i-1] to ptsList[index]. A point shared
                        // with another panel is kept so that the panels stay connected.
                        if (MaximumPerpendicularDistance(ptsList, i - 1, index) < 50 && !IsPoinUsedByOtherPanels(xCrossSection, ptsList[i], panel))
                        {
                            segList[i] = null;   // Remove segment
                        }
                        else
                            index = i;
                    }
                    else if (Math.Abs(currSeg.Radius - lastSeg.Radius) < 50 && !IsPoinUsedByOtherPanels(xCrossSection, ptsList[i], panel))
                    {
                        // Two arcs whose radii differ by less than 50 mm merge into the later
                        // segment with the mean radius. For example, radii of 3000 and 3040 merge
                        // into 3020.
                        segList[index].Radius = (currSeg.Radius + lastSeg.Radius) / 2;
                        segList[i] = null;   // Remove segment
                    }
                    else
                        index = i;
                }

                panel.SHAPE.SEGMENT = segList.Where(segment => segment != null).ToArray();
            }
        }


        /// <summary>
        /// Calculates the maximum perpendicular distance between line formed by the first and last point and all the intermedites points.
        /// </summary>
        /// <param name="points">all intermediated points</param>
        /// <param name="firstIndex">Index of first point</param>
        /// <param name="lastIndex">Index of last point</param>
        /// <returns>returns max distance</returns>
        private static double MaximumPerpendicularDistance(PointD[] points, int firstIndex, int lastIndex)
        {
            // This needs at least one point strictly between the two indices. With adjacent
            // indices the sequence is empty and Max throws. The guard above avoids this because
            // i-1 < i <= index and index is never i.
            return points.Skip(firstIndex + 1).Take(lastIndex - firstIndex - 1).Max(point => PerpendicularDistance(points[firstIndex], points[lastIndex], point));
        }
        /// <summary>
        /// Calculates the perpendicular distance from the point to line formed by the two points
        /// </summary>
        /// <param name="Point1">First endpoint on the line</param>
        /// <param name="Point2">Second endpoint on the line</param>
        /// <param name="Point">The point, which distance needs to be found</param>
        private static double PerpendicularDistance(PointD Point1, PointD Point2, PointD Point)
        {
            double a = Point1.Dist(Point);
            double b = Point1.Dist(Point2);
            double c = Point2.Dist(Point);
            double p = (a + b + c) / 2;
            // Rounding can make this slightly negative for collinear points, and Sqrt then returns
            // NaN.
            double arealSquered = p * (p - a) * (p - b) * (p - c);
            // Heron's formula gives the triangle area, and area*2/b is the height over base b. For
            // a 3-4-5 triangle, p=6, the area is 6 and the height over 5 is 2.4. If the endpoints
            // coincide, b=0 and the division is undefined.
            return Math.Sqrt(arealSquered) / b * 2;
        }

        /// <summary>
        /// Returns whether or not the given point is used by any panels given in the cross section.
        /// Excluding the given panel
        /// </summary>
        /// <param name="point">point to check</param>
        /// <param name="curPanel">panel to exclude from search</param>
        public static bool IsPoinUsedByOtherPanels(this Section2DLX xCrossSection, PointD point, Section2DLXPANEL curPanel)
        {
            foreach (var panel in xCrossSection.PANEL.Where(panel => panel != curPanel))
            {
                if (point.EqualsPos(ToPoint(panel.SHAPE.NODE)))
                {
                    return true;
                }

                if (panel.SHAPE.SEGMENT.Any(segment => point.EqualsPos(ToPoint(segment))))
                {
                    return true;
                }
            }
            return false;
        }

        public static void RoundToNearestMM(this Section2DLX xCrossSection)
        {
            foreach (var panel in xCrossSection.PANEL)
            {
                panel.SHAPE.NODE.Y = Math.Round(panel.SHAPE.NODE.Y, 0);
                panel.SHAPE.NODE.Z = Math.Round(panel.SHAPE.NODE.Z, 0);

                foreach (var segment in panel.SHAPE.SEGMENT)
                {
                    segment.Y = Math.Round(segment.Y, 0);
                    segment.Z = Math.Round(segment.Z, 0);
                }
            }
        }

        /// <summary>
        /// Any end point of another panel (its node or last segment point) that lies within
        /// snapDistanse of a segment's line is inserted into this panel, or an existing vertex is
        /// moved onto it. End points lists are rebuilt per panel so they reflect moves made for
        /// earlier panels.
        /// </summary>
        public static void SplitOnNearPoints(this Section2DLX xCrossSection, double snapDistanse = 20)
        {
            foreach (var panel in xCrossSection.PANEL)
            {
                //Make list of all end points
                List<PointD> endPoints = new List<PointD>();
                foreach (var p in xCrossSection.PANEL)
                {
                    if (p != panel)
                    {
                        var newPoint = new PointD(p.SHAPE.NODE.Y, p.SHAPE.NODE.Z);
                        if (!endPoints.ContainsPos(newPoint))
                        {
                            endPoints.Add(newPoint);
                        }

                        newPoint = ToPoint(p.SHAPE.SEGMENT[p.SHAPE.SEGMENT.Length - 1]);
                        if (!endPoints.ContainsPos(newPoint))
                        {
                            endPoints.Add(newPoint);
                        }
                    }
                }

                //List of segments to traverse, not the node segments
                var pointsToAdd = new List<KeyValuePair<int, PointD>>();
                var prevPoint = new PointD(panel.SHAPE.NODE.Y, panel.SHAPE.NODE.Z);
                int i = 0;
                foreach (var seg in panel.SHAPE.SEGMENT)
                {
                    PointD segPoint = new PointD(seg.Y, seg.Z);
                    var line = new LineD(prevPoint, segPoint);//Line between the two segment points

                    //Iterate points to find ones that are near
                    foreach (var p in endPoints)
                    {
                        if (Math.Abs(line.GetDistanceFromLine(p)) < snapDistanse
                            && !prevPoint.EqualsPos(p) //Not the start point
                            && !segPoint.EqualsPos(p))//Not the end point
                        {
                            //Check if already added:
                            bool alreadyAdded = false;
                            foreach (var point in pointsToAdd)
                            {
                                if (point.Value.EqualsPos(p))
                                {
                                    alreadyAdded = true;
                                    break;
                                }
                            }

                            //Check if it is already in the segment list
                            for (int j = i + 1; j < panel.SHAPE.SEGMENT.Length; j++)
                            {
                                if (ToPoint(panel.SHAPE.SEGMENT[j]).EqualsPos(p))
                                {
                                    alreadyAdded = true;
                                    break;
                                }
                            }

                            if (!alreadyAdded)
                                pointsToAdd.Add(new KeyValuePair<int, PointD>(i, p));//Seg 0 is first point,not first segment
                        }
                    }

                    i++;
                    prevPoint = segPoint;
                }

                if (pointsToAdd.Count > 0)
                {
                    //Add all points with highest index first, so the lower will not get new indexes
                    for (int j = pointsToAdd.Count - 1; j >= 0; j--)
                    {
                        panel.SHAPE.InsertOrMove(pointsToAdd[j].Value, snapDistanse);
                    }
                }
            }
        }

        /// <summary>
        /// At the first intersection that lies more than minDistFromEndPoints from both ends of the
        /// line, the point is inserted and the whole search restarts. After the split that
        /// intersection sits at a vertex, so the loop ends once no interior crossings remain.
        /// </summary>
        public static void SplitOnIntersections(this Section2DLX xCrossSection, double minDistFromEndPoints = 20)
        {
            //Informations from panels extracted to ILine classes
            Dictionary<Section2DLXPANEL, List<ILine>> panelToLineInfo = new Dictionary<Section2DLXPANEL, List<ILine>>();

            foreach (var panel in xCrossSection.PANEL)
            {
                List<ILine> lines = new List<ILine>();

                PointD prevPoint = new PointD(panel.SHAPE.NODE.Y, panel.SHAPE.NODE.Z);
                foreach (var segment in panel.SHAPE.SEGMENT)
                {
                    var p = new PointD(segment.Y, segment.Z);
                    // Radius 0 is exactly a straight line. Any non-zero radius, including the
                    // sign, is passed on to ArcD.
                    if (segment.Radius == 0)//Line
                    {
                        lines.Add(new LineD(prevPoint, p));
                    }
                    else//Arc
                    {
                        lines.Add(new ArcD(prevPoint, p, segment.Radius));
                    }

                    prevPoint = p;
                }

                panelToLineInfo.Add(panel, lines);
            }

            //Try to find intersections between lines
            foreach (var panel1 in panelToLineInfo.Keys)
            {
                foreach (var panel2 in panelToLineInfo.Keys)
                {
                    if (panel1 != panel2)
                    {
                        foreach (var line1 in panelToLineInfo[panel1])
                        {
                            foreach (var line2 in panelToLineInfo[panel2])
                            {
                                PointD intersectionPoint = null;
                                try
                                {
                                    //Find intersection
                                    intersectionPoint = line1.Intersection(line2);
                                }catch(NotImplementedException)
                                {
                                    // An unsupported line and arc combination only writes a
                                    // warning, and that pair is not split.
                                    Console.WriteLine("Warning: Intersection of {0} and {1} is not supported. Panels might not be connected at intersection.", line1.GetType(), line2.GetType());
                                }

                                if (intersectionPoint != null)
                                {
                                    //Wont split if intersection and node are to close together.
                                    if (line1.P1.Dist(intersectionPoint) > minDistFromEndPoints && line1.P2.Dist(intersectionPoint) > minDistFromEndPoints)
                                    {
                                        // The line index equals the segment index, so the new
                                        // point is inserted just before the segment it splits. It
                                        // takes that segment's radius and attributes.
                                        panel1.SHAPE.Insert(intersectionPoint, panelToLineInfo[panel1].IndexOf(line1));
                                        SplitOnIntersections(xCrossSection, minDistFromEndPoints);//Reset and go over everything again
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check if any given point is present in the shape and otherwise add it to the shape.
        /// </summary>
        public static void InsertOrMove(this Section2DLXPANELSHAPE shape, PointD pt, double snapDistanse)
        {
            for (int i = 0; i < shape.SEGMENT.Length; i++)
            {
                // A point within snapDistanse of an existing vertex moves the vertex onto the
                // point rather than adding a vertex.
                if (ToPoint(shape.SEGMENT[i]).Dist(pt) < snapDistanse)//Check if the point already exists
                {
                    shape.SEGMENT[i].Y = pt.Y;
                    shape.SEGMENT[i].Z = pt.Z;
                    return;
                }
                if (shape.IsPointOnSegmentIndex(pt, i))
                {
                    shape.Insert(pt, i);
                    return;
                }
            }
            // Throws when the point is neither near any vertex nor within snapDistanse of any
            // segment line of this shape.
            throw new Exception("Could not insert or move segment node at " + pt);
        }

        /// <summary>
        /// Check if given point is close to a given segment index.
        /// </summary>
        /// <param name="shape">Shape to check points in.</param>
        /// <param name="pt">Point to check</param>
        /// <param name="index">Segment inde to check. Zero is shape.NODE, one is shape.SEGMENT[0], etc.</param>
        /// <param name="snapDistanse">Max distance before a point is declared close. Default 20 mm.</param>
        /// <returns>True if point is close to the given segment.</returns>
        public static bool IsPointOnSegmentIndex(this Section2DLXPANELSHAPE shape, PointD pt, int index, double snapDistanse = 20)
        {
            if (index < 0 || index >= shape.SEGMENT.Length)
                return false;

            LineD line;
            if (index == 0)
                line = new LineD(ToPoint(shape.NODE), ToPoint(shape.SEGMENT[index]));
            else
                line = new LineD(ToPoint(shape.SEGMENT[index - 1]), ToPoint(shape.SEGMENT[index]));

            // The distance is measured from the infinite line through the endpoints, so points
            // beyond the ends can also count as on it.
            if (Math.Abs(line.GetDistanceFromLine(pt)) < snapDistanse)
                return true;

            return false;
        }

        public static void Insert(this Section2DLXPANELSHAPE shape, PointD pt, int index)
        {
            List<Section2DLXPANELSHAPESEGMENT> list = new List<Section2DLXPANELSHAPESEGMENT>(shape.SEGMENT);
            var oldSeg = shape.SEGMENT[index];
            // The new vertex ends the first half of the split segment, so it copies that segment's
            // radius, position, girder and info.
            list.Insert(index, new Section2DLXPANELSHAPESEGMENT { Y = pt.Y, Z = pt.Z, Radius = oldSeg.Radius, Position = oldSeg.Position, Girder = oldSeg.Girder, __SegmentInfo = oldSeg.__SegmentInfo });
            shape.SEGMENT = list.ToArray();
        }

        public static PointD ToPoint(this Section2DLXPANELSHAPESEGMENT seg)
        {
            return new PointD(seg.Y, seg.Z);
        }

        public static PointD ToPoint(this Section2DLXPANELSHAPENODE nod)
        {
            return new PointD(nod.Y, nod.Z);
        }

        /// <summary>
        /// Get list of all unique node points.
        /// Note: A node point, can be a segment point of another panel, so two edges might join at an edge.
        /// </summary>
        public static List<PointD> Nodes(this Section2DLX xCrossSection)
        {
            List<PointD> nodes = new List<PointD>();

            foreach (var panel in xCrossSection.PANEL)
            {
                PointD newPoint = new PointD(panel.SHAPE.NODE.Y, panel.SHAPE.NODE.Z);
                if (!nodes.ContainsPos(newPoint))
                {
                    nodes.Add(newPoint);
                }

                foreach (var segment in panel.SHAPE.SEGMENT)
                {
                    newPoint = new PointD(segment.Y, segment.Z);
                    if (!nodes.ContainsPos(newPoint))
                    {
                        nodes.Add(newPoint);
                    }
                }
            }

            return nodes;
        }

        public static double DeckHeightCL(this Section2DLX xCrossSection)
        {
            double height = double.MinValue;

            foreach (var panel in xCrossSection.PANEL)
            {
                // Centre line means |Y| below 0.0005 mm, which is effectively exactly 0 once
                // values are rounded to whole mm.
                if (Math.Abs(panel.SHAPE.NODE.Y) < 0.0005)
                {
                    if (panel.SHAPE.NODE.Z > height)
                    {
                        height = panel.SHAPE.NODE.Z;
                    }
                }

                foreach (var segment in panel.SHAPE.SEGMENT)
                {
                    if (Math.Abs(segment.Y) < 0.0005)
                    {
                        if (segment.Z > height)
                        {
                            height = segment.Z;
                        }
                    }
                }
            }

            // If no vertex lies on the centre line, this logs a warning and returns 0.
            if (height == double.MinValue)
            {
                GALDALOR.Nauticus.Hull.CommonModels.Utilities.Log.Warn("GALDALOR.Nauticus.Hull.CommonModels.Extensions.DeckHeightCL: Can't find deck height of cross section.");
                return 0;
            }

            return height;
        }

        public static bool ContainsPos(this List<PointD> list, PointD pt)
        {
            foreach (PointD point in list)
            {
                if (point.EqualsPos(pt))
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsEmpty(this Intersection2D inersection)
        {
            return !inersection.Panels.Any(p => p.Segments.Count > 0);
        }

        public static double MaxAbsY(this Intersection2D inersection)
        {
            double max = 0;
            if (!IsEmpty(inersection))
            {
                // Panels with no segments are skipped, since IsEmpty only guarantees that some
                // panel has segments.
                max = inersection.Panels.Where(p => p.Segments.Count > 0).Max(p => p.Segments.Max(s => s.CurvePoints.Max(cp => Math.Abs(cp.Y))));
            }

            return max;
        }

        internal static double DeckHeightCL(this Intersection2D inersection)
        {
            double height = double.MinValue;

            foreach (var panel in inersection.Panels)
            {
                foreach (ISegment2D segment in ((PanelIntersection)panel).Segments)
                {
                    foreach (var point in segment.CurvePoints)
                    {
                        // Here the units are metres and the centre line is geometry X. Unlike the
                        // LX version, this throws when nothing is found.
                        if (Math.Abs(point.X) < 0.0005)
                        {
                            if (point.Y > height)
                            {
                                height = point.Y;
                            }
                        }
                    }
                }
            }

            if (height == double.MinValue)
            {
                throw new Exception("Can't find deck height.");
            }

            return height;
        }
        internal static double InnerBottomHeightCL(this Intersection2D inersection)
        {
            double height = 0;

            foreach (var panel in inersection.Panels)
            {
                foreach (Segment2D segment in ((PanelIntersection)panel).Segments)
                {
                    if (segment.SegmentInfo.FunctionType == GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionType.INNERBOTT)
                    {
                        foreach (var point in segment.CurvePoints)
                        {
                            // The first inner-bottom point seeds the height, and later centre-line
                            // points override it. A stored height of exactly 0 is treated as unset
                            // and is overwritten again.
                            if ((Math.Abs(point.X) < 0.0005) || (height == 0))
                            {
                                height = point.Y;
                            }
                        }
                    }
                }
            }

            return height;
        }

        /// <summary>
        /// Fix the rounding error in the precision type, by live checking whenever the given curDistance is almost equal to the curLen of the segmentedObject, in wich option it will use the point from (0)
        /// more or less the copy of the curNewPoint in the MSegmentObject with a fix on the endpoint rounding. If repeating orientation is used (0) will be returned incorrectly without this function
        /// </summary>
        /// <param name="curDistSta"></param>
        /// <param name="pt"></param>
        public static int curNewPoint2(this MSegmentedObject mPanel, double curDistSta, ref MPoint pt)
        {
            int i = mPanel.curNewPoint(curDistSta, ref pt);
            // When curNewPoint returns 2 with the distance at or past the end (within TOLERANCE),
            // the point snaps to EndNode and the result becomes 0.
            if (i == 2)
            {
                var totalDist = mPanel.curLen(mPanel.EndNode);
                if (curDistSta >= totalDist - GALDALOR.Nauticus.Hull.CrossSection.MConst.TOLERANCE)
                {
                    if (pt.Y != mPanel.EndNode.Y)
                    {
                        pt.Y = mPanel.EndNode.Y;
                    }
                    if (pt.Z != mPanel.EndNode.Z)
                    {
                        pt.Z = mPanel.EndNode.Z;
                    }
                    i = 0;
                }
            }

            return i;
        }
    }
}
