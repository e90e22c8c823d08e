/*
 * Acts as the general attachment mapper. It owns one ImageMapper and one StandardAttachmentMapper,
 * both built on the same holder and registry, and forwards each call to one of them. Creation and
 * loading choose by the row's mTypeCode, fetching the row from the database into the holder when
 * it is not already loaded. Saving chooses by the object's runtime type. FindFromReference loads
 * every attachment of an owner, whatever its kind, because this mapper's own TypeCode is null.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// Dispatches by mTypeCode to the standard attachment ("a") and image ("i") mappers, which
    /// share this holder and the CImage table.
    /// </summary>
    public class AttachmentMapper : AbstractAttachmentMapper, IAttachmentFinder
    {
        private ImageMapper imageMapper;
        private StandardAttachmentMapper standardAttachmentMapper;

        public AttachmentMapper(ImageDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
            : base(dataSetHolder, mapperRegistry)
        {
            imageMapper = new ImageMapper(dataSetHolder, mapperRegistry);
            standardAttachmentMapper = new StandardAttachmentMapper(dataSetHolder, mapperRegistry);
        }

        /// <summary>
        /// No type code of its own: its loaders take attachments of every kind.
        /// </summary>
        public override string TypeCode
        {
            get { return null; }
        }

        public ImageMapper ImageMapper
        {
            get { return imageMapper; }
        }

        public StandardAttachmentMapper StandardAttachmentMapper
        {
            get { return standardAttachmentMapper; }
        }

        /// <summary>
        /// The == on strings compares content. Any code other than the two known ones, null
        /// included, throws.
        /// </summary>
        private AbstractAttachmentMapper MapperFor(string typeCode)
        {
            if (typeCode == ImageMapper.TYPE_CODE) return imageMapper;
            if (typeCode == StandardAttachmentMapper.TYPE_CODE) return standardAttachmentMapper;
            throw new Exception("unknown type");
        }

        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            // The row is first looked up in the data already loaded. Only on a miss is the holder
            // filled for this oid and searched again, and a second miss throws.
            DataRow row = FindRow(oid);
            if (row == null)
            {
                ImageDataSetHolder.Fill(oid);
                row = FindRow(oid);
                if (row == null) throw new Exception("Unable to find object in database.  Referential integrity violated");
            }
            // The cast to string throws when mTypeCode holds DBNull, since DBNull is not a string.
            return MapperFor((string)row["mTypeCode"]).CreateBusinessObject(oid);
        }

        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            MapperFor((string)row["mTypeCode"]).DoLoad(obj, row);
        }

        /// <summary>
        /// Any object that is not an Image is saved as a standard attachment. The row's type code
        /// then follows the object's class, whatever mTypeCode the row held before.
        /// </summary>
        public override void Save(IBusinessObject obj, DataRow row)
        {
            (obj is Image ? (AbstractAttachmentMapper)imageMapper : standardAttachmentMapper).Save(obj, row);
        }

        public Attachments FindFromReference(Guid oid)
        {
            Attachments attachments = new Attachments();
            // The as cast yields null instead of throwing when the collection's Data is not an
            // Attachments instance.
            return PrepareLoader(attachments, oid).Data as Attachments;
        }
    }
}
