namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System;
    using Data;

    /// <summary>
    /// Connection to Sesam compiled functions for old style element type 28
    /// </summary>
    public class SesamConnectorEltype28 : SesamConnector
    {
        /// <summary>
        /// Main entrance for Sesam (old) Fortran routines ROTNOD28 / NODRES28 from FEM postprocessor
        /// From WFtrs\WERROR\PRECTL\FEMPOST
        /// </summary>
        /// <param name="elementData">Element data</param>
        /// <param name="stressComputerData">Stress computer data</param>
        /// <returns>Results as collapsed array</returns>
        public override double[] CallSesamStressComputer(ElementData elementData, StressComputerData stressComputerData)
        {
            // Only the overload without a StreamWriter is overridden, and it also throws
            // NotImplementedException.
            throw new NotImplementedException("SesamConnectorEltype28::CallSesamStressComputer");
        }
    }
}
