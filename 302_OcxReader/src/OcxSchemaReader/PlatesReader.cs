/*
 * Reads the plates listed under an OCX ComposedOf element into a list of concept model plates.
 * ReadData narrows the plate list with FilterPlatesByFunctionType and then reads each remaining
 * plate with ReadPlate through ReadCollection. Each plate's child elements are handled by
 * sub-readers created once in the constructor. After that its attributes are copied and it gets a
 * unique name with the "Plate_" prefix. IsExcluded ties the whole reader to the IncludePlates
 * value of the shared Filtering settings.
 */
using System;
using System.Collections.Generic;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Attributes;
using OCX_Schema.ocx;
using ConceptModel = OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// Reads the a list of OCX Plate - contained in ComposedOf - into a list of Plates.
    /// </summary>
    public class PlatesReader : DexEntityReaderBase<ComposedOf_T, List<Plate>>
    {
        #region Variables

        /// <summary>
        /// One sub-reader per plate child element; all are created from the factory in the
        /// constructor and shared by every plate this reader reads.
        /// </summary>
        private readonly LimitedByReader _limitedByReader;
        private readonly Contour3DReader _contour3DReader;
        private readonly PhysicalPropertiesReader _physicalPropertiesReader;
        private readonly UnboundedGeometryReader _unboundedGeometryReader;
        private readonly PlateMaterialReader _plateMaterialReader;
        private readonly QuantityReader _quantityReader;
        private readonly CutByReader _cutByReader; 
        private readonly ExternalGeometryRefReader _externalGeometryRefReader;
        #endregion

        /// <summary>
        /// Exposes ReadPlate as a delegate so it can be handed to ReadCollection; being public, it
        /// also lets callers outside the class read single plates.
        /// </summary>
        public Func<Plate_T, Plate> ReadPlateAction => ReadPlate;

        #region Reading methods
        protected override List<ConceptModel.Plate> ReadData(ComposedOf_T composedOf)
        {
            return ReadCollection(FilterPlatesByFunctionType(composedOf.Plate), ReadPlateAction);
        }

        private Plate ReadPlate(Plate_T ocxSchemaPlate)
        {
            // PlateMaterial is given PlateMaterialReader.DefaultPlateMaterial as its default.
            // Offset is stored in millimeters, so 0.02 m becomes 20. A missing functionType yields
            // a default FunctionType instead of null.
            var plate = new Plate
            {
                LimitedBy = ReadFirstItem(ocxSchemaPlate.LimitedBy, _limitedByReader.ReadAction),
                OuterContour = ReadFirstItem(ocxSchemaPlate.OuterContour, _contour3DReader.ReadAction),
                InnerContour = ReadFirstItem(ocxSchemaPlate.InnerContour, _contour3DReader.ReadAction),
                PhysicaProperties = ReadFirstItem(ocxSchemaPlate.PhysicalProperties,
                    _physicalPropertiesReader.ReadAction),
                UnboundedGeometry =
                    ReadFirstItem(ocxSchemaPlate.UnboundedGeometry, _unboundedGeometryReader.ReadAction),
                PlateMaterial = ReadFirstItem(ocxSchemaPlate.PlateMaterial, _plateMaterialReader.ReadAction,
                    PlateMaterialReader.DefaultPlateMaterial),
                OffsetInMilimeters =  ReadFirstItem(ocxSchemaPlate.Offset, _quantityReader.ReadLengthInMillimetersAction),
                FunctionType = ocxSchemaPlate.functionType.Exists() ? 
                    new ConceptModel.FunctionType(ocxSchemaPlate.functionType.EnumerationValue, ocxSchemaPlate.functionType.Value) : 
                    new ConceptModel.FunctionType(),
                CutBy = ReadFirstItem(ocxSchemaPlate.CutBy, _cutByReader.ReadAction),
                ExternalGeometryRef = ReadFirstItem(ocxSchemaPlate.ExternalGeometryRef, _externalGeometryRefReader.ReadAction)
            };

            ReadAttributes(ocxSchemaPlate, plate);

            // Named last, after attributes are copied, using the "Plate_" prefix.
            UniqueNameProvider.SetUniqueName(plate, "Plate_");

            return plate;
        }

        protected override bool IsExcluded()
        {
            // Reports exclusion whenever IncludePlates is false, regardless of what the ComposedOf
            // contains.
            return !Filtering.IncludePlates;
        }

        #endregion

        #region Constructors

        public PlatesReader(IOcxDocumentContainer ocxDocumentContainer, IOcxReaderFactory factory) :
            base(ocxDocumentContainer, factory)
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

        #endregion
    }
}
