/*
 * Maps Attachment objects to and from rows of the CImage table kept by an ImageDataSetHolder.
 * Subclasses supply TypeCode: Save stamps it into every row written, and PrepareLoader filters on
 * it so each subclass loads only its own kind, while a null or empty code loads every kind.
 * Loading goes from CreateBusinessObject to DoLoad, which copies the row's columns into the object
 * through PopulateBO. Saving runs the base Save and then copies the object's fields back. The two
 * directions must be kept in step whenever a column is added.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// Shared work of the attachment mappers: attachments and images are rows of the CImage table,
    /// told apart by mTypeCode, and belong to the object named by mReference.
    /// </summary>
    public abstract class AbstractAttachmentMapper : Mapper
    {
        protected AbstractAttachmentMapper(ImageDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
            : base(dataSetHolder, mapperRegistry)
        {
        }

        /// <summary>
        /// The constructor accepts only an ImageDataSetHolder, and this cast expects the base's
        /// holder to be that same object.
        /// </summary>
        protected ImageDataSetHolder ImageDataSetHolder
        {
            get { return (ImageDataSetHolder)DataSetHolder; }
        }

        protected override DataTable Table
        {
            get { return ImageDataSetHolder.ImageData.CImageTable; }
        }

        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            // Every object created here is a plain Attachment tied to the registry's unit of work.
            // AttachmentMapper overrides this to choose the kind from the row.
            return new Attachment(oid, MapperRegistry.UnitOfWork);
        }

        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            PopulateBO((Attachment)obj, row);
        }

        /// <summary>
        /// Collection of the attachments of the object with the given oid, loaded on first access.
        /// </summary>
        protected BusinessObjectCollection<Attachment> PrepareLoader(Attachments attachments, Guid oid)
        {
            // The loader gets this mapper and its cache, the stored procedure to call, the owner's
            // oid as Reference, and the table its rows go into.
            CollectionLoader<Attachment> loader = new CollectionLoader<Attachment>(this, Cache);
            loader.StoredProcedure = "SPXBMR_ObjectImages";
            loader.Reference = oid;
            loader.Table = Table;
            loader.CollectionSort = "mReference";
            // With a type code of, say, i, the filter text becomes mTypeCode = 'i'. The code is
            // placed in the text exactly as it is.
            if (!string.IsNullOrEmpty(TypeCode))
                loader.Filter = string.Format("mTypeCode = '{0}'", TypeCode);
            // The collection is handed to the loader with Attach, so its contents come from the
            // loader and not from this method.
            BusinessObjectCollection<Attachment> collection = new BusinessObjectCollection<Attachment>(attachments);
            loader.Attach(collection);
            return collection;
        }

        protected void PopulateBO(Attachment attachment, DataRow row)
        {
            ImageData.CImage imageRow = (ImageData.CImage)row;
            // Null text columns become empty strings and a null image becomes an empty byte array,
            // so the object never holds null for these fields.
            attachment.Path = imageRow.IsmPathNull() ? "" : imageRow.mPath;
            attachment.FileName = imageRow.IsmFilenameNull() ? "" : imageRow.mFilename;
            attachment.FileExtension = imageRow.IsmFileextensionNull() ? "" : imageRow.mFileextension;
            attachment.Description = imageRow.IsmDescriptionNull() ? "" : imageRow.mDescription;
            // When mCreatedOn or mReference is null, CreatedOn or ReferenceOid keeps whatever
            // value the object already had.
            if (!imageRow.IsmCreatedOnNull())
                attachment.CreatedOn = imageRow.mCreatedOn;
            if (!imageRow.IsmReferenceNull())
                attachment.ReferenceOid = imageRow.mReference;
            attachment.BLOB = imageRow.IsmImageNull() ? new byte[0] : imageRow.mImage;
        }

        public override void Save(IBusinessObject obj, DataRow row)
        {
            // The base Save runs first, then every column is overwritten from the object.
            // mTypeCode comes from this mapper rather than from the object, so the mapper that
            // saves a row decides its kind.
            base.Save(obj, row);
            Attachment attachment = (Attachment)obj;
            ImageData.CImage imageRow = (ImageData.CImage)row;
            imageRow.mTypeCode = TypeCode;
            // After a load and a save, a text column that was null holds empty text, because
            // loading turned it into an empty string.
            imageRow.mPath = attachment.Path;
            imageRow.mFilename = attachment.FileName;
            imageRow.mFileextension = attachment.FileExtension;
            imageRow.mDescription = attachment.Description;
            imageRow.mCreatedOn = attachment.CreatedOn;
            imageRow.mReference = attachment.ReferenceOid;
            imageRow.mImage = attachment.BLOB;
        }
    }
}
