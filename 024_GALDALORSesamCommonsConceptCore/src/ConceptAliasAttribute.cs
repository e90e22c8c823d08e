/*
 * Marks a class with an alias string that is stored and read back through DisplayNameAttribute's
 * DisplayName.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using System;
    using System.ComponentModel;

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class ConceptAliasAttribute : DisplayNameAttribute
    {
        public ConceptAliasAttribute(string conceptAlias)
            : base(conceptAlias)
        {
        }
    }
}
