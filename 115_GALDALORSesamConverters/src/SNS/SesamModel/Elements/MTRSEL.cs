/*
 * Value struct of ELNO, QROT, NLAY and an OANGi list of doubles.
 */
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Elements
{
    public struct MTRSEL
    {
        public int ELNO;
        public double QROT;
        public int NLAY;

        public List<double> OANGi;
    }
}
