/*
 * Maps an OCX schema physical space and its shared attributes into concept-model objects.
 * PhysicalSpaceReader builds the space from its child elements with sub-readers it gets from the
 * reader factory once at construction, then hands the result to ReadAttributes. The attribute
 * readers each fill one existing concept object from one schema object and call one another in a
 * chain: curve and surface readers call the geometry-representation reader, which, like the entity
 * reader, calls the description reader, which calls the id reader. AttributeReaderFactory picks
 * the reader that matches the runtime type of the schema object.
 */
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxSchemaReader.AttributesReaders;
using OcxReader.ExtensionMethods;
using OcxReader.Tools;
using System;
using System.Linq;
using OCX_Schema.ocx;
using OCX_Schema.xs;

namespace OcxReader.OcxSchemaReader.CompartmentReaders
{
    public class PhysicalSpaceReader : DexEntityReaderBase<PhysicalSpace_T, OcxConceptModel.Compartments.PhysicalSpace>
    {
        private readonly CompartmentPropertiesReader _compartmentPropertiesReader;
        private readonly CellReader _cellReader;
        private readonly CrossFlowReader _crossFlowReader;
        private readonly UnitCargoReader _unitCargoReader;
        private readonly BulkCargoReader _bulkCargoReader;
        private readonly LiquidCargoReader _liquidCargoReader;
        private readonly ExternalGeometryRefReader _externalGeometryRefReader;

        /// <summary>
        /// The space is first created through InvokeAndHandleExceptions and only then passed to
        /// ReadAttributes, so attribute values are written onto the object that call returns.
        /// </summary>
        protected override OcxConceptModel.Compartments.PhysicalSpace ReadData(PhysicalSpace_T ocxSchemaPhysicalSpace)
        {
            var physicalSpace = InvokeAndHandleExceptions(ReadPhysicalSpace, ocxSchemaPhysicalSpace);
            ReadAttributes(ocxSchemaPhysicalSpace, physicalSpace);
            return physicalSpace;
        }

        protected override string ErrorMessageOcxSchemaObjectType()
        {
            return typeof(PhysicalSpace_T).ToString();
        }

        protected override string ErrorMessageObjectType()
        {
            return nameof(OcxConceptModel.Compartments.PhysicalSpace);
        }

        /// <summary>
        /// Single child elements go through ReadFirstItem, while the repeatable Cell and CrossFlow
        /// elements go through ReadCollection; an absent compartmentPurpose is stored as the enum
        /// cast from -1 as a marker for "not given".
        /// </summary>
        private OcxConceptModel.Compartments.PhysicalSpace ReadPhysicalSpace(PhysicalSpace_T ocxSchemaPhysicalSpace)
        {
            var result = new OcxConceptModel.Compartments.PhysicalSpace
            {
                CompartmentPurpose = ocxSchemaPhysicalSpace.compartmentPurpose.Exists() ? (compartmentPurposeType.EnumValues) ocxSchemaPhysicalSpace.compartmentPurpose.EnumerationValue : (compartmentPurposeType.EnumValues)(-1),
                CompartmentProperties = ReadFirstItem(ocxSchemaPhysicalSpace.CompartmentProperties, _compartmentPropertiesReader.ReadAction),
                Cell = ReadCollection(ocxSchemaPhysicalSpace.Cell, _cellReader.ReadAction),
                CrossFlow = ReadCollection(ocxSchemaPhysicalSpace.CrossFlow, _crossFlowReader.ReadAction),
                UnitCargo = ReadFirstItem(ocxSchemaPhysicalSpace.UnitCargo, _unitCargoReader.ReadAction),
                BulkCargo = ReadFirstItem(ocxSchemaPhysicalSpace.BulkCargo, _bulkCargoReader.ReadAction),
                LiquidCargo = ReadFirstItem(ocxSchemaPhysicalSpace.LiquidCargo, _liquidCargoReader.ReadAction),
                ExternalGeometryRef = ReadFirstItem(ocxSchemaPhysicalSpace.ExternalGeometryRef, _externalGeometryRefReader.ReadAction)
            };
            return result;
        }

        /// <summary>
        /// The base constructor runs first with the given factory, and ReaderFactory is then used
        /// to create each sub-reader once; those sub-readers are reused for every space this
        /// instance reads.
        /// </summary>
        public PhysicalSpaceReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            _compartmentPropertiesReader = ReaderFactory.Create<CompartmentPropertiesReader>();
            _cellReader = ReaderFactory.Create<CellReader>();
            _crossFlowReader = ReaderFactory.Create<CrossFlowReader>();
            _unitCargoReader = ReaderFactory.Create<UnitCargoReader>();
            _bulkCargoReader = ReaderFactory.Create<BulkCargoReader>();
            _liquidCargoReader = ReaderFactory.Create<LiquidCargoReader>();
            _externalGeometryRefReader = ReaderFactory.Create<ExternalGeometryRefReader>();
        }
    }
}

