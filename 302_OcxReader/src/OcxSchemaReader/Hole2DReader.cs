using OcxReader.OcxConceptModel;
using OcxReader.Interfaces;
using OCX_Schema.ocx;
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
