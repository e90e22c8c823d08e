using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;

namespace GALDALOR.Sesam.Converters.Sesam.Sif.Constraints
{
    /// <summary>
    /// Class used to hold the linear constraint card Bldep
    /// </summary>
    public class Bldep
    {
        /// <summary>
        /// The BLDEP constructor accepts all related parameters and creates an empty DEPDOF list.
        /// </summary>
        /// <param name="indepId">The nodeID used for the independent DOF's</param>
        /// <param name="dependId">The nodeID used for the dependent DOF's</param>
        /// <param name="nddof">The number of independent DOFs</param>
        /// <param name="ndep">The number of dependent DOFs</param>
        public Bldep(int indepId, int dependId, int nddof, int ndep)
        {
            // DEPDOF starts empty. The constructor does not check that the entries added later
            // match NDEP or NDDOF.
            DEPDOF = new List<Bldepdof>();
            CNOD = indepId;
            NDDOF = nddof;
            NDEP = ndep;
            // The dependent node is the second argument but goes into NODENO. The independent node
            // goes into CNOD.
            NODENO = dependId;
        }


        /// <summary>
        /// Node number refering to the dependent side of this linear constraint card
        /// </summary>
        public int NODENO { get; private set; }
    
        /// <summary>
        /// Node number referring to the independent side of the linear constraint card
        /// </summary>
        public int CNOD { get; private set; }
    
        /// <summary>
        /// Number of Independent dof's
        /// </summary>
        public int NDDOF { get; private set; }

        /// <summary>
        /// Number of Dependent dof's
        /// </summary>
        public int NDEP { get; private set; }

        /// <summary>
        /// Link to Bldepdof instances
        /// </summary>
        public List<Bldepdof> DEPDOF { get; private set; }
    }
}
