namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    /// <summary>
    /// Container for a 12 x 12 two-node beam stiffness matrix; all reads and writes go through the
    /// ElementMatrix it owns.
    /// </summary>
    public class BeamElement2Nodes
    {
        private ElementMatrix k;
        private const int numberOfRows = 12; //In local(element ) coordinates, only
        private const int numberOfColumns = 12; // same for columns.

        public BeamElement2Nodes()
        {
            //Two nodes times six DOFS per node 
           k = new ElementMatrix(numberOfRows, numberOfColumns); 
        }
        public double GetIJ(int i, int j)
        {
            return k.GetIJ(i, j);
        }
        private void BuildK()
        {
        }
        /// <summary>
        /// Adds to the stored entry rather than overwriting it, so contributions to the same i, j
        /// accumulate.
        /// </summary>
        private void AddIJ(int i, int j, double value)
        {
            k.AddIJ(i, j, value);
        }
    }
}
