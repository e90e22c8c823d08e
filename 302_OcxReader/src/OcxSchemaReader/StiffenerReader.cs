/*
 * Builds a Stiffener concept object from an OCX Stiffener_T element. ReadData is the entry point:
 * it records the item description, builds the core object in ReadStiffener through
 * InvokeAndHandleExceptions, then adds the material reference and attributes, and finally assigns
 * a unique name. ReadStiffener hands each child element to a dedicated sub-reader that the
 * constructor creates once and every call reuses. Curve, vector and point readers are instead
 * requested from the factory on each call.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Attributes;
using OcxReader.OcxConceptModel.ConnectionConfigurations;
using OcxReader.OcxSchemaReader.EndConnectionReaders;
using OCX_Schema.ocx;
using EndCut = OcxReader.OcxConceptModel.ConnectionConfigurations.EndCut;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// Reads one stiffener per ReadData call. The sub-reader fields must be assigned in the
    /// constructor before any read, because ReadStiffener uses them directly.
    /// </summary>
    public class StiffenerReader : DexEntityReaderBase<Stiffener_T, Stiffener>
    {
        private readonly PhysicalPropertiesReader _physicalPropertiesReader;
        private readonly ConnectionConfigurationReader _connectionConfigurationReader;
        private readonly PenetrationReader _penetrationReader;
        private readonly SectionRefReader _sectionRefReader;
        private readonly QuantityReader _quantityReader;
        private readonly CutByReader _cutByReader;
        private readonly LimitedByReader _limitedByReader;
        private readonly EndCutReader _endCutReader;
        private readonly ExternalGeometryRefReader _externalGeometryRefReader;
        private readonly Contour3DReader _contour3DReader;

        /// <summary>
        /// The steps run in a fixed order: description first, then the core object, and the
        /// material reference and attributes only after the object exists. The name is assigned
        /// last with the prefix "Stiffener_".
        /// </summary>
        protected override Stiffener ReadData(Stiffener_T ocxStiffener)
        {
            SetItemDescription(ocxStiffener);

            var stiffener = InvokeAndHandleExceptions(ReadStiffener, ocxStiffener);

            ReadMaterialRef(ocxStiffener, stiffener);
            ReadAttributes(ocxStiffener, stiffener);

            UniqueNameProvider.SetUniqueName(stiffener, "Stiffener_");
            return stiffener;
        }

        /// <summary>
        /// Returns without doing anything when ReadStiffener produced no object, so a failed core
        /// read does not fail again here.
        /// </summary>
        private void ReadMaterialRef(Stiffener_T ocxStiffener, Stiffener stiffener)
        {
            if (stiffener == null)
                return;

            // MaterialRef is always set to a fresh instance, even when the element has no
            // MaterialRef child. When several are present, only the first one's attributes are
            // copied.
            stiffener.MaterialRef = new EntityRefBase();
            if (ocxStiffener.MaterialRef.Exists)
                ReadAttributes(ocxStiffener.MaterialRef.First, stiffener.MaterialRef);
        }

        /// <summary>
        /// Builds the whole object in one initializer. Single-valued children take the first
        /// matching element through ReadFirstItem, and repeated children are read into collections.
        /// </summary>
        private Stiffener ReadStiffener(Stiffener_T ocxStiffener)
        {
            var curveReader = ReaderFactory.Create<OcxCurveReader>();

            // OffsetInMm uses the millimetre quantity action, while the lengths in the other
            // readers here use metres. When no TraceLine child exists, the curve reader is given
            // the stiffener element itself. An absent functionType attribute gives a default
            // FunctionType.
            var stiffener = new Stiffener
            {
                SectionRef = ReadFirstItem(ocxStiffener.SectionRef, _sectionRefReader.ReadAction),
                TraceLine = ocxStiffener.TraceLine.Exists ? curveReader.ReadToSingleCurve(ocxStiffener.TraceLine.First) : curveReader.ReadToSingleCurve(ocxStiffener),
                Inclination = ReadInclination(ocxStiffener),
                PhysicaProperties = ReadFirstItem(ocxStiffener.PhysicalProperties, _physicalPropertiesReader.ReadAction),
                ConnectionConfiguration = ReadCollection(ocxStiffener.ConnectionConfiguration, _connectionConfigurationReader.ReadAction),
                Penetrations = ReadCollection(ocxStiffener.Penetration, _penetrationReader.ReadAction),
                OffsetInMm = ReadFirstItem(ocxStiffener.Offset, _quantityReader.ReadLengthInMillimetersAction),
                CutBy = ReadFirstItem(ocxStiffener.CutBy, _cutByReader.ReadAction),
                LimitedBy = ReadFirstItem(ocxStiffener.LimitedBy, _limitedByReader.ReadAction),
                FunctionType = ocxStiffener.functionType.Exists() ? new FunctionType(ocxStiffener.functionType.EnumerationValue, ocxStiffener.functionType.Value) : new FunctionType(),
                EndCutEnd1 = ReadFirstItem(ocxStiffener.EndCutEnd1, _endCutReader.ReadAction),
                EndCutEnd2 = ReadFirstItem(ocxStiffener.EndCutEnd2, _endCutReader.ReadAction),
                WebContour = ReadFirstItem(ocxStiffener.WebContour, _contour3DReader.ReadAction),
                FlangeContours = ReadCollection(ocxStiffener.FlangeContour, _contour3DReader.ReadAction),
                ExternalGeometryRef = ReadFirstItem(ocxStiffener.ExternalGeometryRef, _externalGeometryRefReader.ReadAction)
            };

            return stiffener;
        }

        /// <summary>
        /// Only the first Inclination element is read. Directions are normalized and positions are
        /// converted to metres.
        /// </summary>
        private Inclination ReadInclination(Stiffener_T ocxStiffener)
        {
            var directionReader = ReaderFactory.Create<Vector3DReader>();
            var pointReader = ReaderFactory.Create<Point3DReader>();

            // The lists start empty, so a stiffener without an Inclination still gets an
            // Inclination object whose three lists are empty, never null.
            List<Vector3D> webDirection = new List<Vector3D>();
            List<Vector3D> flangeDirection = new List<Vector3D>();
            List<Point3D> position = new List<Point3D>();

            if (ocxStiffener.Inclination.Exists)
            {
                var ocxInclination = ocxStiffener.Inclination.First;

                webDirection = ReadCollection(ocxInclination.WebDirection, directionReader.ReadNormalizedAction);
                flangeDirection = ReadCollection(ocxInclination.FlangeDirection, directionReader.ReadNormalizedAction);
                position = ReadCollection(ocxInclination.Position, pointReader.ReadInMetersAction);
            }

            var inclination = new Inclination
            {
                WebDirection = webDirection,
                FlangeDirection = flangeDirection,
                Position = position
            };

            return inclination;
        }

        protected override string ErrorMessageObjectType() => "Stiffener";

        protected override string ErrorMessageOcxSchemaObjectType() => typeof(Stiffener_T).ToString();

        public StiffenerReader(IOcxDocumentContainer ocxDocumentContainer, IOcxReaderFactory factory) : base(ocxDocumentContainer, factory)
        {
            _physicalPropertiesReader = ReaderFactory.Create<PhysicalPropertiesReader>();
            _connectionConfigurationReader = ReaderFactory.Create<ConnectionConfigurationReader>();
            _penetrationReader = ReaderFactory.Create<PenetrationReader>();
            _sectionRefReader = ReaderFactory.Create<SectionRefReader>();
            _quantityReader = ReaderFactory.Create<QuantityReader>();
            _cutByReader = ReaderFactory.Create<CutByReader>();
            _limitedByReader = ReaderFactory.Create<LimitedByReader>();
            _endCutReader = ReaderFactory.Create<EndCutReader>();
            _contour3DReader = ReaderFactory.Create<Contour3DReader>();
            _externalGeometryRefReader = ReaderFactory.Create<ExternalGeometryRefReader>();
        }
    }
}
