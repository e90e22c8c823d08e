namespace GALDALOR.Sesam.Converters.Sesam.Sif.Loads
{
    using OBBEBEX.One.Geometry;

    /// <summary>
    /// Inertial loads
    /// </summary>
    public class Brig
    {
        /// <summary>
        /// COMPLX
        /// </summary>
        public int COMPLX;

        /// <summary>
        /// I1
        /// </summary>
        public double I1;

        /// <summary>
        /// I2
        /// </summary>
        public double I2;

        /// <summary>
        /// I3
        /// </summary>
        public double I3;

        /// <summary>
        /// I4
        /// </summary>
        public double I4;

        /// <summary>
        /// I5
        /// </summary>
        public double I5;

        /// <summary>
        /// I6
        /// </summary>
        public double I6;

        /// <summary>
        /// LLC
        /// </summary>
        public int LLC;

        /// <summary>
        /// R1
        /// </summary>
        public double R1;

        /// <summary>
        /// R2
        /// </summary>
        public double R2;

        /// <summary>
        /// R3
        /// </summary>
        public double R3;

        /// <summary>
        /// R4
        /// </summary>
        public double R4;

        /// <summary>
        /// R5
        /// </summary>
        public double R5;

        /// <summary>
        /// R6
        /// </summary>
        public double R6;

        /// <summary>
        /// X-coordinate of origin of coordinate system defining rotational loading
        /// </summary>
        public double XCOORD;

        /// <summary>
        /// Y-coordinate of origin of coordinate system defining rotational loading
        /// </summary>
        public double YCOORD;

        /// <summary>
        /// Z-coordinate of origin of coordinate system defining rotational loading
        /// </summary>
        public double ZCOORD;

        /// <summary>
        /// Initializes a new instance of the <see cref="Brig"/> class.
        /// </summary>
        public Brig()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Brig"/> class.
        /// </summary>
        public Brig(Brig brig)
        {
            // Derived inertia cards use this constructor to take over another card's case, origin,
            // R1 to R6 and I1 to I6 values. Only the fields listed here are copied, and the rest keep their
            // defaults.
            this.LLC = brig.LLC;
            this.COMPLX = brig.COMPLX;
            this.XCOORD = brig.XCOORD;
            this.YCOORD = brig.YCOORD;
            this.ZCOORD = brig.ZCOORD;
            this.R1 = brig.R1;
            this.R2 = brig.R2;
            this.R3 = brig.R3;
            this.R4 = brig.R4;
            this.R5 = brig.R5;
            this.R6 = brig.R6;
            this.I1 = brig.I1;
            this.I2 = brig.I2;
            this.I3 = brig.I3;
            this.I4 = brig.I4;
            this.I5 = brig.I5;
            this.I6 = brig.I6;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Brig"/> class.
        /// </summary>
        /// <param name="localLoadCaseId">Sesam load case Id</param>
        /// <param name="complex">Sesam COMPLX</param>
        /// <param name="coordinates">Sesam XCOORD, YCOORD and ZCOORD</param>
        /// <param name="r123">Sesam R1, R2 and R3</param>
        /// <param name="r456">Sesam R4, R5 and R6</param>
        public Brig(int localLoadCaseId, int complex, Point3D coordinates, Vector3D r123, Vector3D r456)
        {
            // The points and vectors are split into card fields by component: X, Y and Z go to
            // XCOORD, YCOORD and ZCOORD, to R1 to R3 and to R4 to R6. The I1 to I6 fields are left
            // at zero by this constructor.
            this.LLC = localLoadCaseId;
            this.COMPLX = complex;
            this.XCOORD = coordinates.X;
            this.YCOORD = coordinates.Y;
            this.ZCOORD = coordinates.Z;
            this.R1 = r123.X;
            this.R2 = r123.Y;
            this.R3 = r123.Z;
            this.R4 = r456.X;
            this.R5 = r456.Y;
            this.R6 = r456.Z;
        }
    }
}
