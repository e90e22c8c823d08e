/*
 * Holds two arrays of IEquatable elements, where ListB can be set later through SetListB and
 * IsListBSet reports whether it has been set.
 */
using System;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface IPairList<T> where T: IEquatable<T> {
        T[] ListA { get; }
        T[] ListB { get; }
        bool IsListBSet { get; }
        bool Compare(IPairList<T> other);
        void SetListB(T[] list);
    }
}
