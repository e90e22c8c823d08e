namespace Ixrivex.NordeRa.UnstructGrid {
/// <summary>
/// Declares no members. Native calls go through SytavelUnstructGrid_modulePINVOKE.
/// </summary>
public class SytavelUnstructGrid_module {
}
}
