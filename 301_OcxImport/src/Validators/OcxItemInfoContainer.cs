/*
 * Carries the type, GUIDRef and id of a validated item for messages. The parameterless form, used
 * for null items, has a null type and empty strings.
 */
namespace OcxImport.Validators
{
    using System;

    public class OcxItemInfoContainer
    {
        public Type Type { get; }
        public string GuidRef { get; }
        public string Id { get; }


        public OcxItemInfoContainer(Type type, string guidRef, string id)
        {
            Type = type;
            GuidRef = guidRef; 
            Id = id;
        }

        public OcxItemInfoContainer()
        {
            Type = null;
            GuidRef = string.Empty;
            Id = string.Empty;
        }
    }
}
