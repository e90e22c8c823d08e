/*
 * Struct for one BGRAV load that holds three gravity components and a load case id.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Loads
{
    using GALDALOR.Commons.Geometry;

    public struct BGRAV : ILoad
    {
        public int OPT;

        public double GX;

        public double GY;

        public double GZ;

        /// <summary>
        /// Chaining to this() zeroes every field first, which lets the constructor assign the
        /// auto-property LLC and leaves OPT at 0; only the X, Y and Z components of the vector are
        /// copied.
        /// </summary>
        public BGRAV(int loadCaseId, Vector3D gravityDirection)
            : this()
        {
            this.LLC = loadCaseId;
            this.GX = gravityDirection.X;
            this.GY = gravityDirection.Y;
            this.GZ = gravityDirection.Z;
        }

        public int LLC { get; set; }
    }
}
