/*
 * GRID card holding a point's id, its coordinates and two coordinate-system ids, CP and CD.
 * Initialize and GetFields use the order Id, CP, X, Y, Z, CD. GetPoint gives global coordinates,
 * asking an ICoordinateSystemProvider for system CP when CP is not 0.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Common;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Geometry
{
    public class Grid : INastranCard
    {
        public int CD;

        public int CP;

        public int Id;
        public double X;
        public double Y;

        public double Z;

        public Grid(int id, int cp, double x, double y, double z, int cd)
        {
            Id = id;
            CP = cp;
            X = x;
            Y = y;
            Z = z;
            CD = cd;
        }

        public Grid()
        {}

        /// <summary>
        /// A CP of 0 is written as an EmptyField, a blank of the full width, instead of a number;
        /// CDField below does the same for CD.
        /// </summary>
        private ICardField CPField
        {
            get
            {
                if (CP != 0)
                {
                    return new IntField(CP);
                }
                return new EmptyField();
            }
        }

        private ICardField CDField
        {
            get
            {
                if (CD != 0)
                {
                    return new IntField(CD);
                }
                return new EmptyField();
            }
        }

        public string Name
        {
            get { return "GRID"; }
        }

        public string Description
        {
            get { return "Grid Point"; }
        }

        public string AdditionalName { get; set; }

        public void Initialize(object[] data)
        {
            Id = (int) data[0];
            CP = Caster.CastValue<int>(data[1], 0);
            X = Caster.CastValue<double>(data[2], 0d);
            Y = Caster.CastValue<double>(data[3], 0d);
            Z = Caster.CastValue<double>(data[4], 0d);
            CD = Caster.CastValue<int>(data[5], 0);
        }

        /// <summary>
        /// Example: id 5, CP 0, X 1.5, Y 0, Z 0 and CD 0 fit the small layout and give " 5", blank,
        /// " 1.5", " 0.", " 0.", blank, each padded to 8.
        /// </summary>
        public IList<ICardField> GetFields()
        {
            return new List<ICardField>()
            {
                new IntField(Id), CPField, new DoubleField(X), new DoubleField(Y),
                new DoubleField(Z), CDField
            };
        }

        private Point3D GetNonTransformedPoint()
        {
            return new Point3D(X, Y, Z);
        }

        /// <summary>
        /// When CP is 0 the stored coordinates are returned unchanged. Otherwise system CP from the
        /// provider maps them with its TransformFromLocalToGlobal; CD plays no part here.
        /// </summary>
        public Point3D GetPoint(ICoordinateSystemProvider provider)
        {
            if (CP != 0)
            {
                return provider.GetCordinateSystem(CP).TransformFromLocalToGlobal(GetNonTransformedPoint());
            }
            return GetNonTransformedPoint();
        }
    }

    /// <summary>
    /// Identity coordinate system: points and vectors come back unchanged.
    /// </summary>
    internal class NullTransformation : ICoordinateSystem
    {
        public Point3D TransformFromLocalToGlobal(Point3D point)
        {
            return point;
        }

        public Vector3D TransformFromLocalToGlobal(Vector3D vector)
        {
            return vector;
        }
    }
}
