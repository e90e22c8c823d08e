namespace GALDALOR.Sesam.Converters.Sesam.Sif.Materials;

/// <summary>
/// Isotropic membrane, plate, shell and solid elements material.
/// </summary>
/// <remarks>See binary file format design document page 84.</remarks>
public struct Misosel : IMaterial
{
    public double ALPHA;
    public double DAMP;
    public double POISS;
    public double RHO;
    public double YOUNG;
    public int Matno { get; set; }
}
