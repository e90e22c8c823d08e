using System.Collections.Generic;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxSchemaReader;
using OcxReader.OcxSchemaReader.Tools;

namespace OcxReader300.OcxSchemaReader
{
    /// <summary>
    /// Reads an OCX 3.0 vessel: the vessel reader of 302 with the 3.0 panel, plate and pillar readers, which
    /// leave out geometry when the import skips it and read the plates' net area.
    /// </summary>
    public class VesselReader : OcxReader.OcxSchemaReader.VesselReader
    {
        public new const string SupportedOcxSchemaVersion = "3.0.0";

        private readonly PanelReader _panelReader;
        private readonly PlatesReader _platesReader;

        public VesselReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            _panelReader = ReaderFactory.Create<PanelReader>();
            _platesReader = ReaderFactory.Create<PlatesReader>();

            // One provider for the 3.0 readers and the readers the base uses, so names stay unique across all kinds.
            var uniqueNameProvider = new UniqueNameProvider();
            new List<OcxSchemaReaderBase>
            {
                _panelReader,
                _platesReader,
                ReaderFactory.Create<PillarReader>(),
                ReaderFactory.Create<BracketReader>(),
                ReaderFactory.Create<StiffenerReader>(),
                ReaderFactory.Create<OcxReader.OcxSchemaReader.PillarReader>(),
                ReaderFactory.Create<EdgeReinforcementReader>()
            }.ForEach(x => x.InjectUniqueNameProvider(uniqueNameProvider));
        }

        protected override string SupportedVersion => SupportedOcxSchemaVersion;

        protected override List<Panel> ReadPanels(Vessel_T ocxVessel)
        {
            return Filtering.IncludeStructuralModel ? ReadCollection(ocxVessel.Panel, _panelReader.ReadAction) : new List<Panel>();
        }

        protected override List<Plate> ReadPlates(Vessel_T ocxVessel)
        {
            return Filtering.IncludePlates ? ReadCollection(FilterPlatesByFunctionType(ocxVessel.Plate), _platesReader.ReadPlateAction) : new List<Plate>();
        }
    }
}
