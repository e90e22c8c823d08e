/*
 * Value-type record of an element number ELNO with a single double OANG.
 */
namespace GALDALOR.Sesam.Converters.Sesam.Sif.Elements;

public struct Mtrmel
{
    public int ELNO;
    public double OANG;
}
