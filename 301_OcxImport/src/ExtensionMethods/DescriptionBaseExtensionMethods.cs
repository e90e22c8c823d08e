/*
 * Reads an id or a display name from a description object. GetUniqueId throws ArgumentException
 * when the Id is not valid. GetName falls back from Name to Id, and then to an empty string.
 */
using OcxReader.OcxConceptModel.Attributes;
using OcxReader.ExtensionMethods;
using OcxReader.Tools;
using System;

namespace OcxImport.ExtensionMethods
{
    public static class DescriptionBaseExtensionMethods
    {
        public static string GetUniqueId(this DescriptionBase entity)
        {
            if (entity.Id.IsValid())
            {
                return entity.Id;
            }

            throw new ArgumentException("Error: cannot obtain unique id from DescriptionBase.");
        }

        public static string GetName(this DescriptionBase entity)
        {
            if (entity.Name.IsValid())
            {
                return entity.Name;
            }

            return entity.Id.IsValid() ? entity.Id : string.Empty;
        }
    }
}
