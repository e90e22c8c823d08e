/*
 * Declares a settable name and an enumeration of source objects of the same sortable kind.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface ISortableObject
    {
        IEnumerable<ISortableObject> GetSources();
        string Name { get; set; }
    }
}
