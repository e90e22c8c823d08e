/*
 * Wraps a CompartmentResult and forwards its name, actual permeability, fluid volume and center of
 * gravity coordinates as read-only properties, each hidden from property grids and XML
 * serialization. The wrapped result is set only by the constructor, and every property reads from
 * it when called.
 */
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

        public StabilityAnalysisCompartmentsResults(CompartmentResult compartmentResult)
        {
            CompartmentResult = compartmentResult;
        }

        [Browsable(false), XmlIgnore]
        public string CompartmentName => CompartmentResult.Name;

        [Browsable(false), XmlIgnore]
        public Fraction ActualPermeability => CompartmentResult.ActualPermeability;

        [XmlIgnore, Browsable(false)]
        public Volume FluidVolume => CompartmentResult.FluidVolume;

        [XmlIgnore, Browsable(false)]
        public Length CenterOfGravityX => CompartmentResult.CenterOfGravityX;

        [XmlIgnore, Browsable(false)]
        public Length CenterOfGravityY => CompartmentResult.CenterOfGravityY;

        [XmlIgnore, Browsable(false)]
        public Length CenterOfGravityZ => CompartmentResult.CenterOfGravityZ;

        /// <summary>
        /// The private setter is used only by the constructor, so the wrapped compartment cannot be
        /// replaced from outside.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        private CompartmentResult CompartmentResult 
        {
            get => _compartment;
            set => _compartment = value;
        }
    }
}
