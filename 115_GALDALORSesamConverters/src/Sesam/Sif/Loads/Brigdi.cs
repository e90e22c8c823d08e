namespace GALDALOR.Sesam.Converters.Sesam.Sif.Loads
{
    using OBBEBEX.One.Geometry;

    /// <summary>
    /// Centrifugal force on disk with angular velocity
    /// </summary>
    public class Brigdi : Brig
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Brigdi"/> class.
        /// </summary>
        public Brigdi(Brig brig)
            : base(brig)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Brigdi"/> class.
        /// </summary>
        /// <param name="localLoadCaseId">Sesam load case Id</param>
        /// <param name="complex">Sesam COMPLX</param>
        /// <param name="coordinates">Sesam XCOORD, YCOORD and ZCOORD</param>
        /// <param name="r123">Sesam R1, R2 and R3</param>
        /// <param name="r456">Sesam R4, R5 and R6</param>
        public Brigdi(int localLoadCaseId, int complex, Point3D coordinates, Vector3D r123, Vector3D r456)
            : base(localLoadCaseId, complex, coordinates, r123, r456)
        { 
        }
    }
}
