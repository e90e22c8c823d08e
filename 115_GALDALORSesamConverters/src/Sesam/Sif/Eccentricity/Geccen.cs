namespace GALDALOR.Sesam.Converters.Sesam.Sif.Eccentricity
{
    /// <summary>
    /// SIF structure related to eccentricity in beam elements. 
    /// Usage example: Flanges connected with elements at centerline are usually not fixed at the centerline,
    /// so the movements and rotations depend on the offset from centerline and the thickness.
    /// Structure has: EX, EY, EZ: eccentricities of the element in direction of x, y and z axis in the x,y and z member local systems (at both nodes)
    /// </summary>
    public struct Geccen
    {
        /// <summary>
        /// Copies only the three components, so Geccen keeps no reference to the vector passed in.
        /// </summary>
        public Geccen(int eccno, OBBEBEX.One.Geometry.Vector3D eccentricityVector)
        {
            ECCNO = eccno;
            EX = eccentricityVector.X;
            EY = eccentricityVector.Y;
            EZ = eccentricityVector.Z;
        }

        /// <summary>
        /// Builds a new vector on each call from the stored EX, EY and EZ.
        /// </summary>
        internal OBBEBEX.One.Geometry.Vector3D GetVector()
        {
            return new OBBEBEX.One.Geometry.Vector3D(EX, EY, EZ);
        }

        public int ECCNO; /* ECCNO */
        public double EX; /* EX */
        public double EY; /* EY */
        public double EZ; /* EZ */
    }
}
