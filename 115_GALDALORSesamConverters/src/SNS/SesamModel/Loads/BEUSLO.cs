/*
 * Plain data class for one BEUSLO element load, with two double lists, RLOAD and ILOAD, that start
 * null, plus LLC and COMPLX from its interfaces.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Loads
{
    using System.Collections.Generic;

    public class BEUSLO : ILoad, ILoadWithComplexNumbers
    {
        public int LOTYP;

        public int LAYER;

        public int ELNO;

        public int NDOF;

        public double INTNO;

        public int SIDE;

        public List<double> RLOAD;

        public List<double> ILOAD;

        public int LLC { get; set; }

        public int COMPLX { get; set; }
    }
}
