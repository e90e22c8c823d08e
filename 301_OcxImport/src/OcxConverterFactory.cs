using System;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel;
using OcxImport.Interfaces;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxImport
{
    /// <summary>
    /// Creates the converters of one import: each gets the model, the geometry service, the vessel set last by
    /// SetData and this factory, followed by the arguments of the call.
    /// </summary>
    public class OcxConverterFactory : IOcxConverterFactory
    {
        private readonly StructuralPartModel _model;
        private readonly IGeometryAsyncService _geometryService;
        private Vessel _vessel;

        public OcxConverterFactory(StructuralPartModel model, IGeometryAsyncService geometryService, IOcxLogger logger)
        {
            _model = model;
            _geometryService = geometryService;
            OcxLogger = logger;
        }

        public IOcxLogger OcxLogger { get; }

        public T Create<T>(params object[] additionalArguments) where T : class, ILoggable
        {
            var arguments = new object[] { _model, _geometryService, _vessel, this }.Concat(additionalArguments).ToArray();
            return (T)Activator.CreateInstance(typeof(T), arguments);
        }

        public void SetData(Vessel structures)
        {
            _vessel = structures;
        }
    }
}
