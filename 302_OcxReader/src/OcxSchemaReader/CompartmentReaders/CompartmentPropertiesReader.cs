/*
 * Maps a schema CompartmentProperties_T onto a CompartmentProperties object. Each value is
 * converted to the unit named in its target property through a QuantityReader and a Point3DReader,
 * both created by the reader factory in the constructor.
 */
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Compartments;

namespace OcxReader.OcxSchemaReader.CompartmentReaders
{
    /// <summary>
    /// Reader for OCX concept model CompartmentProperties.
    /// </summary>
    public class CompartmentPropertiesReader : DexEntityReaderBase<CompartmentProperties_T, CompartmentProperties>
    {
        private QuantityReader QuantityReader { get; }
        private Point3DReader Point3DReader { get; }

        public CompartmentPropertiesReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory)
            : base(dexDocumentContainer, factory)
        { 
            QuantityReader = ReaderFactory.Create<QuantityReader>();
            Point3DReader = ReaderFactory.Create<Point3DReader>();
        }

        protected override CompartmentProperties ReadData(CompartmentProperties_T dexCompartmentProperties)
        {
            // Volume keeps its unit-neutral quantity and passes null as ReadFirstItem's third
            // argument, and the center of gravity passes no third argument at all. The air pipe
            // and filling heights are converted to meters and the relief valve pressure to MPa,
            // each with 0. AirPipeTopInMeters is filled from the AirPipeHeight element.
            var compartmentProperties = new CompartmentProperties
            {
                Volume = this.ReadFirstItem(dexCompartmentProperties.Volume, QuantityReader.ReadQuantityAction, null),

                CenterOfGravityInMeters = this.ReadFirstItem(dexCompartmentProperties.CenterOfGravity, Point3DReader.ReadInMetersAction),

                AirPipeTopInMeters = this.ReadFirstItem(dexCompartmentProperties.AirPipeHeight, QuantityReader.ReadLengthInMetersAction, 0),

                FillingHeightInM = this.ReadFirstItem(dexCompartmentProperties.FillingHeight, QuantityReader.ReadLengthInMetersAction,0),

                ReliefValvePressureInMPa = this.ReadFirstItem(dexCompartmentProperties.ReliefValvePressure, QuantityReader.ReadPressureInMPaAction, 0),
            };
            return compartmentProperties;
        }
    }
}
