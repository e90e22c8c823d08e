/*
 * Reads the plates of a ComposedOf element into a list of concept-model Plates. ReadData first
 * passes the schema plates through FilterPlatesByFunctionType and then maps each remaining plate
 * with ReadPlate. ReadPlate gates the geometric members on ReadGeo, reads the rest
 * unconditionally, copies the attributes and assigns a unique "Plate_" name. IsExcluded ties the
 * whole reader to Filtering.IncludePlates.
 */
using OCX_Schema;
using OCX_Schema.ocx;
using OcxConceptModel;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using FunctionTypeEnum = OCX_Schema.ocx.functionTypeType.EnumValues;
using OcxReader.OcxSchemaReader;
using System;
using System.Collections.Generic;

namespace OcxReader300.OcxSchemaReader
{
    public class PlatesReader : DexEntityReaderBase<ComposedOf_T, List<Plate>>
    {
        private readonly LimitedByReader _limitedByReader;
        private readonly Contour3DReader _contour3DReader;
        private readonly PhysicalPropertiesReader _physicalPropertiesReader;
        private readonly UnboundedGeometryReader _unboundedGeometryReader;
        private readonly PlateMaterialReader _plateMaterialReader;
        private readonly QuantityReader _quantityReader;
        private readonly CutByReader _cutByReader;
        private readonly ExternalGeometryRefReader _externalGeometryRefReader;

        /// <summary>
        /// Exposes ReadPlate as a delegate so ReadCollection, or another caller, can map single
        /// plates.
        /// </summary>
        public Func<Plate_T, Plate> ReadPlateAction => ReadPlate;

        protected override List<Plate> ReadData(ComposedOf_T composedOf) => ReadCollection(FilterPlatesByFunctionType(composedOf.Plate), ReadPlateAction);

        private Plate ReadPlate(Plate_T ocxSchemaPlate)
        {
            // InnerContour is always null here. Offset is converted to millimetres and NetArea to
            // square meters. A plate with no PlateMaterial element receives
            // PlateMaterialReader.DefaultPlateMaterial.
            var plate = new Plate
            {
                LimitedBy         = ReadGeo ? ReadFirstItem(ocxSchemaPlate.LimitedBy, _limitedByReader.ReadAction) : null,
                OuterContour      = ReadGeo ? ReadFirstItem(ocxSchemaPlate.OuterContour, _contour3DReader.ReadAction) : null,
                InnerContour      = null,
                PhysicaProperties = ReadFirstItem(ocxSchemaPlate.PhysicalProperties, _physicalPropertiesReader.ReadAction),
                UnboundedGeometry = ReadGeo ? ReadFirstItem(ocxSchemaPlate.UnboundedGeometry, _unboundedGeometryReader.ReadAction) : null,
                PlateMaterial     = ReadFirstItem(ocxSchemaPlate.PlateMaterial, _plateMaterialReader.ReadAction, PlateMaterialReader.DefaultPlateMaterial),
                OffsetInMilimeters= ReadFirstItem(ocxSchemaPlate.Offset, _quantityReader.ReadLengthInMillimetersAction),
                FunctionType      = ocxSchemaPlate.functionType.Exists()
                                  ? new FunctionType(Enum.TryParse(ocxSchemaPlate.functionType.EnumerationValue.ToString(), out FunctionTypeEnum functionType)
                                                  ? functionType 
                                                  : FunctionTypeEnum.Invalid, 
                                                  ocxSchemaPlate.functionType.Value)
                                  : new FunctionType(),
                CutBy = ReadGeo ? ReadFirstItem(ocxSchemaPlate.PlateCutBy, _cutByReader.ReadAction) : null,
                ExternalGeometryRef = ReadFirstItem(ocxSchemaPlate.ExternalGeometryRef, _externalGeometryRefReader.ReadAction),
                NetAreaInM2 = ReadFirstItem(ocxSchemaPlate.NetArea, _quantityReader.ReadAreaInMetersAction)
            };
            ReadAttributes(ocxSchemaPlate, plate);
            // The name is assigned last, after the attributes have been copied.
            UniqueNameProvider.SetUniqueName(plate, $"Plate_");
            return plate;
        }

        /// <summary>
        /// Returns true, so plates are excluded, whenever Filtering.IncludePlates is false.
        /// </summary>
        protected override bool IsExcluded() => !Filtering.IncludePlates;

        public PlatesReader(IOcxDocumentContainer ocxDocumentContainer, IOcxReaderFactory factory) : base(ocxDocumentContainer, factory)
        {
            _limitedByReader = ReaderFactory.Create<LimitedByReader>();
            _contour3DReader = ReaderFactory.Create<Contour3DReader>();
            _physicalPropertiesReader = ReaderFactory.Create<PhysicalPropertiesReader>();
            _unboundedGeometryReader = ReaderFactory.Create<UnboundedGeometryReader>();
            _plateMaterialReader = ReaderFactory.Create<PlateMaterialReader>();
            _quantityReader = ReaderFactory.Create<QuantityReader>();
            _cutByReader = ReaderFactory.Create<CutByReader>();
            _externalGeometryRefReader = ReaderFactory.Create<ExternalGeometryRefReader>();
        }
    }
}
