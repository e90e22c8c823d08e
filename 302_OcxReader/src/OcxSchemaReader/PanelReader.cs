/*
 * Turns an OCX Panel into the concept model Panel by handing each child element to its own
 * sub-reader. All sub-readers are created once in the constructor through the reader factory and
 * reused for every panel. ReadData drives the sequence: it sets the item description, runs
 * ReadPanel inside the base class exception handling, copies attributes onto the result and
 * finally gives it a unique name. A panel whose function type the shared Filtering settings reject
 * keeps its geometry, contour, physical properties, pillars, function type and tightness. Its
 * seams, plates and brackets are left empty and its cut and stiffener data null.
 */
using System.Collections.Generic;
using OcxReader.Interfaces;
using ConceptModel = OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// Reads the OCX Panel object into the Panel concept model.
    /// </summary>
    public class PanelReader : DexEntityReaderBase<OCX_Schema.ocx.Panel_T, ConceptModel.Panel>
    {
        /// <summary>
        /// The read data for a Panel.
        /// </summary>
        /// <param name="dexSchemaPanel">The OCX_Schema Panel.</param>
        /// <returns>The Panel.</returns>
        protected override ConceptModel.Panel ReadData(OCX_Schema.ocx.Panel_T dexSchemaPanel)
        {
            // The item description is set before reading starts. ReadAttributes and SetUniqueName
            // below both work on the panel that ReadPanel returns, so they must come after it.
            SetItemDescription(dexSchemaPanel);
            var panel = InvokeAndHandleExceptions(ReadPanel, dexSchemaPanel);
            ReadAttributes(dexSchemaPanel, panel);

            // Naming is the last step, done once the panel and its attributes are filled in;
            // "Panel_" is the prefix handed to the shared provider.
            UniqueNameProvider.SetUniqueName(panel, "Panel_");

            return panel;
        }

        /// <summary>
        /// Returns the message to be logged when the OCX schema object is <c>OCX_Schema.ocx.Panel_T</c>.
        /// </summary>
        /// <returns>The error message.</returns>
        protected override string ErrorMessageOcxSchemaObjectType()
        {
            // typeof(...).ToString() yields the full type name, OCX_Schema.ocx.Panel_T.
            return typeof(OCX_Schema.ocx.Panel_T).ToString();
        }

        /// <summary>
        /// Returns the message to be logged when the reader fails to read an OCX schema object.
        /// </summary>
        /// <returns>The error message.</returns>
        protected override string ErrorMessageObjectType()
        {
            return "Panel";
        }
        
        
        private ConceptModel.Panel ReadPanel(OCX_Schema.ocx.Panel_T ocxPanel)
        {
            // Worked out once up front, so every excluded-branch choice in the initializer below
            // uses the same answer.
            bool panelIsExcluded = IsPanelExcluded(ocxPanel);
            // Excluded panels get empty lists for Seams, Plates and Brackets but null for CutBy
            // and StiffenedBy, so consumers must handle both forms. Pillars are read from the
            // first ComposedOf whenever it exists, even for an excluded panel, and with no
            // ComposedOf they become an empty list. Plates and Brackets read that same ComposedOf
            // through separate readers. Missing functionType or tightness attributes yield
            // default-constructed values rather than null.
            var panel = new ConceptModel.Panel
            {
                UnboundedGeometry = ReadFirstItem(ocxPanel.UnboundedGeometry, _unboundedGeometryReader.ReadAction),
                LimitedBy = ReadFirstItem(ocxPanel.LimitedBy, _limitedByReader.ReadAction),
                Seams = panelIsExcluded ? new List<ConceptModel.Seam>() : ReadFirstItem(ocxPanel.SplitBy, _seamsReader.ReadAction),
                Plates = panelIsExcluded ? new List<ConceptModel.Plate>() : ReadFirstItem(ocxPanel.ComposedOf, _platesReader.ReadAction),
                Pillars = ocxPanel.ComposedOf.Exists ? ReadCollection(ocxPanel.ComposedOf.First.Pillar, _pillarReader.ReadAction) : new List<ConceptModel.Pillar>(),
                CutBy = panelIsExcluded ? null : ReadFirstItem(ocxPanel.CutBy, _cutByReader.ReadAction),
                StiffenedBy = panelIsExcluded ? null : ReadFirstItem(ocxPanel.StiffenedBy, _stiffenedByReader.ReadAction),
                Brackets = panelIsExcluded ? new List<ConceptModel.Bracket>() : ReadFirstItem(ocxPanel.ComposedOf, _bracketsReader.ReadAction),
                OuterContour = ReadFirstItem(ocxPanel.OuterContour, _contour3DReader.ReadAction),
                PhysicaProperties = ReadFirstItem(ocxPanel.PhysicalProperties, _physicalPropertiesReader.ReadAction),
                FunctionType = ocxPanel.functionType.Exists() ? new ConceptModel.FunctionType(ocxPanel.functionType.EnumerationValue, ocxPanel.functionType.Value) : new ConceptModel.FunctionType(),
                Tightness = ocxPanel.tightness.Exists() ? new ConceptModel.Tightness(ocxPanel.tightness.EnumerationValue, ocxPanel.tightness.Value) : new ConceptModel.Tightness(),
            };
            return panel;
        }

        private bool IsPanelExcluded(OCX_Schema.ocx.Panel_T ocxPanel)
        {
            // A panel with no functionType attribute is never excluded; only a present value that
            // Filtering does not include excludes it.
            return ocxPanel.functionType.Exists() && !Filtering.IsIncluded(ocxPanel.functionType.EnumerationValue);
        }

        #region Constructors

        public PanelReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            _seamsReader = ReaderFactory.Create<SeamsReader>();
            _platesReader = ReaderFactory.Create<PlatesReader>();
            _limitedByReader = ReaderFactory.Create<LimitedByReader>();
            _cutByReader = ReaderFactory.Create<CutByReader>();
            _stiffenedByReader = ReaderFactory.Create<StiffenedByReader>();
            _bracketsReader = ReaderFactory.Create<BracketsReader>();
            _contour3DReader = ReaderFactory.Create<Contour3DReader>();
            _unboundedGeometryReader = ReaderFactory.Create<UnboundedGeometryReader>();
            _physicalPropertiesReader = ReaderFactory.Create<PhysicalPropertiesReader>();
            _pillarReader = ReaderFactory.Create<PillarReader>();
        }

        /// <summary>
        /// The private variables containing the IOcxReader to be used to read the geometry related data.
        /// </summary>
        private readonly SeamsReader _seamsReader;
        private readonly PlatesReader _platesReader;
        private readonly LimitedByReader _limitedByReader;
        private readonly CutByReader _cutByReader;
        private readonly StiffenedByReader _stiffenedByReader;
        private readonly BracketsReader _bracketsReader;
        private readonly Contour3DReader _contour3DReader;
        private readonly UnboundedGeometryReader _unboundedGeometryReader;
        private readonly PhysicalPropertiesReader _physicalPropertiesReader;
        private readonly PillarReader _pillarReader;
        #endregion
    }
}
