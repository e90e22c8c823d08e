/*
 * Turns an Aveva contour into lists of CurvePoint objects in world coordinates. The contour is a
 * closed ring of segments, each holding a 2D node and an amplitude vector. Each public reader
 * checks the segment count and then walks the segments, placing points through the shared helpers:
 * Read for general cutouts, ReadTypeD for two-segment shapes and ReadManhole for outlines whose
 * first segment has zero amplitude. Each node or arc midpoint is divided by 1000 into the metres
 * the code comments name, mapped by LocalToWorld and then passed to the symmetry transform with
 * the reflection flag, so the readers need all four constructor values set. Each reader closes its
 * curve by appending a repeat of its first point.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.ImportExport.Tools;

namespace GALDALOR.Commons.ImportExport.Model
{
    public class AvevaCurveReader
    {
        /// <summary>
        /// Segments in input order; each supplies Node2d, a point in the local U/V plane, and
        /// Amplitude2d, whose near-zero or non-zero length decides how the readers build points.
        /// </summary>
        private readonly Contour2dTSegment2d[] _contour;
        private readonly SymmetryTransform _symmetryTransform;
        private readonly bool _makeReflection;

        /// <summary>
        /// Matrix applied to every scaled local point before the symmetry step.
        /// </summary>
        private Matrix3DS LocalToWorld { get; }

        /// <summary>
        /// Leaves every field unset; only GetMockCutoutCurve can run on such an instance, since it
        /// touches no field.
        /// </summary>
        public AvevaCurveReader()
        {
        }

        public AvevaCurveReader(Contour2dTSegment2d[] contour, Matrix3DS localToWorld, bool makeReflection, SymmetryTransform symmetryTransform)
        {
            _contour = contour;
            LocalToWorld = localToWorld;
            _makeReflection = makeReflection;
            _symmetryTransform = symmetryTransform;
        }

        /// <summary>
        /// Picks a tangent angle of 0, 90, 180 or -90 from the signs of the amplitude components. A
        /// non-zero amplitude yields the angle as a fixed AngleIn with AngleOut free at 0. A zero
        /// amplitude borrows the previous segment's amplitude and yields the angle as a fixed
        /// AngleOut with AngleIn free instead.
        /// </summary>
        private static Tuple<double, double, EnumAngleCode, EnumAngleCode> MapSegmentAmplitudeIntoAngle(int index, IReadOnlyList<Contour2dTSegment2d> contour)
        {
            var segmentAmplitude = contour[index].Amplitude2d;
            var isAmplitudeZero = false;
            Contour2dTSegment2dAmplitude2d segmentAmplitudeToUse;

            //special handling for right lobe cutouts: all of the amplitudes are 0 but for the second one

            if ((Math.Abs(segmentAmplitude.U) + Math.Abs(segmentAmplitude.V)) < Tolerance.Snap)
            {
                isAmplitudeZero = true;
                // The index wraps: for index 0 of 4 segments, (0 + 4 - 1) % 4 = 3, the last
                // segment.
                segmentAmplitudeToUse =
                    contour[(index + contour.Count - 1) % contour.Count].Amplitude2d;
            }
            else
            {
                segmentAmplitudeToUse = segmentAmplitude;
            }

            var angle = 0.0;
            // Snap acts as a threshold, so negative and near-zero components share a branch: U =
            // -3, V = 2 gives 0, and U = 2, V = -3 gives 180. A component exactly equal to Snap
            // matches neither branch, and the angle stays 0.
            if (segmentAmplitudeToUse.U < Tolerance.Snap)
            {
                if (segmentAmplitudeToUse.V < Tolerance.Snap)
                {
                    angle = 90;
                }
                else if (segmentAmplitudeToUse.V > Tolerance.Snap)
                {
                    angle = 0;
                }
            }
            else if (segmentAmplitudeToUse.U > Tolerance.Snap)
            {
                if (segmentAmplitudeToUse.V < Tolerance.Snap)
                {
                    angle = 180;
                }
                else if (segmentAmplitudeToUse.V > Tolerance.Snap)
                {
                    angle = -90;
                }
            }

            return !isAmplitudeZero
                ? new Tuple<double, double, EnumAngleCode, EnumAngleCode>(angle, 0, EnumAngleCode.Fixed, EnumAngleCode.Free)
                : new Tuple<double, double, EnumAngleCode, EnumAngleCode>(0, angle, EnumAngleCode.Free, EnumAngleCode.Fixed);
        }

        private double GetAmplitudeLength(Contour2dTSegment2dAmplitude2d amplitude)
        {
            return Math.Sqrt(amplitude.U * amplitude.U + amplitude.V * amplitude.V);
        }

        /// <summary>
        /// Gives one point per segment plus a closing repeat of the first, so 4 segments give 5
        /// points. Each point's angles come from MapSegmentAmplitudeIntoAngle over the possibly
        /// rotated list.
        /// </summary>
        public List<CurvePoint> Read()
        {
            if (_contour.Length < 4 || _contour.Length % 2 != 0)
            {
                throw new ArgumentException("Reading curves having less than 4 points or an odd number of points not implemented");
            }

            var curvePoints = new List<CurvePoint>();

            // Filled with placeholders so the indexed writes below can target every slot; both
            // branches overwrite each slot.
            var listToUse = new List<Contour2dTSegment2d>();

            for (var i = 0; i < _contour.Length; i++)
            {
                listToUse.Add(new Contour2dTSegment2d());
            }

            //adjust for Aveva autopath bug
            if (GetAmplitudeLength(_contour[0].Amplitude2d) < Tolerance.Snap)
            {
                // A zero first amplitude rotates the list right by one: segments A,B,C,D become
                // D,A,B,C, so the last segment leads.
                listToUse[0] = _contour.Last();
                for (var i = 0; i < _contour.Length - 1; i++)
                {
                    listToUse[i + 1] = _contour[i];
                }
            }
            else
            {
                for (var i = 0; i < _contour.Length; i++)
                {
                    listToUse[i] = _contour[i];
                }
            }

            for (var i = 0; i < _contour.Length; i++)
            {
                var point = GetCurvePointWithCoordinates(listToUse, i);

                SetPointAnglesAndAngleCodes(i, point, listToUse);
                curvePoints.Add(point);
            }

            //to add a start and end point!
            var startPoint = GetCurvePointWithCoordinates(listToUse, 0);
            // Rebuilt rather than reused, so the closing point is a separate object with the same
            // coordinates and angles as the first.
            SetPointAnglesAndAngleCodes(0, startPoint, listToUse);

            curvePoints.Add(startPoint);

            return curvePoints;
        }

        /// <summary>
        /// Reads two segments as two arcs: node 1 to node 2 with the first amplitude, then node 2
        /// back to node 1 with the second. The output is node 1, the first arc's midpoint, node 2,
        /// the second arc's midpoint and a copy of node 1, each with both angles fixed.
        /// </summary>
        public List<CurvePoint> ReadTypeD()
        {
            if (_contour.Length != 2)
            {
                throw new ArgumentException("The definition must have 2 entries. The current definition has " +
                                            _contour.Length + " entries.");
            }

            if (_contour.Any(segment => GetAmplitudeLength(segment.Amplitude2d) < Tolerance.Snap))
            {
                throw new ArgumentException("Zero amplitude detected in the cutout definition");
            }

            var curvePoints = new List<CurvePoint>();

            var n1 = _contour[0].Node2d;
            var n2 = _contour[1].Node2d;
            var amplitude = _contour[0].Amplitude2d;
            // End tangents are the amplitude direction plus and minus half the swept angle: with
            // an amplitude angle of 90 and a curvature angle of 60, node 1 gets 120, the midpoint
            // 90 and node 2 60.
            var curvatureAngle = GetCurvatureAngle(n1, n2, amplitude);
            var amplitudeAngleOfFirstPoint = GetAmplitudeAngleWithYAxis(amplitude);
            curvePoints.Add(SetPointWithFixedAngles(GetTransformedPoint(n1),  amplitudeAngleOfFirstPoint + curvatureAngle/2));
            curvePoints.Add(SetPointWithFixedAngles(GetMiddlePointOfCurvature(n2, n1, amplitude), amplitudeAngleOfFirstPoint));
            curvePoints.Add(SetPointWithFixedAngles(GetTransformedPoint(n2), amplitudeAngleOfFirstPoint - curvatureAngle/2));

            amplitude = _contour[1].Amplitude2d;
            var amplitudeAngleOfSecondPoint = GetAmplitudeAngleWithYAxis(amplitude);
            // The arguments are swapped, so this midpoint is built from node 2 plus the second
            // amplitude plus half the chord toward node 1.
            curvePoints.Add(SetPointWithFixedAngles(GetMiddlePointOfCurvature(n1, n2, amplitude), amplitudeAngleOfSecondPoint));
            curvePoints.Add(SetPointCopy(curvePoints.First()));
            return curvePoints;
        }

        /// <summary>
        /// Returns a hard-coded closed outline of 8 points, whose last equals the first, with free
        /// codes set on selected points. It reads no field and applies no transform.
        /// </summary>
        public List<CurvePoint> GetMockCutoutCurve()
        {
            //just an * shape
            var curvePoints = new List<CurvePoint>();
            var point1 = new CurvePoint(new OBBEBEX.One.Geometry.Point3D(5, 5, 0));
            var point2 = new CurvePoint(new OBBEBEX.One.Geometry.Point3D(5, 6, 0));
            point2.AngleInCode = EnumAngleCode.Free;
            var point3 = new CurvePoint(new OBBEBEX.One.Geometry.Point3D(6, 7, 0));
            var point4 = new CurvePoint(new OBBEBEX.One.Geometry.Point3D(7, 6, 0));
            point4.AngleOutCode = EnumAngleCode.Free;
            var point5 = new CurvePoint(new OBBEBEX.One.Geometry.Point3D(7, 3, 0));
            point5.AngleInCode = EnumAngleCode.Free;
            var point6 = new CurvePoint(new OBBEBEX.One.Geometry.Point3D(6, 2, 0));
            var point7 = new CurvePoint(new OBBEBEX.One.Geometry.Point3D(5, 3, 0));
            point7.AngleOutCode = EnumAngleCode.Free;
            var point8 = new CurvePoint(new OBBEBEX.One.Geometry.Point3D(5, 5, 0));
            curvePoints.Add(point1);
            curvePoints.Add(point2);
            curvePoints.Add(point3);
            curvePoints.Add(point4);
            curvePoints.Add(point5);
            curvePoints.Add(point6);
            curvePoints.Add(point7);
            curvePoints.Add(point8);

            return curvePoints;
        }

        /// <summary>
        /// Each zero-amplitude node becomes a point with free angles. Each non-zero segment is an
        /// arc from the previous node: the reader fixes the out angle of the point already added,
        /// then adds the arc midpoint and the current node with a fixed in angle. For amplitudes 0,
        /// a, 0, a over nodes n0..n3, the result is n0, mid, n1, n2, mid, n3 and a copy of n0: 7
        /// points.
        /// </summary>
        public List<CurvePoint> ReadManhole()
        {
            var curvePoints = new List<CurvePoint>();
            if (_contour.Length < 4 || _contour.Length % 2 != 0)
            {
                throw new ArgumentException("Reading curves having less than 4 points or an odd number of points not implemented");
            }

            // This check keeps the null previousNode at index 0 out of the arc branch.
            if (GetAmplitudeLength(_contour[0].Amplitude2d) > Tolerance.Snap)
            {
                throw new NotImplementedException("Not implemented for contour definition starting with a non-zero amplitude");
            }

            for (var i = 0; i < _contour.Count(); i++)
            {
                var currentNode = _contour[i].Node2d;
                var previousNode = i == 0 ? null : _contour[i - 1].Node2d;
                var amplitude = _contour[i].Amplitude2d;
                if (GetAmplitudeLength(_contour[i].Amplitude2d) < Tolerance.Snap)
                {
                    var point = SetPointWithFreeAngles(currentNode);
                    curvePoints.Add(point);
                }
                else
                {
                    //set angles for the arch
                    var curvatureAngle = GetCurvatureAngle(previousNode, currentNode, amplitude);

                    var amplitudeAngleOfFirstPoint = GetAmplitudeAngleWithYAxis(amplitude);

                    // Rewrites the previous point in place: its in side stays as it was, and its
                    // out side becomes fixed at the arc's start tangent.
                    AdjustLastPointForOutAngle(curvePoints, amplitudeAngleOfFirstPoint + curvatureAngle / 2);
                    curvePoints.Add(SetPointWithFixedAngles(GetMiddlePointOfCurvature(currentNode, previousNode, amplitude), amplitudeAngleOfFirstPoint));
                    curvePoints.Add(SetPointWithFixedAngleIn(currentNode, amplitudeAngleOfFirstPoint - curvatureAngle / 2));
                }
            }

            //add duplicate first point
            curvePoints.Add(SetPointCopy(curvePoints.First()));

            return curvePoints;
        }

        /// <summary>
        /// Builds through the copy constructor and also sets all four angle fields explicitly from
        /// the source.
        /// </summary>
        private static CurvePoint SetPointCopy(CurvePoint firstPoint)
        {
            return new CurvePoint(firstPoint)
            {
                AngleOutCode = firstPoint.AngleOutCode,
                AngleInCode = firstPoint.AngleInCode,
                AngleOut = firstPoint.AngleOut,
                AngleIn = firstPoint.AngleIn
            };
        }

        /// <summary>
        /// Divides local U and V by 1000 and maps the result through LocalToWorld. The symmetry
        /// transform may then replace the point through its ref parameter; the casts switch between
        /// the two point types the calls expect.
        /// </summary>
        private OBBEBEX.One.Geometry.Point3D GetTransformedPoint(Contour2dTSegment2dNode2d node)
        {
            //all coordinates in Meters
            var transformedPoint = (Point3DS)LocalToWorld.Transform(new OBBEBEX.One.Geometry.Point3D(node.U / 1000, node.V / 1000));
            _symmetryTransform.TransformDueToSymmetry(ref transformedPoint, _makeReflection);
            return (OBBEBEX.One.Geometry.Point3D)transformedPoint;
        }

        /// <summary>
        /// Used for an arc's end node: the incoming tangent is fixed, and the out side stays free
        /// unless a later arc fixes it.
        /// </summary>
        private CurvePoint SetPointWithFixedAngleIn(Contour2dTSegment2dNode2d node, double angleIn)
        {
            return new CurvePoint(GetTransformedPoint(node))
            {
                AngleInCode = EnumAngleCode.Fixed,
                AngleOutCode = EnumAngleCode.Free,
                AngleIn = angleIn
            };
        }

        /// <summary>
        /// Both sides get the same fixed angle, so the curve passes the point with a single
        /// tangent.
        /// </summary>
        private static CurvePoint SetPointWithFixedAngles(OBBEBEX.One.Geometry.Point3D middlePointOfCurvature, double angleWithYAxis)
        {
            return new CurvePoint(middlePointOfCurvature)
            {
                AngleOutCode = EnumAngleCode.Fixed,
                AngleInCode = EnumAngleCode.Fixed,
                AngleOut = angleWithYAxis,
                AngleIn = angleWithYAxis
            };
        }

        /// <summary>
        /// Returns the chord midpoint offset by the amplitude. From previous (0,0) to node (100,0)
        /// with amplitude (0,20), the local point is (50,20), or (0.05, 0.02) before the transform.
        /// </summary>
        [SuppressMessage("ReSharper", "PossiblyImpureMethodCallOnReadonlyVariable")]
        private OBBEBEX.One.Geometry.Point3D GetMiddlePointOfCurvature(Contour2dTSegment2dNode2d node, Contour2dTSegment2dNode2d previousNode, Contour2dTSegment2dAmplitude2d amplitude)
        {
            //all coordinates in Meters
            var vectorBetweenTwoNodes = new OBBEBEX.One.Geometry.Vector(node.U - previousNode.U, node.V - previousNode.V);

            var middlePointOfCurvature = new OBBEBEX.One.Geometry.Point3D((previousNode.U + amplitude.U + 0.5 * vectorBetweenTwoNodes.X) / 1000,
                                         (previousNode.V + amplitude.V + 0.5 * vectorBetweenTwoNodes.Y) / 1000);

            var transformedPoint = (Point3DS)LocalToWorld.Transform(middlePointOfCurvature);
            _symmetryTransform.TransformDueToSymmetry(ref transformedPoint, _makeReflection);
            return (OBBEBEX.One.Geometry.Point3D)transformedPoint;
        }

        private static void AdjustLastPointForOutAngle(List<CurvePoint> points, double angleOut)
        {
            points.Last().AngleOutCode = EnumAngleCode.Fixed;
            points.Last().AngleOut = angleOut;
        }

        /// <summary>
        /// Measures from the V axis toward U in degrees: (U,V) = (0,1) gives 0, (1,0) gives 90 and
        /// (0,-1) gives 180.
        /// </summary>
        private static double GetAmplitudeAngleWithYAxis(Contour2dTSegment2dAmplitude2d amplitude)
        {
            return Math.Atan2(amplitude.U, amplitude.V) / Math.PI * 180;
        }

        /// <summary>
        /// Works on the raw local coordinates. The center comes from the two nodes and the
        /// amplitude, and the angle it spans between them is converted from radians to degrees.
        /// </summary>
        private static double GetCurvatureAngle(Contour2dTSegment2dNode2d previousNode, Contour2dTSegment2dNode2d node, Contour2dTSegment2dAmplitude2d amplitude)
        {
            var initialPointVector = new OBBEBEX.One.Geometry.Vector(previousNode.U, previousNode.V);
            var endPointVector = new OBBEBEX.One.Geometry.Vector(node.U, node.V);
            var amplitudeVector = new OBBEBEX.One.Geometry.Vector(amplitude.U, amplitude.V);
            var center = OcxImport.OcxGeometryConverter.Tools.CircularGeometryHelper.GetCenterPoint(initialPointVector, endPointVector, amplitudeVector);

            return OcxImport.OcxGeometryConverter.Tools.CircularGeometryHelper.GetAngleBetweenPointsInRadians(new OBBEBEX.One.Geometry.Vector(center.X, center.Y), initialPointVector, endPointVector) / Math.PI * 180;
        }

        private CurvePoint SetPointWithFreeAngles(Contour2dTSegment2dNode2d node)
        {
            return new CurvePoint(GetTransformedPoint(node))
            {
                AngleInCode = EnumAngleCode.Free,
                AngleOutCode = EnumAngleCode.Free,
            };
        }

        /// <summary>
        /// The intermediate CurvePoint only carries the matrix result. The returned point is new
        /// and holds just the symmetry-transformed coordinates; SetPointAnglesAndAngleCodes sets
        /// its angles afterwards.
        /// </summary>
        private CurvePoint GetCurvePointWithCoordinates(IReadOnlyList<Contour2dTSegment2d> contour, int i)
        {
            var node = contour[i].Node2d;

            //all coordinates in Meters
            var point = new CurvePoint { Point3D = LocalToWorld.Transform(new OBBEBEX.One.Geometry.Point3D(node.U / 1000, node.V / 1000)) };

            var transformedPoint = (Point3DS)point.Point3D;
            _symmetryTransform.TransformDueToSymmetry(ref transformedPoint, _makeReflection);
            return new CurvePoint((OBBEBEX.One.Geometry.Point3D)transformedPoint);
        }

        /// <summary>
        /// Copies the tuple in order: Item1 to AngleIn, Item2 to AngleOut, and Item3 and Item4 to
        /// the matching codes.
        /// </summary>
        private static void SetPointAnglesAndAngleCodes(int i, CurvePoint point, IReadOnlyList<Contour2dTSegment2d> contour)
        {
            var mappedSegmentAngles = MapSegmentAmplitudeIntoAngle(i, contour);
            point.AngleIn = mappedSegmentAngles.Item1;
            point.AngleOut = mappedSegmentAngles.Item2;
            point.AngleInCode = mappedSegmentAngles.Item3;
            point.AngleOutCode = mappedSegmentAngles.Item4;
        }
    }
}
