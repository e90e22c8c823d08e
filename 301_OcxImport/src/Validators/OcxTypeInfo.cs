/*
 * Pairs a required name with its resolved field, so cached validation skips the name lookup.
 * FieldInfo is null when the type has no public field of that name.
 */
using System.Reflection;

namespace OcxImport.Validators
{
    public class OcxTypeInfo
    {
        public OcxTypeInfo(string fieldName, FieldInfo fieldInfo)
        {
            FieldName = fieldName;
            FieldInfo = fieldInfo;
        }

        public string FieldName { get; }

        public FieldInfo FieldInfo { get;  } 
    }
}
