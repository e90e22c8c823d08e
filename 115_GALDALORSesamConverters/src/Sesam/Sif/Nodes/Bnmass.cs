/*
 * Value-type record of six mass values MASS1 to MASS6 for node NODENO, with NDOF alongside.
 */
namespace GALDALOR.Sesam.Converters.Sesam.Sif.Nodes;

public struct Bnmass
{
    public double MASS1;
    public double MASS2;
    public double MASS3;
    public double MASS4;
    public double MASS5;
    public double MASS6;
    public int NDOF;
    public int NODENO;
}
