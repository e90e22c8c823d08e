using System;
using OcxReader.OcxConceptModel.ShipData;
using OcxReader.Interfaces;
using OCX_Schema.ocx;

namespace OcxReader.OcxSchemaReader.ShipDataReaders
{
    /// <summary>
    /// Builder information reader for all builder information read methods for OCX Schema to concept model conversion
    /// </summary>
    public class BuilderInformationReader : DexEntityReaderBase<BuilderInformation_T, BuilderInformation>
    {
        /// <summary>
        /// Read data for the concept model builder information 
        /// </summary>
        /// <param name="ocxBuilderInformation">The builder information</param>
        /// <returns>Concept model for builder information</returns>
        protected override BuilderInformation ReadData(BuilderInformation_T ocxBuilderInformation)
        {
            // Each optional schema field is checked with Exists() before Value is read, so a
            // missing element never reaches Value. Absent text fields become empty strings, while
            // a missing build year stays null rather than zero.
            return new BuilderInformation
            {
                Yard = ocxBuilderInformation.yard.Exists() ? ocxBuilderInformation.yard.Value : String.Empty,
                Designer = ocxBuilderInformation.designer.Exists() ? ocxBuilderInformation.designer.Value : String.Empty,
                Owner = ocxBuilderInformation.owner.Exists() ? ocxBuilderInformation.owner.Value : String.Empty,
                YearOfBuild = ocxBuilderInformation.yearOfBuild.Exists() ? ocxBuilderInformation.yearOfBuild.Value : null
            };
        }

        /// <summary>
        /// Name of the concept model type that the base class uses in its error messages.
        /// </summary>
        protected override string ErrorMessageObjectType()
        {
            return "BuilderInformation";
        }

        /// <summary>
        /// The generated schema type's full name, so error messages also show which schema object
        /// was being read.
        /// </summary>
        protected override string ErrorMessageOcxSchemaObjectType()
        {
            return typeof(BuilderInformation_T).ToString();
        }

        public BuilderInformationReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory)
            : base(dexDocumentContainer, factory)
        {
        }
    }
}
