namespace Ixrivex.NordeRa.Report {
/// <summary>
/// Holds no members. All native calls in these wrappers go through SytavelReport_modulePINVOKE.
/// </summary>
public class SytavelReport_module {
}

}
