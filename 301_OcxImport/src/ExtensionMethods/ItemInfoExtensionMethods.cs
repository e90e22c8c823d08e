using OcxReader.OcxConceptModel.Attributes;
using OcxReader.Tools;

namespace OcxImport.ExtensionMethods
{
    /// <summary>
    /// The item descriptions of the reader's formatter, for the items the converters log and report.
    /// </summary>
    public static class ItemInfoExtensionMethods
    {
        public static string EntityObjectInfo(this EntityBase entity) => ItemInfoFormatter.EntityObjectInfo(entity);

        public static string DescriptionInfo(this DescriptionBase description) => ItemInfoFormatter.DescriptionInfo(description);
    }
}
