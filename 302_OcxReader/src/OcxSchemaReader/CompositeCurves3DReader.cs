/*
 * Converts a schema composite 3D curve into a list of concept-model curves by handing it to a
 * curve reader created by the factory. The call runs through the base class's exception handling.
 */
using OCX_Schema;
using OCX_Schema.ocx;
using OcxReader.OcxConceptModel;
using OcxReader.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace OcxReader.OcxSchemaReader
{
    public class CompositeCurves3DReader : OcxSchemaReaderBase
    {
        public List<OcxCurve> Read(CompositeCurve3D_T dexCurve)
        {
            // Each call builds its own empty list as the third argument, so no list instance is
            // shared between calls.
            return InvokeAndHandleExceptions(ReadCompositeCurve, dexCurve, Enumerable.Empty<OcxCurve>().ToList());
        }

        private List<OcxCurve> ReadCompositeCurve(CompositeCurve3D_T dexCurve)
        {
            var curveReader = ReaderFactory.Create<OcxCurveReader>();
            return curveReader.ReadToMultipleCurves(dexCurve);
        }

        public CompositeCurves3DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
        }
    }
}
