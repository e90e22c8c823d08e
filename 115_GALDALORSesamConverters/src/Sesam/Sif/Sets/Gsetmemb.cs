/*
 * Value-type record holding the IRMEMB integer list plus the INDEX, ISORIG, ISREF, ISTYPE and
 * NFIELD integers.
 */
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.Sesam.Sif.Sets;

public struct Gsetmemb
{
    public int INDEX;
    public List<int> IRMEMB;
    public int ISORIG;
    public int ISREF;
    public int ISTYPE;
    public int NFIELD;
}
