/*
 * Value-type record of a node number NODENO with its TRANSD and TRANSR integers.
 */
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;

namespace GALDALOR.Sesam.Converters.Sesam.Sif.Constraints;

public struct Bndof
{
    public int NODENO;
    public int TRANSD;
    public int TRANSR;
}
