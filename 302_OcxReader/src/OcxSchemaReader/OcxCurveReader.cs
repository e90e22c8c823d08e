/*
 * Turns contour segment objects into OcxCurve instances. Initialize scans the public fields of
 * each segment by reflection, collects every Curve3D_T found in a non-empty enumerable field, and
 * sorts these into a 2D or a 3D list by their is2D flag. ReadToMultipleCurves then reads the 2D
 * list before the 3D list. Each item is dispatched by its runtime type to a reader created through
 * ReaderFactory, and only curves that end up with content are kept. The two lists are instance
 * state refilled on every call, so concurrent calls on one instance would share them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using OBBEBEX.One.Geometry;
using OCX_Schema.ocx;
using OcxReader.ExtensionMethods;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

using NURBS3D = OcxReader.OcxConceptModel.Nurbs3D;
using Nurbs2D = OcxReader.OcxConceptModel.Nurbs2D;
using PolyLine2D = OcxReader.OcxConceptModel.PolyLine2D;
using PolyLine3D = OcxReader.OcxConceptModel.PolyLine3D;

using Line2D = OcxReader.OcxConceptModel.Line2D;

namespace OcxReader.OcxSchemaReader
{
    public class OcxCurveReader : OcxSchemaReaderBase
    {
        /// <summary>
        /// Holds the Curve3D_T items whose is2D flag is present and true; Initialize replaces this
        /// list and Curve3D on every read.
        /// </summary>
        private List<Curve3D_T> Curve2D { get; set; }

        private List<Curve3D_T> Curve3D { get; set; }

        /// <summary>
        /// The raw objects passed to the latest read; only Initialize iterates them.
        /// </summary>
        private object[] ContourSegments { get; set; }

        protected override string ErrorMessageOcxSchemaObjectType()
        {
            // Returns the namespace-qualified name of Curve3D_T, as given by Type.ToString().
            return typeof(Curve3D_T).ToString();
        }

        protected override string ErrorMessageObjectType()
        {
            // Returns the literal text "Curve3D", which is the property's name, not its contents.
            return nameof(Curve3D);
        }

        /// <summary>
        /// Reads the supplied geometry item segments into a single <see cref="OcxCurve"/> instance.
        /// </summary>
        /// <param name="geometryItem">The geometry item segments (can usually be found in <see cref="HullGeometry_T"/>ContourSegment).</param>
        /// <returns>An <see cref="OcxCurve"/> instance containing all segments from the segment list.</returns>
        public OcxCurve ReadToSingleCurve(params object[] geometryItem)
        {
            var curves = ReadToMultipleCurves(geometryItem);
            // One read curve is returned as is. With more, they become the Segments of a new
            // wrapper: three read curves give one OcxCurve whose Segments holds all three. An
            // empty list never arrives here, because ReadToMultipleCurves throws instead.
            return curves.Count == 1 ? curves.First() : new OcxCurve { Segments = curves };
        }

        /// <summary>
        /// Reads the supplied geometry item segments into a list of <see cref="OcxCurve"/> instances.
        /// </summary>
        /// <param name="geometryItem">The geometry item segments (can usually be found in <see cref="HullGeometry_T"/>ContourSegment).</param>
        /// <returns>A list of <see cref="OcxCurve"/> instances containing all segments from the segment list.</returns>
        public List<OcxCurve> ReadToMultipleCurves(params object[] geometryItem)
        {
            // Must run first, since it resets and fills the two lists that the following reads
            // consume.
            Initialize(geometryItem);
            var curves = new List<OcxCurve>();
            // Both reads always run. Because 2D is read first, 2D curves precede 3D curves in the
            // returned list.
            var read2DCurves = TryToReadCurves(curves, Curve2D, ReadCurve2D);
            var read3DCurves = TryToReadCurves(curves, Curve3D, ReadCurve3D);

            if (read2DCurves || read3DCurves)
            {
                return curves;
            }
            // Reached when both lists are empty, or when every item failed or produced an empty
            // curve.
            throw new ArgumentException("Neither Curve2D nor Curve3D have been successfully read.");
        }

        private bool TryToReadCurves(ICollection<OcxCurve> curves, List<Curve3D_T> curve3D, Func<Curve3D_T, ReadCurveResultContainer> readCurveAction)
        {
            // An empty input list returns false without touching the result list.
            if (!curve3D.Any())
            {
                return false;
            }
            foreach (var curve in curve3D)
            {
                SetItemDescription(curve);

                // Using this extension method resulting in an empty result if an exception is thrown.
                var result = this.InvokeAndHandleExceptions(readCurveAction, curve, ReadCurveResultContainer.Empty());

                if (result.ReadSuccess)
                {
                    curves.Add(result.Curve);
                }
            }
            // Counts the whole shared list, not just this call's additions. If the 2D pass already
            // added curves, the 3D pass returns true even when all its own items fail.
            return curves.Any();
        }
        /// <summary>
        /// Picks a reader by the runtime schema type. Polyline, composite, circle, circum-circle
        /// and ellipse results go through Add, while line, NURBS and arc results go through
        /// AddItem. A type matching no case leaves the curve empty.
        /// </summary>
        private ReadCurveResultContainer ReadCurve3D(Curve3D_T dexCurve3D)
        {
            var curve = new OcxCurve();
            switch (dexCurve3D)
            {
                case PolyLine3D_T polyLine3DT:
                    var points = ReaderFactory.Create<PolyLine3DReader>().ReadToLocal3D(polyLine3DT);
                    curve.Add(CreatePolyLine3D(points));
                    break;

                case Line3D_T line3DT:
                    var line3DReader = ReaderFactory.Create<Line3DReader>();
                    curve.AddItem(line3DReader.ReadToLocal(line3DT));
                    break;

                case NURBS3D_T nurbs3DT:
                    var nurbs3DReader = ReaderFactory.Create<Nurbs3DReader>();
                    curve.AddItem(nurbs3DReader.ReadNurbs3DEntry(nurbs3DT));
                    break;

                case CompositeCurve3D_T compositeCurve3DT:
                    var compositeCurveReader = ReaderFactory.Create<CompositeCurves3DReader>();
                    curve.Add(compositeCurveReader.Read(compositeCurve3DT));
                    break;

                case Circle3D_T circle3DT:
                    var circle3DReader = ReaderFactory.Create<Circle3DReader>();
                    curve.Add(circle3DReader.ReadToLocal(circle3DT));
                    break;

                case CircumCircle3D_T circumCircle3DT:
                    var circumCircle3DReader = ReaderFactory.Create<CircumCircle3DReader>();
                    curve.Add(circumCircle3DReader.ReadToLocal(circumCircle3DT));
                    break;

                case Ellipse3D_T ellipse3DT:
                    var ellipse3DReader = ReaderFactory.Create<Ellipse3DReader>();
                    curve.Add(ellipse3DReader.ReadToLocal(ellipse3DT));
                    break;

                case CircumArc3D_T circumArc3DT:
                    var circumArc3DReader = ReaderFactory.Create<CircumArc3DReader>();
                    curve.AddItem(circumArc3DReader.ReadToLocal(circumArc3DT));
                    break;
            }

            // Attributes are read even when no case matched. This does not change the outcome,
            // which depends only on geometry content.
            ReadAttributes(dexCurve3D, curve);

            // Success means only that the curve holds something, so an unrecognised type reports
            // failure rather than throwing.
            return new ReadCurveResultContainer(!curve.IsEmpty(), curve);
        }

        /// <summary>
        /// Covers the same schema types as ReadCurve3D but uses 2D readers. Polylines and lines are
        /// read into local UV coordinates.
        /// </summary>
        private ReadCurveResultContainer ReadCurve2D(Curve3D_T dexCurve3D)
        {

            var curve = new OcxCurve();
            switch (dexCurve3D)
            {
                case PolyLine3D_T polyLine3DT:
                    var polyLine2DReader = ReaderFactory.Create<PolyLine2DReader>();
                    var points = polyLine2DReader.ReadToLocalUv(polyLine3DT);
                    curve.Add(CreatePolyLine2D(points));
                    break;

                case Line3D_T line3DT:
                    var line2DReader = ReaderFactory.Create<Line2DReader>();
                    curve.AddItem(line2DReader.ReadToLocalUv(line3DT));
                    break;

                case CompositeCurve3D_T compositeCurve3DT:
                    var compositeCurveReader = ReaderFactory.Create<CompositeCurves2DReader>();
                    curve.Add(compositeCurveReader.Read(compositeCurve3DT));
                    break;

                case NURBS3D_T nurbs3DT:
                    var nurbs2DReader = ReaderFactory.Create<Nurbs2DReader>();
                    curve.AddItem(nurbs2DReader.ReadNurbs2DEntry(nurbs3DT));
                    break;

                case CircumArc3D_T circumArc3DT:
                    var circumArc2DReader = ReaderFactory.Create<CircumArc2DReader>();
                    curve.AddItem(circumArc2DReader.ReadToLocal(circumArc3DT));
                    break;

                case Circle3D_T circle3DT:
                    var circle2DReader = ReaderFactory.Create<Circle2DReader>();
                    curve.Add(circle2DReader.ReadToLocal(circle3DT));
                    break;

                case Ellipse3D_T ellipse3DT:
                    var ellipse2DReader = ReaderFactory.Create<Ellipse2DReader>();
                    curve.Add(ellipse2DReader.ReadToLocal(ellipse3DT));
                    break;

                case CircumCircle3D_T circumCircle3DT:
                    var circumCircle2DReader = ReaderFactory.Create<CircumCircle2DReader>();
                    curve.Add(circumCircle2DReader.ReadToLocal(circumCircle3DT));
                    break;
            }

            ReadAttributes(dexCurve3D, curve);

            return new ReadCurveResultContainer(!curve.IsEmpty(), curve);
        }

        private static IEnumerable<PolyLine3D> CreatePolyLine3D(List<Point3D> points)
        {
            // Wraps the whole point list as one polyline inside a one-element list, in the
            // collection form that Add takes.
            return new List<PolyLine3D>
            {
                new PolyLine3D
                {
                    Points3D = points
                }
            };
        }

        private static IEnumerable<PolyLine2D> CreatePolyLine2D(List<Point3D> points)
        {
            // The UV points arrive as Point3D and are stored unchanged as Points2D.
            return new List<PolyLine2D>
            {
                new PolyLine2D
                {
                    Points2D = points
                }
            };
        }

        private void Initialize(object[] geometryItem)
        {
            // Each call starts from fresh lists, so curves from a previous read never carry over.
            ContourSegments = geometryItem;
            Curve2D = new List<Curve3D_T>();
            Curve3D = new List<Curve3D_T>();
            foreach (var item in ContourSegments)
            {
                InitializeSingleContourSegment(item);
            }
        }

        private void InitializeSingleContourSegment(object contourSegment)
        {
            // We need to find the two/three dimensional curves. All curves are stored in some field, we cannot assume what index it will be (as it differs between versions).
            var fields = contourSegment.GetType().GetFields();
            // Only public fields are inspected, not properties. A value that is not IEnumerable
            // becomes null and is dropped, as is an enumerable whose first MoveNext fails. A
            // string field passes as a sequence of chars, but no char is a Curve3D_T, so it adds
            // nothing.
            var fieldValues = fields.Select(x => x.GetValue(contourSegment) as IEnumerable)
                .Where(y => y != null)
                .Where(z => z.GetEnumerator().MoveNext())
                .SelectMany(u => u.Cast<object>().ToArray()) // The reason why .ToArray is added, is because we cannot query while modifying the collection we are querying. (Concurrent modification).
                .ToArray();

            foreach (var item in fieldValues)
            {
                // Items of any other type in those fields are ignored.
                if (item is Curve3D_T dexCurve3D)
                {
                    if (Is2DCurve(dexCurve3D))
                    {
                        Curve2D.Add(dexCurve3D);
                    }
                    else
                    {
                        Curve3D.Add(dexCurve3D);
                    }
                }
            }
        }

        private static bool Is2DCurve(Curve3D_T curve3D)
        {
            // A missing is2D flag counts as 3D, as does a present flag set to false.
            return curve3D.is2D.Exists() && curve3D.is2D.Value;
        }

        /// <summary>
        /// Throws ArgumentException if any element's runtime type differs from the first element's.
        /// On an empty list, First throws InvalidOperationException before the comparison.
        /// </summary>
        private static void AssertSameType<T>(IList<T> curve)
        {
            Type firstItemType = curve.First().GetType();
            if (curve.Any(x => x.GetType() != firstItemType))
            {
                ThrowInvalidArgumentsException();
            }
        }

        private static void ThrowInvalidArgumentsException()
        {
            throw new ArgumentException("Multiple types of curves are not allowed in the same curve definition.");
        }

        /// <summary>
        /// Passes the document container and reader factory to the base class; ReaderFactory
        /// creates every sub-reader used above.
        /// </summary>
        public OcxCurveReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
        }
    }
}
