/*
 * Value-type record pairing element number ELNO with an integer TRANS2.
 */
namespace GALDALOR.Sesam.Converters.Sesam.Sif.Elements;

public struct Mtrsol
{
    public int ELNO;
    public int TRANS2;
}
