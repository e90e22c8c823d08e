/*
 * Declares pairs with one or two element types, each type bound to IEquatable, and each pair
 * offers a Compare against another pair of the same shape.
 */
using System;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface IPair<T> where T: IEquatable<T> {
        T A { get; }
        T B { get; }
        bool Compare(IPair<T> other);
    }

    public interface IPair<TU, TV> where TU: IEquatable<TU> where TV: IEquatable<TV> {
        TU A { get; }
        TV B { get; }
        bool Compare(IPair<TU, TV> other);
    }
}
