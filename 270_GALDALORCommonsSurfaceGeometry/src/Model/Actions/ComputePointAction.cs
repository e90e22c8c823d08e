/*
 * Computes a point by offsetting a base point by three length parameters, each scaled by C, and
 * takes part in the data flow as both source and target. The constructor registers the object with
 * the global data-flow service when one exists, creates an empty result point and sets C to 1.
 * PerformAction copies the coordinates of the first incoming source that supplies a point into
 * BasePoint, then recomputes Point. X, Y and Z expose that result to other actions.
 */
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.SurfaceGeometry.Model.Actions
{
    public class ComputePointAction : IDataFlowSource, IDataFlowTarget, ICurvePointSource
    {
        private IDataFlowEntry _dataFlowEntry;

        public CurvePoint BasePoint { get; set; }
        public LengthParameter XParam { get; set; }
        public LengthParameter YParam { get; set; }
        public LengthParameter ZParam { get; set; }
        public double C { get; set; }

        public CurvePoint Point { get; set; }

        public ComputePointAction(CurvePoint p, LengthParameter x, LengthParameter y, LengthParameter z)
        {
            if (DataFlowService.Service != null)
                DataFlowService.Service.Register("Geometry", "ComputePointAction", this);
            Point = new CurvePoint();
            BasePoint = p;
            C = 1;

            XParam = x;
            YParam = y;
            ZParam = z;
        }

        public double X { get { return Point.X; } }

        public double Y { get { return Point.Y; } }

        public double Z { get { return Point.Z; } }

        [XmlIgnore]
        public IDataFlowEntry DataFlowEntry
        {
            get { return _dataFlowEntry; }
            set { _dataFlowEntry = value; }
        }

        public void NotifyChanged()
        {
            // Requires DataFlowEntry to be assigned, because unlike AddReference there is no null
            // check here.
            DataFlowEntry.NotifyChanged(this);
        }

        public void AddReference(IDataFlowSource source)
        {
            if (DataFlowEntry != null)
                DataFlowEntry.AddReference(source);
        }

        public void PerformAction(IDataFlowSource[] sourceArray)
        {
            foreach (IDataFlowSource s in sourceArray)
            {
                // Sources that do not supply a point are skipped, so their order in the array
                // matters only among point sources.
                ICurvePointSource p = s as ICurvePointSource;
                if (p != null)
                {
                    BasePoint.X = p.X;
                    BasePoint.Y = p.Y;
                    BasePoint.Z = p.Z;
                    // Only the first point source is used; if none is found, the previous
                    // BasePoint coordinates are kept.
                    break;
                }
            }
            // Offsets are taken in meters; for example, base X 2, C 1 and an XParam of 0.5 m give
            // Point.X 2.5.
            Point.X = BasePoint.X + C * XParam.Value.ValueInMeter;
            Point.Y = BasePoint.Y + C * YParam.Value.ValueInMeter;
            Point.Z = BasePoint.Z + C * ZParam.Value.ValueInMeter;

        }
    }
}
