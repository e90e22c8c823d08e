using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Converters.Sesam.Sif.Loads
{
    /// <summary>
    /// Bgrav (GRAVT0)
    /// </summary>
    public struct Bgrav : ILoad
    {
        /// <summary>
        /// Gets or sets the LLC
        /// </summary>
        public int LLC { get; set; }

        /// <summary>
        /// Gets or sets the GX
        /// </summary>
        public double GX;

        /// <summary>
        /// Gets or sets the GY
        /// </summary>
        public double GY;

        /// <summary>
        /// Gets or sets the GZ
        /// </summary>
        public double GZ;

        /// <summary>
        /// Gets or sets the OPT
        /// </summary>
        public int OPT;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="loadCaseId">Load Case Id</param>
        /// <param name="gravityDirection">Unit vector in gravity direction</param>
        public Bgrav(int loadCaseId, Vector3D gravityDirection)
            : this()
        {
            // The components are stored as passed and are not normalised here. OPT keeps the zero
            // set by this().
            this.LLC = loadCaseId;
            this.GX = gravityDirection.X;
            this.GY = gravityDirection.Y;
            this.GZ = gravityDirection.Z;
        }
    }
}
