namespace GALDALOR.Sesam.Converters.Sesam.Sif.Materials;

/// <summary>
/// Generalized stiffness matrix for a point with generalized spring material properties.
/// </summary>
/// <remarks>See binary file format design document page 82.</remarks>
public struct Mgsprng : IMaterial
{
    public int Matno { get; set; }
    public int NDOF;
    /// <summary>
    /// Kij is null until it is assigned, because the struct has no constructor.
    /// </summary>
    public double[,] Kij;
}
