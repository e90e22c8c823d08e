/*
 * Value-type record for element ELNO holding NLAY, a list of OANGi values and a QROT value.
 */
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.Sesam.Sif.Elements;

public struct Mtrsel
{
    public int ELNO;
    public int NLAY;
    public List<double> OANGi;
    public double QROT;
}
