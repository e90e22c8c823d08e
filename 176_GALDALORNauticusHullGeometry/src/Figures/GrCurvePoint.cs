/*
 * Links a draggable 2D point to a 3D point object: the 3D point is shown by two of its
 * coordinates, chosen by the plane of the curve it belongs to, and dragging the figure writes the
 * new position back into those two coordinates. It also takes part in a data-flow graph through an
 * optional entry that receives change notices and references.
 */
using System;
using System.Windows;
using DynamicGeometry;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.DataFlow;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class GrCurvePoint :FreePoint ,  IDataFlowSource, IDataFlowTarget
    {
        private IPointObject _curvePoint;
        private IDataFlowEntry _dataFlowEntry;

        public GrCurvePoint()
        {
        }

        public GrCurvePoint(CurvePoint point)
        {
            CurvePoint = point;
        }

        /// <summary>
        /// Setting the point first takes the plane from its curve, when there is one, and then
        /// recomputes Coordinates; this throws if the plane is none of the six handled ones.
        /// </summary>
        public IPointObject CurvePoint
        {
            get
            {
                return _curvePoint;
            }
            set
            {
                _curvePoint = value;
                var cp = value as CurvePoint;
                if (cp != null && cp.Curve != null)
                {
                    CurvePlane = cp.Curve.Get2DCurvePlane();
                }
                Coordinates = ToPoint2D();
            }
        }
       
        private EnumProjection CurvePlane { get; set; }

        /// <summary>
        /// The source point is updated before the base move, so its coordinates already match when
        /// the figure's own position changes.
        /// </summary>
        public override void MoveToCore(System.Windows.Point newLocation)
        {
            

            MoveSourceCurvePoint2D(newLocation);

            base.MoveToCore(newLocation);
        }

       

        /// <summary>
        /// For example, in an XZ plane the point (1, 2, 3) is shown at (1, 3).
        /// </summary>
        private Point ToPoint2D()
        {
            if (CurvePlane == EnumProjection.YZ || CurvePlane == EnumProjection.NYZ)
            {
                return new Point(_curvePoint.Y, _curvePoint.Z);
            }
            else if (CurvePlane == EnumProjection.XZ || CurvePlane == EnumProjection.NXZ)
            {
                return new Point(_curvePoint.X, _curvePoint.Z);
            }
            else if (CurvePlane == EnumProjection.XY || CurvePlane == EnumProjection.NXY)
            {
                return new Point(_curvePoint.X, _curvePoint.Y);
            }
            else
                throw new Exception("curve plane not implemented");
        }

        /// <summary>
        /// Only a point of type CurvePoint is written, and the third coordinate keeps its value:
        /// moving an XZ point to (5, 3) sets X to 5 and Z to 3 and leaves Y alone.
        /// </summary>
        private void MoveSourceCurvePoint2D(Point topoint)
        {
            var cp = _curvePoint as CurvePoint;
            if (cp != null)
            {
                if (CurvePlane == EnumProjection.YZ || CurvePlane == EnumProjection.NYZ)
                {
                    cp.Y = topoint.X;
                    cp.Z = topoint.Y;
                }
                else if (CurvePlane == EnumProjection.XZ || CurvePlane == EnumProjection.NXZ)
                {
                    cp.X = topoint.X;
                    cp.Z = topoint.Y;
                }
                else if (CurvePlane == EnumProjection.XY || CurvePlane == EnumProjection.NXY)
                {
                    cp.X = topoint.X;
                    cp.Y = topoint.Y;
                }
                else
                    throw new Exception("curve plane not implemented");
            }
        }


        
        #region IDataFlow

        public IDataFlowEntry DataFlowEntry
        {
            get { return _dataFlowEntry;}
            set { _dataFlowEntry = value; }
        }

        public void NotifyChanged()
        {
            if (DataFlowEntry != null)
            {
                DataFlowEntry.NotifyChanged(this);
            }
        }


        /// <summary>
        /// A reference is recorded only when this point's entry, the source and the source's entry
        /// all exist; otherwise the call does nothing.
        /// </summary>
        public void AddReference(IDataFlowSource source)
        {
            if (DataFlowEntry != null && source != null && source.DataFlowEntry != null)
            {
                DataFlowEntry.AddReference(source);
            }
        }

        public void PerformAction(IDataFlowSource[] sourceArray)
        {
        }

        public virtual void PerformActionOnException(IDataFlowSource[] sourceArray)
        {
        }

        /// <summary>
        /// Overridden with an empty body, so the base class's end-of-move handling does not run for
        /// this point.
        /// </summary>
        public override void OnFinishedMoving()
        {
        }

        #endregion IDataFlow

    }
}
