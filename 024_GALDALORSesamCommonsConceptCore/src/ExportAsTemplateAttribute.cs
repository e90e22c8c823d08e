/*
 * Empty marker attribute flagging a class for export as template.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using System;

    [AttributeUsage(System.AttributeTargets.Class)]
    public class ExportAsTemplateAttribute : Attribute
    {
    }
}
