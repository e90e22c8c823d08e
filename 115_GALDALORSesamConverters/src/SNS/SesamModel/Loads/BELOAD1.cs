/*
 * Mutable struct holding one BELOAD1 element load record, with LLC and COMPLX from its interfaces.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Loads
{
    using System.Collections.Generic;

    public struct BELOAD1 : ILoad, ILoadWithComplexNumbers
    {
        public int LOTYP;

        public int OPT;

        public int ELNO;

        public double L1;

        public double L2;

        public int EDOF;

        public double INTNO;

        /// <summary>
        /// RINT and IINT are lists, so copying this struct copies only the references and both
        /// copies share the same lists; both are null in a default value.
        /// </summary>
        public List<double> RINT;

        public List<double> IINT;

        public int LLC { get; set; }

        public int COMPLX { get; set; }
    }
}
