namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System;
    using System.IO;
    using Data;

    /// <summary>
    /// Base type for connection to Sesam compiled functions
    ///
    /// Calls made to Prepost fortran library, where stresscomputer '25, '26 and '28 routines can be found
    /// </summary>
    public class SesamConnector
    {
        /// <summary>
        /// Main entrance for Sesam (old) Fortran stress computer library routines
        /// </summary>
        /// <param name="elementData">Element data</param>
        /// <param name="stressComputerData">Stress computer data</param>
        /// <returns>Results as collapsed array</returns>
        public virtual double[] CallSesamStressComputer(ElementData elementData, StressComputerData stressComputerData)
        {
            // Both base overloads always throw; a subclass has to override the overload its
            // callers use.
            throw new NotImplementedException("SesamConnector::CallSesamStressComputer");
        }

        /// <summary>
        /// The StreamWriter overload is a separate virtual method; subclasses that override only
        /// the first overload still throw here.
        /// </summary>
        public virtual double[] CallSesamStressComputer(ElementData elementData, StressComputerData stressComputerData,
            StreamWriter sw)
        {
            throw new NotImplementedException("SesamConnector::CallSesamStressComputer");
        }
    }
}
