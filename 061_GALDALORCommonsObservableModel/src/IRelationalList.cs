using System.Collections.Generic;

namespace GALDALOR.Commons.ObservableModel
{
    /// <summary>
    /// A list whose items are related to the list's owner; enumerates its items as relational objects.
    /// </summary>
    public interface IRelationalList : IList<IRelationalObject>
    {
    }
}
