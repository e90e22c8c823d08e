/*
 * Node card with internal and external ids plus two degree-of-freedom fields; SesamModelWrapper
 * looks nodes up by IdInternal.
 */
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;

namespace GALDALOR.Sesam.Converters.Sesam.Sif.Nodes
{
    public class Gnode : IIdentity
    {
        public int IdInternal
        {
            get; set;
        }

        public int IdExternal
        {
            get; set;
        }
        public int NDOF;
        public int ODOF;

        public Gnode(int idExternal, int idInternal, int ndof, int odof)
        {
            IdExternal = idExternal;
            IdInternal = idInternal;
            NDOF = ndof;
            ODOF = odof;

        }
        
        public Gnode()
        {
        }

        /// <summary>
        /// Sets NDOF to the given value, and sets ODOF to 123 when that value is 3 or to 123456 for
        /// any other value, including 6 or 0.
        /// </summary>
        public void ModifyDegreesOfFreedom(int dof)
        {
            NDOF = dof;
            ODOF = dof == 3 ? 123 : 123456;
        }
    }
}
