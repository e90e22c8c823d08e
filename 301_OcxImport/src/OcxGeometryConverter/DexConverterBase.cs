using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModelConcept;
using OcxImport.Interfaces;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxImport.OcxGeometryConverter
{
    /// <summary>
    /// Base of the converters of the OCX concepts into the structural model: each works on the model, the geometry
    /// service and the read vessel, and creates the converters it hands on to through the factory.
    /// </summary>
    public abstract class DexConverterBase : ILoggable
    {
        protected DexConverterBase(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory dexConverterFactory)
        {
            Model = model;
            GeometryService = geometryService;
            Vessel = vessel;
            DexConverterFactory = dexConverterFactory;
        }

        protected StructuralPart Model { get; }

        protected IGeometryAsyncService GeometryService { get; }

        protected Vessel Vessel { get; }

        protected IOcxConverterFactory DexConverterFactory { get; }

        /// <summary>
        /// Throws when the converter was given data it cannot convert.
        /// </summary>
        protected abstract void Validate();
    }
}
