/*
 * Converts a rigid body acceleration card between its properties and arrays, and turns it into
 * beam inertia loads. The SIF array holds LLC, COMPLX, the reference point and six real
 * accelerations, plus six imaginary ones when COMPLX is 1. The LF array adds the field count in
 * front. GetBeamInertiaLoad evaluates the acceleration field at both end nodes through
 * AccelerationAt and passes the negated values to Beload1.
 */
using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Rigid body acceleration: NFIELD, LLC, COMPLX, XCOORD, YCOORD, ZCOORD, R1..R6 (translational
    /// and rotational accelerations about the point), then I1..I6 when COMPLX is 1.
    /// </summary>
    [Serializable]
    public class Brigac : LoadCard
    {
        public Brigac() : base("BRIGAC  ")
        {
        }

        public int Complx { get; private set; }

        public double[] Point { get; private set; } = new double[3];

        public double[] Racc { get; private set; } = new double[6];

        public double[] Iacc { get; private set; } = new double[0];

        public override double[] GetSifDataArray()
        {
            // Two header fields, three point coordinates and six real values give 11 slots. Six
            // imaginary values make 17.
            var data = new double[Complx == 1 ? 17 : 11];
            data[0] = Llc;
            data[1] = Complx;
            Array.Copy(Point, 0, data, 2, 3);
            Array.Copy(Racc, 0, data, 5, 6);
            if (Complx == 1)
                Array.Copy(Iacc, 0, data, 11, 6);
            return data;
        }

        public override double[] GetLfData()
        {
            var sif = GetSifDataArray();
            var data = new double[sif.Length + 1];
            // The count includes its own slot.
            data[0] = data.Length;
            Array.Copy(sif, 0, data, 1, sif.Length);
            return data;
        }

        public override void Initialize(double[] dataArray)
        {
            // The count in slot 0 is dropped here, and InitializeSif recomputes Nfield from the
            // array length.
            var sif = new double[dataArray.Length - 1];
            Array.Copy(dataArray, 1, sif, 0, sif.Length);
            InitializeSif(sif);
        }

        public override void InitializeSif(double[] dataArray)
        {
            Llc = (int)dataArray[0];
            Complx = (int)dataArray[1];
            Point = new[] { dataArray[2], dataArray[3], dataArray[4] };
            Racc = new double[6];
            Array.Copy(dataArray, 5, Racc, 0, 6);
            // A real card keeps an empty Iacc, so GetSifDataArray never reads past it.
            Iacc = new double[Complx == 1 ? 6 : 0];
            if (Complx == 1)
                Array.Copy(dataArray, 11, Iacc, 0, 6);
            // The stripped count slot is added back, so an 11-value SIF array gives 12.
            Nfield = dataArray.Length + 1;
        }

        /// <summary>
        /// The inertia load of a beam: minus mass per length times the rigid body acceleration at
        /// each end node (translation plus rotational acceleration cross the arm from the point).
        /// </summary>
        public Beload1 GetBeamInertiaLoad(int elementNumber, double crossSectionArea, double density, Gcoord node1, Gcoord node2)
        {
            var a1 = AccelerationAt(Racc, node1);
            var a2 = AccelerationAt(Racc, node2);
            // A real card needs only the real part. A complex card evaluates the imaginary
            // accelerations the same way.
            if (Complx != 1)
                return Beload1.GetBeamInertiaLoadReal(Llc, elementNumber, crossSectionArea, density,
                    -a1[0], -a1[1], -a1[2], -a2[0], -a2[1], -a2[2]);
            var i1 = AccelerationAt(Iacc, node1);
            var i2 = AccelerationAt(Iacc, node2);
            return Beload1.GetBeamInertiaLoadComplex(Llc, elementNumber, crossSectionArea, density,
                -a1[0], -a1[1], -a1[2], -a2[0], -a2[1], -a2[2],
                -i1[0], -i1[1], -i1[2], -i2[0], -i2[1], -i2[2]);
        }

        /// <summary>
        /// Returns acc[0..2] plus the cross product of the rotational part acc[3..5] with the arm
        /// from Point to the node. Only accelerations enter; there is no angular velocity term. For
        /// example, acc[5] = 1 with the node 2 along X from Point gives (0, 2, 0).
        /// </summary>
        private double[] AccelerationAt(double[] acc, Gcoord node)
        {
            double rx = node.Xcoord - Point[0], ry = node.Ycoord - Point[1], rz = node.Zcoord - Point[2];
            return new[]
            {
                acc[0] + acc[4] * rz - acc[5] * ry,
                acc[1] + acc[5] * rx - acc[3] * rz,
                acc[2] + acc[3] * ry - acc[4] * rx
            };
        }
    }
}
