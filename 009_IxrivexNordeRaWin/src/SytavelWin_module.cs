namespace Ixrivex.NordeRa.Win {

/// <summary>
/// Declares no members; every native call here goes through SytavelWin_modulePINVOKE.
/// </summary>
public class SytavelWin_module {}
}
