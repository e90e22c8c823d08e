/*
 * Reads a plate material reference into a concept-model PlateMaterial. It converts the thickness
 * to millimetres with a cached QuantityReader and then copies the reference's attributes. A static
 * default material with zero thickness is offered to callers that need a value when a plate names
 * no material.
 */
using OCX_Schema.ocx;
using OcxConceptModel;
using OcxConceptModel.Interfaces;
using OcxReader300.Interfaces;

namespace OcxReader300.OcxSchemaReader
{
    public class PlateMaterialReader : DexEntityReaderBase<PlateMaterialRef_T, OcxConceptModel.OcxConceptModel.PlateMaterial>
    {
        private QuantityReader QuantityReader { get; }
        /// <summary>
        /// Created once as a static, with ThicknessInMilimeter 0.0. PlatesReader passes it to
        /// ReadFirstItem as the default value.
        /// </summary>
        public static readonly OcxConceptModel.OcxConceptModel.PlateMaterial DefaultPlateMaterial = new OcxConceptModel.OcxConceptModel.PlateMaterial { ThicknessInMilimeter = 0.0 };

        protected override OcxConceptModel.OcxConceptModel.PlateMaterial ReadData(PlateMaterialRef_T dexPlateMaterial)
        {
            var plateMaterial = new OcxConceptModel.OcxConceptModel.PlateMaterial
            {
                ThicknessInMilimeter = ReadFirstItem(dexPlateMaterial.Thickness, QuantityReader.ReadLengthInMillimetersAction)
            };
            ReadAttributes(dexPlateMaterial, plateMaterial);
            return plateMaterial;
        }

        public PlateMaterialReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            QuantityReader = ReaderFactory.Create<QuantityReader>();
        }
    }
}
