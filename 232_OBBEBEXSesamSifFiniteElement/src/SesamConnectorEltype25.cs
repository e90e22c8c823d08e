namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System;
    using System.IO;
    using Data;

    /// <summary>
    /// Connection to Sesam compiled functions for old style element type 25
    /// </summary>
    public class SesamConnectorEltype25 : SesamConnector
    {
        /// <summary>
        /// Main entrance for Sesam (old) Fortran routines ROTNOD25 / NODRES25 from FEM postprocessor
        /// From WFtrs\WERROR\PRECTL\FEMPOST
        /// </summary>
        /// <param name="elementData">Element data</param>
        /// <param name="stressComputerData">Stress computer data</param>
        /// <returns>Results as collapsed array</returns>
        public override double[] CallSesamStressComputer(ElementData elementData, StressComputerData stressComputerData)
                    {
            // Element type 25 is not computed; every call throws NotImplementedException.
            throw new NotImplementedException("SesamConnectorEltype25.CallSesamStressComputer -- WFtrs routine to be replicated in C#");
        }

        public override double[] CallSesamStressComputer(ElementData elementData, StressComputerData stressComputerData, StreamWriter sw)
                    {
            // The StreamWriter overload throws in the same way as the overload above.
            throw new NotImplementedException("SesamConnectorEltype25.CallSesamStressComputer -- WFtrs routine to be replicated in C#");
        }
    }
}
