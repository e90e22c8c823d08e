/*
 * Converts an OCX edge reinforcement element into the concept-model EdgeReinforcement. ReadData
 * sets the item description, builds the object inside InvokeAndHandleExceptions, copies attributes
 * and then assigns a unique name with the "EdgeReinforcement_" prefix. The build step reads the
 * section, physical properties, external geometry and edge curve references through sub-readers
 * created once in the constructor. It then adds the inclination, function type, trace line and
 * material reference. Directions are normalized and positions converted to meters as they are
 * read.
 */
using OBBEBEX.One.Geometry;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Attributes;
using OcxReader.OcxSchemaReader.Tools;
using System.Collections.Generic;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// Reader for <see cref="EdgeReinforcement"/>. 
    /// </summary>
    public class EdgeReinforcementReader : DexEntityReaderBase<EdgeReinforcement_T, OcxConceptModel.EdgeReinforcement>
    {
        #region Private readers

        private readonly PhysicalPropertiesReader _physicalPropertiesReader;
        private readonly SectionRefReader _sectionRefReader;
        private readonly ExternalGeometryRefReader _externalGeometryRefReader;
        private readonly EdgeCurveRefReader _edgeCurveRefReader;
        private readonly OcxCurveReader _curveReader;

        #endregion Private readers

        /// <summary>
        /// Reads the <see cref="EdgeReinforcement"/>.
        /// </summary>
        /// <param name="ocxEdgeReinforcement">The <see cref="EdgeReinforcement_T"/> OCX object.</param>
        /// <returns>The concept model equivalent to the OCX object.</returns>
        protected override OcxConceptModel.EdgeReinforcement ReadData(EdgeReinforcement_T ocxEdgeReinforcement)
        {
            SetItemDescription(ocxEdgeReinforcement);
            var edgeReinforcement = InvokeAndHandleExceptions(ReadEdgeReinforcement, ocxEdgeReinforcement);
            ReadAttributes(ocxEdgeReinforcement, edgeReinforcement);

            UniqueNameProvider.SetUniqueName(edgeReinforcement, "EdgeReinforcement_");
            return edgeReinforcement;
        }

        private OcxConceptModel.EdgeReinforcement ReadEdgeReinforcement(EdgeReinforcement_T ocxEdgeReinforcement)
        {
            // Only the first SectionRef, PhysicalProperties and ExternalGeometryRef elements are
            // used, while every EdgeCurveRef is read into a collection. FunctionType is built from
            // the enumeration and raw value when the attribute exists, and is a default
            // FunctionType otherwise. TraceLine is null when no trace line element exists;
            // otherwise its first element is reduced to one curve.
            var edgeReinforcement = new OcxConceptModel.EdgeReinforcement
            {
                SectionRef = ReadFirstItem(ocxEdgeReinforcement.SectionRef, _sectionRefReader.ReadAction),
                Inclination = ReadInclination(ocxEdgeReinforcement),
                PhysicaProperties = ReadFirstItem(ocxEdgeReinforcement.PhysicalProperties, _physicalPropertiesReader.ReadAction),
                FunctionType = ocxEdgeReinforcement.functionType.Exists() ? new FunctionType(ocxEdgeReinforcement.functionType.EnumerationValue, ocxEdgeReinforcement.functionType.Value) : new FunctionType(),
                ExternalGeometryRef = ReadFirstItem(ocxEdgeReinforcement.ExternalGeometryRef, _externalGeometryRefReader.ReadAction),
                EdgeCurveRef = ReadCollection(ocxEdgeReinforcement.EdgeCurveRef, _edgeCurveRefReader.ReadAction),
                TraceLine = ocxEdgeReinforcement.TraceLine.Exists ? _curveReader.ReadToSingleCurve(ocxEdgeReinforcement.TraceLine.First) : null
            };

            // The material reference is filled only after the object exists, because
            // ReadMaterialRef writes into it.
            ReadMaterialRef(ocxEdgeReinforcement, edgeReinforcement);

            return edgeReinforcement;
        }
        private void ReadMaterialRef(EdgeReinforcement_T ocxEdgeReinforcement, OcxConceptModel.EdgeReinforcement edgeReinforcement)
        {
            if (edgeReinforcement == null)
                return;

            // MaterialRef is always assigned here, so it is non-null even when the OCX element has
            // no MaterialRef. Attributes are copied only from its first entry, and only when one
            // exists.
            edgeReinforcement.MaterialRef = new EntityRefBase();
            if (ocxEdgeReinforcement.MaterialRef.Exists)
                ReadAttributes(ocxEdgeReinforcement.MaterialRef.First, edgeReinforcement.MaterialRef);
        }

        /// <summary>
        /// Builds the inclination from the first OCX Inclination element, reading every web and
        /// flange direction as a normalized vector and every position in meters. The lists start
        /// empty, so with no Inclination element the result still holds three empty, non-null
        /// lists. The vector and point readers are requested from the factory on each call rather
        /// than kept as fields.
        /// </summary>
        private OcxConceptModel.Inclination ReadInclination(EdgeReinforcement_T ocxEdgeReinforcement)
        {
            var vectorReader = ReaderFactory.Create<Vector3DReader>();
            var pointReader = ReaderFactory.Create<Point3DReader>();

            var webDirections = new List<Vector3D>();
            var flangeDirection = new List<Vector3D>();
            var position = new List<Point3D>();

            if (ocxEdgeReinforcement.Inclination.Exists)
            {
                var inclination = ocxEdgeReinforcement.Inclination.First;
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
        /// These overrides supply the object label and the OCX schema type name that the base class
        /// uses in its error messages.
        /// </summary>
        protected override string ErrorMessageObjectType()
        {
            return "Face Plate";
        }
        protected override string ErrorMessageOcxSchemaObjectType()
        {
            return typeof(EdgeReinforcement_T).ToString();
        }

        public EdgeReinforcementReader(IOcxDocumentContainer ocxDocumentContainer, IOcxReaderFactory factory) : base(ocxDocumentContainer, factory)
        {
            _physicalPropertiesReader = ReaderFactory.Create<PhysicalPropertiesReader>();
            _sectionRefReader = ReaderFactory.Create<SectionRefReader>();
            _externalGeometryRefReader = ReaderFactory.Create<ExternalGeometryRefReader>();
            _edgeCurveRefReader = ReaderFactory.Create<EdgeCurveRefReader>();
            _curveReader = ReaderFactory.Create<OcxCurveReader>();
        }
    }
}
