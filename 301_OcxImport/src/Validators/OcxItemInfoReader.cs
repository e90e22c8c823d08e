/*
 * Reads an item's id and GUIDRef by reflection, from public fields named "id" and "GUIDRef",
 * through the Value lookup in OcxAttributeValidator.
 */
using System;
using System.Reflection;


namespace OcxImport.Validators
{

    public class OcxItemInfoReader
    {
        protected internal const string IdPropertyName = "id";
        protected internal const string GuidRefPropertyName = "GUIDRef";

        public static OcxItemInfoContainer Read<T>(T item)
        {
            var id = string.Empty;
            var guidRef = string.Empty;

            // Any failure keeps whatever was read so far. If id is read but GUIDRef throws, for
            // example because GetField found no such field, the id is kept and guidRef stays
            // empty.
            try
            {
                id = GetPropertyValueValue(item, IdPropertyName);
                guidRef = GetPropertyValueValue(item, GuidRefPropertyName);
            }
            catch(Exception)
            {
            }

            // item.GetType() needs a non-null item; OcxValidator checks for null before calling
            // Read.
            return new OcxItemInfoContainer(item.GetType(), guidRef, id);
        }

        private static string GetPropertyValueValue<T>(T item, string idPropertyName)
        {
            var idField = item.GetType().GetField(idPropertyName);
            return (string)OcxAttributeValidator.GetValueFieldValue(item, idField);
        }
    }
}