namespace OcxReader.OcxSchemaReader.AttributesReaders
{
    /// <summary>
    /// Concept is an object that already exists and is filled in place by Read, which returns
    /// nothing; note that the constructor takes the concept before the input.
    /// </summary>
    public abstract class AttributeReaderBase<TIn, TOut> : IAttributeReader
    {
        public abstract void Read();

        protected AttributeReaderBase(TOut concept, TIn input)
        {
            Input = input;
            Concept = concept;
        }

        protected TIn Input { get; }
        protected TOut Concept { get; }

        /// <summary>
        /// An Id that IsValid accepts is kept and only otherwise replaced by the fallback; callers
        /// run IdReader first so an id read from the schema wins over the fallback.
        /// </summary>
        protected static void AssignIdIfInvalid(OcxConceptModel.Attributes.IdBase idBase, string value)
        {
            if (!idBase.Id.IsValid())
            {
                idBase.Id = value;
            }
        }

        /// <summary>
        /// Same rule as AssignIdIfInvalid, applied to LocalRef.
        /// </summary>
        protected static void AssignLocalRefIfInvalid(OcxConceptModel.Attributes.EntityRefBase entityRefBase, string value)
        {
            if (!entityRefBase.LocalRef.IsValid())
            {
                entityRefBase.LocalRef = value;
            }
        }
    }

    public class AttributeReaderFactory
    {
        public AttributeReaderFactory(IOcxReaderFactory readerFactory)
        {
            ReaderFactory = readerFactory;
        }

        private IOcxReaderFactory ReaderFactory { get; }

        /// <summary>
        /// Case order matters: the readers below pass curves and surfaces on as
        /// GeometryRepresentation_T, and geometry representations and entities on as
        /// DescriptionBase_T, so the specific cases come first, otherwise a Curve3D_T would be
        /// caught by a broader case and lose its length and 2D flag. The concept is cast with as,
        /// so one of the wrong type reaches the reader as null; any other input type throws
        /// ArgumentException.
        /// </summary>
        public IAttributeReader Create(object input, object concept)
        {
            switch (input)
            {
                case Curve3D_T curve3D:
                    return new Curve3DReader(concept as OcxConceptModel.Attributes.Curve3DBase, curve3D, ReaderFactory);
                case Surface_T surface:
                    return new SurfaceReader(concept as OcxConceptModel.Attributes.SurfaceBase, surface, ReaderFactory);
                case GeometryRepresentation_T geometryRepresentation:
                    return new GeometryRepresentationReader(concept as OcxConceptModel.Attributes.GeometryRepresentationBase, geometryRepresentation);
                case EntityBase_T entity:
                    return new EntityReader(concept as OcxConceptModel.Attributes.EntityBase, entity);
                case EntityRefBase_T entityRef:
                    return new EntityRefReader(concept as OcxConceptModel.Attributes.EntityRefBase, entityRef);
                case DescriptionBase_T description:
                    return new DescriptionReader(concept as OcxConceptModel.Attributes.DescriptionBase, description);
                case IdBase_T id:
                    return new IdReader(concept as OcxConceptModel.Attributes.IdBase, id);
                default:
                    throw new ArgumentException($"Error: input type {input.GetType()} not allowed in BaseAttributeReaderFactory.");
            }
        }
    }

    public class Curve3DReader : AttributeReaderBase<Curve3D_T, OcxConceptModel.Attributes.Curve3DBase>
    {
        public Curve3DReader(OcxConceptModel.Attributes.Curve3DBase curve3DConcept, Curve3D_T input, IOcxReaderFactory readerFactory) : base(curve3DConcept, input)
        {
            ReaderFactory = readerFactory;
        }

        private IOcxReaderFactory ReaderFactory { get; }

        public override void Read()
        {
            // Shared geometry attributes (id, name, description, GUID) are read before the
            // curve-specific ones.
            new GeometryRepresentationReader(Concept, Input).Read();
            // A missing is2D reads as false; Is2D is true only when the attribute is present and
            // true.
            Concept.Is2D = Input.is2D != null && Input.is2D.Exists() && Input.is2D.Value;

            var quantityReader = ReaderFactory.Create<QuantityReader>();

            // Only the first Length element is used; if it is absent, or reading it throws,
            // LengthInMeters is left null instead of failing the whole curve.
            try
            {
                Concept.LengthInMeters = Input.Length != null && Input.Length.Exists ? quantityReader.ReadLengthInMeters(Input.Length.First) : (double?)null;
            }
            catch (Exception)
            {
                Concept.LengthInMeters = null;
            }
        }
    }
    public class DescriptionReader : AttributeReaderBase<DescriptionBase_T, OcxConceptModel.Attributes.DescriptionBase>
    {
        public DescriptionReader(OcxConceptModel.Attributes.DescriptionBase descriptionConcept, DescriptionBase_T input) : base(descriptionConcept, input)
        {
        }
        /// <summary>
        /// The id is read first, then the name and description; an absent name or description
        /// becomes an empty string rather than null.
        /// </summary>
        public override void Read()
        {
            new IdReader(Concept, Input).Read();
            Concept.Name = ReadName();
            Concept.Description = ReadDescription();
        }

