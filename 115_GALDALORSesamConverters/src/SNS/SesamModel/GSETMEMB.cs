/*
 * Value struct for a GSETMEMB record: five integer header fields and an IRMEMB list of integers.
 */
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.SNS.SesamModel
{
    public struct GSETMEMB
    {
        public int NFIELD;
        public int ISREF;
        public int INDEX;
        public int ISTYPE;
        public int ISORIG;

        public List<int> IRMEMB;
    }
}
