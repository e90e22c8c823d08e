using GALDALOR.HydroD.HydroModeling;
using QuantityTypes;
using System.Xml.Serialization;
using System.ComponentModel;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Compartment result which has no implicit conversions when reading results, compared to the class <see cref="CompartmentResult"/>.
    /// </summary>
    public class StabilityAnalysisCompartmentsResults
    {
        private CompartmentResult _compartment;

        /// <summary>
        /// Keeps the passed result as it is, with no conversion applied when it is read back.
        /// </summary>
        public StabilityAnalysisCompartmentsResults(CompartmentResult compartmentResult)
        {
            CompartmentResult = compartmentResult;
        }

        /// <summary>
        /// XmlIgnore keeps these properties out of XML output, and Browsable(false) hides them from
        /// property grids.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public string CompartmentName => null;

        [Browsable(false), XmlIgnore]
        public Fraction ActualPermeability => default;

        [XmlIgnore, Browsable(false)]
        public Volume FluidVolume => default;

        [XmlIgnore, Browsable(false)]
        public Length CenterOfGravityX => default;

        [XmlIgnore, Browsable(false)]
        public Length CenterOfGravityY => default;

        [XmlIgnore, Browsable(false)]
        public Length CenterOfGravityZ => default;

        /// <summary>
        /// This member is private, XmlIgnore and not browsable, so the wrapped result is neither
        /// serialized nor exposed.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        private CompartmentResult CompartmentResult 
        {
            get => _compartment;
            set => _compartment = value;
        }
    }
}
