using OcxReader.OcxConceptModel;
using OcxReader.Interfaces;
using OCX_Schema.ocx;
using OcxReader.ExtensionMethods;
using System.Collections.Generic;
using System.Linq;

namespace OcxReader.OcxSchemaReader
{
    public partial class Hole2DReader : DexEntityReaderBase<HoleRef_T, OcxReader.OcxConceptModel.Hole2D>
    {
        protected override OcxReader.OcxConceptModel.Hole2D ReadData(HoleRef_T holeRef)
        {
            return ReadHole2D(holeRef);
        }

        /// <summary>
        /// Flattens every hole catalogue into one sequence of Hole2D entries. Cast throws if an
        /// element has another type.
        /// </summary>
        /// <summary>
        /// Reads the hole of the catalogue the reference points at: a parametric hole, or else its contour curve.
        /// </summary>
        private OcxReader.OcxConceptModel.Hole2D ReadHole2D(HoleRef_T holeRef)
        {
            var dexHole = GetDexHole2Ds().FirstOrDefault(holeRef.IsPointerTo);
            if (dexHole == null) return null;
            var isParametric = IsDefinedAsParametricHole(dexHole);
            var hole = new OcxReader.OcxConceptModel.Hole2D
            {
                ParametricHole2D = isParametric ? ReaderFactory.Create<ParametricHole2DReader>().ReadInMeters(dexHole) : null,
                Curve2D = isParametric ? null : ReaderFactory.Create<OcxCurveReader>().ReadToSingleCurve(dexHole)
            };
            ReadAttributes(dexHole, hole);
            return hole;
        }

        private IEnumerable<Hole2DType> GetDexHole2Ds()
        {
            return DexDocumentContainer.ClassCatalogue.HoleShapeCatalogue.Cast<HoleShapeCatalogue_T>().SelectMany(x => x.Hole2D.Cast<Hole2DType>());
        }

        /// <summary>
        /// True when any one of the four parametric shape forms is present.
        /// </summary>
        private static bool IsDefinedAsParametricHole(Hole2DType dexHole)
        {
            return dexHole.SymmetricalHole.Exists || dexHole.RectangularHole.Exists || dexHole.ParametricCircle.Exists || dexHole.SuperElliptical.Exists;
        }

        public Hole2DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
        }
    }
}
