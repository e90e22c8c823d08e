using OcxReader.OcxConceptModel.ShipData;
using OcxReader.Interfaces;
using OCX_Schema.ocx;

namespace OcxReader.OcxSchemaReader.ShipDataReaders
{
    /// <summary>
    /// Class notation reader for all class notation read methods for OCX Schema to concept model conversion
    /// </summary>
    public class ClassNotationReader : DexEntityReaderBase<ClassNotation_T, ClassNotation>
    {
        /// <summary>
        /// Read data for the concept model class notation 
        /// </summary>
        /// <param name="ocxClassNotation">The class notation</param>
        /// <returns>Concept model for class notation</returns>
        protected override ClassNotation ReadData(ClassNotation_T ocxClassNotation)
        {
            // Absent fields get neutral defaults: empty strings for the text notations and 0 for
            // the service factor. A stored 0 therefore looks the same as a missing factor. The
            // additionalNotations element is read as one string into the singular
            // AdditionalNotation property.
            return new ClassNotation
            {
                Hull = ocxClassNotation.hull.Exists() ? ocxClassNotation.hull.Value : string.Empty,
                Machinery = ocxClassNotation.machinery.Exists() ? ocxClassNotation.machinery.Value : string.Empty,
                IceClass = ocxClassNotation.iceClass.Exists() ? ocxClassNotation.iceClass.Value : string.Empty,
                ServiceArea = ocxClassNotation.serviceArea.Exists() ? ocxClassNotation.serviceArea.Value : string.Empty,
                ServiceFactor = ocxClassNotation.serviceFactor.Exists() ? ocxClassNotation.serviceFactor.Value : 0,
                AdditionalNotation = ocxClassNotation.additionalNotations.Exists() ? ocxClassNotation.additionalNotations.Value : string.Empty
            };
        }

        /// <summary>
        /// Concept model name the base class uses when it reports errors for this reader.
        /// </summary>
        protected override string ErrorMessageObjectType()
        {
            return "ClassNotation";
        }

        /// <summary>
        /// Full name of the generated ClassNotation_T type, so errors point to the source schema
        /// object.
        /// </summary>
        protected override string ErrorMessageOcxSchemaObjectType()
        {
            return typeof(ClassNotation_T).ToString();
        }

        /// <summary>
        /// Both dependencies go straight to the base class. This reader keeps no state of its own.
        /// </summary>
        public ClassNotationReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory)
            : base(dexDocumentContainer, factory)
        {
        }
    }
}
