namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Describes type of conditions how the spline is mapped to hull assuming (loci) mapping assuming xz or xy
    /// 
    /// </summary>
    public enum EnumEndCondition
    {
        Free = 0,            // I.e. treat the plane as free at the  endpoint
        /// <summary>
        /// For this condition, the command line describing the plane must end with four angles in
        /// degrees.
        /// </summary>
        FirstDerivative = 1,               // The .CPL must contain, at the end of the command line describing the plane, 4 angles in degrees. 
        SecondDerivative = 2
    }
}
