/*
 * Enumerates four line element kinds: Bar, Beam, Rod and Bend.
 */
namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.LineElements
{
    public enum BeamType
    {
        Bar,
        Beam,
        Rod,
        Bend
    }
}
