/*
 * Builds a DocumentHeader from a schema Header_T by copying each optional header field as a
 * string. It also supplies the labels that identify this object kind in error messages.
 */
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxSchemaReader
{
    public class DocumentHeaderReader : DexEntityReaderBase<Header_T, DocumentHeader>
    {
        public DocumentHeaderReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
        }

        protected override DocumentHeader ReadData(Header_T header)
        {
            // A null header gives a DocumentHeader from its default constructor, with no fields
            // set here.
            if (header == null)
            {
                return new DocumentHeader();
            }

            // Each field needs a non-null property object and a true Exists(); if either fails the
            // field gets string.Empty, so a missing field is never null here. TimeStamp is the
            // only field converted with ToString, so it takes that value type's default
            // formatting.
            return new DocumentHeader
                   {
                       TimeStamp = header.time_stamp?.Exists() == true ? header.time_stamp.Value.ToString() : string.Empty,
                       Name = header.name?.Exists() == true ? header.name.Value : string.Empty,
                       Author = header.author?.Exists() == true ? header.author.Value : string.Empty,
                       Organization = header.organization?.Exists() == true ? header.organization.Value : string.Empty,
                       ApplicationVersion = header.application_version?.Exists() == true ? header.application_version.Value : string.Empty,
                       OriginatingSystem = header.originating_system?.Exists() == true ? header.originating_system.Value : string.Empty,
                       Documentation = header.documentation?.Exists() == true ? header.documentation.Value : string.Empty,
                   };
        }

        /// <summary>
        /// Readable name for this object kind in error messages.
        /// </summary>
        protected override string ErrorMessageObjectType()
        {
            return "Document Header";
        }

        /// <summary>
        /// Full type name of Header_T from Type.ToString, used as the schema-side type in error
        /// messages.
        /// </summary>
        protected override string ErrorMessageOcxSchemaObjectType()
        {
            return typeof(Header_T).ToString();
        }
        
    }
}