        private string ReadDescription()
        {
            if (!DescriptionExists()) return string.Empty;

            // Several Description elements are joined in order with "; ", e.g. "Port tank" and
            // "Ballast" give "Port tank; Ballast"; a single element is returned unchanged.
            return Input.Description.Cast<stringType>().Select(x => x.Value).Aggregate((first, second) => $"{first}; {second}");
        }

        private string ReadName()
        {
             return !NameExists() ? string.Empty : Input.name.Value;
        }

        private bool DescriptionExists()
        {
            return Input.Description != null && Input.Description.Exists;
        }

        private bool NameExists()
        {
            return Input.name != null && Input.name.Exists();
        }
    }
    public class EntityReader : AttributeReaderBase<EntityBase_T, OcxConceptModel.Attributes.EntityBase>
    {
        public EntityReader(OcxConceptModel.Attributes.EntityBase entityConcept, EntityBase_T input) : base(entityConcept, input)
        {
        }
        /// <summary>
        /// DescriptionReader sets Id from the schema id first; only when that Id fails IsValid does
        /// the GUID reference become the Id, so an entity without its own id is still identified by
        /// its GUID.
        /// </summary>
        public override void Read()
        {
            new DescriptionReader(Concept, Input).Read();
            Concept.GuidRef = Input.GUIDRef.GetOrNewGuidIfEmpty();
            AssignIdIfInvalid(Concept, Concept.GuidRef);
        }
    }


    public class EntityRefReader : AttributeReaderBase<EntityRefBase_T, OcxConceptModel.Attributes.EntityRefBase>
    {
        public EntityRefReader(OcxConceptModel.Attributes.EntityRefBase entityConcept, EntityRefBase_T input) : base(entityConcept, input)
        {
        }
        /// <summary>
        /// An absent localRef is set to empty first and then replaced by GuidRef when IsValid
        /// rejects it.
        /// </summary>
        public override void Read()
        {
            Concept.GuidRef = Input.GUIDRef.GetOrNewGuidIfEmpty();
            Concept.LocalRef = Input.localRef != null && Input.localRef.Exists() ? Input.localRef.Value : string.Empty;
            AssignLocalRefIfInvalid(Concept, Concept.GuidRef);
        }
    }
    public class GeometryRepresentationReader : AttributeReaderBase<GeometryRepresentation_T, OcxConceptModel.Attributes.GeometryRepresentationBase>
    {
        public GeometryRepresentationReader(OcxConceptModel.Attributes.GeometryRepresentationBase geometryRepresentationConcept, GeometryRepresentation_T input) : base(geometryRepresentationConcept, input)
        {
        }
        public override void Read()
        {
            // Same order as EntityReader: the schema id is read first and the GUID reference is
            // only a fallback Id.
            new DescriptionReader(Concept, Input).Read();
            Concept.GuidRef = Input.GUIDRef.GetOrNewGuidIfEmpty();
            AssignIdIfInvalid(Concept, Concept.GuidRef);
        }
    }
    public class IdReader : AttributeReaderBase<IdBase_T, OcxConceptModel.Attributes.IdBase>
    {
        public IdReader(OcxConceptModel.Attributes.IdBase idConcept, IdBase_T input) : base(idConcept, input)
        {
        }
        public override void Read()
        {
            // A null Input or a missing id attribute yields an empty Id, which AssignIdIfInvalid
            // may later replace.
            Concept.Id = Input != null && Input.id.Exists() ? Input.id.Value : string.Empty;
        }
    }

    public class MaterialRefReader : AttributeReaderBase<MaterialRef_T, OcxConceptModel.Attributes.EntityRefBase>
    {
        public MaterialRefReader(OcxConceptModel.Attributes.EntityRefBase entityConcept, MaterialRef_T input) : base(entityConcept, input)
        {
        }

        /// <summary>
        /// Unlike EntityRefReader, GuidRef is taken with GetValue and LocalRef gets no GUID
        /// fallback, so it can stay empty.
        /// </summary>
        public override void Read()
        {
            Concept.GuidRef = Input.GUIDRef.GetValue();
            Concept.LocalRef = Input.localRef != null && Input.localRef.Exists() ? Input.localRef.Value : string.Empty;
        }
    }


    public class SurfaceReader : AttributeReaderBase<Surface_T, OcxConceptModel.Attributes.SurfaceBase>
    {
        public SurfaceReader(OcxConceptModel.Attributes.SurfaceBase surfaceConcept, Surface_T input, IOcxReaderFactory readerFactory) : base(surfaceConcept, input)
        {
            ReaderFactory = readerFactory;
        }

        private IOcxReaderFactory ReaderFactory { get; }

        public override void Read()
        {
            new GeometryRepresentationReader(Concept, Input).Read();

            var quantityReader = ReaderFactory.Create<QuantityReader>();
            // Only the first Area element is used and an absent one gives null; unlike
            // Curve3DReader, an exception while reading the area is not caught here.
            Concept.AreaInMeters = Input.Area != null && Input.Area.Exists ? quantityReader.ReadAreaInMeters(Input.Area.First) : (double?)null;
        }
    }
}
