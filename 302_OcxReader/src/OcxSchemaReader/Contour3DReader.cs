/*
 * Converts a schema 3D contour into concept-model curves using a factory-made curve reader, and
 * exposes the private Read only through the ReadAction delegate. When the contour is a face
 * boundary, each resulting curve's UV-space flag is set from its isUVspace attribute.
 */
using OCX_Schema;
using OCX_Schema.ocx;
using OcxReader.OcxConceptModel;
using OcxReader.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OcxReader.OcxSchemaReader
{
    public class Contour3DReader : OcxSchemaReaderBase
    {
        private List<OcxCurve> Read(Contour3D_T contour)
        {
            return InvokeAndHandleExceptions(ReadContour, contour, Enumerable.Empty<OcxCurve>().ToList());
        }

        /// <summary>
        /// Accesses the <see cref="Contour3DReader"/> Read function
        /// </summary>
        public Func<Contour3D_T, List<OcxCurve>> ReadAction => Read;

        protected override string ErrorMessageObjectType()
        {
            return "Contour3DReader";
        }

        protected override string ErrorMessageOcxSchemaObjectType()
        {
            return typeof(Contour3D_T).ToString();
        }

        private List<OcxCurve> ReadContour(Contour3D_T contour)
        {
            var readContour = ReaderFactory.Create<OcxCurveReader>().ReadToMultipleCurves(contour);
            if (contour is FaceBoundaryCurveType faceBoundaryCurveType)
                readContour.ForEach(x => x.IsUvSpace = faceBoundaryCurveType.isUVspace.Exists() && faceBoundaryCurveType.isUVspace.Value.ToLowerInvariant() == "true");

            return readContour;
        }

        public Contour3DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {

        }
    }
}
