using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Place this attribute on any concepts that can be used in a template.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ExportAsTemplateAttribute : Attribute
    {
        /// <summary>
        /// Marker attribute with no data: marks a concept as usable in templates.
        /// </summary>
        public ExportAsTemplateAttribute()
        {
        }
    }
}
