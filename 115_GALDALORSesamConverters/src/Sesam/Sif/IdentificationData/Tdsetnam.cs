/*
 * Value-type record holding Codnam and Codtxt as doubles, Isref and Nfield as integers, and the
 * name Setname.
 */
namespace GALDALOR.Sesam.Converters.Sesam.Sif.IdentificationData;

public struct Tdsetnam 
{
    public double Codnam;
    public double Codtxt;
    public int Isref;
    public int Nfield;
    public string Setname;
}
