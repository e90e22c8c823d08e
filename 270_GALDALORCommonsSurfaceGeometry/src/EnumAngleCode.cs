namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    ///********  Code  /Angle Method   ********
    /// On input the angle code can be given for   both CUBIC SPLINE  and PARAMETRIC.
    /// The code will always be two characters, e.g.  "0 " or "FF" (no spaces allowed between the two characters).
    /// The codes are defined below.
    /// </summary>
    public enum EnumAngleCode
    {
        /// <summary>
        /// Each trailing comment gives the character that stands for this code in the two-character
        /// input code.
        /// </summary>
        Slave = 0,                  // 0
        Fixed = 1,                  // F
        Free = 2,                   // x
        TangentFunction = 3,        // U
        RoundFixed = 4,             // G
        VectorGiven = 5,            // V
        ForceSymmetric = 6,         // S
        VectorDirectionGiven = 7,   // W
        Knuckle = 8,
        G0 = 9,
        // names the cross-section plugin (269) uses
        NewSegment,
        NonSmooth,
        StraightLine,
        // names the hull geometry figures (176) use
        Tangential,
        // names the hull geometry figures (176) use
        Transition,
        // names the FE analysis plugin's exporters (162) use
        Normal
    }
}
