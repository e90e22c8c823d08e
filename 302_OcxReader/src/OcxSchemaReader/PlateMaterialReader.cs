/*
 * Reads an OCX plate material into the concept model, keeping its first thickness in millimeters
 * and copying its attributes onto the result.
 */
using OcxReader.Interfaces;
using OCX_Schema.ocx;
using ConceptModel = OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
    public class PlateMaterialReader : DexEntityReaderBase<PlateMaterial_T,
        ConceptModel.PlateMaterial>
    {
        /// <summary>
        /// PlatesReader passes this as the default argument when reading a plate's PlateMaterial;
        /// it carries a thickness of 0.0 mm.
        /// </summary>
        public static readonly ConceptModel.PlateMaterial DefaultPlateMaterial =
            new ConceptModel.PlateMaterial{ThicknessInMilimeter = 0.0};

        #region Variables

        private QuantityReader QuantityReader { get; }

        #endregion
        #region Reading methods
        protected override ConceptModel.PlateMaterial ReadData(PlateMaterial_T dexPlateMaterial)
        {
            // The value in meters is scaled by 1000, so a thickness that converts to 0.015 m is
            // stored as 15.
            var plateMaterial = new ConceptModel.PlateMaterial
            {
                ThicknessInMilimeter = ReadFirstItem(dexPlateMaterial.Thickness,
                    QuantityReader.ReadLengthInMillimetersAction)
            };
            ReadAttributes(dexPlateMaterial, plateMaterial);
            return plateMaterial;
        }
        #endregion

        #region Constructors

        public PlateMaterialReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) :
            base(dexDocumentContainer, factory)
        {
            this.QuantityReader = ReaderFactory.Create<QuantityReader>();
        }
        #endregion
    }
}
