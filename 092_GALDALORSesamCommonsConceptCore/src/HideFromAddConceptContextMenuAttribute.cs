using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// The concept is not offered in the "add" context menu of its parent (it is created by other means).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class HideFromAddConceptContextMenuAttribute : Attribute
    {
    }
}
