namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System;
    using Data;

    /// <summary>
    /// Connection to Sesam compiled functions for old style element type 26
    /// </summary>
    public class SesamConnectorEltype26 : SesamConnector
    {
        /// <summary>
        /// Main entrance for Sesam (old) Fortran routines ROTNOD26 / NODRES26 from FEM postprocessor
        /// </summary>
        /// <param name="elementData">Element data</param>
        /// <param name="stressComputerData">Stress computer data</param>
        /// <returns>Results as collapsed array</returns>
        public override double[] CallSesamStressComputer(ElementData elementData, StressComputerData stressComputerData)
                    {
            // Only the overload without a StreamWriter is overridden; the StreamWriter overload
            // falls back to the base and throws there.
            throw new NotImplementedException("SesamConnectorEltype26::CallSesamStressComputer");
        }
    }
}
