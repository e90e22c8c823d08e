namespace Ixrivex.NordeRa.Geometry {
/// <summary>
/// Declares no members; every wrapper here reaches the native side through
/// TorveFen_modulePINVOKE instead.
/// </summary>
public class TorveFen_module {
}

}
