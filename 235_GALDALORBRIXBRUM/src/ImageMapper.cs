/*
 * Mapper for image attachments: it supplies the type code, creates Image objects bound to the
 * registry's unit of work, and narrows the base attachment lookups to Image and Images. Loading a
 * row into an image goes through PopulateBO, and saving is left entirely to the base mapper.
 */
using System;
using System.Data;

namespace GALDALOR.BRIX.BRUM
{
    public class ImageMapper : AbstractAttachmentMapper, IImageFinder
    {
        public const string TYPE_CODE = "i";

        public override string TypeCode
        {
            get { return TYPE_CODE; }
        }

        public ImageMapper(GALDALOR.BRIX.BRUM.DA.ImageDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
            : base(dataSetHolder, mapperRegistry)
        {
        }

        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            return new Image(oid, this.MapperRegistry.UnitOfWork);
        }

        public Image Find(Guid oid)
        {
            // The cast throws if the object found for this oid is not an Image.
            return (Image) AbstractFind(oid);
        }

        public Images FindFromReference(Guid oid)
        {
            Images images = new Images();
            // PrepareLoader receives an empty Images collection; the `as` cast yields null if the
            // loader's data is of another type.
            return PrepareLoader(images, oid).Data as Images;
        }

        public override void Save(IBusinessObject obj, DataRow row)
        {
            base.Save(obj, row);
        }

        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            Image image = (Image) obj;
            PopulateBO(image, row);            
        }
    }
}
