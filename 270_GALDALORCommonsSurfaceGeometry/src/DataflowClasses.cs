/*
 * Holds small value carriers for surface geometry work: a UV parameter pair with a validity flag,
 * a point list paired with an edge, a point source that reports its changes to the data flow, and
 * a record of two intersection points. Point3DSource wraps one Point3D and calls NotifyChanged
 * after every setter. NotifyChanged forwards only once a DataFlowEntry has been assigned.
 * Intersect3D holds indices that start at -1 and a distance that starts at double.MaxValue until
 * its second constructor fills them.
 */
using System.Collections.Generic;
using GALDALOR.Commons.DataFlow;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service;
using System.Xml.Serialization;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class UVEntry
    {
        public UVEntry(double u, double v)
        {
            U = u;
            V = v;
        }
        /// <summary>
        /// A public field that the constructor does not set, so it starts false until a caller
        /// marks the entry valid.
        /// </summary>
        public bool IsValid;
        public double U { get; set; }
        public double V { get; set; }
    }

    public class EdgePointListEntry
    {
        public EdgePointListEntry(List<Point3D> pList, Edge edge)
        {
            PointList = pList;
            Edge = edge;
        }
        public List<Point3D> PointList { get; set; }

        public Edge Edge { get; set; }
    }

    public class Point3DSource : IDataFlowSource
    {
        /// <summary>
        /// Starts as a fresh point, so X, Y and Z can be read and written before Point is ever
        /// assigned.
        /// </summary>
        private Point3D _p3D = new Point3D();
        private IDataFlowEntry _dataFlowEntry;

        #region INotifyChanged members

        public Point3D Point
        {
            get { return _p3D; }
            set
            {
                _p3D = value;
                // Replacing the whole point sends one notice, where setting X, Y and Z one by one
                // sends three.
                NotifyChanged();
            }
        }

        public double X
        {
            get { return _p3D.X; }
            set
            {
                // Writes into the wrapped point in place, then notifies.
                _p3D.X = value;
                NotifyChanged();
            }
        }

        public double Y
        {
            get { return _p3D.Y; }
            set
            {
                _p3D.Y = value;
                NotifyChanged();
            }
        }

        public double Z
        {
            get { return _p3D.Z; }
            set
            {
                _p3D.Z = value;
                NotifyChanged();
            }
        }
        #endregion

        #region IDataFlowSource Members

        [XmlIgnore]
        public IDataFlowEntry DataFlowEntry
        {
            get { return _dataFlowEntry; }
            set { _dataFlowEntry = value; }
        }

        public void NotifyChanged()
        {
            // Checks the backing field, so changes made before an entry is assigned are not
            // reported to the data flow.
            if (_dataFlowEntry != null)
                DataFlowEntry.NotifyChanged(this);
        }
        #endregion
    }

    public class Intersect3D
    {
        /// <summary>
        /// Initializes a new instance of the Intersect3D class.
        /// </summary>
        public Intersect3D()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Intersect3D class.
        /// </summary>
        public Intersect3D(int iNextPa, int iNextPb, Point3D pa, Point3D pb, double distance)
        {
            // The indices and points here replace the defaults of -1 and the fresh points set on
            // the field declarations.
            IndexNextPa = iNextPa;
            IndexNextPb = iNextPb;
            Pa = pa;
            Pb = pb;
            Distance = distance;
        }

        /// <summary>
        /// Temporary storage for point
        /// </summary>
        public int IndexNextPa = -1;
        /// <summary>
        /// Temporary storage for point
        /// </summary>
        public int IndexNextPb = -1;
        /// <summary>
        /// Temporary storage for calc of intersection
        /// </summary>
        public Point3D Pa = new Point3D();
        /// <summary>
        /// Temporary storage for calc of intersection
        /// </summary>
        public Point3D Pb = new Point3D();
        /// <summary>
        /// Stays double.MaxValue under the parameterless constructor, so any finite distance
        /// compares smaller.
        /// </summary>
        private double Distance = double.MaxValue;
    }
}
