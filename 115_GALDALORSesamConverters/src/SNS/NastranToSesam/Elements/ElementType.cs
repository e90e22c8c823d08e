namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements
{
    /// <summary>
    /// Element type codes written to GELMNT1 cards; a D suffix or the quadratic variant is the shell,
    /// the other the membrane.
    /// </summary>
    public enum ElementType
    {
        TRIANGLE3 = 3,
        TRIANGLE6 = 6,
        QUADRILATERAL8LINEAR = 8,
        QUADRILATERAL4 = 9,
        MASS = 11,
        QUADRILATERAL4D = 24,
        TRIANGLE3D = 25,
        TRIANGLE6D = 26,
        QUADRILATERAL8QUADRATIC = 28
    }
}
