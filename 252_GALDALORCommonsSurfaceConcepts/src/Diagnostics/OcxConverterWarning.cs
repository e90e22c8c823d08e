/*
 * Immutable warning holding a message, a guid reference kept as text, a name, an ID and a
 * category, all stored exactly as passed to the constructor.
 */
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class OcxConverterWarning : IImportWarning
    {
        public string Message { get; }
        public string GuidRef { get; }
        public string Name { get; }
        public string Id { get; }
        public EnumImportWarningCategory Category { get; }

        public OcxConverterWarning(string message, string guidRef, string name, string id, EnumImportWarningCategory category)
        {
            Message = message;
            GuidRef = guidRef;
            Name = name;
            Id = id;
            Category = category;
        }
    }
}
