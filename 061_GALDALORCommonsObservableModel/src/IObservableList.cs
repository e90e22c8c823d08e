/*
 * Combines a non-generic list and change notification with a settable Relation, visible only
 * inside this assembly.
 */
using System.Collections;
using System.Collections.Specialized;

namespace GALDALOR.Commons.ObservableModel
{
    internal interface IObservableList : IList, INotifyCollectionChanged
    {
        Relation Relation { get; set; }
    }
}
