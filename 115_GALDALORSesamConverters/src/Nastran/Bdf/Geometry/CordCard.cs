/*
 * Shared base for coordinate-system cards defined by three points A, B and C. Fields A1..C3 store
 * the coordinates, and the A, B and C properties pack and unpack them as Point3D. Initialize and
 * GetFields read and write CID, RID and the nine coordinates in one fixed order. Subclasses supply
 * the mapping for vectors, and points are mapped through it with A as the origin.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Common;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Geometry
{
    public abstract class CordCard : INastranCard
    {
        public double A1;
        public double A2;
        public double A3;
        public double B1;
        public double B2;
        public double B3;
        public double C1;
        public double C2;
        public double C3;
        public int CID;

        public int RID;
        /// <summary>
        /// Name and Description are get-only and never assigned here, so they are null unless a
        /// subclass overrides them.
        /// </summary>
        public virtual string Name { get; }

        public virtual string AdditionalName { get; set; }

        /// <summary>
        /// RID is not set by this constructor and stays 0.
        /// </summary>
        protected CordCard(int cid, Point3D a, Point3D b, Point3D c)
        {
            CID = cid;
            A = a;
            B = b;
            C = c;
        }
        protected CordCard()
        {}

        /// <summary>
        /// Each get builds a new Point3D, so changing a returned point does not alter the card; set
        /// copies X, Y and Z into the three fields.
        /// </summary>
        public Point3D A
        {
            get { return new Point3D(A1, A2, A3); }
            set
            {
                A1 = value.X;
                A2 = value.Y;
                A3 = value.Z;
            }
        }
        public Point3D B
        {
            get { return new Point3D(B1, B2, B3); }
            set
            {
                B1 = value.X;
                B2 = value.Y;
                B3 = value.Z;
            }
        }

        public Point3D C
        {
            get { return new Point3D(C1, C2, C3); }

            set
            {
                C1 = value.X;
                C2 = value.Y;
                C3 = value.Z;
            }
        }

        public virtual string Description { get; }

        /// <summary>
        /// The point becomes its offset from the origin, goes through the subclass's vector
        /// mapping, and then has A added. With an identity vector mapping and A = (1, 2, 3), the
        /// local point (1, 0, 0) maps to (2, 2, 3).
        /// </summary>
        public virtual Point3D TransformFromLocalToGlobal(Point3D point)
        {
            var v = TransformFromLocalToGlobal(point - Point3D.Origin);
            return new Point3D(v.X + A.X, v.Y + A.Y, v.Z + A.Z);
        }

        public abstract Vector3D TransformFromLocalToGlobal(Vector3D vector);

        /// <summary>
        /// data[0] must be a boxed int, and data needs at least 11 entries. RID and the nine
        /// coordinates go through Caster.CastValue with 0 as the second argument.
        /// </summary>
        public virtual void Initialize(object[] data)
        {
            CID = (int) data[0];
            RID = Caster.CastValue<int>(data[1], 0);
            A1 = Caster.CastValue<double>(data[2], 0d);
            A2 = Caster.CastValue<double>(data[3], 0d);
            A3 = Caster.CastValue<double>(data[4], 0d);
            B1 = Caster.CastValue<double>(data[5], 0d);
            B2 = Caster.CastValue<double>(data[6], 0d);
            B3 = Caster.CastValue<double>(data[7], 0d);
            C1 = Caster.CastValue<double>(data[8], 0d);
            C2 = Caster.CastValue<double>(data[9], 0d);
            C3 = Caster.CastValue<double>(data[10], 0d);
        }

        /// <summary>
        /// Eleven fields in Initialize's order. In the small layout, at 8 per row, CID, RID, A1..A3
        /// and B1..B3 fill the first line and C1..C3 the continuation. Any coordinate whose
        /// DoubleField needs 16 moves the card to 4 fields per row.
        /// </summary>
        public IList<ICardField> GetFields()
        {
            return new List<ICardField>
            {
                new IntField(CID),
                new IntField(RID),
                new DoubleField(A1), new DoubleField(A2), new DoubleField(A3), new DoubleField(B1),
                new DoubleField(B2), new DoubleField(B3), new DoubleField(C1), new DoubleField(C2), new DoubleField(C3)
            };
        }
    }
}
