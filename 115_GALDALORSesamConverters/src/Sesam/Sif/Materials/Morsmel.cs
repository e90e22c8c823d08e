namespace GALDALOR.Sesam.Converters.Sesam.Sif.Materials;

/// <summary>
/// Rectangular membrane, plate and shell elements material.
/// </summary>
/// <remarks>See binary file format design document page 89.</remarks>
public struct Morsmel : IMaterial
{
    /// <summary>
    /// D11 to D33 are the lower triangle of the symmetric stiffness matrix; the upper entries are
    /// not stored.
    /// </summary>
    public double ALPHA1;
    public double ALPHA2;
    public double D11;
    public double D21;
    public double D22;
    public double D31;
    public double D32;
    public double D33;
    public double DAMP1;
    public double DAMP2;
    public double PS1;
    public double PS2;
    public double Q1;
    public double Q2;
    public double Q3;
    public double RHO;
    public int Matno { get; set; }
}
