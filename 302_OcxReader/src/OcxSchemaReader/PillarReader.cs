/*
 * Converts an OCX pillar element into the concept-model Pillar. ReadData sets the item description
 * and builds the pillar inside InvokeAndHandleExceptions. It then fills the material reference,
 * copies attributes and assigns a unique name with the "Pillar_" prefix. The build reads section,
 * physical properties, cut-by, limited-by and external geometry references from their first OCX
 * entries, and every connection configuration and penetration into collections. Each of these uses
 * a sub-reader created once in the constructor. Inclination directions are normalized and
 * positions converted to meters.
 */
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxSchemaReader.EndConnectionReaders;
using OcxReader.OcxSchemaReader.Tools;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OCX_Schema.ocx;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// Reader for <see cref="Pillar"/>.
    /// </summary>
    public class PillarReader : DexEntityReaderBase<Pillar_T, OcxConceptModel.Pillar>
    {
        #region Private readers

        private readonly PhysicalPropertiesReader _physicalPropertiesReader;
        private readonly ConnectionConfigurationReader _connectionConfigurationReader;
        private readonly PenetrationReader _penetrationReader;
        private readonly SectionRefReader _sectionRefReader;
        private readonly CutByReader _cutByReader;
        private readonly LimitedByReader _limitedByReader;
        private readonly ExternalGeometryRefReader _externalGeometryRefReader;

        #endregion Private readers

        /// <summary>
        /// Reads the pillar.
        /// </summary>
        /// <param name="ocxPillar">The <see cref="Pillar_T"/> OCX object.</param>
        /// <returns>The concept model equivalent to the OCX object.</returns>
        protected override OcxConceptModel.Pillar ReadData(Pillar_T ocxPillar)
        {
            SetItemDescription(ocxPillar);
            var pillar = InvokeAndHandleExceptions(ReadPillar, ocxPillar);
            // ReadMaterialRef runs on whatever InvokeAndHandleExceptions returned, and does
            // nothing when that is null.
            ReadMaterialRef(ocxPillar, pillar);
            ReadAttributes(ocxPillar, pillar);

            UniqueNameProvider.SetUniqueName(pillar, "Pillar_");
            return pillar;
        }

        private void ReadMaterialRef(Pillar_T ocxPillar, OcxConceptModel.Pillar pillar)
        {
            if (pillar == null)
                return;

            // MaterialRef is always assigned, even with no OCX MaterialRef, so the pillar carries
            // a non-null reference. Attributes come only from the first MaterialRef entry, and
            // only when one exists.
            pillar.MaterialRef = new EntityRefBase();
            if (ocxPillar.MaterialRef.Exists)
                ReadAttributes(ocxPillar.MaterialRef.First, pillar.MaterialRef);
        }

        private OcxConceptModel.Pillar ReadPillar(Pillar_T ocxPillar)
        {
            // A curve reader is requested from the factory on every ReadPillar call instead of
            // being held as a field.
            var curveReader = ReaderFactory.Create<OcxCurveReader>();

            // TraceLine has a fallback: when no TraceLine element exists, the whole pillar element
            // is handed to ReadToSingleCurve, so the curve reader is called in both cases.
            // FunctionType uses the enumeration and raw value when the attribute exists, and a
            // default FunctionType otherwise.
            var pillar = new OcxConceptModel.Pillar
            {
                SectionRef = ReadFirstItem(ocxPillar.SectionRef, _sectionRefReader.ReadAction),
                TraceLine = ocxPillar.TraceLine.Exists ? curveReader.ReadToSingleCurve(ocxPillar.TraceLine.First) : curveReader.ReadToSingleCurve(ocxPillar),
                Inclination = ReadInclination(ocxPillar),
                PhysicaProperties = ReadFirstItem(ocxPillar.PhysicalProperties, _physicalPropertiesReader.ReadAction),
                ConnectionConfiguration = ReadCollection(ocxPillar.ConnectionConfiguration, _connectionConfigurationReader.ReadAction),
                Penetrations = ReadCollection(ocxPillar.Penetration, _penetrationReader.ReadAction),
                CutBy = ReadFirstItem(ocxPillar.CutBy, _cutByReader.ReadAction),
                LimitedBy = ReadFirstItem(ocxPillar.LimitedBy, _limitedByReader.ReadAction),
                FunctionType = ocxPillar.functionType.Exists() ? new FunctionType(ocxPillar.functionType.EnumerationValue, ocxPillar.functionType.Value) : new FunctionType(),
                ExternalGeometryRef = ReadFirstItem(ocxPillar.ExternalGeometryRef, _externalGeometryRefReader.ReadAction)
            };
            return pillar;
        }

        /// <summary>
        /// Only the first OCX Inclination element is read, with web and flange directions
        /// normalized and positions converted to meters. Because the lists start empty, a pillar
        /// without an Inclination element still gets an Inclination with three empty, non-null
        /// lists.
        /// </summary>
        private OcxConceptModel.Inclination ReadInclination(Pillar_T ocxPillar)
        {
            var vectorReader = ReaderFactory.Create<Vector3DReader>();
            var pointReader = ReaderFactory.Create<Point3DReader>();

            var webDirections = new List<Vector3D>();
            var flangeDirection = new List<Vector3D>();
            var position = new List<Point3D>();

            if (ocxPillar.Inclination.Exists)
            {
                var inclination = ocxPillar.Inclination.First;
                webDirections = ReadCollection(inclination.WebDirection, vectorReader.ReadNormalizedAction);
                flangeDirection = ReadCollection(inclination.FlangeDirection, vectorReader.ReadNormalizedAction);
                position = ReadCollection(inclination.Position, pointReader.ReadInMetersAction);
            }
            return new OcxConceptModel.Inclination
            {
                WebDirection = webDirections,
                FlangeDirection = flangeDirection,
                Position = position
            };
        }

        /// <summary>
        /// These overrides supply the display name and the OCX schema type name that the base class
        /// uses in its error messages.
        /// </summary>
        protected override string ErrorMessageObjectType()
        {
            return "Pillar";
        }
        protected override string ErrorMessageOcxSchemaObjectType()
        {
            return typeof(Pillar_T).ToString();
        }
        
        public PillarReader(IOcxDocumentContainer ocxDocumentContainer, IOcxReaderFactory factory) : base(ocxDocumentContainer, factory)
        {
            _physicalPropertiesReader = ReaderFactory.Create<PhysicalPropertiesReader>();
            _connectionConfigurationReader = ReaderFactory.Create<ConnectionConfigurationReader>();
            _penetrationReader = ReaderFactory.Create<PenetrationReader>();
            _sectionRefReader = ReaderFactory.Create<SectionRefReader>();
            _cutByReader = ReaderFactory.Create<CutByReader>();
            _limitedByReader = ReaderFactory.Create<LimitedByReader>();
            _externalGeometryRefReader = ReaderFactory.Create<ExternalGeometryRefReader>();
        }
    }
}
