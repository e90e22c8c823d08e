namespace GALDALOR.Commons.PDFLibraryAll.Helper;

using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// Removal helpers for the canvas' element, selection and history lists.
/// </summary>
public static class CollectionExtensions
{
    public static void RemoveLast<T>(this ObservableCollection<T> collection)
    {
        collection.RemoveAt(collection.Count - 1);
    }

    public static void RemoveAll<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
    {
        foreach (T item in items)
        {
            collection.Remove(item);
        }
    }
}
