/*
 * Turns an OCX schema pillar into a concept-model Pillar. ReadData sets the item description, runs
 * ReadPillar through the base exception handler, then fills MaterialRef, copies attributes and
 * gives the pillar a unique "Pillar_" name, in that order. ReadPillar passes child elements to
 * sub-readers created in the constructor, and ReadGeo gates the geometric members, which become
 * null when it is off. Section reference, physical properties, function type and external geometry
 * reference are read whatever ReadGeo is set to.
 */
using OBBEBEX.One.Geometry;
using OCX_Schema;
using OCX_Schema.ocx;
using OcxConceptModel;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Attributes;
using OcxReader.OcxConceptModel.ConnectionConfigurations;
using FunctionTypeEnum = OCX_Schema.ocx.functionTypeType.EnumValues;
using OcxReader.OcxSchemaReader;
using System;
using System.Collections.Generic;

namespace OcxReader300.OcxSchemaReader
{
    public class PillarReader : DexEntityReaderBase<Pillar_T, Pillar>
    {
        private readonly PhysicalPropertiesReader _physicalPropertiesReader;
        /// <summary>
        /// The end-connection readers are referenced by their full namespace.
        /// </summary>
        private readonly OcxReader.OcxSchemaReader.EndConnectionReaders.ConnectionConfigurationReader _connectionConfigurationReader;
        private readonly OcxReader.OcxSchemaReader.EndConnectionReaders.PenetrationReader             _penetrationReader;
        private readonly SectionRefReader       _sectionRefReader;
        private readonly CutByReader            _cutByReader;
        private readonly LimitedByReader        _limitedByReader;
        private readonly ExternalGeometryRefReader _externalGeometryRefReader;

        protected override Pillar ReadData(Pillar_T ocxPillar)
        {
            SetItemDescription(ocxPillar);
            var pillar = InvokeAndHandleExceptions(ReadPillar, ocxPillar);
            // This runs after the guarded read, so it must cope with a pillar that was not
            // produced.
            ReadMaterialRef(ocxPillar, pillar);
            ReadAttributes(ocxPillar, pillar);
            UniqueNameProvider.SetUniqueName(pillar, $"Pillar_");
            return pillar;
        }

        /// <summary>
        /// An empty EntityRefBase is always attached, even when the schema has no MaterialRef.
        /// Attributes are copied into it only if a MaterialRef element exists, so consumers never
        /// see a null MaterialRef on a non-null pillar.
        /// </summary>
        private void ReadMaterialRef(Pillar_T ocxPillar, Pillar pillar)
        {
            if (pillar is null) return;
            pillar.MaterialRef = new EntityRefBase();
            if (ocxPillar.MaterialRef.Exists) ReadAttributes(ocxPillar.MaterialRef.First, pillar.MaterialRef);
        }

        private Pillar ReadPillar(Pillar_T ocxPillar)
        {
            // Created on each call, because it is used only for the trace line.
            var ocxCurveReader = ReaderFactory.Create<OcxCurveReader>();
            return new Pillar
            {
                SectionRef        = ReadFirstItem(ocxPillar.SectionRef, _sectionRefReader.ReadAction),
                TraceLine         = ReadGeo ? (ocxPillar.TraceLine.Exists ? ocxCurveReader.ReadToSingleCurve(ocxPillar.TraceLine.First) : ocxCurveReader.ReadToSingleCurve(ocxPillar)) : null,
                Inclination       = ReadGeo ? ReadInclination(ocxPillar) : null,
                PhysicaProperties = ReadFirstItem(ocxPillar.PhysicalProperties, _physicalPropertiesReader.ReadAction),

                ConnectionConfiguration = ReadGeo ? ReadCollection(ocxPillar.ConnectionConfiguration, _connectionConfigurationReader.ReadAction) : null,
                Penetrations      = ReadGeo ? ReadCollection(ocxPillar.Penetration, _penetrationReader.ReadAction) : null,
                CutBy             = ReadGeo ? ReadFirstItem(ocxPillar.CutBy, _cutByReader.ReadAction) : null,
                LimitedBy         = ReadGeo ? ReadFirstItem(ocxPillar.LimitedBy, _limitedByReader.ReadAction) : null,
                FunctionType      = ocxPillar.functionType.Exists()
                                  ? new FunctionType(Enum.TryParse(ocxPillar.functionType.EnumerationValue.ToString(), out FunctionTypeEnum functionType)
                                       ? functionType
                                       : FunctionTypeEnum.Invalid,
                                       ocxPillar.functionType.Value)
                                  : new FunctionType(),
                ExternalGeometryRef = ReadFirstItem(ocxPillar.ExternalGeometryRef, _externalGeometryRefReader.ReadAction),
            };
        }

        /// <summary>
        /// Always returns an Inclination. When the schema has none, all three lists are empty
        /// rather than null. Web and flange directions are normalized, and positions are converted
        /// to meters.
        /// </summary>
        private Inclination ReadInclination(Pillar_T ocxPillar)
        {
            var vector3DReader = ReaderFactory.Create<Vector3DReader>();
            var point3DReader = ReaderFactory.Create<Point3DReader>();
            List<Vector3D> webDirection = new List<Vector3D>();
            List<Vector3D> flangeDirection = new List<Vector3D>();
            List<Point3D> position = new List<Point3D>();

            if (ocxPillar.Inclination.Exists)
            {
                var inclinationSchemaObject = ocxPillar.Inclination.First;
                webDirection = ReadCollection(inclinationSchemaObject.WebDirection, vector3DReader.ReadNormalizedAction);
                flangeDirection = ReadCollection(inclinationSchemaObject.FlangeDirection, vector3DReader.ReadNormalizedAction);
                position = ReadCollection(inclinationSchemaObject.Position, point3DReader.ReadInMetersAction);
            }

            return new Inclination
            {
                WebDirection = webDirection,
                FlangeDirection = flangeDirection,
                Position = position
            };
        }
        protected override string ErrorMessageObjectType() => "Pillar";
        protected override string ErrorMessageOcxSchemaObjectType() => typeof(Pillar_T).ToString();

        public PillarReader(IOcxDocumentContainer ocxDocumentContainer, IOcxReaderFactory factory) : base(ocxDocumentContainer, factory)
        {
            _physicalPropertiesReader = ReaderFactory.Create<PhysicalPropertiesReader>();
            _connectionConfigurationReader = ReaderFactory.Create<OcxReader.OcxSchemaReader.EndConnectionReaders.ConnectionConfigurationReader>();
            _penetrationReader             = ReaderFactory.Create<OcxReader.OcxSchemaReader.EndConnectionReaders.PenetrationReader>();
            _sectionRefReader       = ReaderFactory.Create<SectionRefReader>();
            _cutByReader            = ReaderFactory.Create<CutByReader>();
            _limitedByReader        = ReaderFactory.Create<LimitedByReader>();
            _externalGeometryRefReader = ReaderFactory.Create<ExternalGeometryRefReader>();
        }
    }
}
