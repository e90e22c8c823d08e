namespace GALDALOR.Sesam.Converters.NastranToSesam.Elements.SurfaceElements;

/// <summary>
/// Keeps the id of new and original element.
/// </summary>
public struct WarpedElement
{
    /// <summary>
    /// Both ids are external numbers, so callers can map a replacement element back to the element
    /// it came from.
    /// </summary>
    public int ExternalNewElementId;
    public int ExternalOrgElementId;
}
