/*
 * Holds one BLDEP dependency: the node, its CNOD partner, two counts and a DEPDOF list.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes
{
    using System.Collections.Generic;

    public class Bldep
    {
        /// <summary>
        /// indepId goes to CNOD and dependId goes to NODENO. DEPDOF starts as an empty list with a
        /// private setter, so callers fill it by adding to the list.
        /// </summary>
        public Bldep(int indepId, int dependId, int nddof, int ndep)
        {
            this.DEPDOF = new List<BLDEPDOF>();
            this.CNOD = indepId;
            this.NDDOF = nddof;
            this.NDEP = ndep;
            this.NODENO = dependId;
        }

        public int NODENO { get; private set; }

        public int CNOD { get; private set; }

        public int NDDOF { get; private set; }

        public int NDEP { get; private set; }

        public List<BLDEPDOF> DEPDOF { get; private set; }
    }
}
