/*
 * Reads OCX curve geometry into OcxCurve objects. ReadToMultipleCurves first calls Initialize,
 * which uses reflection over the public fields of each passed segment object to gather every
 * Curve3D_T. Initialize sorts them into the Curve2D or Curve3D list by the is2D attribute.
 * TryToReadCurves then runs each list through ReadCurve2D or ReadCurve3D. Those methods pick a
 * reader from the factory by the concrete schema type and then read the item's attributes. A
 * failing item is logged by the base class and skipped, and an exception is thrown only when
 * neither list adds a curve to the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OCX_Schema.ocx;
using OcxConceptModel.Interfaces;
using OcxConceptModel.OcxConceptModel;
using OcxConceptModel.OcxConceptModel.Methods;
using OcxReader300.Interfaces;
using static OcxReader300.Tools.DescriptionParser;

namespace OcxReader300.OcxSchemaReader
{
    public class OcxCurveReader : OcxSchemaReaderBase
    {
        public OcxCurveReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory)
            : base(dexDocumentContainer, factory)
        {}

        /// <summary>
        /// Holds the Curve3D_T items whose is2D flag is set. Initialize replaces this list on every
        /// call.
        /// </summary>
        private List<Curve3D_T> Curve2D { get; set; }
        /// <summary>
        /// Holds the Curve3D_T items without a true is2D flag, including those with no flag at all.
        /// </summary>
        private List<Curve3D_T> Curve3D { get; set; }
        /// <summary>
        /// Holds the raw objects last passed to ReadToMultipleCurves.
        /// </summary>
        private object[] ContourSegments { get; set; }

        /// <summary>
        /// Replaces the base class placeholder text with the schema type name handled by this
        /// reader.
        /// </summary>
        protected override string ErrorMessageOcxSchemaObjectType()
        {
            return typeof(Curve3D_T).ToString();
        }

        protected override string ErrorMessageObjectType()
        {
            return "Curve3D";
        }

        /// <summary>
        /// ReadToMultipleCurves returns at least one curve or throws, so a list with one curve is
        /// returned as is. Two or more curves become the Segments of a new wrapping OcxCurve.
        /// </summary>
        public OcxCurve ReadToSingleCurve(params object[] geometryItem)
        {
            List<OcxCurve> curves = ReadToMultipleCurves(geometryItem);
            return curves.Count == 1 ? curves.First() : new OcxCurve { Segments = curves };
        }
        public List<OcxCurve> ReadToMultipleCurves(params object[] geometryItem)
        {
            Initialize(geometryItem);

            var curves = new List<OcxCurve>();

            // Both lists are always read, 2D first, into the same result list. TryToReadCurves
            // checks the shared list, so the 3D flag is also true when every 3D item failed after
            // 2D items were added.
            bool curve2DReadSuccess = TryToReadCurves(curves, Curve2D, ReadCurve2D);
            bool curve3DReadSuccess = TryToReadCurves(curves, Curve3D, ReadCurve3D);

            var readSuccess = curve2DReadSuccess || curve3DReadSuccess;

            if (readSuccess)
                return curves;

            // Reached when both lists were empty or every item failed to read.
            throw new ArgumentException("Neither Curve2D nor Curve3D have been successfully read.");
        }
        private bool TryToReadCurves(ICollection<OcxCurve> curves, List<Curve3D_T> curve3D, Func<Curve3D_T, ReadCurveResultContainer> readCurveAction)
        {
            // An empty input list reports false and leaves the shared result untouched.
            if (!curve3D.Any())
                return false;

            foreach (var curve in curve3D)
            {
                // The cast selects the GeometryRepresentation_T overload, which stores a parsed
                // description of the item about to be read.
                SetItemDescription((GeometryRepresentation_T)curve);
                // An exception from the read is logged and replaced by
                // ReadCurveResultContainer.Empty(), so one bad item doesn't stop the rest.
                var resultContainer = InvokeAndHandleExceptions(readCurveAction, curve, ReadCurveResultContainer.Empty());

                if (resultContainer.ReadSuccess)
                    curves.Add(resultContainer.Curve);
            }

            // Checks the whole shared list, not just the items added by this call.
            return curves.Any();
        }


        /// <summary>
        /// Dispatches on the concrete schema type. A type matching no case adds no geometry, so
        /// success then depends only on what ReadAttributes puts into the curve.
        /// </summary>
        private ReadCurveResultContainer ReadCurve3D(Curve3D_T dexCurve3D)
        {
            var curve = new OcxCurve();

            switch (dexCurve3D)
            {
                case PolyLine3D_T polyLine3D:
                    // CreatePolyLine3D wraps the points in a one-element sequence for Add. Single
                    // results below go through AddItem instead.
                    var localPoints = ReaderFactory.Create<PolyLine3DReader>().ReadToLocal3D(polyLine3D);
                    curve.Add(CreatePolyLine3D(localPoints));
                    break;

                case Line3D_T line3D:
                    var line3DReader = ReaderFactory.Create<Line3DReader>();
                    curve.AddItem(line3DReader.ReadToLocal(line3D));
                    break;

                case NURBS3D_T nurb:
                    var nurbsReader = ReaderFactory.Create<Nurbs3DReader>();
                    curve.AddItem(nurbsReader.ReadNurbs3DEntry(nurb));
                    break;

                case CompositeCurve3D_T compositeCurve3D:
                    var curveReader1 = ReaderFactory.Create<CompositeCurves3DReader>();
                    curve.Add(curveReader1.Read(compositeCurve3D));
                    break;

                case Circle3D_T circle3D:
                    var circle3DReader = ReaderFactory.Create<Circle3DReader>();
                    curve.Add(circle3DReader.ReadToLocal(circle3D));
                    break;

                case CircumCircle3D_T circumCircle3D:
                    var circumCircles3DReader = ReaderFactory.Create<CircumCircle3DReader>();
                    curve.Add(circumCircles3DReader.ReadToLocal(circumCircle3D));
                    break;

                case Ellipse3D_T ellipse3D:
                    var ellipse3DReader = ReaderFactory.Create<Ellipse3DReader>();
                    curve.Add(ellipse3DReader.ReadToLocal(ellipse3D));
                    break;

                case CircumArc3D_T circumArc3D:
                    var circumArcReader = ReaderFactory.Create<CircumArc3DReader>();
                    curve.AddItem(circumArcReader.ReadToLocal(circumArc3D));
                    break;
            }

            // Attributes are read after the geometry. ReadAttributes logs and swallows its own
            // exceptions.
            ReadAttributes(dexCurve3D, curve);

            var readSuccess = !curve.IsEmpty();

            return new ReadCurveResultContainer(readSuccess, curve);
        }
        /// <summary>
        /// Covers the same schema types as ReadCurve3D, but with 2D readers that produce local UV
        /// geometry.
        /// </summary>
        private ReadCurveResultContainer ReadCurve2D(Curve3D_T dexCurve3D)
        {
            var curve = new OcxCurve();

            switch (dexCurve3D)
            {
                case PolyLine3D_T polyLine3D:
                    // The UV points come back as Point3D values and are stored as Points2D.
                    var localPoints = ReaderFactory.Create<PolyLine2DReader>().ReadToLocalUv(polyLine3D);
                    curve.Add(CreatePolyLine2D(localPoints));
                    break;
                case Line3D_T line3D:
                    var line2DReader = ReaderFactory.Create<Line2DReader>();
                    curve.AddItem(line2DReader.ReadToLocalUv(line3D));
                    break;
                case CompositeCurve3D_T compositeCurve3D:
                    var curveReader = ReaderFactory.Create<CompositeCurves2DReader>();
                    curve.Add(curveReader.Read(compositeCurve3D));
                    break;
                case NURBS3D_T nurb:
                    var nurb2DReader = ReaderFactory.Create<Nurbs2DReader>();
                    curve.AddItem(nurb2DReader.ReadNurbs2DEntry(nurb));
                    break;
                case CircumArc3D_T circumArc3D:
                    var circumArc2DReader = ReaderFactory.Create<CircumArc2DReader>();
                    curve.AddItem(circumArc2DReader.ReadToLocal(circumArc3D));
                    break;
                case Circle3D_T circle3D:
                    var circle2DReader = ReaderFactory.Create<Circle2DReader>();
                    curve.Add(circle2DReader.ReadToLocal(circle3D));
                    break;
                case Ellipse3D_T ellipse3D:
                    var ellipse2DReader = ReaderFactory.Create<Ellipse2DReader>();
                    curve.Add(ellipse2DReader.ReadToLocal(ellipse3D));
                    break;
                case CircumCircle3D_T circuircle3D:
                    var circumcircle2DReader = ReaderFactory.Create<CircumCircle2DReader>();
                    curve.Add(circumcircle2DReader.ReadToLocal(circuircle3D));
                    break;
            }

            ReadAttributes(dexCurve3D, curve);

            bool readSuccess = !curve.IsEmpty();

            return new ReadCurveResultContainer(readSuccess, curve);
        }

        private static IEnumerable<PolyLine3D> CreatePolyLine3D(List<Point3D> points)
        {
            return new List<PolyLine3D> { new PolyLine3D { Points3D = points } };
        }
        private static IEnumerable<PolyLine2D> CreatePolyLine2D(List<Point3D> points)
        {
            return new List<PolyLine2D> { new PolyLine2D { Points2D = points } };
        }
        /// <summary>
        /// Rebuilds both lists so items from an earlier call are not read again.
        /// </summary>
        private void Initialize(object[] geometryItem)
        {
            ContourSegments = geometryItem;
            Curve2D = new List<Curve3D_T>();
            Curve3D = new List<Curve3D_T>();

            foreach (var contourSegment in ContourSegments)
            {
                InitializeSingleContourSegment(contourSegment);
            }
        }
        private void InitializeSingleContourSegment(object contourSegment)
        {
            // A field whose value is not IEnumerable yields null here. A null segment throws
            // NullReferenceException at GetType.
            var contourEntityTypes = from field in contourSegment.GetType().GetFields()
                select field.GetValue(contourSegment) as System.Collections.IEnumerable;

            // Drops null and empty enumerables. A non-empty string field passes this filter, but
            // its chars are not Curve3D_T and are skipped below.
            var entities = from type in contourEntityTypes
                where (type != null) && (type.GetEnumerator().MoveNext())
                select type.Cast<object>().ToArray();

            // Flattens all field collections. Items that are not Curve3D_T are ignored.
            foreach (var contourType in entities.SelectMany(y => y))
            {
                if (contourType is Curve3D_T curve3D)
                {
                    if (Is2DCurve(curve3D))
                        Curve2D.Add(curve3D);
                    else
                        Curve3D.Add(curve3D);
                }
            }
        }
        /// <summary>
        /// A missing is2D attribute classifies the curve as 3D.
        /// </summary>
        private static bool Is2DCurve(Curve3D_T curve3D)
        {
            return curve3D.is2D.Exists() && curve3D.is2D.Value;
        }
        /// <summary>
        /// Throws when any element's runtime type differs from the first one. An empty list makes
        /// First() throw InvalidOperationException.
        /// </summary>
        private static void AssertSameType<T>(IList<T> curve)
        {
            var firstItemType = curve.First().GetType();
            if (curve.Any(x => x.GetType() != firstItemType))
                ThrowInvalidArgumentsException();
        }
        private static void ThrowInvalidArgumentsException()
        {
            throw new ArgumentException($"Multiple types of curves are not allowed in the same curve definition.");
        }
    }
}
