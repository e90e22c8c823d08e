namespace GALDALOR.Sesam.Converters.Sesam.Sif.Constraints
{
    /// <summary>
    /// Class used to hold the constraint coefficient and reference to dependent and independent dof's
    /// </summary>
    public class Bldepdof
    {
        /// <summary>
        /// Initializes the Bldepdof class and sets the reference to dependent and independent dof's, as well as the constraint coefficient value.
        /// </summary>
        /// <param name="depdof">SESAM Internal DOF reference for a specific dependent DOF (in NODENO)</param>
        /// <param name="indepdof">SESAM Internal DOF reference for a specific independent DOF (in CNODE)</param>
        /// <param name="bij">Represents the linear constraint coefficient value</param>
        public Bldepdof(int depdof, int indepdof, double bij)
        {
            // DEPDOFi refers to a DOF on the Bldep's NODENO and INDEPDOFi to a DOF on its CNOD.
            // The constraint holds Bij as the coefficient linking them.
            DEPDOFi = depdof;
            INDEPDOFi = indepdof;
            Bij = bij;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public Bldepdof()
        {
        }

        /// <summary>
        /// Dependent dof reference 
        /// </summary>
        public int DEPDOFi;

        /// <summary>
        /// Independent dof reference
        /// </summary>
        public int INDEPDOFi;

        /// <summary>
        /// Represents the linear constraint coefficient value
        /// </summary>
        public double Bij;
    }
}
