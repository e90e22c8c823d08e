using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{
    /// <summary>
    /// Describes a material
    /// </summary>
    public class Material : EntityBase
    {
        /// <summary>
        /// Density of the material in kg/m3
        /// </summary>
        public double DensityInSI { get; set; }
        /// <summary>
        /// Youngs modules in MPa
        /// </summary>
        public double YoungsModulusInMPa { get; set; }
        /// <summary>
        /// A value used to characterise likely transverse strains as a consequence of a prescribed axial strain.  Should lie between 0.0 and 0.5.
        /// </summary>
        public double PoissonRatio { get; set; }
        /// <summary>
        /// Defined minimum yield stress in MPa 
        /// </summary>
        public double YieldStressInMPa { get; set; }
        /// <summary>
        /// Defined minimum tensile stress in MPa
        /// </summary>
        public double UltimateStressInMPa { get; set; }

        /// <summary>
        /// Thermal expansion is held with an explicit unit, unlike the other fields, which have
        /// fixed units.
        /// </summary>
        public Quantity ThermalExpansionCoefficient { get; set; }

        /// <summary>
        /// Material grade name as given in the file.
        /// </summary>
        public string Grade { get; set; }
    }
}
