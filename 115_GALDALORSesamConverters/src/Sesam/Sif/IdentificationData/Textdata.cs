/*
 * Value-type record of the text lines TXTLINE with NBYTE, NRECS, TYPE and SUBTYPE, all four stored
 * as double.
 */
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.Sesam.Sif.IdentificationData;

public struct Textdata
{
    public double NBYTE;
    public double NRECS;
    public double SUBTYPE;
    public List<string> TXTLINE;
    public double TYPE;
}
