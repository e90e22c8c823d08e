namespace GALDALOR.Sesam.Converters.Sesam.Sif.Materials;

/// <summary>
/// Maximum eigenfrequencies (not used anylonger).
/// </summary>
/// <remarks>See binary file format design document page 74.</remarks>
public struct Maxspr : IMaterial
{
    public int Matno { get; set; }
    public double SCON;
}
