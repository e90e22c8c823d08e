/*
 * Small immutable pairs and a pair of arrays, built through static factories that return the
 * interface types. Pair equality goes through IEquatable<T>.Equals on each member. PairList keeps
 * list A fixed and lets list B be set later, with IsListBSet recording whether B counts; both
 * Compare methods treat an unset B as equal only to another unset B.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OBBEBEX.Sesam.SifApi.Core
{
    public static class PairFactory<T> where T : IEquatable<T>
    {
        public static IPair<T> Create(T a, T b)
        {
            return new Pair<T>(a, b);
        }
    }

    public class Pair<T> : IPair<T> where T : IEquatable<T>
    {
        public Pair(T entryA, T entryB)
        {
            A = entryA;
            B = entryB;
        }

        public T A { get; }
        public T B { get; }

        public bool Compare(IPair<T> other)
        {
            // A null other gives false; otherwise other's members are the receivers of Equals, so
            // a null member inside other throws.
            return other!=null && other.A.Equals(A) && other.B.Equals(B);
        }
    }

    public static class PairFactory<TU,TV> where TU : IEquatable<TU> where TV : IEquatable<TV>
    {
        public static IPair<TU,TV> Create(TU a, TV b)
        {
            return new Pair<TU, TV>(a, b);
        }
    }

    public class Pair<TU,TV> : IPair<TU,TV> where TU : IEquatable<TU> where TV : IEquatable<TV>
    {
        public Pair(TU entryA, TV entryB)
        {
            A = entryA;
            B = entryB;
        }

        public TU A { get; }
        public TV B { get; }

        public bool Compare(IPair<TU, TV> other)
        {
            return other != null && other.A.Equals(A) && other.B.Equals(B);
        }
    }

    public static class PairListFactory<T> where T:IEquatable<T>
    {
        public static IPairList<T> Create(T[] a)
        {
            return new PairList<T>(a);
        }

        public static IPairList<T> Create(T[] a, T[] b)
        {
            return new PairList<T>(a,b);
        }
    }

    public class PairList<T> : IPairList<T> where T : IEquatable<T>
    {
        /// <summary>
        /// ListB starts as an empty array rather than null, and IsListBSet records that it was not
        /// given.
        /// </summary>
        public PairList(T[] listA)
        {
            ListA = listA;
            ListB = new T[0];
            IsListBSet = false;
        }

        public PairList(T[] listA, T[] listB)
        {
            ListA = listA;
            ListB = listB;
            IsListBSet = true;
        }

        public T[] ListA { get; }

        public T[] ListB { get; private set; }

        public bool IsListBSet { get; private set; }

        /// <summary>
        /// Marks B as set whatever array is passed, so even an empty array here makes Compare check
        /// B against the other list.
        /// </summary>
        public void SetListB(T[] list)
        {
            IsListBSet = true;
            ListB = list;
        }

        /// <summary>
        /// Same rule as the static Compare, for one pair of lists: equal A values, the same set/unset
        /// state of B, and equal B values where B is set.
        /// </summary>
        public bool Compare(IPairList<T> other)
        {
            // Checking the set state first means lists that differ only in whether B is set fail
            // before A is compared. SequenceEqual uses the default equality comparer, so for
            // double a NaN matches a NaN here.
            if (IsListBSet != other.IsListBSet || !ListA.SequenceEqual(other.ListA))
            {
                return false;
            }

            // Reached only with equal A values and the same set state; when neither B is set the
            // result is true without looking at B.
            return !IsListBSet || ListB.SequenceEqual(other.ListB);
        }

        /// <summary>
        /// Walks both lists in step: a count mismatch returns false at once, and two empty lists
        /// give true. Values are compared with !=, so unlike the instance Compare a NaN never
        /// equals a NaN: [1, NaN] against [1, NaN] returns false.
        /// </summary>
        public static bool Compare(List<IPairList<double>> expected, List<IPairList<double>> actual)
        {
            if (expected.Count == actual.Count)
            {
                for (int i = 0; i < expected.Count; i++)
                {
                    if (expected[i].ListA.Length == actual[i].ListA.Length)
                    {
                        for (int j = 0; j < expected[i].ListA.Length; j++)
                        {
                            if (expected[i].ListA[j] != actual[i].ListA[j])
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }

                    // When both B lists are unset their contents are not looked at.
                    if (expected[i].IsListBSet == actual[i].IsListBSet)
                    {
                        if (expected[i].IsListBSet)
                        {
                            if (expected[i].ListB.Length == actual[i].ListB.Length)
                            {
                                for (int j = 0; j < expected[i].ListB.Length; j++)
                                {
                                    if (expected[i].ListB[j] != actual[i].ListB[j])
                                    {
                                        return false;
                                    }
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }

            return true;
        }
    }
}
