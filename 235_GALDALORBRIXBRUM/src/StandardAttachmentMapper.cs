/*
 * Mapper for standard attachments: it supplies the type code and narrows the base attachment
 * lookups to Attachment and Attachments, leaving creation, loading and saving to the base mapper.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
    public class StandardAttachmentMapper : AbstractAttachmentMapper, IStandardAttachmentFinder
    {
        public const string TYPE_CODE = "a";

        public override string TypeCode
        {
            get { return TYPE_CODE; }
        }

        public StandardAttachmentMapper(GALDALOR.BRIX.BRUM.DA.ImageDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
            : base(dataSetHolder, mapperRegistry)
        {
        }
        
        public Attachments FindFromReference(Guid oid)
        {
            Attachments attachments = new Attachments();
            // An empty Attachments collection is passed to PrepareLoader; the `as` cast yields
            // null if the loader's data is of another type.
            return PrepareLoader(attachments, oid).Data as Attachments;
        }

        public Attachment Find(Guid oid)
        {
            return (Attachment) AbstractFind(oid);
        }
    }
}
