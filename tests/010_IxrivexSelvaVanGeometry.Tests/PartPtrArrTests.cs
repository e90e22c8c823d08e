/*
 * Checks the managed collection wrapper over native part pointers: copying when empty, the
 * argument checks in CopyTo and Capacity, the enumerator's state rules, and hit items that hold no
 * part.
 */
using System;
using System.Collections.Generic;
using Ixrivex.SelvaVan.Geometry;
using Xunit;

namespace IxrivexSelvaVanGeometry.Tests
{
    public class PartPtrArrTests
    {
        [Fact]
        public void EmptyArrayCopiesToAnEmptyArray()
        {
            using (var parts = new PartPtrArr())
            {
                Assert.Equal(0, parts.Count);
                // ToArray on a count of 0 must give a zero-length array.
                Assert.Empty(parts.ToArray());
            }
        }

        [Fact]
        public void CopyToRejectsBadArgumentsBeforeCopying()
        {
            using (var parts = new PartPtrArr())
            {
                // The arguments are source index, destination array, destination index and count;
                // each of the next four lines breaks one rule.
                Assert.Throws<ArgumentNullException>(() => parts.CopyTo(0, null, 0, 0));
                Assert.Throws<ArgumentOutOfRangeException>(() => parts.CopyTo(-1, new Part[1], 0, 0));
                Assert.Throws<ArgumentOutOfRangeException>(() => parts.CopyTo(0, new Part[1], -1, 0));
                Assert.Throws<ArgumentOutOfRangeException>(() => parts.CopyTo(0, new Part[1], 0, -1));
                // All indices are valid, but copying 1 element from an empty collection runs past
                // its end, so this throws ArgumentException rather than out-of-range.
                Assert.Throws<ArgumentException>(() => parts.CopyTo(0, new Part[1], 0, 1));
                // A negative capacity is rejected.
                Assert.Throws<ArgumentOutOfRangeException>(() => parts.Capacity = -1);
            }
        }

        [Fact]
        public void EnumeratorCurrentThrowsBeforeItStartsAndAfterItEnds()
        {
            using (var parts = new PartPtrArr())
            {
                IEnumerator<Part> e = ((IEnumerable<Part>)parts).GetEnumerator();
                // Current throws before the first MoveNext, and throws again after MoveNext
                // returns false on the empty collection.
                Assert.Throws<InvalidOperationException>(() => e.Current);
                Assert.False(e.MoveNext());
                Assert.Throws<InvalidOperationException>(() => e.Current);
            }
        }

        [Fact]
        public void HitItemsWithoutAPartGiveNoPart()
        {
            using (var hit = new PartHitItems())
            {
                Assert.Null(hit.part());
            }
        }
    }
}
