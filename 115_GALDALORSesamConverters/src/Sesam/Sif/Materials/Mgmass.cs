namespace GALDALOR.Sesam.Converters.Sesam.Sif.Materials;

/// <summary>
/// Generalized mass matrix.
/// </summary>
/// <remarks>See binary file format design document page 79.</remarks>
public class Mgmass : IMaterial
{
    // Fields.
    public int Matno { get; set; }
    /// <summary>
    /// NDOF is stored separately and is not checked against the size of Mij.
    /// </summary>
    public int NDOF;
    public double[,] Mij;

    public Mgmass()
    {
        // The parameterless constructor allocates a 6×6 matrix.
        Mij = new double[6, 6];
    }

    public Mgmass(int matno, int ndof, double[,] mij)
    {
        Matno = matno;
        NDOF = ndof;
        // The caller's array is stored by reference, not copied.
        Mij = mij;
    }
}
