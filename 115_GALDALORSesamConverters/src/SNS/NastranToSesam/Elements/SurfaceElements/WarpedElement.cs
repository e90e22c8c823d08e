/*
 * Pairs an element's original external id with the new external id it gets.
 */
namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.SurfaceElements
{
    public struct WarpedElement
    {
        public int ExternalOrgElementId;
        public int ExternalNewElementId;
    }
}
