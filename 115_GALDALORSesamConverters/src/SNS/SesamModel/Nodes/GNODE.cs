/*
 * Node record with NODEX, NODENO, a DOF count and an ODOF code.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes
{
    public class GNODE
    {
        public int NODEX;

        public int NODENO;

        public int NDOF;

        public int ODOF;

        public GNODE(int nodex, int nodeno, int ndof, int odof)
        {
            this.NODEX = nodex;
            this.NODENO = nodeno;
            this.NDOF = ndof;
            this.ODOF = odof;
        }

        public GNODE()
        {
        }

        /// <summary>
        /// Sets NDOF to dof, and sets ODOF to 123 when dof is 3 and to 123456 for any other value,
        /// including 6 or 2.
        /// </summary>
        public void ModifyDegreesOfFreedom(int dof)
        {
            this.NDOF = dof;
            this.ODOF = dof == 3 ? 123 : 123456;
        }
    }
}
