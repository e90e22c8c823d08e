/*
 * Value struct with four double header values and a TXTLINE list of text lines.
 */
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.SNS.SesamModel
{
    public struct TEXTDATA
    {
        public double       TYPE;
        public double       SUBTYPE;
        public double       NRECS;
        public double       NBYTE;
        public List<string> TXTLINE;
    }
}
