/*
 * Empty marker attribute flagging a property as holding a directory path.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using System;

    [AttributeUsage(System.AttributeTargets.Property)]
    public class DirectoryPathAttribute : Attribute
    {
        public DirectoryPathAttribute() { }
    }
}
